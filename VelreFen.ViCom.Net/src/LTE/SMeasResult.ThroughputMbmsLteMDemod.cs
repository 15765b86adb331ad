/*
 * Defines nested result classes for throughput, MBMS, LTE-M and demodulation measurements, each
 * made of public fields plus a ToString that renders them as text. Most ToString methods use a
 * StringBuilder and write each value on its own line as "name: value", preceded by a line break,
 * so the text begins with a line break. Nested objects are printed inline as "parent->field"
 * lines. Arrays are walked by separate count fields rather than by their lengths, with entries
 * printed as "array[i]->field". Enum fields are cast to their enum type so they print by name.
 */
using System;
using System.Text;
using System.Diagnostics.CodeAnalysis;

namespace VelreFen.ViCom.Net.LTE
{
    public partial class SMeasResult
    {

        public partial class SThroughputEstimationResult
        {

            public partial class SThroughputPerTransmissionMode
            {

                /// <summary>
                /// Holds the transmission mode enumeration used by the per-mode throughput record;
                /// instances carry no data.
                /// </summary>
                public class TransmissionMode
                {
                    public TransmissionMode()
                    {
                    }

                    public override String ToString()
                    {
                        StringBuilder builder = new StringBuilder();
                        return builder.ToString();
                    }

                    /// <summary>
                    /// Values run from 0 to 3. The enclosing record's ToString casts
                    /// enTransmissionMode to this type, so a stored 2 prints as SFBC and a number
                    /// outside 0 to 3 prints as the number itself.
                    /// </summary>
                    public enum Type
                    {

                        SISO = 0,

                        SIMO = 1,

                        SFBC = 2,

                        MIMO = 3
                    }

                }

                /// <summary>
                /// One pair of CQI index and capacity, used both for the single wideband value and
                /// for each subband entry.
                /// </summary>
                public class SThroughputValue
                {

                    public class CQI
                    {
                        public CQI()
                        {
                        }

                        public override String ToString()
                        {
                            StringBuilder builder = new StringBuilder();
                            return builder.ToString();
                        }

                        /// <summary>
                        /// UNKNOWN is 0 and each INDEXn has the value n, so a stored 7 prints as
                        /// INDEX7. Values above 15 have no name and print as digits.
                        /// </summary>
                        public enum Type
                        {

                            UNKNOWN = 0,

                            INDEX1 = 1,

                            INDEX2 = 2,

                            INDEX3 = 3,

                            INDEX4 = 4,

                            INDEX5 = 5,

                            INDEX6 = 6,

                            INDEX7 = 7,

                            INDEX8 = 8,

                            INDEX9 = 9,

                            INDEX10 = 10,

                            INDEX11 = 11,

                            INDEX12 = 12,

                            INDEX13 = 13,

                            INDEX14 = 14,

                            INDEX15 = 15
                        }
                    }

                    public CQI.Type enCqiIndex;

                    /// <summary>
                    /// Printed through string concatenation, so the decimal separator follows the
                    /// current culture.
                    /// </summary>
                    public float fCapacityInKbitPerSecond;

                    public SThroughputValue()
                    {
                    }

                    /// <summary>
                    /// Writes two lines: the CQI index by name and the capacity. The enclosing
                    /// record does not call this method; it formats the same fields inline with
                    /// "-&gt;" labels.
                    /// </summary>
                    public override String ToString()
                    {
                        StringBuilder builder = new StringBuilder();
                        builder.Append("\r\n");
                        var enCqiIndexType = ((CQI.Type)enCqiIndex).ToString();
                        builder.Append("enCqiIndex: " + enCqiIndexType);
                        builder.Append("\r\n");
                        builder.Append("fCapacityInKbitPerSecond: " + fCapacityInKbitPerSecond);
                        return builder.ToString();
                    }
                }

