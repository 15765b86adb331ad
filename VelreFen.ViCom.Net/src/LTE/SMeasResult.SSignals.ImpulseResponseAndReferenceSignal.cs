/*
 * Holds nested measurement records for channel impulse responses, power delay profiles, peaks,
 * reference signals, power values and TDD interference, and turns most of them into readable
 * multi-line text. Each ToString builds its text with a StringBuilder and puts "\r\n" before every
 * "name: value" pair, so the result starts with a line break and has none at the end. The outer
 * ToString methods do not call the nested ones. They repeat the field printing inline and prefix
 * each label with the path to the field, joined by "->", so a deep value reads as
 * pRefSignalCirResults[0]->pMaxPeak->dwRadioFrameNumber. Nested objects that are null are skipped,
 * while count fields decide how many array entries are read, so each array must hold at least as
 * many entries as its count says.
 */
using System;

namespace VelreFen.ViCom.Net.LTE
{
    public partial class SMeasResult
    {
        public partial class SSignals
        {
            public partial class ChannelImpulseResponse
            {
                /// <summary>
                /// Prints the two timestamps, then the power delay profile, then every peak in the
                /// list, then the maximum peak, each block only when its object is not null. Array
                /// entries and list items get their index in the label: a profile with two values
                /// adds psValuesInDBm100[0] and psValuesInDBm100[1] lines after its count line.
                /// </summary>
                public override String ToString()
                {
                    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

                    stringBuilder.Append("\r\n");
                    stringBuilder.Append("dwPcTimeStampInMs: " + dwPcTimeStampInMs);
                    stringBuilder.Append("\r\n");
                    stringBuilder.Append("u64DeviceTimeInNs: " + u64DeviceTimeInNs);

                    // A missing profile drops its whole block from the text, including its values.
                    if (pPowerDelayProfile != null)
                    {
                        stringBuilder.Append("\r\n");
                        stringBuilder.Append("pPowerDelayProfile->fInbandPowerInDBm: " + pPowerDelayProfile.fInbandPowerInDBm);
                        stringBuilder.Append("\r\n");
                        stringBuilder.Append("pPowerDelayProfile->fAggregatePowerInDBm: " + pPowerDelayProfile.fAggregatePowerInDBm);
                        stringBuilder.Append("\r\n");
                        stringBuilder.Append("pPowerDelayProfile->fNoiseFloorInDBm: " + pPowerDelayProfile.fNoiseFloorInDBm);
                        stringBuilder.Append("\r\n");
                        stringBuilder.Append("pPowerDelayProfile->fSamplingTimeInSec: " + pPowerDelayProfile.fSamplingTimeInSec);
                        if (pPowerDelayProfile.PowerDelayProfileValues != null)
                        {
                            stringBuilder.Append("\r\n");
                            stringBuilder.Append("pPowerDelayProfile->PowerDelayProfileValues->dwCountOfValues: " + pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues);

                            // The loop bound is dwCountOfValues, not the array's Length, so
                            // psValuesInDBm100 must be non-null and hold at least that many
                            // entries whenever the count is above zero. With a count of 0 the
                            // array is never touched and may be null.
                            uint byCountOfValues = pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues;
                            if (byCountOfValues > 0)
                            {
                                for (uint index = 0; index < pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues;
                                     ++index)
                                {
                                    stringBuilder.Append("\r\n");
                                    stringBuilder.Append("pPowerDelayProfile->PowerDelayProfileValues->psValuesInDBm100[" + index + "]: " + pPowerDelayProfile.PowerDelayProfileValues.psValuesInDBm100[index]);
                                }
                            }
                        }
                    }

                    // A null list prints nothing, and an empty list also prints nothing because
                    // the loop runs zero times. Each peak adds four lines in the order inband
                    // power, peak power, Doppler, delay.
                    System.Collections.Generic.List<SPeak> pListOfPeaks = ListOfPeaks;
                    if (pListOfPeaks != null)
                    {
                        for (int index = 0; index < ListOfPeaks.Count; ++index)
                        {
                            stringBuilder.Append("\r\n");
                            stringBuilder.Append("ListOfPeaks[" + index + "]->fInbandPowerInDBm: " + ListOfPeaks[index].fInbandPowerInDBm);
                            stringBuilder.Append("\r\n");
                            stringBuilder.Append("ListOfPeaks[" + index + "]->fPeakPowerInDBm: " + ListOfPeaks[index].fPeakPowerInDBm);
                            stringBuilder.Append("\r\n");
                            // sDopplerInHz is an Int16, unlike the three float fields around it,
                            // so it prints as a whole number.
                            stringBuilder.Append("ListOfPeaks[" + index + "]->sDopplerInHz: " + ListOfPeaks[index].sDopplerInHz);
                            stringBuilder.Append("\r\n");
                            stringBuilder.Append("ListOfPeaks[" + index + "]->fDelayInSec: " + ListOfPeaks[index].fDelayInSec);
                        }
                    }

                    // The frame offset and radio frame number print whenever pMaxPeak exists, even
                    // if its peak info is null, so those two lines can appear without the four
                    // peak lines above them.
                    if (pMaxPeak != null)
                    {
                        if (pMaxPeak.pMaxPeakInfo != null)
                        {
                            stringBuilder.Append("\r\n");
                            stringBuilder.Append("pMaxPeak->pMaxPeakInfo->fInbandPowerInDBm: " + pMaxPeak.pMaxPeakInfo.fInbandPowerInDBm);
                            stringBuilder.Append("\r\n");
                            stringBuilder.Append("pMaxPeak->pMaxPeakInfo->fPeakPowerInDBm: " + pMaxPeak.pMaxPeakInfo.fPeakPowerInDBm);
                            stringBuilder.Append("\r\n");
                            stringBuilder.Append("pMaxPeak->pMaxPeakInfo->sDopplerInHz: " + pMaxPeak.pMaxPeakInfo.sDopplerInHz);
                            stringBuilder.Append("\r\n");
                            stringBuilder.Append("pMaxPeak->pMaxPeakInfo->fDelayInSec: " + pMaxPeak.pMaxPeakInfo.fDelayInSec);
                        }

                        stringBuilder.Append("\r\n");
                        stringBuilder.Append("pMaxPeak->dFrameToaOffsetToPpsInSec: " + pMaxPeak.dFrameToaOffsetToPpsInSec);
                        stringBuilder.Append("\r\n");
                        stringBuilder.Append("pMaxPeak->dwRadioFrameNumber: " + pMaxPeak.dwRadioFrameNumber);
                    }


                    return stringBuilder.ToString();
                }

