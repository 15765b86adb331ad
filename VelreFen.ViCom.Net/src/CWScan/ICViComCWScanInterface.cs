using System;

using VelreFen.Tools.Net;

namespace VelreFen.ViCom.Net.CWScan
{
    //////////////////////////////////////////////////////////////////////////////////////
    public interface ICViComCWScanInterface : IDisposable
    {
        ICViComBasicInterface GetBasicInterface();
        /// <summary>
        /// Both bounds are inclusive; with Min 1, Max 4 and Increment 1 the valid counts are 1, 2,
        /// 3 and 4.
        /// </summary>
        ValueType             GetChannelCountLimits( /*ouput*/ ); // RangeChannelCount OUT: struct Min (inclusive), Max (inclusive), Increment, DefaultValue, DefaultValueIsSupported
        ValueType             GetMeasRateLimits    ( /*ouput*/ ); // RangeMeasRate OUT: struct Min (inclusive), Max (inclusive), Increment, DefaultValue, DefaultValueIsSupported
        /// <summary>
        /// The argument is named for frequency settings but has the type SChannelSettings used by
        /// the other interfaces.
        /// </summary>
        void                  SetConfiguration ( SChannelSettings rFrequencySettings );
        SSettings             GetSettings      ( /*ouput*/ );
        SMeasResult           GetResult        ( uint dwTimeOutInMs );
        void                  RegisterResultDataListener  ( ScannerDataListener pListener );
        void                  UnregisterResultDataListener( ScannerDataListener pListener );
    } // ICViComCWScanInterface
}  // CWSCAN
