/*
 * Converts LTE data between managed classes and native structs through one shared instance.
 * Convert2Cpp fills native structs that the caller supplies, or casts enums. Convert2M builds
 * managed objects from native pointers. CleanUp frees native buffers held by a converted struct. A
 * native struct passed to CleanUp should be paired with the managed value it came from, because
 * the SChannelSettings overload takes its element count from that value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VelreFen.ViCom.Net.LTE;

namespace VelreFen.ViCom.Net.LTE
{
    public partial class DataConverterCViComLteInterfaceData
    {
        private static DataConverterCViComLteInterfaceData s_instance = null;

        /// <summary>
        /// The first call creates the instance, and every later call returns that same object. The
        /// private constructor makes this the only way to obtain one.
        /// </summary>
        public static DataConverterCViComLteInterfaceData Instance()
        {
            if (null != s_instance)
            {
                return s_instance;
            }
            else
            {
                s_instance = new DataConverterCViComLteInterfaceData();
                return s_instance;
            }
        }

        private DataConverterCViComLteInterfaceData()
        {
        }

        /// <summary>
        /// Copies the five fields into the struct that returnValue points to and returns that same
        /// pointer. returnValue is not checked for null, so it must point to writable memory.
        /// </summary>
        unsafe public VelreFen.ViCom.LTE.SChannelState* Convert2Cpp(VelreFen.ViCom.LTE.SChannelState* returnValue, SChannelState inputValue)
        {
            returnValue->dNarrowbandScannerRateInHz = inputValue.dNarrowbandScannerRateInHz;
            returnValue->dWidebandScannerRateInHz = inputValue.dWidebandScannerRateInHz;
            returnValue->dMbmsScannerRateInHz = inputValue.dMbmsScannerRateInHz;
            returnValue->dwChannelIndex = inputValue.dwChannelIndex;
            returnValue->bIsEnabled = inputValue.bIsEnabled;
            return returnValue;
        }

        public VelreFen.ViCom.LTE.FrameStructureType.Type Convert2Cpp(FrameStructureType.Type inputValue)
        {
            // A plain numeric cast in which each value keeps its number. Both enums must number
            // their members alike, and an undefined number passes through unchanged.
            return (VelreFen.ViCom.LTE.FrameStructureType.Type)inputValue;
        }

        /// <summary>
        /// Frees the native bit stream buffer. The managed inputValue is not read.
        /// </summary>
        unsafe public void CleanUp(VelreFen.ViCom.LTE.SL3DecoderRequest* returnValue, SL3DecoderRequest inputValue)
        {
            DotNetToCpp.CleanUp(returnValue->pbBitStream);
        }

        unsafe public void CleanUp(VelreFen.ViCom.LTE.SDemodRequests* returnValue, SDemodRequests inputValue)
        {
            var pDemodRequestsValue = returnValue->pDemodRequests;
            // The buffer is freed only when it was allocated, so an empty request list is
            // skipped.
            if (pDemodRequestsValue != null)
            {
                DotNetToCpp.CleanUp(pDemodRequestsValue);
            }
        }

        /// <summary>
        /// There is nothing to free, because Convert2Cpp for this struct copies only scalar fields.
        /// </summary>
        unsafe public void CleanUp(VelreFen.ViCom.LTE.SChannelState* returnValue, SChannelState inputValue)
        {
        }

        unsafe public void CleanUp(VelreFen.ViCom.LTE.SDemodulationSettings* returnValue, SDemodulationSettings inputValue)
        {
            var pDemodRequestsValue = returnValue->sStartMeasurementRequests.pDemodRequests;
            if (pDemodRequestsValue != null)
            {
                DotNetToCpp.CleanUp(pDemodRequestsValue);
            }
        }

        unsafe public void CleanUp(VelreFen.ViCom.LTE.SChannelSettings* returnValue, SChannelSettings inputValue)
        {
            var pTableOfFrequencySettingValue = returnValue->pTableOfFrequencySetting;
            if (pTableOfFrequencySettingValue != null)
            {
                // Each element is cleaned before the table itself is freed, since the elements are
                // reached through the table. The loop count comes from the managed array, not from
                // the native struct.
                for (int i = 0; i < inputValue.pTableOfFrequencySetting.Length; i++)
                    CleanUp(&pTableOfFrequencySettingValue[i], inputValue.pTableOfFrequencySetting[i]);
                DotNetToCpp.CleanUp(pTableOfFrequencySettingValue);
            }
        }

        public Technology.Type Convert2M(VelreFen.ViCom.Technology.Type inputValue)
        {
            return (Technology.Type)inputValue;
        }

        unsafe public String Convert2M(sbyte* inputValue)
        {
            return new string(inputValue);
        }

        unsafe public SL3DecoderResult Convert2M(VelreFen.ViCom.LTE.SL3DecoderResult* inputValue)
        {
            SL3DecoderResult returnValue = null;
            // A null native pointer yields a null result rather than an empty object.
            if (inputValue != null)
            {
                returnValue = new SL3DecoderResult();
                returnValue.ePDU = (Pdu.Type)inputValue->ePDU;
                returnValue.dwStringLength = inputValue->dwStringLength;
                // The text is read up to its terminating zero byte. dwStringLength is copied but
                // does not bound this read.
                returnValue.pcPduText = new String(inputValue->pcPduText);
            }
            return returnValue;
        }
    }
}