                /// <summary>
                /// Groups four float levels with a block of Int16 samples. Its ToString prints the
                /// same lines as the profile block of ChannelImpulseResponse.ToString, but the
                /// labels lack the pPowerDelayProfile-&gt; prefix.
                /// </summary>
                public class SPowerDelayProfile
                {
                    public float fInbandPowerInDBm;
                    public float fAggregatePowerInDBm;
                    public float fNoiseFloorInDBm;
                    public float fSamplingTimeInSec;
                    /// <summary>
                    /// Set to null at declaration but replaced by the constructor, so a new profile
                    /// has a values object, and printing it shows a count line of 0 until the
                    /// fields are filled.
                    /// </summary>
                    public SPowerDelayProfileValues PowerDelayProfileValues = null;

                    public SPowerDelayProfile()
                    {
                        PowerDelayProfileValues = new SPowerDelayProfileValues();
                    }

                    public override String ToString()
                    {
                        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

                        stringBuilder.Append("\r\n");
                        stringBuilder.Append("fInbandPowerInDBm: " + fInbandPowerInDBm);
                        stringBuilder.Append("\r\n");
                        stringBuilder.Append("fAggregatePowerInDBm: " + fAggregatePowerInDBm);
                        stringBuilder.Append("\r\n");
                        stringBuilder.Append("fNoiseFloorInDBm: " + fNoiseFloorInDBm);
                        stringBuilder.Append("\r\n");
                        stringBuilder.Append("fSamplingTimeInSec: " + fSamplingTimeInSec);
                        if (PowerDelayProfileValues != null)
                        {
                            stringBuilder.Append("\r\n");
                            stringBuilder.Append("PowerDelayProfileValues->dwCountOfValues: " + PowerDelayProfileValues.dwCountOfValues);

                            // Same count-driven rule as in ChannelImpulseResponse: entries 0
                            // through dwCountOfValues - 1 are read, so a count of 3 needs an array
                            // of length 3 or more.
                            uint byCountOfValues = PowerDelayProfileValues.dwCountOfValues;
                            if (byCountOfValues > 0)
                            {
                                for (uint index = 0; index < PowerDelayProfileValues.dwCountOfValues; ++index)
                                {
                                    stringBuilder.Append("\r\n");
                                    stringBuilder.Append("PowerDelayProfileValues->psValuesInDBm100[" + index + "]: " + PowerDelayProfileValues.psValuesInDBm100[index]);
                                }
                            }
                        }

                        return stringBuilder.ToString();
                    }

