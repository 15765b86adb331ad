using System;
using System.Linq;
using System.Text;

namespace VelreFen.ViCom.Net.LTE
{
    public partial class SMeasResult
    {
        /// <summary>
        /// Summarizing the suplements about the inter cell interference
        /// </summary>
        public partial class SSignals
        {
            /// <summary>
            /// This type defines the TDD interference result for one channel.
            /// </summary>
            public partial class STddInterference
            {
                /// <summary>
                /// returns STddInterference.
                /// </summary>
                /// <returns></returns>
                public override string ToString()
                {
                    // Every field is preceded by a CRLF, so the text starts with a line break and
                    // can be appended directly after a caller's header line. The other ToString
                    // methods here follow the same layout.
                    StringBuilder sBuild = new StringBuilder();
                    sBuild.Append("\r\n");
                    sBuild.Append("dwScannerBtsIdent: " + this.dwScannerBtsIdent);
                    sBuild.Append("\r\n");
                    sBuild.Append("dwChannelIndex: " + this.dwChannelIndex);
                    sBuild.Append("\r\n");
                    // The mask is printed as a raw number, so the names in Reason.Type do not
                    // appear in this output.
                    sBuild.Append("bInterferenceReasonMask: " + this.bInterferenceReasonMask);
                    sBuild.Append("\r\n");
                    // A float is concatenated with the current culture's formatting, so the
                    // decimal separator in the log depends on the machine's locale.
                    sBuild.Append("fKPIinPct: " + this.fKPIinPct);
                    return sBuild.ToString();
                }

                /// <summary>
                /// The reasons for a TDD interference.
                /// </summary>
                public class Reason
                {
                    /// <summary>
                    /// Constructor
                    /// </summary>
                    public Reason()
                    {

                    }
                    /// <summary>
                    /// returns Reason.
                    /// </summary>
                    /// <returns></returns>
                    public override string ToString()
                    {
                        StringBuilder sBuild = new StringBuilder();
                        return sBuild.ToString();
                    }
                    /// <summary>
                    /// The reason values.
                    /// </summary>
                    public enum Type : int
                    {
                        /// <summary>
                        /// Only the enum names differ from the printed mask values. Renumbering
                        /// these members changes how a logged number should be read.
                        /// </summary>
                        CONFIGURATION_MISSMATCH = 1,
                        ASYNC_FRAMES = 2,
                    }
                }
            }
        }

