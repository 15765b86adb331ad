/*
 * Disposes the RF scan loader, which holds a native loader pointer and a receiver listener
 * converter. On explicit disposal it runs CleanUp, then the base class disposal, then the
 * converter's disposal. On finalization it only calls the base class.
 */
namespace VelreFen.ViCom.Net
{
    using System.Runtime.ExceptionServices;
    using VelreFen.Tools.Net.CrossDomainDataInterface;
    using VelreFen.Tools.Net.Logger;
    using VelreFen.Tools.Net.ErrorState;
    using VelreFen.Tools.Net.TestEngine;
    using VelreFen.Tools.Net.Helper;
    using VelreFen.ViCom.Net;

    public partial class CViComTsmxLoaderRFScan : CViComLoaderHelper
    {
        private unsafe NativeLoader* m_loader;
        private readonly CViComReceiverListenerConverter listenerConverter;

        /// <summary>
        /// Each later step sits in a finally, so it still runs when an earlier step throws, and the
        /// exception propagates once the finally blocks are done.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    CleanUp();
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
                // The finalizer path leaves out CleanUp and the managed listener converter and
                // lets only the base class release its own resources.
                base.Dispose(false);
            }
        }
    }
}