                    /// <summary>
                    /// Keeps the number of samples apart from the array. Nothing here ties
                    /// dwCountOfValues to psValuesInDBm100.Length, so whoever fills one must fill
                    /// the other to match.
                    /// </summary>
                    public class SPowerDelayProfileValues
                    {
                        public uint dwCountOfValues;
                        /// <summary>
                        /// Printed as raw Int16 numbers with no scaling applied.
                        /// </summary>
                        public Int16[] psValuesInDBm100;

                        public SPowerDelayProfileValues()
                        {
                        }

                        /// <summary>
                        /// Prints the count line and then one indexed line per value, the same
                        /// layout as the values part of SPowerDelayProfile.ToString but without the
                        /// PowerDelayProfileValues-&gt; prefix.
                        /// </summary>
                        public override String ToString()
                        {
                            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

                            stringBuilder.Append("\r\n");
                            stringBuilder.Append("dwCountOfValues: " + dwCountOfValues);

                            // With the default count of 0 only the count line is produced, so a
                            // freshly built object prints without psValuesInDBm100 being set.
                            uint byCountOfValues = dwCountOfValues;
                            if (byCountOfValues > 0)
                            {
                                for (uint index = 0; index < dwCountOfValues; ++index)
                                {
                                    stringBuilder.Append("\r\n");
                                    stringBuilder.Append("psValuesInDBm100[" + index + "]: " + psValuesInDBm100[index]);
                                }
                            }

                            return stringBuilder.ToString();
                        }
                    }


                }
                /// <summary>
                /// One peak of a response. The same four fields, in the same order, appear in the
                /// peak lines of ChannelImpulseResponse, SMaxPeak and SReferenceSignal, so a field
                /// added here must also be added to each of those printers before it shows up
                /// there.
                /// </summary>
                public class SPeak
                {
                    public float fInbandPowerInDBm;
                    public float fPeakPowerInDBm;
                    public Int16 sDopplerInHz;
                    public float fDelayInSec;

                    public SPeak()
                    {
                    }

                    /// <summary>
                    /// Four lines in field order; a default SPeak prints each of them as 0.
                    /// </summary>
                    public override String ToString()
                    {
                        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

                        stringBuilder.Append("\r\n");
                        stringBuilder.Append("fInbandPowerInDBm: " + fInbandPowerInDBm);
                        stringBuilder.Append("\r\n");
                        stringBuilder.Append("fPeakPowerInDBm: " + fPeakPowerInDBm);
                        stringBuilder.Append("\r\n");
                        stringBuilder.Append("sDopplerInHz: " + sDopplerInHz);
                        stringBuilder.Append("\r\n");
                        stringBuilder.Append("fDelayInSec: " + fDelayInSec);

                        return stringBuilder.ToString();
                    }
                }

                /// <summary>
                /// Pairs the strongest peak's details with timing data. The constructor fills
                /// pMaxPeakInfo with a zeroed SPeak, so a new instance prints four peak lines of 0
                /// followed by the two timing lines.
                /// </summary>
                public class SMaxPeak
                {
                    public SPeak pMaxPeakInfo = null;
                    /// <summary>
                    /// A double, unlike the float fDelayInSec, so it keeps more digits when
                    /// printed.
                    /// </summary>
                    public double dFrameToaOffsetToPpsInSec;
                    public uint dwRadioFrameNumber;

