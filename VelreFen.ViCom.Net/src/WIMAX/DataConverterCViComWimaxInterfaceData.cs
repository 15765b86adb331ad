/*
 * Provides one lazily created shared converter for WiMAX data. Its CleanUp overloads free
 * unmanaged memory that native request structures point to; in each overload the managed
 * inputValue is ignored or only passed on, and the native pointer decides what is freed. The
 * Convert2M overloads turn native enum values and zero-terminated byte strings into managed ones.
 */
using System;
using VelreFen.Tools;
using VelreFen.ViCom.WIMAX;

namespace VelreFen.ViCom.Net.WIMAX
{
    public partial class DataConverterCViComWimaxInterfaceData
    {
        /// <summary>
        /// The first call creates the instance, and every later call returns that same object.
        /// </summary>
        public static DataConverterCViComWimaxInterfaceData Instance()
        {
            if(s_instance!= null)
            {
                return s_instance;
            }

            s_instance = new DataConverterCViComWimaxInterfaceData();
            return s_instance;
        }

        private DataConverterCViComWimaxInterfaceData()
        {
        }

        /// <summary>
        /// Frees only the bit stream buffer; other members of the native request are left as they
        /// are.
        /// </summary>
        public unsafe void CleanUp(VelreFen.ViCom.WIMAX.SL3DecoderRequest* returnValue, VelreFen.ViCom.Net.WIMAX.SL3DecoderRequest inputValue)
        {
            NativeHeap.Free(returnValue->pbBitStream);
        }

        public unsafe void CleanUp(VelreFen.ViCom.WIMAX.SDemodRequests* returnValue, VelreFen.ViCom.Net.WIMAX.SDemodRequests inputValue)
        {
            // A null table means nothing was allocated, and freeing null does nothing.
            NativeHeap.Free(returnValue->pDemodRequests);
        }

        /// <summary>
        /// Hands the address of the nested start-measurement requests to the SDemodRequests
        /// overload, so the table pointer inside this native struct is the one that gets freed.
        /// </summary>
        public unsafe void CleanUp(VelreFen.ViCom.WIMAX.SDemodulationSettings* returnValue, VelreFen.ViCom.Net.WIMAX.SDemodulationSettings inputValue)
        {
            CleanUp(&returnValue->sStartMeasurementRequests, inputValue.sStartMeasurementRequests);
        }

        /// <summary>
        /// Frees only the frequency setting table that the native channel settings point to.
        /// </summary>
        public unsafe void CleanUp(VelreFen.ViCom.WIMAX.SChannelSettings* returnValue, VelreFen.ViCom.Net.WIMAX.SChannelSettings inputValue)
        {
            NativeHeap.Free(returnValue->pTableOfFrequencySetting);
        }

        /// <summary>
        /// The cast keeps the numeric value, so both Technology.Type enums must define matching
        /// member values.
        /// </summary>
        public Technology.Type Convert2M(VelreFen.ViCom.Technology.Type inputValue)
        {
            return (Technology.Type)inputValue;
        }

        /// <summary>
        /// Builds the string from the bytes up to the first zero byte.
        /// </summary>
        public unsafe String Convert2M(SByte* inputValue)
        {
            return new String(inputValue);
        }

        private static DataConverterCViComWimaxInterfaceData s_instance = null;
    }
}
