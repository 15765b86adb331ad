/*
 * Builds a readable multi-line text dump of one SSignals measurement result and defines the
 * ChannelImpulseResponse type that it prints. The dump starts with the scalar header fields. It
 * then prints the optional reference-signal block, with its narrowband CINR and RSRP arrays and
 * per-result impulse responses, followed by the standalone impulse response, the power-value list
 * and the TDD interferer list. Each nested object or list is checked for null first, so a missing
 * section is left out of the output instead of throwing. Arrays are walked up to their companion
 * dwCountOf... fields, while List<T> collections are walked up to their Count.
 */
using System.Collections.Generic;
using System.Text;

namespace VelreFen.ViCom.Net.LTE
{
    /// <summary>contains the measurement results of a single cell which has been detected by the LTE scanner</summary>

    public partial class SMeasResult
    {
        public partial class SSignals
        {
            /// <summary>
            /// Every field line is preceded by "\r\n", so the text starts with a line break and has
            /// none at the end. Labels name nested members with "-&gt;" and array positions with
            /// "[n]". For example, "sRefSignal-&gt;pNarrowbandRsCinrValues[2]-&gt;sRsCinrInDB100:
            /// 150" is the third narrowband entry.
            /// </summary>
            public override string ToString()
            {
                // One StringBuilder collects every section in a fixed order (header, sRefSignal,
                // ImpulseResponse, ListOfPowerValues, ListOfTddInterferer), so concatenation is
                // not repeated for each line.
                StringBuilder sb = new StringBuilder();
                //header data
                sb.Append("\r\n");
                sb.Append("wPhysicalCellId: " + wPhysicalCellId);
                sb.Append("\r\n");
                sb.Append("dwScannerBtsIdent: " + dwScannerBtsIdent);
                sb.Append("\r\n");
                sb.Append("bNumberOfSymbolsPerSlot: " + bNumberOfSymbolsPerSlot);
                sb.Append("\r\n");
                // The raw field is cast to the FrameStructureType.Type enum so the member name is
                // printed. A value with no matching enum member still prints, but as its number.
                sb.Append("enFrameStructureType: " + (FrameStructureType.Type)enFrameStructureType);
                sb.Append("\r\n");
                sb.Append("pfSSyncToPSyncRatioInDB: " + pfSSyncToPSyncRatioInDB);
                sb.Append("\r\n");
                sb.Append("bExceededDriftLimit: " + bExceededDriftLimit);
                sb.Append("\r\n");
                sb.Append("fAverageTimeDriftInPpm: " + fAverageTimeDriftInPpm);
                sb.Append("\r\n");
                sb.Append("fStdDevTimeDriftInPpm: " + fStdDevTimeDriftInPpm);
                // When sRefSignal is null, the whole reference-signal block is skipped, including
                // its narrowband values and every per-result impulse response.
                if (null != sRefSignal)
                {
                    sb.Append("\r\n");
                    sb.Append("sRefSignal->bAntennaMaskUsedForRSRP: " + sRefSignal.bAntennaMaskUsedForRSRP);
                    sb.Append("\r\n");
                    sb.Append("sRefSignal->bDetectedTransmitAntennaPorts: " + sRefSignal.bDetectedTransmitAntennaPorts);
                    sb.Append("\r\n");
                    sb.Append("sRefSignal->pbUpDownLinkConfig: " + sRefSignal.pbUpDownLinkConfig);
                    sb.Append("\r\n");
                    sb.Append("sRefSignal->bNumberOfSymbolsUsedForRSRQ: " + sRefSignal.bNumberOfSymbolsUsedForRSRQ);
                    sb.Append("\r\n");
                    sb.Append("sRefSignal->sPBCHbasedRSRPinDBm100: " + sRefSignal.sPBCHbasedRSRPinDBm100);
                    sb.Append("\r\n");
                    sb.Append("sRefSignal->sPBCHbasedRSRQinDB100: " + sRefSignal.sPBCHbasedRSRQinDB100);
                    // The bound is a fixed 1*4 = 4, so indices 0 to 3 are printed whatever the
                    // array holds. bRsCinrMeasResultConfig must have at least four elements, or
                    // indexing throws IndexOutOfRangeException.
                    for (uint i = 0; i < 1*4; i++)
                    {
                        sb.Append("\r\n");
                        sb.Append("sRefSignal->bRsCinrMeasResultConfig[" + i + "]: " + sRefSignal.bRsCinrMeasResultConfig[i]);
                    }

                    sb.Append("\r\n");
                    // The count is printed before the entries it governs, so a reader can match
                    // the indexed lines that follow against it.
                    sb.Append("sRefSignal->dwCountOfNarrowbandRsCinrValues: " + sRefSignal.dwCountOfNarrowbandRsCinrValues);
                    // The loop is bounded by dwCountOfNarrowbandRsCinrValues, not by the array's
                    // Length, so the count must not exceed the array size. With a count of 3,
                    // entries 0, 1 and 2 are printed. Each element is dereferenced without a null
                    // check, so every entry up to the count must be present.
                    for (uint i = 0; i < sRefSignal.dwCountOfNarrowbandRsCinrValues; i++)
                    {
                        sb.Append("\r\n");
                        sb.Append("sRefSignal->pNarrowbandRsCinrValues[" + i + "]->sLinAverageREpowerInDBm100: " + sRefSignal.pNarrowbandRsCinrValues[i].sLinAverageREpowerInDBm100);
                        sb.Append("\r\n");
                        sb.Append("sRefSignal->pNarrowbandRsCinrValues[" + i + "]->sRsCinrInDB100: " + sRefSignal.pNarrowbandRsCinrValues[i].sRsCinrInDB100);
                        // The 68 percent confidence interval is optional for each entry. Its lower
                        // and higher deviation lines appear only when the object exists, so
                        // entries can have different numbers of lines.
                        if (null != sRefSignal.pNarrowbandRsCinrValues[i].ConfidenceInterval68PercentOfsRsCinrInDB100)
                        {
                            sb.Append("\r\n");
                            sb.Append("sRefSignal->pNarrowbandRsCinrValues[" + i + "]->ConfidenceInterval68PercentOfsRsCinrInDB100->bDeviationToLowerRatioInDB10: " + sRefSignal.pNarrowbandRsCinrValues[i].ConfidenceInterval68PercentOfsRsCinrInDB100.bDeviationToLowerRatioInDB10);
                            sb.Append("\r\n");
                            sb.Append("sRefSignal->pNarrowbandRsCinrValues[" + i + "]->ConfidenceInterval68PercentOfsRsCinrInDB100->bDeviationToHigherRatioInDB10: " + sRefSignal.pNarrowbandRsCinrValues[i].ConfidenceInterval68PercentOfsRsCinrInDB100.bDeviationToHigherRatioInDB10);
                        }

                        // The 95 percent interval is checked independently of the 68 percent one,
                        // so an entry can show either one, both or neither.
                        if (null != sRefSignal.pNarrowbandRsCinrValues[i].ConfidenceInterval95PercentOfsRsCinrInDB100)
                        {
                            sb.Append("\r\n");
                            sb.Append("sRefSignal->pNarrowbandRsCinrValues[" + i + "]->ConfidenceInterval95PercentOfsRsCinrInDB100->bDeviationToLowerRatioInDB10: " + sRefSignal.pNarrowbandRsCinrValues[i].ConfidenceInterval95PercentOfsRsCinrInDB100.bDeviationToLowerRatioInDB10);
                            sb.Append("\r\n");
                            sb.Append("sRefSignal->pNarrowbandRsCinrValues[" + i + "]->ConfidenceInterval95PercentOfsRsCinrInDB100->bDeviationToHigherRatioInDB10: " + sRefSignal.pNarrowbandRsCinrValues[i].ConfidenceInterval95PercentOfsRsCinrInDB100.bDeviationToHigherRatioInDB10);
                        }
                    }

                    // This loop reuses the CINR count to bound pNarrowbandRSRPinDBm100, so the
                    // RSRP array must hold at least that many values. The RSRP lines come as one
                    // run after all CINR lines, not interleaved with them.
                    for (uint i = 0; i < sRefSignal.dwCountOfNarrowbandRsCinrValues; i++)
                    {
                        sb.Append("\r\n");
                        sb.Append("sRefSignal->pNarrowbandRSRPinDBm100[" + i + "]: " + sRefSignal.pNarrowbandRSRPinDBm100[i]);
                    }

                    sb.Append("\r\n");
                    // The two special-subframe configuration fields are printed as they are, with
                    // no conversion.
                    sb.Append("sRefSignal->pwSpecialSubframe1Config: " + sRefSignal.pwSpecialSubframe1Config);
                    sb.Append("\r\n");
                    sb.Append("sRefSignal->pwSpecialSubframe6Config: " + sRefSignal.pwSpecialSubframe6Config);
                    sb.Append("\r\n");
                    // dwCountOfRefSignalCirResults sets how many entries of pRefSignalCirResults
                    // the loop below reads. A count of 0 prints only this line.
                    sb.Append("sRefSignal->dwCountOfRefSignalCirResults: " + sRefSignal.dwCountOfRefSignalCirResults);
                    // Each impulse-response result is dereferenced without a null check, so all
                    // entries below the count must be non-null. Within one entry, the output order
                    // is timestamps, power delay profile, peak list, then max peak.
                    for (uint i = 0; i < sRefSignal.dwCountOfRefSignalCirResults; i++)
                    {
                        sb.Append("\r\n");
                        sb.Append("sRefSignal->pRefSignalCirResults[" + i + "]->dwPcTimeStampInMs: " + sRefSignal.pRefSignalCirResults[i].dwPcTimeStampInMs);
                        sb.Append("\r\n");
                        sb.Append("sRefSignal->pRefSignalCirResults[" + i + "]->u64DeviceTimeInNs: " + sRefSignal.pRefSignalCirResults[i].u64DeviceTimeInNs);
                        // When the power delay profile is missing, its four scalar lines and its
                        // value array are all left out together.
                        if (null != sRefSignal.pRefSignalCirResults[i].pPowerDelayProfile)
                        {
                            sb.Append("\r\n");
                            sb.Append("sRefSignal->pRefSignalCirResults[" + i + "]->pPowerDelayProfile->fInbandPowerInDBm: " + sRefSignal.pRefSignalCirResults[i].pPowerDelayProfile.fInbandPowerInDBm);
                            sb.Append("\r\n");
                            sb.Append("sRefSignal->pRefSignalCirResults[" + i + "]->pPowerDelayProfile->fAggregatePowerInDBm: " + sRefSignal.pRefSignalCirResults[i].pPowerDelayProfile.fAggregatePowerInDBm);
                            sb.Append("\r\n");
                            sb.Append("sRefSignal->pRefSignalCirResults[" + i + "]->pPowerDelayProfile->fNoiseFloorInDBm: " + sRefSignal.pRefSignalCirResults[i].pPowerDelayProfile.fNoiseFloorInDBm);
                            sb.Append("\r\n");
                            sb.Append("sRefSignal->pRefSignalCirResults[" + i + "]->pPowerDelayProfile->fSamplingTimeInSec: " + sRefSignal.pRefSignalCirResults[i].pPowerDelayProfile.fSamplingTimeInSec);
                            // The values object is optional inside the profile. When present, its
                            // dwCountOfValues sets how many psValuesInDBm100 entries are read, so
                            // the array must be at least that long.
                            if (null != sRefSignal.pRefSignalCirResults[i].pPowerDelayProfile.PowerDelayProfileValues)
                            {
                                sb.Append("\r\n");
                                sb.Append("sRefSignal->pRefSignalCirResults[" + i + "]->pPowerDelayProfile->PowerDelayProfileValues->dwCountOfValues: " + sRefSignal.pRefSignalCirResults[i].pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues);
                                for (uint j = 0; j < sRefSignal.pRefSignalCirResults[i].pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues; j++)
                                {
                                    sb.Append("\r\n");
                                    sb.Append("sRefSignal->pRefSignalCirResults[" + i + "]->pPowerDelayProfile->PowerDelayProfileValues->psValuesInDBm100[" + j + "]: " + sRefSignal.pRefSignalCirResults[i].pPowerDelayProfile.PowerDelayProfileValues.psValuesInDBm100[j]);
                                }
                            }
                        }
                        // A null peak list and an empty one give the same output (no peak lines),
                        // so the text alone cannot tell them apart.
                        if (null != sRefSignal.pRefSignalCirResults[i].ListOfPeaks)
                        {
                            // Peaks are a List, so the bound is Count and the index is an int,
                            // unlike the uint counters used for the count-bounded arrays.
                            for (int j = 0; j < sRefSignal.pRefSignalCirResults[i].ListOfPeaks.Count; j++)
                            {
                                sb.Append("\r\n");
                                sb.Append("sRefSignal->pRefSignalCirResults[" + i + "]->ListOfPeaks[" + j + "]->fInbandPowerInDBm: " + sRefSignal.pRefSignalCirResults[i].ListOfPeaks[j].fInbandPowerInDBm);
                                sb.Append("\r\n");
                                sb.Append("sRefSignal->pRefSignalCirResults[" + i + "]->ListOfPeaks[" + j + "]->fPeakPowerInDBm: " + sRefSignal.pRefSignalCirResults[i].ListOfPeaks[j].fPeakPowerInDBm);
                                sb.Append("\r\n");
                                sb.Append("sRefSignal->pRefSignalCirResults[" + i + "]->ListOfPeaks[" + j + "]->sDopplerInHz: " + sRefSignal.pRefSignalCirResults[i].ListOfPeaks[j].sDopplerInHz);
                                sb.Append("\r\n");
                                sb.Append("sRefSignal->pRefSignalCirResults[" + i + "]->ListOfPeaks[" + j + "]->fDelayInSec: " + sRefSignal.pRefSignalCirResults[i].ListOfPeaks[j].fDelayInSec);
                            }
                        }

                        // The max-peak section has two levels of optional data. The peak details
                        // depend on pMaxPeakInfo, but the frame time-of-arrival offset and radio
                        // frame number are printed whenever pMaxPeak itself exists.
                        if (null != sRefSignal.pRefSignalCirResults[i].pMaxPeak)
                        {
                            if (null != sRefSignal.pRefSignalCirResults[i].pMaxPeak.pMaxPeakInfo)
                            {
                                sb.Append("\r\n");
                                sb.Append("sRefSignal->pRefSignalCirResults[" + i + "]->pMaxPeak->pMaxPeakInfo->fInbandPowerInDBm: " + sRefSignal.pRefSignalCirResults[i].pMaxPeak.pMaxPeakInfo.fInbandPowerInDBm);
                                sb.Append("\r\n");
                                sb.Append("sRefSignal->pRefSignalCirResults[" + i + "]->pMaxPeak->pMaxPeakInfo->fPeakPowerInDBm: " + sRefSignal.pRefSignalCirResults[i].pMaxPeak.pMaxPeakInfo.fPeakPowerInDBm);
                                sb.Append("\r\n");
                                sb.Append("sRefSignal->pRefSignalCirResults[" + i + "]->pMaxPeak->pMaxPeakInfo->sDopplerInHz: " + sRefSignal.pRefSignalCirResults[i].pMaxPeak.pMaxPeakInfo.sDopplerInHz);
                                sb.Append("\r\n");
                                sb.Append("sRefSignal->pRefSignalCirResults[" + i + "]->pMaxPeak->pMaxPeakInfo->fDelayInSec: " + sRefSignal.pRefSignalCirResults[i].pMaxPeak.pMaxPeakInfo.fDelayInSec);
                            }
                            sb.Append("\r\n");
                            sb.Append("sRefSignal->pRefSignalCirResults[" + i + "]->pMaxPeak->dFrameToaOffsetToPpsInSec: " + sRefSignal.pRefSignalCirResults[i].pMaxPeak.dFrameToaOffsetToPpsInSec);
                            sb.Append("\r\n");
                            sb.Append("sRefSignal->pRefSignalCirResults[" + i + "]->pMaxPeak->dwRadioFrameNumber: " + sRefSignal.pRefSignalCirResults[i].pMaxPeak.dwRadioFrameNumber);
                        }
                    }
                }

                // The standalone impulse response is labelled "pCir->" rather than with its field
                // name. Its layout matches the per-result impulse response printing above, so a
                // change to either block usually needs the same change in the other to keep the
                // output consistent.
                if (null != ImpulseResponse)
                {
                    sb.Append("\r\n");
                    sb.Append("pCir->dwPcTimeStampInMs: " + ImpulseResponse.dwPcTimeStampInMs);
                    sb.Append("\r\n");
                    sb.Append("pCir->u64DeviceTimeInNs: " + ImpulseResponse.u64DeviceTimeInNs);
                    // As in the per-result version, the profile's scalars and its value array
                    // appear only when pPowerDelayProfile is non-null.
                    if (null != ImpulseResponse.pPowerDelayProfile)
                    {
                        sb.Append("\r\n");
                        sb.Append("pCir->pPowerDelayProfile->fInbandPowerInDBm: " + ImpulseResponse.pPowerDelayProfile.fInbandPowerInDBm);
                        sb.Append("\r\n");
                        sb.Append("pCir->pPowerDelayProfile->fAggregatePowerInDBm: " + ImpulseResponse.pPowerDelayProfile.fAggregatePowerInDBm);
                        sb.Append("\r\n");
                        sb.Append("pCir->pPowerDelayProfile->fNoiseFloorInDBm: " + ImpulseResponse.pPowerDelayProfile.fNoiseFloorInDBm);
                        sb.Append("\r\n");
                        sb.Append("pCir->pPowerDelayProfile->fSamplingTimeInSec: " + ImpulseResponse.pPowerDelayProfile.fSamplingTimeInSec);
                        if (null != ImpulseResponse.pPowerDelayProfile.PowerDelayProfileValues)
                        {
                            sb.Append("\r\n");
                            sb.Append("pCir->pPowerDelayProfile->PowerDelayProfileValues->dwCountOfValues: " + ImpulseResponse.pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues);
                            // The loop is bounded by dwCountOfValues, not by the array length, so
                            // psValuesInDBm100 must hold at least that many entries.
                            for (uint j = 0; j < ImpulseResponse.pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues; j++)
                            {
                                sb.Append("\r\n");
                                sb.Append("pCir->pPowerDelayProfile->PowerDelayProfileValues->psValuesInDBm100[" + j + "]: " + ImpulseResponse.pPowerDelayProfile.PowerDelayProfileValues.psValuesInDBm100[j]);
                            }
                        }
                    }
                    // Each peak adds four lines. A null or empty list adds none.
                    if (null != ImpulseResponse.ListOfPeaks)
                    {
                        for (int j = 0; j < ImpulseResponse.ListOfPeaks.Count; j++)
                        {
                            sb.Append("\r\n");
                            sb.Append("pCir->ListOfPeaks[" + j + "]->fInbandPowerInDBm: " + ImpulseResponse.ListOfPeaks[j].fInbandPowerInDBm);
                            sb.Append("\r\n");
                            sb.Append("pCir->ListOfPeaks[" + j + "]->fPeakPowerInDBm: " + ImpulseResponse.ListOfPeaks[j].fPeakPowerInDBm);
                            sb.Append("\r\n");
                            sb.Append("pCir->ListOfPeaks[" + j + "]->sDopplerInHz: " + ImpulseResponse.ListOfPeaks[j].sDopplerInHz);
                            sb.Append("\r\n");
                            sb.Append("pCir->ListOfPeaks[" + j + "]->fDelayInSec: " + ImpulseResponse.ListOfPeaks[j].fDelayInSec);
                        }
                    }

                    // When pMaxPeakInfo is null, only the two frame-timing lines below are printed
                    // for the max peak.
                    if (null != ImpulseResponse.pMaxPeak)
                    {
                        if (null != ImpulseResponse.pMaxPeak.pMaxPeakInfo)
                        {
                            sb.Append("\r\n");
                            sb.Append("pCir->pMaxPeak->pMaxPeakInfo->fInbandPowerInDBm: " + ImpulseResponse.pMaxPeak.pMaxPeakInfo.fInbandPowerInDBm);
                            sb.Append("\r\n");
                            sb.Append("pCir->pMaxPeak->pMaxPeakInfo->fPeakPowerInDBm: " + ImpulseResponse.pMaxPeak.pMaxPeakInfo.fPeakPowerInDBm);
                            sb.Append("\r\n");
                            sb.Append("pCir->pMaxPeak->pMaxPeakInfo->sDopplerInHz: " + ImpulseResponse.pMaxPeak.pMaxPeakInfo.sDopplerInHz);
                            sb.Append("\r\n");
                            sb.Append("pCir->pMaxPeak->pMaxPeakInfo->fDelayInSec: " + ImpulseResponse.pMaxPeak.pMaxPeakInfo.fDelayInSec);
                        }
                        sb.Append("\r\n");
                        sb.Append("pCir->pMaxPeak->dFrameToaOffsetToPpsInSec: " + ImpulseResponse.pMaxPeak.dFrameToaOffsetToPpsInSec);
                        sb.Append("\r\n");
                        sb.Append("pCir->pMaxPeak->dwRadioFrameNumber: " + ImpulseResponse.pMaxPeak.dwRadioFrameNumber);

                    }
                }

                // Each power-value entry adds twelve lines, one per field. Elements are not
                // checked for null, so every list entry must be non-null.
                if (null != ListOfPowerValues)
                {
                    for (int i = 0; i < ListOfPowerValues.Count; i++)
                    {
                        sb.Append("\r\n");
                        sb.Append("ListOfPowerValues[" + i + "]->pdwTimeFromStartOfBlockInNs: " + ListOfPowerValues[i].pdwTimeFromStartOfBlockInNs);
                        sb.Append("\r\n");
                        sb.Append("ListOfPowerValues[" + i + "]->fPowerInDBm: " + ListOfPowerValues[i].fPowerInDBm);
                        sb.Append("\r\n");
                        sb.Append("ListOfPowerValues[" + i + "]->fCinrInDB: " + ListOfPowerValues[i].fCinrInDB);
                        sb.Append("\r\n");
                        sb.Append("ListOfPowerValues[" + i + "]->pfCinrPSyncInDB: " + ListOfPowerValues[i].pfCinrPSyncInDB);
                        sb.Append("\r\n");
                        sb.Append("ListOfPowerValues[" + i + "]->pfCinrSSyncInDB: " + ListOfPowerValues[i].pfCinrSSyncInDB);
                        sb.Append("\r\n");
                        sb.Append("ListOfPowerValues[" + i + "]->pfAmpBasedCinrPSyncInDB: " + ListOfPowerValues[i].pfAmpBasedCinrPSyncInDB);
                        sb.Append("\r\n");
                        sb.Append("ListOfPowerValues[" + i + "]->pfAmpBasedCinrSSyncInDB: " + ListOfPowerValues[i].pfAmpBasedCinrSSyncInDB);
                        sb.Append("\r\n");
                        sb.Append("ListOfPowerValues[" + i + "]->pfSSyncRssiInDBm: " + ListOfPowerValues[i].pfSSyncRssiInDBm);
                        sb.Append("\r\n");
                        sb.Append("ListOfPowerValues[" + i + "]->pfSSyncQualityInDB: " + ListOfPowerValues[i].pfSSyncQualityInDB);
                        sb.Append("\r\n");
                        sb.Append("ListOfPowerValues[" + i + "]->pfPSyncPowerInDBm: " + ListOfPowerValues[i].pfPSyncPowerInDBm);
                        sb.Append("\r\n");
                        sb.Append("ListOfPowerValues[" + i + "]->pfPSyncRssiInDBm: " + ListOfPowerValues[i].pfPSyncRssiInDBm);
                        sb.Append("\r\n");
                        sb.Append("ListOfPowerValues[" + i + "]->pfPSyncQualityInDB: " + ListOfPowerValues[i].pfPSyncQualityInDB);
                    }
                }

                // Each interferer entry adds four lines. A null or empty list leaves this section
                // out entirely.
                if (null != ListOfTddInterferer)
                {
                    for (int i = 0; i < ListOfTddInterferer.Count; i++)
                    {
                        sb.Append("\r\n");
                        sb.Append("ListOfTddInterferer[" + i + "]->dwScannerBtsIdent: " + ListOfTddInterferer[i].dwScannerBtsIdent);
                        sb.Append("\r\n");
                        sb.Append("ListOfTddInterferer[" + i + "]->dwChannelIndex: " + ListOfTddInterferer[i].dwChannelIndex);
                        sb.Append("\r\n");
                        sb.Append("ListOfTddInterferer[" + i + "]->bInterferenceReasonMask: " + ListOfTddInterferer[i].bInterferenceReasonMask);
                        sb.Append("\r\n");
                        sb.Append("ListOfTddInterferer[" + i + "]->fKPIinPct: " + ListOfTddInterferer[i].fKPIinPct);
                    }
                }

                // If every optional section is null, the result holds only the eight header lines,
                // each preceded by "\r\n".
                return sb.ToString();
            }

