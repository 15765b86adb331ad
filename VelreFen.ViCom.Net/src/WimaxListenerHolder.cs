/*
 * Owns a native WiMAX listener pointer that starts null, and an explicit Dispose call releases it
 * through ReleaseNativeListener.
 */
using System;

namespace VelreFen.ViCom.Net
{
    internal partial class WimaxListenerHolder : IDisposable
    {
        #region IDisposable Support
        /// <summary>
        /// Only the disposing path releases the native listener; a call with false does nothing.
        /// </summary>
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
        #endregion

        private unsafe NativeWimaxListener* m_ptrNativeListener;

        public unsafe WimaxListenerHolder()
        {
            this.m_ptrNativeListener = null;
        }
    }
}
