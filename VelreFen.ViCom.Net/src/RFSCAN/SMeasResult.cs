/*
 * Holds one RF scan measurement result and renders it as text. The constructor creates the
 * specific parameters and marker result up front, so a new object prints those sections with
 * default values, while the power array stays null with a count of zero. ToString writes one
 * "name: value" line per field, each preceded by CRLF, so the output begins with a line break. The
 * nested SMarkerResult formats itself the same way.
 */
using System;
using System.Text;

namespace VelreFen.ViCom.Net.RFSCAN
{
    /// <summary/>
    public class SMeasResult
    {
        /// <summary/>
        public UInt32 dwPcTimeStampInMs;

        /// <summary/>
        public SSpecificParameters pSpecificParameters;
        /// <summary/>
        public UInt32 dwCountOfPowerWithOverflowValues;
        /// <summary/>
        public UInt16[] pwPowerWithOverflowValues;
        /// <summary/>
        public SMarkerResult pMarkerResult;
        /// <summary/>
        public bool bOverflowIndicator;

        /// <summary/>
        public class SMarkerResult
        {
            public SMarkerResult()
            {
            }

            /// <summary/>
            public Double dMarkerFrequencyInHz;
            /// <summary/>
            public UInt16 wMinResultValue;
            /// <summary/>
            public UInt16 wMaxResultValue;

            /// <summary>
            /// Produces three CRLF-led lines; for example, a marker at 1e9 Hz with min 10 and max
            /// 20 gives "dMarkerFrequencyInHz: 1000000000", "wMinResultValue: 10" and
            /// "wMaxResultValue: 20".
            /// </summary>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("\r\n");
                sb.Append("dMarkerFrequencyInHz: " + dMarkerFrequencyInHz);
                sb.Append("\r\n");
                sb.Append("wMinResultValue: " + wMinResultValue);
                sb.Append("\r\n");
                sb.Append("wMaxResultValue: " + wMaxResultValue);

                return sb.ToString();
            }
        }

