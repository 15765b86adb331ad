/*
 * Exercises the NR interface of a TSME loader against a channel carrying a cell and an added
 * channel carrying none. It checks beam-level results received through a listener and through
 * GetResult, channel state, and settings read back. NrProcessor forwards the listener callbacks
 * into a Recorder that the test thread waits on. DecodedMib repeats the setup with an MIB start
 * request and returns the decoded text, for the L3 check in LteTests. Configuration comes before
 * listener registration and StartMeasurement, and assertions run only after stop and unregister.
 */
using System;
using System.Linq;
using VelreFen.ViCom.Net.NR;
using Xunit;

namespace VelreFen.ViCom.Net.Tests
{
    class NrProcessor : ScannerResultProcessor
    {
        public readonly Recorder<SMeasResult> R = new Recorder<SMeasResult>();
        public override void RegisterScannerId(ushort id) { R.Register(id); }
        public override void RemoveScannerId(ushort id) { R.Remove(id); }
        public override void OnScannerDataMeasured(SMeasResult pData) { R.Add(pData); }
    }

    /// <summary>V6 NR through CViComTsmeLoaderNr against the stand-in.</summary>
    public class NrTests
    {
        static SChannelSettings Channels(params double[] ssbFrequenciesInHz)
        {
            SChannelSettings c = new SChannelSettings();
            c.dwCount = (uint)ssbFrequenciesInHz.Length;
            // A measurement rate of 40000 per 1000 s is 40 per second, which GetChannelState
            // reports as dMeasRateInHz 40.0 for channel 0.
            c.pTableOfFrequencySetting = ssbFrequenciesInHz.Select(f => new SFrequencySetting { dSSRefFrequencyInHz = f, dwMeasRatePer1000Sec = 40000 }).ToArray();
            return c;
        }

