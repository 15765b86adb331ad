/*
 * Drives the LTE interface of a TSME loader through configuration, channel edits, measurement and
 * result reading, then decodes a demodulated PDU to text. LteProcessor passes each registration,
 * removal and measured result into a Recorder, so the test thread can wait for results pushed to
 * the listener. Channels and Demod set each struct's count from the length of the array they store
 * beside it. The sequence is configure, register the listener, start, wait, poll GetResult, stop,
 * unregister, and assertions run only after that. The decoding test also calls the NR and IOT
 * helpers, so the L3 text of all three technologies is checked in one place.
 */
using System;
using System.Linq;
using VelreFen.ViCom.Net.LTE;
using Xunit;

namespace VelreFen.ViCom.Net.Tests
{
    /// <summary>
    /// Forwards the three listener callbacks into one Recorder. The scanner ids it registers and
    /// removes are compared once the listener is unregistered.
    /// </summary>
    class LteProcessor : ScannerDataProcessor
    {
        public readonly Recorder<SMeasResult> R = new Recorder<SMeasResult>();
        public override void RegisterScannerId(ushort id) { R.Register(id); }
        public override void RemoveScannerId(ushort id) { R.Remove(id); }
        public override void OnScannerDataMeasured(SMeasResult pData) { R.Add(pData); }
    }

    /// <summary>V6 LTE through CViComTsmeLoaderLte against the stand-in, and V7 L3 decoding of LTE, NR and IOT.</summary>
    public class LteTests
    {
        /// <summary>
        /// Builds one frequency entry per argument with only the center frequency set.
        /// Channels(1815e6) gives dwCount 1 and a one-entry table.
        /// </summary>
        static SChannelSettings Channels(params double[] frequenciesInHz)
        {
            SChannelSettings c = new SChannelSettings();
            c.dwCount = (uint)frequenciesInHz.Length;
            c.pTableOfFrequencySetting = frequenciesInHz.Select(f => new SFrequencySetting { dCenterFrequencyInHz = f }).ToArray();
            return c;
        }

        static SDemodulationSettings Demod(params SDemodRequests.SDemodRequest[] requests)
        {
            SDemodulationSettings d = new SDemodulationSettings();
            // The request count and the array come from the same params array, so they always
            // agree.
            d.sStartMeasurementRequests.dwCountOfRequests = (uint)requests.Length;
            d.sStartMeasurementRequests.pDemodRequests = requests;
            return d;
        }

