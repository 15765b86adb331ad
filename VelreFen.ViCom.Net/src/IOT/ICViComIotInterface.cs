/*
 * Declares the disposable IOT contract. Besides the shared configuration call, it allows channels
 * to be managed one at a time: AddChannel returns a uint, GetChannelState reads an SChannelState
 * by uint index, and ModifyChannel writes one back. Results come through polling, PDU decoding or
 * a ScannerDataProcessor2 listener.
 */
using System;

using VelreFen.Tools.Net;

namespace VelreFen.ViCom.Net.IOT
{
    //////////////////////////////////////////////////////////////////////////////////////
    public interface ICViComIotInterface : IDisposable
    {
        ICViComBasicInterface GetBasicInterface();
        ValueType             GetChannelCountLimits   ( /*ouput*/ );
        ValueType             GetDemodThresholdLimits ( /*ouput*/ );
        ValueType             GetMeasRateLimits       ( /*ouput*/ );
        void                  SetConfiguration    ( SChannelSettings rChannelSettings, SDemodulationSettings rDemodulationSettings );
        /// <summary>
        /// The operation mode is a nested enum inside the IOT SFrequencySetting. A channel is added
        /// from one frequency in hertz together with one operation mode.
        /// </summary>
        uint                  AddChannel          ( double dChannelFrequencyInHz, SFrequencySetting.OperationMode.Type operationMode );
        void                  ModifyChannel       ( SChannelState sChannelState );
        /// <summary>
        /// GetChannelState returns the same SChannelState type that ModifyChannel accepts. A state
        /// can therefore be read, changed and passed back without any conversion.
        /// </summary>
        SChannelState         GetChannelState     ( uint dwChannelIndex );
        void                  IssueDemodRequests  ( SDemodRequests rDemodRequests );
        SSettings             GetSettings         ( /*ouput*/ );
        SMeasResult           GetResult           ( uint dwTimeOutInMs );
        SL3DecoderResult      RetrieveTextForPDU  ( SL3DecoderRequest rSL3DecoderRequest, uint dwTimeOutInMs );
        void                  RegisterResultDataListener  ( ScannerDataProcessor2 pListener );
        void                  UnregisterResultDataListener( ScannerDataProcessor2 pListener );
    } // ICViComIotInterface
}  // IOT
