/*
 * Implements disposal for the managed RF power scan interface, which holds a native interface
 * pointer, a data converter and a power scan listener converter. The public Dispose calls the
 * virtual Dispose(true), so a subclass override also runs, and then suppresses finalization. Only
 * the explicit path touches the listener converter.
 */
using System;
using System.Runtime.ExceptionServices;
using VelreFen.Tools.Net.CrossDomainDataInterface;
using VelreFen.Tools.Net.Logger;
using VelreFen.Tools.Net.ErrorState;
using VelreFen.Tools.Net.TestEngine;
using VelreFen.Tools.Net.Helper;
using VelreFen.ViCom.RFPOWERSCAN;
using VelreFen.ViCom.Net;
using VelreFen.ViCom.Net.LOADER;
using VelreFen.ViCom.Net.RFPOWERSCAN;

namespace VelreFen.ViCom.Net.RFPOWERSCAN
{
    public partial class CViComRFPowerScanInterface : ICViComRFPowerScanInterface
    {
        
        private unsafe VelreFen.ViCom.RFPOWERSCAN.CViComRFPowerScanInterface* m_nativeIf;
        private DataConverterCViComRFPowerScanInterfaceData m_converter;
        private readonly RfPowerScanListenerConverter listenerConverter;

        private void MyDispose()
        {
            
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing) 
        {
            if (disposing) 
            {
                try
                {
                    MyDispose();
                }
                finally
                {
                    // The converter is disposed in a finally, so it is released even when
                    // MyDispose throws.
                    listenerConverter.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Remove the object from the finalizer queue because dispose has been called.
            GC.SuppressFinalize(this);
        }
    }
}
