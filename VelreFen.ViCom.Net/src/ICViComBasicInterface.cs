/*
 * Declares the basic receiver-control contract: reading version information, finding connected
 * receivers and selecting one by index, loading transducer files, and setting the port, result
 * buffer depth, timebase synchronisation and pre-selection. It also covers starting, polling and
 * stopping a measurement. Raw data reaches callers through listeners that are registered and
 * unregistered here. Because the contract extends IDisposable, callers can end a receiver session
 * with a using block or Dispose.
 */
using System;
using System.Collections.Generic;

namespace VelreFen.ViCom.Net
{
    public interface ICViComBasicInterface : IDisposable
    {
        SVersionInfo GetVersionInfo();
        String GetVersionInfoText();
        SConnectedReceiverTable GetConnectedReceivers(uint dwTimeOutInMs);
        void SelectReceiver(uint dwReceiverIndex);
        uint GetSelectedReceiverIndex();
        void Identify();
        void LoadTransducerFile(String pcTransducerFilePath);
        void LoadTransducerFile();
        void SetPortConfiguration(STSMPort rPortConfiguration);
        STSMPort GetPortConfiguration();
        void SetResultBufferDepth(SResultBufferDepth rResultBufferDepth);
        void SetTimebaseSynchronisationMode(TimeBaseSynchronisationMode.Type eMode);
        void SetPreSelection(SPreSelection.Type ePreSelection);
        void StartMeasurement();
        Boolean IsMeasurementStarted();
        List<SMessage> GetMessagesDuringStartMeasurement();
        SResultCounters GetResultCounters();
        void StopMeasurement();
        Boolean HasMeasurementStopped(uint dwTimeOutInMs);
        void RegisterRawDataListener(CViComRawDataProcessor pListener);
        void UnregisterRawDataListener(CViComRawDataProcessor pListener);
    }
}
