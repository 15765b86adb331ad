/*
 * Binds a ResultDataProcessor to three callback delegates: register scanner ID, remove scanner ID
 * and measured data. Install must run before any callback is used, since it stores the listener
 * and creates the delegates; the register and remove callbacks then pass the ID straight to the
 * listener.
 */
using System;

namespace VelreFen.ViCom.Net
{
  public partial class ScannerCallbackBinder3
  {
    private ResultDataProcessor callbackListener;

    private RegisterScannerIdDelegate m_delegate1;
    private RemoveScannerIdDelegate m_delegate2;
    private OnScannerDataMeasuredDelegate m_delegate3;


    private unsafe delegate void OnScannerDataMeasuredDelegate(VelreFen.ViCom.GSM.SMeasResult* pData);

    private delegate void RegisterScannerIdDelegate(UInt16 dwScannerDataId);

    private delegate void RemoveScannerIdDelegate(UInt16 dwScannerDataId);

    public unsafe void Install(ResultDataProcessor listener)
    {
      callbackListener = listener;
      m_delegate1 = new RegisterScannerIdDelegate(RegisterScannerId);
      m_delegate2 = new RemoveScannerIdDelegate(RemoveScannerId);
      m_delegate3 = new OnScannerDataMeasuredDelegate(OnScannerDataMeasured);
    }

    /// <summary>
    /// Throws NullReferenceException if Install has not run, because callbackListener is still
    /// null.
    /// </summary>
    private void RegisterScannerId(UInt16 dwScannerDataId)
    {
      callbackListener.RegisterScannerId(dwScannerDataId);
    }

    private void RemoveScannerId(UInt16 dwScannerDataId)
    {
      callbackListener.RemoveScannerId(dwScannerDataId);
    }
  }
}
