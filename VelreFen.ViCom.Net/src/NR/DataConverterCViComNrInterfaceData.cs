/*
 * Converts NR data between managed objects and native structs and frees the native memory that
 * conversion leaves behind. Convert2Cpp fills native structs that the caller supplies or casts
 * enums. CleanUp hands the native array pointers in those structs to NRFreeMem after use.
 * Convert2M turns native enums, C strings and decoder results into managed values. A single
 * instance is shared through Instance().
 */
using System;

namespace VelreFen.ViCom.Net.NR
{
    public partial class DataConverterCViComNrInterfaceData
    {
        private static DataConverterCViComNrInterfaceData s_instance = null;

        public static DataConverterCViComNrInterfaceData Instance()
        {
            // The instance is built on the first call and reused on every later call.
            return (s_instance != null) ? s_instance : (s_instance = new DataConverterCViComNrInterfaceData());
        }

        private DataConverterCViComNrInterfaceData()
        {
        }

        /// <summary>
        /// Copies the three state fields into the caller's native struct and returns the same
        /// pointer, so the call can be used inline.
        /// </summary>
        public unsafe VelreFen.ViCom.NR.SChannelState* Convert2Cpp(VelreFen.ViCom.NR.SChannelState* returnValue, VelreFen.ViCom.Net.NR.SChannelState inputValue)
        {
            returnValue->bIsEnabled = inputValue.bIsEnabled;
            returnValue->dwChannelIndex = inputValue.dwChannelIndex;
            returnValue->dMeasRateInHz = inputValue.dMeasRateInHz;
            return returnValue;
        }

        public VelreFen.ViCom.NR.SSBPattern.Type Convert2Cpp(VelreFen.ViCom.Net.NR.SSBPattern.Type inputValue)
        {
            // A plain cast keeps the numeric value. C# does not check enum casts, so a value with
            // no match passes through unchanged.
            return ((VelreFen.ViCom.NR.SSBPattern.Type)inputValue);
        }

        public VelreFen.ViCom.NR.SFrequencySetting.CellDefiningSSB.FrameStructureType.Type Convert2Cpp(VelreFen.ViCom.Net.NR.SFrequencySetting.CellDefiningSSB.FrameStructureType.Type inputValue)
        {
            return ((VelreFen.ViCom.NR.SFrequencySetting.CellDefiningSSB.FrameStructureType.Type)inputValue);
        }

        /// <summary>
        /// The managed inputValue is not used. Only the native bitstream buffer is released, and a
        /// null pointer is skipped.
        /// </summary>
        public unsafe void CleanUp(VelreFen.ViCom.NR.SL3DecoderRequest* returnValue, VelreFen.ViCom.Net.NR.SL3DecoderRequest inputValue)
        {
            void* ptr = returnValue->pbBitStream;
            if(ptr != null)
            {
                NRFreeMem(new IntPtr(ptr));
            }
        }
        
        public unsafe void CleanUp(VelreFen.ViCom.NR.SDemodRequests* returnValue, VelreFen.ViCom.Net.NR.SDemodRequests inputValue)
        {
            void* ptr = returnValue->pDemodRequests;
            if(ptr != null)
            {
                NRFreeMem(new IntPtr(ptr));
            }
        }

        /// <summary>
        /// Nothing is freed here, because Convert2Cpp fills this struct with plain values only.
        /// </summary>
        public unsafe void CleanUp(VelreFen.ViCom.NR.SChannelState* returnValue, VelreFen.ViCom.Net.NR.SChannelState inputValue)
        {
        }

        /// <summary>
        /// Frees only the request array of sStartMeasurementRequests held in the demodulation
        /// settings.
        /// </summary>
        public unsafe void CleanUp(VelreFen.ViCom.NR.SDemodulationSettings* returnValue, VelreFen.ViCom.Net.NR.SDemodulationSettings inputValue)
        {
            void* ptr = returnValue->sStartMeasurementRequests.pDemodRequests;
            if(ptr != null)
            {
                NRFreeMem(new IntPtr(ptr));
            }
        }

        public unsafe void CleanUp(VelreFen.ViCom.NR.SChannelSettings* returnValue, VelreFen.ViCom.Net.NR.SChannelSettings inputValue)
        {
            void* ptr = returnValue->pTableOfFrequencySetting;
            if(ptr != null)
            {
                NRFreeMem(new IntPtr(ptr));
            }
        }

        public VelreFen.ViCom.Net.Technology.Type Convert2M(VelreFen.ViCom.Technology.Type inputValue)
        {
            return ((VelreFen.ViCom.Net.Technology.Type)inputValue);
        }

        /// <summary>
        /// Reads the native characters up to the terminating null. A null pointer gives an empty
        /// string.
        /// </summary>
        public unsafe String Convert2M(sbyte* inputValue)
        {
            return new String(inputValue);
        }
        
        /// <summary>
        /// Returns null for a null pointer. Otherwise it builds a new managed result and copies the
        /// PDU kind, length and text.
        /// </summary>
        public unsafe VelreFen.ViCom.Net.NR.SL3DecoderResult Convert2M(VelreFen.ViCom.NR.SL3DecoderResult* inputValue)
        {
            VelreFen.ViCom.Net.NR.SL3DecoderResult returnValue = null;
            if(inputValue != null)
            {
                returnValue = new VelreFen.ViCom.Net.NR.SL3DecoderResult();
                returnValue.ePDU = ((VelreFen.ViCom.Net.NR.Pdu.Type)inputValue->ePDU);
                returnValue.dwStringLength = inputValue->dwStringLength;
                // The text is read up to its null terminator. dwStringLength is copied as-is and
                // does not bound the read.
                returnValue.pcPduText = new String(inputValue->pcPduText);
            }
            return returnValue;
        }
    }
}
