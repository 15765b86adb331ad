using System;
using System.Runtime.InteropServices;

namespace VelreFen.ViCom.Net
{
    public partial class ScannerCallbackBinder2
    {
        /// <summary>
        /// Converts the native result and hands it to the listener given to Install. The native
        /// result stays the native layer's.
        /// </summary>
        private unsafe void OnScannerDataMeasured(ViCom.CWScan.SMeasResult* pData)
        {
            callbackListener.OnScannerDataMeasured(VelreFen.ViCom.Net.CWScan.DataConverterCViComCWScanInterfaceData.Instance().Convert2M(pData));
        }

        /// <summary>
        /// Fills the native listener's slots with the delegates Install created.
        /// </summary>
        internal unsafe void Bind(CViComClientMessageListenerWinNative* nativeListener)
        {
            nativeListener->m_CB_RegisterScannerId = Marshal.GetFunctionPointerForDelegate(m_delegate1);
            nativeListener->m_CB_RemoveScannerId = Marshal.GetFunctionPointerForDelegate(m_delegate2);
            nativeListener->m_CB_OnScannerDataMeasured = Marshal.GetFunctionPointerForDelegate(m_delegate3);
        }
    }
}
