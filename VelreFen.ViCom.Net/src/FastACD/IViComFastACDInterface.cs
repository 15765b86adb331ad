/*
 * Declares the disposable fast ACD contract. Callers choose a front end, then build up a band list
 * one entry at a time: they add or remove standard bands by technology and number, or add custom
 * frequency ranges. ResetConfiguration empties that list. Three methods map a single frequency in
 * hertz to LTE, IOT or NR frequency settings. Results go to whichever of four listener types is
 * registered.
 */
using System;

using VelreFen.Tools.Net;

using VelreFen.ViCom.Net.LTE;
using VelreFen.ViCom.Net.IOT;
using VelreFen.ViCom.Net.NR;

namespace VelreFen.ViCom.Net.FastACD
{
    //////////////////////////////////////////////////////////////////////////////////////
    public interface IViComFastACDInterface : IDisposable
    {
        ICViComBasicInterface GetBasicInterface();
        void                  SelectFrontEnd          ( uint frontend );
        void                  AddBand                 ( Technology.Type technology, uint band );
        /// <summary>
        /// Both overloads of AddCustomFrequencyBand take a technology and a start and stop
        /// frequency in hertz, and both return a uint. Only this overload also takes a band number.
        /// </summary>
        uint                  AddCustomFrequencyBand  ( Technology.Type technology, double startFrequencyInHz, double stopFrequencyInHz, uint band );
        uint                  AddCustomFrequencyBand  ( Technology.Type technology, double startFrequencyInHz, double stopFrequencyInHz );
        void                  RemoveBand              ( Technology.Type technology, uint band );
        void                  ResetConfiguration      (); // clear all bands/channels
        /// <summary>
        /// The LTE, IOT and NR namespaces imported above each declare an SFrequencySetting. The
        /// short name would therefore be ambiguous, so these three return types must be fully
        /// qualified.
        /// </summary>
        VelreFen.ViCom.Net.LTE.SFrequencySetting GetLteSettingsFrom      ( double dFrequencyInHz );
        VelreFen.ViCom.Net.IOT.SFrequencySetting GetIotSettingsFrom      ( double dFrequencyInHz );
        VelreFen.ViCom.Net.NR.SFrequencySetting  GetNrSettingsFrom       ( double dFrequencyInHz );
        /// <summary>
        /// The compiler picks among these overloads from the argument's static type. To remove a
        /// listener, call the Unregister overload that takes the same listener type.
        /// </summary>
        void                  RegisterResultDataListener  ( ScannerDataProcessor2 pListener );
        void                  RegisterResultDataListener  ( ScannerResultProcessor pListener );
        void                  RegisterResultDataListener  ( ScannerDataProcessor pListener );
        void                  RegisterResultDataListener  ( FastAcdDataProcessor pListener );
        void                  UnregisterResultDataListener( ScannerDataProcessor2 pListener );
        void                  UnregisterResultDataListener( ScannerResultProcessor pListener );
        void                  UnregisterResultDataListener( ScannerDataProcessor pListener );
        void                  UnregisterResultDataListener( FastAcdDataProcessor pListener );
    } // IViComFastACDInterface
}  // FastACD
