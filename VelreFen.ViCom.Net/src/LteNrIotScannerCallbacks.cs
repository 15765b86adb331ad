/*
 * Defines the same callback bridge three times, once each for LTE, NR and IOT. The three versions
 * differ only in the measured-result pointer type and in the processor each one forwards to.
 * Install stores the processor and wraps the three handlers in delegates held in fields, which
 * keeps them reachable for the object's lifetime. The register and remove handlers pass the 16-bit
 * scanner data ID to the processor unchanged.
 */
using System;
using System.Timers;
using VelreFen.ViCom.LTE;
using VelreFen.ViCom.FastACD;
using VelreFen.ViCom.NR;
using VelreFen.ViCom.IOT;


namespace VelreFen.ViCom.Net
{
    public partial class LteScannerCallbacks
    {
        /// <summary>
        /// The measured-data delegate takes a pointer to the LTE result type, so it fits only LTE
        /// results.
        /// </summary>
        private unsafe delegate void DelegateOnScannerDataMeasuredLTE(VelreFen.ViCom.LTE.SMeasResult* pData);
        private delegate void DelegateRegisterScannerIdLTE(UInt16 dwScannerDataId);
        private delegate void DelegateRemoveScannerIdLTE(UInt16 dwScannerDataId);

        private void RegisterScannerId(UInt16 dwScannerDataId)
        {
            // Needs Install to have run first, since callbackListener is null until then.
            callbackListener.RegisterScannerId(dwScannerDataId);
        }
        private void RemoveScannerId(UInt16 dwScannerDataId)
        {
            callbackListener.RemoveScannerId(dwScannerDataId);
        }

        /// <summary>
        /// Calling Install again swaps in the new processor and builds new delegates, and the
        /// earlier delegate objects are no longer held here.
        /// </summary>
        unsafe public void Install(ScannerDataProcessor listener)
        {
            callbackListener = listener;
            m_delegate1 = new DelegateRegisterScannerIdLTE(RegisterScannerId);
            m_delegate2 = new DelegateRemoveScannerIdLTE(RemoveScannerId);
            m_delegate3 = new DelegateOnScannerDataMeasuredLTE(OnScannerDataMeasured);
        }

        private ScannerDataProcessor callbackListener;
        private DelegateRegisterScannerIdLTE m_delegate1;
        private DelegateRemoveScannerIdLTE m_delegate2;
        private DelegateOnScannerDataMeasuredLTE m_delegate3;
    }

    public partial class NrScannerCallbacks
    {
        /// <summary>
        /// NR variant, taking a pointer to the NR result type.
        /// </summary>
        private unsafe delegate void DelegateOnScannerDataMeasuredNR(VelreFen.ViCom.NR.SMeasResult* pData);
        private delegate void DelegateRegisterScannerIdNR(UInt16 dwScannerDataId);
        private delegate void DelegateRemoveScannerIdNR(UInt16 dwScannerDataId);

        private void RegisterScannerId(UInt16 dwScannerDataId)
        {
            callbackListener.RegisterScannerId(dwScannerDataId);
        }
        private void RemoveScannerId(UInt16 dwScannerDataId)
        {
            callbackListener.RemoveScannerId(dwScannerDataId);
        }

        unsafe public void Install(ScannerResultProcessor listener)
        {
            // The NR bridge forwards to a ScannerResultProcessor, unlike the ScannerDataProcessor
            // used by the LTE bridge.
            callbackListener = listener;
            m_delegate1 = new DelegateRegisterScannerIdNR(RegisterScannerId);
            m_delegate2 = new DelegateRemoveScannerIdNR(RemoveScannerId);
            m_delegate3 = new DelegateOnScannerDataMeasuredNR(OnScannerDataMeasured);
        }

        private ScannerResultProcessor callbackListener;
        private DelegateRegisterScannerIdNR m_delegate1;
        private DelegateRemoveScannerIdNR m_delegate2;
        private DelegateOnScannerDataMeasuredNR m_delegate3;
    }

    public partial class IotScannerCallbacks
    {
        /// <summary>
        /// IOT variant, taking a pointer to the IOT result type.
        /// </summary>
        private unsafe delegate void DelegateOnScannerDataMeasuredIOT(VelreFen.ViCom.IOT.SMeasResult* pData);
        private delegate void DelegateRegisterScannerIdIOT(UInt16 dwScannerDataId);
        private delegate void DelegateRemoveScannerIdIOT(UInt16 dwScannerDataId);

        private void RegisterScannerId(UInt16 dwScannerDataId)
        {
            callbackListener.RegisterScannerId(dwScannerDataId);
        }
        private void RemoveScannerId(UInt16 dwScannerDataId)
        {
            callbackListener.RemoveScannerId(dwScannerDataId);
        }

        unsafe public void Install(ScannerDataProcessor2 listener)
        {
            // Forwards to ScannerDataProcessor2, and the ID handlers pass the value unchanged, so
            // an ID of 0 or 65535 arrives as is.
            callbackListener = listener;
            m_delegate1 = new DelegateRegisterScannerIdIOT(RegisterScannerId);
            m_delegate2 = new DelegateRemoveScannerIdIOT(RemoveScannerId);
            m_delegate3 = new DelegateOnScannerDataMeasuredIOT(OnScannerDataMeasured);
        }

        private ScannerDataProcessor2 callbackListener;
        private DelegateRegisterScannerIdIOT m_delegate1;
        private DelegateRemoveScannerIdIOT m_delegate2;
        private DelegateOnScannerDataMeasuredIOT m_delegate3;
    }
}
