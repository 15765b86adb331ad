using System;
using System.Runtime.InteropServices;

namespace VelreFen.ViCom.Net
{
    public partial class Rs232Callbacks
    {
        /// <summary>
        /// Converts the native result and hands it to the listener given to Install. The native
        /// result stays the native layer's.
        /// </summary>
        private unsafe void OnScannerDataMeasured(global::VelreFen.ViCom.RS232.SMeasResult* pData)
        {
            callbackListener.OnScannerDataMeasured(VelreFen.ViCom.Net.RS232.DataConverterCViComRS232InterfaceData.Instance().Convert2M(pData));
        }

        /// <summary>
        /// Fills the native listener's slots with the delegates Install created.
        /// </summary>
        internal unsafe void Bind(NativeRs232Listener* nativeListener)
        {
            nativeListener->m_CB_RegisterScannerId = Marshal.GetFunctionPointerForDelegate(m_delegate1);
            nativeListener->m_CB_RemoveScannerId = Marshal.GetFunctionPointerForDelegate(m_delegate2);
            nativeListener->m_CB_OnScannerDataMeasured = Marshal.GetFunctionPointerForDelegate(m_delegate3);
        }
    }
}
