using System;
using VelreFen.ViCom;

namespace VelreFen.ViCom.Net
{
    /// <summary>
    /// Listener-Interface fuer Measurement-Ergebnisse, wird vom Namespace CTS bzw. TSxxx implementiert.
    /// </summary>
    public abstract class CViComDataProcessor : IDisposable
    {
        /// <summary>
        /// Derived listeners receive scanner ids to register and remove.
        /// </summary>
        public CViComDataProcessor()
        {
        }

        // Virtual methods from ViCom interface
        public abstract void RegisterScannerId(ushort dwScannerDataId);
        /// <summary>
        /// Paired with RegisterScannerId for the same 16-bit scanner data id.
        /// </summary>
        public abstract void RemoveScannerId(ushort dwScannerDataId);

        // Interface IDisposable
        protected virtual void Dispose(bool bExceptionThrowAllowed)
        {
        }

        // Interface IDisposable
        public void Dispose()
        {
            // There is nothing to release here; derived classes override Dispose(bool).
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
