/*
 * Declares the disposable GSM contract. Callers read three sets of limits, apply configuration,
 * send demodulation requests, poll results or decode a PDU with a timeout, and can register a
 * ResultDataProcessor listener to receive pushed data.
 */
using System;

using VelreFen.Tools.Net;

namespace VelreFen.ViCom.Net.GSM
{
    //////////////////////////////////////////////////////////////////////////////////////
    public interface ICViComGsmInterface : IDisposable
    {
        ICViComBasicInterface GetBasicInterface();
        ValueType             GetChannelCountLimits    ( /*ouput*/ );
        ValueType             GetDemodThresholdLimits  ( /*ouput*/ );
        ValueType             GetMeasRateLimits        ( /*ouput*/ );
        /// <summary>
        /// Channel, demodulation and measurement-detail settings all go in one call, so a change to
        /// any one of them means supplying all three again.
        /// </summary>
        void                  SetConfiguration     ( SChannelSettings rChannelSettings, SDemodulationSettings rDemodulationSettings, SMeasurementDetails rMeasurementDetails );
        void                  IssueDemodRequests   ( SDemodRequests rDemodRequests );
        SSettings             GetSettings          ( /*ouput*/ );
        SMeasResult           GetResult            ( uint dwTimeOutInMs );
        SL3DecoderResult      RetrieveTextForPDU   ( SL3DecoderRequest rSL3DecoderRequest, uint dwTimeOutInMs );
        void                  RegisterResultDataListener  ( ResultDataProcessor pListener );
        void                  UnregisterResultDataListener( ResultDataProcessor pListener );
    } // ICViComGsmInterface
}  // GSM