                /// <summary>
                /// Prints the transmission mode, the spatial layer count, the wideband value when
                /// present, then the subband count followed by two lines per subband.
                /// </summary>
                public override string ToString()
                {
                    StringBuilder builder = new StringBuilder();
                    builder.Append("\r\n");
                    var enTransmissionModeType = ((TransmissionMode.Type)enTransmissionMode).ToString();
                    builder.Append("enTransmissionMode: " + enTransmissionModeType);
                    builder.Append("\r\n");
                    builder.Append("bNumberOfSpatialLayer: " + bNumberOfSpatialLayer);
                    // When the wideband value is null, its two lines are left out entirely rather
                    // than printed empty.
                    if (pWidebandThroughputValue != null)
                    {
                        builder.Append("\r\n");
                        var pWidebandThroughputValue_enCqiIndexType = ((SThroughputValue.CQI.Type)pWidebandThroughputValue.enCqiIndex).ToString();
                        builder.Append("pWidebandThroughputValue->enCqiIndex: " + pWidebandThroughputValue_enCqiIndexType);
                        builder.Append("\r\n");
                        builder.Append("pWidebandThroughputValue->fCapacityInKbitPerSecond: " + pWidebandThroughputValue.fCapacityInKbitPerSecond);
                    }
                    builder.Append("\r\n");
                    builder.Append("dwCountOfSubbandThroughputValues: " + dwCountOfSubbandThroughputValues);
                    // The count field, not the array length, decides how many entries are printed.
                    // pSubbandThroughputValues must therefore hold at least that many non-null
                    // elements, or indexing throws.
                    uint subbandValueCount = this.dwCountOfSubbandThroughputValues;
                    if (subbandValueCount > 0)
                    {
                        uint i = 0;
                        // This test repeats the outer one, and the do-while then runs exactly
                        // subbandValueCount times. With a count of 2 it prints entries [0] and
                        // [1], four lines in all.
                        if (i < subbandValueCount)
                        {
                            do
                            {
                                builder.Append("\r\n");
                                var pSubbandThroughputValues_enCqiIndexType = ((SThroughputValue.CQI.Type)pSubbandThroughputValues[i].enCqiIndex).ToString();
                                builder.Append("pSubbandThroughputValues[" + i + "]->enCqiIndex: " + pSubbandThroughputValues_enCqiIndexType);
                                builder.Append("\r\n");
                                var pSubbandThroughputValues_fCapacityInKbitPerSecondValue = pSubbandThroughputValues[i].fCapacityInKbitPerSecond;
                                builder.Append("pSubbandThroughputValues[" + i + "]->fCapacityInKbitPerSecond: " + pSubbandThroughputValues_fCapacityInKbitPerSecondValue);
                            } while (++i < subbandValueCount);
                        }
                    }

                    return builder.ToString();
                }
            }

        }

        /// <summary>
        /// Result of an MBMS measurement: an area id, resource counts, a set of short measurement
        /// fields and a counted list of eNodeB identifiers.
        /// </summary>
        public class SMbmsResult
        {

            /// <summary>
            /// Identifies one eNodeB by six numeric fields.
            /// </summary>
            public class SENodeBIdentifier
            {
                public SENodeBIdentifier()
                {
                }

                /// <summary>
                /// Produces six lines, each preceded by a line break, in the same order as the
                /// fields are declared.
                /// </summary>
                public override String ToString()
                {
                    StringBuilder builder = new StringBuilder();
                    builder.Append("\r\n");
                    builder.Append("dwScannerBtsIdent: " + dwScannerBtsIdent);
                    builder.Append("\r\n");
                    builder.Append("dwPhysicalCellId: " + dwPhysicalCellId);
                    builder.Append("\r\n");
                    builder.Append("dwCellId: " + dwCellId);
                    builder.Append("\r\n");
                    builder.Append("wMCC: " + wMCC);
                    builder.Append("\r\n");
                    builder.Append("wMNC: " + wMNC);
                    builder.Append("\r\n");
                    builder.Append("dwLAC: " + dwLAC);
                    return builder.ToString();
                }

                public uint dwScannerBtsIdent;

                public ushort dwPhysicalCellId;

                public uint dwCellId;

                public ushort wMCC;

                public ushort wMNC;

                public uint dwLAC;
            }

            public byte bMbsfnAreaId;

            public ushort wCountOfUsedREs;

            public ushort wRBNumberOfBts;

            /// <summary>
            /// These short fields are printed exactly as stored, with no scaling or unit conversion
            /// in ToString.
            /// </summary>
            public short sRSRPinDBm100;

            public short sRSRQinDB100;