                    public SMaxPeak()
                    {
                        pMaxPeakInfo = new SPeak();
                    }

                    /// <summary>
                    /// Prints peak info first and timing second, matching the order of the pMaxPeak
                    /// block in ChannelImpulseResponse.ToString.
                    /// </summary>
                    public override String ToString()
                    {
                        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

                        // Only the peak lines depend on this check; the timing lines after it
                        // print in every case.
                        if (pMaxPeakInfo != null)
                        {
                            stringBuilder.Append("\r\n");
                            stringBuilder.Append("pMaxPeakInfo->fInbandPowerInDBm: " + pMaxPeakInfo.fInbandPowerInDBm);
                            stringBuilder.Append("\r\n");
                            stringBuilder.Append("pMaxPeakInfo->fPeakPowerInDBm: " + pMaxPeakInfo.fPeakPowerInDBm);
                            stringBuilder.Append("\r\n");
                            stringBuilder.Append("pMaxPeakInfo->sDopplerInHz: " + pMaxPeakInfo.sDopplerInHz);
                            stringBuilder.Append("\r\n");
                            stringBuilder.Append("pMaxPeakInfo->fDelayInSec: " + pMaxPeakInfo.fDelayInSec);
                        }

                        stringBuilder.Append("\r\n");
                        stringBuilder.Append("dFrameToaOffsetToPpsInSec: " + dFrameToaOffsetToPpsInSec);
                        stringBuilder.Append("\r\n");
                        stringBuilder.Append("dwRadioFrameNumber: " + dwRadioFrameNumber);


                        return stringBuilder.ToString();
                    }
                }
            }
            /// <summary>
            /// Collects per-cell reference signal values, narrowband CINR and RSRP arrays, and a
            /// set of impulse response results. Most of its arrays are sized by separate count
            /// fields rather than by their own lengths.
            /// </summary>
            public class SReferenceSignal
            {
                public byte bAntennaMaskUsedForRSRP;
                public byte bDetectedTransmitAntennaPorts;
                /// <summary>
                /// This nullable field, like pwSpecialSubframe1Config and pwSpecialSubframe6Config,
                /// prints as an empty value when null, because string concatenation turns a null
                /// into an empty string. The result is a line such as "pbUpDownLinkConfig: ".
                /// </summary>
                public byte? pbUpDownLinkConfig;
                public byte bNumberOfSymbolsUsedForRSRQ;
                public Int16 sPBCHbasedRSRPinDBm100;
                public Int16 sPBCHbasedRSRQinDB100;
                /// <summary>
                /// ToString reads indices 0 to 3 from this array with no null or length check, so
                /// it must be set and hold at least four bytes before the object is printed.
                /// </summary>
                public byte[] bRsCinrMeasResultConfig;
                /// <summary>
                /// Sizes both pNarrowbandRsCinrValues and pNarrowbandRSRPinDBm100. ToString reads
                /// that many entries from each array, so both need at least this many items.
                /// </summary>
                public uint dwCountOfNarrowbandRsCinrValues;
                public S_LTE_RS_CINR_VALUE[] pNarrowbandRsCinrValues ;
                public Int16[] pNarrowbandRSRPinDBm100;
                public UInt16? pwSpecialSubframe1Config;
                public UInt16? pwSpecialSubframe6Config;
                /// <summary>
                /// Sizes pRefSignalCirResults in the same way. Every entry up to this count must be
                /// non-null, because ToString reads its timestamps before any null check.
                /// </summary>
                public uint dwCountOfRefSignalCirResults;
                public SMeasResult.SSignals.ChannelImpulseResponse[] pRefSignalCirResults;

                public SReferenceSignal()
                {
                }

