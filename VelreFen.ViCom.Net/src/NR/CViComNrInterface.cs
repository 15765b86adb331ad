/*
 * Wraps a native NR interface pointer, a shared data converter and a native listener wrapper, and
 * tears them down through the standard Dispose pattern. Dispose(true) releases the native
 * interface first and then disposes the listener wrapper.
 */
using System;

namespace VelreFen.ViCom.Net.NR
{
    public partial class CViComNrInterface : VelreFen.ViCom.Net.NR.ICViComNrInterface
    {
        private unsafe VelreFen.ViCom.NR.CViComNrInterface* m_nativeIf;
        private DataConverterCViComNrInterfaceData m_converter;
        private readonly VelreFen.ViCom.Net.NativeListenerWrapper listenerConverter;

        private void ReleaseNativeInterface()
        {
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseNativeInterface();
                }
                finally
                {
                    ((IDisposable)listenerConverter).Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Once cleanup has run, the object no longer needs finalization.
            GC.SuppressFinalize(this);
        }
    }
}
