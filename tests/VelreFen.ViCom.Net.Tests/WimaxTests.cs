/*
 * Adds a 3500 MHz, 10 MHz-wide base station emitter to `Scanner.Emitters` when the test class is
 * constructed and removes it in `Dispose`. The test configures two channels at that frequency; the
 * second allows only 512-point FFTs. A DL_MAP demodulation is requested on channel 0. The checks
 * cover preamble, FFT size, CINR and DLFP per channel, decoding of the DL-MAP into text and
 * structure, and the settings read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelreFen.ViCom.Net.WIMAX;
using VelreFen.ViCom.StandIn;
using Xunit;

namespace VelreFen.ViCom.Net.Tests
{
    /// <summary>Keeps WIMAX results in a Recorder.</summary>
    class RecordingWimaxProcessor : WimaxDataProcessor
    {
        public readonly Recorder<SMeasResult> R = new Recorder<SMeasResult>();
        public override void RegisterScannerId(ushort id) { R.Register(id); }
        public override void RemoveScannerId(ushort id) { R.Remove(id); }
        public override void OnScannerDataMeasured(SMeasResult pData) { R.Add(pData); }
    }

    /// <summary>V6/V7 WIMAX through CViComTsmeLoaderWimax against the stand-in, with a base station on the air.</summary>
    public class WimaxTests : IDisposable
    {
        // a -65 dBm, 10 MHz base station; its preamble index is (3500000 kHz mod 114) = 86
        readonly Emitter m_bts = new Emitter(3500e6, 10e6, -65.0);

        /// <summary>
        /// Both add and remove lock `Scanner.Emitters`, so the emitter is on the air only between
        /// construction and disposal.
        /// </summary>
        public WimaxTests() { lock (Scanner.Emitters) Scanner.Emitters.Add(m_bts); }
        public void Dispose() { lock (Scanner.Emitters) Scanner.Emitters.Remove(m_bts); }

        /// <summary>
        /// Sets `dwCount` from the number of table entries.
        /// </summary>
        static SChannelSettings Channels(params SFrequencySetting[] table)
        {
            return new SChannelSettings { dwCount = (uint)table.Length, pTableOfFrequencySetting = table };
        }

        /// <summary>
        /// Leaves `dwFftSizeMask` at its default, which still lets channel 0 find the 1024-point
        /// base station.
        /// </summary>
        static SFrequencySetting At(double hz)
        {
            return new SFrequencySetting { dFreqInHz = hz, dwSyncTrialsPer1000Sec = 50000 };
        }

        [Fact]
        public void V6_V7_PreamblesCinrDemodulatedDlMapAndSettingsReadBack()
        {
            using (CViComLoader<WIMAX.ICViComWimaxInterface> loader = new CViComLoader<WIMAX.ICViComWimaxInterface>(DeviceType.Tsme))
            {
                loader.Connect(Cw.Address, null);
                ICViComWimaxInterface wimax = (ICViComWimaxInterface)loader.GetInterface();
                ICViComBasicInterface basic = wimax.GetBasicInterface();
                // the second channel allows 512-point FFTs only, so the 10 MHz base station (1024) is not found there
                SFrequencySetting narrowFft = At(3500e6);
                // The mask is narrowed to `BIN_512` only; `GetSettings` must later return this
                // same mask for channel index 1.
                narrowFft.dwFftSizeMask = (uint)SFrequencySetting.FftSize.Type.BIN_512;
                // A CINR threshold of 1000 must come back from `GetSettings` as the short value
                // 1000.
                SDemodulationSettings demod = new SDemodulationSettings { sCINRThresholdInDB100 = 1000 };
                demod.sStartMeasurementRequests.dwCountOfRequests = 1;
                demod.sStartMeasurementRequests.pDemodRequests = new[] { new SDemodRequests.SDemodRequest { dwChannelIndex = 0, ePDU = Pdu.Type.DL_MAP } };
                wimax.SetConfiguration(Channels(At(3500e6), narrowFft), demod);

                RecordingWimaxProcessor processor = new RecordingWimaxProcessor();
                wimax.RegisterResultDataListener(processor);
                basic.StartMeasurement();
                SMeasResult demodulated = processor.R.Wait(r => r.pDemodResult != null, 5000);
                SMeasResult other = processor.R.Wait(r => r.dwChannelIndex == 1, 5000);
                SMeasResult polled = wimax.GetResult(2000);
                basic.StopMeasurement();
                Assert.True(basic.HasMeasurementStopped(2000));
                wimax.UnregisterResultDataListener(processor);

                // Channel 0 must find exactly one segment, whose preamble index is the 86 derived
                // in the emitter's comment.
                Assert.Equal(86, demodulated.ListOfSegmentMeas.Single().bPreambleIndex);
                Assert.Equal(1024u, demodulated.dwFftSize);
                // The CINR from the power delay profile of the single CIR must lie between 25 and
                // 40.
                Assert.InRange(demodulated.ListOfCirs.Single().pPowerDelayProfile.dCINR, 25, 40);
                Assert.NotNull(demodulated.pDlfp);
                // Channel 1 excludes the 1024-point FFT, so it finds no segment and reports no
                // DLFP.
                Assert.Empty(other.ListOfSegmentMeas);
                Assert.Null(other.pDlfp);
                // The polled result must carry the same PC timestamp as the first listener result.
                Assert.Equal(processor.R.Results[0].dwPcTimeStampInMs, polled.dwPcTimeStampInMs);

                // V7: the DL-MAP decodes to text and to its structure
                SMeasResult.SDemodResult d = demodulated.pDemodResult;
                Assert.Equal(Pdu.Type.DL_MAP, d.ePDU);
                SL3DecoderResult decoded = wimax.RetrieveTextForPDU(new SL3DecoderRequest { ePDU = d.ePDU, dwBitCount = d.dwBitCount, pbBitStream = d.pbBitStream }, 1000);
                Assert.StartsWith("DL_MAP: OPERATOR=262 NAP=", decoded.pcPduText);
                // The decoded DL-MAP must repeat the base station ID and operator ID of the
                // demodulation result.
                Assert.Equal(d.barBaseStationID, decoded.pDlmap.barBaseStationID);
                Assert.Equal(d.dwOperatorID, decoded.pDlmap.dwOperatorID);
                Assert.Single(decoded.pDlmap.ListOfDlmapIEs);
                // No DCD structure is expected, since the request was for DL_MAP.
                Assert.Null(decoded.pDcd);

                SSettings settings = wimax.GetSettings();
                Assert.Equal(2u, settings.ChannelSettings.dwCount);
                Assert.Equal((uint)SFrequencySetting.FftSize.Type.BIN_512, settings.ChannelSettings.pTableOfFrequencySetting[1].dwFftSizeMask);
                Assert.Equal((short)1000, settings.DemodulationSettings.sCINRThresholdInDB100);
                Assert.Equal(Pdu.Type.DL_MAP, settings.DemodulationSettings.sStartMeasurementRequests.pDemodRequests.Single().ePDU);
            }
        }
    }
}