        /// <summary>
        /// This type defines the reason mask for the wideband RS-CINR for each channel or for each subband for one frame.
        /// </summary>
        public class SWidebandRsCinrResult
        {
            /// <summary>
            /// Scanner BTS identifier.
            /// </summary>
            public uint dwScannerBtsIdent = 0;
            /// <summary>
            /// The physical cell id.
            /// </summary>
            public ushort wPhysicalCellId;
            /// <summary>
            /// The transmit antenna port (0, 1, 2 or 3).
            /// </summary>
            public byte bTransmitAntennaPort = 0;
            /// <summary>
            /// A bit mask indicating the used front ends.
            /// </summary>
            public uint dwFrontEndSelectionMask;
            /// <summary>
            /// The count of RBs for this BTS identifier.
            /// </summary>
            public ushort wRBNumberOfBts = 0;
            /// <summary>
            /// The count of used resource elements which is used for the calculation of all CINR values
            /// </summary>
            public uint dwCountOfUsedREs = 0;
            /// <summary>
            /// The IQ based RSRP in dBm, over all RE of related RS without the REs of missing Node B identifiers. In addition to "rsPHY average" it is reduced
            /// by the relative powers of the involved resource element mapping due to the interworking scheme of 1, 2 or 4 transmit antenna ports, one of the
            /// cell specific ratios of PDSCH energy to cell-specific reference signal (CRS) energy (for reference symbols with 1/2/3 OFDM symbol length) or one
            /// of the cell specific ratios of PDSCH energy to cell-specific reference signal (CRS) energy (for reference symbols with 4/5/6 OFDM symbol length)
            /// </summary>
            public short sRSRPinDBm100;
            /// <summary>
            /// Measured RSRQ level in dB, averaged over all RE of related RS.
            /// </summary>
            public short sRSRQinDB100;
            /// <summary>
            /// Measured WB RSRP over all RE of related RS without the REs of missing Node B identifiers with reduction of noise and interference power using the 
            /// noise value provided by "rsPHY average"
            /// </summary>
            public short sNoiseClippedRSRPinDBm100;
            /// <summary>
            /// Measured WB RSRQ over all RE of related RS with reduction of noise and interference power.
            /// </summary>
            public short sNoiseClippedRSRQinDB100;
            /// <summary>
            /// Average IQ based RS-based C/(I+N) averaged over all RS - specified in 3GPP 36.214 Table 5.1.5-1 [ RSCINR_VALUE_IN_DB_10 ]
            /// </summary>
            public short sAverageRsCinrInDB100;
            /// <summary>
            /// The count of subband values, wide band values are always given
            /// </summary>
            public uint dwCountOfSubbands = 0;
            /// <summary>
            /// An array with an RS-CINR value for the wide bandwidth (always at least one value) and one value for a sub band with number of subband resource
            /// blocks according to Table 3.1.1 (depending on the DL system bandwidth)
            /// </summary>
            public S_LTE_RS_CINR_VALUE[] pWidebandRsCinrValues = null;
            /// <summary>
            /// An array with an RSRP in dBm, WB RSRP in dBm or top RSRP in in dBm in the same order as the RS-CINR values (optional).
            /// The .bMask flag indicates if the values are available or not.
            /// </summary>
            public short[] pWidebandSubbandRSRPinDBm100 = null;
            /// <summary>
            /// An array with an RSRP in dBm, WB RSRP in dBm or top RSRP in in dBm in the same order as the RS-CINR values (optional).
            /// The .bMask flag indicates if the values are available or not
            /// </summary>
            public short[] pWidebandSubbandRSRQinDB100 = null;
            /// <summary>
            /// The average power of RS resource element in dBm (available only for ViCom client connections and CINR on measurement channel because of slot duration
            /// constraint to 1 ms). Because PSS and SSS are ignored by the scanner for power and CINR measurements, this RSSI value is not included.
            /// </summary>
            public short sRsRssiInDBm100;
            /// <summary>
            /// Constructor
            /// </summary>
            public SWidebandRsCinrResult()
            {

            }
            /// <summary>
            /// returns SWidebandRsCinrResult.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // Fields ending in DB100 or DBm100 hold hundredths of a unit and are printed
                // unscaled. For example, sRSRPinDBm100 = -8550 means -85.50 dBm, and sRSRQinDB100
                // = -1025 means -10.25 dB.
                StringBuilder sBuild = new StringBuilder();
                sBuild.Append("\r\n");
                sBuild.Append("dwScannerBtsIdent: " + this.dwScannerBtsIdent);
                sBuild.Append("\r\n");
                sBuild.Append("wPhysicalCellId: " + this.wPhysicalCellId);
                sBuild.Append("\r\n");
                sBuild.Append("bTransmitAntennaPort: " + this.bTransmitAntennaPort);
                sBuild.Append("\r\n");
                sBuild.Append("dwFrontEndSelectionMask: " + this.dwFrontEndSelectionMask);
                sBuild.Append("\r\n");
                sBuild.Append("wRBNumberOfBts: " + this.wRBNumberOfBts);
                sBuild.Append("\r\n");
                sBuild.Append("dwCountOfUsedREs: " + this.dwCountOfUsedREs);
                sBuild.Append("\r\n");
                sBuild.Append("sRSRPinDBm100: " + this.sRSRPinDBm100);
                sBuild.Append("\r\n");
                sBuild.Append("sRSRQinDB100: " + this.sRSRQinDB100);
                sBuild.Append("\r\n");
                sBuild.Append("sNoiseClippedRSRPinDBm100: " + this.sNoiseClippedRSRPinDBm100);
                sBuild.Append("\r\n");
                sBuild.Append("sNoiseClippedRSRQinDB100: " + this.sNoiseClippedRSRQinDB100);
                sBuild.Append("\r\n");
                sBuild.Append("sAverageRsCinrInDB100: " + this.sAverageRsCinrInDB100);
                sBuild.Append("\r\n");
                sBuild.Append("dwCountOfSubbands: " + this.dwCountOfSubbands);
                for (uint i = 0; i < this.dwCountOfSubbands; ++i)
                {
                    sBuild.Append("\r\n");
                    sBuild.Append("pWidebandRsCinrValues[" + i + "]->sLinAverageREpowerInDBm100: " + this.pWidebandRsCinrValues[i].sLinAverageREpowerInDBm100);
                    sBuild.Append("\r\n");
                    sBuild.Append("pWidebandRsCinrValues[" + i + "]->sRsCinrInDB100: " + this.pWidebandRsCinrValues[i].sRsCinrInDB100);
                    // The 68 % interval is optional per value and is printed only when present.
                    // Its deviations end in DB10, so they are tenths of a dB: a value of 15 means
                    // 1.5 dB.
                    if (this.pWidebandRsCinrValues[i].ConfidenceInterval68PercentOfsRsCinrInDB100 != null)
                    {
                        sBuild.Append("\r\n");
                        sBuild.Append("pWidebandRsCinrValues[" + i + "]->ConfidenceInterval68PercentOfsRsCinrInDB100->bDeviationToLowerRatioInDB10: " + this.pWidebandRsCinrValues[i].ConfidenceInterval68PercentOfsRsCinrInDB100.bDeviationToLowerRatioInDB10);
                        sBuild.Append("\r\n");
                        sBuild.Append("pWidebandRsCinrValues[" + i + "]->ConfidenceInterval68PercentOfsRsCinrInDB100->bDeviationToHigherRatioInDB10: " + this.pWidebandRsCinrValues[i].ConfidenceInterval68PercentOfsRsCinrInDB100.bDeviationToHigherRatioInDB10);
                    }
                    // The 95 % interval is handled independently of the 68 % one, so either, both
                    // or neither may appear for a given index.
                    if (this.pWidebandRsCinrValues[i].ConfidenceInterval95PercentOfsRsCinrInDB100 != null)
                    {
                        sBuild.Append("\r\n");
                        sBuild.Append("pWidebandRsCinrValues[" + i + "]->ConfidenceInterval95PercentOfsRsCinrInDB100->bDeviationToLowerRatioInDB10: " + this.pWidebandRsCinrValues[i].ConfidenceInterval95PercentOfsRsCinrInDB100.bDeviationToLowerRatioInDB10);
                        sBuild.Append("\r\n");
                        sBuild.Append("pWidebandRsCinrValues[" + i + "]->ConfidenceInterval95PercentOfsRsCinrInDB100->bDeviationToHigherRatioInDB10: " + this.pWidebandRsCinrValues[i].ConfidenceInterval95PercentOfsRsCinrInDB100.bDeviationToHigherRatioInDB10);
                    }
                }
                // The count drives this loop, not the array length. The RSRP array must hold at
                // least dwCountOfSubbands entries, or an IndexOutOfRangeException is thrown. With
                // a non-zero count and a null array, a NullReferenceException is thrown. With a
                // count of 0 nothing is printed, and the array may stay null.
                for (uint i = 0; i < this.dwCountOfSubbands; ++i)
                {
                    sBuild.Append("\r\n");
                    sBuild.Append("pWidebandSubbandRSRPinDBm100[" + i + "]: " + this.pWidebandSubbandRSRPinDBm100[i]);
                }
                // The RSRQ array has the same rule as the RSRP array above: at least
                // dwCountOfSubbands entries whenever the count is non-zero.
                for (uint i = 0; i < this.dwCountOfSubbands; ++i)
                {
                    sBuild.Append("\r\n");
                    sBuild.Append("pWidebandSubbandRSRQinDB100[" + i + "]: " + this.pWidebandSubbandRSRQinDB100[i]);
                }
                sBuild.Append("\r\n");
                // The RS-based RSSI is always printed last, after all per-subband lines, whatever
                // the subband count.
                sBuild.Append("sRsRssiInDBm100: " + this.sRsRssiInDBm100);
                return sBuild.ToString();
            }
        }

