using System;
using System.Runtime.InteropServices;

namespace VelreFen.ViCom.Net
{
    internal partial class CwScanListenerHandle : IDisposable
    {
        /// <summary>
        /// The pointer to the actual native listener
        /// </summary>
        private unsafe CViComClientMessageListenerWinNative* m_ptrNativeListener;

        /// <summary>
        /// The constructor.
        /// </summary>
        public unsafe CwScanListenerHandle()
        {
            // Null marks that no native listener is held yet.
            m_ptrNativeListener = null;
        }

        /// <summary>
        /// This is the function that is called while disposing the object.
        /// If called from Dispose disposing will be true.
        /// </summary>
        /// <param name="disposing">True if called from Dispose otherwise false</param>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The native listener is released only on the explicit Dispose path. The finalizer
            // path leaves it alone.
            if (disposing)
                ReleaseNativeListener();
        }

        public void Dispose()
        {
            Dispose(true);
            // Cleanup is already done, so finalization is skipped.
            GC.SuppressFinalize(this);
        }
    }
}
