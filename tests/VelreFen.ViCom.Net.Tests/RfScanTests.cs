/*
 * Configures an RFSCAN on a TSMx with a sweep span, rate, attenuation limits, a channel filter and
 * a derived-result request. It collects channel powers through a listener and GetResult, then
 * reads the settings back. The request's filter tag must match the tag given to SetChannelFilter,
 * 7 here. The request covers four channels: 934.8, 935.0 and 935.2 MHz from the first sub-sequence
 * and 938 MHz from the second. Each result therefore has four power values, in the format the
 * request selects: the power integer shifted left by one, with the overflow flag in bit 0.
 */
using System;
using System.Linq;
using VelreFen.ViCom.Net.RFSCAN;
using Xunit;

namespace VelreFen.ViCom.Net.Tests
{
    /// <summary>V6 RFSCAN against the stand-in.</summary>
    public class RfScanTests
    {
        class Recorder : ScannerResultProcessor2
        {
            public readonly Recorder<SMeasResult> R = new Recorder<SMeasResult>();
            public override void RegisterScannerId(ushort id) { R.Register(id); }
            public override void RemoveScannerId(ushort id) { R.Remove(id); }
            public override void OnScannerDataMeasured(SMeasResult pData) { R.Add(pData); }
        }

        /// <summary>
        /// Also used by ResultDumpTests to fill a result for its dump check.
        /// </summary>
        internal static SSpecificParameters ChannelRequest(ushort filterTag)
        {
            // Request identifier 5 is echoed in each result. dwCountOfRequests 3 is the number of
            // results the test waits for and counts.
            SSpecificParameters request = new SSpecificParameters { wRequestIdentifier = 5, dwCountOfRequests = 3, eFreqPostProcess = SSpecificParameters.etFreqPostProcess.CHANNEL_SEQUENCE, eTimeDetector = SSpecificParameters.etTimeDetector.TD_RMS, bUseRequestForMarker = true };
            request.FreqPostProcess.ChannelSequence.wFilterTag = filterTag;
            request.FreqPostProcess.ChannelSequence.dwCountOfSubSequences = 2;
            request.FreqPostProcess.ChannelSequence.SubSequence = new[]
            {
                new SSpecificParameters.UFreqPostProcess.SChannelSequence.SSubSequence { dwChannelCount = 3, dFirstCenterFreqInHz = 934.8e6, dChannelSpacingInHz = 200e3 },
                new SSpecificParameters.UFreqPostProcess.SChannelSequence.SSubSequence { dwChannelCount = 1, dFirstCenterFreqInHz = 938e6, dChannelSpacingInHz = 200e3 },
            };
            // The coded power is (P − fMinPowerValueInDBm) / fPowerResolutionInDB. So -130 dBm
            // codes as 0, and the -52 dBm carrier as 156, stored as 312 once shifted past the
            // overflow bit.
            request.PowerValueFormatSpec.wMaxPowerInteger = 300;
            request.PowerValueFormatSpec.fMinPowerValueInDBm = -130;
            request.PowerValueFormatSpec.fPowerResolutionInDB = 0.5f;
            request.PowerValueFormatSpec.ePowerWithOverflowFormat = SSpecificParameters.SPowerValueFormatSpec.etPowerWithOverflowFormat.POWER_VALUE_LEFT_SHIFT1_OV_IN_BIT0;
            return request;
        }

