/*
 * Runs one CDMA/EVDO measurement end to end against the scanner at Cw.Address. The constructor
 * puts a -60 dBm carrier on Scanner.Emitters and Dispose takes it off, so the cell exists only
 * while each test instance lives. The test configures one channel limited to a single PN offset,
 * asks for SYS_PARAMS demodulation and records pushed results through RecordingCdmaProcessor. It
 * polls one result, stops, then checks the pilot, the single sync-channel result, the decoded
 * message text and the settings read back. The calls run in a fixed order: connect, configure,
 * register, start, wait, stop, unregister.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelreFen.ViCom.Net.CDMA;
using VelreFen.ViCom.StandIn;
using Xunit;

namespace VelreFen.ViCom.Net.Tests
{
    /// <summary>Keeps CDMA results in a Recorder.</summary>
    class RecordingCdmaProcessor : CdmaDataProcessor
    {
        /// <summary>
        /// Filled from the scanner's callbacks while the test thread blocks in R.Wait.
        /// </summary>
        public readonly Recorder<SMeasResult> R = new Recorder<SMeasResult>();
        public override void RegisterScannerId(ushort id) { R.Register(id); }
        public override void RemoveScannerId(ushort id) { R.Remove(id); }
        public override void OnScannerDataMeasured(SMeasResult pData) { R.Add(pData); }
    }

    /// <summary>V6/V7 CDMA/EVDO through CViComTsmwLoaderCdma against the stand-in, with a CDMA cell on the air.</summary>
    public class CdmaTests : IDisposable
    {
        // a -60 dBm CDMA2000 carrier; its PN offset is (881520 kHz mod 512) = 368
        readonly Emitter m_cell = new Emitter(881.52e6, 1.2288e6, -60.0);

        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so the carrier is
        /// added and removed around every test. The lock guards the shared emitter list against
        /// anything else using Scanner.Emitters.
        /// </summary>
        public CdmaTests() { lock (Scanner.Emitters) Scanner.Emitters.Add(m_cell); }
        public void Dispose() { lock (Scanner.Emitters) Scanner.Emitters.Remove(m_cell); }

        /// <summary>
        /// Frequencies are in Hz and dwCount stays equal to the table length. A rate of 50000 per
        /// 1000 s is 50 measurements a second.
        /// </summary>
        static SChannelSettings Channels(params double[] hz)
        {
            return new SChannelSettings
            {
                dwCount = (uint)hz.Length,
                dwMeasRatePer1000Sec = 50000,
                pTableOfFrequencySetting = hz.Select(f => new SFrequencySetting { dCenterFrequencyInHz = f }).ToArray(),
            };
        }

        /// <summary>
        /// Builds a single request on channel 0 for the given PDU, and dwCountOfRequests agrees
        /// with the one-element array.
        /// </summary>
        static SDemodulationSettings Request(Pdu.Type pdu)
        {
            SDemodulationSettings demod = new SDemodulationSettings { lEcToIoThresholdInDB100_for_CDMA = -1500 };
            demod.sStartMeasurementRequests.dwCountOfRequests = 1;
            demod.sStartMeasurementRequests.pDemodRequests = new[] { new SDemodRequests.SDemodRequest { dwChannelIndex = 0, PduSpec = new SPduSpec { ePDU = pdu } } };
            return demod;
        }

        [Fact]
        public void V6_V7_PilotsSyncChannelDemodulatedMessageAndSettingsReadBack()
        {
            using (CViComLoader<CDMA.ICViComCdmaInterface> loader = new CViComLoader<CDMA.ICViComCdmaInterface>(DeviceType.Tsmw))
            {
                loader.Connect(Cw.Address, null);
                ICViComCdmaInterface cdma = (ICViComCdmaInterface)loader.GetInterface();
                ICViComBasicInterface basic = cdma.GetBasicInterface();
                SChannelSettings channels = Channels(881.52e6);
                // The mask has one flag per PN offset from 0 to 511, and only index 368, the
                // carrier's offset, is set.
                channels.pTableOfFrequencySetting[0].bTableOfPNOffsetArbitraryLimitation = new bool[512];
                channels.pTableOfFrequencySetting[0].bTableOfPNOffsetArbitraryLimitation[368] = true;
                cdma.SetConfiguration(channels, Request(Pdu.Type.SYS_PARAMS), SyncChannelDemodulationMode.Type.ONCE, new SEvdoControlSettings(), new SMaxVelocity { dMaxVelocityInKmPerHour = 120 });

                RecordingCdmaProcessor processor = new RecordingCdmaProcessor();
                cdma.RegisterResultDataListener(processor);
                basic.StartMeasurement();
                // Wait scans every recorded result oldest first, so this returns the first result
                // that carries a demodulated message.
                SMeasResult demodulated = processor.R.Wait(r => r.pDemodResult != null, 5000);
                // The predicate reads R.Results while Wait already holds the recorder's lock,
                // which works because Monitor locks can be re-entered by the same thread. It waits
                // for at least four results in total.
                Assert.NotNull(processor.R.Wait(r => r.dwChannelIndex == 0 && processor.R.Results.Count >= 4, 5000));
                SMeasResult polled = cdma.GetResult(2000);
                basic.StopMeasurement();
                Assert.True(basic.HasMeasurementStopped(2000));
                cdma.UnregisterResultDataListener(processor);

                // Single fails if the mask let any other pilot through.
                SMeasResult.SFPichCir pilot = demodulated.ListOfFPichCirs.Single();
                Assert.Equal(368, pilot.ExtendedPNOffset.wPNOffset);
                // sRSCPInDBm100 is in hundredths of a dBm, so the window is -68 to -66 dBm for the
                // -60 dBm carrier.
                Assert.InRange(pilot.sRSCPInDBm100, -6800, -6600);
                // ONCE: the sync channel is demodulated in one result only
                SMeasResult.SSyncChannelDemodulationResult sync = processor.R.Results.Where(r => r.pSyncChannelDemodulationResult != null).Single().pSyncChannelDemodulationResult;
                Assert.Equal(368, sync.wPILOT_PN);
                // Equal device times show that the poll returned the same first result the
                // listener got.
                Assert.Equal(processor.R.Results[0].u64DeviceTimeInNs, polled.u64DeviceTimeInNs);

                // V7: the demodulated message decodes to the identity the sync channel reported
                Assert.Equal(Pdu.Type.SYS_PARAMS, demodulated.pDemodResult.PduSpec.ePDU);
                // The decoder request copies the PDU spec, bit count and bit stream straight from
                // the demodulated result.
                SL3DecoderResult text = cdma.RetrieveTextForPDU(new SL3DecoderRequest { PduSpec = demodulated.pDemodResult.PduSpec, dwBitCount = demodulated.pDemodResult.dwBitCount, pbBitStream = demodulated.pDemodResult.pbBitStream }, 1000);
                Assert.StartsWith("SYS_PARAMS: MCC=262 NID=" + sync.wNID + " SID=" + sync.wSID + " BASE_ID=", text.pcPduText);

                SSettings settings = cdma.GetSettings();
                Assert.Equal(881.52e6, settings.ChannelSettings.pTableOfFrequencySetting.Single().dCenterFrequencyInHz);
                // Turns the returned mask back into the indexes that are set, so it must come back
                // as just [368].
                Assert.Equal(new[] { 368 }, settings.ChannelSettings.pTableOfFrequencySetting[0].bTableOfPNOffsetArbitraryLimitation.Select((b, i) => b ? i : -1).Where(i => i >= 0));
                Assert.Equal(120.0, settings.MaxVelocity.dMaxVelocityInKmPerHour);
                Assert.Equal(SyncChannelDemodulationMode.Type.ONCE, settings.eSyncChannelDemodulationMode);
                // A default-constructed SEvdoControlSettings was passed, yet 160 chips comes back,
                // so the read-back holds a value the test never set.
                Assert.Equal(160u, settings.EvdoSettings.dwShortSyncRangeInChips);
                Assert.Equal(Pdu.Type.SYS_PARAMS, settings.DemodulationSettings.sStartMeasurementRequests.pDemodRequests.Single().PduSpec.ePDU);
            }
        }
    }
}
