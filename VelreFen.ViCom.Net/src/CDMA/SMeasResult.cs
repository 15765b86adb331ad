/*
 * Holds one measurement result as public fields, grouped into nested classes: a PN offset record,
 * CIR results with their peaks, a sync-channel decode, a demodulated bit stream and a
 * time-estimation result, plus attenuation, time-base and measurement-rate records. The
 * SMeasResult constructor creates every reference-typed member and empty lists, so a fresh
 * instance has nulls only in its nullable values and in the arrays inside nested objects. Each
 * class's ToString builds a text dump with one "name: value" line per field, each line preceded by
 * CRLF. SMeasResult.ToString does not call the nested ToString methods; it repeats their layouts
 * inline with path prefixes such as "ListOfFPichCirs[0]->ListOfPeaks[1]->". A field added to a
 * nested class must therefore be added to both dumps to appear in each.
 */
using System;
using System.Collections.Generic;
using System.Text;

using VelreFen.Tools.Net;

namespace VelreFen.ViCom.Net.CDMA
{
    public class SMeasResult
    {
        /// <summary>
        /// Pairs an offset word with an indicator word and two independent flags; nothing here
        /// keeps the flags exclusive, and the empty constructor leaves every field at zero or
        /// false.
        /// </summary>
        public class SExtendedPNOffset
        {
            public UInt16 wPNOffset;
            public UInt16 wIndicator;
            public bool bOffsetSourceIsSyncChannelDemodulation;
            public bool bOffsetSourceIsTimeEstimation;

            public SExtendedPNOffset()
            {
            }

            /// <summary>
            /// Emits four lines, each preceded by CRLF, so the text starts with a line break and
            /// has none at the end; the flags print as True or False.
            /// </summary>
            public override String ToString()
            {
                System.Text.StringBuilder pSb = new System.Text.StringBuilder();
                pSb.Append("\r\n");
                pSb.Append("wPNOffset: " + wPNOffset);
                pSb.Append("\r\n");
                pSb.Append("wIndicator: " + wIndicator);
                pSb.Append("\r\n");
                pSb.Append("bOffsetSourceIsSyncChannelDemodulation: " + bOffsetSourceIsSyncChannelDemodulation);
                pSb.Append("\r\n");
                pSb.Append("bOffsetSourceIsTimeEstimation: " + bOffsetSourceIsTimeEstimation);

                return pSb.ToString();
            }
        }

        /// <summary>
        /// One CIR result with its own offset, delay, optional arrival time, code power array,
        /// powers and the peaks found in it; the count field, not the array length, decides how
        /// many code power values are dumped.
        /// </summary>
        public class SFPichCir
        {
            public SExtendedPNOffset ExtendedPNOffset;
            // The specific fpich instance channel delay estimation result in cir samples of the CIR vector. 
            public UInt32 dwTimeDelayInCirSamples;
            // TOA may be 'empty', if NO publc GPS-PPS is available
            public float? pfFrameToaOffsetToPpsInSec;

            /// <summary>
            /// Must not exceed psCodePowerInDBm100.Length whenever it is non-zero. ToString indexes
            /// the array from 0 to this count minus one, so a larger count throws
            /// IndexOutOfRangeException, and a null array with a non-zero count throws
            /// NullReferenceException.
            /// </summary>
            public UInt32 dwCountOfCodePowerValues;
            public Int16[] psCodePowerInDBm100;

            public Int16 sInbandPowerInDBm100;
            public Int16 sRSCPInDBm100;

            /// <summary>
            /// A single peak within the CIR, carrying its own offset, delay, peak power and an
            /// optional Doppler shift.
            /// </summary>
            public class SPeakInfo
            {
                // Extended PN offset
                public SExtendedPNOffset pExtendedPNOffset;
                // The specific fpich instance channel delay estimation result in cir samples of the CIR vector. 
                public UInt32 dwTimeDelayInCirSamples;
                public short sPeakPowerInDBm100;
                // Estimated doppler shift (may be NULL)
                public Int16? psDopplerShiftInHz;

                /// <summary>
                /// Only the offset object is created; delay and power start at zero and the Doppler
                /// shift stays null until it is filled.
                /// </summary>
                public SPeakInfo()
                {
                    pExtendedPNOffset = new SExtendedPNOffset();
                }

