/*
 * Disposal logic for the managed wrapper around the native RF scan interface. Dispose() runs
 * Dispose(true) and then suppresses finalization. The true path calls ReleaseManagedResources and
 * disposes the listener wrapper in a finally block, so the wrapper is released even if that call
 * throws. The false path releases nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.ExceptionServices;

namespace VelreFen.ViCom.Net.RFSCAN
{
    /// <summary>
    /// .NET ICViComRFScanInterface wrapper for the unmanaged C++ CViComRFScanInterface.
    /// </summary>
    public unsafe partial class CViComRFScanInterface : ICViComRFScanInterface, IDisposable
	{
        // -------m_nativeIf-----------------------------------------

        private VelreFen.ViCom.RFSCAN.CViComRFScanInterface* m_nativeIf;

        // -------converter-------------------------------------------

        private DataConverterCViComRFScanInterfaceData m_converter;

        // -------listener-------------------------------------

        /// <summary/>
        readonly private RfScanListenerWrapper listenerConverter;


        /// <summary/>
        void ReleaseManagedResources()
        {
        }
        /// <summary/>
        [HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseManagedResources();
                }
                finally
                {
                    ((IDisposable)this.listenerConverter).Dispose();
                }
            }
        }

        /// <summary/>
        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed only after Dispose(true) returns; if it throws, the
            // object stays registered for finalization.
            System.GC.SuppressFinalize(this);
        }
    }
}
