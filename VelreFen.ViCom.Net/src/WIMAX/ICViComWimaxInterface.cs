/*
 * Declares the disposable WiMAX contract. Callers read limits, configure channel and demodulation
 * settings, send demodulation requests, and read results or decoded PDUs. Pushed results go to a
 * WimaxDataProcessor listener.
 */
using System;

using VelreFen.Tools.Net;

namespace VelreFen.ViCom.Net.WIMAX
{
    //////////////////////////////////////////////////////////////////////////////////////
    public interface ICViComWimaxInterface : IDisposable
    {
        ICViComBasicInterface GetBasicInterface();
        ValueType             GetChannelCountLimits  ( /*ouput*/ );
        ValueType             GetMeasRateLimits      ( /*ouput*/ );
        ValueType             GetDemodThresholdLimits( /*ouput*/ );
        /// <summary>
        /// Channel and demodulation settings are applied together in one call. Demodulation
        /// requests are sent separately through IssueDemodRequests.
        /// </summary>
        void                  SetConfiguration    ( SChannelSettings rChannelSettings, SDemodulationSettings rDemodulationSettings );
        void                  IssueDemodRequests  ( SDemodRequests rDemodRequests );
        SSettings             GetSettings         ( /*ouput*/ );
        SMeasResult           GetResult           ( uint dwTimeOutInMs );
        SL3DecoderResult      RetrieveTextForPDU  ( SL3DecoderRequest rSL3DecoderRequest, uint dwTimeOutInMs );
        void                  RegisterResultDataListener  ( WimaxDataProcessor pListener );
        void                  UnregisterResultDataListener( WimaxDataProcessor pListener );
    } // ICViComWimaxInterface
}  // WIMAX