                /// <summary>
                /// Prints the scalar fields first, then the four config bytes, the narrowband CINR
                /// entries, the narrowband RSRP entries and the two special subframe values. Last
                /// comes each impulse response result, expanded inline with the
                /// pRefSignalCirResults[i]-&gt; prefix.
                /// </summary>
                public override String ToString()
                {
                    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

                    stringBuilder.Append("\r\n");
                    stringBuilder.Append("bAntennaMaskUsedForRSRP: " + bAntennaMaskUsedForRSRP);
                    stringBuilder.Append("\r\n");
                    stringBuilder.Append("bDetectedTransmitAntennaPorts: " + bDetectedTransmitAntennaPorts);
                    stringBuilder.Append("\r\n");
                    stringBuilder.Append("pbUpDownLinkConfig: " + pbUpDownLinkConfig);
                    stringBuilder.Append("\r\n");
                    stringBuilder.Append("bNumberOfSymbolsUsedForRSRQ: " + bNumberOfSymbolsUsedForRSRQ);
                    stringBuilder.Append("\r\n");
                    stringBuilder.Append("sPBCHbasedRSRPinDBm100: " + sPBCHbasedRSRPinDBm100);
                    stringBuilder.Append("\r\n");
                    stringBuilder.Append("sPBCHbasedRSRQinDB100: " + sPBCHbasedRSRQinDB100);

                    // A fixed count of four, independent of the array's Length.
                    for (uint i = 0; i < 4; i++)
                    {
                        stringBuilder.Append("\r\n");
                        stringBuilder.Append("bRsCinrMeasResultConfig[" + i + "]: " + bRsCinrMeasResultConfig[i]);
                    }

                    stringBuilder.Append("\r\n");
                    stringBuilder.Append("dwCountOfNarrowbandRsCinrValues: " + dwCountOfNarrowbandRsCinrValues);
                    // Rounds the count up to whole groups of eight: 0 gives 0, 1 gives (1 + 7) >>
                    // 3 = 1, and 9 gives 16 >> 3 = 2. Only whether the result is above zero is
                    // used, so it works as a test that at least one value is present.
                    uint _byteCountNarrowbandRSRP = (dwCountOfNarrowbandRsCinrValues + 7) >> 3; //div 8
                    if (_byteCountNarrowbandRSRP > 0)
                    { 
                        for (uint i = 0; i < dwCountOfNarrowbandRsCinrValues; i++)
                        {
                            stringBuilder.Append("\r\n");
                            stringBuilder.Append("pNarrowbandRsCinrValues[" + i + "]->sLinAverageREpowerInDBm100: " + pNarrowbandRsCinrValues[i].sLinAverageREpowerInDBm100);
                            stringBuilder.Append("\r\n");
                            stringBuilder.Append("pNarrowbandRsCinrValues[" + i + "]->sRsCinrInDB100: " + pNarrowbandRsCinrValues[i].sRsCinrInDB100);
                            // The two confidence intervals are optional per entry. When one is
                            // null its two lines are left out, so entries of the same array can
                            // print different numbers of lines.
                            if (pNarrowbandRsCinrValues[i].ConfidenceInterval68PercentOfsRsCinrInDB100 != null)
                            {
                                stringBuilder.Append("\r\n");
                                stringBuilder.Append("pNarrowbandRsCinrValues["+i+"]->ConfidenceInterval68PercentOfsRsCinrInDB100->bDeviationToLowerRatioInDB10: " + pNarrowbandRsCinrValues[i].ConfidenceInterval68PercentOfsRsCinrInDB100.bDeviationToLowerRatioInDB10);
                                stringBuilder.Append("\r\n");
                                stringBuilder.Append("pNarrowbandRsCinrValues["+i+"]->ConfidenceInterval68PercentOfsRsCinrInDB100->bDeviationToHigherRatioInDB10: " + pNarrowbandRsCinrValues[i].ConfidenceInterval68PercentOfsRsCinrInDB100.bDeviationToHigherRatioInDB10);
                            }
                            if (pNarrowbandRsCinrValues[i].ConfidenceInterval95PercentOfsRsCinrInDB100 != null)
                            {
                                stringBuilder.Append("\r\n");
                                stringBuilder.Append("pNarrowbandRsCinrValues["+i+"]->ConfidenceInterval95PercentOfsRsCinrInDB100->bDeviationToLowerRatioInDB10: " + pNarrowbandRsCinrValues[i].ConfidenceInterval95PercentOfsRsCinrInDB100.bDeviationToLowerRatioInDB10);
                                stringBuilder.Append("\r\n");
                                stringBuilder.Append("pNarrowbandRsCinrValues["+i+"]->ConfidenceInterval95PercentOfsRsCinrInDB100->bDeviationToHigherRatioInDB10: " + pNarrowbandRsCinrValues[i].ConfidenceInterval95PercentOfsRsCinrInDB100.bDeviationToHigherRatioInDB10);
                            }
                        }
                    }

                    // Reuses the CINR count as the length of the RSRP array. With a count of 2,
                    // the lines pNarrowbandRSRPinDBm100[0] and [1] come after all CINR lines, not
                    // interleaved with them.
                    uint byCount = dwCountOfNarrowbandRsCinrValues;
                    if (byCount > 0)
                    {
                        for (uint index = 0; index < dwCountOfNarrowbandRsCinrValues; ++index)
                        {
                            stringBuilder.Append("\r\n");
                            stringBuilder.Append("pNarrowbandRSRPinDBm100[" + index + "]: " + pNarrowbandRSRPinDBm100[index]);
                        }
                    }

                    stringBuilder.Append("\r\n");
                    // Both special subframe values print even when null, as an empty value after
                    // the label.
                    stringBuilder.Append("pwSpecialSubframe1Config: " + pwSpecialSubframe1Config);
                    stringBuilder.Append("\r\n");
                    stringBuilder.Append("pwSpecialSubframe6Config: " + pwSpecialSubframe6Config);
                    
                    stringBuilder.Append("\r\n");
                    stringBuilder.Append("dwCountOfRefSignalCirResults: " + dwCountOfRefSignalCirResults);
                    // Same rounding as for the narrowband count. A count of 3 gives (3 + 7) >> 3 =
                    // 1, so the loop runs and prints all three results.
                    uint _byteCountRefSignalCirResults = (dwCountOfRefSignalCirResults + 7) >> 3; //div 8
                    if (_byteCountRefSignalCirResults > 0)
                    { 
                        for (uint i = 0; i < dwCountOfRefSignalCirResults; i++)
                        {
                            stringBuilder.Append("\r\n");
                            // Each result's timestamps print unconditionally. The optional parts
                            // below follow the same null rules as ChannelImpulseResponse.ToString.
                            stringBuilder.Append("pRefSignalCirResults[" + i + "]->dwPcTimeStampInMs: " + pRefSignalCirResults[i].dwPcTimeStampInMs);
                            stringBuilder.Append("\r\n");
                            stringBuilder.Append("pRefSignalCirResults[" + i + "]->u64DeviceTimeInNs: " + pRefSignalCirResults[i].u64DeviceTimeInNs);

                            // From here on the block repeats ChannelImpulseResponse.ToString with
                            // a longer label prefix, so a change to that method's output needs the
                            // same change here to keep both texts alike.
                            if (pRefSignalCirResults[i].pPowerDelayProfile != null)
                            {
                                stringBuilder.Append("\r\n");
                                stringBuilder.Append("pRefSignalCirResults[" + i + "]->pPowerDelayProfile->fInbandPowerInDBm: " + pRefSignalCirResults[i].pPowerDelayProfile.fInbandPowerInDBm);
                                stringBuilder.Append("\r\n");
                                stringBuilder.Append("pRefSignalCirResults[" + i + "]->pPowerDelayProfile->fAggregatePowerInDBm: " + pRefSignalCirResults[i].pPowerDelayProfile.fAggregatePowerInDBm);
                                stringBuilder.Append("\r\n");
                                stringBuilder.Append("pRefSignalCirResults[" + i + "]->pPowerDelayProfile->fNoiseFloorInDBm: " + pRefSignalCirResults[i].pPowerDelayProfile.fNoiseFloorInDBm);
                                stringBuilder.Append("\r\n");
                                stringBuilder.Append("pRefSignalCirResults[" + i + "]->pPowerDelayProfile->fSamplingTimeInSec: " + pRefSignalCirResults[i].pPowerDelayProfile.fSamplingTimeInSec);
                                if (pRefSignalCirResults[i].pPowerDelayProfile.PowerDelayProfileValues != null)
                                {
                                    stringBuilder.Append("\r\n");
                                    stringBuilder.Append("pRefSignalCirResults[" + i + "]->pPowerDelayProfile->PowerDelayProfileValues->dwCountOfValues: " + pRefSignalCirResults[i].pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues);

                                    // Holds the value count itself. Any value above zero means
                                    // psValuesInDBm100 is read up to that count minus one.
                                    uint _byteCount = pRefSignalCirResults[i].pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues;
                                    if (_byteCount > 0)
                                    {
                                        for (uint index = 0; index < pRefSignalCirResults[i].pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues; ++index)
                                        {
                                            stringBuilder.Append("\r\n");
                                            stringBuilder.Append("pRefSignalCirResults[" + i + "]->pPowerDelayProfile->PowerDelayProfileValues->psValuesInDBm100[" + index + "]: " + pRefSignalCirResults[i].pPowerDelayProfile.PowerDelayProfileValues.psValuesInDBm100[index]);
                                        }
                                    }
                                }
                            }

                            // Cached only for the null test; the loop reads the list again through
                            // pRefSignalCirResults[i] on every pass.
                            System.Collections.Generic.List<SMeasResult.SSignals.ChannelImpulseResponse.SPeak> _ListOfPeaks = pRefSignalCirResults[i].ListOfPeaks;
                            if (_ListOfPeaks != null)
                            {
                                for (int index = 0; index < pRefSignalCirResults[i].ListOfPeaks.Count; ++index)
                                {
                                    stringBuilder.Append("\r\n");
                                    stringBuilder.Append("pRefSignalCirResults[" + i + "]->ListOfPeaks[" + index + "]->fInbandPowerInDBm: " + pRefSignalCirResults[i].ListOfPeaks[index].fInbandPowerInDBm);
                                    stringBuilder.Append("\r\n");
                                    stringBuilder.Append("pRefSignalCirResults[" + i + "]->ListOfPeaks[" + index + "]->fPeakPowerInDBm: " + pRefSignalCirResults[i].ListOfPeaks[index].fPeakPowerInDBm);
                                    stringBuilder.Append("\r\n");
                                    stringBuilder.Append("pRefSignalCirResults[" + i + "]->ListOfPeaks[" + index + "]->sDopplerInHz: " + pRefSignalCirResults[i].ListOfPeaks[index].sDopplerInHz);
                                    stringBuilder.Append("\r\n");
                                    stringBuilder.Append("pRefSignalCirResults[" + i + "]->ListOfPeaks[" + index + "]->fDelayInSec: " + pRefSignalCirResults[i].ListOfPeaks[index].fDelayInSec);
                                }
                            }

                            // As in ChannelImpulseResponse, the two timing lines print whenever
                            // the max peak exists, with or without its peak info.
                            SMeasResult.SSignals.ChannelImpulseResponse.SMaxPeak _pMaxPeak = pRefSignalCirResults[i].pMaxPeak;
                            if (_pMaxPeak != null)
                            {
                                if (_pMaxPeak.pMaxPeakInfo != null)
                                {
                                    stringBuilder.Append("\r\n");
                                    stringBuilder.Append("pRefSignalCirResults[" + i + "]->pMaxPeak->pMaxPeakInfo->fInbandPowerInDBm: " + pRefSignalCirResults[i].pMaxPeak.pMaxPeakInfo.fInbandPowerInDBm);
                                    stringBuilder.Append("\r\n");
                                    stringBuilder.Append("pRefSignalCirResults[" + i + "]->pMaxPeak->pMaxPeakInfo->fPeakPowerInDBm: " + pRefSignalCirResults[i].pMaxPeak.pMaxPeakInfo.fPeakPowerInDBm);
                                    stringBuilder.Append("\r\n");
                                    stringBuilder.Append("pRefSignalCirResults[" + i + "]->pMaxPeak->pMaxPeakInfo->sDopplerInHz: " + pRefSignalCirResults[i].pMaxPeak.pMaxPeakInfo.sDopplerInHz);
                                    stringBuilder.Append("\r\n");
                                    stringBuilder.Append("pRefSignalCirResults[" + i + "]->pMaxPeak->pMaxPeakInfo->fDelayInSec: " + pRefSignalCirResults[i].pMaxPeak.pMaxPeakInfo.fDelayInSec);
                                }

                                stringBuilder.Append("\r\n");
                                stringBuilder.Append("pRefSignalCirResults[" + i + "]->pMaxPeak->dFrameToaOffsetToPpsInSec: " + pRefSignalCirResults[i].pMaxPeak.dFrameToaOffsetToPpsInSec);
                                stringBuilder.Append("\r\n");
                                stringBuilder.Append("pRefSignalCirResults[" + i + "]->pMaxPeak->dwRadioFrameNumber: " + pRefSignalCirResults[i].pMaxPeak.dwRadioFrameNumber);
                            }
                        }
                    }

                    return stringBuilder.ToString();
                }
            }
            /// <summary>
            /// Holds one power reading with a required power and CINR and ten optional values.
            /// ToString prints all twelve fields in declaration order.
            /// </summary>
            public class SPowerValue
            {
                /// <summary>
                /// A null time prints as an empty value, as in "pdwTimeFromStartOfBlockInNs: ", so
                /// an absent reading and a zero reading stay distinguishable in the text.
                /// </summary>
                public uint? pdwTimeFromStartOfBlockInNs;
                public float fPowerInDBm;
                public float fCinrInDB;
                public float? pfCinrPSyncInDB;
                public float? pfCinrSSyncInDB;
                public float? pfAmpBasedCinrPSyncInDB;
                public float? pfAmpBasedCinrSSyncInDB;
                public float? pfSSyncRssiInDBm;
                public float? pfSSyncQualityInDB;
                public float? pfPSyncPowerInDBm;
                public float? pfPSyncRssiInDBm;
                public float? pfPSyncQualityInDB;

