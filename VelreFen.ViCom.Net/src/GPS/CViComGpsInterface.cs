using System;
using System.Runtime.ExceptionServices;
using VelreFen.ViCom;
using VelreFen.ViCom.Net;

namespace VelreFen.ViCom.Net.GPS
{
    /// <summary>
    /// This is the implementation of the managed class.
    /// The managed class wraps the native interface.
    /// </summary>
    public partial class CViComGpsInterface : ICViComGpsInterface
    {
        #region Variable Declarations.

        private unsafe ViCom.GPS.CViComGpsInterface* m_nativeIf;
        private DataConverterCViComGpsInterfaceData m_converter;
        /// <summary>
        /// This is released only on the Dispose(true) path.
        /// </summary>
        private readonly ListenerConverter listenerConverter;

        private void construct()
        {
        }

        #endregion

        /// <summary>
        /// This is the function that is called while disposing the object.
        /// If called from Dispose disposing will be true.
        /// </summary>
        /// <param name="disposing">True if called from Dispose otherwise false</param>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // The finalizer path returns at once, because the managed listener converter must not
            // be touched there.
            if (!disposing)
                return;

            // Cleanup is in finally so it still runs if the try block throws. The attribute lets
            // that include corrupted-state exceptions.
            try
            {
            }
            finally
            {
                ((IDisposable)listenerConverter).Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // The object is fully cleaned up, so finalization is skipped.
            GC.SuppressFinalize(this);
        }
    }
}
