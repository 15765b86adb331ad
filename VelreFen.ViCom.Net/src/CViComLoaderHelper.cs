using System;
using System.Collections.Generic; //For generating .Net Wrapper function call parameters. Do Not Remove.
using System.Runtime.InteropServices; //For generating .Net Wrapper function call parameters. Do Not Remove.
using VelreFen.ViCom.FastACD; //For generating .Net Wrapper function call parameters. Do Not Remove.

namespace VelreFen.ViCom.Net
{
    /// <summary>
    /// Base class for loaders that connect to a receiver and hand out its interfaces.
    /// </summary>
    public abstract class CViComLoaderHelper : IDisposable
    {
        /// <returns>
        /// [RET]: [MARSHAL(U1)] Boolean SUCCESS. If the method fails method will return false and the error
        ///     will be populated accordingly.
        /// </returns>
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public abstract Boolean Connect(String pcIpAddress, ref CViComError error, CViComReceiverListener listener);

        /// <summary>
        /// This overload has no error argument, so failures are not reported through a return
        /// value.
        /// </summary>
        public abstract void Connect(String pcIpAddress, CViComReceiverListener listener);

        /// <returns>
        /// [RET]: [MARSHAL(U1)] Boolean SUCCESS.
        /// </returns>
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public abstract Boolean Disconnect();

        public abstract void SetSettings(SReceiverSettings settings);

        public abstract CViComBasicInterface GetBasicInterface();

        public abstract Object GetInterface();

        private void ReleaseResources()
        {
        }

        /// <summary>
        /// Resources are released only on explicit disposal; the finalizer path returns early.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (!disposing)
            {
                return;
            }

            ReleaseResources();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
