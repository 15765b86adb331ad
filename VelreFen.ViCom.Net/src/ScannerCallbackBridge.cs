/*
 * Keeps a ScannerDataProcessor3 and wraps the bridge methods in delegates, so scanner id
 * registration and removal are forwarded to that listener. Install must run first. Holding the
 * delegates in fields keeps them reachable for as long as the bridge itself is.
 */
using VelreFen.ViCom.Net.GPS;

namespace VelreFen.ViCom.Net
{
	public partial class ScannerCallbackBridge
	{
		private ScannerDataProcessor3 callbackListener;
		private DelegateRegisterScannerId m_delegate1;
		private DelegateRemoveScannerId m_delegate2;
		private DelegateOnScannerDataMeasured m_delegate3;

		public unsafe void Install(ScannerDataProcessor3 listener)
		{
			this.callbackListener = listener;
			this.m_delegate1 = new DelegateRegisterScannerId(this.RegisterScannerId);
			this.m_delegate2 = new DelegateRemoveScannerId(this.RemoveScannerId);
			this.m_delegate3 = new DelegateOnScannerDataMeasured(this.OnScannerDataMeasured);
		}

		/// <summary>
		/// Throws NullReferenceException if Install has not set callbackListener.
		/// </summary>
		private void RegisterScannerId(ushort dwScannerDataId)
		{
			callbackListener.RegisterScannerId(dwScannerDataId);
		}

		private void RemoveScannerId(ushort dwScannerDataId)
		{
			callbackListener.RemoveScannerId(dwScannerDataId);
			return;
		}

		/// <summary>
		/// Takes a raw pointer to a VelreFen.ViCom.GPS result, not the managed SMeasResult that
		/// ScannerDataProcessor3.OnScannerDataMeasured receives.
		/// </summary>
		private unsafe delegate void DelegateOnScannerDataMeasured(VelreFen.ViCom.GPS.SMeasResult* pData);

		private delegate void DelegateRegisterScannerId(ushort dwScannerDataId);

		private delegate void DelegateRemoveScannerId(ushort dwScannerDataId);
	}
}
