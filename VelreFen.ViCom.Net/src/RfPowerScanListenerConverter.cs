/*
 * Wraps a native RF power scan listener pointer, which starts null, in the dispose pattern.
 * Dispose releases the native listener and suppresses finalization. With disposing false nothing
 * is done.
 */
namespace VelreFen.ViCom.Net
{
    using System;

    internal partial class RfPowerScanListenerConverter : IDisposable
    {
        private unsafe NativeRfPowerScanListener* m_ptrNativeListener;

        public unsafe RfPowerScanListenerConverter()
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
