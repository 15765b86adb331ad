/*
 * Moves ACD settings into the native structures and copies native settings and results back into
 * managed objects. Convert2Cpp allocates the technology table on NativeHeap, copies each entry and
 * caps dwCount at the number of entries, so it must be paired with CleanUp once the native call is
 * done. The Convert2M overloads build fresh managed objects. SSettings hands its embedded settings
 * to the SAcdSettings overload, and SMeasResult walks the native channel list, copying each
 * optional field only where its pointer is set.
 */
using System;
using System.Collections.Generic;

namespace VelreFen.ViCom.Net.ACD
{
    // The missing half of the ACD converter: settings to native and back, and the native result.
    public partial class DataConverterCViComAcdInterfaceData
    {
        /// <summary>
        /// Converts SAcdSettings to the native settings; the technology table is taken from the
        /// native heap and given back by CleanUp.
        /// </summary>
        unsafe public void Convert2Cpp(VelreFen.ViCom.ACD.SAcdSettings* returnValue, ACD.SAcdSettings inputValue)
        {
            // A null managed array counts as zero entries and leaves the native table null.
            uint count = inputValue.paTechnologies == null ? 0u : (uint)inputValue.paTechnologies.Length;
            // dwCount is copied before the clamp below. dwCount 5 with three entries ends as 3,
            // while 2 with three entries stays 2 although all three entries are copied.
            returnValue->dwCount = inputValue.dwCount;
            returnValue->paTechnologies = null;
            if (count > 0)
            {
                // One block of count elements is allocated, its size computed in int as count
                // times the native element size.
                returnValue->paTechnologies = (VelreFen.ViCom.ACD.STechnologySettings*)NativeHeap.Alloc((int)count * sizeof(VelreFen.ViCom.ACD.STechnologySettings));
                for (int i = 0; i < count; i++)
                {
                    // The technology and the mode enums below are cast by number, with no check
                    // that the value is named on the other side.
                    returnValue->paTechnologies[i].enTechnology = (VelreFen.ViCom.Technology.Type)inputValue.paTechnologies[i].enTechnology;
                    returnValue->paTechnologies[i].u64BandIdMask1 = inputValue.paTechnologies[i].u64BandIdMask1;
                    returnValue->paTechnologies[i].u64BandIdMask2 = inputValue.paTechnologies[i].u64BandIdMask2;
                    returnValue->paTechnologies[i].u64BandIdMask3 = inputValue.paTechnologies[i].u64BandIdMask3;
                }
            }
            // a count beyond the table would let the native side read past it
            if (returnValue->dwCount > count)
                returnValue->dwCount = count;
            returnValue->enMeasurementMode = (VelreFen.ViCom.ACD.SAcdSettings.MeasurementMode.Type)inputValue.enMeasurementMode;
            returnValue->enNrMode = (VelreFen.ViCom.ACD.SAcdSettings.NrMode.Type)inputValue.enNrMode;
            returnValue->enSensitivity = (VelreFen.ViCom.ACD.SAcdSettings.Sensitivity.Type)inputValue.enSensitivity;
            returnValue->dwNumberOfTrialsPerChannel = inputValue.dwNumberOfTrialsPerChannel;
            returnValue->dwMinimumDetectedBwInHz = inputValue.dwMinimumDetectedBwInHz;
            returnValue->dwFrontEndSelectionMask = inputValue.dwFrontEndSelectionMask;
        }

