/*
 * Declares the disposable LTE contract. It follows the same channel-by-channel pattern as IOT and
 * NR: AddChannel, GetChannelState and ModifyChannel sit alongside the shared SetConfiguration.
 * Results reach the caller through GetResult, RetrieveTextForPDU or a ScannerDataProcessor
 * listener.
 */
using System;

using VelreFen.Tools.Net;

namespace VelreFen.ViCom.Net.LTE
{
    //////////////////////////////////////////////////////////////////////////////////////
    public interface ICViComLteInterface : IDisposable
    {
        ICViComBasicInterface GetBasicInterface();
        ValueType             GetChannelCountLimits   ( /*ouput*/ );
        ValueType             GetMeasRateLimits       ( /*ouput*/ );
        /// <summary>
        /// LTE has three separate measurement-rate limit queries: general, wideband and MBMS. Each
        /// one returns a boxed ValueType that the caller must cast to the concrete struct.
        /// </summary>
        ValueType             GetWbMeasRateLimits     ( /*ouput*/ );
        ValueType             GetMbmsMeasRateLimits   ( /*ouput*/ );
        ValueType             GetDemodThresholdLimits ( /*ouput*/ );
        void                  SetConfiguration    ( SChannelSettings rChannelSettings, SDemodulationSettings rDemodulationSettings );
        /// <summary>
        /// A channel here is described by a frequency in hertz and an LTE frame structure type. The
        /// uint that AddChannel returns is the same type as the index that GetChannelState takes.
        /// </summary>
        uint                  AddChannel          ( double dChannelFrequencyInHz, FrameStructureType.Type frameStructure );
        void                  ModifyChannel       ( SChannelState sChannelState );
        SChannelState         GetChannelState     ( uint dwChannelIndex );
        void                  IssueDemodRequests  ( SDemodRequests rDemodRequests );
        SSettings             GetSettings         ( /*ouput*/ );
        SMeasResult           GetResult           ( uint dwTimeOutInMs );
        SL3DecoderResult      RetrieveTextForPDU  ( SL3DecoderRequest rSL3DecoderRequest, uint dwTimeOutInMs );
        void                  RegisterResultDataListener  ( ScannerDataProcessor pListener );
        void                  UnregisterResultDataListener( ScannerDataProcessor pListener );
    } // ICViComLteInterface
}  // LTE
