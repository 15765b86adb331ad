/*
 * Drives a two-channel CW scan. It checks the channel-count limits, sets fixed SMALL attenuation
 * and puts a channel filter on the second channel. It then records at least three pushed results,
 * polls one, stops, and compares powers, measurement rates and the settings read back. The nested
 * Recorder listener forwards scanner ids and results into a generic Recorder, so the test thread
 * can block until three results have arrived.
 */
using System;
using System.Linq;
using VelreFen.ViCom.Net.CWScan;
using Xunit;

namespace VelreFen.ViCom.Net.Tests
{
    /// <summary>V6 CWScan against the stand-in.</summary>
    public class CwScanTests
    {
        /// <summary>
        /// Inside this class, Recorder means this nested listener, while
        /// Recorder&lt;SMeasResult&gt; means the generic store it writes into.
        /// </summary>
        class Recorder : ScannerDataListener
        {
            public readonly Recorder<SMeasResult> R = new Recorder<SMeasResult>();
            public override void RegisterScannerId(ushort id) { R.Register(id); }
            public override void RemoveScannerId(ushort id) { R.Remove(id); }
            public override void OnScannerDataMeasured(SMeasResult pData) { R.Add(pData); }
        }

        /// <summary>
        /// Frequencies are in Hz, each with a 200000 Hz bandwidth. A rate of 20000 per 1000 s is 20
        /// measurements a second, and the read-back at the end checks that it comes back unchanged.
        /// </summary>
        static SChannelSettings Channels(params double[] centerFrequenciesInHz)
        {
            SChannelSettings settings = new SChannelSettings();
            settings.dwMeasRatePer1000Sec = 20000;
            settings.dwCount = (uint)centerFrequenciesInHz.Length;
            settings.pTableOfFrequencySetting = centerFrequenciesInHz.Select(f => new SFrequencySetting { dCenterFrequencyInHz = f, dwBandwidthInHz = 200000 }).ToArray();
            return settings;
        }

        [Fact]
        public void V6_ChannelPowersAndRatesThroughListenerAndGetResultAndSettingsReadBack()
        {
            using (CViComLoader<CWScan.ICViComCWScanInterface> loader = new CViComLoader<CWScan.ICViComCWScanInterface>(DeviceType.Tsmw))
            {
                loader.Connect(Cw.Address, null);
                ICViComCWScanInterface scan = loader.GetInterface();
                ICViComBasicInterface basic = scan.GetBasicInterface();
                // The limits come back untyped and are cast to SRange<uint>; the minimum must be
                // one channel.
                SRange<uint> counts = (SRange<uint>)scan.GetChannelCountLimits();
                Assert.Equal(1u, counts.minimum);
                // 935.2 MHz carries a -52 dBm carrier of the stand-in's air; 1000 MHz only noise
                SChannelSettings settings = Channels(935.2e6, 1000e6);
                // Auto attenuation is switched off so that the fixed SMALL value applies and is
                // read back later.
                settings.sAttenuation.bAutoAttenuation = false;
                settings.sAttenuation.eAttenuation = SAttenuation.Attenuation.Type.SMALL;
                // channel 1 is measured through a filter of 8 x 25 kHz
                settings.sChannelFilter.dwCountOfFilters = 1;
                settings.sChannelFilter.pFilters = new[] { new SChannelFilter.SFilter { dwFrequencySpacingInHz = 25000, dwCountOfSteps = 8 } };
                // Eight steps of 25 kHz span 200 kHz, and both the buffer length and
                // dwCountOfBufferElements are 8 to match the eight steps.
                settings.sChannelFilter.dwCountOfBufferElements = 8;
                settings.sChannelFilter.pfTransferFunctionBuffer = new float[8];
                // Index 0 points into pFilters, so channel 1 (1000 MHz) uses the only filter
                // defined.
                settings.pTableOfFrequencySetting[1].dwChannelFilterIndex = 0;
                scan.SetConfiguration(settings);

                Recorder recorder = new Recorder();
                scan.RegisterResultDataListener(recorder);
                basic.StartMeasurement();
                // Blocks until three results have been recorded, or throws TimeoutException after
                // 5000 ms.
                recorder.R.Wait(3, 5000);
                SMeasResult polled = scan.GetResult(2000);
                basic.StopMeasurement();
                Assert.True(basic.HasMeasurementStopped(2000));
                scan.UnregisterResultDataListener(recorder);

                SMeasResult first = recorder.R.Results[0];
                Assert.Equal(new uint[] { 0, 1 }, first.ListOfChannels.Select(c => c.dwChannelIndex));
                Assert.InRange(first.ListOfChannels[0].fPowerInDBm, -54f, -50f);
                Assert.InRange(first.ListOfChannels[1].fPowerInDBm, -120f, -100f);
                Assert.False(first.ListOfChannels[0].bOverflow);
                // The third result lists TOTAL before RECENT, and its TOTAL count is 3.
                Assert.Equal(new[] { SMeasurementRate.MeasRateType.Type.TOTAL, SMeasurementRate.MeasRateType.Type.RECENT }, recorder.R.Results[2].ListMeasurementRates.Select(r => r.eMeasRateType).ToArray());
                Assert.Equal(3u, recorder.R.Results[2].ListMeasurementRates[0].dwCountOfMeasurements);
                // Equal PC time stamps show that the polled result is the first scan the listener
                // got.
                Assert.Equal(first.dwPcTimeStampInMs, polled.dwPcTimeStampInMs);

                SSettings read = scan.GetSettings();
                Assert.Equal(new[] { 935.2e6, 1000e6 }, read.ChannelSettings.pTableOfFrequencySetting.Select(f => f.dCenterFrequencyInHz));
                Assert.Equal(0u, read.ChannelSettings.pTableOfFrequencySetting[1].dwChannelFilterIndex);
                Assert.Equal(25000u, read.ChannelSettings.sChannelFilter.pFilters.Single().dwFrequencySpacingInHz);
                Assert.Equal(SAttenuation.Attenuation.Type.SMALL, read.ChannelSettings.sAttenuation.eAttenuation);
                Assert.Equal(20000u, read.ChannelSettings.dwMeasRatePer1000Sec);
            }
        }
    }
}