            public partial class ChannelImpulseResponse
            {
                /// <summary>status timestamp from PC clock to be compared to \ref general::CDeviceTimeInfo::u64TimestampInNs while streaming sync mode is RRC</summary>
                public uint dwPcTimeStampInMs;
                /// <summary>status timestamp from \ref general::CDeviceTimeInfo::u64TimestampInNs while see streaming sync mode is RRC</summary>
                public ulong u64DeviceTimeInNs;
                /// <summary>
                /// A new instance gets a non-null profile from the constructor. The field is
                /// public, though, so it can later be set to null, which is why the printer checks
                /// it.
                /// </summary>
                public SPowerDelayProfile pPowerDelayProfile;
                /// <summary>
                /// This starts as an empty list, so a fresh instance prints no peak lines until
                /// peaks are added.
                /// </summary>
                public List<SPeak> ListOfPeaks;
                /// <summary>
                /// Because this is allocated up front, a freshly built instance prints its max-peak
                /// frame timing lines with whatever default values SMaxPeak holds.
                /// </summary>
                public SMaxPeak pMaxPeak;
                /// <summary>
                /// The constructor allocates all three sub-objects so that code filling in a new
                /// result can assign their members directly, without creating them first.
                /// </summary>
                public ChannelImpulseResponse()
                {
                    pPowerDelayProfile = new SPowerDelayProfile();
                    ListOfPeaks = new List<SPeak>();
                    pMaxPeak = new SMaxPeak();
                }
            }
        }
    }
}
