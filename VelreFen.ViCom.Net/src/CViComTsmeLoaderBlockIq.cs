/*
 * Tears down a loader that derives from the loader helper: the loader is released first, then the
 * base cleanup runs, and the listener converter is disposed last.
 */
using System;
using System.Runtime.InteropServices; //For generating .Net Wrapper function call parameters. Do Not Remove.
using VelreFen.ViCom.FastACD;

namespace VelreFen.ViCom.Net
{
    public partial class CViComTsmeLoaderBlockIq : CViComLoaderHelper
    {
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // Each later step sits in a finally block, so an exception from DestroyLoader
                // still lets the base cleanup and the converter disposal run.
                try
                {
                    DestroyLoader();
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

        private unsafe NativeTsmeLoader* m_loader;
        private readonly CViComReceiverListenerConverter listenerConverter;
    }
}