                /// <summary>
                /// The offset block is skipped when pExtendedPNOffset has been set to null. A null
                /// Doppler shift prints as an empty value, because concatenating a null
                /// Nullable&lt;Int16&gt; adds an empty string, giving "psDopplerShiftInHz: ".
                /// </summary>
                public override String ToString()
                {
                    System.Text.StringBuilder pSb = new System.Text.StringBuilder();
                    if (pExtendedPNOffset != null)
                    {
                        pSb.Append("\r\n");
                        pSb.Append("pExtendedPNOffset->wPNOffset: " + pExtendedPNOffset.wPNOffset);
                        pSb.Append("\r\n");
                        pSb.Append("pExtendedPNOffset->wIndicator: " + pExtendedPNOffset.wIndicator);
                        pSb.Append("\r\n");
                        pSb.Append("pExtendedPNOffset->bOffsetSourceIsSyncChannelDemodulation: " + pExtendedPNOffset.bOffsetSourceIsSyncChannelDemodulation);
                        pSb.Append("\r\n");
                        pSb.Append("pExtendedPNOffset->bOffsetSourceIsTimeEstimation: " + pExtendedPNOffset.bOffsetSourceIsTimeEstimation);
                    }
                    pSb.Append("\r\n");
                    pSb.Append("dwTimeDelayInCirSamples: " + dwTimeDelayInCirSamples);
                    pSb.Append("\r\n");
                    pSb.Append("sPeakPowerInDBm100: " + sPeakPowerInDBm100);
                    pSb.Append("\r\n");
                    pSb.Append("psDopplerShiftInHz: " + psDopplerShiftInHz);

                    return pSb.ToString();
                }
            }

            /// <summary>
            /// Peaks are printed in list order. The dumps index elements directly without a null
            /// test, so the list must not hold null entries.
            /// </summary>
            public List<SPeakInfo> ListOfPeaks;

            /// <summary>
            /// Creates the offset and an empty peak list but leaves psCodePowerInDBm100 null, which
            /// ToString tolerates only while dwCountOfCodePowerValues stays 0.
            /// </summary>
            public SFPichCir()
            {
                ExtendedPNOffset = new SExtendedPNOffset();
                ListOfPeaks = new List<SPeakInfo>();
            }

            /// <summary>
            /// Lays out the offset, delay, arrival time, code powers, the two powers and then every
            /// peak. Each peak's fields are re-emitted here with a ListOfPeaks[i]-&gt; prefix
            /// rather than through SPeakInfo.ToString, so the two formats must be kept in step by
            /// hand.
            /// </summary>
            public override String ToString()
            {
                System.Text.StringBuilder pSb = new System.Text.StringBuilder();
                if (ExtendedPNOffset != null)
                {
                    pSb.Append("\r\n");
                    pSb.Append("ExtendedPNOffset->wPNOffset: " + ExtendedPNOffset.wPNOffset);
                    pSb.Append("\r\n");
                    pSb.Append("ExtendedPNOffset->wIndicator: " + ExtendedPNOffset.wIndicator);
                    pSb.Append("\r\n");
                    pSb.Append("ExtendedPNOffset->bOffsetSourceIsSyncChannelDemodulation: " + ExtendedPNOffset.bOffsetSourceIsSyncChannelDemodulation);
                    pSb.Append("\r\n");
                    pSb.Append("ExtendedPNOffset->bOffsetSourceIsTimeEstimation: " + ExtendedPNOffset.bOffsetSourceIsTimeEstimation);
                }
                pSb.Append("\r\n");
                pSb.Append("dwTimeDelayInCirSamples: " + dwTimeDelayInCirSamples);
                pSb.Append("\r\n");
                // A null float? prints nothing after the colon. A value is formatted with the
                // current culture, so the decimal separator can differ between machines.
                pSb.Append("pfFrameToaOffsetToPpsInSec: " + pfFrameToaOffsetToPpsInSec);
                pSb.Append("\r\n");
                pSb.Append("dwCountOfCodePowerValues: " + dwCountOfCodePowerValues);
                // With a count of 3 the loop appends psCodePowerInDBm100[0] to [2], one per line;
                // any array entries past the count are not shown.
                if (dwCountOfCodePowerValues > 0)
                {
                    for (UInt32 i = 0; i < dwCountOfCodePowerValues; i++)
                    {
                        pSb.Append("\r\n");
                        pSb.Append("psCodePowerInDBm100[" + i + "]: " + psCodePowerInDBm100[i]);
                    }
                }
                pSb.Append("\r\n");
                pSb.Append("sInbandPowerInDBm100: " + sInbandPowerInDBm100);
                pSb.Append("\r\n");
                pSb.Append("sRSCPInDBm100: " + sRSCPInDBm100);
                if (ListOfPeaks != null)
                {
                    for (int i = 0; i < ListOfPeaks.Count; i++)
                    {
                        // A peak with a null offset loses only its four offset lines; its delay,
                        // power and Doppler lines still print under the same index.
                        if (ListOfPeaks[i].pExtendedPNOffset != null)
                        {
                            pSb.Append("\r\n");
                            pSb.Append("ListOfPeaks[" + i + "]->pExtendedPNOffset->wPNOffset: " + ListOfPeaks[i].pExtendedPNOffset.wPNOffset);
                            pSb.Append("\r\n");
                            pSb.Append("ListOfPeaks[" + i + "]->pExtendedPNOffset->wIndicator: " + ListOfPeaks[i].pExtendedPNOffset.wIndicator);
                            pSb.Append("\r\n");
                            pSb.Append("ListOfPeaks[" + i + "]->pExtendedPNOffset->bOffsetSourceIsSyncChannelDemodulation: " + ListOfPeaks[i].pExtendedPNOffset.bOffsetSourceIsSyncChannelDemodulation);
                            pSb.Append("\r\n");
                            pSb.Append("ListOfPeaks[" + i + "]->pExtendedPNOffset->bOffsetSourceIsTimeEstimation: " + ListOfPeaks[i].pExtendedPNOffset.bOffsetSourceIsTimeEstimation);
                        }
                        pSb.Append("\r\n");
                        pSb.Append("ListOfPeaks[" + i + "]->dwTimeDelayInCirSamples: " + ListOfPeaks[i].dwTimeDelayInCirSamples);
                        pSb.Append("\r\n");
                        pSb.Append("ListOfPeaks[" + i + "]->sPeakPowerInDBm100: " + ListOfPeaks[i].sPeakPowerInDBm100);
                        pSb.Append("\r\n");
                        pSb.Append("ListOfPeaks[" + i + "]->psDopplerShiftInHz: " + ListOfPeaks[i].psDopplerShiftInHz);
                    }
                }
                return pSb.ToString();
            }
        }

