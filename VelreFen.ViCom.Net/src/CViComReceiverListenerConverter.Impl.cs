using System;

namespace VelreFen.ViCom.Net
{
    internal partial class CViComReceiverListenerConverter
    {
        private CsInstallCallback m_callback;

        /// <summary>
        /// Returns the native listener that forwards to listener, or null for a null listener. The
        /// native listener is made once and kept until Dispose, so a loader that connects again
        /// re-binds the one the native layer already holds.
        /// </summary>
        public unsafe NativeReceiverListenerImpl* Convert(CViComReceiverListener listener)
        {
            if (listener == null)
            {
                return null;
            }
            if (m_ptrNativeListener == null)
            {
                m_ptrNativeListener = (NativeReceiverListenerImpl*)NativeHeap.Alloc(sizeof(NativeReceiverListenerImpl));
            }
            m_callback = new CsInstallCallback();
            m_callback.Install(listener);
            m_callback.Bind(m_ptrNativeListener);
            return m_ptrNativeListener;
        }

        private unsafe void DestroyNativeListener()
        {
            if (m_ptrNativeListener != null)
            {
                NativeHeap.Free(m_ptrNativeListener);
                m_ptrNativeListener = null;
            }
            m_callback = null;
        }
    }
}
