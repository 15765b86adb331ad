/*
 * Disposal logic for a WCDMA loader on CViComLoaderHelper. An explicit Dispose runs
 * DisposeStaticManagedUnmanagedObjects, then base.Dispose(true), then disposes the listener
 * converter. Each step sits in a finally of the one before, so a throw in an earlier step does not
 * skip the later ones. Finalization only forwards false to the base.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;

namespace VelreFen.ViCom.Net
{
    /// <summary/>
    public unsafe partial class CViComTsmwLoaderWcdma : CViComLoaderHelper
    {
        /// <summary/>
        private NativeWcdmaLoader* m_loader;

        /// <summary/>
        readonly private CViComReceiverListenerConverter listenerConverter;

        /// <summary/>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeStaticManagedUnmanagedObjects();
                }
                finally
                {
                    // This step is reached even if the static cleanup above threw, and it in turn
                    // guards the listener disposal below.
                    try
                    {
                        base.Dispose(true);
                    }
                    finally
                    {
                        ((IDisposable)this.listenerConverter).Dispose();
                    }
                }
            }
            else
            {
                // Managed members such as the listener converter are not touched while finalizing,
                // since they may already be gone.
                base.Dispose(false);
            }
        }
    }
}
