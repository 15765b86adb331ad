/*
 * Holds one WCDMA measurement result as a tree of public, mutable data classes and turns that tree
 * into readable text. Constructors allocate the nested objects and empty lists, so a fresh tree
 * can be printed right away; callers then set fields and append list items directly. Each ToString
 * writes one "name: value" line per field, with CRLF before each line. Parent ToString methods
 * repeat their children's lines inline under "->" paths instead of calling the child's ToString.
 * Object references such as ExtendedSC or pMaxPeak are null-checked before use, so setting a
 * branch to null drops it from the text.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace VelreFen.ViCom.Net.WCDMA
{
    /// <summary>
    /// Root of the result tree. Besides the nested types, it carries two CIR timing constants that
    /// agree with each other: one sample at 6,553,600 Hz lasts 1/6,553,600 s, which is
    /// 152,587,890.625 fs. Rounded, that is the 152,587,891 fs resolution constant. The
    /// invalid-power constant is short.MinValue, -32768. None of the three constants is read in
    /// this file.
    /// </summary>
    public class SMeasResult
    {
        /// <summary>
        /// Pair of ushort values. Its own ToString prints only these two lines, but SDemodResult,
        /// SCPichCir and SMeasResult read wSC and wIndicator themselves. A field added here must
        /// also be added to each of those ToString methods to appear in their output.
        /// </summary>
        public class SExtendedSC
        {
            public ushort wSC;
            public ushort wIndicator;

            /// <summary>
            /// Leaves both fields at 0.
            /// </summary>
            public SExtendedSC()
            {
            }

            /// <summary>
            /// Returns a string that represents the current object.
            /// </summary>
            /// <returns>A string that represents the current object</returns>
            /// <exclude />
            public override string ToString()
            {
                // All ToString methods in this file follow this pattern. CRLF is appended before
                // each field, so the result starts with a line break and ends without one. A
                // parent can therefore append child text directly after its own lines.
                StringBuilder sb = new StringBuilder();

                sb.Append("\r\n"); sb.Append("wSC: " + wSC);
                sb.Append("\r\n"); sb.Append("wIndicator: " + wIndicator);

                return sb.ToString();
            }
        }

        /// <exclude />
        public static readonly uint dwCirResolutionInFemtoSeconds = 152587891;
        /// <exclude />
        public static readonly uint dwCirSamplingRateInHz = 6553600;
        /// <exclude />
        public static readonly short sInvalidPowerInDBm100 = short.MinValue;

        /// <summary>
        /// Decoded data for one scrambling-code entry: the code pair, a PDU type, a bit stream with
        /// its bit count, and frame-number timing.
        /// </summary>
        public class SDemodResult
        {
            public SExtendedSC ExtendedSC;
            public Pdu.Type ePDU;
            /// <summary>
            /// Number of valid bits in pbBitStream. ToString derives the number of bytes it reads
            /// from this count, not from the array length.
            /// </summary>
            public uint dwBitCount;
            /// <summary>
            /// Packed bit stream. ToString reads (dwBitCount + 7) / 8 bytes from it, starting at
            /// index 0.
            /// </summary>
            public byte[] pbBitStream;
            public SSFN_Info SFN_Info;

            /// <summary>
            /// Allocates ExtendedSC and SFN_Info so their lines print on a fresh object.
            /// pbBitStream stays null, but dwBitCount is 0, so the byte loop in ToString runs zero
            /// times and never touches the array.
            /// </summary>
            public SDemodResult()
            {
                ExtendedSC = new SExtendedSC();
                SFN_Info = new SSFN_Info();
            }

            /// <summary>
            /// Returns a string that represents the current object.
            /// </summary>
            /// <returns>A string that represents the current object</returns>
            /// <exclude />
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();

                // Every field is public, so ExtendedSC can be set to null after construction. The
                // check then skips its two lines.
                if (ExtendedSC != null)
                {
                    sb.Append("\r\n"); sb.Append("ExtendedSC->wSC: " + ExtendedSC.wSC);
                    sb.Append("\r\n"); sb.Append("ExtendedSC->wIndicator: " + ExtendedSC.wIndicator);
                }

                // ePDU is printed with the enum's default formatting: the member name, or the
                // number when the value matches no named member.
                sb.Append("\r\n"); sb.Append("ePDU: " + ePDU);
                sb.Append("\r\n"); sb.Append("dwBitCount: " + dwBitCount);
                // Rounds the bit count up to whole bytes. Example: 13 bits gives 13 + 7 = 20, the
                // mask makes 16, and >> 3 gives 2, so bytes [0] and [1] are printed. 16 bits gives
                // 23, then 16, then 2. 0 bits gives 0, so nothing is printed. The mask clears the
                // low three bits, which the shift drops anyway.
                for (uint i = 0; (i < ((((dwBitCount + 7) & 0xFFFFFFF8U) >> 3))); i++)
                { sb.Append("\r\n"); sb.Append("pbBitStream[" + i + "]: " + pbBitStream[i]); }
                // Same nested-reference rule as ExtendedSC above. These four lines copy
                // SSFN_Info.ToString under the "SFN_Info->" prefix.
                if (SFN_Info != null)
                {
                    sb.Append("\r\n"); sb.Append("SFN_Info->dwSystemFrameNumber: " + SFN_Info.dwSystemFrameNumber);
                    sb.Append("\r\n"); sb.Append("SFN_Info->dwRadioFrameNumber: " + SFN_Info.dwRadioFrameNumber);
                    sb.Append("\r\n"); sb.Append("SFN_Info->dwTimeOfFirstSegInMs: " + SFN_Info.dwTimeOfFirstSegInMs);
                    sb.Append("\r\n"); sb.Append("SFN_Info->dwTimeOfLastSegInMs: " + SFN_Info.dwTimeOfLastSegInMs);
                }

                return sb.ToString();
            }

            /// <summary>
            /// Frame numbering and the timing of the first and last segment for a demodulation
            /// result. The fields are plain uints and start at 0.
            /// </summary>
            public class SSFN_Info
            {
                public uint dwSystemFrameNumber;
                public uint dwRadioFrameNumber;
                public uint dwTimeOfFirstSegInMs;
                public uint dwTimeOfLastSegInMs;

                public SSFN_Info()
                {
                }

                /// <summary>
                /// Returns a string that represents the current object.
                /// </summary>
                /// <returns>A string that represents the current object</returns>
                /// <exclude />
                public override string ToString()
                {
                    // Prints the four fields unprefixed and in declaration order. SDemodResult and
                    // SMeasResult print the same values under their own paths.
                    StringBuilder sb = new StringBuilder();

                    sb.Append("\r\n"); sb.Append("dwSystemFrameNumber: " + dwSystemFrameNumber);
                    sb.Append("\r\n"); sb.Append("dwRadioFrameNumber: " + dwRadioFrameNumber);
                    sb.Append("\r\n"); sb.Append("dwTimeOfFirstSegInMs: " + dwTimeOfFirstSegInMs);
                    sb.Append("\r\n"); sb.Append("dwTimeOfLastSegInMs: " + dwTimeOfLastSegInMs);

                    return sb.ToString();
                }
            }
        }

        /// <summary>
        /// Code power values of one sync CIR, stored in a short array. The array's expected length
        /// is set by the static count, not by a per-instance field.
        /// </summary>
        public class SPSyncCir
        {
            /// <exclude />
            public static readonly uint dwFixCountOfCirValues = 4369;
            /// <summary>
            /// Not allocated by the constructor, so it is null until a caller assigns an array.
            /// Both printing loops read indices 0 through dwFixCountOfCirValues - 1, which is 4368.
            /// </summary>
            public short[] sCodePowerInDBm100;

            /// <summary>
            /// Leaves sCodePowerInDBm100 null.
            /// </summary>
            public SPSyncCir()
            {
            }

            /// <summary>
            /// Returns a string that represents the current object.
            /// </summary>
            /// <returns>A string that represents the current object</returns>
            /// <exclude />
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();

                // Emits one "sCodePowerInDBm100[i]: value" line per index, 4369 lines in all. i is
                // a uint, which matches the uint constant it is compared against.
                for (uint i = 0; (i < dwFixCountOfCirValues); i++)
                { sb.Append("\r\n"); sb.Append("sCodePowerInDBm100[" + i + "]: " + sCodePowerInDBm100[i]); }

                return sb.ToString();
            }
        }

        /// <summary>
        /// One CPICH channel impulse response result. It holds the scrambling-code pair, the cell
        /// identity, power figures, drift statistics, a list of detected peaks and a separate
        /// max-peak record.
        /// </summary>
        public class SCPichCir
        {
            public SExtendedSC ExtendedSC;
            public SBchCellIdentification pBchCellIdentification;
            public uint dwTimeDelayInCirSamples;
            /// <summary>
            /// A count held next to a single nullable value, psCodePowerInDBm100. ToString prints
            /// both as they are, without relating one to the other.
            /// </summary>
            public uint dwCountOfCodePowerValues;
            /// <summary>
            /// Nullable short. When it has no value, concatenating it with a string adds nothing,
            /// so the line prints as "psCodePowerInDBm100: " with an empty value.
            /// </summary>
            public short? psCodePowerInDBm100;
            public short sInbandPowerInDBm100;
            public short sRSCPInDBm100;
            public short sISCPInDBm100;
            public ushort wRmsDelaySpreadInChip100;
            /// <summary>
            /// Printed through string concatenation as "True" or "False".
            /// </summary>
            public bool bExceededDriftLimit;
            /// <summary>
            /// The float drift fields are formatted with the current culture, so the decimal
            /// separator depends on the machine's regional settings.
            /// </summary>
            public float fAverageTimeDriftInPpm;
            public float fStdDevTimeDriftInPpm;
            /// <summary>
            /// Starts empty. Peaks are printed in list order, indexed from 0.
            /// </summary>
            public List<SPeakInfo> ListOfPeaks;
            public SMaxPeak pMaxPeak;

            /// <summary>
            /// Builds the full chain of nested objects down to
            /// pMaxPeak.pMaxPeakInfo.pSCHPowerValues, so every null-guarded block in ToString
            /// prints on a fresh instance.
            /// </summary>
            public SCPichCir()
            {
                ExtendedSC = new SExtendedSC();
                pBchCellIdentification = new SBchCellIdentification();
                ListOfPeaks = new List<SPeakInfo>();
                pMaxPeak = new SMaxPeak();
            }

            /// <summary>
            /// Returns a string that represents the current object.
            /// </summary>
            /// <returns>A string that represents the current object</returns>
            /// <exclude />
            public override string ToString()
            {
                // Flattens this result and its children into one string. Nested fields are read
                // directly under "->" paths instead of calling each child's ToString.
                StringBuilder sb = new StringBuilder();

                if (ExtendedSC != null)
                {
                    sb.Append("\r\n"); sb.Append("ExtendedSC->wSC: " + ExtendedSC.wSC);
                    sb.Append("\r\n"); sb.Append("ExtendedSC->wIndicator: " + ExtendedSC.wIndicator);
                }
                // Prints the four identity numbers as plain decimal integers, with no padding or
                // leading zeros.
                if (pBchCellIdentification != null)
                {
                    sb.Append("\r\n"); sb.Append("pBchCellIdentification->dwCI: " + pBchCellIdentification.dwCI);
                    sb.Append("\r\n"); sb.Append("pBchCellIdentification->wMCC: " + pBchCellIdentification.wMCC);
                    sb.Append("\r\n"); sb.Append("pBchCellIdentification->wMNC: " + pBchCellIdentification.wMNC);
                    sb.Append("\r\n"); sb.Append("pBchCellIdentification->wLAC: " + pBchCellIdentification.wLAC);
                }

                sb.Append("\r\n"); sb.Append("dwTimeDelayInCirSamples: " + dwTimeDelayInCirSamples);
                sb.Append("\r\n"); sb.Append("dwCountOfCodePowerValues: " + dwCountOfCodePowerValues);
                // Prints an empty value when psCodePowerInDBm100 has no value, as described at the
                // field.
                sb.Append("\r\n"); sb.Append("psCodePowerInDBm100: " + psCodePowerInDBm100);
                sb.Append("\r\n"); sb.Append("sInbandPowerInDBm100: " + sInbandPowerInDBm100);
                sb.Append("\r\n"); sb.Append("sRSCPInDBm100: " + sRSCPInDBm100);
                sb.Append("\r\n"); sb.Append("sISCPInDBm100: " + sISCPInDBm100);
                sb.Append("\r\n"); sb.Append("wRmsDelaySpreadInChip100: " + wRmsDelaySpreadInChip100);
                sb.Append("\r\n"); sb.Append("bExceededDriftLimit: " + bExceededDriftLimit);
                sb.Append("\r\n"); sb.Append("fAverageTimeDriftInPpm: " + fAverageTimeDriftInPpm);
                sb.Append("\r\n"); sb.Append("fStdDevTimeDriftInPpm: " + fStdDevTimeDriftInPpm);
                // The loop runs up to ListOfPeaks.Count. An empty list adds no lines, and a null
                // list is skipped.
                if (ListOfPeaks != null)
                {
                    for (int i = 0; (i < ListOfPeaks.Count); i++)
                    {
                        sb.Append("\r\n"); sb.Append("ListOfPeaks[" + i + "]->dwTimeDelayInCirSamples: " + ListOfPeaks[i].dwTimeDelayInCirSamples);
                        sb.Append("\r\n"); sb.Append("ListOfPeaks[" + i + "]->sPeakPowerInDBm100: " + ListOfPeaks[i].sPeakPowerInDBm100);
                        // SPeakInfo allocates pSCHPowerValues in its constructor, but a caller can
                        // set it to null. The three power lines are then left out for that peak
                        // only.
                        if (ListOfPeaks[i].pSCHPowerValues != null)
                        {
                            sb.Append("\r\n"); sb.Append("ListOfPeaks[" + i + "]->pSCHPowerValues->sInbandPowerInDBm100: " + ListOfPeaks[i].pSCHPowerValues.sInbandPowerInDBm100);
                            sb.Append("\r\n"); sb.Append("ListOfPeaks[" + i + "]->pSCHPowerValues->sPSCHPowerInDBm100: " + ListOfPeaks[i].pSCHPowerValues.sPSCHPowerInDBm100);
                            sb.Append("\r\n"); sb.Append("ListOfPeaks[" + i + "]->pSCHPowerValues->sSSCHPowerInDBm100: " + ListOfPeaks[i].pSCHPowerValues.sSSCHPowerInDBm100);
                        }
                        // The nullable Doppler value prints as empty text when it has no value.
                        sb.Append("\r\n"); sb.Append("ListOfPeaks[" + i + "]->psDopplerShiftInHz: " + ListOfPeaks[i].psDopplerShiftInHz);
                    }
                }
                // The outer check skips both the peak lines and the two timing lines. The inner
                // check skips only the peak lines, so dFrameToaOffsetToPpsInSec and
                // dwRadioFrameNumber still print when pMaxPeakInfo alone is null.
                if (pMaxPeak != null)
                {
                    if (pMaxPeak.pMaxPeakInfo != null)
                    {
                        sb.Append("\r\n"); sb.Append("pMaxPeak->pMaxPeakInfo->dwTimeDelayInCirSamples: " + pMaxPeak.pMaxPeakInfo.dwTimeDelayInCirSamples);
                        sb.Append("\r\n"); sb.Append("pMaxPeak->pMaxPeakInfo->sPeakPowerInDBm100: " + pMaxPeak.pMaxPeakInfo.sPeakPowerInDBm100);
                        if (pMaxPeak.pMaxPeakInfo.pSCHPowerValues != null)
                        {
                            sb.Append("\r\n"); sb.Append("pMaxPeak->pMaxPeakInfo->pSCHPowerValues->sInbandPowerInDBm100: " + pMaxPeak.pMaxPeakInfo.pSCHPowerValues.sInbandPowerInDBm100);
                            sb.Append("\r\n"); sb.Append("pMaxPeak->pMaxPeakInfo->pSCHPowerValues->sPSCHPowerInDBm100: " + pMaxPeak.pMaxPeakInfo.pSCHPowerValues.sPSCHPowerInDBm100);
                            sb.Append("\r\n"); sb.Append("pMaxPeak->pMaxPeakInfo->pSCHPowerValues->sSSCHPowerInDBm100: " + pMaxPeak.pMaxPeakInfo.pSCHPowerValues.sSSCHPowerInDBm100);
                        }
                        sb.Append("\r\n"); sb.Append("pMaxPeak->pMaxPeakInfo->psDopplerShiftInHz: " + pMaxPeak.pMaxPeakInfo.psDopplerShiftInHz);
                    }
                    // The double is formatted with the current culture, like the float fields
                    // above.
                    sb.Append("\r\n"); sb.Append("pMaxPeak->dFrameToaOffsetToPpsInSec: " + pMaxPeak.dFrameToaOffsetToPpsInSec);
                    sb.Append("\r\n"); sb.Append("pMaxPeak->dwRadioFrameNumber: " + pMaxPeak.dwRadioFrameNumber);
                }

                return sb.ToString();
            }

            /// <summary>
            /// Cell identity values as read from broadcast data: one uint and three ushorts. All
            /// default to 0.
            /// </summary>
            public class SBchCellIdentification
            {
                public uint dwCI;
                public ushort wMCC;
                public ushort wMNC;
                public ushort wLAC;

                public SBchCellIdentification()
                {
                }

                /// <summary>
                /// Returns a string that represents the current object.
                /// </summary>
                /// <returns>A string that represents the current object</returns>
                /// <exclude />
                public override string ToString()
                {
                    // Unprefixed form of the four lines that SCPichCir and SMeasResult print under
                    // a pBchCellIdentification path.
                    StringBuilder sb = new StringBuilder();

                    sb.Append("\r\n"); sb.Append("dwCI: " + dwCI);
                    sb.Append("\r\n"); sb.Append("wMCC: " + wMCC);
                    sb.Append("\r\n"); sb.Append("wMNC: " + wMNC);
                    sb.Append("\r\n"); sb.Append("wLAC: " + wLAC);

                    return sb.ToString();
                }
            }

            /// <summary>
            /// One peak in a CPICH CIR: its delay in CIR samples, its peak power, the sync channel
            /// powers and an optional Doppler shift. The same type also fills
            /// SMaxPeak.pMaxPeakInfo.
            /// </summary>
            public class SPeakInfo
            {
                /// <summary>
                /// Delay counted in CIR samples. At the sampling-rate constant on SMeasResult, each
                /// sample equals the resolution constant's 152,587,891 fs.
                /// </summary>
                public uint dwTimeDelayInCirSamples;
                public short sPeakPowerInDBm100;
                public SSCHPowerValues pSCHPowerValues;
                /// <summary>
                /// Nullable, so a peak can carry no Doppler value. Printing then gives an empty
                /// value after the label.
                /// </summary>
                public short? psDopplerShiftInHz;

                /// <summary>
                /// Allocates pSCHPowerValues so its three lines print by default. The Doppler shift
                /// starts with no value.
                /// </summary>
                public SPeakInfo()
                {
                    pSCHPowerValues = new SSCHPowerValues();
                }

                /// <summary>
                /// Returns a string that represents the current object.
                /// </summary>
                /// <returns>A string that represents the current object</returns>
                /// <exclude />
                public override string ToString()
                {
                    // Same line order as the peak blocks inside SCPichCir, SMaxPeak and
                    // SMeasResult. The four copies must be changed together to keep their output
                    // consistent.
                    StringBuilder sb = new StringBuilder();

                    sb.Append("\r\n"); sb.Append("dwTimeDelayInCirSamples: " + dwTimeDelayInCirSamples);
                    sb.Append("\r\n"); sb.Append("sPeakPowerInDBm100: " + sPeakPowerInDBm100);
                    if (pSCHPowerValues != null)
                    {
                        sb.Append("\r\n"); sb.Append("pSCHPowerValues->sInbandPowerInDBm100: " + pSCHPowerValues.sInbandPowerInDBm100);
                        sb.Append("\r\n"); sb.Append("pSCHPowerValues->sPSCHPowerInDBm100: " + pSCHPowerValues.sPSCHPowerInDBm100);
                        sb.Append("\r\n"); sb.Append("pSCHPowerValues->sSSCHPowerInDBm100: " + pSCHPowerValues.sSSCHPowerInDBm100);
                    }
                    sb.Append("\r\n"); sb.Append("psDopplerShiftInHz: " + psDopplerShiftInHz);

                    return sb.ToString();
                }

                /// <summary>
                /// Three short power readings for one peak. All start at 0.
                /// </summary>
                public class SSCHPowerValues
                {
                    public short sInbandPowerInDBm100;
                    public short sPSCHPowerInDBm100;
                    public short sSSCHPowerInDBm100;

                    public SSCHPowerValues()
                    {
                    }

                    /// <summary>
                    /// Returns a string that represents the current object.
                    /// </summary>
                    /// <returns>A string that represents the current object</returns>
                    /// <exclude />
                    public override string ToString()
                    {
                        // Prints the three powers in declaration order, without a prefix.
                        StringBuilder sb = new StringBuilder();

                        sb.Append("\r\n"); sb.Append("sInbandPowerInDBm100: " + sInbandPowerInDBm100);
                        sb.Append("\r\n"); sb.Append("sPSCHPowerInDBm100: " + sPSCHPowerInDBm100);
                        sb.Append("\r\n"); sb.Append("sSSCHPowerInDBm100: " + sSSCHPowerInDBm100);

                        return sb.ToString();
                    }
                }
            }

            /// <summary>
            /// The strongest peak of a CPICH CIR, plus a time offset and the radio frame number it
            /// belongs to.
            /// </summary>
            public class SMaxPeak
            {
                public SPeakInfo pMaxPeakInfo;
                /// <summary>
                /// Seconds held as a double. Its text form follows the current culture's number
                /// formatting.
                /// </summary>
                public double dFrameToaOffsetToPpsInSec;
                public uint dwRadioFrameNumber;

                /// <summary>
                /// Allocates pMaxPeakInfo, which in turn allocates its pSCHPowerValues, so the
                /// whole max-peak block prints on a fresh object.
                /// </summary>
                public SMaxPeak()
                {
                    pMaxPeakInfo = new SPeakInfo();
                }

                /// <summary>
                /// Returns a string that represents the current object.
                /// </summary>
                /// <returns>A string that represents the current object</returns>
                /// <exclude />
                public override string ToString()
                {
                    StringBuilder sb = new StringBuilder();

                    // When pMaxPeakInfo is null, only the last two lines remain, as in
                    // SCPichCir.ToString.
                    if (pMaxPeakInfo != null)
                    {
                        sb.Append("\r\n"); sb.Append("pMaxPeakInfo->dwTimeDelayInCirSamples: " + pMaxPeakInfo.dwTimeDelayInCirSamples);
                        sb.Append("\r\n"); sb.Append("pMaxPeakInfo->sPeakPowerInDBm100: " + pMaxPeakInfo.sPeakPowerInDBm100);
                        if (pMaxPeakInfo.pSCHPowerValues != null)
                        {
                            sb.Append("\r\n"); sb.Append("pMaxPeakInfo->pSCHPowerValues->sInbandPowerInDBm100: " + pMaxPeakInfo.pSCHPowerValues.sInbandPowerInDBm100);
                            sb.Append("\r\n"); sb.Append("pMaxPeakInfo->pSCHPowerValues->sPSCHPowerInDBm100: " + pMaxPeakInfo.pSCHPowerValues.sPSCHPowerInDBm100);
                            sb.Append("\r\n"); sb.Append("pMaxPeakInfo->pSCHPowerValues->sSSCHPowerInDBm100: " + pMaxPeakInfo.pSCHPowerValues.sSSCHPowerInDBm100);
                        }
                        sb.Append("\r\n"); sb.Append("pMaxPeakInfo->psDopplerShiftInHz: " + pMaxPeakInfo.psDopplerShiftInHz);
                    }
                    sb.Append("\r\n"); sb.Append("dFrameToaOffsetToPpsInSec: " + dFrameToaOffsetToPpsInSec);
                    sb.Append("\r\n"); sb.Append("dwRadioFrameNumber: " + dwRadioFrameNumber);

                    return sb.ToString();
                }
            }
        }

        /// <summary>
        /// The attenuation and time-base objects are read only for the fields that ToString prints.
        /// Their types are declared elsewhere in the namespace.
        /// </summary>
        public STSMxAttenuation pTSMxAttenuation;
        public STimeBaseSynchronisation pTimeBaseSynchronisation;
        /// <summary>
        /// Plain uint. It is printed without any range check.
        /// </summary>
        public uint dwChannelIndex;
        public uint dwPcTimeStampInMs;
        /// <summary>
        /// 64-bit unsigned, so it prints as a decimal number that can exceed the uint range of
        /// dwPcTimeStampInMs.
        /// </summary>
        public ulong u64DeviceTimeInNs;
        public SDemodResult pDemodResult;
        /// <summary>
        /// Nullable average power. When it has no value, ToString prints an empty value.
        /// </summary>
        public short? psAverageInbandPowerInDBm100;
        public SPSyncCir pPSyncCir;
        /// <summary>
        /// Starts empty. Each entry is printed with its index and its whole nested subtree.
        /// </summary>
        public List<SCPichCir> ListOfCPichCirs;
        /// <summary>
        /// Starts empty. Each entry adds five lines.
        /// </summary>
        public List<SMeasurementRate> ListMeasurementRates;

        /// <summary>
        /// Allocates every reference field, so a fresh result prints all its sections. The
        /// exception is pPSyncCir.sCodePowerInDBm100, which stays null and is skipped by the check
        /// before the sync loop.
        /// </summary>
        public SMeasResult()
        {
            pTSMxAttenuation = new STSMxAttenuation();
            pTimeBaseSynchronisation = new STimeBaseSynchronisation();
            pDemodResult = new SDemodResult();
            pPSyncCir = new SPSyncCir();
            ListOfCPichCirs = new List<SCPichCir>();
            ListMeasurementRates = new List<SMeasurementRate>();
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object</returns>
        /// <exclude />
        public override string ToString()
        {
            // Writes the whole tree in a fixed order. The order is attenuation, time base, the
            // three scalar fields, demodulation, average power, sync CIR, CPICH CIRs and
            // measurement rates. Every nested value is read inline with its full "->" path.
            StringBuilder sb = new StringBuilder();

            // Both enums print as member names, or as numbers when the value is undefined.
            if (pTSMxAttenuation != null)
            {
                sb.Append("\r\n"); sb.Append("pTSMxAttenuation->eMode: " + pTSMxAttenuation.eMode);
                sb.Append("\r\n"); sb.Append("pTSMxAttenuation->eReason: " + pTSMxAttenuation.eReason);
            }
            // The four time-base values print as their numeric text, with no unit conversion.
            if (pTimeBaseSynchronisation != null)
            {
                sb.Append("\r\n"); sb.Append("pTimeBaseSynchronisation->eTimeBaseSynchronisationMode: " + pTimeBaseSynchronisation.eTimeBaseSynchronisationMode);
                sb.Append("\r\n"); sb.Append("pTimeBaseSynchronisation->lEstimatedTimeBaseCorrectionInNanoSecPerSec: " + pTimeBaseSynchronisation.lEstimatedTimeBaseCorrectionInNanoSecPerSec);
                sb.Append("\r\n"); sb.Append("pTimeBaseSynchronisation->lPcTimeStampOfLastChangeInMs: " + pTimeBaseSynchronisation.lPcTimeStampOfLastChangeInMs);
                sb.Append("\r\n"); sb.Append("pTimeBaseSynchronisation->lReceiverTemperatureInDegree100: " + pTimeBaseSynchronisation.lReceiverTemperatureInDegree100);
            }

            sb.Append("\r\n"); sb.Append("dwChannelIndex: " + dwChannelIndex);
            sb.Append("\r\n"); sb.Append("dwPcTimeStampInMs: " + dwPcTimeStampInMs);
            sb.Append("\r\n"); sb.Append("u64DeviceTimeInNs: " + u64DeviceTimeInNs);

            // Covers the demodulation subtree. A null pDemodResult skips all of it, including the
            // byte loop.
            if (pDemodResult != null)
            {
                if (pDemodResult.ExtendedSC != null)
                {
                    sb.Append("\r\n"); sb.Append("pDemodResult->ExtendedSC->wSC: " + pDemodResult.ExtendedSC.wSC);
                    sb.Append("\r\n"); sb.Append("pDemodResult->ExtendedSC->wIndicator: " + pDemodResult.ExtendedSC.wIndicator);
                }

                sb.Append("\r\n"); sb.Append("pDemodResult->ePDU: " + pDemodResult.ePDU);
                sb.Append("\r\n"); sb.Append("pDemodResult->dwBitCount: " + pDemodResult.dwBitCount);
                // Same byte count as in SDemodResult.ToString: 13 bits prints 2 bytes, and 0 bits
                // prints none, so a null pbBitStream is never read.
                for (uint i = 0; (i < ((((pDemodResult.dwBitCount + 7) & 0xFFFFFFF8U) >> 3))); i++)
                { sb.Append("\r\n"); sb.Append("pDemodResult->pbBitStream[" + i + "]: " + pDemodResult.pbBitStream[i]); }
                if (pDemodResult.SFN_Info != null)
                {
                    sb.Append("\r\n"); sb.Append("pDemodResult->SFN_Info->dwSystemFrameNumber: " + pDemodResult.SFN_Info.dwSystemFrameNumber);
                    sb.Append("\r\n"); sb.Append("pDemodResult->SFN_Info->dwRadioFrameNumber: " + pDemodResult.SFN_Info.dwRadioFrameNumber);
                    sb.Append("\r\n"); sb.Append("pDemodResult->SFN_Info->dwTimeOfFirstSegInMs: " + pDemodResult.SFN_Info.dwTimeOfFirstSegInMs);
                    sb.Append("\r\n"); sb.Append("pDemodResult->SFN_Info->dwTimeOfLastSegInMs: " + pDemodResult.SFN_Info.dwTimeOfLastSegInMs);
                }
            }

            // Empty value when psAverageInbandPowerInDBm100 is null.
            sb.Append("\r\n"); sb.Append("psAverageInbandPowerInDBm100: " + psAverageInbandPowerInDBm100);

            // Both pPSyncCir and its array are null-checked here. A default SPSyncCir from the
            // constructor leaves sCodePowerInDBm100 null, so the sync CIR lines are skipped until
            // a caller has filled in the array.
            if (pPSyncCir != null && pPSyncCir.sCodePowerInDBm100 != null)
            { for (uint i = 0; (i < SPSyncCir.dwFixCountOfCirValues); i++)
                { sb.Append("\r\n"); sb.Append("pPSyncCir->sCodePowerInDBm100[" + i + "]: " + pPSyncCir.sCodePowerInDBm100[i]); } }
            // Outer loop over CPICH results. i is an int here because List.Count is an int.
            if (ListOfCPichCirs != null)
            {
                for (int i = 0; (i < ListOfCPichCirs.Count); i++)
                {
                    // Each CPICH entry is checked field by field. A null ExtendedSC or
                    // pBchCellIdentification removes only its own lines from that entry.
                    if (ListOfCPichCirs[i].ExtendedSC != null)
                    {
                        sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->ExtendedSC->wSC: " + ListOfCPichCirs[i].ExtendedSC.wSC);
                        sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->ExtendedSC->wIndicator: " + ListOfCPichCirs[i].ExtendedSC.wIndicator);
                    }
                    if (ListOfCPichCirs[i].pBchCellIdentification != null)
                    {
                        sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->pBchCellIdentification->dwCI: " + ListOfCPichCirs[i].pBchCellIdentification.dwCI);
                        sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->pBchCellIdentification->wMCC: " + ListOfCPichCirs[i].pBchCellIdentification.wMCC);
                        sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->pBchCellIdentification->wMNC: " + ListOfCPichCirs[i].pBchCellIdentification.wMNC);
                        sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->pBchCellIdentification->wLAC: " + ListOfCPichCirs[i].pBchCellIdentification.wLAC);
                    }

                    // The scalar lines always print for each entry, in the same order as in
                    // SCPichCir.ToString.
                    sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->dwTimeDelayInCirSamples: " + ListOfCPichCirs[i].dwTimeDelayInCirSamples);
                    sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->dwCountOfCodePowerValues: " + ListOfCPichCirs[i].dwCountOfCodePowerValues);
                    // Nullable value. It prints empty when it has no value.
                    sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->psCodePowerInDBm100: " + ListOfCPichCirs[i].psCodePowerInDBm100);
                    sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->sInbandPowerInDBm100: " + ListOfCPichCirs[i].sInbandPowerInDBm100);
                    sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->sRSCPInDBm100: " + ListOfCPichCirs[i].sRSCPInDBm100);
                    sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->sISCPInDBm100: " + ListOfCPichCirs[i].sISCPInDBm100);
                    sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->wRmsDelaySpreadInChip100: " + ListOfCPichCirs[i].wRmsDelaySpreadInChip100);
                    // bool prints as "True" or "False", and the float lines that follow use
                    // current-culture formatting.
                    sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->bExceededDriftLimit: " + ListOfCPichCirs[i].bExceededDriftLimit);
                    sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->fAverageTimeDriftInPpm: " + ListOfCPichCirs[i].fAverageTimeDriftInPpm);
                    sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->fStdDevTimeDriftInPpm: " + ListOfCPichCirs[i].fStdDevTimeDriftInPpm);
                    // The inner loop uses j, so every label carries both indices, such as
                    // "ListOfCPichCirs[1]->ListOfPeaks[0]->...".
                    if (ListOfCPichCirs[i].ListOfPeaks != null)
                    { for (int j = 0; (j < ListOfCPichCirs[i].ListOfPeaks.Count); j++)
                        {
                            sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->ListOfPeaks[" + j + "]->dwTimeDelayInCirSamples: " + ListOfCPichCirs[i].ListOfPeaks[j].dwTimeDelayInCirSamples);
                            sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->ListOfPeaks[" + j + "]->sPeakPowerInDBm100: " + ListOfCPichCirs[i].ListOfPeaks[j].sPeakPowerInDBm100);
                            // A null pSCHPowerValues drops only this peak's three power lines. The
                            // delay, power and Doppler lines still print.
                            if (ListOfCPichCirs[i].ListOfPeaks[j].pSCHPowerValues != null)
                            {
                                sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->ListOfPeaks[" + j + "]->pSCHPowerValues->sInbandPowerInDBm100: " + ListOfCPichCirs[i].ListOfPeaks[j].pSCHPowerValues.sInbandPowerInDBm100);
                                sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->ListOfPeaks[" + j + "]->pSCHPowerValues->sPSCHPowerInDBm100: " + ListOfCPichCirs[i].ListOfPeaks[j].pSCHPowerValues.sPSCHPowerInDBm100);
                                sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->ListOfPeaks[" + j + "]->pSCHPowerValues->sSSCHPowerInDBm100: " + ListOfCPichCirs[i].ListOfPeaks[j].pSCHPowerValues.sSSCHPowerInDBm100);
                            }
                            sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->ListOfPeaks[" + j + "]->psDopplerShiftInHz: " + ListOfCPichCirs[i].ListOfPeaks[j].psDopplerShiftInHz);
                        }
                    }
                    // The same two-level check as in SCPichCir.ToString. The frame timing lines
                    // depend only on pMaxPeak, not on pMaxPeakInfo.
                    if (ListOfCPichCirs[i].pMaxPeak != null)
                    {
                        if (ListOfCPichCirs[i].pMaxPeak.pMaxPeakInfo != null)
                        {
                            sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->pMaxPeak->pMaxPeakInfo->dwTimeDelayInCirSamples: " + ListOfCPichCirs[i].pMaxPeak.pMaxPeakInfo.dwTimeDelayInCirSamples);
                            sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->pMaxPeak->pMaxPeakInfo->sPeakPowerInDBm100: " + ListOfCPichCirs[i].pMaxPeak.pMaxPeakInfo.sPeakPowerInDBm100);
                            if (ListOfCPichCirs[i].pMaxPeak.pMaxPeakInfo.pSCHPowerValues != null)
                            {
                                sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->pMaxPeak->pMaxPeakInfo->pSCHPowerValues->sInbandPowerInDBm100: " + ListOfCPichCirs[i].pMaxPeak.pMaxPeakInfo.pSCHPowerValues.sInbandPowerInDBm100);
                                sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->pMaxPeak->pMaxPeakInfo->pSCHPowerValues->sPSCHPowerInDBm100: " + ListOfCPichCirs[i].pMaxPeak.pMaxPeakInfo.pSCHPowerValues.sPSCHPowerInDBm100);
                                sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->pMaxPeak->pMaxPeakInfo->pSCHPowerValues->sSSCHPowerInDBm100: " + ListOfCPichCirs[i].pMaxPeak.pMaxPeakInfo.pSCHPowerValues.sSSCHPowerInDBm100);
                            }
                            sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->pMaxPeak->pMaxPeakInfo->psDopplerShiftInHz: " + ListOfCPichCirs[i].pMaxPeak.pMaxPeakInfo.psDopplerShiftInHz);
                        }
                        sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->pMaxPeak->dFrameToaOffsetToPpsInSec: " + ListOfCPichCirs[i].pMaxPeak.dFrameToaOffsetToPpsInSec);
                        sb.Append("\r\n"); sb.Append("ListOfCPichCirs[" + i + "]->pMaxPeak->dwRadioFrameNumber: " + ListOfCPichCirs[i].pMaxPeak.dwRadioFrameNumber);
                    }
                }
            }
            // Each measurement rate entry prints its type, count, start and end times, and its
            // rate value. A null or empty list adds nothing.
            if (ListMeasurementRates != null)
            {
                for (int i = 0; (i < ListMeasurementRates.Count); i++)
                {
                    sb.Append("\r\n"); sb.Append("ListMeasurementRates[" + i + "]->eMeasRateType: " + ListMeasurementRates[i].eMeasRateType);
                    sb.Append("\r\n"); sb.Append("ListMeasurementRates[" + i + "]->dwCountOfMeasurements: " + ListMeasurementRates[i].dwCountOfMeasurements);
                    // dStartTimeInSec and dEndTimeInSec are doubles, formatted with the current
                    // culture.
                    sb.Append("\r\n"); sb.Append("ListMeasurementRates[" + i + "]->dStartTimeInSec: " + ListMeasurementRates[i].dStartTimeInSec);
                    sb.Append("\r\n"); sb.Append("ListMeasurementRates[" + i + "]->dEndTimeInSec: " + ListMeasurementRates[i].dEndTimeInSec);
                    sb.Append("\r\n"); sb.Append("ListMeasurementRates[" + i + "]->dwMeasRateInMilliHz: " + ListMeasurementRates[i].dwMeasRateInMilliHz);
                }
            }

            // Returns the complete text, which starts with a CRLF because every line is preceded
            // by one.
            return sb.ToString();
        }
    }
}
