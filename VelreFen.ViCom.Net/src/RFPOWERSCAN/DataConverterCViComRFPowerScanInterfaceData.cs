/*
 * Converts RF power scan data between native and managed forms through one shared instance that
 * Instance() creates on first call. CleanUp frees native tables that a sweep-settings structure
 * points to. The Convert2M overloads map a native technology enum to the managed one and a native
 * byte string to a String.
 */
namespace VelreFen.ViCom.Net.RFPOWERSCAN {
	using System;
	using VelreFen.Tools.Net.Logger;

	public partial class DataConverterCViComRFPowerScanInterfaceData {
		private static DataConverterCViComRFPowerScanInterfaceData s_instance = null;




		public static DataConverterCViComRFPowerScanInterfaceData Instance() {
			if (s_instance == null) {
				s_instance = new DataConverterCViComRFPowerScanInterfaceData();
			}
			return s_instance;
		}

		unsafe private DataConverterCViComRFPowerScanInterfaceData() {
		}

		/// <summary>
		/// returnValue must point to settings whose two table pointers came from NativeHeap and are
		/// not yet freed, and each is freed here once. The structure itself is not freed.
		/// </summary>
		unsafe public void CleanUp(VelreFen.ViCom.RFPOWERSCAN.SSweepSettings* returnValue, SSweepSettings inputValue) {
			// The two tables Convert2Cpp allocated, read by field (pointers are 64-bit here).
			NativeHeap.Free(returnValue->sChannelFilterSequence.sChannelFilterDefinition.pfMagnitudeOfTransferFunction);
			NativeHeap.Free(returnValue->sChannelFilterSequence.pSubsequences);
		}

		public Technology.Type Convert2M(VelreFen.ViCom.Technology.Type inputValue) {
			// The cast keeps the numeric value, so both enums must share the same numbering for a
			// member to map to its counterpart.
			return (Technology.Type) inputValue;
		}

		unsafe public String Convert2M(sbyte* inputValue) {
			// Reads the bytes at the pointer up to the first zero byte.
			return new string(inputValue);
		}



	}

}