            public short sNoiseClippedRSRPinDBm100;

            public short sNoiseClippedRSRQinDB100;

            public short sAverageRsCinrInDB100;

            public short sRsRssiInDBm100;

            public short sRssiInDBm100;

            /// <summary>
            /// Sets how many entries ToString reads from pENodeBIdentifier, so it must not exceed
            /// that array's length.
            /// </summary>
            public uint dwCountOfENodeBIdentifiers;

            public SENodeBIdentifier[] pENodeBIdentifier;

            public SMbmsResult()
            {
            }

            /// <summary>
            /// Prints the scalar fields, then the identifier count, then six lines per identifier.
            /// </summary>
            public override String ToString()
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("\r\n");
                builder.Append("bMbsfnAreaId: " + bMbsfnAreaId);
                builder.Append("\r\n");
                builder.Append("wCountOfUsedREs: " + wCountOfUsedREs);
                builder.Append("\r\n");
                builder.Append("wRBNumberOfBts: " + wRBNumberOfBts);
                builder.Append("\r\n");
                builder.Append("sRSRPinDBm100: " + sRSRPinDBm100);
                builder.Append("\r\n");
                builder.Append("sRSRQinDB100: " + sRSRQinDB100);
                builder.Append("\r\n");
                builder.Append("sNoiseClippedRSRPinDBm100: " + sNoiseClippedRSRPinDBm100);
                builder.Append("\r\n");
                builder.Append("sNoiseClippedRSRQinDB100: " + sNoiseClippedRSRQinDB100);
                builder.Append("\r\n");
                builder.Append("sAverageRsCinrInDB100: " + sAverageRsCinrInDB100);
                builder.Append("\r\n");
                builder.Append("sRsRssiInDBm100: " + sRsRssiInDBm100);
                builder.Append("\r\n");
                builder.Append("sRssiInDBm100: " + sRssiInDBm100);
                builder.Append("\r\n");
                builder.Append("dwCountOfENodeBIdentifiers: " + dwCountOfENodeBIdentifiers);
                uint identifierCount = this.dwCountOfENodeBIdentifiers;
                // Zero identifiers print only the count line. Otherwise the do-while prints
                // entries 0 to count-1, so a count of 3 yields 18 identifier lines.
                if (identifierCount > 0)
                {
                    uint i = 0;
                    if (i < identifierCount)
                    {
                        do
                        {
                            builder.Append("\r\n");
                            // Each field is read separately from the array element, so a null
                            // element throws a NullReferenceException here.
                            var pENodeBIdentifier_dwScannerBtsIdentValue = pENodeBIdentifier[i].dwScannerBtsIdent;
                            builder.Append("pENodeBIdentifier[" + i + "]->dwScannerBtsIdent: " + pENodeBIdentifier_dwScannerBtsIdentValue);
                            builder.Append("\r\n");
                            var pENodeBIdentifier_dwPhysicalCellIdValue = pENodeBIdentifier[i].dwPhysicalCellId;
                            builder.Append("pENodeBIdentifier[" + i + "]->dwPhysicalCellId: " + pENodeBIdentifier_dwPhysicalCellIdValue);
                            builder.Append("\r\n");
                            var pENodeBIdentifier_dwCellIdValue = pENodeBIdentifier[i].dwCellId;
                            builder.Append("pENodeBIdentifier[" + i + "]->dwCellId: " + pENodeBIdentifier_dwCellIdValue);
                            builder.Append("\r\n");
                            var pENodeBIdentifier_wMCCValue = pENodeBIdentifier[i].wMCC;
                            builder.Append("pENodeBIdentifier[" + i + "]->wMCC: " + pENodeBIdentifier_wMCCValue);
                            builder.Append("\r\n");
                            var pENodeBIdentifier_wMNCValue = pENodeBIdentifier[i].wMNC;
                            builder.Append("pENodeBIdentifier[" + i + "]->wMNC: " + pENodeBIdentifier_wMNCValue);
                            builder.Append("\r\n");
                            var pENodeBIdentifier_dwLACValue = pENodeBIdentifier[i].dwLAC;
                            builder.Append("pENodeBIdentifier[" + i + "]->dwLAC: " + pENodeBIdentifier_dwLACValue);
                        } while (++i < identifierCount);
                    }
                }

