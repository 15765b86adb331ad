/*
 * Binds three private delegates to its own methods and passes scanner id register and remove calls
 * on to the listener given to Install. Install must run before any callback arrives; until then
 * callbackListener is null and passing a call on throws.
 */
using VelreFen.ViCom.BLOCKIQ;
using VelreFen.ViCom.Net.BLOCKIQ;

namespace VelreFen.ViCom.Net
{
	public partial class CallbackBinder
	{
		private  ScannerResultListener callbackListener;

		/// <summary>
		/// Delegates stored in fields stay reachable for as long as this binder does.
		/// </summary>
		private DelegateRegisterScannerId  m_delegate1;
		private DelegateRemoveScannerId  m_delegate2;
		private DelegateOnScannerDataMeasured  m_delegate3;

		private unsafe delegate void DelegateOnScannerDataMeasured(global::VelreFen.ViCom.BLOCKIQ.SMeasResult* pData);
		private delegate void DelegateRegisterScannerId(ushort dwScannerDataId);
		private delegate void DelegateRemoveScannerId(ushort dwScannerDataId);

		unsafe public void Install(ScannerResultListener listener)
		{
			callbackListener = listener;

			m_delegate1 = new DelegateRegisterScannerId(this.RegisterScannerId);
			m_delegate2 = new DelegateRemoveScannerId(this.RemoveScannerId);
			m_delegate3 = new DelegateOnScannerDataMeasured(this.OnScannerDataMeasured);
		}

		private void RegisterScannerId(ushort dwScannerDataId)
		{
			callbackListener.RegisterScannerId(dwScannerDataId);
		}
		private void RemoveScannerId(ushort dwScannerDataId)
		{
			callbackListener.RemoveScannerId(dwScannerDataId);
		}
	}
}
