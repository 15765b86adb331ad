using System;
using System.Runtime.InteropServices;
using ELVINIX;
using ELVINIX.Schema;

namespace SoltaRo
{
    /// <summary>
    /// The Dispose methods do nothing here, so disposing only stops finalization.
    /// </summary>
    internal class DriverEntry : IDisposable
    {
        public DriverEntry()
        {
        }


        private void eq()
        {
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool t)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
