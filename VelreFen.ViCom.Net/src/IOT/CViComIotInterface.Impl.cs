/*
 * Wraps a native IOT measurement interface pointer for managed callers. Each wrapper method
 * follows one pattern: build zeroed native structs on the stack, convert managed arguments into
 * them through the shared converter singleton, call through m_nativeIf inside a
 * CViComErrorConverter scope over a local CViComError, release native memory the conversion
 * allocated in a finally block, and copy native results back into new managed objects. Settings
 * and channels go in through SetConfiguration, AddChannel, ModifyChannel and IssueDemodRequests.
 * Results come out either by polling GetResult or through a listener attached with
 * RegisterResultDataListener. The listener handle is per-instance state that the register and
 * unregister methods share.
 */
using System;
// The missing half of CViComIotInterface: each member converts in, calls the native interface, checks its
// error, cleans up and converts out (conventions: ../Native/NativeCore.cs)

namespace VelreFen.ViCom.Net.IOT
{
    public unsafe partial class CViComIotInterface
    {
        /// <summary>
        /// The native pointer is stored as given and never checked for null, so it must stay valid
        /// for as long as this wrapper is used. The converter is a shared singleton. The listener
        /// handle is created per wrapper and holds the native listener built for this instance.
        /// </summary>
        public CViComIotInterface(VelreFen.ViCom.IOT.CViComIotInterface* nativeIf)
        {
            m_nativeIf = nativeIf;
            m_converter = DataConverterCViComIotInterfaceData.Instance();
            listenerConverter = new IotListenerHandle();
        }

        public ICViComBasicInterface GetBasicInterface()
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.CViComBasicInterface* nativeBasicIf;
            // The using block closes right after the native call, so an error written into
            // nativeError surfaces as a CViComError before the returned pointer is wrapped. On
            // failure no CViComBasicInterface is built.
            using (new CViComErrorConverter(&nativeError))
            {
                nativeBasicIf = m_nativeIf->GetBasicInterface(&nativeError);
            }
            return new CViComBasicInterface(nativeBasicIf);
        }

