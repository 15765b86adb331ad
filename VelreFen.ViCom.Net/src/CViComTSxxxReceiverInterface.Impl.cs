/*
 * Maps the connected-receiver table from native to managed form and implements the managed basic
 * interface as thin calls on a native interface pointer. Each interface method creates a native
 * error record, converts any input with the shared converter singleton and makes the native call
 * inside a CViComErrorConverter scope. Outputs are converted back only after that scope has
 * closed, and inputs converted to native form are cleaned up in finally. Raw-data listeners go
 * through a per-wrapper listener converter that holds at most one native listener. Register frees
 * a listener it created itself when the native call throws CViComError, and Unregister frees the
 * listener once the native call returns.
 */
using System;
using System.Collections.Generic;

namespace VelreFen.ViCom.Net
{
    public partial class DataConverterCViComBasicInterfaceData
    {
        // Cpp <=> C#  "convert given value to C# Wert"
        unsafe public SConnectedReceiverTable Convert2M(VelreFen.ViCom.SConnectedReceiverTable* inputValue)
        {
            // A null table pointer gives a null managed table rather than an empty one.
            SConnectedReceiverTable returnValue = null;
            if (inputValue != null)
            {
                returnValue = new SConnectedReceiverTable();
                returnValue.dwCountOfReceivers = inputValue->dwCountOfReceivers;
                // The array is sized by dwCountOfReceivers, and each entry is converted by the
                // SReceiver overload from the address of element i. A count of 0 gives an empty
                // array.
                returnValue.Receivers = new SConnectedReceiverTable.SReceiver[inputValue->dwCountOfReceivers];
                for (uint i = 0; i < inputValue->dwCountOfReceivers; i++)
                {
                    returnValue.Receivers[i] = Convert2M(&inputValue->Receivers[i]);
                }
            }
            return returnValue;
        }

