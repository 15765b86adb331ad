using System;
using System.Runtime.InteropServices;
using System.Xml.Schema;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using VelreFen.ViCom;
using VelreFen.Tools.Net;

namespace VelreFen.ViCom.Net
{
    public partial class DataConverterCViComBasicInterfaceData
    {
        private DataConverterCViComBasicInterfaceData()
        {
        }

        /// <summary>
        /// Lazily created without locking, so two threads racing on first use can get different
        /// instances.
        /// </summary>
        static DataConverterCViComBasicInterfaceData s_instance = null;

        public static DataConverterCViComBasicInterfaceData Instance()
        {
            if (s_instance != null)
            {
                return s_instance;
            }
            else
            {
                s_instance = new DataConverterCViComBasicInterfaceData();
                return s_instance;
            }
        }

        // Cpp <=> C#  "convert given value to Cpp Wert"
        public VelreFen.ViCom.SPreSelection.Type Convert2Cpp(SPreSelection.Type inputValue)
        {
            // Both enums are mapped by numeric value, so the managed and native numbers must
            // match.
            return (VelreFen.ViCom.SPreSelection.Type)inputValue;
        }

        // Cpp <=> C#  "convert given value to Cpp Wert"
        public VelreFen.ViCom.TimeBaseSynchronisationMode.Type Convert2Cpp(TimeBaseSynchronisationMode.Type inputValue)
        {
            return (VelreFen.ViCom.TimeBaseSynchronisationMode.Type)inputValue;
        }

        // Cpp <=> C#  "convert given value to Cpp Wert"
        unsafe public VelreFen.ViCom.SResultBufferDepth* Convert2Cpp(VelreFen.ViCom.SResultBufferDepth* returnValue, SResultBufferDepth inputValue)
        {
            returnValue->dwValue = inputValue.dwValue;

            return returnValue;
        }

        // Cpp <=> C#  "convert given value to Cpp Wert"
        unsafe public VelreFen.ViCom.STSMPort* Convert2Cpp(VelreFen.ViCom.STSMPort* returnValue, STSMPort inputValue)
        {
            returnValue->ePort = (VelreFen.ViCom.STSMPort.Port.Type)inputValue.ePort;
            returnValue->eMode = (VelreFen.ViCom.STSMPort.Mode.Type)inputValue.eMode;

            return returnValue;
        }

        // Cpp <=> C#  "convert given value to Cpp Wert"
        unsafe public sbyte* Convert2Cpp(sbyte** returnValue, string inputValue)
        {
            // Allocates unmanaged memory that the caller now owns; the CleanUp overload for
            // strings frees it.
            System.IntPtr pNativeString = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(inputValue); // for native 8-bit string
            *returnValue = (sbyte*)pNativeString.ToPointer();

            return *returnValue;
        }

        // Cpp <=> C#  "convert given value to Cpp Wert"
        unsafe public VelreFen.ViCom.SReceiverSettings* Convert2Cpp(VelreFen.ViCom.SReceiverSettings* returnValue, SReceiverSettings inputValue)
        {
            returnValue->fAgcTimeConstantInMs = inputValue.fAgcTimeConstantInMs;
            return returnValue;
        }


        // Cpp <=> C#  "cleanup the returnValue - free allocated memory"
        unsafe public void CleanUp(VelreFen.ViCom.SResultBufferDepth* returnValue, SResultBufferDepth inputValue)
        {
        }

        // Cpp <=> C#  "cleanup the returnValue - free allocated memory"
        unsafe public void CleanUp(VelreFen.ViCom.STSMPort* returnValue, STSMPort inputValue)
        {
        }

        // Cpp <=> C#  "cleanup the returnValue - free allocated memory"
        unsafe public void CleanUp(sbyte** returnValue, string inputValue)
        {
            NativeHeap.Free(*returnValue);
        }

        // Cpp <=> C#  "cleanup the returnValue - free allocated memory"
        unsafe public void CleanUp(VelreFen.ViCom.SReceiverSettings* returnValue, SReceiverSettings inputValue)
        {
        }

