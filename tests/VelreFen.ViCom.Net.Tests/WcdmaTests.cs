/*
 * `RecordingWcdmaProcessor` funnels WCDMA listener callbacks into a `Recorder` that the test waits
 * on. The test configures two channels with a SIB3 demodulation request on channel 0, then adds a
 * third channel and disables it. During measurement it records results through the listener and
 * also polls once. It then checks the CPICH cell values, decodes the SIB3 bit stream into text
 * with `RetrieveTextForPDU`, and reads the settings back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelreFen.ViCom.Net.WCDMA;
using Xunit;

namespace VelreFen.ViCom.Net.Tests
{
    /// <summary>Keeps WCDMA results in a Recorder.</summary>
    class RecordingWcdmaProcessor : ScannerDataProcessor6
    {
        public readonly Recorder<SMeasResult> R = new Recorder<SMeasResult>();
        public override void RegisterScannerId(ushort id) { R.Register(id); }
        public override void RemoveScannerId(ushort id) { R.Remove(id); }
        public override void OnScannerDataMeasured(SMeasResult pData) { R.Add(pData); }
    }

    /// <summary>V6/V7 WCDMA through CViComTsmeLoaderWcdma against the stand-in.</summary>
    public class WcdmaTests
    {
        /// <summary>
        /// Sets `dwCount` from the number of frequencies and gives every channel a fixed rate of
        /// 50000 per 1000 seconds.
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
        /// Requests one demodulation, SIB3 on channel index 0, with an Ec/Io threshold of -2000
        /// that `GetSettings` must return unchanged.
        /// </summary>
        static SDemodulationSettings Sib3OnChannel0()
        {
            SDemodulationSettings demod = new SDemodulationSettings { lEcToIoThresholdInDB100 = -2000 };
            demod.sStartMeasurementRequests.dwCountOfRequests = 1;
            demod.sStartMeasurementRequests.pDemodRequests = new[] { new SDemodRequests.SDemodRequest { dwChannelIndex = 0, ePDU = Pdu.Type.SIB3 } };
            return demod;
        }

        [Fact]
        public void V6_V7_CellsDemodulatedSib3AndSettingsReadBack()
        {
            using (CViComLoader<WCDMA.ICViComWcdmaInterface> loader = new CViComLoader<WCDMA.ICViComWcdmaInterface>(DeviceType.Tsme))
            {
                loader.Connect(Cw.Address, null);
                ICViComWcdmaInterface wcdma = (ICViComWcdmaInterface)loader.GetInterface();
                ICViComBasicInterface basic = wcdma.GetBasicInterface();
                // 2140 MHz carries a -71 dBm cell of the stand-in's air; 1950 MHz only noise
                wcdma.SetConfiguration(Channels(2140e6, 1950e6), Sib3OnChannel0());
                // The two configured channels hold indices 0 and 1, so the added channel gets
                // index 2.
                Assert.Equal(2u, wcdma.AddChannel(2112.4e6));
                // Disabling channel 2 means no result may carry that index, as the
                // `DoesNotContain` check confirms.
                wcdma.ModifyChannel(new SChannelState { dwChannelIndex = 2, bIsEnabled = false });
                Assert.False(wcdma.GetChannelState(2).bIsEnabled);
                Assert.Equal(32u, ((SRange<uint>)wcdma.GetChannelCountLimits()).maximum);

                RecordingWcdmaProcessor processor = new RecordingWcdmaProcessor();
                wcdma.RegisterResultDataListener(processor);
                basic.StartMeasurement();
                // Waits first for a result that carries demodulation data, then for any result
                // from channel 1.
                SMeasResult demodulated = processor.R.Wait(r => r.pDemodResult != null, 5000);
                SMeasResult quiet = processor.R.Wait(r => r.dwChannelIndex == 1, 5000);
                // The polled result must match the first listener result's device time.
                SMeasResult polled = wcdma.GetResult(2000);
                basic.StopMeasurement();
                Assert.True(basic.HasMeasurementStopped(2000));
                wcdma.UnregisterResultDataListener(processor);

                Assert.Single(processor.R.Registered);
                Assert.DoesNotContain(processor.R.Results, r => r.dwChannelIndex == 2);
                Assert.Equal(0u, demodulated.dwChannelIndex);
                SMeasResult.SCPichCir cell = demodulated.ListOfCPichCirs.Single();
                // The expected scrambling code is the frequency in kHz modulo 512: 2140000 % 512 =
                // 352.
                Assert.Equal(2140000 % 512, cell.ExtendedSC.wSC);
                // The value is in hundredths of a dBm, so the range is -82 to -80 dBm.
                Assert.InRange(cell.sRSCPInDBm100, -8200, -8000);
                Assert.Equal(cell.sRSCPInDBm100, cell.pMaxPeak.pMaxPeakInfo.sPeakPowerInDBm100);
                Assert.Equal(262, cell.pBchCellIdentification.wMCC);
                Assert.Empty(quiet.ListOfCPichCirs);
                Assert.True(quiet.psAverageInbandPowerInDBm100 < -9000);
                // A channel without a cell still reports a single measurement rate, of type
                // `TOTAL`.
                Assert.Equal(SMeasurementRate.MeasRateType.Type.TOTAL, quiet.ListMeasurementRates.Single().eMeasRateType);
                Assert.Equal(processor.R.Results[0].u64DeviceTimeInNs, polled.u64DeviceTimeInNs);

                // V7: the demodulated SIB3 decodes to the identity the cell reported
                Assert.Equal(Pdu.Type.SIB3, demodulated.pDemodResult.ePDU);
                SL3DecoderResult text = wcdma.RetrieveTextForPDU(new SL3DecoderRequest { ePDU = Pdu.Type.SIB3, dwBitCount = demodulated.pDemodResult.dwBitCount, pbBitStream = demodulated.pDemodResult.pbBitStream }, 1000);
                SMeasResult.SCPichCir.SBchCellIdentification id = cell.pBchCellIdentification;
                // The expected text is built from the MNC, LAC and CI of the cell identity the
                // cell itself reported.
                Assert.Equal("SIB3: MCC=262 MNC=" + id.wMNC + " LAC=" + id.wLAC + " CI=" + id.dwCI, text.pcPduText);
                Assert.Equal((uint)text.pcPduText.Length, text.dwStringLength);

                SSettings settings = wcdma.GetSettings();
                // The read-back keeps channel order, including the added channel even though it is
                // disabled.
                Assert.Equal(new[] { 2140e6, 1950e6, 2112.4e6 }, settings.ChannelSettings.pTableOfFrequencySetting.Select(f => f.dCenterFrequencyInHz));
                Assert.Equal(50000u, settings.ChannelSettings.dwMeasRatePer1000Sec);
                Assert.Equal(Pdu.Type.SIB3, settings.DemodulationSettings.sStartMeasurementRequests.pDemodRequests.Single().ePDU);
                Assert.Equal(-2000, settings.DemodulationSettings.lEcToIoThresholdInDB100);
            }
        }
    }
}
