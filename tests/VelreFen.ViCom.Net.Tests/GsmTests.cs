/*
 * Runs a TSMX GSM measurement on a carrier channel and a noise channel. Channel 0 gets SI 3
 * demodulation and spectrum measurement, and channel 1 gets failed-trial reporting. Results pushed
 * to RecordingGsmProcessor are searched for the first demodulated message and the first cell
 * identity, and one result is polled. The test then stops and checks powers, SCH data, failed
 * trials, the spectrum size, the decoded SI 3 text against the cell identity, and the settings
 * read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelreFen.ViCom.Net.GSM;
using Xunit;

namespace VelreFen.ViCom.Net.Tests
{
    /// <summary>Keeps GSM results in a Recorder.</summary>
    class RecordingGsmProcessor : ResultDataProcessor
    {
        /// <summary>
        /// Filled from the scanner's callbacks while the test thread reads it through Wait.
        /// </summary>
        public readonly Recorder<SMeasResult> R = new Recorder<SMeasResult>();
        public override void RegisterScannerId(ushort id) { R.Register(id); }
        public override void RemoveScannerId(ushort id) { R.Remove(id); }
        public override void OnScannerDataMeasured(SMeasResult pData) { R.Add(pData); }
    }

    /// <summary>V6/V7 GSM through CViComTsmxLoaderGsm against the stand-in.</summary>
    public class GsmTests
    {
        /// <summary>
        /// Frequencies are in Hz and dwCount matches the table length. A rate of 50000 per 1000 s
        /// means 50 measurements a second.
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
        /// Keeps dwCount equal to the number of specs passed in.
        /// </summary>
        static SMeasurementDetails Details(params SChannelMeasSpec[] specs)
        {
            return new SMeasurementDetails { dwCount = (uint)specs.Length, pTableOfChannelMeasSpec = specs };
        }

        [Fact]
        public void V6_V7_PowerSchCellIdentityAndSystemInformationAndSettingsReadBack()
        {
            using (CViComLoader<GSM.ICViComGsmInterface> loader = new CViComLoader<GSM.ICViComGsmInterface>(DeviceType.Tsmx))
            {
                loader.Connect(Cw.Address, null);
                ICViComGsmInterface gsm = (ICViComGsmInterface)loader.GetInterface();
                ICViComBasicInterface basic = gsm.GetBasicInterface();
                // 935.2 MHz carries a -52 dBm cell of the stand-in's air; 936 MHz only noise
                SDemodulationSettings demod = new SDemodulationSettings();
                demod.sStartMeasurementRequests.dwCountOfRequests = 1;
                // Channel 0 is the carrier frequency, so the SI 3 request targets the live cell.
                demod.sStartMeasurementRequests.pDemodRequests = new[] { new SDemodRequests.SDemodRequest { dwChannelIndex = 0, ePDU = Pdu.Type.SITYPE_3 } };
                gsm.SetConfiguration(Channels(935.2e6, 936.0e6), demod, Details(
                    new SChannelMeasSpec { dwFrequencyIndex = 0, bMEAS_SPECTRUM = true },
                    new SChannelMeasSpec { dwFrequencyIndex = 1, bMEAS_REPORT_FAILED_TRIALS = true }));

                RecordingGsmProcessor processor = new RecordingGsmProcessor();
                gsm.RegisterResultDataListener(processor);
                basic.StartMeasurement();
                // Both waits search every recorded result, so the demodulated and identified
                // results can be the same scan or different scans, arriving in either order.
                SMeasResult demodulated = processor.R.Wait(r => r.pDemodResult != null, 5000);
                SMeasResult identified = processor.R.Wait(r => r.ListCellIdentResults.Count > 0, 5000);
                SMeasResult polled = gsm.GetResult(2000);
                basic.StopMeasurement();
                Assert.True(basic.HasMeasurementStopped(2000));
                gsm.UnregisterResultDataListener(processor);

                SMeasResult first = processor.R.Results[0];
                // With these filters, Single requires exactly one POWCH entry for channel 0.
                SMeasResult.SPowerResult power = first.ListPowerResults.Single(p => p.dwFrequencyIndex == 0 && p.eMeasType == SMeasResult.SPowerResult.etMeasType.MEASTYPE_POWCH);
                Assert.InRange(power.sPowerInDBm100, -5300, -5100);
                SMeasResult.SPowerResult sch = first.ListPowerResults.Single(p => p.eMeasType == SMeasResult.SPowerResult.etMeasType.MEASTYPE_POWSCH);
                // The value is in hundredths of a dB, so the carrier-to-interference ratio must
                // exceed 50 dB.
                Assert.True(sch.psCarrierToInterferenceInDB100 > 5000);
                // 935200 = 64 x 14612 + 32, so the expected BSIC is 32.
                Assert.Equal(935200 % 64, first.ListSCHInfoResults.Single().wBSIC);
                Assert.Equal(SMeasResult.SPowerResult.etMeasMode.MEASMODE_FAILED_TRIALS, first.ListPowerResultsOfFailedTrials.Single(p => p.dwFrequencyIndex == 1).eMeasMode);
                // The spectrum requested through bMEAS_SPECTRUM must arrive as a 50-byte buffer.
                Assert.Equal(50, first.pSpectrumResult.pbBuffer.Length);
                Assert.Equal(2, first.ListExecutedMeasSpec.Count);
                // The first result must belong to scan 1.
                Assert.Equal(1u, first.pdwScanCount);
                Assert.Equal(first.u64DeviceTimeInNs, polled.u64DeviceTimeInNs);

                // V7: the demodulated SI 3 decodes to the identity the cell reported afterwards
                Assert.Equal(Pdu.Type.SITYPE_3, demodulated.pDemodResult.ePDU);
                // The request carries no PDU type, yet text.ePDU must come back as SITYPE_3.
                SL3DecoderResult text = gsm.RetrieveTextForPDU(new SL3DecoderRequest { dwBitCount = demodulated.pDemodResult.dwBitCount, pbBitStream = demodulated.pDemodResult.pbBitStream }, 1000);
                SMeasResult.SCellIdentResult id = identified.ListCellIdentResults.Single();
                Assert.Equal(Pdu.Type.SITYPE_3, text.ePDU);
                // The expected prefix is built from the identified cell's MNC and LAC, so the
                // decoded message and the identity result must agree.
                Assert.StartsWith("SITYPE_3: MCC=262 MNC=" + id.wMNC + " LAC=" + id.wLAC + " CI=", text.pcPduText);

                SSettings settings = gsm.GetSettings();
                Assert.Equal(new[] { 935.2e6, 936.0e6 }, settings.ChannelSettings.pTableOfFrequencySetting.Select(f => f.dCenterFrequencyInHz));
                Assert.True(settings.MeasurementDetails.pTableOfChannelMeasSpec[0].bMEAS_SPECTRUM);
                Assert.True(settings.MeasurementDetails.pTableOfChannelMeasSpec[1].bMEAS_REPORT_FAILED_TRIALS);
                Assert.Equal(Pdu.Type.SITYPE_3, settings.DemodulationSettings.sStartMeasurementRequests.pDemodRequests.Single().ePDU);
            }
        }
    }
}
