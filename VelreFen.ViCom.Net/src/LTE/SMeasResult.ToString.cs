/*
 * Builds a multi-line text dump of an LTE measurement result by walking this instance's lists and
 * nested objects and appending one "label: value" line per field reached. Each label spells out
 * the path to its value, such as ListOfSignals[0]->sRefSignal->dwCountOfRefSignalCirResults, so an
 * output line can be traced back to its place in the object graph. Top-level sections come in a
 * fixed order, and a section whose list or object is null is left out with no placeholder. Lists
 * are walked by Count, and indexed parts paired with a count field are walked by that field. A
 * single local StringBuilder holds all the state and becomes the returned string.
 */
using System;

namespace VelreFen.ViCom.Net {
    namespace LTE {

        public partial class SMeasResult {


			/// <summary>
			/// Overriding Object.ToString means string concatenation, string.Format, interpolation
			/// and Console.WriteLine all produce this dump for the object. Every entry, the header
			/// included, is written as "\r\n" followed by the label and value, so the result starts
			/// with a line break and ends directly after the last value. With every list and
			/// optional object null, the result holds only the three header entries, for example
			/// "\r\ndwChannelIndex: 3\r\ndwPcTimeStampInMs: 1200\r\nu64DeviceTimeInNs: 5000". List
			/// elements are dereferenced with no null check, so each element of each list must be
			/// non-null or this method throws.
			/// </summary>
			public override String ToString()
			{
				// All lines go into this one builder rather than into repeated concatenation of a
				// growing result string, so cost grows with the number of fields printed rather
				// than with the square of the output length. The builder is read only once, at the
				// return.
				System.Text.StringBuilder lResultStr = new System.Text.StringBuilder();
                // Each field is written as a line-break append followed by a label append, and the
                // whole method keeps that pairing. A value that is null prints as nothing after
                // its label, because string concatenation treats null as an empty string.
                // Floating-point values go through their ToString, which uses the current culture,
                // so the decimal separator in the output can change with the thread's culture.
                lResultStr.Append("\r\n");
				// The three header fields are printed unconditionally, so they appear even when
				// every section below is null or empty.
				lResultStr.Append("dwChannelIndex: " + this.dwChannelIndex);
                lResultStr.Append("\r\n");
				lResultStr.Append("dwPcTimeStampInMs: " + this.dwPcTimeStampInMs);
                lResultStr.Append("\r\n");
                // This is the last header line; everything after it depends on a non-null list or
                // object.
                lResultStr.Append("u64DeviceTimeInNs: " + this.u64DeviceTimeInNs);

                // A null ListOfSignals skips every per-signal line, including the
                // reference-signal, impulse-response, power-value and interferer blocks nested
                // under each signal. An empty list writes nothing either, since the loop below
                // then runs zero times.
                if(this.ListOfSignals != null)
                {
                    // The index i goes into every label written for this signal and its nested
                    // parts, so with two signals the output holds one run of lines labelled
                    // ListOfSignals[0]->... followed by a run labelled ListOfSignals[1]->....
                    // Within a signal the order is scalars, reference signal, impulse response,
                    // power values, then TDD interferers.
                    for (int i = 0; i < this.ListOfSignals.Count; i++)
                    {
                        lResultStr.Append("\r\n");
                        // These eight scalar fields are printed for every signal, before any of
                        // the optional nested blocks.
                        lResultStr.Append("ListOfSignals[" + i + "]->wPhysicalCellId: " + this.ListOfSignals[i].wPhysicalCellId);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfSignals[" + i + "]->dwScannerBtsIdent: " + this.ListOfSignals[i].dwScannerBtsIdent);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfSignals[" + i + "]->bNumberOfSymbolsPerSlot: " + this.ListOfSignals[i].bNumberOfSymbolsPerSlot);
                        lResultStr.Append("\r\n");
                        // The raw field is cast to the FrameStructureType.Type enum so
                        // concatenation prints it through the enum's ToString rather than as the
                        // bare stored number.
                        lResultStr.Append("ListOfSignals[" + i + "]->enFrameStructureType: " + (FrameStructureType.Type)this.ListOfSignals[i].enFrameStructureType);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfSignals[" + i + "]->pfSSyncToPSyncRatioInDB: " + this.ListOfSignals[i].pfSSyncToPSyncRatioInDB);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfSignals[" + i + "]->bExceededDriftLimit: " + this.ListOfSignals[i].bExceededDriftLimit);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfSignals[" + i + "]->fAverageTimeDriftInPpm: " + this.ListOfSignals[i].fAverageTimeDriftInPpm);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfSignals[" + i + "]->fStdDevTimeDriftInPpm: " + this.ListOfSignals[i].fStdDevTimeDriftInPpm);

