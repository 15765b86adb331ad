/*
 * Runs a 930–940 MHz power sweep on a TSME with a marker and a -100 dBm threshold, then checks the
 * spectrum lines, the marker and the settings read back. The nested Recorder passes the
 * ScannerDataProcessor5 callbacks to the shared Recorder<T>. The test waits on it for two results
 * before polling GetResult. Sweep fills the common fields, and the test adds the threshold before
 * SetConfiguration.
 */
using System;
using System.Linq;
using VelreFen.ViCom.Net.RFPOWERSCAN;
using Xunit;

namespace VelreFen.ViCom.Net.Tests
{
    /// <summary>V6 RFPOWERSCAN against the stand-in.</summary>
    public class RfPowerScanTests
    {
        class Recorder : ScannerDataProcessor5
        {
            public readonly Recorder<SMeasResult> R = new Recorder<SMeasResult>();
            public override void RegisterScannerId(ushort id) { R.Register(id); }
            public override void RemoveScannerId(ushort id) { R.Remove(id); }
            public override void OnScannerDataMeasured(SMeasResult pData) { R.Add(pData); }
        }

        static SSweepSettings Sweep()
        {
            SSweepSettings sweep = new SSweepSettings { dStartFrequencyInHz = 930e6, dStopFrequencyInHz = 940e6 };
            sweep.sSpectrumSettings.fMaxReportingRateInHz = 20;
            sweep.sSpectrumSettings.fMaxDeviceMeasRateInHz = 20;
            sweep.sFrequencyDetector.dwCountOfLines = 100;
            sweep.sMarker.bUseMarker = 1;
            // With the marker returning power values, pMarkerResult carries exactly one value, and
            // it must equal the spectrum maximum.
            sweep.sMarker.bReturnsPowerValues = 1;
            return sweep;
        }

        [Fact]
        public void V6_SweepWithMarkerAndThresholdThroughListenerAndGetResultAndSettingsReadBack()
        {
            using (CViComLoader<RFPOWERSCAN.ICViComRFPowerScanInterface> loader = new CViComLoader<RFPOWERSCAN.ICViComRFPowerScanInterface>(DeviceType.Tsme))
            {
                loader.Connect(Cw.Address, null);
                ICViComRFPowerScanInterface scan = loader.GetInterface();
                ICViComBasicInterface basic = scan.GetBasicInterface();
                SSweepSettings sweep = Sweep();
                sweep.sSpectrumSettings.fThresholdInDbm = -100;
                scan.SetConfiguration(sweep);

                Recorder recorder = new Recorder();
                scan.RegisterResultDataListener(recorder);
                basic.StartMeasurement();
                // Waits for two listener results, then polls once. The polled timestamp must match
                // the first recorded result.
                recorder.R.Wait(2, 5000);
                SMeasResult polled = scan.GetResult(2000);
                basic.StopMeasurement();
                Assert.True(basic.HasMeasurementStopped(2000));
                scan.UnregisterResultDataListener(recorder);

                SMeasResult first = recorder.R.Results[0];
                float[] values = first.pSpectrumResult.pfSpectrumValuesInDBm;
                Assert.Equal(100, values.Length);
                // the -52 dBm carrier at 935.2 MHz falls into lines 51 and 52 (100 kHz each); elsewhere the threshold holds
                Assert.Contains(first.pMarkerResult.dMarkerFrequencyInHz, new[] { 935.15e6, 935.25e6 });
                // The maximum must lie between -56 and -54 dBm, a few dB under the -52 dBm
                // carrier.
                Assert.InRange(values.Max(), -56f, -54f);
                Assert.Equal(-100f, values[0]);
                Assert.Equal(values.Max(), first.pMarkerResult.pfMarkerValuesInDBm.Single());
                Assert.Equal(0, first.bOverflow);
                // Exactly one measurement-rate entry is expected, counting one measurement.
                Assert.Equal(1u, first.ListMeasurementRates.Single().dwCountOfMeasurements);
                Assert.Equal(first.dwPcTimeStampInMs, polled.dwPcTimeStampInMs);

                SSettings read = scan.GetSettings();
                Assert.Equal(940e6, read.SweepSettings.dStopFrequencyInHz);
                Assert.Equal(100u, read.SweepSettings.sFrequencyDetector.dwCountOfLines);
                Assert.Equal(-100f, read.SweepSettings.sSpectrumSettings.fThresholdInDbm);
            }
        }
    }
}
