using System;
using System.Runtime.ExceptionServices;
using VelreFen.ViCom;
using VelreFen.ViCom.Net;

namespace VelreFen.ViCom.Net.CWScan
{
    /// <summary>
    /// This is the implementation of the managed class.
    /// The managed class wraps the native interface.
    /// </summary>
    public partial class CViComCWScanInterface : ICViComCWScanInterface
    {
        #region Variable Declarations.

        private unsafe ViCom.CWScan.CViComCWScanInterface* m_nativeIf;
        private DataConverterCViComCWScanInterfaceData m_converter;
        /// <summary>
        /// This is readonly and is released only in Dispose(true).
        /// </summary>
        private readonly CwScanListenerHandle listenerConverter;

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
            // A finalizer-path call does nothing here, because listenerConverter is a managed
            // object that may already be finalized.
            if (!disposing)
                return;

            // The cleanup sits in a finally block so it runs even if work in the try block throws.
            // HandleProcessCorruptedStateExceptions allows that to cover corrupted-state
            // exceptions as well.
            try
            {
            }
            finally
            {
                listenerConverter.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) already did all the cleanup, so finalization is suppressed.
            GC.SuppressFinalize(this);
        }
    }
}
