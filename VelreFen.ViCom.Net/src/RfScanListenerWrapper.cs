/*
 * Owns a pointer to a native listener, which starts as null. Dispose() calls Dispose(true), which
 * calls ReleaseNativeListener, and then suppresses finalization. Dispose(false) does nothing, so
 * the native listener is released only on the explicit path.
 */
using System;
using System.Runtime.InteropServices;

namespace VelreFen.ViCom.Net
{
    /// <summary/>
    internal unsafe partial class RfScanListenerWrapper : IDisposable
    {
        private NativeListener* m_ptrNativeListener;


        /// <summary/>
        protected virtual unsafe void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseNativeListener();
            }
        }

        /// <summary/>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary/>
        public unsafe RfScanListenerWrapper()
        {
            this.m_ptrNativeListener = null;
        }
    }
}
