/*
 * Copies RFSCAN data between managed objects and native structs in both directions. Convert2Cpp
 * fills a native channel filter that the caller supplies, and puts its scaling table on the native
 * heap. The two Convert2M overloads build new managed objects from native pointers. The
 * measurement-result overload calls the request overload for its nested parameters. Every array is
 * copied element by element, so the managed results hold values only and no pointers into native
 * memory.
 */
using System;

namespace VelreFen.ViCom.Net.RFSCAN
{
    /// <summary>
    /// The missing half of the RFSCAN converter: the channel filter, the request read back and the result.
    /// </summary>
    public partial class DataConverterCViComRFScanInterfaceData
    {
        /// <summary>
        /// The scaling table is allocated here and freed by CleanUp.
        /// </summary>
        public unsafe VelreFen.ViCom.RFSCAN.SChannelFilter* Convert2Cpp(VelreFen.ViCom.RFSCAN.SChannelFilter* returnValue, SChannelFilter inputValue)
        {
            // Scalar fields are copied as they are; dwCountOfInterpolatingPoints is not checked
            // against the length of the scaling array.
            returnValue->wFilterTag = inputValue.wFilterTag;
            returnValue->dFrequencySpacingInHz = inputValue.dFrequencySpacingInHz;
            returnValue->dwCountOfInterpolatingPoints = inputValue.dwCountOfInterpolatingPoints;
            // Cleared first so that a null or empty managed array leaves a null pointer instead of
            // whatever the caller's struct held.
            returnValue->fPositiveLobePowerScaling = null;
            if (inputValue.fPositiveLobePowerScaling != null && inputValue.fPositiveLobePowerScaling.Length > 0)
            {
                // The table is sized by the managed array's Length, not by
                // dwCountOfInterpolatingPoints: 3 floats give 3 * 4 = 12 bytes.
                returnValue->fPositiveLobePowerScaling = (float*)NativeHeap.Alloc(inputValue.fPositiveLobePowerScaling.Length * sizeof(float));
                for (int i = 0; i < inputValue.fPositiveLobePowerScaling.Length; i++)
                {
                    returnValue->fPositiveLobePowerScaling[i] = inputValue.fPositiveLobePowerScaling[i];
                }
            }
            return returnValue;
        }

