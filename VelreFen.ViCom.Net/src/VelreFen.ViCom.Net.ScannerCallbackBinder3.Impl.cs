namespace VelreFen.ViCom.Net
{
  using System.Runtime.InteropServices;
  using VelreFen.ViCom;

  public partial class ScannerCallbackBinder3
  {
    /// <summary>
    /// Converts the native result and hands it to the processor given to Install. The native result
    /// stays the native layer's.
    /// </summary>
    private unsafe void OnScannerDataMeasured(VelreFen.ViCom.GSM.SMeasResult* pData)
    {
      callbackListener.OnScannerDataMeasured(VelreFen.ViCom.Net.GSM.DataConverterCViComGsmInterfaceData.Instance().Convert2M(pData));
    }

    /// <summary>
    /// Fills the native listener's slots with the delegates Install created.
    /// </summary>
    internal unsafe void Bind(ViComDataListenerCallbackConv* nativeListener)
    {
      nativeListener->m_CB_RegisterScannerId = Marshal.GetFunctionPointerForDelegate(m_delegate1);
      nativeListener->m_CB_RemoveScannerId = Marshal.GetFunctionPointerForDelegate(m_delegate2);
      nativeListener->m_CB_OnScannerDataMeasured = Marshal.GetFunctionPointerForDelegate(m_delegate3);
    }
  }
}