                public SPowerValue()
                {

                }

                /// <summary>
                /// Unlike the other printers here, nothing is skipped. Every field gets a line
                /// whether it has a value or not, so the output always has twelve lines.
                /// </summary>
                public override String ToString()
                {
                    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

                    stringBuilder.Append("\r\n");
                    stringBuilder.Append("pdwTimeFromStartOfBlockInNs: " + pdwTimeFromStartOfBlockInNs);
                    stringBuilder.Append("\r\n");
                    stringBuilder.Append("fPowerInDBm: " + fPowerInDBm);
                    stringBuilder.Append("\r\n");
                    stringBuilder.Append("fCinrInDB: " + fCinrInDB);
                    stringBuilder.Append("\r\n");
                    stringBuilder.Append("pfCinrPSyncInDB: " + pfCinrPSyncInDB);
                    stringBuilder.Append("\r\n");
                    stringBuilder.Append("pfCinrSSyncInDB: " + pfCinrSSyncInDB);
                    stringBuilder.Append("\r\n");
                    stringBuilder.Append("pfAmpBasedCinrPSyncInDB: " + pfAmpBasedCinrPSyncInDB);
                    stringBuilder.Append("\r\n");
                    stringBuilder.Append("pfAmpBasedCinrSSyncInDB: " + pfAmpBasedCinrSSyncInDB);
                    stringBuilder.Append("\r\n");
                    stringBuilder.Append("pfSSyncRssiInDBm: " + pfSSyncRssiInDBm);
                    stringBuilder.Append("\r\n");
                    stringBuilder.Append("pfSSyncQualityInDB: " + pfSSyncQualityInDB);
                    stringBuilder.Append("\r\n");
                    stringBuilder.Append("pfPSyncPowerInDBm: " + pfPSyncPowerInDBm);
                    stringBuilder.Append("\r\n");
                    stringBuilder.Append("pfPSyncRssiInDBm: " + pfPSyncRssiInDBm);
                    stringBuilder.Append("\r\n");
                    stringBuilder.Append("pfPSyncQualityInDB: " + pfPSyncQualityInDB);

                    return stringBuilder.ToString();
                }
            }
            public partial class STddInterference
            {
                /// <summary>
                /// Plain fields, left at their default zero values by the empty constructor below
                /// until the caller sets them.
                /// </summary>
                public uint dwScannerBtsIdent;
                public uint dwChannelIndex;
                /// <summary>
                /// A byte, so it can carry up to eight separate flag bits.
                /// </summary>
                public byte bInterferenceReasonMask;
                public float fKPIinPct;

                public STddInterference()
                { }
            }
        }
    }
}