                        // When sRefSignal is null the whole reference-signal block is skipped: its
                        // scalar fields, the four configuration entries, both narrowband groups,
                        // the special-subframe fields and all CIR results. The impulse-response,
                        // power-value and interferer blocks of the same signal are checked on
                        // their own and still print.
                        if (this.ListOfSignals[i].sRefSignal != null)
                        {
                            lResultStr.Append("\r\n");
                            // Inside the block the six leading scalar fields always print; only
                            // the count-driven groups and the CIR results below depend on their
                            // own counts and null checks.
                            lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->bAntennaMaskUsedForRSRP: " + this.ListOfSignals[i].sRefSignal.bAntennaMaskUsedForRSRP);
                            lResultStr.Append("\r\n");
                            lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->bDetectedTransmitAntennaPorts: " + this.ListOfSignals[i].sRefSignal.bDetectedTransmitAntennaPorts);
                            lResultStr.Append("\r\n");
                            lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pbUpDownLinkConfig: " + this.ListOfSignals[i].sRefSignal.pbUpDownLinkConfig);
                            lResultStr.Append("\r\n");
                            lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->bNumberOfSymbolsUsedForRSRQ: " + this.ListOfSignals[i].sRefSignal.bNumberOfSymbolsUsedForRSRQ);
                            lResultStr.Append("\r\n");
                            lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->sPBCHbasedRSRPinDBm100: " + this.ListOfSignals[i].sRefSignal.sPBCHbasedRSRPinDBm100);
                            lResultStr.Append("\r\n");
                            lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->sPBCHbasedRSRQinDB100: " + this.ListOfSignals[i].sRefSignal.sPBCHbasedRSRQinDB100);

                            // This loop has a fixed bound of four rather than a count field, so
                            // bRsCinrMeasResultConfig must hold at least four entries for every
                            // non-null sRefSignal. Indices 0 to 3 are printed whatever their
                            // contents.
                            for (int k = 0; k < 4; k++)
                            {
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->bRsCinrMeasResultConfig[" + k + "]: " + this.ListOfSignals[i].sRefSignal.bRsCinrMeasResultConfig[k]);
                            }

                            lResultStr.Append("\r\n");
                            // The count is printed ahead of the entries it governs, so a reader of
                            // the text can see how many narrowband entries to expect, and it still
                            // appears when the count is zero and no entries follow.
                            lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->dwCountOfNarrowbandRsCinrValues: " + this.ListOfSignals[i].sRefSignal.dwCountOfNarrowbandRsCinrValues);
                            // The narrowband CINR entries are indexed up to the count.
                            // pNarrowbandRsCinrValues must hold at least that many elements. The
                            // outer check skips the loop when the count is zero.
                            if (Align(this.ListOfSignals[i].sRefSignal.dwCountOfNarrowbandRsCinrValues, 8) > 0)
                            {
                                // With a count of 3 this prints entries [0], [1] and [2]. Each
                                // entry writes two lines for its average RE power and CINR, plus
                                // two more for each confidence interval present, so three entries
                                // give between 6 and 18 lines.
                                for (uint j = 0; j < this.ListOfSignals[i].sRefSignal.dwCountOfNarrowbandRsCinrValues; j++)
                                {
                                    lResultStr.Append("\r\n");
                                    lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pNarrowbandRsCinrValues[" + j + "]->sLinAverageREpowerInDBm100: " + this.ListOfSignals[i].sRefSignal.pNarrowbandRsCinrValues[j].sLinAverageREpowerInDBm100);
                                    lResultStr.Append("\r\n");
                                    lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pNarrowbandRsCinrValues[" + j + "]->sRsCinrInDB100: " + this.ListOfSignals[i].sRefSignal.pNarrowbandRsCinrValues[j].sRsCinrInDB100);

                                    // The 68 percent and 95 percent intervals are tested
                                    // independently, so an entry may show either, both or neither;
                                    // an absent interval leaves no placeholder line.
                                    if (this.ListOfSignals[i].sRefSignal.pNarrowbandRsCinrValues[j].ConfidenceInterval68PercentOfsRsCinrInDB100 != null)
                                    {
                                        lResultStr.Append("\r\n");
                                        lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pNarrowbandRsCinrValues[" + j + "]->ConfidenceInterval68PercentOfsRsCinrInDB100->bDeviationToLowerRatioInDB10: " + this.ListOfSignals[i].sRefSignal.pNarrowbandRsCinrValues[j].ConfidenceInterval68PercentOfsRsCinrInDB100.bDeviationToLowerRatioInDB10);
                                        lResultStr.Append("\r\n");
                                        lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pNarrowbandRsCinrValues[" + j + "]->ConfidenceInterval68PercentOfsRsCinrInDB100->bDeviationToHigherRatioInDB10: " + this.ListOfSignals[i].sRefSignal.pNarrowbandRsCinrValues[j].ConfidenceInterval68PercentOfsRsCinrInDB100.bDeviationToHigherRatioInDB10);
                                    }

                                    if (this.ListOfSignals[i].sRefSignal.pNarrowbandRsCinrValues[j].ConfidenceInterval95PercentOfsRsCinrInDB100 != null)
                                    {
                                        lResultStr.Append("\r\n");
                                        lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pNarrowbandRsCinrValues[" + j + "]->ConfidenceInterval95PercentOfsRsCinrInDB100->bDeviationToLowerRatioInDB10: " + this.ListOfSignals[i].sRefSignal.pNarrowbandRsCinrValues[j].ConfidenceInterval95PercentOfsRsCinrInDB100.bDeviationToLowerRatioInDB10);
                                        lResultStr.Append("\r\n");
                                        lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pNarrowbandRsCinrValues[" + j + "]->ConfidenceInterval95PercentOfsRsCinrInDB100->bDeviationToHigherRatioInDB10: " + this.ListOfSignals[i].sRefSignal.pNarrowbandRsCinrValues[j].ConfidenceInterval95PercentOfsRsCinrInDB100.bDeviationToHigherRatioInDB10);
                                    }
                                }
                            }
                            
                            // pNarrowbandRSRPinDBm100 is indexed with the same count as the CINR
                            // entries, so it too must hold at least
                            // dwCountOfNarrowbandRsCinrValues elements. All CINR entries are
                            // written first and all RSRP values after them, not interleaved: with
                            // a count of 2 the order is CINR[0], CINR[1], RSRP[0], RSRP[1].
                            if (this.ListOfSignals[i].sRefSignal.dwCountOfNarrowbandRsCinrValues > 0)
                            {
                                for (uint j = 0; j < this.ListOfSignals[i].sRefSignal.dwCountOfNarrowbandRsCinrValues; j++)
                                {
                                    lResultStr.Append("\r\n");
                                    lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pNarrowbandRSRPinDBm100[" + j + "]: " + this.ListOfSignals[i].sRefSignal.pNarrowbandRSRPinDBm100[j]);

                                }
                            }

                            lResultStr.Append("\r\n");
                            // The two special-subframe fields and the CIR count print after both
                            // narrowband groups, whatever the narrowband count was.
                            lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pwSpecialSubframe1Config: " + this.ListOfSignals[i].sRefSignal.pwSpecialSubframe1Config);
                            lResultStr.Append("\r\n");
                            lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pwSpecialSubframe6Config: " + this.ListOfSignals[i].sRefSignal.pwSpecialSubframe6Config);
                            lResultStr.Append("\r\n");
                            // This count drives the CIR loop below and is printed even when zero,
                            // so the absence of CIR lines can be read from the output.
                            lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->dwCountOfRefSignalCirResults: " + this.ListOfSignals[i].sRefSignal.dwCountOfRefSignalCirResults);

                            // CIR results are bounded by the count. pRefSignalCirResults must
                            // hold at least that many elements.
                            if (Align(this.ListOfSignals[i].sRefSignal.dwCountOfRefSignalCirResults, 8) > 0)
                            {
                                // Each CIR result prints its PC and device timestamps first, then
                                // an optional power delay profile, then its peak list, then an
                                // optional max-peak block. Every label carries both the signal
                                // index i and the CIR index j.
                                for (uint j = 0; j < this.ListOfSignals[i].sRefSignal.dwCountOfRefSignalCirResults; j++)
                                {
                                    lResultStr.Append("\r\n");
                                    lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pRefSignalCirResults[" + j + "]->dwPcTimeStampInMs: " + this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].dwPcTimeStampInMs);
                                    lResultStr.Append("\r\n");
                                    lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pRefSignalCirResults[" + j + "]->u64DeviceTimeInNs: " + this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].u64DeviceTimeInNs);

                                    // A null power delay profile skips its four scalar fields and
                                    // its value list, while the timestamps above and the peak list
                                    // and max-peak block of the same CIR result still print.
                                    if (this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].pPowerDelayProfile != null)
                                    {
                                        lResultStr.Append("\r\n");
                                        lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pRefSignalCirResults[" + j + "]->pPowerDelayProfile->fInbandPowerInDBm: " + this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].pPowerDelayProfile.fInbandPowerInDBm);
                                        lResultStr.Append("\r\n");
                                        lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pRefSignalCirResults[" + j + "]->pPowerDelayProfile->fAggregatePowerInDBm: " + this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].pPowerDelayProfile.fAggregatePowerInDBm);
                                        lResultStr.Append("\r\n");
                                        lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pRefSignalCirResults[" + j + "]->pPowerDelayProfile->fNoiseFloorInDBm: " + this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].pPowerDelayProfile.fNoiseFloorInDBm);
                                        lResultStr.Append("\r\n");
                                        lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pRefSignalCirResults[" + j + "]->pPowerDelayProfile->fSamplingTimeInSec: " + this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].pPowerDelayProfile.fSamplingTimeInSec);

                                        // PowerDelayProfileValues is checked apart from its parent
                                        // profile, so a profile can print its four scalars with no
                                        // value lines under it.
                                        if (this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].pPowerDelayProfile.PowerDelayProfileValues != null)
                                        {
                                            lResultStr.Append("\r\n");
                                            // The value count is printed before the values it
                                            // bounds and appears even when it is zero.
                                            lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pRefSignalCirResults[" + j + "]->pPowerDelayProfile->PowerDelayProfileValues->dwCountOfValues: " + this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues);
                                            if (this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues > 0)
                                            {
                                                // The loop is bounded by dwCountOfValues, so
                                                // psValuesInDBm100 must hold at least that many
                                                // elements. This k is unsigned and scoped to this
                                                // loop, separate from the int k of the fixed
                                                // four-entry loop and of the peak loop.
                                                for (uint k = 0; k < this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues; k++)
                                                {
                                                    lResultStr.Append("\r\n");
                                                    lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pRefSignalCirResults[" + j + "]->pPowerDelayProfile->PowerDelayProfileValues->psValuesInDBm100[" + k + "]: " + this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].pPowerDelayProfile.PowerDelayProfileValues.psValuesInDBm100[k]);
                                                }
                                            }
                                        }
                                    }

                                    // Peaks are read from a list and bounded by its Count, not by
                                    // a stored count field, so no count line is printed for them.
                                    // Each peak writes four lines, inband power, peak power,
                                    // Doppler and delay, so three peaks give twelve lines.
                                    if (this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].ListOfPeaks != null)
                                    {
                                        for (int k = 0; k < this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].ListOfPeaks.Count; k++)
                                        {
                                            lResultStr.Append("\r\n");
                                            lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pRefSignalCirResults[" + j + "]->ListOfPeaks[" + k + "]->fInbandPowerInDBm: " + this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].ListOfPeaks[k].fInbandPowerInDBm);
                                            lResultStr.Append("\r\n");
                                            lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pRefSignalCirResults[" + j + "]->ListOfPeaks[" + k + "]->fPeakPowerInDBm: " + this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].ListOfPeaks[k].fPeakPowerInDBm);
                                            lResultStr.Append("\r\n");
                                            lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pRefSignalCirResults[" + j + "]->ListOfPeaks[" + k + "]->sDopplerInHz: " + this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].ListOfPeaks[k].sDopplerInHz);
                                            lResultStr.Append("\r\n");
                                            lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pRefSignalCirResults[" + j + "]->ListOfPeaks[" + k + "]->fDelayInSec: " + this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].ListOfPeaks[k].fDelayInSec);
                                        }
                                    }

