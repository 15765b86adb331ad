/*
 * Declares the disposable block IQ contract. Three limit queries describe the valid ranges,
 * SetConfiguration takes an SChannelSettings, and results arrive either through GetResult or
 * through a registered ScannerResultListener.
 */
using System;

using VelreFen.Tools.Net;

namespace VelreFen.ViCom.Net.BLOCKIQ
{
    //////////////////////////////////////////////////////////////////////////////////////
    public interface ICViComBlockIqInterface : IDisposable
    {
        ICViComBasicInterface GetBasicInterface();
        /// <summary>
        /// Each limits method returns only ValueType, so the caller receives a boxed struct and
        /// must cast it to the concrete limits struct before reading any fields.
        /// </summary>
        ValueType             GetMeasRateLimits( /*ouput*/ );
        ValueType             GetSampleRateLimits( /*ouput*/ );
        ValueType             GetBandwidthLimits( /*ouput*/ );
        void                  SetConfiguration( SChannelSettings rChannelSettings );
        SSettings             GetSettings( /*ouput*/ );
        SMeasResult           GetResult( uint dwTimeOutInMs );
        void                  RegisterResultDataListener  ( ScannerResultListener pListener );
        void                  UnregisterResultDataListener( ScannerResultListener pListener );
    } // ICViComBlockIqInterface
}  // BLOCKIQ
