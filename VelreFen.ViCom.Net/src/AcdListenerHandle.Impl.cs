using System;

namespace VelreFen.ViCom.Net
{
    internal partial class AcdListenerHandle
    {
        private ScannerCallbackBinder m_binder;

        /// <summary>
        /// The native ACD listener for processor. One listener at a time: while one is held it is
        /// returned unchanged, and the native layer refuses it as already registered.
        /// </summary>
        unsafe public NativeAcdListener* Convert(ScannerDataProcessor4 processor)
        {
            if (m_ptrNativeListener != null)
                return m_ptrNativeListener;
            m_binder = new ScannerCallbackBinder();
            m_binder.Install(processor);
            m_ptrNativeListener = (NativeAcdListener*)NativeHeap.Alloc(sizeof(NativeAcdListener));
            m_binder.Bind(m_ptrNativeListener);
            processor.setResultDataProcessor((kn*)m_ptrNativeListener);
            return m_ptrNativeListener;
        }

        unsafe public NativeAcdListener* getNativeListener()
        {
            return m_ptrNativeListener;
        }

        /// <summary>
        /// Zeroes and frees the native listener once the native layer let it go.
        /// </summary>
        unsafe public void ReleaseNativeListener()
        {
            if (m_ptrNativeListener != null)
            {
                m_ptrNativeListener->m_CB_RegisterScannerId = 0;
                m_ptrNativeListener->m_CB_RemoveScannerId = 0;
                m_ptrNativeListener->m_CB_OnScannerDataMeasured = 0;
                NativeHeap.Free(m_ptrNativeListener);
                m_ptrNativeListener = null;
            }
            m_binder = null;
        }
    }
}
