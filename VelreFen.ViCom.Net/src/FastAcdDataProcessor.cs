namespace VelreFen.ViCom.Net
{
	/// <summary>
	/// Data processor receiving scanner measurement results of the FastACD interface.
	/// </summary>
	public abstract class FastAcdDataProcessor : CViComDataProcessor
	{
		#region Native Interface

		/// <summary>
		/// This holds a raw native pointer that the class does not own and never frees.
		/// </summary>
		private unsafe NativeFastAcdInterface* m_nativeIf;

		public unsafe NativeFastAcdInterface* getNativeInterface()
		{
			return m_nativeIf;
		}

		/// <summary>
		/// Stores the pointer only. Its lifetime stays with the caller.
		/// </summary>
		public unsafe void setResultDataProcessor(NativeFastAcdInterface* nativeIf)
		{
			m_nativeIf = nativeIf;
		}
		#endregion

		/// <summary>
		/// Called for each FastACD measurement result, which is a separate SMeasResult type from
		/// the IOT one.
		/// </summary>
		public abstract void OnScannerDataMeasured(VelreFen.ViCom.Net.FastACD.SMeasResult pData);
	}
}