        /// <summary>
        /// Flat record of sync-channel fields plus two bit counts; the empty constructor assigns
        /// nothing, so every field starts at zero.
        /// </summary>
        public class SSyncChannelDemodulationResult
        {
            public byte bP_REV;
            public byte bMIN_P_REV;
            public UInt16 wSID;
            public UInt16 wNID;
            public UInt16 wPILOT_PN;
            public Int64 l64LC_STATE;
            public UInt64 w64SYS_TIME;
            public byte bLP_SEC;
            public byte bLTM_OFF;
            public byte bDAYLT;
            public byte bPRAT;
            public UInt16 wCDMA_FREQ;
            public UInt16 wEXT_CDMA_FREQ;
            public byte bSR1_BCCH_NON_TD_INCL;
            public byte bSR1_TD_INCL;
            public byte SR3_INCL;
            public byte bDS_INCL;
            public UInt32 dwCountOfReceivedBitsWithError;
            // Number of bits, which are used for the sync channel demodulation.
            public static readonly UInt32 dwInvalidCountOfAllReceivedBits = UInt32.MaxValue;
            /// <summary>
            /// A newly constructed object holds 0 here, not the sentinel, so code that relies on
            /// the sentinel must assign it explicitly.
            /// </summary>
            public UInt32 dwCountOfAllReceivedBits;

            public SSyncChannelDemodulationResult()
            {
            }

            /// <summary>
            /// Prints the fields in declaration order, one per line, as decimal integers;
            /// l64LC_STATE is signed and can print with a minus sign, while w64SYS_TIME never does.
            /// </summary>
            public override String ToString()
            {
                System.Text.StringBuilder pSb = new System.Text.StringBuilder();
                pSb.Append("\r\n");
                pSb.Append("bP_REV: " + bP_REV);
                pSb.Append("\r\n");
                pSb.Append("bMIN_P_REV: " + bMIN_P_REV);
                pSb.Append("\r\n");
                pSb.Append("wSID: " + wSID);
                pSb.Append("\r\n");
                pSb.Append("wNID: " + wNID);
                pSb.Append("\r\n");
                pSb.Append("wPILOT_PN: " + wPILOT_PN);
                pSb.Append("\r\n");
                pSb.Append("l64LC_STATE: " + l64LC_STATE);
                pSb.Append("\r\n");
                pSb.Append("w64SYS_TIME: " + w64SYS_TIME);
                pSb.Append("\r\n");
                pSb.Append("bLP_SEC: " + bLP_SEC);
                pSb.Append("\r\n");
                pSb.Append("bLTM_OFF: " + bLTM_OFF);
                pSb.Append("\r\n");
                pSb.Append("bDAYLT: " + bDAYLT);
                pSb.Append("\r\n");
                pSb.Append("bPRAT: " + bPRAT);
                pSb.Append("\r\n");
                pSb.Append("wCDMA_FREQ: " + wCDMA_FREQ);
                pSb.Append("\r\n");
                pSb.Append("wEXT_CDMA_FREQ: " + wEXT_CDMA_FREQ);
                pSb.Append("\r\n");
                pSb.Append("bSR1_BCCH_NON_TD_INCL: " + bSR1_BCCH_NON_TD_INCL);
                pSb.Append("\r\n");
                pSb.Append("bSR1_TD_INCL: " + bSR1_TD_INCL);
                pSb.Append("\r\n");
                pSb.Append("SR3_INCL: " + SR3_INCL);
                pSb.Append("\r\n");
                pSb.Append("bDS_INCL: " + bDS_INCL);
                pSb.Append("\r\n");
                pSb.Append("dwCountOfReceivedBitsWithError: " + dwCountOfReceivedBitsWithError);
                pSb.Append("\r\n");
                pSb.Append("dwCountOfAllReceivedBits: " + dwCountOfAllReceivedBits);

                return pSb.ToString();
            }
        }

