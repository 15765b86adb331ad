/*
 * Releases the native IOT interface wrapper through the standard dispose pattern: the public
 * Dispose runs the release path with disposing set to true and then tells the runtime to skip
 * finalization.
 */
using System;

namespace VelreFen.ViCom.Net.IOT
{
    public partial class CViComIotInterface : ICViComIotInterface
    {
        private unsafe VelreFen.ViCom.IOT.CViComIotInterface* m_nativeIf;
        private DataConverterCViComIotInterfaceData m_converter;
        private readonly IotListenerHandle listenerConverter;

        private void ReleaseNativeResources()
        {
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The finally block still disposes the listener handle when releasing native
                // resources throws, so that handle is released on both paths.
                try
                {
                    ReleaseNativeResources();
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
            GC.SuppressFinalize(this);
        }
    }
}
