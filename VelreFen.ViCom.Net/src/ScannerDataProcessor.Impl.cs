using System;

namespace VelreFen.ViCom.Net
{
    internal unsafe partial class NativeListenerHandle
    {
        private LteScannerCallbacks m_binder;

        /// <summary>
        /// The native LTE listener for processor. One listener at a time: while one is held it is
        /// returned unchanged, and the native layer refuses it as already registered.
        /// </summary>
        public NativeListener* Convert(ScannerDataProcessor processor)
        {
            if (m_ptrNativeListener != null)
                return m_ptrNativeListener;
            m_binder = new LteScannerCallbacks();
            m_binder.Install(processor);
            m_ptrNativeListener = (NativeListener*)NativeHeap.Alloc(sizeof(NativeListener));
            m_binder.Bind(m_ptrNativeListener);
            processor.setResultDataProcessor((NativeDataProcessor*)m_ptrNativeListener);
            return m_ptrNativeListener;
        }

        public NativeListener* getNativeListener()
        {
            return m_ptrNativeListener;
        }

        /// <summary>
        /// Zeroes and frees the native listener once the native layer let it go.
        /// </summary>
        public void DestroyNativeListener()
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
