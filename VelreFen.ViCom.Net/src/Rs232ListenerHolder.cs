using System;
using VelreFen.Tools;
using VelreFen.ViCom.Net.RS232;

namespace VelreFen.ViCom.Net
{
    internal partial class Rs232ListenerHolder : IDisposable
    {
        #region IDisposable Support
        /// <summary>
        /// Managed objects can be touched only when disposing is true. During finalization they may
        /// already have been collected.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // managed and unmanaged resources
                ReleaseNativeListener();
            }
            else
            {
                // only unmanaged resources,
                // since you can not be sure, that all managed resources are not referenced already.
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        private unsafe NativeRs232Listener* m_ptrNativeListener;

        /// <summary>
        /// Null until a native listener is created, so the pointer is never left undefined.
        /// </summary>
        public unsafe Rs232ListenerHolder()
        {
            this.m_ptrNativeListener=null;
        }
    }
}
