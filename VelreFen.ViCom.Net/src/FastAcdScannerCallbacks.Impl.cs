using System;
using System.Runtime.InteropServices;

namespace VelreFen.ViCom.Net {
public partial class FastAcdScannerCallbacks
{
 /// <summary>
 /// Converts the native FastACD result and hands it to the processor given to Install. The native
 /// result stays the native layer's.
 /// </summary>
 unsafe private void OnScannerDataMeasured(VelreFen.ViCom.FastACD.SMeasResult* pData)
 {
    callbackListener.OnScannerDataMeasured(VelreFen.ViCom.Net.FastACD.DataConverterViComFastACDInterfaceData.Instance().Convert2M(pData));
 }

 /// <summary>
 /// Fills the native listener's slots with the delegates Install created.
 /// </summary>
 internal unsafe void Bind(NativeListenerStruct* nativeListener)
 {
    nativeListener->m_CB_RegisterScannerId = Marshal.GetFunctionPointerForDelegate(m_delegate1);
    nativeListener->m_CB_RemoveScannerId = Marshal.GetFunctionPointerForDelegate(m_delegate2);
    nativeListener->m_CB_OnScannerDataMeasured = Marshal.GetFunctionPointerForDelegate(m_delegate3);
 }
}
}
