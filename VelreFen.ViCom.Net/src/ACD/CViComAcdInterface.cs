using VelreFen.ViCom.Net.ACD;
using VelreFen.ViCom.ACD;
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Runtime.ExceptionServices;

namespace VelreFen.ViCom.Net.ACD
{
    /// <summary>
    /// Implements the RSViCom V-ACD interface
    /// </summary>
    public partial class CViComAcdInterface : ICViComAcdInterface
    {
        unsafe private VelreFen.ViCom.ACD.CViComAcdInterface* m_nativeIf;
        private DataConverterCViComAcdInterfaceData m_converter;
        private readonly AcdListenerHandle listenerConverter;

        private void Erase()
        {
        }

        #region Disposable Pattern

        /// <summary>
        /// Lets the finally block run even when native code raises a corrupted-state exception such
        /// as an access violation.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // The empty try with a finally makes the listener disposal run as a finally block,
                // which is not interrupted by a thread abort.
                try
                {
                }
                finally
                {
                    // The listener handle is disposed only from an explicit Dispose, never from a
                    // finalizer.
                    listenerConverter.Dispose();
                }
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            Dispose(true);
            // Dispose(false) is never run by a finalizer after an explicit Dispose.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