        [Fact]
        public void V6_ChannelPowersOfARequestThroughListenerAndGetResultAndSettingsReadBack()
        {
            using (CViComLoader<RFSCAN.ICViComRFScanInterface> loader = new CViComLoader<RFSCAN.ICViComRFScanInterface>(DeviceType.Tsmx))
            {
                loader.Connect(Cw.Address, null);
                ICViComRFScanInterface scan = loader.GetInterface();
                ICViComBasicInterface basic = scan.GetBasicInterface();
                scan.SetRfSweepFrequencySpan(new SRfSweepRange { dMinFrequencyInHz = 930e6, dMaxFrequencyInHz = 940e6 });
                // 20000 sweeps per 1000 s is 20 per second. The collection count of 10 is set
                // here, while GetMaxRfSweepRate reports 100, checked at the end.
                scan.SetRfSweepRate(new SRfSweepRate { dwMaxCountOfRfSweepsPer1000Sec = 20000, dwRfSweepCollectionCount = 10 });
                scan.SetRfSweepAttenuationLimits(new SRfSweepAttenuationLimits { eMinAttenuationMode = STSMxAttenuation.AttMode.Type.PA_OFF_RF0_IF0, eMaxAttenuationMode = STSMxAttenuation.AttMode.Type.PA_OFF_RF0_IF10 });
                // a 200 kHz filter: 5 points 25 kHz apart on each side of the center
                scan.SetChannelFilter(new SChannelFilter { wFilterTag = 7, dFrequencySpacingInHz = 25e3, dwCountOfInterpolatingPoints = 5, fPositiveLobePowerScaling = new float[] { 1, 1, 1, 1, 0.5f } });
                scan.RequestDerivedResult(ChannelRequest(7));

                Recorder recorder = new Recorder();
                scan.RegisterResultDataListener(recorder);
                basic.StartMeasurement();
                // Waits for all three requested results before polling.
                recorder.R.Wait(3, 5000);
                SMeasResult polled = scan.GetResult(2000);
                basic.StopMeasurement();
                Assert.True(basic.HasMeasurementStopped(2000));
                scan.UnregisterResultDataListener(recorder);

                // three requests were asked for, so three results came
                Assert.Equal(3, recorder.R.Results.Count);
                SMeasResult first = recorder.R.Results[0];
                Assert.Equal(5, first.pSpecificParameters.wRequestIdentifier);
                Assert.Equal(3u, first.pSpecificParameters.FreqPostProcess.ChannelSequence.SubSequence[0].dwChannelCount);
                Assert.Equal(4u, first.dwCountOfPowerWithOverflowValues);
                // power integers sit above the overflow bit: (P + 130 dBm) / 0.5 dB; the -52 dBm carrier is channel 2 (935.2 MHz)
                double[] dBm = first.pwPowerWithOverflowValues.Select(v => (v >> 1) * 0.5 - 130).ToArray();
                Assert.InRange(dBm[2], -54, -50);
                Assert.True(dBm[0] < -100 && dBm[3] < -100);
                // Bit 0 clear means the carrier channel reported no overflow.
                Assert.Equal(0, first.pwPowerWithOverflowValues[2] & 1);
                Assert.Equal(935.2e6, first.pMarkerResult.dMarkerFrequencyInHz);
                // wMaxResultValue holds the raw coded value, overflow bit included, not dBm, so it
                // is compared with the raw array entry.
                Assert.Equal(first.pwPowerWithOverflowValues[2], first.pMarkerResult.wMaxResultValue);
                Assert.Equal(first.dwPcTimeStampInMs, polled.dwPcTimeStampInMs);

                SSettings read = scan.GetSettings();
                Assert.Equal(930e6, read.RfSweepRange.dMinFrequencyInHz);
                Assert.Equal(940e6, read.RfSweepRange.dMaxFrequencyInHz);
                Assert.Equal(20000u, read.RfSweepRate.dwMaxCountOfRfSweepsPer1000Sec);
                Assert.Equal(STSMxAttenuation.AttMode.Type.PA_OFF_RF0_IF10, read.RfSweepAttenuationLimits.eMaxAttenuationMode);
                // bRepeateOnAdcOverflow must read true, though the test never sets it.
                Assert.True(read.RfSweepAdcOverflowAction.bRepeateOnAdcOverflow);
                Assert.Equal(100u, scan.GetMaxRfSweepRate().dwRfSweepCollectionCount);
            }
        }
    }
}
