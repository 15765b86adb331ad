/*
 * Scans bands for LTE, NR and IOT carriers on front end 1. It checks that the channels found reach
 * a FastACD listener and are also measured for an LTE listener registered on the same interface.
 * Adds and removes before the start leave only LTE band 3, NR band 78 and the custom IOT band
 * 1000. Results move from DETECTION to MONITORING. The test waits for a monitoring result and for
 * an LTE result with signals, stops, then asks for suggested LTE, NR and IOT settings at three
 * frequencies that were found.
 */
using System;
using System.Linq;
using VelreFen.ViCom.Net.FastACD;
using Xunit;

namespace VelreFen.ViCom.Net.Tests
{
    class FastAcdProcessor : FastAcdDataProcessor
    {
        /// <summary>
        /// Filled from the scanner's callbacks while the test thread blocks in R.Wait.
        /// </summary>
        public readonly Recorder<SMeasResult> R = new Recorder<SMeasResult>();
        public override void RegisterScannerId(ushort id) { R.Register(id); }
        public override void RemoveScannerId(ushort id) { R.Remove(id); }
        public override void OnScannerDataMeasured(SMeasResult pData) { R.Add(pData); }
    }

    /// <summary>V6 FastACD through CViComTsmeLoaderFastACD against the stand-in.</summary>
    public class FastAcdTests
    {
        [Fact]
        public void V6_BandScanDetectsChannelsSuggestsSettingsAndFeedsTheLteListener()
        {
            using (CViComLoader<FastACD.IViComFastACDInterface> loader = new CViComLoader<FastACD.IViComFastACDInterface>(DeviceType.Tsme))
            {
                loader.Connect(Cw.Address, null);
                IViComFastACDInterface acd = (IViComFastACDInterface)loader.GetInterface();
                ICViComBasicInterface basic = acd.GetBasicInterface();
                acd.SelectFrontEnd(1);
                acd.AddBand(Technology.Type.LTE, 3);
                acd.AddBand(Technology.Type.LTE, 7);
                acd.AddBand(Technology.Type.NR, 78);
                // A custom band added without an id gets 1000, while one added with an explicit id
                // of 77 gets that id back.
                Assert.Equal(1000u, acd.AddCustomFrequencyBand(Technology.Type.IOT, 799e6, 802e6));
                Assert.Equal(77u, acd.AddCustomFrequencyBand(Technology.Type.NR, 3300e6, 3400e6, 77));
                // Removing LTE band 7 and the custom NR band 77 leaves LTE 3, NR 78 and IOT 1000
                // in the scan.
                acd.RemoveBand(Technology.Type.LTE, 7);
                acd.RemoveBand(Technology.Type.NR, 77);

                FastAcdProcessor processor = new FastAcdProcessor();
                LteProcessor lteProcessor = new LteProcessor();
                acd.RegisterResultDataListener(processor);
                acd.RegisterResultDataListener(lteProcessor);
                basic.StartMeasurement();
                // Returns the earliest MONITORING result; the earlier results stay in R.Results,
                // and the first of them must be DETECTION.
                SMeasResult monitored = processor.R.Wait(r => r.measurementStatus == SMeasResult.MeasurementStatus.MONITORING, 5000);
                LTE.SMeasResult lte = lteProcessor.R.Wait(r => r.ListOfSignals.Count > 0, 5000);
                basic.StopMeasurement();
                Assert.True(basic.HasMeasurementStopped(2000));
                acd.UnregisterResultDataListener(processor);
                acd.UnregisterResultDataListener(lteProcessor);

                Assert.Equal(processor.R.Registered, processor.R.Removed);
                // Both listeners got the same scanner id, so they share one scanner.
                Assert.Equal(processor.R.Registered, lteProcessor.R.Registered);
                Assert.Equal(SMeasResult.MeasurementStatus.DETECTION, processor.R.Results[0].measurementStatus);
                Assert.Equal(new[] { Technology.Type.LTE, Technology.Type.LTE, Technology.Type.NR, Technology.Type.IOT }, monitored.channels.Select(c => c.technology).ToArray());
                SMeasResult.SChannel l = monitored.channels[0];
                // 1815 MHz in band 3 corresponds to EARFCN 1300 by the LTE formula 1805 MHz + 0.1
                // MHz x (1300 - 1200).
                Assert.Equal(1815000000UL, l.frequencyInHz);
                Assert.Equal(20000000u, l.bandwidthInHz);
                Assert.InRange(l.rssiInDBm.Value, -59f, -57f);
                Assert.Equal((ushort)262, l.networkOperators.Single().mcc);
                Assert.Equal((ushort)1, l.networkOperators.Single().mnc);
                Assert.Equal(3u, l.bandsAndChannels.Single().bandId);
                Assert.Equal(1300u, l.bandsAndChannels.Single().channelNumber);
                SMeasResult.SChannel nr = monitored.channels[2];
                Assert.Equal(SMeasResult.SChannel.Direction.TDD, nr.channelDirection);
                // NR-ARFCN 643360 gives 3000 MHz + 15 kHz x (643360 - 600000) = 3650.4 MHz, the
                // same frequency passed to GetNrSettingsFrom below.
                Assert.Equal(643360u, nr.bandsAndChannels.Single().channelNumber);
                Assert.Equal(6241u, monitored.channels[3].bandsAndChannels.Single().channelNumber);
                // the detected LTE carrier is measured for the LTE listener
                Assert.Equal(new ushort[] { 101, 202 }, lte.ListOfSignals.Select(s => s.wPhysicalCellId));

                LTE.SFrequencySetting lteSettings = acd.GetLteSettingsFrom(1815e6);
                Assert.Equal(1815e6, lteSettings.dCenterFrequencyInHz);
                // 100 resource blocks matches the 20 MHz bandwidth reported for this carrier.
                Assert.Equal((ushort)100, lteSettings.wNumberOfResourceBlocks);
                Assert.Equal(LTE.FrameStructureType.Type.FDD, lteSettings.enFrameStructureType);
                NR.SFrequencySetting nrSettings = acd.GetNrSettingsFrom(3650.4e6);
                Assert.Equal(NR.SSBPattern.Type.CASE_C, nrSettings.cellDefiningSSB.enSSBPattern);
                Assert.Equal(NR.SFrequencySetting.CellDefiningSSB.FrameStructureType.Type.TDD, nrSettings.cellDefiningSSB.enFrameStructureType);
                Assert.True(nrSettings.cellDefiningSSB.advancedSettings.bPSStoSSS0dBPowerRatio);
                Assert.Equal(IOT.SFrequencySetting.OperationMode.Type.STAND_ALONE, acd.GetIotSettingsFrom(800.1e6).enOperationMode);
            }
        }
    }
}
