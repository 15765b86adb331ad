/*
 * Disposes a TSME FastACD loader: on the explicit path it resets the loader first, then disposes
 * the base and finally the listener converter.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace VelreFen.ViCom.Net
{
    public partial class CViComTsmeLoaderFastACD : CViComLoaderHelper
    {
        private unsafe NativeFastAcdLoader* m_loader;

        private readonly CViComReceiverListenerConverter listenerConverter;

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // The nested finally blocks let base disposal and converter disposal still run if
                // ResetLoader throws. The finalizer path leaves the converter untouched and calls
                // only the base.
                try
                {
                    ResetLoader();
                }
                finally
                {
                    try
                    {
                        base.Dispose(true);
                    }
                    finally
                    {
                        listenerConverter.Dispose();
                    }
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