                                    // The max-peak block has two levels of optional data: when
                                    // pMaxPeak is present but pMaxPeakInfo is null, the four
                                    // peak-info lines are skipped while the time-of-arrival offset
                                    // and radio frame number still print.
                                    if (this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].pMaxPeak != null)
                                    {
                                        if (this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].pMaxPeak.pMaxPeakInfo != null)
                                        {
                                            lResultStr.Append("\r\n");
                                            lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pRefSignalCirResults[" + j + "]->pMaxPeak->pMaxPeakInfo->fInbandPowerInDBm: " + this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].pMaxPeak.pMaxPeakInfo.fInbandPowerInDBm);
                                            lResultStr.Append("\r\n");
                                            lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pRefSignalCirResults[" + j + "]->pMaxPeak->pMaxPeakInfo->fPeakPowerInDBm: " + this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].pMaxPeak.pMaxPeakInfo.fPeakPowerInDBm);
                                            lResultStr.Append("\r\n");
                                            lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pRefSignalCirResults[" + j + "]->pMaxPeak->pMaxPeakInfo->sDopplerInHz: " + this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].pMaxPeak.pMaxPeakInfo.sDopplerInHz);
                                            lResultStr.Append("\r\n");
                                            lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pRefSignalCirResults[" + j + "]->pMaxPeak->pMaxPeakInfo->fDelayInSec: " + this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].pMaxPeak.pMaxPeakInfo.fDelayInSec);
                                        }
                                        // These two fields belong to pMaxPeak itself, which is why
                                        // they sit outside the pMaxPeakInfo check.
                                        lResultStr.Append("\r\n");
                                        lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pRefSignalCirResults[" + j + "]->pMaxPeak->dFrameToaOffsetToPpsInSec: " + this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].pMaxPeak.dFrameToaOffsetToPpsInSec);
                                        lResultStr.Append("\r\n");
                                        lResultStr.Append("ListOfSignals[" + i + "]->sRefSignal->pRefSignalCirResults[" + j + "]->pMaxPeak->dwRadioFrameNumber: " + this.ListOfSignals[i].sRefSignal.pRefSignalCirResults[j].pMaxPeak.dwRadioFrameNumber);
                                    }
                                }
                            }
                        }

                        // ImpulseResponse is printed under the label pCir, so the output never
                        // contains the word ImpulseResponse; look for pCir when matching output
                        // lines to this block. The layout repeats the per-CIR layout above,
                        // timestamps, power delay profile, peaks and max peak, but with no CIR
                        // index in the labels since each signal has a single ImpulseResponse. The
                        // two blocks are written separately, so a change to one layout needs the
                        // same edit in the other to keep them matching.
                        if (this.ListOfSignals[i].ImpulseResponse != null)
                        {
                            lResultStr.Append("\r\n");
                            lResultStr.Append("ListOfSignals[" + i + "]->pCir->dwPcTimeStampInMs: " + this.ListOfSignals[i].ImpulseResponse.dwPcTimeStampInMs);
                            lResultStr.Append("\r\n");
                            lResultStr.Append("ListOfSignals[" + i + "]->pCir->u64DeviceTimeInNs: " + this.ListOfSignals[i].ImpulseResponse.u64DeviceTimeInNs);

                            // As in the reference-signal CIR block, a null profile drops only the
                            // profile lines; the peaks and max peak below are checked on their
                            // own.
                            if (this.ListOfSignals[i].ImpulseResponse.pPowerDelayProfile != null)
                            {
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfSignals[" + i + "]->pCir->pPowerDelayProfile->fInbandPowerInDBm: " + this.ListOfSignals[i].ImpulseResponse.pPowerDelayProfile.fInbandPowerInDBm);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfSignals[" + i + "]->pCir->pPowerDelayProfile->fAggregatePowerInDBm: " + this.ListOfSignals[i].ImpulseResponse.pPowerDelayProfile.fAggregatePowerInDBm);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfSignals[" + i + "]->pCir->pPowerDelayProfile->fNoiseFloorInDBm: " + this.ListOfSignals[i].ImpulseResponse.pPowerDelayProfile.fNoiseFloorInDBm);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfSignals[" + i + "]->pCir->pPowerDelayProfile->fSamplingTimeInSec: " + this.ListOfSignals[i].ImpulseResponse.pPowerDelayProfile.fSamplingTimeInSec);
                                // The value container is optional apart from the profile, and its
                                // count line prints before the values it bounds.
                                if (this.ListOfSignals[i].ImpulseResponse.pPowerDelayProfile.PowerDelayProfileValues != null)
                                {
                                    lResultStr.Append("\r\n");
                                    lResultStr.Append("ListOfSignals[" + i + "]->pCir->pPowerDelayProfile->PowerDelayProfileValues->dwCountOfValues: " + this.ListOfSignals[i].ImpulseResponse.pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues);
                                    if (this.ListOfSignals[i].ImpulseResponse.pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues > 0)
                                    {
                                        // psValuesInDBm100 must hold at least dwCountOfValues
                                        // elements; j serves as the value index here because this
                                        // block has no CIR index to take that name.
                                        for (uint j = 0; j < this.ListOfSignals[i].ImpulseResponse.pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues; j++)
                                        {
                                            lResultStr.Append("\r\n");
                                            lResultStr.Append("ListOfSignals[" + i + "]->pCir->pPowerDelayProfile->PowerDelayProfileValues->psValuesInDBm100[" + j + "]: " + this.ListOfSignals[i].ImpulseResponse.pPowerDelayProfile.PowerDelayProfileValues.psValuesInDBm100[j]);
                                        }
                                    }
                                }
                            }

                            // The peak count comes from the list's Count; a null or empty list
                            // writes no peak lines.
                            if (this.ListOfSignals[i].ImpulseResponse.ListOfPeaks != null)
                            {
                                for (int k = 0; k < this.ListOfSignals[i].ImpulseResponse.ListOfPeaks.Count; k++)
                                {
                                    lResultStr.Append("\r\n");
                                    lResultStr.Append("ListOfSignals[" + i + "]->pCir->ListOfPeaks[" + k + "]->fInbandPowerInDBm: " + this.ListOfSignals[i].ImpulseResponse.ListOfPeaks[k].fInbandPowerInDBm);
                                    lResultStr.Append("\r\n");
                                    lResultStr.Append("ListOfSignals[" + i + "]->pCir->ListOfPeaks[" + k + "]->fPeakPowerInDBm: " + this.ListOfSignals[i].ImpulseResponse.ListOfPeaks[k].fPeakPowerInDBm);
                                    lResultStr.Append("\r\n");
                                    lResultStr.Append("ListOfSignals[" + i + "]->pCir->ListOfPeaks[" + k + "]->sDopplerInHz: " + this.ListOfSignals[i].ImpulseResponse.ListOfPeaks[k].sDopplerInHz);
                                    lResultStr.Append("\r\n");
                                    lResultStr.Append("ListOfSignals[" + i + "]->pCir->ListOfPeaks[" + k + "]->fDelayInSec: " + this.ListOfSignals[i].ImpulseResponse.ListOfPeaks[k].fDelayInSec);
                                }
                            }

                            // When pMaxPeakInfo is null only its four lines are dropped; the frame
                            // time-of-arrival offset and radio frame number belong to pMaxPeak and
                            // still print.
                            if (this.ListOfSignals[i].ImpulseResponse.pMaxPeak != null)
                            {
                                if (this.ListOfSignals[i].ImpulseResponse.pMaxPeak.pMaxPeakInfo != null)
                                {
                                    lResultStr.Append("\r\n");
                                    lResultStr.Append("ListOfSignals[" + i + "]->pCir->pMaxPeak->pMaxPeakInfo->fInbandPowerInDBm: " + this.ListOfSignals[i].ImpulseResponse.pMaxPeak.pMaxPeakInfo.fInbandPowerInDBm);
                                    lResultStr.Append("\r\n");
                                    lResultStr.Append("ListOfSignals[" + i + "]->pCir->pMaxPeak->pMaxPeakInfo->fPeakPowerInDBm: " + this.ListOfSignals[i].ImpulseResponse.pMaxPeak.pMaxPeakInfo.fPeakPowerInDBm);
                                    lResultStr.Append("\r\n");
                                    lResultStr.Append("ListOfSignals[" + i + "]->pCir->pMaxPeak->pMaxPeakInfo->sDopplerInHz: " + this.ListOfSignals[i].ImpulseResponse.pMaxPeak.pMaxPeakInfo.sDopplerInHz);
                                    lResultStr.Append("\r\n");
                                    lResultStr.Append("ListOfSignals[" + i + "]->pCir->pMaxPeak->pMaxPeakInfo->fDelayInSec: " + this.ListOfSignals[i].ImpulseResponse.pMaxPeak.pMaxPeakInfo.fDelayInSec);
                                }
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfSignals[" + i + "]->pCir->pMaxPeak->dFrameToaOffsetToPpsInSec: " + this.ListOfSignals[i].ImpulseResponse.pMaxPeak.dFrameToaOffsetToPpsInSec);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfSignals[" + i + "]->pCir->pMaxPeak->dwRadioFrameNumber: " + this.ListOfSignals[i].ImpulseResponse.pMaxPeak.dwRadioFrameNumber);
                            }
                        }

                        // Each power-value entry writes twelve lines in a fixed order, so a list
                        // of two entries adds twenty-four lines to this signal's output.
                        if (this.ListOfSignals[i].ListOfPowerValues != null)
                        {
                            for (int k = 0; k < this.ListOfSignals[i].ListOfPowerValues.Count; k++)
                            {
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfSignals[" + i + "]->ListOfPowerValues[" + k + "]->pdwTimeFromStartOfBlockInNs: " + this.ListOfSignals[i].ListOfPowerValues[k].pdwTimeFromStartOfBlockInNs);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfSignals[" + i + "]->ListOfPowerValues[" + k + "]->fPowerInDBm: " + this.ListOfSignals[i].ListOfPowerValues[k].fPowerInDBm);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfSignals[" + i + "]->ListOfPowerValues[" + k + "]->fCinrInDB: " + this.ListOfSignals[i].ListOfPowerValues[k].fCinrInDB);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfSignals[" + i + "]->ListOfPowerValues[" + k + "]->pfCinrPSyncInDB: " + this.ListOfSignals[i].ListOfPowerValues[k].pfCinrPSyncInDB);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfSignals[" + i + "]->ListOfPowerValues[" + k + "]->pfCinrSSyncInDB: " + this.ListOfSignals[i].ListOfPowerValues[k].pfCinrSSyncInDB);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfSignals[" + i + "]->ListOfPowerValues[" + k + "]->pfAmpBasedCinrPSyncInDB: " + this.ListOfSignals[i].ListOfPowerValues[k].pfAmpBasedCinrPSyncInDB);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfSignals[" + i + "]->ListOfPowerValues[" + k + "]->pfAmpBasedCinrSSyncInDB: " + this.ListOfSignals[i].ListOfPowerValues[k].pfAmpBasedCinrSSyncInDB);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfSignals[" + i + "]->ListOfPowerValues[" + k + "]->pfSSyncRssiInDBm: " + this.ListOfSignals[i].ListOfPowerValues[k].pfSSyncRssiInDBm);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfSignals[" + i + "]->ListOfPowerValues[" + k + "]->pfSSyncQualityInDB: " + this.ListOfSignals[i].ListOfPowerValues[k].pfSSyncQualityInDB);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfSignals[" + i + "]->ListOfPowerValues[" + k + "]->pfPSyncPowerInDBm: " + this.ListOfSignals[i].ListOfPowerValues[k].pfPSyncPowerInDBm);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfSignals[" + i + "]->ListOfPowerValues[" + k + "]->pfPSyncRssiInDBm: " + this.ListOfSignals[i].ListOfPowerValues[k].pfPSyncRssiInDBm);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfSignals[" + i + "]->ListOfPowerValues[" + k + "]->pfPSyncQualityInDB: " + this.ListOfSignals[i].ListOfPowerValues[k].pfPSyncQualityInDB);
                            }
                        }

                        // Each TDD interferer writes four lines. The interferer's own
                        // dwChannelIndex and dwScannerBtsIdent print under this signal's index and
                        // are separate from the header's dwChannelIndex.
                        if (this.ListOfSignals[i].ListOfTddInterferer != null)
                        {
                            for (int k = 0; k < this.ListOfSignals[i].ListOfTddInterferer.Count; k++)
                            {
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfSignals[" + i + "]->ListOfTddInterferer[" + k + "]->dwScannerBtsIdent: " + this.ListOfSignals[i].ListOfTddInterferer[k].dwScannerBtsIdent);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfSignals[" + i + "]->ListOfTddInterferer[" + k + "]->dwChannelIndex: " + this.ListOfSignals[i].ListOfTddInterferer[k].dwChannelIndex);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfSignals[" + i + "]->ListOfTddInterferer[" + k + "]->bInterferenceReasonMask: " + this.ListOfSignals[i].ListOfTddInterferer[k].bInterferenceReasonMask);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfSignals[" + i + "]->ListOfTddInterferer[" + k + "]->fKPIinPct: " + this.ListOfSignals[i].ListOfTddInterferer[k].fKPIinPct);
                            }
                        }
                    }
                }


                // The wideband RS-CINR section follows the signal section and is independent of
                // it: it is skipped only when its own list is null, whatever ListOfSignals holds.
                if (this.ListOfWidebandRsCinrResults != null)
                {
                    for (int i = 0; i < this.ListOfWidebandRsCinrResults.Count; i++)
                    {
                        lResultStr.Append("\r\n");
                        // Eleven scalar fields and then the subband count print for every entry
                        // before any subband data.
                        lResultStr.Append("ListOfWidebandRsCinrResults[" + i + "]->dwScannerBtsIdent: " + this.ListOfWidebandRsCinrResults[i].dwScannerBtsIdent);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfWidebandRsCinrResults[" + i + "]->wPhysicalCellId: " + this.ListOfWidebandRsCinrResults[i].wPhysicalCellId);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfWidebandRsCinrResults[" + i + "]->bTransmitAntennaPort: " + this.ListOfWidebandRsCinrResults[i].bTransmitAntennaPort);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfWidebandRsCinrResults[" + i + "]->dwFrontEndSelectionMask: " + this.ListOfWidebandRsCinrResults[i].dwFrontEndSelectionMask);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfWidebandRsCinrResults[" + i + "]->wRBNumberOfBts: " + this.ListOfWidebandRsCinrResults[i].wRBNumberOfBts);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfWidebandRsCinrResults[" + i + "]->dwCountOfUsedREs: " + this.ListOfWidebandRsCinrResults[i].dwCountOfUsedREs);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfWidebandRsCinrResults[" + i + "]->sRSRPinDBm100: " + this.ListOfWidebandRsCinrResults[i].sRSRPinDBm100);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfWidebandRsCinrResults[" + i + "]->sRSRQinDB100: " + this.ListOfWidebandRsCinrResults[i].sRSRQinDB100);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfWidebandRsCinrResults[" + i + "]->sNoiseClippedRSRPinDBm100: " + this.ListOfWidebandRsCinrResults[i].sNoiseClippedRSRPinDBm100);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfWidebandRsCinrResults[" + i + "]->sNoiseClippedRSRQinDB100: " + this.ListOfWidebandRsCinrResults[i].sNoiseClippedRSRQinDB100);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfWidebandRsCinrResults[" + i + "]->sAverageRsCinrInDB100: " + this.ListOfWidebandRsCinrResults[i].sAverageRsCinrInDB100);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfWidebandRsCinrResults[" + i + "]->dwCountOfSubbands: " + this.ListOfWidebandRsCinrResults[i].dwCountOfSubbands);

                        // Subband CINR entries are bounded by dwCountOfSubbands.
                        // pWidebandRsCinrValues must hold at least that many elements.
                        if (Align(this.ListOfWidebandRsCinrResults[i].dwCountOfSubbands, 8) > 0)
                        {
                            // Each subband entry writes two lines plus two per confidence interval
                            // present, the same layout as the narrowband CINR entries; with 4
                            // subbands this loop writes between 8 and 24 lines.
                            for (uint j = 0; j < this.ListOfWidebandRsCinrResults[i].dwCountOfSubbands; j++)
                            {
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfWidebandRsCinrResults[" + i + "]->pWidebandRsCinrValues[" + j + "]->sLinAverageREpowerInDBm100: " + this.ListOfWidebandRsCinrResults[i].pWidebandRsCinrValues[j].sLinAverageREpowerInDBm100);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfWidebandRsCinrResults[" + i + "]->pWidebandRsCinrValues[" + j + "]->sRsCinrInDB100: " + this.ListOfWidebandRsCinrResults[i].pWidebandRsCinrValues[j].sRsCinrInDB100);

                                // The two confidence intervals are null-checked separately, so a
                                // missing one leaves no line and does not affect the other.
                                if (this.ListOfWidebandRsCinrResults[i].pWidebandRsCinrValues[j].ConfidenceInterval68PercentOfsRsCinrInDB100 != null)
                                {
                                    lResultStr.Append("\r\n");
                                    lResultStr.Append("ListOfWidebandRsCinrResults[" + i + "]->pWidebandRsCinrValues[" + j + "]->ConfidenceInterval68PercentOfsRsCinrInDB100->bDeviationToLowerRatioInDB10: " + this.ListOfWidebandRsCinrResults[i].pWidebandRsCinrValues[j].ConfidenceInterval68PercentOfsRsCinrInDB100.bDeviationToLowerRatioInDB10);
                                    lResultStr.Append("\r\n");
                                    lResultStr.Append("ListOfWidebandRsCinrResults[" + i + "]->pWidebandRsCinrValues[" + j + "]->ConfidenceInterval68PercentOfsRsCinrInDB100->bDeviationToHigherRatioInDB10: " + this.ListOfWidebandRsCinrResults[i].pWidebandRsCinrValues[j].ConfidenceInterval68PercentOfsRsCinrInDB100.bDeviationToHigherRatioInDB10);
                                }

                                if (this.ListOfWidebandRsCinrResults[i].pWidebandRsCinrValues[j].ConfidenceInterval95PercentOfsRsCinrInDB100 != null)
                                {
                                    lResultStr.Append("\r\n");
                                    lResultStr.Append("ListOfWidebandRsCinrResults[" + i + "]->pWidebandRsCinrValues[" + j + "]->ConfidenceInterval95PercentOfsRsCinrInDB100->bDeviationToLowerRatioInDB10: " + this.ListOfWidebandRsCinrResults[i].pWidebandRsCinrValues[j].ConfidenceInterval95PercentOfsRsCinrInDB100.bDeviationToLowerRatioInDB10);
                                    lResultStr.Append("\r\n");
                                    lResultStr.Append("ListOfWidebandRsCinrResults[" + i + "]->pWidebandRsCinrValues[" + j + "]->ConfidenceInterval95PercentOfsRsCinrInDB100->bDeviationToHigherRatioInDB10: " + this.ListOfWidebandRsCinrResults[i].pWidebandRsCinrValues[j].ConfidenceInterval95PercentOfsRsCinrInDB100.bDeviationToHigherRatioInDB10);
                                }
                            }
                        }

                        // The subband RSRP and RSRQ groups share dwCountOfSubbands with the CINR
                        // entries, so both arrays must hold at least that many elements. The three
                        // per-subband groups print one after another: with 2 subbands the order is
                        // CINR[0], CINR[1], RSRP[0], RSRP[1], RSRQ[0], RSRQ[1].
                        if (this.ListOfWidebandRsCinrResults[i].dwCountOfSubbands > 0)
                        {
                            for (uint j = 0; j < this.ListOfWidebandRsCinrResults[i].dwCountOfSubbands; j++)
                            {
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfWidebandRsCinrResults[" + i + "]->pWidebandSubbandRSRPinDBm100[" + j + "]: " + this.ListOfWidebandRsCinrResults[i].pWidebandSubbandRSRPinDBm100[j]);
                            }
                        }

                        // Same bound as the RSRP loop, so pWidebandSubbandRSRQinDB100 is read at
                        // indices 0 to dwCountOfSubbands minus one.
                        if (this.ListOfWidebandRsCinrResults[i].dwCountOfSubbands > 0)
                        {
                            for (uint j = 0; j < this.ListOfWidebandRsCinrResults[i].dwCountOfSubbands; j++)
                            {
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfWidebandRsCinrResults[" + i + "]->pWidebandSubbandRSRQinDB100[" + j + "]: " + this.ListOfWidebandRsCinrResults[i].pWidebandSubbandRSRQinDB100[j]);
                            }
                        }

                        lResultStr.Append("\r\n");
                        // sRsRssiInDBm100 is written last for each entry, after all subband
                        // groups, so it closes each wideband block even when there are no
                        // subbands.
                        lResultStr.Append("ListOfWidebandRsCinrResults[" + i + "]->sRsRssiInDBm100: " + this.ListOfWidebandRsCinrResults[i].sRsRssiInDBm100);
                    }
                }

                // Each RSSI and spectrum entry writes eight scalar lines and then, only when
                // pSpectrumResult is non-null, a count line followed by that many spectral power
                // values.
                if (this.ListOfRssiAndSpectrumResults != null)
                {
                    for (int i = 0; i < this.ListOfRssiAndSpectrumResults.Count; i++)
                    {
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfRssiAndSpectrumResults[" + i + "]->dwFrontEndSelectionMask: " + this.ListOfRssiAndSpectrumResults[i].dwFrontEndSelectionMask);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfRssiAndSpectrumResults[" + i + "]->wRssiMeasMode: " + this.ListOfRssiAndSpectrumResults[i].wRssiMeasMode);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfRssiAndSpectrumResults[" + i + "]->fUsedRssiBandwidthInHz: " + this.ListOfRssiAndSpectrumResults[i].fUsedRssiBandwidthInHz);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfRssiAndSpectrumResults[" + i + "]->pbSlotOffsetInLteFrame: " + this.ListOfRssiAndSpectrumResults[i].pbSlotOffsetInLteFrame);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfRssiAndSpectrumResults[" + i + "]->psRssiInDBm100: " + this.ListOfRssiAndSpectrumResults[i].psRssiInDBm100);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfRssiAndSpectrumResults[" + i + "]->fSpectrumFreqDistanceInHz: " + this.ListOfRssiAndSpectrumResults[i].fSpectrumFreqDistanceInHz);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfRssiAndSpectrumResults[" + i + "]->wCountOfFftsForSpectrum: " + this.ListOfRssiAndSpectrumResults[i].wCountOfFftsForSpectrum);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfRssiAndSpectrumResults[" + i + "]->f6dBResolutionBandwidthInHz: " + this.ListOfRssiAndSpectrumResults[i].f6dBResolutionBandwidthInHz);

                        // A null spectrum result leaves the entry with just its eight scalar
                        // lines.
                        if (this.ListOfRssiAndSpectrumResults[i].pSpectrumResult != null)
                        {
                            lResultStr.Append("\r\n");
                            lResultStr.Append("ListOfRssiAndSpectrumResults[" + i + "]->pSpectrumResult->dwCountOfSpectrumValues: " + this.ListOfRssiAndSpectrumResults[i].pSpectrumResult.dwCountOfSpectrumValues);
                            if (this.ListOfRssiAndSpectrumResults[i].pSpectrumResult.dwCountOfSpectrumValues > 0)
                            {
                                // psRmsSpectralPowerValueInDBm100 must hold at least
                                // dwCountOfSpectrumValues elements; a count of 0 still prints its
                                // count line but no values.
                                for (uint j = 0; j < this.ListOfRssiAndSpectrumResults[i].pSpectrumResult.dwCountOfSpectrumValues; j++)
                                {
                                    lResultStr.Append("\r\n");
                                    lResultStr.Append("ListOfRssiAndSpectrumResults[" + i + "]->pSpectrumResult->psRmsSpectralPowerValueInDBm100[" + j + "]: " + this.ListOfRssiAndSpectrumResults[i].pSpectrumResult.psRmsSpectralPowerValueInDBm100[j]);
                                }
                            }
                        }
                    }

                }

                // Each MIMO entry writes ten lines ending with the matrix count, then for each
                // matrix eight lines ending with its coefficient count, then two lines per
                // coefficient. For example one entry with 2 matrices of 4 coefficients each gives
                // 10 + 2 × (8 + 4 × 2) = 42 lines.
                if (this.ListOfMimoResults != null)
                {
                    for (int i = 0; i < this.ListOfMimoResults.Count; i++)
                    {
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfMimoResults[" + i + "]->dwScannerBtsIdent: " + this.ListOfMimoResults[i].dwScannerBtsIdent);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfMimoResults[" + i + "]->wPhysicalCellId: " + this.ListOfMimoResults[i].wPhysicalCellId);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfMimoResults[" + i + "]->bNumberOfReceiveAntennas: " + this.ListOfMimoResults[i].bNumberOfReceiveAntennas);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfMimoResults[" + i + "]->bNumberOfTransmitAntennas: " + this.ListOfMimoResults[i].bNumberOfTransmitAntennas);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfMimoResults[" + i + "]->bReceiveAntennaMask: " + this.ListOfMimoResults[i].bReceiveAntennaMask);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfMimoResults[" + i + "]->bTransmitAntennaMask: " + this.ListOfMimoResults[i].bTransmitAntennaMask);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfMimoResults[" + i + "]->wRBNumberOfBts: " + this.ListOfMimoResults[i].wRBNumberOfBts);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfMimoResults[" + i + "]->wNumberOfMeasTimes: " + this.ListOfMimoResults[i].wNumberOfMeasTimes);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfMimoResults[" + i + "]->wTimeResolutionInMs: " + this.ListOfMimoResults[i].wTimeResolutionInMs);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfMimoResults[" + i + "]->dwCountOfChannelMatrices: " + this.ListOfMimoResults[i].dwCountOfChannelMatrices);
                        // Channel matrices are bounded by the count. pChannelMatrix must hold that
                        // many elements.
                        if (Align(this.ListOfMimoResults[i].dwCountOfChannelMatrices, 8) > 0)
                        {
                            for (uint j = 0; j < this.ListOfMimoResults[i].dwCountOfChannelMatrices; j++)
                            {
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfMimoResults[" + i + "]->pChannelMatrix[" + j + "]->psChannelMatrixCinrInDB100: " + this.ListOfMimoResults[i].pChannelMatrix[j].psChannelMatrixCinrInDB100);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfMimoResults[" + i + "]->pChannelMatrix[" + j + "]->pbRankFor2x2Mimo: " + this.ListOfMimoResults[i].pChannelMatrix[j].pbRankFor2x2Mimo);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfMimoResults[" + i + "]->pChannelMatrix[" + j + "]->pbRankFor2x4Mimo: " + this.ListOfMimoResults[i].pChannelMatrix[j].pbRankFor2x4Mimo);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfMimoResults[" + i + "]->pChannelMatrix[" + j + "]->pbRankFor4x4Mimo: " + this.ListOfMimoResults[i].pChannelMatrix[j].pbRankFor4x4Mimo);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfMimoResults[" + i + "]->pChannelMatrix[" + j + "]->pwConditionNumber2x2MimoInDB100: " + this.ListOfMimoResults[i].pChannelMatrix[j].pwConditionNumber2x2MimoInDB100);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfMimoResults[" + i + "]->pChannelMatrix[" + j + "]->pwConditionNumber2x4MimoInDB100: " + this.ListOfMimoResults[i].pChannelMatrix[j].pwConditionNumber2x4MimoInDB100);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfMimoResults[" + i + "]->pChannelMatrix[" + j + "]->pwConditionNumber4x4MimoInDB100: " + this.ListOfMimoResults[i].pChannelMatrix[j].pwConditionNumber4x4MimoInDB100);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfMimoResults[" + i + "]->pChannelMatrix[" + j + "]->dwCountOfComplexCoefficients: " + this.ListOfMimoResults[i].pChannelMatrix[j].dwCountOfComplexCoefficients);
                                // The coefficient count is read from pChannelMatrix[j], so each
                                // matrix can carry a different number of coefficients and is
                                // walked by its own count.
                                if (Align(this.ListOfMimoResults[i].pChannelMatrix[j].dwCountOfComplexCoefficients, 8) > 0)
                                {
                                    // pComplexCoefficient of each matrix must hold at least that
                                    // matrix's dwCountOfComplexCoefficients elements; every
                                    // coefficient writes its real-part line before its
                                    // imaginary-part line.
                                    for (uint k = 0; k < this.ListOfMimoResults[i].pChannelMatrix[j].dwCountOfComplexCoefficients; k++)
                                    {
                                        lResultStr.Append("\r\n");
                                        lResultStr.Append("ListOfMimoResults[" + i + "]->pChannelMatrix[" + j + "]->pComplexCoefficient[" + k + "]->fReal: " + this.ListOfMimoResults[i].pChannelMatrix[j].pComplexCoefficient[k].fReal);
                                        lResultStr.Append("\r\n");
                                        lResultStr.Append("ListOfMimoResults[" + i + "]->pChannelMatrix[" + j + "]->pComplexCoefficient[" + k + "]->fImag: " + this.ListOfMimoResults[i].pChannelMatrix[j].pComplexCoefficient[k].fImag);
                                    }
                                }
                            }
                        }
                    }
                }

                // Each throughput entry writes three lines ending with the count of
                // per-transmission-mode values, then one block per transmission mode.
                if (this.ListOfThroughputEstimationResults != null)
                {
                    for (int i = 0; i < this.ListOfThroughputEstimationResults.Count; i++)
                    {
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfThroughputEstimationResults[" + i + "]->dwScannerBtsIdent: " + this.ListOfThroughputEstimationResults[i].dwScannerBtsIdent);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfThroughputEstimationResults[" + i + "]->wPhysicalCellId: " + this.ListOfThroughputEstimationResults[i].wPhysicalCellId);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfThroughputEstimationResults[" + i + "]->dwCountOfThroughputPerTransmissionModeValues: " + this.ListOfThroughputEstimationResults[i].dwCountOfThroughputPerTransmissionModeValues);
                        // This guard uses (count + 7) / 8 directly rather than Align. For example,
                        // count 0 gives 0 and skips the block, while counts 1 to 8 give 1.
                        if ((this.ListOfThroughputEstimationResults[i].dwCountOfThroughputPerTransmissionModeValues + 7) / 8 > 0)
                        {
                            // pThroughputPerTransmissionMode must hold count elements.
                            for (uint j = 0; j < this.ListOfThroughputEstimationResults[i].dwCountOfThroughputPerTransmissionModeValues; j++)
                            {
                                lResultStr.Append("\r\n");
                                // The cast to the nested TransmissionMode.Type enum makes the line
                                // show enum text rather than the raw stored number; the CQI casts
                                // below do the same for their enum.
                                lResultStr.Append("ListOfThroughputEstimationResults[" + i + "]->pThroughputPerTransmissionMode[" + j + "]->enTransmissionMode: " + (SMeasResult.SThroughputEstimationResult.SThroughputPerTransmissionMode.TransmissionMode.Type)this.ListOfThroughputEstimationResults[i].pThroughputPerTransmissionMode[j].enTransmissionMode);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfThroughputEstimationResults[" + i + "]->pThroughputPerTransmissionMode[" + j + "]->bNumberOfSpatialLayer: " + this.ListOfThroughputEstimationResults[i].pThroughputPerTransmissionMode[j].bNumberOfSpatialLayer);

                                // The wideband throughput value is optional: when null its CQI and
                                // capacity lines are skipped, but the subband count and subband
                                // values of the same transmission mode still print.
                                if (this.ListOfThroughputEstimationResults[i].pThroughputPerTransmissionMode[j].pWidebandThroughputValue != null)
                                {
                                    lResultStr.Append("\r\n");
                                    lResultStr.Append("ListOfThroughputEstimationResults[" + i + "]->pThroughputPerTransmissionMode[" + j + "]->pWidebandThroughputValue->enCqiIndex: " + (SMeasResult.SThroughputEstimationResult.SThroughputPerTransmissionMode.SThroughputValue.CQI.Type)this.ListOfThroughputEstimationResults[i].pThroughputPerTransmissionMode[j].pWidebandThroughputValue.enCqiIndex);
                                    lResultStr.Append("\r\n");
                                    lResultStr.Append("ListOfThroughputEstimationResults[" + i + "]->pThroughputPerTransmissionMode[" + j + "]->pWidebandThroughputValue->fCapacityInKbitPerSecond: " + this.ListOfThroughputEstimationResults[i].pThroughputPerTransmissionMode[j].pWidebandThroughputValue.fCapacityInKbitPerSecond);
                                }
                                // The subband count prints whether or not the wideband value was
                                // present, so every transmission-mode block has at least three
                                // lines: mode, spatial layer count and subband count.
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfThroughputEstimationResults[" + i + "]->pThroughputPerTransmissionMode[" + j + "]->dwCountOfSubbandThroughputValues: " + this.ListOfThroughputEstimationResults[i].pThroughputPerTransmissionMode[j].dwCountOfSubbandThroughputValues);
                                // Subband throughput entries are bounded by the count over
                                // pSubbandThroughputValues.
                                if (Align(this.ListOfThroughputEstimationResults[i].pThroughputPerTransmissionMode[j].dwCountOfSubbandThroughputValues, 8) > 0)
                                {
                                    // Each subband writes its CQI line and then its capacity line,
                                    // so 5 subbands add 10 lines under this transmission mode.
                                    for (uint k = 0; k < this.ListOfThroughputEstimationResults[i].pThroughputPerTransmissionMode[j].dwCountOfSubbandThroughputValues; k++)
                                    {
                                        lResultStr.Append("\r\n");
                                        lResultStr.Append("ListOfThroughputEstimationResults[" + i + "]->pThroughputPerTransmissionMode[" + j + "]->pSubbandThroughputValues[" + k + "]->enCqiIndex: " + (SMeasResult.SThroughputEstimationResult.SThroughputPerTransmissionMode.SThroughputValue.CQI.Type)this.ListOfThroughputEstimationResults[i].pThroughputPerTransmissionMode[j].pSubbandThroughputValues[k].enCqiIndex);
                                        lResultStr.Append("\r\n");
                                        lResultStr.Append("ListOfThroughputEstimationResults[" + i + "]->pThroughputPerTransmissionMode[" + j + "]->pSubbandThroughputValues[" + k + "]->fCapacityInKbitPerSecond: " + this.ListOfThroughputEstimationResults[i].pThroughputPerTransmissionMode[j].pSubbandThroughputValues[k].fCapacityInKbitPerSecond);
                                    }
                                }
                            }
                        }
                    }
                }

                // Each MBMS entry writes eleven scalar lines ending with the eNodeB identifier
                // count, then six lines per identifier.
                if (this.ListOfMbmsResults != null)
                {
                    for (int i = 0; i < this.ListOfMbmsResults.Count; i++)
                    {
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfMbmsResults[" + i + "]->bMbsfnAreaId: " + this.ListOfMbmsResults[i].bMbsfnAreaId);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfMbmsResults[" + i + "]->wCountOfUsedREs: " + this.ListOfMbmsResults[i].wCountOfUsedREs);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfMbmsResults[" + i + "]->wRBNumberOfBts: " + this.ListOfMbmsResults[i].wRBNumberOfBts);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfMbmsResults[" + i + "]->sRSRPinDBm100: " + this.ListOfMbmsResults[i].sRSRPinDBm100);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfMbmsResults[" + i + "]->sRSRQinDB100: " + this.ListOfMbmsResults[i].sRSRQinDB100);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfMbmsResults[" + i + "]->sNoiseClippedRSRPinDBm100: " + this.ListOfMbmsResults[i].sNoiseClippedRSRPinDBm100);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfMbmsResults[" + i + "]->sNoiseClippedRSRQinDB100: " + this.ListOfMbmsResults[i].sNoiseClippedRSRQinDB100);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfMbmsResults[" + i + "]->sAverageRsCinrInDB100: " + this.ListOfMbmsResults[i].sAverageRsCinrInDB100);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfMbmsResults[" + i + "]->sRsRssiInDBm100: " + this.ListOfMbmsResults[i].sRsRssiInDBm100);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfMbmsResults[" + i + "]->sRssiInDBm100: " + this.ListOfMbmsResults[i].sRssiInDBm100);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfMbmsResults[" + i + "]->dwCountOfENodeBIdentifiers: " + this.ListOfMbmsResults[i].dwCountOfENodeBIdentifiers);
                        // eNodeB identifiers are bounded by the count. pENodeBIdentifier must hold
                        // that many elements.
                        if (Align(this.ListOfMbmsResults[i].dwCountOfENodeBIdentifiers, 8) > 0)
                        {
                            for (uint j = 0; j < this.ListOfMbmsResults[i].dwCountOfENodeBIdentifiers; j++)
                            {
                                lResultStr.Append("\r\n");
                                // Every identifier line carries both the MBMS index i and the
                                // identifier index j, so 2 identifiers add twelve lines to this
                                // entry.
                                lResultStr.Append("ListOfMbmsResults[" + i + "]->pENodeBIdentifier[" + j + "]->dwScannerBtsIdent: " + this.ListOfMbmsResults[i].pENodeBIdentifier[j].dwScannerBtsIdent);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfMbmsResults[" + i + "]->pENodeBIdentifier[" + j + "]->dwPhysicalCellId: " + this.ListOfMbmsResults[i].pENodeBIdentifier[j].dwPhysicalCellId);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfMbmsResults[" + i + "]->pENodeBIdentifier[" + j + "]->dwCellId: " + this.ListOfMbmsResults[i].pENodeBIdentifier[j].dwCellId);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfMbmsResults[" + i + "]->pENodeBIdentifier[" + j + "]->wMCC: " + this.ListOfMbmsResults[i].pENodeBIdentifier[j].wMCC);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfMbmsResults[" + i + "]->pENodeBIdentifier[" + j + "]->wMNC: " + this.ListOfMbmsResults[i].pENodeBIdentifier[j].wMNC);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfMbmsResults[" + i + "]->pENodeBIdentifier[" + j + "]->dwLAC: " + this.ListOfMbmsResults[i].pENodeBIdentifier[j].dwLAC);
                            }
                        }
                    }
                }

                // Each LTE-M entry writes five scalar lines, an optional five-line averaged block,
                // the subband count, then five lines per subband result.
                if (this.ListOfLteMResults != null)
                {
                    for (int i = 0; i < this.ListOfLteMResults.Count; i++)
                    {
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfLteMResults[" + i + "]->dwScannerBtsIdent: " + this.ListOfLteMResults[i].dwScannerBtsIdent);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfLteMResults[" + i + "]->wPhysicalCellId: " + this.ListOfLteMResults[i].wPhysicalCellId);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfLteMResults[" + i + "]->bAntennaMaskUsedForMeasurement: " + this.ListOfLteMResults[i].bAntennaMaskUsedForMeasurement);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfLteMResults[" + i + "]->wRBNumberOfBts: " + this.ListOfLteMResults[i].wRBNumberOfBts);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListOfLteMResults[" + i + "]->sRssiInDBm100: " + this.ListOfLteMResults[i].sRssiInDBm100);

                        // When averagedRsResultOverAllSubbands is null its five lines are skipped,
                        // and the subband count and subband results still follow.
                        if (this.ListOfLteMResults[i].averagedRsResultOverAllSubbands != null)
                        {
                            lResultStr.Append("\r\n");
                            lResultStr.Append("ListOfLteMResults[" + i + "]->averagedRsResultOverAllSubbands->bAntennaMaskUsedForMeasurement: " + this.ListOfLteMResults[i].averagedRsResultOverAllSubbands.bAntennaMaskUsedForMeasurement);
                            lResultStr.Append("\r\n");
                            lResultStr.Append("ListOfLteMResults[" + i + "]->averagedRsResultOverAllSubbands->sRSRPinDBm100: " + this.ListOfLteMResults[i].averagedRsResultOverAllSubbands.sRSRPinDBm100);
                            lResultStr.Append("\r\n");
                            lResultStr.Append("ListOfLteMResults[" + i + "]->averagedRsResultOverAllSubbands->sRSRQinDB100: " + this.ListOfLteMResults[i].averagedRsResultOverAllSubbands.sRSRQinDB100);
                            lResultStr.Append("\r\n");
                            lResultStr.Append("ListOfLteMResults[" + i + "]->averagedRsResultOverAllSubbands->sRsRssiInDBm100: " + this.ListOfLteMResults[i].averagedRsResultOverAllSubbands.sRsRssiInDBm100);
                            lResultStr.Append("\r\n");
                            lResultStr.Append("ListOfLteMResults[" + i + "]->averagedRsResultOverAllSubbands->sRsCinrInDB100: " + this.ListOfLteMResults[i].averagedRsResultOverAllSubbands.sRsCinrInDB100);
                        }

                        lResultStr.Append("\r\n");
                        // The count line comes after the averaged block, whether or not that block
                        // was present.
                        lResultStr.Append("ListOfLteMResults[" + i + "]->dwCountOfSubbandResults: " + this.ListOfLteMResults[i].dwCountOfSubbandResults);
                        // pSubbandRsResults must hold dwCountOfSubbandResults elements.
                        if (Align(this.ListOfLteMResults[i].dwCountOfSubbandResults, 8) > 0)
                        {
                            // With 3 subband results this writes fifteen lines, labelled
                            // pSubbandRsResults[0] through pSubbandRsResults[2].
                            for (uint j = 0; j < this.ListOfLteMResults[i].dwCountOfSubbandResults; j++)
                            {
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfLteMResults[" + i + "]->pSubbandRsResults[" + j + "]->bAntennaMaskUsedForMeasurement: " + this.ListOfLteMResults[i].pSubbandRsResults[j].bAntennaMaskUsedForMeasurement);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfLteMResults[" + i + "]->pSubbandRsResults[" + j + "]->sRSRPinDBm100: " + this.ListOfLteMResults[i].pSubbandRsResults[j].sRSRPinDBm100);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfLteMResults[" + i + "]->pSubbandRsResults[" + j + "]->sRSRQinDB100: " + this.ListOfLteMResults[i].pSubbandRsResults[j].sRSRQinDB100);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfLteMResults[" + i + "]->pSubbandRsResults[" + j + "]->sRsRssiInDBm100: " + this.ListOfLteMResults[i].pSubbandRsResults[j].sRsRssiInDBm100);
                                lResultStr.Append("\r\n");
                                lResultStr.Append("ListOfLteMResults[" + i + "]->pSubbandRsResults[" + j + "]->sRsCinrInDB100: " + this.ListOfLteMResults[i].pSubbandRsResults[j].sRsCinrInDB100);
                            }
                        }
                    }
                }

                // A null pDemodResult skips all demodulation output, including the bit-stream
                // lines and both optional sub-objects. When present, it opens with seven scalar
                // lines ending with the bit count.
                if (this.pDemodResult != null)
                {
                    lResultStr.Append("\r\n");
                    lResultStr.Append("pDemodResult->dwBtsId: " + this.pDemodResult.dwBtsId);
                    lResultStr.Append("\r\n");
                    lResultStr.Append("pDemodResult->dwFirstBtsId: " + this.pDemodResult.dwFirstBtsId);
                    lResultStr.Append("\r\n");
                    lResultStr.Append("pDemodResult->dwStartTimeInMs: " + this.pDemodResult.dwStartTimeInMs);
                    lResultStr.Append("\r\n");
                    lResultStr.Append("pDemodResult->dwStopTimeInMs: " + this.pDemodResult.dwStopTimeInMs);
                    lResultStr.Append("\r\n");
                    // ePDU is cast to Pdu.Type so the line shows enum text instead of the raw
                    // stored value.
                    lResultStr.Append("pDemodResult->ePDU: " + (Pdu.Type)this.pDemodResult.ePDU);
                    lResultStr.Append("\r\n");
                    lResultStr.Append("pDemodResult->bIsLteM: " + this.pDemodResult.bIsLteM);
                    lResultStr.Append("\r\n");
                    lResultStr.Append("pDemodResult->dwBitCount: " + this.pDemodResult.dwBitCount);

                    // pbBitStream is read at indices 0 up to Align(dwBitCount, 8) / 8 minus one,
                    // so it must hold at least that many elements, and each element gets its own
                    // line.
                    if (Align(this.pDemodResult.dwBitCount, 8) > 0)
                    {
                        // The bound is a call in the for condition, so Align runs again at every
                        // iteration check. This i is an unsigned index local to this loop and
                        // unrelated to the list indices used elsewhere.
                        for (uint i = 0; i < Align(this.pDemodResult.dwBitCount, 8) / 8; i++)
                        {
                            lResultStr.Append("\r\n");
                            lResultStr.Append("pDemodResult->pbBitStream[" + i + "]: " + this.pDemodResult.pbBitStream[i]);
                        }
                    }
                    lResultStr.Append("\r\n");
                    // wPhysicalCellId prints after the bit stream, whatever the bit count was.
                    lResultStr.Append("pDemodResult->wPhysicalCellId: " + this.pDemodResult.wPhysicalCellId);

                    // The SFN block is optional; when null, its two frame-number lines are skipped
                    // and the antenna mask below still prints.
                    if (this.pDemodResult.pSFN_Info != null)
                    {
                        lResultStr.Append("\r\n");
                        lResultStr.Append("pDemodResult->pSFN_Info->dwSystemFrameNumber: " + this.pDemodResult.pSFN_Info.dwSystemFrameNumber);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("pDemodResult->pSFN_Info->dwRadioFrameNumber: " + this.pDemodResult.pSFN_Info.dwRadioFrameNumber);
                    }
                    lResultStr.Append("\r\n");
                    // pbActiveAntennaMask prints between the two optional blocks, independent of
                    // either.
                    lResultStr.Append("pDemodResult->pbActiveAntennaMask: " + this.pDemodResult.pbActiveAntennaMask);

                    // The eNodeB information block adds three support-flag lines when present and
                    // is the last part of the demodulation output.
                    if (this.pDemodResult.pENodeBInformation != null)
                    {
                        lResultStr.Append("\r\n");
                        lResultStr.Append("pDemodResult->pENodeBInformation->bLteMIsSupported: " + this.pDemodResult.pENodeBInformation.bLteMIsSupported);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("pDemodResult->pENodeBInformation->bDssIsSupported: " + this.pDemodResult.pENodeBInformation.bDssIsSupported);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("pDemodResult->pENodeBInformation->bEndcIsSupported: " + this.pDemodResult.pENodeBInformation.bEndcIsSupported);
                    }
                }

                // Each measurement-rate entry writes five lines: type, measurement count, start
                // time, end time and rate.
                if (this.ListMeasurementRates != null)
                {
                    for (int i = 0; i < this.ListMeasurementRates.Count; i++)
                    {
                        lResultStr.Append("\r\n");
                        // The cast to SMeasurementRate.MeasRateType.Type makes the line show enum
                        // text rather than the raw stored number.
                        lResultStr.Append("ListMeasurementRates[" + i + "]->eMeasRateType: " + (SMeasurementRate.MeasRateType.Type)this.ListMeasurementRates[i].eMeasRateType);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListMeasurementRates[" + i + "]->dwCountOfMeasurements: " + this.ListMeasurementRates[i].dwCountOfMeasurements);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListMeasurementRates[" + i + "]->dStartTimeInSec: " + this.ListMeasurementRates[i].dStartTimeInSec);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListMeasurementRates[" + i + "]->dEndTimeInSec: " + this.ListMeasurementRates[i].dEndTimeInSec);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListMeasurementRates[" + i + "]->dwMeasRateInMilliHz: " + this.ListMeasurementRates[i].dwMeasRateInMilliHz);
                    }

                }

                // The totals list uses the same five-field layout and cast as ListMeasurementRates
                // and differs only in its label prefix, so a change to one layout needs the same
                // edit to the other to keep the two sections comparable.
                if (this.ListMeasurementRatesTotal != null)
                {
                    for (int i = 0; i < this.ListMeasurementRatesTotal.Count; i++)
                    {
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListMeasurementRatesTotal[" + i + "]->eMeasRateType: " + (SMeasurementRate.MeasRateType.Type)this.ListMeasurementRatesTotal[i].eMeasRateType);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListMeasurementRatesTotal[" + i + "]->dwCountOfMeasurements: " + this.ListMeasurementRatesTotal[i].dwCountOfMeasurements);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListMeasurementRatesTotal[" + i + "]->dStartTimeInSec: " + this.ListMeasurementRatesTotal[i].dStartTimeInSec);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListMeasurementRatesTotal[" + i + "]->dEndTimeInSec: " + this.ListMeasurementRatesTotal[i].dEndTimeInSec);
                        lResultStr.Append("\r\n");
                        lResultStr.Append("ListMeasurementRatesTotal[" + i + "]->dwMeasRateInMilliHz: " + this.ListMeasurementRatesTotal[i].dwMeasRateInMilliHz);
                    }
                }

                // For a result with only the header set this returns three lines, each introduced
                // by "\r\n", with no trailing line break.
                return lResultStr.ToString();
			}
        }

    }
}
