/*
 * Connects a CwDataProcessor to callbacks. Install stores the processor and wraps three methods in
 * delegates, and the scanner-id callbacks forward each id straight to it.
 */
namespace VelreFen.ViCom.Net
{
  using VelreFen.ViCom;

  public partial class CwCallbackBinder
  {
    private CwDataProcessor callbackListener;
    private DelegateRegisterScannerId m_delegate1;
    private DelegateRemoveScannerId m_delegate2;
    private DelegateOnScannerDataMeasured m_delegate3;

    /// <summary>
    /// Install must run before any callback, since the forwarding methods use callbackListener; the
    /// delegate fields keep the delegates reachable as long as the binder is.
    /// </summary>
    public unsafe void Install(CwDataProcessor listener)
    {
      callbackListener = listener;
        m_delegate1 = RegisterScannerId;
        m_delegate2 = RemoveScannerId;
        m_delegate3 = OnScannerDataMeasured;
      }

    private void RegisterScannerId(ushort dwScannerDataId)
    {
      callbackListener.RegisterScannerId(dwScannerDataId);
    }

    private void RemoveScannerId(ushort dwScannerDataId)
    {
      callbackListener.RemoveScannerId(dwScannerDataId);
    }

        unsafe private delegate void DelegateOnScannerDataMeasured(VelreFen.ViCom.CW.SMeasResult* pData);
    private delegate void DelegateRegisterScannerId(ushort dwScannerDataId);
    private delegate void DelegateRemoveScannerId(ushort dwScannerDataId);
  }
}
