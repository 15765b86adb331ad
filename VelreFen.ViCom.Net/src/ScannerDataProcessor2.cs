namespace VelreFen.ViCom.Net
{
	/// <summary>
	/// Data processor receiving scanner measurement results of the IOT interface.
	/// </summary>
	public abstract class ScannerDataProcessor2 : CViComDataProcessor
	{
		#region Native Interface

		/// <summary>
		/// This holds a raw native pointer that the class does not own and never frees.
		/// </summary>
		private unsafe NativeScannerInterface* m_nativeIf;

		public unsafe NativeScannerInterface* getNativeInterface()
		{
			return m_nativeIf;
		}

		/// <summary>
		/// Stores the pointer only. Its lifetime stays with the caller.
		/// </summary>
		public unsafe void setResultDataProcessor(NativeScannerInterface* nativeIf)
		{
			m_nativeIf = nativeIf;
		}
		#endregion

		/// <summary>
		/// Called for each IOT measurement result. The implementation receives a managed copy.
		/// </summary>
		public abstract void OnScannerDataMeasured(VelreFen.ViCom.Net.IOT.SMeasResult pData);
	}
}