        // Cpp <=> C#  "convert given value to C# Wert"
        unsafe public SResultCounters Convert2M(VelreFen.ViCom.SResultCounters* inputValue)
        {
            SResultCounters returnValue = null;
            if (inputValue != null)
            {
                returnValue = new SResultCounters();
                returnValue.dwCountOfBufferedResults = inputValue->dwCountOfBufferedResults;
                returnValue.dwCountOfThrashedResults = inputValue->dwCountOfThrashedResults;
            }

            return returnValue;
        }

        // Cpp <=> C#  "convert given value to C# Wert"
        unsafe public List<SMessage> Convert2M(CsMessageList* inputValue)
        {
            List<SMessage> returnValue = null;
            if (inputValue != null)
            {
                returnValue = new List<SMessage>();
                CsMessageList.SLinkedObject* pMessage = inputValue->pFirstElement;
                uint i = 0;
                // Walks by count rather than by a null next link, so dwCountOfElements must not
                // exceed the real chain length. A zero count gives an empty list, while a null
                // list pointer gives null.
                while (i < inputValue->dwCountOfElements) // loop over all list elements
                {
                    SMessage oneMessage = new SMessage();
                    oneMessage.eMessageType = (SMessage.MessageType.Type)pMessage->csMessage.eMessageType;

                    // pcszMessageText is read as an 8-bit string up to its terminator.
                    oneMessage.pcszMessageText = new string(pMessage->csMessage.pcszMessageText);
                    returnValue.Add(oneMessage);

                    // update loop
                    pMessage = pMessage->pNextElement;
                    i++;
                }
            }

            return returnValue;
        }

        // Cpp <=> C#  "convert given value to C# Wert"
        unsafe public STSMPort Convert2M(VelreFen.ViCom.STSMPort* inputValue)
        {
            STSMPort returnValue = null;
            if (inputValue != null)
            {
                returnValue = new STSMPort();
                returnValue.ePort = (STSMPort.Port.Type)inputValue->ePort;
                returnValue.eMode = (STSMPort.Mode.Type)inputValue->eMode;
            }
            return returnValue;
        }

        // Cpp <=> C#  "convert given value to C# Wert"
        unsafe public string Convert2M(sbyte* inputValue)
        {
            // Unlike the other Convert2M overloads this one does not check for null.
            return new string(inputValue);
        }

        // Cpp <=> C#  "convert given value to C# Wert"
        unsafe public SVersionInfo Convert2M(VelreFen.ViCom.SVersionInfo* inputValue)
        {
            SVersionInfo returnValue = null;
            if (inputValue != null)
            {
                returnValue = new SVersionInfo();
                returnValue.dwVersionMajor = inputValue->dwVersionMajor;
                returnValue.dwVersionMinor = inputValue->dwVersionMinor;
                returnValue.dwBasicInterfaceVersion = inputValue->dwBasicInterfaceVersion;
                returnValue.dwApplicationInterfaceVersion = inputValue->dwApplicationInterfaceVersion;
                returnValue.dwVersionBuild = inputValue->dwVersionBuild;
            }
            return returnValue;
        }
    }

    /// <summary>
    /// C#-Klasse zur Nutzung der ViCom-Schnittstelle
    /// Definiert alle ViCom-Kommandos zur Steuerung einer Rx-Serie.
    /// </summary>
    public partial class CViComBasicInterface : ICViComBasicInterface
    {
        DataConverterCViComBasicInterfaceData m_converter;

        #region Basic Interface IDisposable
        unsafe private void ReleaseNativeInterface()
        {
        }


        // Interface IDisposable
        [HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose(bool bExceptionThrowAllowed)
        {
            if (bExceptionThrowAllowed)
            {
                // The listener converter is disposed even if releasing the native interface
                // throws.
                try { ReleaseNativeInterface(); } finally { listenerConverter.Dispose(); }
            }
        }


        // Interface IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        // Member
        unsafe private VelreFen.ViCom.CViComBasicInterface* m_nativeIf;

        private readonly CViComRawDataProcessorListenerConverter listenerConverter;
    }
}
