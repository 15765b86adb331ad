/*
 * Routes scanner callbacks to a ScannerDataListener: Install stores the listener and wraps
 * RegisterScannerId, RemoveScannerId and OnScannerDataMeasured in delegates, and the two id
 * handlers pass their id unchanged to that listener.
 */
using System;

namespace VelreFen.ViCom.Net
{
    public partial class ScannerCallbackBinder2
    {
        private ScannerDataListener callbackListener = null;

        /// <summary>
        /// Delegate for method OnScannerDataMeasured
        /// </summary>
        /// <param name="pData"> Native scanner measurement result </param>        
        private unsafe delegate void DelegateOnScannerDataMeasured(ViCom.CWScan.SMeasResult* pData);
        private delegate void DelegateRegisterScannerId(UInt16 dwScannerDataId);
        private delegate void DelegateRemoveScannerId(UInt16 dwScannerDataId);
        /// <summary>
        /// The delegates are held in fields, so they stay reachable for as long as this binder
        /// does.
        /// </summary>
        private DelegateRegisterScannerId m_delegate1;
        private DelegateRemoveScannerId m_delegate2;
        private DelegateOnScannerDataMeasured m_delegate3;

        public unsafe void Install(ScannerDataListener listener)
        {
            callbackListener = listener;

            m_delegate1 = new DelegateRegisterScannerId(RegisterScannerId);
            m_delegate2 = new DelegateRemoveScannerId(RemoveScannerId);
            m_delegate3 = new DelegateOnScannerDataMeasured(OnScannerDataMeasured);
        }

        /// <summary>
        /// Install must run first; until then callbackListener is null and this call throws.
        /// </summary>
        private void RegisterScannerId(UInt16 dwScannerDataId)
        {
            callbackListener.RegisterScannerId(dwScannerDataId);
        }

        private void RemoveScannerId(UInt16 dwScannerDataId)
        {
            callbackListener.RemoveScannerId(dwScannerDataId);
        }
    };
}
