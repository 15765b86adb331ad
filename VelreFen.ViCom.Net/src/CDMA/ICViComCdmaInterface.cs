/*
 * Declares the disposable CDMA contract. Callers query three sets of limits, configure the
 * measurement, send demodulation requests separately from configuration, and then read results by
 * polling or through a CdmaDataProcessor listener. RetrieveTextForPDU turns a decoder request into
 * an SL3DecoderResult.
 */
using System;

using VelreFen.Tools.Net;

namespace VelreFen.ViCom.Net.CDMA
{
    //////////////////////////////////////////////////////////////////////////////////////
    public interface ICViComCdmaInterface : IDisposable
    {
        ICViComBasicInterface GetBasicInterface();
        ValueType             GetChannelCountLimits( /*ouput*/ );
        ValueType             GetDemodThresholdLimits( /*ouput*/ );
        ValueType             GetMeasRateLimits( /*ouput*/ );
        /// <summary>
        /// All five settings are passed together in a single call, so changing any one of them
        /// means supplying the other four again. Among them, the sync channel mode is a nested enum
        /// value rather than a struct.
        /// </summary>
        void                  SetConfiguration    ( SChannelSettings rChannelSettings, SDemodulationSettings rDemodulationSettings, SyncChannelDemodulationMode.Type eMode, SEvdoControlSettings rEvdoControlSettings, SMaxVelocity rMaxVelocity );
        void                  IssueDemodRequests  ( SDemodRequests rDemodRequests );
        SSettings             GetSettings         ( /*ouput*/ );
        SMeasResult           GetResult           ( uint dwTimeOutInMs );
        /// <summary>
        /// This method takes its own timeout, separate from the one GetResult takes, so a decode
        /// request can wait a different length of time.
        /// </summary>
        SL3DecoderResult      RetrieveTextForPDU  ( SL3DecoderRequest rSL3DecoderRequest, uint dwTimeOutInMs );
        void                  RegisterResultDataListener  ( CdmaDataProcessor pListener );
        void                  UnregisterResultDataListener( CdmaDataProcessor pListener );
    } // ICViComCdmaInterface
}  // CDMA
