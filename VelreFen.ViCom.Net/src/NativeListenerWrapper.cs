/*
 * Owns a native listener pointer that starts as null. Disposing the wrapper calls
 * ReleaseNativeListener, and suppressing finalization prevents a second cleanup.
 */
using System;

namespace VelreFen.ViCom.Net
{
    internal partial class NativeListenerWrapper : IDisposable
    {
        private unsafe NativeListener* m_ptrNativeListener;

        public unsafe NativeListenerWrapper()
        {
            m_ptrNativeListener = null;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ReleaseNativeListener();
            }
        }
        public void Dispose()
        {
            // Dispose(true) is executed. 
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