        // Cpp <=> C#  "convert given value to C# Wert"
        unsafe public SConnectedReceiverTable.SReceiver Convert2M(VelreFen.ViCom.SConnectedReceiverTable.SReceiver* inputValue)
        {
            // This overload dereferences its pointer without a null check, so it expects a valid
            // element address like the one the table overload passes.
            SConnectedReceiverTable.SReceiver returnValue = new SConnectedReceiverTable.SReceiver();
            returnValue.dw1394ChainPosition = inputValue->dw1394ChainPosition;
            returnValue.dw1394DriverVersion = inputValue->dw1394DriverVersion;
            returnValue.bIpVersion = inputValue->bIpVersion;
            // IPv6 addresses take all 16 bytes, IPv4 addresses the first 4.
            int ipLength = inputValue->bIpVersion == 6 ? 16 : 4;
            // Both address arrays get the same length. Example: bIpVersion 6 copies bytes 0 to 15;
            // 4, or any value other than 6, copies bytes 0 to 3 only.
            returnValue.bIpAddress = new byte[ipLength];
            returnValue.bAutoIpAddress = new byte[ipLength];
            for (int i = 0; i < ipLength; i++)
            {
                returnValue.bIpAddress[i] = inputValue->bIpAddress[i];
                returnValue.bAutoIpAddress[i] = inputValue->bAutoIpAddress[i];
            }
            returnValue.dwNetworkInterfaceIndex = inputValue->dwNetworkInterfaceIndex;
            // The enum casts carry the native numeric value across unchanged, with no range check.
            returnValue.eReceiver = (Receiver.Type)inputValue->eReceiver;
            returnValue.dwSerialNumber = inputValue->dwSerialNumber;
            returnValue.dwModelNumber = inputValue->dwModelNumber;
            returnValue.pcMaterialNumber = Convert2M(inputValue->pcMaterialNumber);
            returnValue.dwSoftwareVersion = inputValue->dwSoftwareVersion;
            returnValue.dwHardwareVersion = inputValue->dwHardwareVersion;
            returnValue.dwAvailableMeasurementMask = inputValue->dwAvailableMeasurementMask;
            returnValue.dwAvailableFrontEndMask = inputValue->dwAvailableFrontEndMask;
            // The loop bounds come from the dwCountOf fields, not from the native arrays
            // themselves. Each band becomes an SRange<double> of minimum, maximum and default. The
            // Add calls need the lists that the SReceiver constructor already created.
            for (uint i = 0; i < inputValue->dwCountOfFrequencyBands; i++)
            {
                VelreFen.ViCom.SConnectedReceiverTable.SReceiver.SRange* band = &inputValue->ListOfFrequencyBands[i];
                returnValue.ListOfFrequencyBands.Add(new SRange<double>(band->minimum, band->maximum, band->defaultValue));
            }
            for (uint i = 0; i < inputValue->dwCountOfTemperatures; i++)
            {
                SConnectedReceiverTable.SReceiver.STemperature temperature = new SConnectedReceiverTable.SReceiver.STemperature();
                temperature.eType = (SConnectedReceiverTable.SReceiver.STemperature.TemperatureType.Type)inputValue->ListOfTemperatures[i].eType;
                temperature.sTemperatureInDegreeC = inputValue->ListOfTemperatures[i].sTemperatureInDegreeC;
                returnValue.ListOfTemperatures.Add(temperature);
            }
            // Each option string field goes through Convert2M(sbyte*) in turn, so the option holds
            // managed strings and no native pointers.
            for (uint i = 0; i < inputValue->dwCountOfDeviceOptions; i++)
            {
                VelreFen.ViCom.SConnectedReceiverTable.SReceiver.SDeviceOption* nativeOption = &inputValue->ListOfDeviceOptions[i];
                SConnectedReceiverTable.SReceiver.SDeviceOption option = new SConnectedReceiverTable.SReceiver.SDeviceOption();
                option.boActiveOption = nativeOption->boActiveOption;
                option.wOptionIndex = nativeOption->wOptionIndex;
                option.pcOptionType = Convert2M(nativeOption->pcOptionType);
                option.pcOptionMaterialNo = Convert2M(nativeOption->pcOptionMaterialNo);
                option.pcActivationType = Convert2M(nativeOption->pcActivationType);
                option.pcValidFrom = Convert2M(nativeOption->pcValidFrom);
                option.pcValidTo = Convert2M(nativeOption->pcValidTo);
                option.pcInvalidityReason = Convert2M(nativeOption->pcInvalidityReason);
                option.pcTimeToExpiration = Convert2M(nativeOption->pcTimeToExpiration);
                returnValue.ListOfDeviceOptions.Add(option);
            }
            // CalibrationInfo is filled in place, so it is the object created with the SReceiver,
            // not a new one.
            returnValue.CalibrationInfo.dwCalibrationDateT1970InSec = inputValue->CalibrationInfo.dwCalibrationDateT1970InSec;
            returnValue.CalibrationInfo.dwVersion = inputValue->CalibrationInfo.dwVersion;
            returnValue.CalibrationInfo.dwLastTcxoCorrDateT1970InSec = inputValue->CalibrationInfo.dwLastTcxoCorrDateT1970InSec;
            returnValue.CalibrationInfo.dwLastTcxoSelfAlignmentDateT1970InSec = inputValue->CalibrationInfo.dwLastTcxoSelfAlignmentDateT1970InSec;
            // A receiver without a downconverter keeps the empty STsmeDcInfo of its constructor.
            if (inputValue->pTsmeDcInfo != null)
            {
                // These fields are written into the existing pTsmeDcInfo object, field by field.
                returnValue.pTsmeDcInfo.dcType = (SConnectedReceiverTable.SReceiver.STsmeDcInfo.Downconverter.Type)inputValue->pTsmeDcInfo->dcType;
                returnValue.pTsmeDcInfo.dwSerialNumber = inputValue->pTsmeDcInfo->dwSerialNumber;
                returnValue.pTsmeDcInfo.dwFirmwareVersion = inputValue->pTsmeDcInfo->dwFirmwareVersion;
                returnValue.pTsmeDcInfo.sRfBoardTemperatureInC = inputValue->pTsmeDcInfo->sRfBoardTemperatureInC;
                returnValue.pTsmeDcInfo.sControllerBoardTemperatureInC = inputValue->pTsmeDcInfo->sControllerBoardTemperatureInC;
                returnValue.pTsmeDcInfo.pcConfigurationComment = Convert2M(inputValue->pTsmeDcInfo->pcConfigurationComment);
            }
            returnValue.bHasGpsAntenna = inputValue->bHasGpsAntenna;
            return returnValue;
        }
    }

    public partial class CViComBasicInterface
    {
        /// <summary>
        /// The pointer is stored as given. The listener converter is made per wrapper, so raw-data
        /// listener state belongs to this instance alone.
        /// </summary>
        unsafe public CViComBasicInterface(VelreFen.ViCom.CViComBasicInterface* nativeIf)
        {
            m_nativeIf = nativeIf;
            m_converter = DataConverterCViComBasicInterfaceData.Instance();
            listenerConverter = new CViComRawDataProcessorListenerConverter();
        }

