using System;
using System.Runtime.InteropServices;

namespace VelreFen.ViCom.Net
{
    public partial class LteScannerCallbacks
    {
        /// <summary>
        /// Converts the native LTE result and hands it to the processor given to Install. The native
        /// result stays the native layer's.
        /// </summary>
        unsafe private void OnScannerDataMeasured(VelreFen.ViCom.LTE.SMeasResult* pData)
        {
            callbackListener.OnScannerDataMeasured(VelreFen.ViCom.Net.LTE.DataConverterCViComLteInterfaceData.Instance().Convert2M(pData));
        }

        /// <summary>
        /// Fills the native listener's slots with the delegates Install created.
        /// </summary>
        internal unsafe void Bind(NativeListener* nativeListener)
        {
            nativeListener->m_CB_RegisterScannerId = Marshal.GetFunctionPointerForDelegate(m_delegate1);
            nativeListener->m_CB_RemoveScannerId = Marshal.GetFunctionPointerForDelegate(m_delegate2);
            nativeListener->m_CB_OnScannerDataMeasured = Marshal.GetFunctionPointerForDelegate(m_delegate3);
        }
    }

    public partial class NrScannerCallbacks
    {
        /// <summary>
        /// Converts the native NR result and hands it to the processor given to Install. The native
        /// result stays the native layer's.
        /// </summary>
        unsafe private void OnScannerDataMeasured(VelreFen.ViCom.NR.SMeasResult* pData)
        {
            callbackListener.OnScannerDataMeasured(VelreFen.ViCom.Net.NR.DataConverterCViComNrInterfaceData.Instance().Convert2M(pData));
        }

        /// <summary>
        /// Fills the native listener's slots with the delegates Install created.
        /// </summary>
        internal unsafe void Bind(NativeListener* nativeListener)
        {
            nativeListener->m_CB_RegisterScannerId = Marshal.GetFunctionPointerForDelegate(m_delegate1);
            nativeListener->m_CB_RemoveScannerId = Marshal.GetFunctionPointerForDelegate(m_delegate2);
            nativeListener->m_CB_OnScannerDataMeasured = Marshal.GetFunctionPointerForDelegate(m_delegate3);
        }
    }

    public partial class IotScannerCallbacks
    {
        /// <summary>
        /// Converts the native IOT result and hands it to the processor given to Install. The native
        /// result stays the native layer's.
        /// </summary>
        unsafe private void OnScannerDataMeasured(VelreFen.ViCom.IOT.SMeasResult* pData)
        {
            callbackListener.OnScannerDataMeasured(VelreFen.ViCom.Net.IOT.DataConverterCViComIotInterfaceData.Instance().Convert2M(pData));
        }

        /// <summary>
        /// Fills the native listener's slots with the delegates Install created.
        /// </summary>
        internal unsafe void Bind(NativeListener2* nativeListener)
        {
            nativeListener->m_CB_RegisterScannerId = Marshal.GetFunctionPointerForDelegate(m_delegate1);
            nativeListener->m_CB_RemoveScannerId = Marshal.GetFunctionPointerForDelegate(m_delegate2);
            nativeListener->m_CB_OnScannerDataMeasured = Marshal.GetFunctionPointerForDelegate(m_delegate3);
        }
    }
}