        /// <summary>
        /// This type defines the result of the single RSSI measurement and the spectrum measurement. Because of often combined RSSI and spectrum measurements ith the same FE masks and time
        /// window, both measurements are combined in one result.
        /// </summary>
        public class SRssiAndSpectrumResult
        {
            /// <summary>
            /// A bit mask indicating the used front ends (bit idx + 1)
            /// </summary>
            public uint dwFrontEndSelectionMask = 0;
            /// <summary>
            /// A value indicating the RSSI measurement mode:
            ///  0 = RSSI_MEAS_MODE_RS_REs_ONLY --> Measurement only on the Reference Signal (RS) elements of antenna port 0.In case of several ITFs available, RS power is measured for each available ITF seperately.
            ///  1 = RSSI_MEAS_MODE_RS_REs_ALLOCATED --> Measurement of ALL Reference Signal (RS) REs in the time slots where RS are allocated by antenna port 0, 1, 2, and 3.In case of several ITFs available, RS power is measured per ITF over ALL available antenna ports 0, 1, 2, and 3
            ///  2 = RSSI_MEAS_MODE_ALL_REs --> Measurement over ALL(all OFDM symbols) REs of the measured bandwidth (wideband power).In case of several ITFs available and available antenna ports 0, 1, 2, and 3, ALL powers are measured for all available ITFs seperately.
            ///  3 = RSSI_MEAS_MODE_ALL_REs_ALLOCATED_WITH_TDD_UL_INDEPENT   --> Measure the RSSI without taking account of PDCCH region and UL/DL switching time(DwPTS, GP and UpPTS). For FDD mode, RE region of last three OFDM symbols are excluded. For TDD mode, RE region of all DL OFDM symbols are included, which includes first OFDM symbols which are reserved for operation of PDCCH(depends on CFI configuration).
            /// </summary>
            public ushort wRssiMeasMode;
            /// <summary>
            /// The actual used RSSI bandwidth in Hertz.
            /// </summary>
            public float fUsedRssiBandwidthInHz = 0;
            /// <summary>
            /// The slot offset of the measured slot for wRssiMeasMode = RSSI_MEAS_MODE_RS_REs_ALLOCATED in range 0...18 (3..19 in literature),
            /// otherwise in 0..2 (subframe index of the measured subframe). With RSSI measurement always one complete subframe is analyzed.
            /// </summary>
            public byte? pbSlotOffsetInLteFrame = null;
            /// <summary>
            /// The used RSSI value in dBm in pbSlotOffsetInLteFrame
            /// </summary>
            public short? psRssiInDBm100 = null;
            /// <summary>
            /// The distance of two spectrum values in Hertz
            /// </summary>
            public float fSpectrumFreqDistanceInHz = 0;
            /// <summary>
            /// The count of captured and averaged FFTs for spectrum
            /// </summary>
            public ushort wCountOfFftsForSpectrum = 0;
            /// <summary>
            /// The 6 dB resolution bandwidth (often referred to as "resolution bandwidth" in spectrum analyzers)
            /// </summary>
            public float f6dBResolutionBandwidthInHz = 0;
            /// <summary>
            /// The spectrum result in dBm with variable length. This pointer must be set to NULL, if spectrum is not used.
            /// </summary>
            public SSpectrumResult pSpectrumResult = null;
            /// <summary>
            /// Constructor
            /// </summary>
            public SRssiAndSpectrumResult()
            {
                this.pSpectrumResult = new SSpectrumResult();
            }
            /// <summary>
            /// returns SRssiAndSpectrumResult.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // The nullable fields pbSlotOffsetInLteFrame and psRssiInDBm100 print as an empty
                // text after the colon when they have no value, because concatenating a null
                // Nullable yields an empty string.
                StringBuilder sBuild = new StringBuilder();
                sBuild.Append("\r\n");
                sBuild.Append("dwFrontEndSelectionMask: " + this.dwFrontEndSelectionMask);
                sBuild.Append("\r\n");
                sBuild.Append("wRssiMeasMode: " + this.wRssiMeasMode);
                sBuild.Append("\r\n");
                sBuild.Append("fUsedRssiBandwidthInHz: " + this.fUsedRssiBandwidthInHz);
                sBuild.Append("\r\n");
                // The slot offset is printed as stored. Its range depends on wRssiMeasMode, and it
                // is not checked here.
                sBuild.Append("pbSlotOffsetInLteFrame: " + this.pbSlotOffsetInLteFrame);
                sBuild.Append("\r\n");
                // The RSSI is in hundredths of a dBm: -6230 means -62.30 dBm.
                sBuild.Append("psRssiInDBm100: " + this.psRssiInDBm100);
                sBuild.Append("\r\n");
                sBuild.Append("fSpectrumFreqDistanceInHz: " + this.fSpectrumFreqDistanceInHz);
                sBuild.Append("\r\n");
                sBuild.Append("wCountOfFftsForSpectrum: " + this.wCountOfFftsForSpectrum);
                sBuild.Append("\r\n");
                sBuild.Append("f6dBResolutionBandwidthInHz: " + this.f6dBResolutionBandwidthInHz);
                // The whole spectrum block is skipped when pSpectrumResult is null, so no count
                // line appears in that case either.
                if (this.pSpectrumResult != null)
                {
                    sBuild.Append("\r\n");
                    sBuild.Append("pSpectrumResult->dwCountOfSpectrumValues: " + this.pSpectrumResult.dwCountOfSpectrumValues);
                    // The count drives the loop. psRmsSpectralPowerValueInDBm100 must contain at
                    // least dwCountOfSpectrumValues entries, and may be null only when the count
                    // is 0.
                    for (uint i = 0; i < this.pSpectrumResult.dwCountOfSpectrumValues; ++i)
                    {
                        sBuild.Append("\r\n");
                        sBuild.Append("pSpectrumResult->psRmsSpectralPowerValueInDBm100[" + i + "]: " + this.pSpectrumResult.psRmsSpectralPowerValueInDBm100[i]);
                    }
                }
                return sBuild.ToString();
            }
            /// <summary>
            /// This type defines the spectrum result and contains a flag Mask and the DBm values of the powers in the spectrum.
            /// </summary>
            public class SSpectrumResult
            {
                /// <summary>
                /// The count of values in psRmsSpectralPowerValueInDBm100.
                /// </summary>
                public uint dwCountOfSpectrumValues = 0;
                /// <summary>
                /// The RMS spectral power values in dBm of length dwCountOfSpectrumValues
                /// </summary>
                public short[] psRmsSpectralPowerValueInDBm100 = null;
                /// <summary>
                /// Constructor
                /// </summary>
                public SSpectrumResult()
                {

                }
                /// <summary>
                /// returns SSpectrumResult.
                /// </summary>
                /// <returns></returns>
                public override string ToString()
                {
                    // This prints the same lines as the spectrum part of
                    // SRssiAndSpectrumResult.ToString, but without the "pSpectrumResult->" prefix.
                    StringBuilder sBuild = new StringBuilder();
                    sBuild.Append("\r\n");
                    sBuild.Append("dwCountOfSpectrumValues: " + this.dwCountOfSpectrumValues);
                    // The same rule applies: the array must be at least dwCountOfSpectrumValues
                    // long, and a count of 0 allows a null array.
                    for (uint i = 0; i < this.dwCountOfSpectrumValues; ++i)
                    {
                        sBuild.Append("\r\n");
                        sBuild.Append("psRmsSpectralPowerValueInDBm100[" + i + "]: " + this.psRmsSpectralPowerValueInDBm100[i]);
                    }
                    return sBuild.ToString();
                }
            }
        }

        /// <summary>
        /// This type defines the result of the dual MIMO measurement
        /// </summary>
        public class SMimoResult
        {
            /// <summary>
            /// The scanner BTS identifier. Because each physical cell id is only measured on a scanner BTS, the scanner BTS identifier could be ignored, 
            /// but several ITFs may be available for this scanner BTS with the same physical cell id.
            /// </summary>
            public uint dwScannerBtsIdent = 0;
            /// <summary>
            /// The physical cell id.
            /// </summary>
            public ushort wPhysicalCellId;
            /// <summary>
            /// The count of used receive antenna.
            /// </summary>
            public byte bNumberOfReceiveAntennas = 0;
            /// <summary>
            /// The count of used transmit antenna ports.
            /// </summary>
            public byte bNumberOfTransmitAntennas = 0;
            /// <summary>
            /// A bit or bits mask indicating all used receive antenna ports (bit idx usable, for example 3 = bitmask 00000011 receive antenna port 0 used and receive antenna port 1 used).
            /// </summary>
            public byte bReceiveAntennaMask = 0;
            /// <summary>
            /// A bit or bits mask indicating all used transmit antenna ports (bit idx usable, for example 3 = bitmask 00000011 transmit antenna port 0 used and transmit antenna port 1 used).
            /// </summary>
            public byte bTransmitAntennaMask = 0;
            /// <summary>
            /// The count of RBs for this BTS identifier.
            /// </summary>
            public ushort wRBNumberOfBts = 0;
            /// <summary>
            /// The number of subsequent measurements of channel matrices and according metrics (with average output).
            /// </summary>
            public ushort wNumberOfMeasTimes = 0;
            /// <summary>
            /// The time resolution for multiple measurement: Value of time offset between two successive measurements in milliseconds (0 if wNumberOfMeasTimes==1).
            /// </summary>
            public ushort wTimeResolutionInMs = 0;
            /// <summary>
            /// The count of channel matrices.
            /// </summary>
            public uint dwCountOfChannelMatrices = 0;
            /// <summary>
            /// An array with channel matrices.
            /// </summary>
            public SChannelMatrix[] pChannelMatrix = null;
            /// <summary>
            /// Constructor
            /// </summary>
            public SMimoResult()
            {

            }
            /// <summary>
            /// returns SMimoResult.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // The masks are printed as decimal numbers. A mask of 3 means bits 0 and 1 are
                // set, that is, ports 0 and 1.
                StringBuilder sBuild = new StringBuilder();
                sBuild.Append("\r\n");
                sBuild.Append("dwScannerBtsIdent: " + this.dwScannerBtsIdent);
                sBuild.Append("\r\n");
                sBuild.Append("wPhysicalCellId: " + this.wPhysicalCellId);
                sBuild.Append("\r\n");
                sBuild.Append("bNumberOfReceiveAntennas: " + bNumberOfReceiveAntennas);
                sBuild.Append("\r\n");
                sBuild.Append("bNumberOfTransmitAntennas: " + bNumberOfTransmitAntennas);
                sBuild.Append("\r\n");
                sBuild.Append("bReceiveAntennaMask: " + bReceiveAntennaMask);
                sBuild.Append("\r\n");
                sBuild.Append("bTransmitAntennaMask: " + bTransmitAntennaMask);
                sBuild.Append("\r\n");
                sBuild.Append("wRBNumberOfBts: " + wRBNumberOfBts);
                sBuild.Append("\r\n");
                // wTimeResolutionInMs is printed as stored and is not checked against
                // wNumberOfMeasTimes.
                sBuild.Append("wNumberOfMeasTimes: " + wNumberOfMeasTimes);
                sBuild.Append("\r\n");
                sBuild.Append("wTimeResolutionInMs: " + wTimeResolutionInMs);
                sBuild.Append("\r\n");
                sBuild.Append("dwCountOfChannelMatrices: " + dwCountOfChannelMatrices);
                for (uint i = 0; i < this.dwCountOfChannelMatrices; ++i)
                {
                    sBuild.Append("\r\n");
                    // Each optional metric is a Nullable and prints as an empty text when absent,
                    // so a missing rank or condition number shows as a bare label.
                    sBuild.Append("pChannelMatrix[" + i + "]->psChannelMatrixCinrInDB100: " + this.pChannelMatrix[i].psChannelMatrixCinrInDB100);
                    sBuild.Append("\r\n");
                    sBuild.Append("pChannelMatrix[" + i + "]->pbRankFor2x2Mimo: " + this.pChannelMatrix[i].pbRankFor2x2Mimo);
                    sBuild.Append("\r\n");
                    sBuild.Append("pChannelMatrix[" + i + "]->pbRankFor2x4Mimo: " + this.pChannelMatrix[i].pbRankFor2x4Mimo);
                    sBuild.Append("\r\n");
                    sBuild.Append("pChannelMatrix[" + i + "]->pbRankFor4x4Mimo: " + this.pChannelMatrix[i].pbRankFor4x4Mimo);
                    sBuild.Append("\r\n");
                    // Condition numbers are unsigned hundredths of a dB: 1250 means 12.50 dB.
                    sBuild.Append("pChannelMatrix[" + i + "]->pwConditionNumber2x2MimoInDB100: " + this.pChannelMatrix[i].pwConditionNumber2x2MimoInDB100);
                    sBuild.Append("\r\n");
                    sBuild.Append("pChannelMatrix[" + i + "]->pwConditionNumber2x4MimoInDB100: " + this.pChannelMatrix[i].pwConditionNumber2x4MimoInDB100);
                    sBuild.Append("\r\n");
                    sBuild.Append("pChannelMatrix[" + i + "]->pwConditionNumber4x4MimoInDB100: " + this.pChannelMatrix[i].pwConditionNumber4x4MimoInDB100);
                    sBuild.Append("\r\n");
                    sBuild.Append("pChannelMatrix[" + i + "]->dwCountOfComplexCoefficients: " + this.pChannelMatrix[i].dwCountOfComplexCoefficients);
                    for (uint j = 0; j < this.pChannelMatrix[i].dwCountOfComplexCoefficients; ++j)
                    {
                        sBuild.Append("\r\n");
                        sBuild.Append("pChannelMatrix[" + i + "]->pComplexCoefficient[" + j + "]->fReal: " + this.pChannelMatrix[i].pComplexCoefficient[j].fReal);
                        sBuild.Append("\r\n");
                        sBuild.Append("pChannelMatrix[" + i + "]->pComplexCoefficient[" + j + "]->fImag: " + this.pChannelMatrix[i].pComplexCoefficient[j].fImag);
                    }
                }
                return sBuild.ToString();
            }
            /// <summary>
            /// This type defines channel matrix and according metrics for MIMO capability.
            /// </summary>
            public class SChannelMatrix
            {
                /// <summary>
                /// The wideband CINR value depending on the matrix dimension in dB*100
                /// </summary>
                public short? psChannelMatrixCinrInDB100 = null;
                /// <summary>
                /// The rank per resource block for MIMO 2x2 (0..2) optional, can be NULL
                /// </summary>
                public byte? pbRankFor2x2Mimo = null;
                /// <summary>
                /// The rank per resource block for MIMO 2x4 (0..2) optional, can be NULL
                /// </summary>
                public byte? pbRankFor2x4Mimo = null;
                /// <summary>
                /// The rank per resource block for MIMO 4x4ng (0..4) optional, can be NULL
                /// </summary>
                public byte? pbRankFor4x4Mimo = null;
                /// <summary>
                /// The condition number metric for use in TM2 with two physical base station antennas * 100 in dB, optional, can be NULL.
                /// </summary>
                public ushort? pwConditionNumber2x2MimoInDB100 = null;
                /// <summary>
                /// The condition number metric for use in TM3 or TM4 with two physical base station antennas * 100 in dB, optional, can be NULL
                /// </summary>
                public ushort? pwConditionNumber2x4MimoInDB100 = null;
                /// <summary>
                /// The condition number metric for use in TM7 in TM4 with four physical base station antennas * 100 in dB, optional, can be NULL
                /// </summary>
                public ushort? pwConditionNumber4x4MimoInDB100 = null;
                /// <summary>
                /// The count of complex coefficients, must be given
                /// </summary>
                public uint dwCountOfComplexCoefficients = 0;
                /// <summary>
                /// An array of complex coefficients in float
                /// </summary>
                public S_LTE_COMPLEX_VALUE[] pComplexCoefficient;
                /// <summary>
                /// Constructor
                /// </summary>
                public SChannelMatrix()
                {

                }
                /// <summary>
                /// returns SChannelMatrix.
                /// </summary>
                /// <returns></returns>
                public override string ToString()
                {
                    // This is the same per-matrix layout as in SMimoResult.ToString, without the
                    // index prefix. Absent optional metrics print as empty text.
                    StringBuilder sBuild = new StringBuilder();
                    sBuild.Append("\r\n");
                    sBuild.Append("psChannelMatrixCinrInDB100: " + this.psChannelMatrixCinrInDB100);
                    sBuild.Append("\r\n");
                    sBuild.Append("pbRankFor2x2Mimo: " + this.pbRankFor2x2Mimo);
                    sBuild.Append("\r\n");
                    sBuild.Append("pbRankFor2x4Mimo: " + this.pbRankFor2x4Mimo);
                    sBuild.Append("\r\n");
                    sBuild.Append("pbRankFor4x4Mimo: " + this.pbRankFor4x4Mimo);
                    sBuild.Append("\r\n");
                    // Condition numbers are in hundredths of a dB, for example 300 means 3.00 dB.
                    sBuild.Append("pwConditionNumber2x2MimoInDB100: " + this.pwConditionNumber2x2MimoInDB100);
                    sBuild.Append("\r\n");
                    sBuild.Append("pwConditionNumber2x4MimoInDB100: " + this.pwConditionNumber2x4MimoInDB100);
                    sBuild.Append("\r\n");
                    sBuild.Append("pwConditionNumber4x4MimoInDB100: " + this.pwConditionNumber4x4MimoInDB100);
                    sBuild.Append("\r\n");
                    sBuild.Append("dwCountOfComplexCoefficients: " + this.dwCountOfComplexCoefficients);
                    for (uint i = 0; i < this.dwCountOfComplexCoefficients; ++i)
                    {
                        sBuild.Append("\r\n");
                        sBuild.Append("pComplexCoefficient[" + i + "]->fReal: " + this.pComplexCoefficient[i].fReal);
                        sBuild.Append("\r\n");
                        sBuild.Append("pComplexCoefficient[" + i + "]->fImag: " + this.pComplexCoefficient[i].fImag);
                    }
                    return sBuild.ToString();
                }
            }
        }
        /// <summary>
        /// This type defines the throughput estimation result with used CQI values and the according throughput estimation for the used transmission modes.
        /// </summary>
        public partial class SThroughputEstimationResult
        {
            /// <summary>
            /// The scanner BTS identifier. Because each physical cell id is only measured on a scanner BTS, the scanner BTS identifier could be ignored, 
            /// but several ITFs may be available for this scanner BTS with the same physical cell id.
            /// </summary>
            public uint dwScannerBtsIdent = 0;
            /// <summary>
            /// The physical cell id.
            /// </summary>
            public ushort wPhysicalCellId;
            /// <summary>
            /// The count of instances in the following throughput result vector.
            /// </summary>
            public byte dwCountOfThroughputPerTransmissionModeValues = 0;
            /// <summary>
            /// The array of per transmission mode variable length throughput estimation results. dwCountOfThroughputPerTransmissionMode must be set to the count
            /// of elements of the vector (optional, must be set to NULL, if count = 0).
            /// </summary>
            public SThroughputPerTransmissionMode[] pThroughputPerTransmissionMode = null;
            /// <summary>
            /// Constructor
            /// </summary>
            public SThroughputEstimationResult()
            {

            }
            /// <summary>
            /// returns SThroughputEstimationResult.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // Per-mode entries carry their own wideband and subband values. The wideband value
                // is printed only when it is non-null.
                StringBuilder sBuild = new StringBuilder();
                sBuild.Append("\r\n");
                sBuild.Append("dwScannerBtsIdent: " + this.dwScannerBtsIdent);
                sBuild.Append("\r\n");
                sBuild.Append("wPhysicalCellId: " + this.wPhysicalCellId);
                sBuild.Append("\r\n");
                sBuild.Append("dwCountOfThroughputPerTransmissionModeValues: " + this.dwCountOfThroughputPerTransmissionModeValues);
                for (uint i = 0; i < this.dwCountOfThroughputPerTransmissionModeValues; ++i)
                {
                    sBuild.Append("\r\n");
                    // The cast makes the transmission mode print by its enum name. A number with
                    // no matching member prints as plain digits.
                    sBuild.Append("pThroughputPerTransmissionMode[" + i + "]->enTransmissionMode: " + (SMeasResult.SThroughputEstimationResult.SThroughputPerTransmissionMode.TransmissionMode.Type)this.pThroughputPerTransmissionMode[i].enTransmissionMode);
                    sBuild.Append("\r\n");
                    sBuild.Append("pThroughputPerTransmissionMode[" + i + "]->bNumberOfSpatialLayer: " + this.pThroughputPerTransmissionMode[i].bNumberOfSpatialLayer);
                    // The constructor of SThroughputPerTransmissionMode always creates a wideband
                    // value, so this is null only when a caller has cleared it.
                    if (this.pThroughputPerTransmissionMode[i].pWidebandThroughputValue != null)
                    {
                        sBuild.Append("\r\n");
                        // The CQI index is cast so it prints by name. Undefined numbers print as
                        // digits.
                        sBuild.Append("pThroughputPerTransmissionMode[" + i + "]->pWidebandThroughputValue->enCqiIndex: " + (SMeasResult.SThroughputEstimationResult.SThroughputPerTransmissionMode.SThroughputValue.CQI.Type)this.pThroughputPerTransmissionMode[i].pWidebandThroughputValue.enCqiIndex);
                        sBuild.Append("\r\n");
                        sBuild.Append("pThroughputPerTransmissionMode[" + i + "]->pWidebandThroughputValue->fCapacityInKbitPerSecond: " + this.pThroughputPerTransmissionMode[i].pWidebandThroughputValue.fCapacityInKbitPerSecond);
                    }
                    sBuild.Append("\r\n");
                    // The subband count is printed even when it is 0 and pSubbandThroughputValues
                    // is null.
                    sBuild.Append("pThroughputPerTransmissionMode[" + i + "]->dwCountOfSubbandThroughputValues: " + this.pThroughputPerTransmissionMode[i].dwCountOfSubbandThroughputValues);
                    for (uint j = 0; j < this.pThroughputPerTransmissionMode[i].dwCountOfSubbandThroughputValues; ++j)
                    {
                        sBuild.Append("\r\n");
                        sBuild.Append("pThroughputPerTransmissionMode[" + i + "]->pSubbandThroughputValues[" + j + "]->enCqiIndex: " + (SMeasResult.SThroughputEstimationResult.SThroughputPerTransmissionMode.SThroughputValue.CQI.Type)this.pThroughputPerTransmissionMode[i].pSubbandThroughputValues[j].enCqiIndex);
                        sBuild.Append("\r\n");
                        sBuild.Append("pThroughputPerTransmissionMode[" + i + "]->pSubbandThroughputValues[" + j + "]->fCapacityInKbitPerSecond: " + this.pThroughputPerTransmissionMode[i].pSubbandThroughputValues[j].fCapacityInKbitPerSecond);
                    }
                }
                return sBuild.ToString();
            }
            /// <summary>
            /// This type defines the throughput result per transmission mode with the used transmission mode and the according CQI and throughput estimation in the spatial domain
            /// (in case of MIMO), the tables for estimation for CQI per QPSK codebooks, 16-QAM codebooks and 64-QAM codebooks table and per transmission mode throughput estimation
            /// tables are used.
            /// </summary>
            public partial class SThroughputPerTransmissionMode
            {
                /// <summary>
                /// The transmission mode used for this estimation results.
                /// </summary>
                public TransmissionMode.Type enTransmissionMode;
                /// <summary>
                /// The number of spatial layers used for this estimation result:
                /// 1 for all TM modes except for 
                ///  2 for TM modes 3 and 4 in closed loop spatial multiplexing (max. two Layers)
                /// 4 for TM modes 7 and 8 in closed loop spatial multiplexing (max. four Layers
                /// </summary>
                public byte bNumberOfSpatialLayer = 0;
                /// <summary>
                /// The average wideband CQI and throughput estimation. pSubbandThroughputValues must be set to NULL, if only wideband values are given.
                /// </summary>
                public SThroughputValue pWidebandThroughputValue = null;
                /// <summary>
                /// The count of subband CQI and throughput estimation elements in pSubbandThroughputValues.
                /// </summary>
                public uint dwCountOfSubbandThroughputValues = 0;
                /// <summary>
                /// An array for each sub band
                /// </summary>
                public SThroughputValue[] pSubbandThroughputValues = null;
                /// <summary>
                /// Constructor
                /// </summary>
                public SThroughputPerTransmissionMode()
                {
                    // A default wideband value is created so that a fresh instance always has one.
                    // The subband array stays null until a caller sets it together with
                    // dwCountOfSubbandThroughputValues.
                    pWidebandThroughputValue = new SThroughputValue();
                }
            }
       }
    }
}