        [Fact]
        public void V6_SsbBeamsOfTheConfiguredChannelChannelStateAndSettings()
        {
            using (CViComLoader<NR.ICViComNrInterface> loader = new CViComLoader<NR.ICViComNrInterface>(DeviceType.Tsme))
            {
                loader.Connect(Cw.Address, null);
                ICViComNrInterface nr = (ICViComNrInterface)loader.GetInterface();
                ICViComBasicInterface basic = nr.GetBasicInterface();
                // 3650.4 MHz: PCI 500, -61 dBm over 100 MHz
                SChannelSettings channels = Channels(3650.4e6);
                // The CASE_C pattern and TDD frame structure are set on the cell-defining SSB, and
                // both must come back from GetSettings.
                channels.pTableOfFrequencySetting[0].cellDefiningSSB.enSSBPattern = SSBPattern.Type.CASE_C;
                channels.pTableOfFrequencySetting[0].cellDefiningSSB.enFrameStructureType = SFrequencySetting.CellDefiningSSB.FrameStructureType.Type.TDD;
                nr.SetConfiguration(channels, new SDemodulationSettings());
                // The index returned for the 3500 MHz channel selects its results below and later
                // disables it.
                uint added = nr.AddChannel(3500e6, SFrequencySetting.CellDefiningSSB.FrameStructureType.Type.TDD, SSBPattern.Type.CASE_C);

                NrProcessor processor = new NrProcessor();
                nr.RegisterResultDataListener(processor);
                basic.StartMeasurement();
                // Waits for a result from channel 0, then for one from the added channel, whose
                // signal list must be empty.
                SMeasResult cell = processor.R.Wait(r => r.dwChannelIndex == 0, 5000);
                SMeasResult empty = processor.R.Wait(r => r.dwChannelIndex == added, 5000);
                // The added channel is disabled while measurement is still running, before
                // GetResult is polled.
                nr.ModifyChannel(new SChannelState { dwChannelIndex = added, bIsEnabled = false });
                SMeasResult polled = nr.GetResult(2000);
                basic.StopMeasurement();
                Assert.True(basic.HasMeasurementStopped(2000));
                nr.UnregisterResultDataListener(processor);

                Assert.Equal(processor.R.Registered, processor.R.Removed);
                Assert.Equal(processor.R.Results[0].dwPcTimeStampInMs, polled.dwPcTimeStampInMs);
                // Single() requires exactly one cell on channel 0.
                SMeasResult.Signals s = cell.ListOfSignals.Single();
                Assert.Equal((ushort)500, s.wPhysicalCellId);
                Assert.Equal(SSBPattern.Type.CASE_C, s.enSSBPattern);
                Assert.Equal(new ushort[] { 0, 1, 2, 3 }, s.ListOfBeams.Select(b => b.wSsbIndex));
                // SS-RSRP: the cell's power over its 30 kHz resource elements, each beam 3 dB below the one before
                Assert.InRange(s.ListOfBeams[0].ListOfSsb[0].fSsbRsrpInDBm, -96.6f, -95.9f);
                // Each beam sits 3 dB below the one before; a tolerance of 0.6 dB either way is
                // allowed.
                Assert.InRange(s.ListOfBeams[0].ListOfSsb[0].fSsbRsrpInDBm - s.ListOfBeams[1].ListOfSsb[0].fSsbRsrpInDBm, 2.4f, 3.6f);
                Assert.True(s.ListOfBeams[0].ListOfSsb[0].fSsbSinrInDB > 20);
                Assert.Empty(empty.ListOfSignals);
                Assert.False(nr.GetChannelState(added).bIsEnabled);
                Assert.Equal(40.0, nr.GetChannelState(0).dMeasRateInHz);

                SSettings settings = nr.GetSettings();
                // Only the original channel is read back, with its SS reference frequency, SSB
                // pattern and frame structure as configured.
                Assert.Equal(3650.4e6, settings.ChannelSettings.pTableOfFrequencySetting.Single().dSSRefFrequencyInHz);
                Assert.Equal(SSBPattern.Type.CASE_C, settings.ChannelSettings.pTableOfFrequencySetting[0].cellDefiningSSB.enSSBPattern);
                Assert.Equal(SFrequencySetting.CellDefiningSSB.FrameStructureType.Type.TDD, settings.ChannelSettings.pTableOfFrequencySetting[0].cellDefiningSSB.enFrameStructureType);
            }
        }

        /// <summary>The text of an MIB demodulated from the NR cell at 3650.4 MHz.</summary>
        internal static string DecodedMib()
        {
            // Opens its own loader, so it can be called from another test class. The MIB is
            // requested as a start request inside the demodulation settings.
            using (CViComLoader<NR.ICViComNrInterface> loader = new CViComLoader<NR.ICViComNrInterface>(DeviceType.Tsme))
            {
                loader.Connect(Cw.Address, null);
                ICViComNrInterface nr = (ICViComNrInterface)loader.GetInterface();
                SDemodulationSettings demod = new SDemodulationSettings();
                demod.sStartMeasurementRequests = new SDemodRequests { dwCountOfRequests = 1, pDemodRequests = new[] { new SDemodRequests.SDemodRequest { Pdu = Pdu.Type.MIB } } };
                nr.SetConfiguration(Channels(3650.4e6), demod);
                NrProcessor processor = new NrProcessor();
                nr.RegisterResultDataListener(processor);
                nr.GetBasicInterface().StartMeasurement();
                SMeasResult.SDemodResult d = processor.R.Wait(r => r.pDemodResult != null, 5000).pDemodResult;
                nr.GetBasicInterface().StopMeasurement();
                // The MIB must come from PCI 500, the only cell at 3650.4 MHz.
                Assert.Equal((ushort)500, d.wPhysicalCellId);
                SL3DecoderResult text = nr.RetrieveTextForPDU(new SL3DecoderRequest { ePDU = d.ePDU, dwBitCount = d.dwBitCount, pbBitStream = d.pbBitStream }, 1000);
                // The text is taken before leaving the using block, which disposes the loader on
                // return.
                return text.pcPduText;
            }
        }
    }
}
