/*
 * Declares the disposable WCDMA contract. It has the same per-channel pattern as LTE, IOT and NR,
 * with AddChannel, GetChannelState and ModifyChannel next to SetConfiguration. Decoded PDUs are
 * returned by RetrieveTextForPDU, and pushed results go to a ScannerDataProcessor6 listener.
 */
using System;

using VelreFen.Tools.Net;

namespace VelreFen.ViCom.Net.WCDMA
{
    //////////////////////////////////////////////////////////////////////////////////////
    public interface ICViComWcdmaInterface : IDisposable
    {
        ICViComBasicInterface GetBasicInterface();
        ValueType             GetChannelCountLimits    ( /*ouput*/ );
        ValueType             GetDemodThresholdLimits  ( /*ouput*/ );
        ValueType             GetMeasRateLimits        ( /*ouput*/ );
        void                  SetConfiguration     ( SChannelSettings rChannelSettings, SDemodulationSettings rDemodulationSettings );
        /// <summary>
        /// Unlike the LTE, IOT and NR versions, WCDMA's AddChannel takes only a frequency in hertz
        /// and no frame or mode argument. It returns a uint, the same type GetChannelState takes as
        /// its index.
        /// </summary>
        uint                  AddChannel           ( double dChannelFrequencyInHz );
        void                  ModifyChannel        ( SChannelState sChannelState );
        SChannelState         GetChannelState      ( uint dwChannelIndex );
        void                  IssueDemodRequests   ( SDemodRequests rDemodRequests );
        SSettings             GetSettings          ( /*ouput*/ );
        SMeasResult           GetResult            ( uint dwTimeOutInMs );
        SL3DecoderResult      RetrieveTextForPDU   ( SL3DecoderRequest rSL3DecoderRequest, uint dwTimeOutInMs );
        void                  RegisterResultDataListener  ( ScannerDataProcessor6 pListener );
        void                  UnregisterResultDataListener( ScannerDataProcessor6 pListener );
    } // ICViComWcdmaInterface
}  // WCDMA
