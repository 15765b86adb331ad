/*
 * Holds a pointer to a native ACD listener, null after construction, and hands its release to
 * ReleaseNativeListener when disposed.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
using VelreFen.ViCom.Net.ACD;

namespace VelreFen.ViCom.Net
{
    internal partial class AcdListenerHandle : System.IDisposable
    {
        unsafe private NativeAcdListener* m_ptrNativeListener;
        unsafe public AcdListenerHandle() { m_ptrNativeListener = null; }
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // Only the explicit Dispose path releases the native listener; a call with
                // disposing false does nothing.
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
