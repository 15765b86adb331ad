using System;
using System.Runtime.InteropServices;

namespace VelreFen.ViCom.Net
{
    public partial class RfPowerScanCallbacks
    {
        /// <summary>
        /// Converts the native result and hands it to the listener given to Install. The native
        /// result stays the native layer's.
        /// </summary>
        private unsafe void OnScannerDataMeasured(global::VelreFen.ViCom.RFPOWERSCAN.SMeasResult* pData)
        {
            callbackListener.OnScannerDataMeasured(VelreFen.ViCom.Net.RFPOWERSCAN.DataConverterCViComRFPowerScanInterfaceData.Instance().Convert2M(pData));
        }

        /// <summary>
        /// Fills the native listener's slots with the delegates Install created.
        /// </summary>
        internal unsafe void Bind(NativeRfPowerScanListener* nativeListener)
        {
            nativeListener->m_CB_RegisterScannerId = Marshal.GetFunctionPointerForDelegate(m_delegate1);
            nativeListener->m_CB_RemoveScannerId = Marshal.GetFunctionPointerForDelegate(m_delegate2);
            nativeListener->m_CB_OnScannerDataMeasured = Marshal.GetFunctionPointerForDelegate(m_delegate3);
        }
    }
}
