using System;
using System.Collections.Generic; //For generating .Net Wrapper function call parameters. Do Not Remove.
using System.Runtime.InteropServices; //For generating .Net Wrapper function call parameters. Do Not Remove.

namespace VelreFen.ViCom.Net
{
    internal partial class CViComReceiverListenerConverter : IDisposable
    {
        private unsafe NativeReceiverListenerImpl* m_ptrNativeListener;

         /// <summary>
         /// No native listener exists until one is created.
         /// </summary>
         public unsafe CViComReceiverListenerConverter()
        {
            m_ptrNativeListener = null;
        }

        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // Native cleanup happens only on explicit disposal.
                DestroyNativeListener();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