        public SVersionInfo GetVersionInfo()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.SVersionInfo nativeVersionInfo = new VelreFen.ViCom.SVersionInfo();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->GetVersionInfo(&nativeVersionInfo, &nativeError);
                }
                // This conversion runs only after the error scope has closed without throwing, so
                // a failed call never returns partly filled version info.
                return m_converter.Convert2M(&nativeVersionInfo);
            }
        }

        public String GetVersionInfoText()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                sbyte* nativeText;
                using (new CViComErrorConverter(&nativeError))
                {
                    // The text pointer is kept in a local so that the conversion below happens
                    // after the error scope has closed.
                    nativeText = m_nativeIf->GetVersionInfoText(&nativeError);
                }
                return m_converter.Convert2M(nativeText);
            }
        }

        public SConnectedReceiverTable GetConnectedReceivers(uint dwTimeOutInMs)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.SConnectedReceiverTable nativeTable = new VelreFen.ViCom.SConnectedReceiverTable();
                using (new CViComErrorConverter(&nativeError))
                {
                    // The timeout is passed to the native call unchanged.
                    m_nativeIf->GetConnectedReceivers(dwTimeOutInMs, &nativeTable, &nativeError);
                }
                // The address of a local is never null, so the table overload always returns a
                // table here, possibly with zero receivers.
                return m_converter.Convert2M(&nativeTable);
            }
        }

        public void SelectReceiver(uint dwReceiverIndex)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->SelectReceiver(dwReceiverIndex, &nativeError);
                }
            }
        }

        public uint GetSelectedReceiverIndex()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                uint index;
                using (new CViComErrorConverter(&nativeError))
                {
                    // The index is returned only if the error scope closes without throwing.
                    index = m_nativeIf->GetSelectedReceiverIndex(&nativeError);
                }
                return index;
            }
        }

        public void Identify()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->Identify(&nativeError);
                }
            }
        }

        public void LoadTransducerFile(String pcTransducerFilePath)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                sbyte* nativePath = null;
                // A null path is converted too. The parameterless overload relies on this, and the
                // same address and string are handed to CleanUp in finally.
                m_converter.Convert2Cpp(&nativePath, pcTransducerFilePath);
                try
                {
                    using (new CViComErrorConverter(&nativeError))
                    {
                        m_nativeIf->LoadTransducerFile(nativePath, &nativeError);
                    }
                }
                finally
                {
                    m_converter.CleanUp(&nativePath, pcTransducerFilePath);
                }
            }
        }

        /// <summary>
        /// Without a path the native layer unloads the transducer file.
        /// </summary>
        public void LoadTransducerFile()
        {
            // Forwards a null path, so the conversion and cleanup steps run the same way as for a
            // real path.
            LoadTransducerFile(null);
        }

        public void SetPortConfiguration(STSMPort rPortConfiguration)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.STSMPort nativePort = new VelreFen.ViCom.STSMPort();
                // The converted port lives in a local struct. CleanUp in finally runs even when
                // the native call or the error scope throws.
                m_converter.Convert2Cpp(&nativePort, rPortConfiguration);
                try
                {
                    using (new CViComErrorConverter(&nativeError))
                    {
                        m_nativeIf->SetPortConfiguration(&nativePort, &nativeError);
                    }
                }
                finally
                {
                    m_converter.CleanUp(&nativePort, rPortConfiguration);
                }
            }
        }

        public STSMPort GetPortConfiguration()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.STSMPort nativePort = new VelreFen.ViCom.STSMPort();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->GetPortConfiguration(&nativePort, &nativeError);
                }
                return m_converter.Convert2M(&nativePort);
            }
        }

        public void SetResultBufferDepth(SResultBufferDepth rResultBufferDepth)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.SResultBufferDepth nativeDepth = new VelreFen.ViCom.SResultBufferDepth();
                // Same convert-call-cleanup order as SetPortConfiguration, with the buffer depth
                // struct.
                m_converter.Convert2Cpp(&nativeDepth, rResultBufferDepth);
                try
                {
                    using (new CViComErrorConverter(&nativeError))
                    {
                        m_nativeIf->SetResultBufferDepth(&nativeDepth, &nativeError);
                    }
                }
                finally
                {
                    m_converter.CleanUp(&nativeDepth, rResultBufferDepth);
                }
            }
        }

        public void SetTimebaseSynchronisationMode(TimeBaseSynchronisationMode.Type eMode)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                using (new CViComErrorConverter(&nativeError))
                {
                    // The managed enum is converted to its native form inline, as the argument to
                    // the native call.
                    m_nativeIf->SetTimebaseSynchronisationMode(m_converter.Convert2Cpp(eMode), &nativeError);
                }
            }
        }

        public void SetPreSelection(SPreSelection.Type ePreSelection)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->SetPreSelection(m_converter.Convert2Cpp(ePreSelection), &nativeError);
                }
            }
        }

        public void StartMeasurement()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->StartMeasurement(&nativeError);
                }
            }
        }

        public Boolean IsMeasurementStarted()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                Boolean started;
                using (new CViComErrorConverter(&nativeError))
                {
                    // The flag is returned only after the error scope has closed.
                    started = m_nativeIf->IsMeasurementStarted(&nativeError);
                }
                return started;
            }
        }

        /// <summary>
        /// The vendor's messages are linked into a CsMessageList (NativeHeap) for the converter.
        /// </summary>
        public List<SMessage> GetMessagesDuringStartMeasurement()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.SMessage* nativeMessages;
                uint count = 0;
                using (new CViComErrorConverter(&nativeError))
                {
                    nativeMessages = m_nativeIf->GetMessagesDuringStartMeasurement(&count, &nativeError);
                }
                CsMessageList messageList = new CsMessageList();
                // At least one node is allocated, so a count of 0 still gets a valid block.
                // Example: count 3 gives nodes 0, 1 and 2 linked 0 to 1 to 2 to null; count 0
                // gives one unused node and a null list head.
                CsMessageList.SLinkedObject* nodes = (CsMessageList.SLinkedObject*)NativeHeap.Alloc((int)Math.Max(1, count) * sizeof(CsMessageList.SLinkedObject));
                try
                {
                    for (uint i = 0; i < count; i++)
                    {
                        // Each native message is copied by value into its node, so the list refers
                        // to these copies, not to the native array.
                        nodes[i].csMessage = nativeMessages[i];
                        // The last node gets a null link, which ends the list for the converter.
                        nodes[i].pNextElement = i + 1 < count ? &nodes[i + 1] : null;
                    }
                    messageList.pFirstElement = count > 0 ? nodes : null;
                    messageList.dwCountOfElements = count;
                    // The conversion runs while the nodes still exist; the nodes live only for the
                    // length of this call.
                    return m_converter.Convert2M(&messageList);
                }
                finally
                {
                    // The nodes are freed on every path, including when the conversion throws.
                    NativeHeap.Free(nodes);
                }
            }
        }

        public SResultCounters GetResultCounters()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.SResultCounters nativeCounters = new VelreFen.ViCom.SResultCounters();
                using (new CViComErrorConverter(&nativeError))
                {
                    // Counters are converted only after the scope has closed without an error.
                    m_nativeIf->GetResultCounters(&nativeCounters, &nativeError);
                }
                return m_converter.Convert2M(&nativeCounters);
            }
        }

        public void StopMeasurement()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->StopMeasurement(&nativeError);
                }
            }
        }

        public Boolean HasMeasurementStopped(uint dwTimeOutInMs)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                Boolean stopped;
                using (new CViComErrorConverter(&nativeError))
                {
                    // The timeout is passed through unchanged, and the result is returned only if
                    // no error was raised.
                    stopped = m_nativeIf->HasMeasurementStopped(dwTimeOutInMs, &nativeError);
                }
                return stopped;
            }
        }

        /// <summary>
        /// A native listener the native layer refuses is freed again, unless it is the one already
        /// registered.
        /// </summary>
        public void RegisterRawDataListener(CViComRawDataProcessor pListener)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                // This records whether a native listener existed before the call. Convert returns
                // the listener already held, so only a listener created by this call counts as
                // fresh.
                Boolean fresh = listenerConverter.getNativeListener() == null;
                // A null processor skips the converter entirely, and the native layer receives a
                // null listener.
                NativeCsharpViComRawDataProcessor* nativeListener = pListener == null ? null : listenerConverter.Convert(pListener);
                try
                {
                    using (new CViComErrorConverter(&nativeError))
                    {
                        m_nativeIf->RegisterRawDataListener((VelreFen.ViCom.CViComRawDataProcessor*)nativeListener, &nativeError);
                    }
                }
                catch (CViComError)
                {
                    // Example: a first registration that is refused has fresh set to true, so the
                    // new listener is freed and the processor's native pointer is cleared. A
                    // refused registration while a listener is already held has fresh set to
                    // false, and that listener is left in place.
                    if (fresh && nativeListener != null)
                    {
                        listenerConverter.ReleaseNativeListener();
                        pListener.setRawDataProcessor(null);
                    }
                    // The same exception is rethrown after the cleanup, so callers still see the
                    // native error.
                    throw;
                }
            }
        }

        public void UnregisterRawDataListener(CViComRawDataProcessor pListener)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                // The pointer comes from the processor itself, not from the converter. A null
                // processor passes null to the native layer.
                VelreFen.ViCom.CViComRawDataProcessor* nativeListener = pListener == null ? null : pListener.getNativeInterface();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->UnregisterRawDataListener(nativeListener, &nativeError);
                }
                // Release happens only after the native unregister returns. If the native call
                // throws, the native listener and the processor's pointer stay as they were.
                listenerConverter.ReleaseNativeListener();
                pListener.setRawDataProcessor(null);
            }
        }
    }
}