        [Fact]
        public void V6_CellsOfTheConfiguredChannelThroughListenerAndGetResultChannelStateAndSettings()
        {
            using (CViComLoader<LTE.ICViComLteInterface> loader = new CViComLoader<LTE.ICViComLteInterface>(DeviceType.Tsme))
            {
                loader.Connect(Cw.Address, null);
                ICViComLteInterface lte = (ICViComLteInterface)loader.GetInterface();
                ICViComBasicInterface basic = lte.GetBasicInterface();
                // The channel count limits are cast to SRange<uint> before the maximum is read,
                // and that maximum must be 12.
                Assert.Equal(12u, ((SRange<uint>)lte.GetChannelCountLimits()).maximum);
                // 1815 MHz carries PCI 101 (-58 dBm) and PCI 202 (-71 dBm), 20 MHz each
                SChannelSettings channels = Channels(1815e6);
                channels.pTableOfFrequencySetting[0].RssiSettings.wRssiMeasMode = 1;
                // An average of 50000 blocks per 1000 s is 50 per second, which reads back as a
                // narrowband scanner rate of 50.0 Hz for channel 0.
                channels.pTableOfFrequencySetting[0].dwAvgBlockCountPer1000Sec = 50000;
                lte.SetConfiguration(channels, Demod(new SDemodRequests.SDemodRequest { dwChannelIndex = 0, ePDU = Pdu.Type.MIB }));
                // AddChannel returns the new channel's index. With one channel already configured
                // it returns 1.
                uint added = lte.AddChannel(806e6, FrameStructureType.Type.FDD);
                Assert.Equal(1u, added);
                // The disabled channel's narrowband rate reads 0, and none of the recorded results
                // may come from it.
                lte.ModifyChannel(new SChannelState { dwChannelIndex = added, bIsEnabled = false });
                Assert.False(lte.GetChannelState(added).bIsEnabled);
                Assert.Equal(0.0, lte.GetChannelState(added).dNarrowbandScannerRateInHz);
                Assert.Equal(50.0, lte.GetChannelState(0).dNarrowbandScannerRateInHz);

                LteProcessor processor = new LteProcessor();
                lte.RegisterResultDataListener(processor);
                basic.StartMeasurement();
                // First waits for the result carrying the MIB demodulation, then for a result
                // without one. GetResult is therefore polled only after ordinary measurements are
                // flowing.
                SMeasResult demod = processor.R.Wait(r => r.pDemodResult != null, 5000);
                processor.R.Wait(r => r.pDemodResult == null, 5000);
                // The test expects GetResult to return the same first result the listener
                // recorded; they are compared by PC timestamp.
                SMeasResult polled = lte.GetResult(2000);
                basic.StopMeasurement();
                Assert.True(basic.HasMeasurementStopped(2000));
                lte.UnregisterResultDataListener(processor);

                // Every scanner id registered on the processor must have been removed by the time
                // the listener is unregistered.
                Assert.Equal(processor.R.Registered, processor.R.Removed);
                // the disabled channel is not measured
                Assert.All(processor.R.Results, r => Assert.Equal(0u, r.dwChannelIndex));
                SMeasResult first = processor.R.Results[0];
                Assert.Equal(first.dwPcTimeStampInMs, polled.dwPcTimeStampInMs);
                // PCI 101, the stronger cell at -58 dBm, is listed before PCI 202.
                Assert.Equal(new ushort[] { 101, 202 }, first.ListOfSignals.Select(s => s.wPhysicalCellId));
                // ToString writes nested fields as paths joined by -> with array indexes, followed
                // by the value.
                Assert.Contains("ListOfSignals[0]->sRefSignal->pNarrowbandRsCinrValues[0]->sRsCinrInDB100: " + first.ListOfSignals[0].sRefSignal.pNarrowbandRsCinrValues[0].sRsCinrInDB100, first.ToString());
                // RSRP: the cell's power over 1200 resource elements; the strong cell above, the weak one below its interferer
                Assert.InRange(first.ListOfSignals[0].sRefSignal.sPBCHbasedRSRPinDBm100, -9000, -8750);
                Assert.InRange(first.ListOfSignals[1].sRefSignal.sPBCHbasedRSRPinDBm100, -10250, -10100);
                // The cells are 13 dB apart, so each is the other's interferer: the strong one's
                // CINR exceeds 10 dB and the weak one's is below -10 dB.
                Assert.True(first.ListOfSignals[0].ListOfPowerValues[0].fCinrInDB > 10);
                Assert.True(first.ListOfSignals[1].ListOfPowerValues[0].fCinrInDB < -10);
                Assert.NotEqual(first.ListOfSignals[0].dwScannerBtsIdent, first.ListOfSignals[1].dwScannerBtsIdent);
                // Exactly one RSSI entry is expected, holding the sum of both cells. -58 dBm and
                // -71 dBm add to about -57.8 dBm, or -5780 in hundredths.
                Assert.InRange(first.ListOfRssiAndSpectrumResults.Single().psRssiInDBm100.Value, -5900, -5700);
                // The first cell's wideband RSRP must equal its PBCH-based RSRP.
                Assert.Equal(first.ListOfSignals[0].sRefSignal.sPBCHbasedRSRPinDBm100, first.ListOfWidebandRsCinrResults[0].sRSRPinDBm100);
                // the start request (MIB, once) comes from the strongest cell, once
                Assert.Equal(Pdu.Type.MIB, demod.pDemodResult.ePDU);
                Assert.Equal((ushort)101, demod.pDemodResult.wPhysicalCellId);
                Assert.Single(processor.R.Results, r => r.pDemodResult != null);

                // GetSettings after the run reports one channel, although AddChannel added a
                // second, and zero start requests, although one MIB request was configured. It
                // also reports a result buffer depth of 1024, which the test never set.
                SSettings settings = lte.GetSettings();
                Assert.Equal(1u, settings.ChannelSettings.dwCount);
                Assert.Equal(1815e6, settings.ChannelSettings.pTableOfFrequencySetting.Single().dCenterFrequencyInHz);
                Assert.Equal((ushort)1, settings.ChannelSettings.pTableOfFrequencySetting[0].RssiSettings.wRssiMeasMode);
                Assert.Equal(50000u, settings.ChannelSettings.pTableOfFrequencySetting[0].dwAvgBlockCountPer1000Sec);
                Assert.Equal(1024u, settings.ResultBufferDepth.dwValue);
                Assert.Equal(0u, settings.DemodulationSettings.sStartMeasurementRequests.dwCountOfRequests);
            }
        }

        [Fact]
        public void V7_DemodulatedPdusDecodeToText_LteNrIot()
        {
            using (CViComLoader<LTE.ICViComLteInterface> loader = new CViComLoader<LTE.ICViComLteInterface>(DeviceType.Tsme))
            {
                loader.Connect(Cw.Address, null);
                ICViComLteInterface lte = (ICViComLteInterface)loader.GetInterface();
                // Empty demodulation settings are passed here, and the SIB1 request is issued
                // separately through IssueDemodRequests.
                lte.SetConfiguration(Channels(1815e6), new SDemodulationSettings());
                lte.IssueDemodRequests(new SDemodRequests { dwCountOfRequests = 1, pDemodRequests = new[] { new SDemodRequests.SDemodRequest { ePDU = Pdu.Type.SIB1 } } });
                LteProcessor processor = new LteProcessor();
                lte.RegisterResultDataListener(processor);
                lte.GetBasicInterface().StartMeasurement();
                // Keeps only the demod part of the first result that carries one.
                SMeasResult.SDemodResult d = processor.R.Wait(r => r.pDemodResult != null, 5000).pDemodResult;
                lte.GetBasicInterface().StopMeasurement();

                // The decoder request copies the PDU type, bit count and bit stream from the demod
                // result unchanged; 1000 is the timeout argument.
                SL3DecoderResult text = lte.RetrieveTextForPDU(new SL3DecoderRequest { ePDU = d.ePDU, dwBitCount = d.dwBitCount, pbBitStream = d.pbBitStream }, 1000);
                Assert.Equal(Pdu.Type.SIB1, text.ePDU);
                Assert.Equal("LTE SIB1: plmn-Identity 262-01, trackingAreaCode 4711, cellIdentity 0x1A2B301", text.pcPduText);
                // dwStringLength must equal the text's length in characters.
                Assert.Equal((uint)text.pcPduText.Length, text.dwStringLength);
            }
            // Only the prefix is compared, so the system frame number that follows is not checked.
            Assert.StartsWith("NR MIB: dl-Bandwidth 500 RB, systemFrameNumber ", NrTests.DecodedMib());
            Assert.Equal("IOT SIB1: plmn-Identity 262-02, trackingAreaCode 815, cellIdentity 0x0C0FF33", IotTests.DecodedSib1());
        }
    }
}
