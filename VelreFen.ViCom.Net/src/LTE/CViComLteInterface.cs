/*
 * Wraps a native LTE interface pointer behind the managed ICViComLteInterface, together with a
 * data converter and a native listener handle. Disposal goes through Dispose(), which calls
 * Dispose(true) and then suppresses finalization.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using VelreFen.ViCom.Net.LTE;

namespace VelreFen.ViCom.Net.LTE
{
    public unsafe partial class CViComLteInterface
            : ICViComLteInterface
    {

        #region Attributes

        private VelreFen.ViCom.LTE.CViComLteInterface *m_nativeIf;
        private DataConverterCViComLteInterfaceData m_converter;
        readonly private NativeListenerHandle listenerConverter;

        #endregion

        private void ReleaseResources()
        {
        }


        #region Private & helper functions
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // The finally block disposes the listener handle even if ReleaseResources throws.
                // Dispose(false) releases nothing.
                try
                {
                    ReleaseResources();
                }
                finally
                {
                    ((IDisposable)this.listenerConverter).Dispose();
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            return;
        }


        #endregion
    }
}
