/*
 * Declares the disposable RS232 contract and its two enums. Callers set the baud rate and silent
 * mode, write an SCharacterBuffer with SendData, and receive data by polling GetResult or through
 * an Rs232DataProcessor listener.
 */
using System;

using VelreFen.Tools.Net;

namespace VelreFen.ViCom.Net.RS232
{
    //////////////////////////////////////////////////////////////////////////////////////
    public enum etBAUDRATE
    {
        /// <summary>
        /// Each member's numeric value equals the rate in its name, so a cast reads the rate
        /// directly; for example, (int)etBAUDRATE.BAUDRATE_9600 is 9600. No member has the value 0,
        /// so default(etBAUDRATE) matches no named rate.
        /// </summary>
        BAUDRATE_4800             = 4800,
        BAUDRATE_9600             = 9600,
        BAUDRATE_14400            = 14400,
        BAUDRATE_19200            = 19200,
        BAUDRATE_38400            = 38400,
        BAUDRATE_57600            = 57600,
        BAUDRATE_115200           = 115200
    }

    //////////////////////////////////////////////////////////////////////////////////////
    public enum etSILENT_MODE
    {
        /// <summary>
        /// SILENTMODE_LEAVE_UNCHANGED is 0, so a default etSILENT_MODE keeps the current mode. The
        /// two switching values are 2 and 4 rather than consecutive numbers, so they cannot be
        /// stepped through by incrementing.
        /// </summary>
        SILENTMODE_LEAVE_UNCHANGED = 0,
        SILENTMODE_SWITCH_OFF     = 2,
        SILENTMODE_SWITCH_ON      = 4
    }

    //////////////////////////////////////////////////////////////////////////////////////
    public interface ICViComRS232Interface : IDisposable
    {
        ICViComBasicInterface GetBasicInterface();
        void                  SetBaudRate   ( etBAUDRATE eBaudrate );
        void                  SetSilentMode ( etSILENT_MODE eSilentMode );
        SSettings             GetSettings( /*ouput*/ );
        SMeasResult           GetResult( uint dwTimeOutInMs );
        void                  SendData    ( SCharacterBuffer rTxData );
        void                  RegisterResultDataListener  ( Rs232DataProcessor pListener );
        void                  UnregisterResultDataListener( Rs232DataProcessor pListener );
    } // ICViComRS232Interface
}  // RS232
