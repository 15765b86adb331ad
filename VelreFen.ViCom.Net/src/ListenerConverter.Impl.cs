using System;

namespace VelreFen.ViCom.Net
{
    internal partial class ListenerConverter
    {
        private ScannerCallbackBridge m_binder;

        /// <summary>
        /// The native listener for processor. One listener at a time: while one is held it is
        /// returned unchanged, and the native layer refuses it as already registered.
        /// </summary>
        public unsafe NativeListener2* Convert(ScannerDataProcessor3 processor)
        {
            if (m_ptrNativeListener != null)
                return m_ptrNativeListener;
            m_binder = new ScannerCallbackBridge();
            m_binder.Install(processor);
            m_ptrNativeListener = (NativeListener2*)NativeHeap.Alloc(sizeof(NativeListener2));
            m_binder.Bind(m_ptrNativeListener);
            processor.setResultDataProcessor((NativeInterface*)m_ptrNativeListener);
            return m_ptrNativeListener;
        }

        public unsafe NativeListener2* getNativeListener()
        {
            return m_ptrNativeListener;
        }

        /// <summary>
        /// Zeroes and frees the native listener once the native layer let it go.
        /// </summary>
        public unsafe void ReleaseNativeListener()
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
