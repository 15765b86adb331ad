/*
 * Runs a V6 BLOCKIQ measurement on a Tsme device at Cw.Address, gathering pushed IQ blocks with a
 * nested listener and polling one with GetResult. It checks the block's sample count, rate and
 * level, the filter response, and the settings read back.
 */
using System;
using System.Linq;
using VelreFen.ViCom.Net.BLOCKIQ;
using Xunit;

namespace VelreFen.ViCom.Net.Tests
{
    /// <summary>V6 BLOCKIQ against the stand-in.</summary>
    public class BlockIqTests
    {
        /// <summary>
        /// Forwards the listener callbacks to the generic Recorder&lt;SMeasResult&gt;, which keeps
        /// the results and the ids registered and removed.
        /// </summary>
        class Recorder : ScannerResultListener
        {
            public readonly Recorder<SMeasResult> R = new Recorder<SMeasResult>();
            public override void RegisterScannerId(ushort id) { R.Register(id); }
            public override void RemoveScannerId(ushort id) { R.Remove(id); }
            public override void OnScannerDataMeasured(SMeasResult pData) { R.Add(pData); }
        }

        [Fact]
        public void V6_IqBlocksOfTheAirThroughListenerAndGetResultAndSettingsReadBack()
        {
            using (CViComLoader<BLOCKIQ.ICViComBlockIqInterface> loader = new CViComLoader<BLOCKIQ.ICViComBlockIqInterface>(DeviceType.Tsme))
            {
                loader.Connect(Cw.Address, null);
                ICViComBlockIqInterface iq = loader.GetInterface();
                ICViComBasicInterface basic = iq.GetBasicInterface();
                Assert.Equal(20000000u, ((SRange<uint>)iq.GetBandwidthLimits()).maximum);
                // the stand-in's -52 dBm carrier sits 100 kHz above the center
                SChannelSettings settings = new SChannelSettings { dCenterFrequencyInHz = 935.1e6, dwBandwidthInHz = 1000000, dwSampleRateInHz = 1250000, dwNofSamplesPerBlock = 500, dwMeasRatePer1000Sec = 20000 };
                iq.SetConfiguration(settings);

                Recorder recorder = new Recorder();
                iq.RegisterResultDataListener(recorder);
                basic.StartMeasurement();
                // Waits up to 5 s for two blocks to arrive through the listener.
                recorder.R.Wait(2, 5000);
                SMeasResult polled = iq.GetResult(2000);
                basic.StopMeasurement();
                Assert.True(basic.HasMeasurementStopped(2000));
                iq.UnregisterResultDataListener(recorder);

                SMeasResult first = recorder.R.Results[0];
                Assert.Equal(500u, first.pIqData.dwCountOfSamples);
                Assert.Equal(1250000.0, first.pIqData.dActualSamplingRateInHz);
                Assert.False(first.pIqData.bOverflow);
                // the samples' mean power, scaled by the gain, is the carrier's level
                double meanPower = first.pIqData.pIqSamples.Average(s => (double)s.fRe * s.fRe + (double)s.fIm * s.fIm);
                // Converts the mean to dB and adds the IQ gain: a mean power of 0.001 gives -30
                // dB, and with a gain of -22 dB that reads -52 dBm.
                Assert.InRange(10 * Math.Log10(meanPower) + first.pIqData.dIqGainInDB, -53.0, -51.0);
                Assert.True(first.pFilterResponse.dwCountOfSamples > 0);
                // The filter response's sample count must match the length of its transfer
                // function.
                Assert.Equal(first.pFilterResponse.dwCountOfSamples, (uint)first.pFilterResponse.pTransferFunction.Length);
                Assert.Equal(1u, first.ListMeasurementRates.Single().dwCountOfMeasurements);
                // The polled block has the same device time as the first block pushed to the
                // listener.
                Assert.Equal(first.pIqData.u64DeviceTimeInNs, polled.pIqData.u64DeviceTimeInNs);

                SSettings read = iq.GetSettings();
                Assert.Equal(935.1e6, read.ChannelSettings.dCenterFrequencyInHz);
                Assert.Equal(500u, read.ChannelSettings.dwNofSamplesPerBlock);
                // The data format was never set; it reads back as DATA_16_BIT.
                Assert.Equal(SChannelSettings.DataFormat.Type.DATA_16_BIT, read.ChannelSettings.eDataFormat);
            }
        }
    }
}
