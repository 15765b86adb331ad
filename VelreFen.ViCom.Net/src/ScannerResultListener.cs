/*
 * Abstract base for receivers of block-IQ results: subclasses implement OnScannerDataMeasured to
 * get each managed result. It also stores a native interface pointer that setResultDataProcessor
 * sets and getNativeInterface returns, which is null until set.
 */
using VelreFen.ViCom.Net;
using VelreFen.ViCom.Net.BLOCKIQ;

using System.Runtime.ExceptionServices;

using ManagedDataType = VelreFen.ViCom.Net.BLOCKIQ.SMeasResult;
using NativeDataType = global::VelreFen.ViCom.BLOCKIQ.SMeasResult;

namespace VelreFen.ViCom.Net
{
	public unsafe abstract class ScannerResultListener : VelreFen.ViCom.Net.CViComDataProcessor
	{
		unsafe private NativeInterface * m_nativeIf;

		public abstract void OnScannerDataMeasured(ManagedDataType pData);

		public unsafe NativeInterface * getNativeInterface()
		{
			return m_nativeIf;
		}

		public unsafe void setResultDataProcessor(NativeInterface * nativeIf)
		{
			m_nativeIf = nativeIf;
		}
	}

}