        unsafe public ACD.SAcdSettings Convert2M(VelreFen.ViCom.ACD.SAcdSettings* inputValue)
        {
            ACD.SAcdSettings result = new ACD.SAcdSettings();
            result.dwCount = inputValue->dwCount;
            // The array length is dwCount, taken as the native table's length, or 0 when the table
            // is null whatever dwCount says.
            result.paTechnologies = new STechnologySettings[inputValue->paTechnologies == null ? 0 : inputValue->dwCount];
            for (int i = 0; i < result.paTechnologies.Length; i++)
            {
                result.paTechnologies[i] = new STechnologySettings();
                // Technology goes through its own Convert2M overload instead of a cast.
                result.paTechnologies[i].enTechnology = Convert2M(inputValue->paTechnologies[i].enTechnology);
                result.paTechnologies[i].u64BandIdMask1 = inputValue->paTechnologies[i].u64BandIdMask1;
                result.paTechnologies[i].u64BandIdMask2 = inputValue->paTechnologies[i].u64BandIdMask2;
                result.paTechnologies[i].u64BandIdMask3 = inputValue->paTechnologies[i].u64BandIdMask3;
            }
            result.enMeasurementMode = (ACD.SAcdSettings.MeasurementMode.Type)inputValue->enMeasurementMode;
            result.enNrMode = (ACD.SAcdSettings.NrMode.Type)inputValue->enNrMode;
            result.enSensitivity = (ACD.SAcdSettings.Sensitivity.Type)inputValue->enSensitivity;
            result.dwNumberOfTrialsPerChannel = inputValue->dwNumberOfTrialsPerChannel;
            result.dwMinimumDetectedBwInHz = inputValue->dwMinimumDetectedBwInHz;
            result.dwFrontEndSelectionMask = inputValue->dwFrontEndSelectionMask;
            return result;
        }

        unsafe public ACD.SSettings Convert2M(VelreFen.ViCom.ACD.SSettings* inputValue)
        {
            ACD.SSettings result = new ACD.SSettings();
            result.ResultBufferDepth.dwValue = inputValue->ResultBufferDepth.dwValue;
            // The embedded settings are converted in place through their address, reusing the
            // SAcdSettings overload.
            result.AcdSettings = Convert2M(&inputValue->AcdSettings);
            return result;
        }

        /// <summary>
        /// Converts the native result; a null native pointer stays null in the managed channel.
        /// </summary>
        unsafe public ACD.SMeasResult Convert2M(VelreFen.ViCom.ACD.SMeasResult* inputValue)
        {
            ACD.SMeasResult result = new ACD.SMeasResult();
            result.dwPcTimeStampInMs = inputValue->dwPcTimeStampInMs;
            // The null check is in the loop condition, so a null list with a nonzero
            // dwCountOfChannels yields no channels.
            for (uint i = 0; inputValue->ListOfChannels != null && i < inputValue->dwCountOfChannels; i++)
            {
                VelreFen.ViCom.ACD.SMeasResult.SChannel* pElement = &inputValue->ListOfChannels[i];
                ACD.SMeasResult.SChannel tempElement = new ACD.SMeasResult.SChannel();
                tempElement.u64FrequencyInHz = pElement->u64FrequencyInHz;
                tempElement.enState = (ACD.SMeasResult.SChannel.State.Type)pElement->enState;
                // Each optional native pointer is read only when set. An unset one leaves the
                // managed field as the new SChannel has it, except the network operator, which is
                // set to null explicitly.
                if (pElement->penTechnology != null)
                    tempElement.penTechnology = Convert2M(*pElement->penTechnology);
                if (pElement->pwBandId != null)
                    tempElement.pwBandId = *pElement->pwBandId;
                if (pElement->pdwBandwidthInHz != null)
                    tempElement.pdwBandwidthInHz = *pElement->pdwBandwidthInHz;
                tempElement.bBandwidthConfirmed = pElement->bBandwidthConfirmed;
                if (pElement->pfRssiInDBm != null)
                    tempElement.pfRssiInDBm = *pElement->pfRssiInDBm;
                if (pElement->pdwPcTimeStampInMs != null)
                    tempElement.pdwPcTimeStampInMs = *pElement->pdwPcTimeStampInMs;
                if (pElement->pNetworkOperator != null)
                {
                    tempElement.pNetworkOperator.wMCC = pElement->pNetworkOperator->wMCC;
                    tempElement.pNetworkOperator.wMNC = pElement->pNetworkOperator->wMNC;
                }
                else
                    tempElement.pNetworkOperator = null;
                tempElement.enDirection = (ACD.SMeasResult.SChannel.Direction.Type)pElement->enDirection;
                // Channels are appended in the native list's order.
                result.ListOfChannels.Add(tempElement);
            }
            return result;
        }
    }
}
