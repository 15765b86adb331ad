namespace VelreFen.ViCom.Net
{
  using System.Runtime.InteropServices;
  using VelreFen.ViCom;

  public partial class CdmaCallbackBinder
  {
    /// <summary>
    /// Converts the native result and hands it to the processor given to Install. The native result
    /// stays the native layer's.
    /// </summary>
    private unsafe void OnScannerDataMeasured(VelreFen.ViCom.CDMA.SMeasResult* pData)
    {
      callbackListener.OnScannerDataMeasured(VelreFen.ViCom.Net.CDMA.DataConverterCViComCdmaInterfaceData.Instance().Convert2M(pData));
    }

    /// <summary>
    /// Fills the native listener's slots with the delegates Install created.
    /// </summary>
    internal unsafe void Bind(NativeCdmaListener* nativeListener)
    {
      nativeListener->m_CB_RegisterScannerId = Marshal.GetFunctionPointerForDelegate(m_delegate1);
      nativeListener->m_CB_RemoveScannerId = Marshal.GetFunctionPointerForDelegate(m_delegate2);
      nativeListener->m_CB_OnScannerDataMeasured = Marshal.GetFunctionPointerForDelegate(m_delegate3);
    }
  }
}