                return builder.ToString();
            }
        }

        /// <summary>
        /// Result of an LTE-M measurement: cell identity fields, an averaged reference signal
        /// record and a counted list of per-subband records of the same type.
        /// </summary>
        public class SLteMResult
        {

            /// <summary>
            /// One reference signal measurement, used both for the average over all subbands and
            /// for each subband entry.
            /// </summary>
            public class SLteMReferenceSignal
            {
                public SLteMReferenceSignal()
                {
                }

                /// <summary>
                /// Produces five lines, each preceded by a line break, with the values printed as
                /// stored.
                /// </summary>
                public override String ToString()
                {
                    StringBuilder builder = new StringBuilder();
                    builder.Append("\r\n");
                    builder.Append("bAntennaMaskUsedForMeasurement: " + bAntennaMaskUsedForMeasurement);
                    builder.Append("\r\n");
                    builder.Append("sRSRPinDBm100: " + sRSRPinDBm100);
                    builder.Append("\r\n");
                    builder.Append("sRSRQinDB100: " + sRSRQinDB100);
                    builder.Append("\r\n");
                    builder.Append("sRsRssiInDBm100: " + sRsRssiInDBm100);
                    builder.Append("\r\n");
                    builder.Append("sRsCinrInDB100: " + sRsCinrInDB100);
                    return builder.ToString();
                }

                public byte bAntennaMaskUsedForMeasurement;

                public short sRSRPinDBm100;

                public short sRSRQinDB100;

                public short sRsRssiInDBm100;

                public short sRsCinrInDB100;
            }


            /// <summary>
            /// Because the averaged record is created here, ToString prints its five lines by
            /// default; setting it to null hides that block.
            /// </summary>
            public SLteMResult()
            {
                this.averagedRsResultOverAllSubbands = new SLteMReferenceSignal();
            }

            public uint dwScannerBtsIdent;

            public ushort wPhysicalCellId;

            public byte bAntennaMaskUsedForMeasurement;

            public ushort wRBNumberOfBts;

            public short sRssiInDBm100;

            public SLteMReferenceSignal averagedRsResultOverAllSubbands;

            /// <summary>
            /// Sets how many entries ToString reads from pSubbandRsResults, so the array needs at
            /// least this many non-null elements.
            /// </summary>
            public uint dwCountOfSubbandResults;

            public SLteMReferenceSignal[] pSubbandRsResults;

