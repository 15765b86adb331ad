/*
 * Owns a pointer to a native listener that starts as null. Dispose with disposing set to true
 * calls ReleaseNativeListener, then suppresses finalization.
 */
using System;

namespace VelreFen.ViCom.Net
{
    internal partial class IotListenerHandle : IDisposable
    {
        private unsafe NativeListener2* m_ptrNativeListener;

        public unsafe IotListenerHandle()
        {
            m_ptrNativeListener = null;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseNativeListener();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
