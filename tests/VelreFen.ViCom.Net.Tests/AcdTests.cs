/*
 * Runs a V6 ACD measurement through CViComLoader on a Tsme device at Cw.Address. Pushed results
 * are gathered by AcdProcessor, one result is polled with GetResult, and the settings are read
 * back. The test checks the channel states over time, the detected GSM and LTE channels, and that
 * the configuration returns as it was set.
 */
using System;
using System.Linq;
using VelreFen.ViCom.Net.ACD;
using Xunit;

namespace VelreFen.ViCom.Net.Tests
{
    /// <summary>
    /// Forwards each listener callback to a Recorder, which keeps the results and the scanner ids
    /// registered and removed.
    /// </summary>
    class AcdProcessor : ScannerDataProcessor4
    {
        public readonly Recorder<SMeasResult> R = new Recorder<SMeasResult>();
        public override void RegisterScannerId(ushort id) { R.Register(id); }
        public override void RemoveScannerId(ushort id) { R.Remove(id); }
        public override void OnScannerDataMeasured(SMeasResult pData) { R.Add(pData); }
    }

    /// <summary>V6 ACD through CViComTsmeLoaderAcd against the stand-in.</summary>
    public class AcdTests
    {
        /// <summary>
        /// dwCount is taken from the array's length, so the count and the technologies always
        /// agree.
        /// </summary>
        static SAcdSettings Settings(params STechnologySettings[] technologies)
        {
            return new SAcdSettings
            {
                dwCount = (uint)technologies.Length,
                paTechnologies = technologies,
                enMeasurementMode = SAcdSettings.MeasurementMode.Type.SMART,
                dwNumberOfTrialsPerChannel = 2,
                dwMinimumDetectedBwInHz = 100000,
            };
        }

        /// <summary>
        /// Band numbers start at 1: band b sets bit b-1 of u64BandIdMask1, so band 3 gives 1UL
        /// &lt;&lt; 2, which is 4, as checked at the end.
        /// </summary>
        static STechnologySettings Bands(Technology.Type technology, params int[] bands)
        {
            STechnologySettings t = new STechnologySettings { enTechnology = technology };
            foreach (int b in bands)
                t.u64BandIdMask1 |= 1UL << (b - 1);
            return t;
        }

        [Fact]
        public void V6_DetectsTheChannelsOfTheConfiguredTechnologiesAndBands()
        {
            using (CViComLoader<ACD.ICViComAcdInterface> loader = new CViComLoader<ACD.ICViComAcdInterface>(DeviceType.Tsme))
            {
                loader.Connect(Cw.Address, null);
                ICViComAcdInterface acd = (ICViComAcdInterface)loader.GetInterface();
                ICViComBasicInterface basic = acd.GetBasicInterface();
                Assert.Equal(8u, ((SRange<uint>)acd.GetTechnologyCountLimits()).maximum);
                // GSM in band 8 only (935.2 MHz; 1842.6 MHz is band 3), LTE in band 3 (1815 MHz, two cells on one carrier)
                acd.SetConfiguration(Settings(Bands(Technology.Type.GSM, 8), Bands(Technology.Type.LTE, 3)));

                AcdProcessor processor = new AcdProcessor();
                acd.RegisterResultDataListener(processor);
                basic.StartMeasurement();
                // Waits up to 5 s for a result listing exactly two channels, both detected.
                SMeasResult detected = processor.R.Wait(r => r.ListOfChannels.Count == 2 && r.ListOfChannels.All(c => c.enState == SMeasResult.SChannel.State.Type.DETECTED), 5000);
                // A result stamped after the detection, used below to show the time stamp is left
                // out on later reports.
                SMeasResult later = processor.R.Wait(r => r.dwPcTimeStampInMs > detected.dwPcTimeStampInMs, 5000);
                SMeasResult polled = acd.GetResult(2000);
                basic.StopMeasurement();
                Assert.True(basic.HasMeasurementStopped(2000));
                acd.UnregisterResultDataListener(processor);

                // After unregistering, every scanner id registered must have been removed.
                Assert.Equal(processor.R.Registered, processor.R.Removed);
                // SMART with two trials: pending, scanning, then detected
                SMeasResult first = processor.R.Results[0];
                Assert.Equal(SMeasResult.SChannel.State.Type.PENDING, first.ListOfChannels[0].enState);
                Assert.Null(first.ListOfChannels[0].penTechnology);
                Assert.Equal(SMeasResult.SChannel.State.Type.SCANNING, processor.R.Results[1].ListOfChannels[0].enState);
                // The polled result carries the same PC time stamp as the first one the listener
                // got.
                Assert.Equal(first.dwPcTimeStampInMs, polled.dwPcTimeStampInMs);

                // Single also fails if GSM was detected more than once, for example on a second
                // band.
                SMeasResult.SChannel gsm = detected.ListOfChannels.Single(c => c.penTechnology == Technology.Type.GSM);
                Assert.Equal(935200000UL, gsm.u64FrequencyInHz);
                Assert.Equal((ushort)8, gsm.pwBandId);
                Assert.Equal(200000u, gsm.pdwBandwidthInHz);
                Assert.InRange(gsm.pfRssiInDBm.Value, -53f, -51f);
                Assert.Null(gsm.pNetworkOperator);
                SMeasResult.SChannel lte = detected.ListOfChannels.Single(c => c.penTechnology == Technology.Type.LTE);
                Assert.Equal(1815000000UL, lte.u64FrequencyInHz);
                Assert.Equal((ushort)3, lte.pwBandId);
                Assert.Equal((ushort)262, lte.pNetworkOperator.wMCC);
                Assert.Equal(SMeasResult.SChannel.Direction.Type.DOWNLINK, lte.enDirection);
                // the time stamp comes with the first detection only
                Assert.NotNull(lte.pdwPcTimeStampInMs);
                Assert.Null(later.ListOfChannels[0].pdwPcTimeStampInMs);

                // Everything the test set must come back unchanged from the settings.
                SSettings settings = acd.GetSettings();
                Assert.Equal(2u, settings.AcdSettings.dwCount);
                Assert.Equal(Technology.Type.GSM, settings.AcdSettings.paTechnologies[0].enTechnology);
                Assert.Equal(Technology.Type.LTE, settings.AcdSettings.paTechnologies[1].enTechnology);
                Assert.Equal(1UL << 2, settings.AcdSettings.paTechnologies[1].u64BandIdMask1);
                Assert.Equal(2u, settings.AcdSettings.dwNumberOfTrialsPerChannel);
                Assert.Equal(SAcdSettings.MeasurementMode.Type.SMART, settings.AcdSettings.enMeasurementMode);
            }
        }
    }
}
