/*
 * Declares the disposable GPS contract. It takes device settings and returns settings and results
 * through the same getter and listener pattern as the other interfaces. It also adds two outbound
 * calls: one sends an SGPSMessage, and one takes no arguments.
 */
using System;

using VelreFen.Tools.Net;

namespace VelreFen.ViCom.Net.GPS
{
    //////////////////////////////////////////////////////////////////////////////////////
    public interface ICViComGpsInterface : IDisposable
    {
        ICViComBasicInterface GetBasicInterface();
        void                  SetConfiguration( SGPSDeviceSettings rGPSSettings );
        SSettings             GetSettings( /*ouput*/ );
        SMeasResult           GetResult( uint dwTimeOutInMs );
        void                  SendMessage       ( SGPSMessage rMessage ); // Request to send GNSS message
        void                  RequestAidingData (); // Request Assisted GPS data
        void                  RegisterResultDataListener  ( ScannerDataProcessor3 pListener );
        void                  UnregisterResultDataListener( ScannerDataProcessor3 pListener );
    } // ICViComGpsInterface
}  // GPS