        /// <summary>
        /// A demodulated bit stream with its channel, ids, PDU description and start and stop
        /// times; dwBitCount, not pbBitStream.Length, sets how many bytes are dumped.
        /// </summary>
        public class SDemodResult
        {
            public UInt32 dwChannelIndex;
            public UInt16 wBtsId;
            public UInt16 wFirstBtsId;
            public SPduSpec PduSpec;
            public UInt32 dwBitCount;
            /// <summary>
            /// Read as packed bytes by both dumps, which read (dwBitCount + 7) / 8 entries, so the
            /// array must be at least that long. It stays null until assigned, which is dumpable
            /// only while dwBitCount is 0.
            /// </summary>
            public byte[] pbBitStream;
            public UInt32 dwStartTime;
            public UInt32 dwStopTime;

            /// <summary>
            /// Creates PduSpec so its three enum fields can be printed, but leaves the bit stream
            /// null.
            /// </summary>
            public SDemodResult()
            {
                PduSpec = new SPduSpec();
            }

            public override String ToString()
            {
                System.Text.StringBuilder pSb = new System.Text.StringBuilder();
                pSb.Append("\r\n");
                pSb.Append("dwChannelIndex: " + dwChannelIndex);
                pSb.Append("\r\n");
                pSb.Append("wBtsId: " + wBtsId);
                pSb.Append("\r\n");
                pSb.Append("wFirstBtsId: " + wFirstBtsId);
                if (PduSpec != null)
                {
                    pSb.Append("\r\n");
                    // Enum values print by member name; a value that matches no member prints as
                    // its number.
                    string strPDU_Type = PduSpec.ePDU.ToString();
                    pSb.Append("PduSpec->ePDU: " + strPDU_Type);
                    pSb.Append("\r\n");
                    string strCHAN_TYPE = PduSpec.eChannelType.ToString();
                    pSb.Append("PduSpec->eChannelType: " + strCHAN_TYPE);
                    pSb.Append("\r\n");
                    string strCHANNEL_TYPE = PduSpec.eEvdoProtocol.ToString();
                    pSb.Append("PduSpec->eEvdoProtocol: " + strCHANNEL_TYPE);
                }
                pSb.Append("\r\n");
                pSb.Append("dwBitCount: " + dwBitCount);
                // Rounds the bit count up to a multiple of 8 by adding 7 and clearing the low
                // three bits; the loop then reads that figure divided by 8 bytes. For 13 bits: 13
                // + 7 = 20, 20 & 0xfffffff8 = 16, 16 / 8 = 2 bytes; 16 bits also give 2 bytes, and
                // 0 bits give none. In the default unchecked context, counts from 0xFFFFFFF9
                // upward wrap past UInt32.MaxValue and give zero bytes.
                UInt32 dwByteCount = (dwBitCount + 7) & 0xfffffff8;
                for (UInt32 i = 0; i < dwByteCount / 8; i++)
                {
                    pSb.Append("\r\n");
                    // Bytes print as unsigned decimal numbers, one per line, for example
                    // "pbBitStream[0]: 165", not as hex or bits.
                    pSb.Append("pbBitStream[" + i + "]: " + pbBitStream[i]);
                }
                pSb.Append("\r\n");
                pSb.Append("dwStartTime: " + dwStartTime);
                pSb.Append("\r\n");
                pSb.Append("dwStopTime: " + dwStopTime);

                return pSb.ToString();
            }
        }

        /// <summary>
        /// Records the estimation method, the ages in milliseconds of the inputs used and the
        /// measured PPS delay; the empty constructor assigns nothing, so a new instance is all zero
        /// and false.
        /// </summary>
        public class STimeEstimationResult
        {
            /// <summary>
            /// Has no member for 0 or 2. The default value of eOffsetEstimationMethod in a new
            /// object is 0, which names no method and prints as "0".
            /// </summary>
            public enum etOffsetEstimationMethod
            {
                OFFSET_ESTIMATION_METHOD_1 = 1,
                OFFSET_ESTIMATION_METHOD_3 = 3,
                OFFSET_ESTIMATION_METHOD_4 = 4,
            };
            // If there was a public GPS PPS available at the Tsmu measurement
            public bool bGpsPpsWasAvailable;
            public etOffsetEstimationMethod eOffsetEstimationMethod;
            // Age of the cdma code phase extraction in ms
            public UInt32 dwAgeOfDemodulationInMs;
            public UInt32 dwAgeOfGpsPpsInMs;
            // Offset to the GPS PPS in ns
            public static readonly int lInvalidPPSDelayInNs = 1000000000;
            public int lMeasuredPPSDelayInNs;

            public STimeEstimationResult()
            {
            }