            /// <summary>
            /// Prints the scalar fields, the averaged record when present, then the subband count
            /// and five lines per subband.
            /// </summary>
            public override String ToString()
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("\r\n");
                builder.Append("dwScannerBtsIdent: " + dwScannerBtsIdent);
                builder.Append("\r\n");
                builder.Append("wPhysicalCellId: " + wPhysicalCellId);
                builder.Append("\r\n");
                builder.Append("bAntennaMaskUsedForMeasurement: " + bAntennaMaskUsedForMeasurement);
                builder.Append("\r\n");
                builder.Append("wRBNumberOfBts: " + wRBNumberOfBts);
                builder.Append("\r\n");
                builder.Append("sRssiInDBm100: " + sRssiInDBm100);
                if (averagedRsResultOverAllSubbands != null)
                {
                    builder.Append("\r\n");
                    builder.Append("averagedRsResultOverAllSubbands->bAntennaMaskUsedForMeasurement: " + averagedRsResultOverAllSubbands.bAntennaMaskUsedForMeasurement);
                    builder.Append("\r\n");
                    builder.Append("averagedRsResultOverAllSubbands->sRSRPinDBm100: " + averagedRsResultOverAllSubbands.sRSRPinDBm100);
                    builder.Append("\r\n");
                    builder.Append("averagedRsResultOverAllSubbands->sRSRQinDB100: " + averagedRsResultOverAllSubbands.sRSRQinDB100);
                    builder.Append("\r\n");
                    builder.Append("averagedRsResultOverAllSubbands->sRsRssiInDBm100: " + averagedRsResultOverAllSubbands.sRsRssiInDBm100);
                    builder.Append("\r\n");
                    builder.Append("averagedRsResultOverAllSubbands->sRsCinrInDB100: " + averagedRsResultOverAllSubbands.sRsCinrInDB100);
                }
                builder.Append("\r\n");
                builder.Append("dwCountOfSubbandResults: " + dwCountOfSubbandResults);
                uint subbandResultCount = this.dwCountOfSubbandResults;
                // With a count of 2 the loop prints pSubbandRsResults[0] and [1], ten lines in
                // all. A count of 0 prints only the count line.
                if (subbandResultCount > 0)
                {
                    uint i = 0;
                    if (i < subbandResultCount)
                    {
                        do
                        {
                            builder.Append("\r\n");
                            var pSubbandRsResults_bAntennaMaskUsedForMeasurementValue = pSubbandRsResults[i].bAntennaMaskUsedForMeasurement;
                            builder.Append("pSubbandRsResults[" + i + "]->bAntennaMaskUsedForMeasurement: " + pSubbandRsResults_bAntennaMaskUsedForMeasurementValue);
                            builder.Append("\r\n");
                            var pSubbandRsResults_sRSRPinDBm100Value = pSubbandRsResults[i].sRSRPinDBm100;
                            builder.Append("pSubbandRsResults[" + i + "]->sRSRPinDBm100: " + pSubbandRsResults_sRSRPinDBm100Value);
                            builder.Append("\r\n");
                            var pSubbandRsResults_sRSRQinDB100Value = pSubbandRsResults[i].sRSRQinDB100;
                            builder.Append("pSubbandRsResults[" + i + "]->sRSRQinDB100: " + pSubbandRsResults_sRSRQinDB100Value);
                            builder.Append("\r\n");
                            var pSubbandRsResults_sRsRssiInDBm100Value = pSubbandRsResults[i].sRsRssiInDBm100;
                            builder.Append("pSubbandRsResults[" + i + "]->sRsRssiInDBm100: " + pSubbandRsResults_sRsRssiInDBm100Value);
                            builder.Append("\r\n");
                            var pSubbandRsResults_sRsCinrInDB100Value = pSubbandRsResults[i].sRsCinrInDB100;
                            builder.Append("pSubbandRsResults[" + i + "]->sRsCinrInDB100: " + pSubbandRsResults_sRsCinrInDB100Value);
                        } while (++i < subbandResultCount);
                    }
                }

