/*
 * Bridges FastACD scanner callbacks to a FastAcdDataProcessor. Install stores the processor and
 * wraps the register, remove and measured-data handlers in delegate fields. The two ID handlers
 * pass the scanner data ID straight on.
 */
using System;
using System.Timers;
using VelreFen.ViCom.LTE;
using VelreFen.ViCom.FastACD;
using VelreFen.ViCom.NR;
using VelreFen.ViCom.IOT;

namespace VelreFen.ViCom.Net {
public partial class FastAcdScannerCallbacks
{
 private unsafe delegate void DelegateOnScannerDataMeasured(VelreFen.ViCom.FastACD.SMeasResult* pData);
 private delegate void DelegateRegisterScannerId(UInt16 dwScannerDataId);
 private delegate void DelegateRemoveScannerId(UInt16 dwScannerDataId);

 private void RegisterScannerId(UInt16 dwScannerDataId)
 {
    // Throws NullReferenceException if Install has not been called.
    callbackListener.RegisterScannerId(dwScannerDataId);
 }

 private void RemoveScannerId(UInt16 dwScannerDataId)
 {
    callbackListener.RemoveScannerId(dwScannerDataId);
 }

 unsafe public void Install(FastAcdDataProcessor listener)
 {
    callbackListener = listener;
    m_delegate1 = new DelegateRegisterScannerId(RegisterScannerId);
    m_delegate2 = new DelegateRemoveScannerId(RemoveScannerId);
    // Each Install call replaces the stored processor and all three delegates.
    m_delegate3 = new DelegateOnScannerDataMeasured(OnScannerDataMeasured);
 }

 private FastAcdDataProcessor callbackListener;
 private DelegateRegisterScannerId m_delegate1;
 private DelegateRemoveScannerId m_delegate2;
 private DelegateOnScannerDataMeasured m_delegate3;
}
}
