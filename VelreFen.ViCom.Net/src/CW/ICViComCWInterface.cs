/*
 * Declares the CW measurement contract and the three enums it takes. Unlike most of these
 * interfaces, CW splits its setup across separate setters for measurement type, channel settings,
 * attenuation mode, detector and trigger. It also reads no limits. Results come back through
 * GetResult or a CwDataProcessor listener.
 */
using System;

using VelreFen.Tools.Net;

namespace VelreFen.ViCom.Net.CW
{
    //////////////////////////////////////////////////////////////////////////////////////
    public enum etMeasType
    {
        /// <summary>
        /// MT_SingleChannel has the value 0. Because of that, default(etMeasType) and any
        /// unassigned field of this type both mean single channel.
        /// </summary>
        MT_SingleChannel          = 0,
        MT_MultiChannel           = 1
    }

    //////////////////////////////////////////////////////////////////////////////////////
    public enum etDetector
    {
        /// <summary>
        /// The three values are distinct powers of two, each in its own bit. No member is named for
        /// 0, so default(etDetector) matches none of them, and SetDetector accepts only one value
        /// at a time.
        /// </summary>
        TD_PEAK                   = 1,
        TD_AVERAGE                = 2,
        TD_RMS                    = 4
    }

    //////////////////////////////////////////////////////////////////////////////////////
    public enum etAttenuationSwitchMode
    {
        /// <summary>
        /// AS_AUTO is 0, so the default value of this enum selects automatic switching.
        /// </summary>
        AS_AUTO                   = 0,
        AS_FIX                    = 1
    }

    //////////////////////////////////////////////////////////////////////////////////////
    public interface ICViComCWInterface : IDisposable
    {
        ICViComBasicInterface GetBasicInterface();
        void                  SetMeasurementType      ( etMeasType eMeasType );
        void                  SetConfiguration        ( SChannelSettings rFrequencySettings );
        void                  SetAttenuationSwitchMode( etAttenuationSwitchMode eAttenuationSwitchMode );
        void                  SetDetector             ( etDetector eDetector );
        void                  SetTrigger              ( STriggerSettings rTriggerSettings );
        SSettings             GetSettings             ( /*ouput*/ );
        SMeasResult           GetResult               ( uint dwTimeOutInMs );
        void                  RegisterResultDataListener  ( CwDataProcessor pListener );
        void                  UnregisterResultDataListener( CwDataProcessor pListener );
    } // ICViComCWInterface
}  // CW
