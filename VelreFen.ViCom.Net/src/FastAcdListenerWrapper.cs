/*
 * Owns a native listener pointer that starts null and is passed to DestroyNativeListener on
 * explicit disposal; Dispose(false) does nothing.
 */
using System;

namespace VelreFen.ViCom.Net
{
    internal partial class FastAcdListenerWrapper : IDisposable
    {
        private unsafe NativeListenerStruct* m_ptrNativeListener;

        public unsafe FastAcdListenerWrapper()
        {
            m_ptrNativeListener = null;
        }

        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                DestroyNativeListener();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
