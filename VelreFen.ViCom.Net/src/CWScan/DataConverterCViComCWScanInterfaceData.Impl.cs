/*
 * Copies CW scan channel settings field by field between the managed and native layouts, in both
 * directions. The native direction fills a caller-supplied struct and allocates the filter,
 * transfer function and frequency tables on NativeHeap. It sets each pointer to null when its
 * count is zero, so the paired CleanUp has a definite state to free. The managed direction builds
 * arrays sized by the native counts and skips any table whose native pointer is null. The settings
 * conversion nests the channel settings conversion, and limit ranges are copied into a new SRange.
 */
using System;

namespace VelreFen.ViCom.Net.CWScan
{
    /// <summary>
    /// The missing half of the CWScan converter: settings to native and back, and the limits.
    /// </summary>
    public partial class DataConverterCViComCWScanInterfaceData
    {
        /// <summary>
        /// Fills returnValue; the filter, transfer function and frequency tables are allocated here
        /// and freed by CleanUp.
        /// </summary>
        public unsafe ViCom.CWScan.SChannelSettings* Convert2Cpp(ViCom.CWScan.SChannelSettings* returnValue, SChannelSettings inputValue)
        {
            // One index serves all three copy loops.
            UInt32 ui;

            returnValue->dwFrontEndSelectionMask = inputValue.dwFrontEndSelectionMask;
            returnValue->sAttenuation.bAutoAttenuation = inputValue.sAttenuation.bAutoAttenuation;
            // Enums are cast by numeric value, so the managed and native enum types must keep the
            // same numbers.
            returnValue->sAttenuation.eAttenuation = (ViCom.CWScan.SAttenuation.Attenuation.Type)inputValue.sAttenuation.eAttenuation;
            returnValue->dwMeasRatePer1000Sec = inputValue.dwMeasRatePer1000Sec;
            returnValue->sMeasurementTimeDetector.dwMeasTimeInNs = inputValue.sMeasurementTimeDetector.dwMeasTimeInNs;
            returnValue->sMeasurementTimeDetector.eDetector = (ViCom.CWScan.SMeasurementTimeDetector.Detector.Type)inputValue.sMeasurementTimeDetector.eDetector;

            returnValue->sChannelFilter.dwCountOfFilters = inputValue.sChannelFilter.dwCountOfFilters;
            // Set to null first, so a zero count leaves a null pointer whatever the struct held
            // before.
            returnValue->sChannelFilter.pFilters = null;
            if (inputValue.sChannelFilter.dwCountOfFilters > 0)
            {
                // The size is count times element size: 3 filters take 3 * sizeof(SFilter) bytes.
                // The count is cast to int for the allocation.
                returnValue->sChannelFilter.pFilters = (ViCom.CWScan.SChannelFilter.SFilter*)NativeHeap.Alloc((int)inputValue.sChannelFilter.dwCountOfFilters * sizeof(ViCom.CWScan.SChannelFilter.SFilter));
                // The loop reads the managed filter array up to dwCountOfFilters, so that array
                // must hold at least that many elements, or indexing throws before the native call
                // is made.
                for (ui = 0; ui < inputValue.sChannelFilter.dwCountOfFilters; ui++)
                {
                    returnValue->sChannelFilter.pFilters[ui].dwFrequencySpacingInHz = inputValue.sChannelFilter.pFilters[ui].dwFrequencySpacingInHz;
                    returnValue->sChannelFilter.pFilters[ui].dwCountOfSteps = inputValue.sChannelFilter.pFilters[ui].dwCountOfSteps;
                    returnValue->sChannelFilter.pFilters[ui].dwStartIndex = inputValue.sChannelFilter.pFilters[ui].dwStartIndex;
                }
            }
            returnValue->sChannelFilter.dwCountOfBufferElements = inputValue.sChannelFilter.dwCountOfBufferElements;
            returnValue->sChannelFilter.pfTransferFunctionBuffer = null;
            if (inputValue.sChannelFilter.dwCountOfBufferElements > 0)
            {
                // With 4 elements this allocates 4 * sizeof(float) = 16 bytes.
                returnValue->sChannelFilter.pfTransferFunctionBuffer = (float*)NativeHeap.Alloc((int)inputValue.sChannelFilter.dwCountOfBufferElements * sizeof(float));
                // As with the filters, the managed buffer must hold at least
                // dwCountOfBufferElements values.
                for (ui = 0; ui < inputValue.sChannelFilter.dwCountOfBufferElements; ui++)
                {
                    returnValue->sChannelFilter.pfTransferFunctionBuffer[ui] = inputValue.sChannelFilter.pfTransferFunctionBuffer[ui];
                }
            }

            returnValue->dwCount = inputValue.dwCount;
            returnValue->pTableOfFrequencySetting = null;
            if (inputValue.dwCount > 0)
            {
                returnValue->pTableOfFrequencySetting = (ViCom.CWScan.SFrequencySetting*)NativeHeap.Alloc((int)inputValue.dwCount * sizeof(ViCom.CWScan.SFrequencySetting));
                // dwCount entries are read from the managed frequency table, so the count must not
                // exceed that table's length.
                for (ui = 0; ui < inputValue.dwCount; ui++)
                {
                    returnValue->pTableOfFrequencySetting[ui].dCenterFrequencyInHz = inputValue.pTableOfFrequencySetting[ui].dCenterFrequencyInHz;
                    returnValue->pTableOfFrequencySetting[ui].dwBandwidthInHz = inputValue.pTableOfFrequencySetting[ui].dwBandwidthInHz;
                    returnValue->pTableOfFrequencySetting[ui].dwChannelFilterIndex = inputValue.pTableOfFrequencySetting[ui].dwChannelFilterIndex;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Builds a new managed settings object. Each managed table is created only when its native
        /// pointer is non-null, with its length taken from the matching native count. Otherwise the
        /// table stays unset, while the count is still copied.
        /// </summary>
        public unsafe SChannelSettings Convert2M(ViCom.CWScan.SChannelSettings* inputValue)
        {
            UInt32 ui;
            SChannelSettings returnValue = new SChannelSettings();

            returnValue.dwFrontEndSelectionMask = inputValue->dwFrontEndSelectionMask;
            returnValue.sAttenuation.bAutoAttenuation = inputValue->sAttenuation.bAutoAttenuation;
            returnValue.sAttenuation.eAttenuation = (SAttenuation.Attenuation.Type)inputValue->sAttenuation.eAttenuation;
            returnValue.dwMeasRatePer1000Sec = inputValue->dwMeasRatePer1000Sec;
            returnValue.sMeasurementTimeDetector.dwMeasTimeInNs = inputValue->sMeasurementTimeDetector.dwMeasTimeInNs;
            returnValue.sMeasurementTimeDetector.eDetector = (SMeasurementTimeDetector.Detector.Type)inputValue->sMeasurementTimeDetector.eDetector;

            returnValue.sChannelFilter.dwCountOfFilters = inputValue->sChannelFilter.dwCountOfFilters;
            // A null native table with a nonzero count yields a count without an array, so count
            // and array can disagree in the managed result.
            if (inputValue->sChannelFilter.pFilters != null)
            {
                returnValue.sChannelFilter.pFilters = new SChannelFilter.SFilter[inputValue->sChannelFilter.dwCountOfFilters];
                for (ui = 0; ui < inputValue->sChannelFilter.dwCountOfFilters; ui++)
                {
                    returnValue.sChannelFilter.pFilters[ui] = new SChannelFilter.SFilter();
                    returnValue.sChannelFilter.pFilters[ui].dwFrequencySpacingInHz = inputValue->sChannelFilter.pFilters[ui].dwFrequencySpacingInHz;
                    returnValue.sChannelFilter.pFilters[ui].dwCountOfSteps = inputValue->sChannelFilter.pFilters[ui].dwCountOfSteps;
                    returnValue.sChannelFilter.pFilters[ui].dwStartIndex = inputValue->sChannelFilter.pFilters[ui].dwStartIndex;
                }
            }
            returnValue.sChannelFilter.dwCountOfBufferElements = inputValue->sChannelFilter.dwCountOfBufferElements;
            if (inputValue->sChannelFilter.pfTransferFunctionBuffer != null)
            {
                // The array length comes from the count: 8 elements give a float[8] filled from
                // the native buffer.
                returnValue.sChannelFilter.pfTransferFunctionBuffer = new float[inputValue->sChannelFilter.dwCountOfBufferElements];
                for (ui = 0; ui < inputValue->sChannelFilter.dwCountOfBufferElements; ui++)
                {
                    returnValue.sChannelFilter.pfTransferFunctionBuffer[ui] = inputValue->sChannelFilter.pfTransferFunctionBuffer[ui];
                }
            }

            returnValue.dwCount = inputValue->dwCount;
            if (inputValue->pTableOfFrequencySetting != null)
            {
                returnValue.pTableOfFrequencySetting = new SFrequencySetting[inputValue->dwCount];
                for (ui = 0; ui < inputValue->dwCount; ui++)
                {
                    returnValue.pTableOfFrequencySetting[ui] = new SFrequencySetting();
                    returnValue.pTableOfFrequencySetting[ui].dCenterFrequencyInHz = inputValue->pTableOfFrequencySetting[ui].dCenterFrequencyInHz;
                    returnValue.pTableOfFrequencySetting[ui].dwBandwidthInHz = inputValue->pTableOfFrequencySetting[ui].dwBandwidthInHz;
                    returnValue.pTableOfFrequencySetting[ui].dwChannelFilterIndex = inputValue->pTableOfFrequencySetting[ui].dwChannelFilterIndex;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Copies the receiver index and buffer depth directly and converts the embedded channel
        /// settings through the overload above.
        /// </summary>
        public unsafe SSettings Convert2M(ViCom.CWScan.SSettings* inputValue)
        {
            SSettings returnValue = new SSettings();
            returnValue.dwReceiverIndex = inputValue->dwReceiverIndex;
            returnValue.ResultBufferDepth.dwValue = inputValue->ResultBufferDepth.dwValue;
            // The address of the embedded struct is passed, so the nested tables are read in place
            // from the native settings.
            returnValue.ChannelSettings = Convert2M(&inputValue->ChannelSettings);
            return returnValue;
        }

        public unsafe SRange<UInt32> Convert2M(ViCom.SRange<UInt32>* inputValue)
        {
            // The argument order is minimum, maximum, default.
            return new SRange<UInt32>(inputValue->minimum, inputValue->maximum, inputValue->defaultValue);
        }
    }
}
