/*
 * Declares the disposable ACD measurement contract. Callers pass settings in through
 * SetConfiguration, read count limits back as a boxed ValueType, and get results in one of two
 * ways: they poll GetResult with a uint timeout, or they register a ScannerDataProcessor4
 * listener.
 */
using System;

using VelreFen.Tools.Net;

namespace VelreFen.ViCom.Net.ACD
{
    //////////////////////////////////////////////////////////////////////////////////////
    public interface ICViComAcdInterface : IDisposable
    {
        ICViComBasicInterface GetBasicInterface();
        ValueType             GetTechnologyCountLimits( /*ouput*/ );
        void                  SetConfiguration( SAcdSettings rAcdSettings );
        SSettings             GetSettings( /*ouput*/ );
        SMeasResult           GetResult( uint dwTimeOutInMs );
        void                  RegisterResultDataListener  ( ScannerDataProcessor4 pListener );
        void                  UnregisterResultDataListener( ScannerDataProcessor4 pListener );
    } // ICViComAcdInterface
}  // ACD
