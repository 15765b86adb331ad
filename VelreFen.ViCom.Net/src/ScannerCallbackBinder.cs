/*
 * Routes scanner callbacks to a ScannerDataProcessor4: Install stores the listener and wraps the
 * forwarding methods in delegates kept in fields. RegisterScannerId and RemoveScannerId pass the
 * scanner id straight to that listener, so Install must run before either one is invoked.
 */
using System.Runtime.CompilerServices;
using VelreFen.ViCom.Net.ACD;

namespace VelreFen.ViCom.Net
{
    public partial class ScannerCallbackBinder
    {
        private ScannerDataProcessor4 callbackListener;
        private DelegateRegisterScannerId m_delegate1;
        private DelegateRemoveScannerId m_delegate2;
        private DelegateOnScannerDataMeasured m_delegate3;

        unsafe public void Install(ScannerDataProcessor4 listener)
        {
            callbackListener = listener;

            // Keeping the delegates in fields ties their lifetime to this binder, so they are not
            // collected once Install returns.
            m_delegate1 = new DelegateRegisterScannerId(RegisterScannerId);

            m_delegate2 = new DelegateRemoveScannerId(RemoveScannerId);

            m_delegate3 = new DelegateOnScannerDataMeasured(OnScannerDataMeasured);
        }

        private void RegisterScannerId(ushort dwScannerDataId)
        {
            callbackListener.RegisterScannerId(dwScannerDataId);
        }

        private void RemoveScannerId(ushort dwScannerDataId)
        {
            callbackListener.RemoveScannerId(dwScannerDataId);
        }

        unsafe delegate void DelegateOnScannerDataMeasured(VelreFen.ViCom.ACD.SMeasResult* pData);
        private delegate void DelegateRegisterScannerId(ushort dwScannerDataId);
        private delegate void DelegateRemoveScannerId(ushort dwScannerDataId);
    }
}