                return builder.ToString();
            }
        }

        /// <summary>
        /// Result of one demodulated PDU: identifiers, start and stop times, PDU type, the decoded
        /// bit stream and optional frame and eNodeB details.
        /// </summary>
        public class SDemodResult
        {

            /// <summary>
            /// Holds three support flags stored as bytes, so ToString prints them as numbers rather
            /// than True or False.
            /// </summary>
            public class SENodeBInformation
            {
                public SENodeBInformation()
                {
                }

                public override String ToString()
                {
                    StringBuilder builder = new StringBuilder();
                    builder.Append("\r\n");
                    builder.Append("bLteMIsSupported: " + bLteMIsSupported);
                    builder.Append("\r\n");
                    builder.Append("bDssIsSupported: " + bDssIsSupported);
                    builder.Append("\r\n");
                    builder.Append("bEndcIsSupported: " + bEndcIsSupported);
                    return builder.ToString();
                }

                public byte bLteMIsSupported;

                public byte bDssIsSupported;

                public byte bEndcIsSupported;
            }

            /// <summary>
            /// Pairs a system frame number with a radio frame number.
            /// </summary>
            public class SSFN_Info
            {
                public SSFN_Info()
                {
                }

                /// <summary>
                /// Produces two lines, each preceded by a line break.
                /// </summary>
                public override String ToString()
                {
                    StringBuilder builder = new StringBuilder();
                    builder.Append("\r\n");
                    builder.Append("dwSystemFrameNumber: " + dwSystemFrameNumber);
                    builder.Append("\r\n");
                    builder.Append("dwRadioFrameNumber: " + dwRadioFrameNumber);
                    return builder.ToString();
                }

                public uint dwSystemFrameNumber;

                public uint dwRadioFrameNumber;
            }

            public uint dwBtsId;

            public uint dwFirstBtsId;

            public uint dwStartTimeInMs;

            public uint dwStopTimeInMs;

            /// <summary>
            /// Printed by name through the cast in ToString. A number without a member prints as
            /// digits.
            /// </summary>
            public Pdu.Type ePDU;

            /// <summary>
            /// Unlike the byte flags in SENodeBInformation, this bool prints as True or False.
            /// </summary>
            public bool bIsLteM;

            /// <summary>
            /// Number of valid bits in pbBitStream. ToString prints one line per byte, which is the
            /// bit count divided by 8, rounded up.
            /// </summary>
            public uint dwBitCount;

            public byte[] pbBitStream;

            public ushort wPhysicalCellId;

            public SSFN_Info pSFN_Info;

            /// <summary>
            /// Nullable, so a missing mask prints as nothing after its label instead of as a
            /// number.
            /// </summary>
            public byte? pbActiveAntennaMask;

            public SENodeBInformation pENodeBInformation;

            /// <summary>
            /// Both nested records are created here so that a new result prints their lines. Either
            /// one can later be set to null to leave it out.
            /// </summary>
            public SDemodResult()
            {
                this.pSFN_Info = new SSFN_Info();
                this.pENodeBInformation = new SENodeBInformation();
            }

            /// <summary>
            /// Prints, in order: identifiers, times, PDU name, the LTE-M flag, the bit count and
            /// its bytes, the cell id, the frame info, the antenna mask and the eNodeB flags.
            /// </summary>
            public override String ToString()
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("\r\n");
                builder.Append("dwBtsId: " + dwBtsId);
                builder.Append("\r\n");
                builder.Append("dwFirstBtsId: " + dwFirstBtsId);
                builder.Append("\r\n");
                builder.Append("dwStartTimeInMs: " + dwStartTimeInMs);
                builder.Append("\r\n");
                builder.Append("dwStopTimeInMs: " + dwStopTimeInMs);
                builder.Append("\r\n");
                var ePDUType = ((Pdu.Type)ePDU).ToString();
                builder.Append("ePDU: " + ePDUType);
                builder.Append("\r\n");
                builder.Append("bIsLteM: " + bIsLteM);
                builder.Append("\r\n");
                builder.Append("dwBitCount: " + dwBitCount);
                {
                    uint i = 0;
                    // The guard rounds dwBitCount up to a multiple of 8. For 0 bits it is 0 and
                    // nothing is printed; for 1 to 8 bits it is 8. The loop bound parses as
                    // (dwBitCount + 7) >> 3 because + binds tighter than >>. For 12 bits that is
                    // 19 >> 3 = 2, so pbBitStream[0] and [1] are printed, and pbBitStream must
                    // hold that many bytes.
                    if (i < ((dwBitCount + 7) & ~7))
                    {
                        do
                        {
                            builder.Append("\r\n");
                            var pbBitStreamValue = pbBitStream[i];
                            builder.Append("pbBitStream[" + i + "]: " + pbBitStreamValue);
                        } while (++i < dwBitCount + 7 >> 3);

                    }
                }

                builder.Append("\r\n");
                builder.Append("wPhysicalCellId: " + wPhysicalCellId);
                // Each optional nested block is written only when its object is non-null.
                if (pSFN_Info != null)
                {
                    builder.Append("\r\n");
                    builder.Append("pSFN_Info->dwSystemFrameNumber: " + pSFN_Info.dwSystemFrameNumber);
                    builder.Append("\r\n");
                    builder.Append("pSFN_Info->dwRadioFrameNumber: " + pSFN_Info.dwRadioFrameNumber);
                }
                builder.Append("\r\n");
                builder.Append("pbActiveAntennaMask: " + pbActiveAntennaMask);
                if (pENodeBInformation != null)
                {
                    builder.Append("\r\n");
                    builder.Append("pENodeBInformation->bLteMIsSupported: " + pENodeBInformation.bLteMIsSupported);
                    builder.Append("\r\n");
                    builder.Append("pENodeBInformation->bDssIsSupported: " + pENodeBInformation.bDssIsSupported);
                    builder.Append("\r\n");
                    builder.Append("pENodeBInformation->bEndcIsSupported: " + pENodeBInformation.bEndcIsSupported);
                }
                return builder.ToString();
            }
        }
    }
}
