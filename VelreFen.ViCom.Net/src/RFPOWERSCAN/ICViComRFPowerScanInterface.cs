/*
 * Declares the disposable RF power scan contract. A single SSweepSettings struct configures the
 * sweep, the only limits exposed are for the measurement rate, and results come back through
 * GetResult or a ScannerDataProcessor5 listener.
 */
using System;

using VelreFen.Tools.Net;

namespace VelreFen.ViCom.Net.RFPOWERSCAN
{
    //////////////////////////////////////////////////////////////////////////////////////
    public interface ICViComRFPowerScanInterface : IDisposable
    {
        ICViComBasicInterface GetBasicInterface();
        ValueType             GetMeasRateLimits( /*ouput*/ );
        void                  SetConfiguration        ( SSweepSettings rSweepSetting );
        SSettings             GetSettings             ( /*ouput*/ );
        SMeasResult           GetResult               ( uint dwTimeOutInMs );
        void                  RegisterResultDataListener  ( ScannerDataProcessor5 pListener );
        void                  UnregisterResultDataListener( ScannerDataProcessor5 pListener );
    } // ICViComRFPowerScanInterface
}  // RFPOWERSCAN
