using System;

using VelreFen.ViCom.Net.ACD;
using VelreFen.ViCom.ACD;
using VelreFen.Tools;

namespace VelreFen.ViCom.Net.ACD
{
    /// <summary>
    /// Data Converter implementation
    /// </summary>
    public partial class DataConverterCViComAcdInterfaceData
    {
        
        /// <summary>
        /// Lazily created singleton without locking; two threads calling Instance for the first
        /// time together can each construct an object.
        /// </summary>
        private static DataConverterCViComAcdInterfaceData s_instance = null;

        /// <summary>
        /// Converter Instance
        /// </summary>
        /// <returns>Converter Instance</returns>
        public static DataConverterCViComAcdInterfaceData Instance()
        {
            // The first call creates the converter and later calls return the same object.
            if (s_instance == null)
            {
                s_instance = new DataConverterCViComAcdInterfaceData();
            }

            return s_instance;
        }

        /// <summary>
        /// Private, so Instance is the only way to get a converter.
        /// </summary>
        private DataConverterCViComAcdInterfaceData()
        {
        }

		/// <summary>
		/// Releases the native technology table of the converted settings if one is set.
		/// </summary>
		/// <param name="returnValue"></param>
		/// <param name="inputValue"></param>
        unsafe public void CleanUp(VelreFen.ViCom.ACD.SAcdSettings* returnValue, ACD.SAcdSettings inputValue)
        {
            // A null table means nothing was set, so nothing is released.
            if (returnValue->paTechnologies != null)
            {
                NativeHeap.Free(returnValue->paTechnologies);
                returnValue->paTechnologies = null;
            }
        }

        /// <summary>
        /// Converts enum ViCom.Technology.Type to VelreFen.ViCom.Net.ACD.Technology.Type
        /// </summary>
        /// <param name="inputValue">ViCom.Technology.Type</param>
        /// <returns>VelreFen.ViCom.Net.ACD.Technology.Type</returns>
        unsafe public Technology.Type Convert2M(VelreFen.ViCom.Technology.Type inputValue)
        {
			// Plain cast: the managed and native enums must keep identical numeric values, or
			// values are mapped to the wrong member.
			return (Technology.Type)inputValue;
        }

        /// <summary>
        /// Converts a native null-terminated character string to a string
        /// </summary>
        /// <param name="inputValue">Pointer to the native character string</param>
        /// <returns>string</returns>
        unsafe public string Convert2M(sbyte* inputValue)
        {
            // Reads bytes up to the terminating zero; the pointer must be non-null and point to a
            // zero-terminated buffer.
            return new string(inputValue);
        }

    }
}