            /// <summary>
            /// Prints every field whatever bGpsPpsWasAvailable says. The delay is printed raw, so a
            /// stored lInvalidPPSDelayInNs shows as 1000000000.
            /// </summary>
            public override String ToString()
            {
                System.Text.StringBuilder pSb = new System.Text.StringBuilder();
                pSb.Append("\r\n");
                pSb.Append("bGpsPpsWasAvailable: " + bGpsPpsWasAvailable);
                pSb.Append("\r\n");
                string strOffsetEstimationMethod = eOffsetEstimationMethod.ToString();
                pSb.Append("eOffsetEstimationMethod: " + strOffsetEstimationMethod);
                pSb.Append("\r\n");
                pSb.Append("dwAgeOfDemodulationInMs: " + dwAgeOfDemodulationInMs);
                pSb.Append("\r\n");
                pSb.Append("dwAgeOfGpsPpsInMs: " + dwAgeOfGpsPpsInMs);
                pSb.Append("\r\n");
                pSb.Append("lMeasuredPPSDelayInNs: " + lMeasuredPPSDelayInNs);

                return pSb.ToString();
            }
        }

        /// <summary>
        /// One CIR sample period in femtoseconds at dwCirSamplingRateInHz: 10^15 / 2457600 =
        /// 406901041.67, rounded to 406901042. A delay of 10 CIR samples therefore spans about 10 ×
        /// 406901042 fs ≈ 4.07 µs. Keep the two constants consistent if either changes.
        /// </summary>
        public static readonly UInt32 dwCirResolutionInFemtoSeconds = 406901042;
        public static readonly UInt32 dwCirSamplingRateInHz = 2457600;
        public STSMxAttenuation pTSMxAttenuation;
        public STimeBaseSynchronisation pTimeBaseSynchronisation;
        public UInt32 dwChannelIndex;
        public UInt32 dwPcTimeStampInMs;
        public UInt64 u64DeviceTimeInNs;
        /// <summary>
        /// Null prints as an empty value in the dump; a null here is distinct from a power set to
        /// sInvalidPowerInDBm100.
        /// </summary>
        public Int16? psAverageInbandPowerInDBm100;
        /// <summary>
        /// Equal to Int16.MinValue, -32768. Nothing in this class compares against it, so a power
        /// field holding it dumps as -32768.
        /// </summary>
        public static readonly Int16 sInvalidPowerInDBm100 = Int16.MinValue;
        /// <summary>
        /// Formatted with the current culture when dumped, so the decimal separator can differ
        /// between machines; null prints as empty.
        /// </summary>
        public double? pdTsmuMeasTimeInSec;
        /// <summary>
        /// Each entry is dumped in full, including its code powers and peaks, under a
        /// ListOfFPichCirs[i]-&gt; prefix; entries must be non-null.
        /// </summary>
        public List<SFPichCir> ListOfFPichCirs;
        public SSyncChannelDemodulationResult pSyncChannelDemodulationResult;
        public SDemodResult pDemodResult;
        public STimeEstimationResult pTimeEstimationResult;
        /// <summary>
        /// Entries must be non-null; each prints five fields in list order.
        /// </summary>
        public List<SMeasurementRate> ListMeasurementRates;

        /// <summary>
        /// Setting any of these members back to null later is tolerated by ToString, which then
        /// omits that block or list.
        /// </summary>
        public SMeasResult()
        {
            pTSMxAttenuation = new STSMxAttenuation();
            pTimeBaseSynchronisation = new STimeBaseSynchronisation();
            ListOfFPichCirs = new List<SFPichCir>();
            pSyncChannelDemodulationResult = new SSyncChannelDemodulationResult();
            pDemodResult = new SDemodResult();
            pTimeEstimationResult = new STimeEstimationResult();
            ListMeasurementRates = new List<SMeasurementRate>();
        }

