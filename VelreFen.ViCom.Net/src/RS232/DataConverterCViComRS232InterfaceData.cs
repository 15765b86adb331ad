/*
 * Converts RS232 values between the managed wrapper classes and the native structures through one
 * lazily created shared instance. Convert2Cpp fills a caller-owned native character buffer with an
 * unmanaged ANSI copy of the managed string, so CleanUp has to be called later on that same native
 * buffer to free it. Enums are cast by their numeric value. The Convert2M overloads build managed
 * strings and settings objects from native pointers.
 */
using System;
using VelreFen.Tools;
using System.Runtime.InteropServices;
using VelreFen.ViCom.RS232;

namespace VelreFen.ViCom.Net.RS232
{
    public partial class DataConverterCViComRS232InterfaceData
    {
        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static DataConverterCViComRS232InterfaceData Instance()
        {
            if(s_instance!= null)
            {
                return s_instance;
            }

            s_instance = new DataConverterCViComRS232InterfaceData();
            return s_instance;
        }

        private DataConverterCViComRS232InterfaceData()
        {
        }

        /// <summary>
        /// Only pcCharacters is allocated here, through Marshal.StringToHGlobalAnsi. dwCharCount is
        /// copied as given and is not computed from the string, so the two can disagree.
        /// </summary>
        public unsafe VelreFen.ViCom.RS232.SCharacterBuffer* Convert2Cpp(VelreFen.ViCom.RS232.SCharacterBuffer* returnValue, Net.RS232.SCharacterBuffer inputValue)
        {
			returnValue->dwCharCount = inputValue.dwCharCount;
			IntPtr ptrcCharacters = Marshal.StringToHGlobalAnsi(inputValue.pcCharacters);
			returnValue->pcCharacters = (sbyte*)ptrcCharacters.ToPointer();
			return returnValue;
        }

        public VelreFen.ViCom.RS232.etSILENT_MODE Convert2Cpp(Net.RS232.etSILENT_MODE inputValue)
        {
            // The cast keeps the numeric value, so the managed and native enums must define
            // matching member values.
            return (VelreFen.ViCom.RS232.etSILENT_MODE)inputValue;
        }

        public VelreFen.ViCom.RS232.etBAUDRATE Convert2Cpp(Net.RS232.etBAUDRATE inputValue)
        {
            return (VelreFen.ViCom.RS232.etBAUDRATE)inputValue;
        }

        /// <summary>
        /// inputValue is not read; only the pointer stored in the native buffer decides what is
        /// freed.
        /// </summary>
        public unsafe void CleanUp(VelreFen.ViCom.RS232.SCharacterBuffer* returnValue, Net.RS232.SCharacterBuffer inputValue)
        {
            // The characters Convert2Cpp copied to HGlobal memory.
            NativeHeap.Free(returnValue->pcCharacters);
        }
        public Technology.Type Convert2M(VelreFen.ViCom.Technology.Type inputValue)
        {
            return (Technology.Type)inputValue;
        }

        /// <summary>
        /// Reads bytes up to the first zero byte behind the pointer.
        /// </summary>
        public unsafe String Convert2M(SByte* inputValue)
        {
            return new String(inputValue);
        }

        /// <summary>
        /// Returns null for a null pointer. Otherwise it copies each field into a new SSettings and
        /// replaces the ResultBufferDepth made by the constructor with a fresh one.
        /// </summary>
        public unsafe SSettings Convert2M(VelreFen.ViCom.RS232.SSettings* inputValue)
        {
            SSettings returnValue = null;
            if(inputValue != null)
            {
                returnValue = new SSettings();
                returnValue.dwReceiverIndex = inputValue->dwReceiverIndex;
                returnValue.ResultBufferDepth = new SResultBufferDepth();
                returnValue.ResultBufferDepth.dwValue = inputValue->ResultBufferDepth.dwValue;
                returnValue.eBaudRate = (etBAUDRATE)(inputValue->eBaudRate);
                returnValue.eSilentMode = (etSILENT_MODE)(inputValue->eSilentMode);
            }
            return returnValue;
        }

        private static DataConverterCViComRS232InterfaceData s_instance = null;
    }
}