        /// <summary>
        /// A boxed SRange&lt;uint&gt;.
        /// </summary>
        public ValueType GetChannelCountLimits()
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.SRange<uint> nativeLimits = new VelreFen.ViCom.SRange<uint>();
            using (new CViComErrorConverter(&nativeError))
            {
                // The native side fills the stack struct in place. nativeLimits lives only for
                // this call, so its three fields are copied out before returning.
                m_nativeIf->GetChannelCountLimits(&nativeLimits, &nativeError);
            }
            // Callers must unbox to exactly SRange<uint>; unboxing the returned value as another
            // SRange instantiation throws InvalidCastException.
            return new SRange<uint>(nativeLimits.minimum, nativeLimits.maximum, nativeLimits.defaultValue);
        }

        /// <summary>
        /// A boxed SRange&lt;short&gt;.
        /// </summary>
        public ValueType GetDemodThresholdLimits()
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.SRange<short> nativeLimits = new VelreFen.ViCom.SRange<short>();
            using (new CViComErrorConverter(&nativeError))
            {
                m_nativeIf->GetDemodThresholdLimits(&nativeLimits, &nativeError);
            }
            // Unbox as SRange<short>, matching the native element type used here.
            return new SRange<short>(nativeLimits.minimum, nativeLimits.maximum, nativeLimits.defaultValue);
        }

        /// <summary>
        /// A boxed SRange&lt;double&gt;.
        /// </summary>
        public ValueType GetMeasRateLimits()
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.SRange<double> nativeLimits = new VelreFen.ViCom.SRange<double>();
            using (new CViComErrorConverter(&nativeError))
            {
                m_nativeIf->GetMeasRateLimits(&nativeLimits, &nativeError);
            }
            // Unbox as SRange<double>, matching the native element type used here.
            return new SRange<double>(nativeLimits.minimum, nativeLimits.maximum, nativeLimits.defaultValue);
        }

        public void SetConfiguration(SChannelSettings rChannelSettings, SDemodulationSettings rDemodulationSettings)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.IOT.SChannelSettings nativeChannelSettings = new VelreFen.ViCom.IOT.SChannelSettings();
            VelreFen.ViCom.IOT.SDemodulationSettings nativeDemodulationSettings = new VelreFen.ViCom.IOT.SDemodulationSettings();
            // Both conversions sit inside the try. If the second conversion or the native call
            // throws, the finally still releases whatever the first conversion allocated.
            try
            {
                m_converter.Convert2Cpp(&nativeChannelSettings, rChannelSettings);
                m_converter.Convert2Cpp(&nativeDemodulationSettings, rDemodulationSettings);
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->SetConfiguration(&nativeChannelSettings, &nativeDemodulationSettings, &nativeError);
                }
            }
            finally
            {
                // This runs for both structs on every path, after the native call has returned.
                // The native side therefore must not keep the pointers it was handed past the
                // call.
                m_converter.CleanUp(&nativeChannelSettings, rChannelSettings);
                m_converter.CleanUp(&nativeDemodulationSettings, rDemodulationSettings);
            }
        }

        public uint AddChannel(double dChannelFrequencyInHz, SFrequencySetting.OperationMode.Type operationMode)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            uint channelIndex;
            using (new CViComErrorConverter(&nativeError))
            {
                // The operation mode is mapped to its native enum inline. The returned index
                // identifies the new channel for later GetChannelState calls and in the channel
                // state passed to ModifyChannel.
                channelIndex = m_nativeIf->AddChannel(dChannelFrequencyInHz, m_converter.Convert2Cpp(operationMode), &nativeError);
            }
            return channelIndex;
        }

        public void ModifyChannel(SChannelState sChannelState)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.IOT.SChannelState nativeChannelState = new VelreFen.ViCom.IOT.SChannelState();
            m_converter.Convert2Cpp(&nativeChannelState, sChannelState);
            // The conversion runs before the try, so the finally covers only the native call.
            try
            {
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->ModifyChannel(&nativeChannelState, &nativeError);
                }
            }
            finally
            {
                m_converter.CleanUp(&nativeChannelState, sChannelState);
            }
        }

        public SChannelState GetChannelState(uint dwChannelIndex)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.IOT.SChannelState nativeChannelState = new VelreFen.ViCom.IOT.SChannelState();
            using (new CViComErrorConverter(&nativeError))
            {
                m_nativeIf->GetChannelState(dwChannelIndex, &nativeChannelState, &nativeError);
            }
            // Copies the channel index, enabled flag and averaging value into a new managed
            // object. The result holds no reference to the stack struct.
            return m_converter.Convert2M(&nativeChannelState);
        }

        public void IssueDemodRequests(SDemodRequests rDemodRequests)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.IOT.SDemodRequests nativeRequests = new VelreFen.ViCom.IOT.SDemodRequests();
            try
            {
                m_converter.Convert2Cpp(&nativeRequests, rDemodRequests);
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->IssueDemodRequests(&nativeRequests, &nativeError);
                }
            }
            finally
            {
                m_converter.CleanUp(&nativeRequests, rDemodRequests);
            }
        }

        public SSettings GetSettings()
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.IOT.SSettings nativeSettings = new VelreFen.ViCom.IOT.SSettings();
            using (new CViComErrorConverter(&nativeError))
            {
                m_nativeIf->GetSettings(&nativeSettings, &nativeError);
            }
            // Nested objects of the managed result are always non-null, because the converter
            // reads them from the embedded fields of nativeSettings.
            return m_converter.Convert2M(&nativeSettings);
        }

        /// <summary>
        /// The oldest buffered result; throws CViComError (TIME_OUT) when none comes within dwTimeOutInMs.
        /// </summary>
        public SMeasResult GetResult(uint dwTimeOutInMs)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.IOT.SMeasResult* nativeResult;
            using (new CViComErrorConverter(&nativeError))
            {
                // On a timeout or any other error the exception leaves here, so Convert2M is
                // reached only with a pointer the native call returned without error.
                nativeResult = m_nativeIf->GetResult(dwTimeOutInMs, &nativeError);
            }
            // Copies the whole result tree, including signal lists and the optional demodulation
            // result, into managed objects. A null pointer becomes null.
            return m_converter.Convert2M(nativeResult);
        }

        public SL3DecoderResult RetrieveTextForPDU(SL3DecoderRequest rSL3DecoderRequest, uint dwTimeOutInMs)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.IOT.SL3DecoderRequest nativeRequest = new VelreFen.ViCom.IOT.SL3DecoderRequest();
            VelreFen.ViCom.IOT.SL3DecoderResult* nativeResult;
            try
            {
                m_converter.Convert2Cpp(&nativeRequest, rSL3DecoderRequest);
                using (new CViComErrorConverter(&nativeError))
                {
                    nativeResult = m_nativeIf->RetrieveTextForPDU(&nativeRequest, dwTimeOutInMs, &nativeError);
                }
            }
            finally
            {
                // The request's native memory is released before the result is converted. The
                // result pointer must therefore not depend on the request buffers.
                m_converter.CleanUp(&nativeRequest, rSL3DecoderRequest);
            }
            return m_converter.Convert2M(nativeResult);
        }

        /// <summary>
        /// A native listener the native layer refuses is freed again, unless it is the one already
        /// registered.
        /// </summary>
        public void RegisterResultDataListener(ScannerDataProcessor2 pListener)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            // Records whether the handle held no native listener before this call. Only a native
            // listener created by this call may be released on failure.
            bool fresh = listenerConverter.getNativeListener() == null;
            // A null managed listener passes a null pointer to the native layer. Otherwise the
            // handle supplies the native listener tied to pListener.
            NativeListener2* nativeListener = pListener == null ? null : listenerConverter.Convert(pListener);
            try
            {
                using (new CViComErrorConverter(&nativeError))
                {
                    // The handle's native listener type is passed directly as the native data
                    // processor pointer the interface expects.
                    m_nativeIf->RegisterResultDataListener((VelreFen.ViCom.IOT.CViComIotInterfaceDataProcessor*)nativeListener, &nativeError);
                }
            }
            catch (CViComError)
            {
                // A nativeListener that is not null implies pListener is not null, so the detach
                // below cannot hit a null reference.
                if (fresh && nativeListener != null)
                {
                    listenerConverter.ReleaseNativeListener();
                    // Detaches the managed listener so it no longer points at the native listener
                    // just released.
                    pListener.setResultDataProcessor(null);
                }
                // Rethrows the original CViComError unchanged after the rollback.
                throw;
            }
        }

        public void UnregisterResultDataListener(ScannerDataProcessor2 pListener)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            // Takes the native pointer from the listener itself rather than from the handle. It
            // must be the same object that was registered.
            NativeScannerInterface* nativeListener = pListener == null ? null : pListener.getNativeInterface();
            using (new CViComErrorConverter(&nativeError))
            {
                m_nativeIf->UnregisterResultDataListener((VelreFen.ViCom.IOT.CViComIotInterfaceDataProcessor*)nativeListener, &nativeError);
            }
            // Reached only after the native unregister succeeded. On an error both the handle and
            // the managed listener keep their link.
            listenerConverter.ReleaseNativeListener();
            pListener.setResultDataProcessor(null);
        }
    }
}