        /// <summary>
        /// Dumps attenuation, time base, the scalar fields, every CIR with its peaks, the
        /// sync-channel result, the demodulation result, time estimation and measurement rates, in
        /// that order. The nested preconditions still apply: each CIR's code power count and the
        /// demodulation bit count must fit their arrays, or the dump throws and no text is
        /// returned.
        /// </summary>
        public override String ToString()
        {
            System.Text.StringBuilder pSb = new System.Text.StringBuilder();
            if (pTSMxAttenuation != null)
            {
                pSb.Append("\r\n");
                string strAttMode = pTSMxAttenuation.eMode.ToString();
                pSb.Append("pTSMxAttenuation->eMode: " + strAttMode);
                pSb.Append("\r\n");
                string strAttReason = pTSMxAttenuation.eReason.ToString();
                pSb.Append("pTSMxAttenuation->eReason: " + strAttReason);
            }
            if (pTimeBaseSynchronisation != null)
            {
                pSb.Append("\r\n");
                string strTimeBaseSynchronisationMode = pTimeBaseSynchronisation.eTimeBaseSynchronisationMode.ToString();
                pSb.Append("pTimeBaseSynchronisation->eTimeBaseSynchronisationMode: " + strTimeBaseSynchronisationMode);
                pSb.Append("\r\n");
                pSb.Append("pTimeBaseSynchronisation->lEstimatedTimeBaseCorrectionInNanoSecPerSec: " + pTimeBaseSynchronisation.lEstimatedTimeBaseCorrectionInNanoSecPerSec);
                pSb.Append("\r\n");
                pSb.Append("pTimeBaseSynchronisation->lPcTimeStampOfLastChangeInMs: " + pTimeBaseSynchronisation.lPcTimeStampOfLastChangeInMs);
                pSb.Append("\r\n");
                pSb.Append("pTimeBaseSynchronisation->lReceiverTemperatureInDegree100: " + pTimeBaseSynchronisation.lReceiverTemperatureInDegree100);
            }
            pSb.Append("\r\n");
            pSb.Append("dwChannelIndex: " + dwChannelIndex);
            pSb.Append("\r\n");
            pSb.Append("dwPcTimeStampInMs: " + dwPcTimeStampInMs);
            pSb.Append("\r\n");
            pSb.Append("u64DeviceTimeInNs: " + u64DeviceTimeInNs);
            pSb.Append("\r\n");
            pSb.Append("psAverageInbandPowerInDBm100: " + psAverageInbandPowerInDBm100);
            pSb.Append("\r\n");
            pSb.Append("pdTsmuMeasTimeInSec: " + pdTsmuMeasTimeInSec);
            if (ListOfFPichCirs != null)
            {
                for (int i = 0; i < ListOfFPichCirs.Count; i++)
                {
                    // A CIR whose ExtendedPNOffset is null loses only its offset lines; a null
                    // entry in the list itself is not tested and throws.
                    if (ListOfFPichCirs[i].ExtendedPNOffset != null)
                    {
                        pSb.Append("\r\n");
                        pSb.Append("ListOfFPichCirs[" + i + "]->ExtendedPNOffset->wPNOffset: " + ListOfFPichCirs[i].ExtendedPNOffset.wPNOffset);
                        pSb.Append("\r\n");
                        pSb.Append("ListOfFPichCirs[" + i + "]->ExtendedPNOffset->wIndicator: " + ListOfFPichCirs[i].ExtendedPNOffset.wIndicator);
                        pSb.Append("\r\n");
                        pSb.Append("ListOfFPichCirs[" + i + "]->ExtendedPNOffset->bOffsetSourceIsSyncChannelDemodulation: " + ListOfFPichCirs[i].ExtendedPNOffset.bOffsetSourceIsSyncChannelDemodulation);
                        pSb.Append("\r\n");
                        pSb.Append("ListOfFPichCirs[" + i + "]->ExtendedPNOffset->bOffsetSourceIsTimeEstimation: " + ListOfFPichCirs[i].ExtendedPNOffset.bOffsetSourceIsTimeEstimation);
                    }
                    pSb.Append("\r\n");
                    pSb.Append("ListOfFPichCirs[" + i + "]->dwTimeDelayInCirSamples: " + ListOfFPichCirs[i].dwTimeDelayInCirSamples);
                    pSb.Append("\r\n");
                    pSb.Append("ListOfFPichCirs[" + i + "]->pfFrameToaOffsetToPpsInSec: " + ListOfFPichCirs[i].pfFrameToaOffsetToPpsInSec);
                    pSb.Append("\r\n");
                    pSb.Append("ListOfFPichCirs[" + i + "]->dwCountOfCodePowerValues: " + ListOfFPichCirs[i].dwCountOfCodePowerValues);
                    // Same count-versus-array rule as in SFPichCir: j runs from 0 to
                    // dwCountOfCodePowerValues − 1 over psCodePowerInDBm100.
                    if (ListOfFPichCirs[i].dwCountOfCodePowerValues > 0)
                    {
                        for (UInt32 j = 0; j < ListOfFPichCirs[i].dwCountOfCodePowerValues; j++)
                        {
                            pSb.Append("\r\n");
                            pSb.Append("ListOfFPichCirs[" + i + "]->psCodePowerInDBm100[" + j + "]: " + ListOfFPichCirs[i].psCodePowerInDBm100[j]);
                        }
                    }
                    pSb.Append("\r\n");
                    pSb.Append("ListOfFPichCirs[" + i + "]->sInbandPowerInDBm100: " + ListOfFPichCirs[i].sInbandPowerInDBm100);
                    pSb.Append("\r\n");
                    pSb.Append("ListOfFPichCirs[" + i + "]->sRSCPInDBm100: " + ListOfFPichCirs[i].sRSCPInDBm100);
                    if (ListOfFPichCirs[i].ListOfPeaks != null)
                    {
                        for (int j = 0; j < ListOfFPichCirs[i].ListOfPeaks.Count; j++)
                        {
                            if (ListOfFPichCirs[i].ListOfPeaks[j].pExtendedPNOffset != null)
                            {
                                pSb.Append("\r\n");
                                pSb.Append("ListOfFPichCirs[" + i + "]->ListOfPeaks[" + j + "]->pExtendedPNOffset->wPNOffset: " + ListOfFPichCirs[i].ListOfPeaks[j].pExtendedPNOffset.wPNOffset);
                                pSb.Append("\r\n");
                                pSb.Append("ListOfFPichCirs[" + i + "]->ListOfPeaks[" + j + "]->pExtendedPNOffset->wIndicator: " + ListOfFPichCirs[i].ListOfPeaks[j].pExtendedPNOffset.wIndicator);
                                pSb.Append("\r\n");
                                pSb.Append("ListOfFPichCirs[" + i + "]->ListOfPeaks[" + j + "]->pExtendedPNOffset->bOffsetSourceIsSyncChannelDemodulation: " + ListOfFPichCirs[i].ListOfPeaks[j].pExtendedPNOffset.bOffsetSourceIsSyncChannelDemodulation);
                                pSb.Append("\r\n");
                                pSb.Append("ListOfFPichCirs[" + i + "]->ListOfPeaks[" + j + "]->pExtendedPNOffset->bOffsetSourceIsTimeEstimation: " + ListOfFPichCirs[i].ListOfPeaks[j].pExtendedPNOffset.bOffsetSourceIsTimeEstimation);
                            }
                            pSb.Append("\r\n");
                            pSb.Append("ListOfFPichCirs[" + i + "]->ListOfPeaks[" + j + "]->dwTimeDelayInCirSamples: " + ListOfFPichCirs[i].ListOfPeaks[j].dwTimeDelayInCirSamples);
                            pSb.Append("\r\n");
                            pSb.Append("ListOfFPichCirs[" + i + "]->ListOfPeaks[" + j + "]->sPeakPowerInDBm100: " + ListOfFPichCirs[i].ListOfPeaks[j].sPeakPowerInDBm100);
                            pSb.Append("\r\n");
                            pSb.Append("ListOfFPichCirs[" + i + "]->ListOfPeaks[" + j + "]->psDopplerShiftInHz: " + ListOfFPichCirs[i].ListOfPeaks[j].psDopplerShiftInHz);
                        }
                    }
                }
            }
            if (pSyncChannelDemodulationResult != null)
            {
                pSb.Append("\r\n");
                pSb.Append("pSyncChannelDemodulationResult->bP_REV: " + pSyncChannelDemodulationResult.bP_REV);
                pSb.Append("\r\n");
                pSb.Append("pSyncChannelDemodulationResult->bMIN_P_REV: " + pSyncChannelDemodulationResult.bMIN_P_REV);
                pSb.Append("\r\n");
                pSb.Append("pSyncChannelDemodulationResult->wSID: " + pSyncChannelDemodulationResult.wSID);
                pSb.Append("\r\n");
                pSb.Append("pSyncChannelDemodulationResult->wNID: " + pSyncChannelDemodulationResult.wNID);
                pSb.Append("\r\n");
                pSb.Append("pSyncChannelDemodulationResult->wPILOT_PN: " + pSyncChannelDemodulationResult.wPILOT_PN);
                pSb.Append("\r\n");
                pSb.Append("pSyncChannelDemodulationResult->l64LC_STATE: " + pSyncChannelDemodulationResult.l64LC_STATE);
                pSb.Append("\r\n");
                pSb.Append("pSyncChannelDemodulationResult->w64SYS_TIME: " + pSyncChannelDemodulationResult.w64SYS_TIME);
                pSb.Append("\r\n");
                pSb.Append("pSyncChannelDemodulationResult->bLP_SEC: " + pSyncChannelDemodulationResult.bLP_SEC);
                pSb.Append("\r\n");
                pSb.Append("pSyncChannelDemodulationResult->bLTM_OFF: " + pSyncChannelDemodulationResult.bLTM_OFF);
                pSb.Append("\r\n");
                pSb.Append("pSyncChannelDemodulationResult->bDAYLT: " + pSyncChannelDemodulationResult.bDAYLT);
                pSb.Append("\r\n");
                pSb.Append("pSyncChannelDemodulationResult->bPRAT: " + pSyncChannelDemodulationResult.bPRAT);
                pSb.Append("\r\n");
                pSb.Append("pSyncChannelDemodulationResult->wCDMA_FREQ: " + pSyncChannelDemodulationResult.wCDMA_FREQ);
                pSb.Append("\r\n");
                pSb.Append("pSyncChannelDemodulationResult->wEXT_CDMA_FREQ: " + pSyncChannelDemodulationResult.wEXT_CDMA_FREQ);
                pSb.Append("\r\n");
                pSb.Append("pSyncChannelDemodulationResult->bSR1_BCCH_NON_TD_INCL: " + pSyncChannelDemodulationResult.bSR1_BCCH_NON_TD_INCL);
                pSb.Append("\r\n");
                pSb.Append("pSyncChannelDemodulationResult->bSR1_TD_INCL: " + pSyncChannelDemodulationResult.bSR1_TD_INCL);
                pSb.Append("\r\n");
                pSb.Append("pSyncChannelDemodulationResult->SR3_INCL: " + pSyncChannelDemodulationResult.SR3_INCL);
                pSb.Append("\r\n");
                pSb.Append("pSyncChannelDemodulationResult->bDS_INCL: " + pSyncChannelDemodulationResult.bDS_INCL);
                pSb.Append("\r\n");
                pSb.Append("pSyncChannelDemodulationResult->dwCountOfReceivedBitsWithError: " + pSyncChannelDemodulationResult.dwCountOfReceivedBitsWithError);
                pSb.Append("\r\n");
                pSb.Append("pSyncChannelDemodulationResult->dwCountOfAllReceivedBits: " + pSyncChannelDemodulationResult.dwCountOfAllReceivedBits);
            }
            if (pDemodResult != null)
            {
                pSb.Append("\r\n");
                pSb.Append("pDemodResult->dwChannelIndex: " + pDemodResult.dwChannelIndex);
                pSb.Append("\r\n");
                pSb.Append("pDemodResult->wBtsId: " + pDemodResult.wBtsId);
                pSb.Append("\r\n");
                pSb.Append("pDemodResult->wFirstBtsId: " + pDemodResult.wFirstBtsId);
                if (pDemodResult.PduSpec != null)
                {
                    pSb.Append("\r\n");
                    string strPDU_Type = pDemodResult.PduSpec.ePDU.ToString();
                    pSb.Append("pDemodResult->PduSpec->ePDU: " + strPDU_Type);
                    pSb.Append("\r\n");
                    string strCHAN_TYPE = pDemodResult.PduSpec.eChannelType.ToString();
                    pSb.Append("pDemodResult->PduSpec->eChannelType: " + strCHAN_TYPE);
                    pSb.Append("\r\n");
                    string strCHANNEL_TYPE = pDemodResult.PduSpec.eEvdoProtocol.ToString();
                    pSb.Append("pDemodResult->PduSpec->eEvdoProtocol: " + strCHANNEL_TYPE);
                }
                pSb.Append("\r\n");
                pSb.Append("pDemodResult->dwBitCount: " + pDemodResult.dwBitCount);
                // Same rounding as SDemodResult.ToString: 1 to 8 bits read one byte, 9 bits read
                // two, 0 bits read none.
                UInt32 dwBytecount = (pDemodResult.dwBitCount + 7) & 0xfffffff8;
                for (UInt32 i = 0; i < dwBytecount / 8; i++)
                {
                    pSb.Append("\r\n");
                    pSb.Append("pDemodResult->pbBitStream[" + i + "]: " + pDemodResult.pbBitStream[i]);
                }
                pSb.Append("\r\n");
                pSb.Append("pDemodResult->dwStartTime: " + pDemodResult.dwStartTime);
                pSb.Append("\r\n");
                pSb.Append("pDemodResult->dwStopTime: " + pDemodResult.dwStopTime);
            }
            // bGpsPpsWasAvailable does not gate the later lines; the PPS age and delay print
            // whatever they hold.
            if (pTimeEstimationResult != null)
            {
                pSb.Append("\r\n");
                pSb.Append("pTimeEstimationResult->bGpsPpsWasAvailable: " + pTimeEstimationResult.bGpsPpsWasAvailable);
                pSb.Append("\r\n");
                string strOffsetEstimationMethod = pTimeEstimationResult.eOffsetEstimationMethod.ToString();
                pSb.Append("pTimeEstimationResult->eOffsetEstimationMethod: " + strOffsetEstimationMethod);
                pSb.Append("\r\n");
                pSb.Append("pTimeEstimationResult->dwAgeOfDemodulationInMs: " + pTimeEstimationResult.dwAgeOfDemodulationInMs);
                pSb.Append("\r\n");
                pSb.Append("pTimeEstimationResult->dwAgeOfGpsPpsInMs: " + pTimeEstimationResult.dwAgeOfGpsPpsInMs);
                pSb.Append("\r\n");
                pSb.Append("pTimeEstimationResult->lMeasuredPPSDelayInNs: " + pTimeEstimationResult.lMeasuredPPSDelayInNs);
            }
            if (ListMeasurementRates != null)
            {
                // Rates print in list order under ListMeasurementRates[i]->; an empty list adds
                // nothing.
                for (int i = 0; i < ListMeasurementRates.Count; i++)
                {
                    pSb.Append("\r\n");
                    string strMeasRateType = ListMeasurementRates[i].eMeasRateType.ToString();
                    pSb.Append("ListMeasurementRates[" + i + "]->eMeasRateType: " + strMeasRateType);
                    pSb.Append("\r\n");
                    pSb.Append("ListMeasurementRates[" + i + "]->dwCountOfMeasurements: " + ListMeasurementRates[i].dwCountOfMeasurements);
                    pSb.Append("\r\n");
                    pSb.Append("ListMeasurementRates[" + i + "]->dStartTimeInSec: " + ListMeasurementRates[i].dStartTimeInSec);
                    pSb.Append("\r\n");
                    pSb.Append("ListMeasurementRates[" + i + "]->dEndTimeInSec: " + ListMeasurementRates[i].dEndTimeInSec);
                    pSb.Append("\r\n");
                    pSb.Append("ListMeasurementRates[" + i + "]->dwMeasRateInMilliHz: " + ListMeasurementRates[i].dwMeasRateInMilliHz);
                }
            }
            // The text always begins with CRLF and ends on a value with no trailing line break, so
            // callers joining several dumps must add their own separator.
            return pSb.ToString();
        }
    }
}
