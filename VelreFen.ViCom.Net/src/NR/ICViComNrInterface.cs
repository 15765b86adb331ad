/*
 * Declares the disposable NR contract. Callers read limits, configure the measurement, and then
 * add, read and modify individual channels by uint index. They can also send demodulation requests
 * and decode PDUs. Pushed results go to a ScannerResultProcessor listener.
 */
using System;

using VelreFen.Tools.Net;

namespace VelreFen.ViCom.Net.NR
{
    //////////////////////////////////////////////////////////////////////////////////////
    public interface ICViComNrInterface : IDisposable
    {
        ICViComBasicInterface GetBasicInterface();
        ValueType             GetChannelCountLimits   ( /*ouput*/ );
        ValueType             GetDemodThresholdLimits ( /*ouput*/ );
        ValueType             GetMeasRateLimits       ( /*ouput*/ );
        void                  SetConfiguration    ( SChannelSettings rChannelSettings, SDemodulationSettings rDemodulationSettings );
        /// <summary>
        /// Each NR channel takes a frequency in hertz, a frame structure type nested under the
        /// cell-defining SSB settings, and an SSB pattern. All three are needed to add a channel.
        /// </summary>
        uint                  AddChannel          ( double dChannelFrequencyInHz, SFrequencySetting.CellDefiningSSB.FrameStructureType.Type frameStructure, SSBPattern.Type pattern );
        void                  ModifyChannel       ( SChannelState sChannelState );
        SChannelState         GetChannelState     ( uint dwChannelIndex );
        void                  IssueDemodRequests  ( SDemodRequests rDemodRequests );
        SSettings             GetSettings         ( /*ouput*/ );
        SMeasResult           GetResult           ( uint dwTimeOutInMs );
        SL3DecoderResult      RetrieveTextForPDU  ( SL3DecoderRequest rSL3DecoderRequest, uint dwTimeOutInMs );
        void                  RegisterResultDataListener  ( ScannerResultProcessor pListener );
        void                  UnregisterResultDataListener( ScannerResultProcessor pListener );
    } // ICViComNrInterface
}  // NR
