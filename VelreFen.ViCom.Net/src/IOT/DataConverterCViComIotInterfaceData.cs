/*
 * Converts values between the managed IOT types and their native counterparts, in both directions.
 * Struct conversions write into a native struct that the caller supplies. Enum conversions cast
 * the numeric value straight across. The CleanUp overloads free unmanaged buffers that the native
 * structs point to. Callers reach every member through the shared instance returned by Instance.
 */
using System;
using System.Runtime.InteropServices;

using VelreFen.ViCom.Net;
using VelreFen.ViCom.Net.IOT;

using VelreFen.Tools.Misc;

namespace VelreFen.ViCom.Net.IOT
{
    /// <summary>
    /// Singelton class for data conversion C++ to Managed .Net / C#
    /// </summary>
    public partial class DataConverterCViComIotInterfaceData
    {
        private static DataConverterCViComIotInterfaceData s_instance = null;
        /// <summary>
        /// Creates the converter the first time it is called and returns that same instance on
        /// every later call.
        /// </summary>
        public static DataConverterCViComIotInterfaceData Instance()
        {
            if (s_instance == null)
                s_instance = new DataConverterCViComIotInterfaceData();
            return s_instance;
        }

        private DataConverterCViComIotInterfaceData()
        {
        }

        /// <summary>
        /// Copies the three channel-state fields into the caller's native struct and returns the
        /// same pointer, so the call can be used inline. The caller owns the memory it points to.
        /// </summary>
        public unsafe VelreFen.ViCom.IOT.SChannelState* Convert2Cpp(VelreFen.ViCom.IOT.SChannelState* returnValue, SChannelState inputValue)
        {
            returnValue->dAvgBlockCountInHz = inputValue.dAvgBlockCountInHz;
            returnValue->dwChannelIndex = inputValue.dwChannelIndex;
            returnValue->bIsEnabled = inputValue.bIsEnabled;

            return returnValue;
        }

        /// <summary>
        /// A plain numeric cast, so each managed enum member keeps its meaning only while its value
        /// equals the native member's value.
        /// </summary>
        public VelreFen.ViCom.IOT.SFrequencySetting.OperationMode.Type Convert2Cpp(SFrequencySetting.OperationMode.Type inputValue)
        {
            return (VelreFen.ViCom.IOT.SFrequencySetting.OperationMode.Type)inputValue;
        }

        /// <summary>
        /// Frees the bit-stream buffer with no null check. Marshal.FreeHGlobal treats a zero
        /// pointer as a no-op, so an empty request is fine here.
        /// </summary>
        public unsafe void CleanUp(VelreFen.ViCom.IOT.SL3DecoderRequest* returnValue, SL3DecoderRequest inputValue)
        {
            Marshal.FreeHGlobal((IntPtr)returnValue->pbBitStream);
        }

        public unsafe void CleanUp(VelreFen.ViCom.IOT.SDemodRequests* returnValue, SDemodRequests inputValue)
        {
            if (returnValue->pDemodRequests != null)
            {
                Marshal.FreeHGlobal((IntPtr)returnValue->pDemodRequests);
            }
        }

        public unsafe void CleanUp(VelreFen.ViCom.IOT.SChannelState* returnValue, SChannelState inputValue)
        {
        }

        public unsafe void CleanUp(VelreFen.ViCom.IOT.SDemodulationSettings* returnValue, SDemodulationSettings inputValue)
        {
            if (returnValue->sStartMeasurementRequests.pDemodRequests != null)
            {
                Marshal.FreeHGlobal((IntPtr)returnValue->sStartMeasurementRequests.pDemodRequests);
            }
        }

        public unsafe void CleanUp(VelreFen.ViCom.IOT.SChannelSettings* returnValue, SChannelSettings inputValue)
        {
            if (returnValue->pTableOfFrequencySetting != null)
            {
                Marshal.FreeHGlobal((IntPtr)returnValue->pTableOfFrequencySetting);
            }
        }

        public Technology.Type Convert2M(VelreFen.ViCom.Technology.Type inputValue)
        {
            Technology.Type returnValue;
            returnValue = (Technology.Type)inputValue;
            return returnValue;
        }

        /// <summary>
        /// The string(sbyte*) constructor reads bytes up to the first zero byte, so the input must
        /// be zero-terminated.
        /// </summary>
        public unsafe string Convert2M(sbyte* inputValue)
        {
            return new string(inputValue);
        }

        /// <summary>
        /// A null native pointer gives a null result instead of an empty object. The text is read
        /// up to its zero terminator, and dwStringLength is copied across only as a number.
        /// </summary>
        public unsafe SL3DecoderResult Convert2M(VelreFen.ViCom.IOT.SL3DecoderResult* inputValue)
        {
            SL3DecoderResult returnValue = null;
            if (inputValue != null)
            {
                returnValue = new SL3DecoderResult();
                returnValue.ePDU = (Pdu.Type)inputValue->ePDU;
                returnValue.dwStringLength = inputValue->dwStringLength;
                returnValue.pcPduText = new string(inputValue->pcPduText);
            }
            return returnValue;
        }
    }
}
