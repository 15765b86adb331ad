namespace VelreFen.ViCom.Net
{
    using System.Runtime.InteropServices;

    public partial class WimaxCallbacks
    {
        /// <summary>
        /// Converts the native result and hands it to the processor given to Install. The native
        /// result stays the native layer's.
        /// </summary>
        private unsafe void OnScannerDataMeasured(VelreFen.ViCom.WIMAX.SMeasResult* pData)
        {
            callbackListener.OnScannerDataMeasured(VelreFen.ViCom.Net.WIMAX.DataConverterCViComWimaxInterfaceData.Instance().Convert2M(pData));
        }

        /// <summary>
        /// Fills the native listener's slots with the delegates Install created.
        /// </summary>
        internal unsafe void Bind(NativeWimaxListener* nativeListener)
        {
            nativeListener->m_CB_RegisterScannerId = Marshal.GetFunctionPointerForDelegate(m_delegate1);
            nativeListener->m_CB_RemoveScannerId = Marshal.GetFunctionPointerForDelegate(m_delegate2);
            nativeListener->m_CB_OnScannerDataMeasured = Marshal.GetFunctionPointerForDelegate(m_delegate3);
        }
    }
}