        /// <summary>
        /// The request as the native layer echoes it; only the branch of the union that
        /// eFreqPostProcess names is read.
        /// </summary>
        public unsafe SSpecificParameters Convert2M(VelreFen.ViCom.RFSCAN.SSpecificParameters* inputValue)
        {
            // Stays null when the native pointer is null, which is how a measurement result
            // without parameters comes out.
            SSpecificParameters returnValue = null;
            if (inputValue != null)
            {
                returnValue = new SSpecificParameters();
                returnValue.wRequestIdentifier = inputValue->wRequestIdentifier;
                returnValue.dwCountOfRequests = inputValue->dwCountOfRequests;
                returnValue.dwTimeBetweenRequestsInMs = inputValue->dwTimeBetweenRequestsInMs;
                // The cast takes the numeric value without validation, so a native value with no
                // named member passes through unchanged.
                returnValue.eFreqPostProcess = (SSpecificParameters.etFreqPostProcess)inputValue->eFreqPostProcess;
                // If the value is neither SPECTRUM_DISPLAY nor CHANNEL_SEQUENCE, no branch is
                // copied and FreqPostProcess keeps what the constructor gave it.
                if (returnValue.eFreqPostProcess == SSpecificParameters.etFreqPostProcess.SPECTRUM_DISPLAY)
                {
                    returnValue.FreqPostProcess.SpectrumDisplay.dMinFrequencyInHz = inputValue->SpectrumDisplay.dMinFrequencyInHz;
                    returnValue.FreqPostProcess.SpectrumDisplay.dMaxFrequencyInHz = inputValue->SpectrumDisplay.dMaxFrequencyInHz;
                    returnValue.FreqPostProcess.SpectrumDisplay.dwCountOfDisplayLines = inputValue->SpectrumDisplay.dwCountOfDisplayLines;
                    returnValue.FreqPostProcess.SpectrumDisplay.eFreqDetector = (SSpecificParameters.UFreqPostProcess.SSpectrumDisplay.etFreqDetector)inputValue->SpectrumDisplay.eFreqDetector;
                }
                if (returnValue.eFreqPostProcess == SSpecificParameters.etFreqPostProcess.CHANNEL_SEQUENCE)
                {
                    SSpecificParameters.UFreqPostProcess.SChannelSequence sequence = returnValue.FreqPostProcess.ChannelSequence;
                    sequence.wFilterTag = inputValue->ChannelSequence.wFilterTag;
                    sequence.dwCountOfSubSequences = inputValue->ChannelSequence.dwCountOfSubSequences;
                    // The array and the loop both use dwCountOfSubSequences, so the native
                    // SubSequence must hold that many entries. With 2, the loop reads entries 0
                    // and 1; with 0, the array is empty and the native pointer is never touched.
                    sequence.SubSequence = new SSpecificParameters.UFreqPostProcess.SChannelSequence.SSubSequence[sequence.dwCountOfSubSequences];
                    for (uint i = 0; i < sequence.dwCountOfSubSequences; i++)
                    {
                        sequence.SubSequence[i] = new SSpecificParameters.UFreqPostProcess.SChannelSequence.SSubSequence();
                        sequence.SubSequence[i].dwChannelCount = inputValue->ChannelSequence.SubSequence[i].dwChannelCount;
                        sequence.SubSequence[i].dFirstCenterFreqInHz = inputValue->ChannelSequence.SubSequence[i].dFirstCenterFreqInHz;
                        sequence.SubSequence[i].dChannelSpacingInHz = inputValue->ChannelSequence.SubSequence[i].dChannelSpacingInHz;
                    }
                }
                // These fields sit outside the union and are copied whatever eFreqPostProcess
                // says.
                returnValue.eTimeDetector = (SSpecificParameters.etTimeDetector)inputValue->eTimeDetector;
                returnValue.PowerValueFormatSpec.wMaxPowerInteger = inputValue->PowerValueFormatSpec.wMaxPowerInteger;
                returnValue.PowerValueFormatSpec.fMinPowerValueInDBm = inputValue->PowerValueFormatSpec.fMinPowerValueInDBm;
                returnValue.PowerValueFormatSpec.fPowerResolutionInDB = inputValue->PowerValueFormatSpec.fPowerResolutionInDB;
                returnValue.PowerValueFormatSpec.ePowerWithOverflowFormat = (SSpecificParameters.SPowerValueFormatSpec.etPowerWithOverflowFormat)inputValue->PowerValueFormatSpec.ePowerWithOverflowFormat;
                returnValue.bUseRequestForMarker = inputValue->bUseRequestForMarker;
            }
            return returnValue;
        }

        /// <summary>
        /// A null native pointer gives a null result; a missing marker result stays null.
        /// </summary>
        public unsafe SMeasResult Convert2M(VelreFen.ViCom.RFSCAN.SMeasResult* inputValue)
        {
            SMeasResult returnValue = null;
            if (inputValue != null)
            {
                returnValue = new SMeasResult();
                returnValue.dwPcTimeStampInMs = inputValue->dwPcTimeStampInMs;
                // Goes through the overload above, so a null pSpecificParameters yields a null
                // managed value.
                returnValue.pSpecificParameters = Convert2M(inputValue->pSpecificParameters);
                returnValue.dwCountOfPowerWithOverflowValues = inputValue->dwCountOfPowerWithOverflowValues;
                // The length comes from dwCountOfPowerWithOverflowValues; a count of 0 gives an
                // empty array, and pwPowerWithOverflowValues is never dereferenced.
                returnValue.pwPowerWithOverflowValues = new UInt16[inputValue->dwCountOfPowerWithOverflowValues];
                for (uint i = 0; i < inputValue->dwCountOfPowerWithOverflowValues; i++)
                {
                    returnValue.pwPowerWithOverflowValues[i] = inputValue->pwPowerWithOverflowValues[i];
                }
                returnValue.pMarkerResult = null;
                if (inputValue->pMarkerResult != null)
                {
                    // A marker that is present is copied into a new managed object, so the result
                    // keeps no reference to the native marker.
                    returnValue.pMarkerResult = new SMeasResult.SMarkerResult();
                    returnValue.pMarkerResult.dMarkerFrequencyInHz = inputValue->pMarkerResult->dMarkerFrequencyInHz;
                    returnValue.pMarkerResult.wMinResultValue = inputValue->pMarkerResult->wMinResultValue;
                    returnValue.pMarkerResult.wMaxResultValue = inputValue->pMarkerResult->wMaxResultValue;
                }
                returnValue.bOverflowIndicator = inputValue->bOverflowIndicator;
            }
            return returnValue;
        }
    }
}