        public SMeasResult()
        {
            pSpecificParameters = new SSpecificParameters();
            pMarkerResult = new SMarkerResult();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("\r\n");
            sb.Append("dwPcTimeStampInMs: " + dwPcTimeStampInMs);
            // When pSpecificParameters is null, its whole section is skipped, including the time
            // detector and marker flag lines.
            if (pSpecificParameters != null)
            {
                sb.Append("\r\n");
                sb.Append("pSpecificParameters->wRequestIdentifier: " + pSpecificParameters.wRequestIdentifier);
                sb.Append("\r\n");
                sb.Append("pSpecificParameters->dwCountOfRequests: " + pSpecificParameters.dwCountOfRequests);
                sb.Append("\r\n");
                sb.Append("pSpecificParameters->dwTimeBetweenRequestsInMs: " + pSpecificParameters.dwTimeBetweenRequestsInMs);
                sb.Append("\r\n");
                sb.Append("pSpecificParameters->eFreqPostProcess: " + pSpecificParameters.eFreqPostProcess);
                SSpecificParameters.UFreqPostProcess FreqPostProcess = pSpecificParameters.FreqPostProcess;
                if (FreqPostProcess != null)
                {
                    // Only the union branch selected by eFreqPostProcess is printed, and only if
                    // that branch object exists; for any other kind, neither branch appears.
                    if ((pSpecificParameters.eFreqPostProcess == SSpecificParameters.etFreqPostProcess.SPECTRUM_DISPLAY) && (FreqPostProcess.SpectrumDisplay != null))
                    {
                        sb.Append("\r\n");
                        sb.Append("pSpecificParameters->FreqPostProcess->SpectrumDisplay->dMinFrequencyInHz: " + pSpecificParameters.FreqPostProcess.SpectrumDisplay.dMinFrequencyInHz);
                        sb.Append("\r\n");
                        sb.Append("pSpecificParameters->FreqPostProcess->SpectrumDisplay->dMaxFrequencyInHz: " + pSpecificParameters.FreqPostProcess.SpectrumDisplay.dMaxFrequencyInHz);
                        sb.Append("\r\n");
                        sb.Append("pSpecificParameters->FreqPostProcess->SpectrumDisplay->dwCountOfDisplayLines: " + pSpecificParameters.FreqPostProcess.SpectrumDisplay.dwCountOfDisplayLines);
                        sb.Append("\r\n");
                        sb.Append("pSpecificParameters->FreqPostProcess->SpectrumDisplay->eFreqDetector: " + pSpecificParameters.FreqPostProcess.SpectrumDisplay.eFreqDetector);
                    }

                    if ((pSpecificParameters.eFreqPostProcess == SSpecificParameters.etFreqPostProcess.CHANNEL_SEQUENCE) && (FreqPostProcess.ChannelSequence != null))
                    {
                        sb.Append("\r\n");
                        sb.Append("pSpecificParameters->FreqPostProcess->ChannelSequence->wFilterTag: " + pSpecificParameters.FreqPostProcess.ChannelSequence.wFilterTag);
                        sb.Append("\r\n");
                        sb.Append("pSpecificParameters->FreqPostProcess->ChannelSequence->dwCountOfSubSequences: " + pSpecificParameters.FreqPostProcess.ChannelSequence.dwCountOfSubSequences);
                        uint dwCount = pSpecificParameters.FreqPostProcess.ChannelSequence.dwCountOfSubSequences;
                        if (dwCount > 0)
                        {
                            // The loop is bounded by the managed count, not the array length, so
                            // SubSequence must have at least dwCountOfSubSequences entries or
                            // indexing throws.
                            for (uint dwLoop = 0; (dwLoop < pSpecificParameters.FreqPostProcess.ChannelSequence.dwCountOfSubSequences); ++dwLoop)
                            {
                                sb.Append("\r\n");
                                sb.Append("pSpecificParameters->FreqPostProcess->ChannelSequence->SubSequence[" + dwLoop + "]->dwChannelCount: " + pSpecificParameters.FreqPostProcess.ChannelSequence.SubSequence[dwLoop].dwChannelCount);
                                sb.Append("\r\n");
                                sb.Append("pSpecificParameters->FreqPostProcess->ChannelSequence->SubSequence[" + dwLoop + "]->dFirstCenterFreqInHz: " + pSpecificParameters.FreqPostProcess.ChannelSequence.SubSequence[dwLoop].dFirstCenterFreqInHz);
                                sb.Append("\r\n");
                                sb.Append("pSpecificParameters->FreqPostProcess->ChannelSequence->SubSequence[" + dwLoop + "]->dChannelSpacingInHz: " + pSpecificParameters.FreqPostProcess.ChannelSequence.SubSequence[dwLoop].dChannelSpacingInHz);
                            }
                        }
                    }
                }
                sb.Append("\r\n");
                sb.Append("pSpecificParameters->eTimeDetector: " + pSpecificParameters.eTimeDetector);
                // When the format block is null, its four lines are left out, but eTimeDetector
                // before it and bUseRequestForMarker after it still print.
                if (pSpecificParameters.PowerValueFormatSpec != null)
                {
                    sb.Append("\r\n");
                    sb.Append("pSpecificParameters->PowerValueFormatSpec->wMaxPowerInteger: " + pSpecificParameters.PowerValueFormatSpec.wMaxPowerInteger);
                    sb.Append("\r\n");
                    sb.Append("pSpecificParameters->PowerValueFormatSpec->fMinPowerValueInDBm: " + pSpecificParameters.PowerValueFormatSpec.fMinPowerValueInDBm);
                    sb.Append("\r\n");
                    sb.Append("pSpecificParameters->PowerValueFormatSpec->fPowerResolutionInDB: " + pSpecificParameters.PowerValueFormatSpec.fPowerResolutionInDB);
                    sb.Append("\r\n");
                    sb.Append("pSpecificParameters->PowerValueFormatSpec->ePowerWithOverflowFormat: " + pSpecificParameters.PowerValueFormatSpec.ePowerWithOverflowFormat);
                }
                sb.Append("\r\n");
                sb.Append("pSpecificParameters->bUseRequestForMarker: " + pSpecificParameters.bUseRequestForMarker);
            }
            sb.Append("\r\n");
            sb.Append("dwCountOfPowerWithOverflowValues: " + dwCountOfPowerWithOverflowValues);
            uint dwCount1 = dwCountOfPowerWithOverflowValues;
            if (dwCount1 > 0)
            {
                // The count field drives the loop. A count of 2 prints
                // pwPowerWithOverflowValues[0] and [1]. A count above the array length throws, and
                // so does a null array with a non-zero count.
                for (uint dwLoop = 0; (dwLoop < (dwCountOfPowerWithOverflowValues)); ++dwLoop)
                {
                    sb.Append("\r\n");
                    sb.Append("pwPowerWithOverflowValues[" + dwLoop + "]: " + pwPowerWithOverflowValues[dwLoop]);
                }
            }
            // Marker lines print whenever the marker object exists, whatever bUseRequestForMarker
            // says.
            if (pMarkerResult != null)
            {
                sb.Append("\r\n");
                sb.Append("pMarkerResult->dMarkerFrequencyInHz: " + pMarkerResult.dMarkerFrequencyInHz);
                sb.Append("\r\n");
                sb.Append("pMarkerResult->wMinResultValue: " + pMarkerResult.wMinResultValue);
                sb.Append("\r\n");
                sb.Append("pMarkerResult->wMaxResultValue: " + pMarkerResult.wMaxResultValue);
            }
            sb.Append("\r\n");
            sb.Append("bOverflowIndicator: " + bOverflowIndicator);

            return sb.ToString();
        }
    }
}
