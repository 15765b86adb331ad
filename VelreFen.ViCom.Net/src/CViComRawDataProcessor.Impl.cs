using System;
using System.Runtime.InteropServices;

namespace VelreFen.ViCom.Net
{
    public partial class CsInstallCallbackRawDataProcessor
    {
        /// <summary>
        /// Copies the native bytes, so the listener never keeps a pointer to the native buffer.
        /// </summary>
        unsafe private void OnScannerDataMeasured(Byte* pRawData, UInt32 dwLength, CViComRawDataProcessor.RawDataInfo.Type rawDataInfo)
        {
            byte[] rawData = new byte[dwLength];
            if (dwLength > 0)
            {
                Marshal.Copy((IntPtr)pRawData, rawData, 0, (int)dwLength);
            }
            callbackListener.OnScannerDataMeasured(rawData, rawDataInfo);
        }

        /// <summary>
        /// Fills the native listener's slots with the delegates Install created; no polled control
        /// event is forwarded, so that slot stays zero.
        /// </summary>
        unsafe internal void Bind(NativeCsharpViComRawDataProcessor* nativeListener)
        {
            nativeListener->m_CB_RegisterScannerId = Marshal.GetFunctionPointerForDelegate(m_delegate1);
            nativeListener->m_CB_RemoveScannerId = Marshal.GetFunctionPointerForDelegate(m_delegate2);
            nativeListener->m_CB_OnScannerDataMeasured = Marshal.GetFunctionPointerForDelegate(m_delegate3);
        }
    }

    unsafe partial class CViComRawDataProcessorListenerConverter
    {
        private CsInstallCallbackRawDataProcessor m_callback;

        /// <summary>
        /// The native listener for processor. One listener at a time: while one is held it is
        /// returned unchanged, and the native layer refuses it as already registered.
        /// </summary>
        unsafe public NativeCsharpViComRawDataProcessor* Convert(CViComRawDataProcessor processor)
        {
            if (m_ptrNativeListener != null)
            {
                return m_ptrNativeListener;
            }
            m_callback = new CsInstallCallbackRawDataProcessor();
            m_callback.Install(processor);
            m_ptrNativeListener = (NativeCsharpViComRawDataProcessor*)NativeHeap.Alloc(sizeof(NativeCsharpViComRawDataProcessor));
            m_callback.Bind(m_ptrNativeListener);
            processor.setRawDataProcessor((VelreFen.ViCom.CViComRawDataProcessor*)m_ptrNativeListener);
            return m_ptrNativeListener;
        }

        unsafe public NativeCsharpViComRawDataProcessor* getNativeListener()
        {
            return m_ptrNativeListener;
        }

        /// <summary>
        /// Zeroes and frees the native listener once the native layer let it go.
        /// </summary>
        unsafe public void ReleaseNativeListener()
        {
            NativeCsharpViComRawDataProcessor* nativeListener = m_ptrNativeListener;
            Clear();
            NativeHeap.Free(nativeListener);
            m_callback = null;
        }
    }
}
