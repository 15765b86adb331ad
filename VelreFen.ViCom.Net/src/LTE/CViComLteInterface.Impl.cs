/*
 * Wraps one native LTE interface pointer for managed callers. Each member declares a fresh native
 * CViComError, makes one native call inside a CViComErrorConverter scope, and converts data in and
 * out through the LTE data converter held in m_converter. Members that pass managed settings or
 * requests first fill stack-held native structs with Convert2Cpp, then hand those same structs to
 * CleanUp in a finally block, so CleanUp runs whether or not the native call fails. Results are
 * converted to managed objects only after the error scope has closed. Registering and
 * unregistering listeners share the one NativeListenerHandle in listenerConverter.
 */
using System;
// The missing half of CViComLteInterface: each member converts in, calls the native interface, checks its
// error, cleans up and converts out (conventions: ../Native/NativeCore.cs)

namespace VelreFen.ViCom.Net.LTE
{
    public unsafe partial class CViComLteInterface
    {
        /// <summary>
        /// Each interface gets its own NativeListenerHandle, so a native listener built by
        /// RegisterResultDataListener belongs to this wrapper alone. The converter is the object
        /// returned by DataConverterCViComLteInterfaceData.Instance().
        /// </summary>
        public CViComLteInterface(VelreFen.ViCom.LTE.CViComLteInterface* nativeIf)
        {
            m_nativeIf = nativeIf;
            m_converter = DataConverterCViComLteInterfaceData.Instance();
            listenerConverter = new NativeListenerHandle();
        }

        public ICViComBasicInterface GetBasicInterface()
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.CViComBasicInterface* nativeBasicIf;
            // The converter's scope covers the native call alone, so whatever it does with
            // nativeError happens before the returned pointer is wrapped. Every member below keeps
            // this same order.
            using (new CViComErrorConverter(&nativeError))
            {
                nativeBasicIf = m_nativeIf->GetBasicInterface(&nativeError);
            }
            // A new managed wrapper is made on every call, so two calls give two distinct
            // CViComBasicInterface objects around whatever pointer the native side returns.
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
                m_nativeIf->GetChannelCountLimits(&nativeLimits, &nativeError);
            }
            // The native range is copied field by field into a managed SRange<uint> and boxed as
            // ValueType. Callers must unbox it with that exact type argument, since unboxing it
            // as, say, SRange<int> throws InvalidCastException.
            return new SRange<uint>(nativeLimits.minimum, nativeLimits.maximum, nativeLimits.defaultValue);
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
                // GetMeasRateLimits, GetWbMeasRateLimits and GetMbmsMeasRateLimits differ only in
                // which native getter fills nativeLimits. All three box an SRange<double>.
                m_nativeIf->GetMeasRateLimits(&nativeLimits, &nativeError);
            }
            return new SRange<double>(nativeLimits.minimum, nativeLimits.maximum, nativeLimits.defaultValue);
        }

        /// <summary>
        /// A boxed SRange&lt;double&gt;.
        /// </summary>
        public ValueType GetWbMeasRateLimits()
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.SRange<double> nativeLimits = new VelreFen.ViCom.SRange<double>();
            using (new CViComErrorConverter(&nativeError))
            {
                m_nativeIf->GetWbMeasRateLimits(&nativeLimits, &nativeError);
            }
            return new SRange<double>(nativeLimits.minimum, nativeLimits.maximum, nativeLimits.defaultValue);
        }

        /// <summary>
        /// A boxed SRange&lt;double&gt;.
        /// </summary>
        public ValueType GetMbmsMeasRateLimits()
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.SRange<double> nativeLimits = new VelreFen.ViCom.SRange<double>();
            using (new CViComErrorConverter(&nativeError))
            {
                m_nativeIf->GetMbmsMeasRateLimits(&nativeLimits, &nativeError);
            }
            return new SRange<double>(nativeLimits.minimum, nativeLimits.maximum, nativeLimits.defaultValue);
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
            // Boxed as SRange<short>, so it must be unboxed as SRange<short>, not as a wider range
            // type.
            return new SRange<short>(nativeLimits.minimum, nativeLimits.maximum, nativeLimits.defaultValue);
        }

        public void SetConfiguration(SChannelSettings rChannelSettings, SDemodulationSettings rDemodulationSettings)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.LTE.SChannelSettings nativeChannelSettings = new VelreFen.ViCom.LTE.SChannelSettings();
            VelreFen.ViCom.LTE.SDemodulationSettings nativeDemodulationSettings = new VelreFen.ViCom.LTE.SDemodulationSettings();
            // Both conversions sit inside the try. If the second one throws, the finally still
            // passes both structs to CleanUp; the one never converted arrives as the zeroed struct
            // its constructor produced.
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
                m_converter.CleanUp(&nativeChannelSettings, rChannelSettings);
                m_converter.CleanUp(&nativeDemodulationSettings, rDemodulationSettings);
            }
        }

        public uint AddChannel(double dChannelFrequencyInHz, FrameStructureType.Type frameStructure)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            uint channelIndex;
            using (new CViComErrorConverter(&nativeError))
            {
                // The frame structure is mapped by the converter's enum overload inside the call
                // expression. channelIndex is read only after the error scope has closed.
                channelIndex = m_nativeIf->AddChannel(dChannelFrequencyInHz, m_converter.Convert2Cpp(frameStructure), &nativeError);
            }
            return channelIndex;
        }

        public void ModifyChannel(SChannelState sChannelState)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.LTE.SChannelState nativeChannelState = new VelreFen.ViCom.LTE.SChannelState();
            // Unlike in SetConfiguration, the conversion runs before the try, so CleanUp is
            // reached only after Convert2Cpp has returned. An exception from the conversion itself
            // leaves without entering the try.
            m_converter.Convert2Cpp(&nativeChannelState, sChannelState);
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
            VelreFen.ViCom.LTE.SChannelState nativeChannelState = new VelreFen.ViCom.LTE.SChannelState();
            using (new CViComErrorConverter(&nativeError))
            {
                m_nativeIf->GetChannelState(dwChannelIndex, &nativeChannelState, &nativeError);
            }
            // nativeChannelState is a stack struct passed by address, so Convert2M never sees a
            // null pointer here and always returns a state object.
            return m_converter.Convert2M(&nativeChannelState);
        }

        public void IssueDemodRequests(SDemodRequests rDemodRequests)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.LTE.SDemodRequests nativeRequests = new VelreFen.ViCom.LTE.SDemodRequests();
            try
            {
                // For SDemodRequests, Convert2Cpp allocates the native request array from
                // NativeHeap when the managed array has entries. The finally gives the struct back
                // to CleanUp on success and failure alike.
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
            VelreFen.ViCom.LTE.SSettings nativeSettings = new VelreFen.ViCom.LTE.SSettings();
            using (new CViComErrorConverter(&nativeError))
            {
                m_nativeIf->GetSettings(&nativeSettings, &nativeError);
            }
            // As in GetChannelState, the struct is on the stack, so the result is never null. Its
            // channel settings come back with a frequency-setting array built from the native
            // table.
            return m_converter.Convert2M(&nativeSettings);
        }

        /// <summary>
        /// The oldest buffered result; throws CViComError (TIME_OUT) when none comes within dwTimeOutInMs.
        /// </summary>
        public SMeasResult GetResult(uint dwTimeOutInMs)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.LTE.SMeasResult* nativeResult;
            using (new CViComErrorConverter(&nativeError))
            {
                nativeResult = m_nativeIf->GetResult(dwTimeOutInMs, &nativeError);
            }
            // nativeResult is a pointer returned by the native layer. If the call returns a null
            // pointer and no exception leaves it, Convert2M returns null, and so does GetResult.
            return m_converter.Convert2M(nativeResult);
        }

        public SL3DecoderResult RetrieveTextForPDU(SL3DecoderRequest rSL3DecoderRequest, uint dwTimeOutInMs)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.LTE.SL3DecoderRequest nativeRequest = new VelreFen.ViCom.LTE.SL3DecoderRequest();
            VelreFen.ViCom.LTE.SL3DecoderResult* nativeResult;
            try
            {
                m_converter.Convert2Cpp(&nativeRequest, rSL3DecoderRequest);
                using (new CViComErrorConverter(&nativeError))
                {
                    // nativeResult is assigned only inside the try. If anything there throws, the
                    // finally cleans up the request and the exception leaves before the return
                    // below.
                    nativeResult = m_nativeIf->RetrieveTextForPDU(&nativeRequest, dwTimeOutInMs, &nativeError);
                }
            }
            finally
            {
                m_converter.CleanUp(&nativeRequest, rSL3DecoderRequest);
            }
            // The request's native copy has already gone through CleanUp by this point. The result
            // is converted afterwards, through its own pointer.
            return m_converter.Convert2M(nativeResult);
        }

        /// <summary>
        /// A native listener the native layer refuses is freed again, unless it is the one already
        /// registered.
        /// </summary>
        public void RegisterResultDataListener(ScannerDataProcessor pListener)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            // Read before Convert: it is true only when the handle held no native listener, which
            // tells the catch below whether this call created the listener it may destroy.
            bool fresh = listenerConverter.getNativeListener() == null;
            // A null managed listener skips Convert and passes a null native pointer to the native
            // layer.
            NativeListener* nativeListener = pListener == null ? null : listenerConverter.Convert(pListener);
            try
            {
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->RegisterResultDataListener((VelreFen.ViCom.LTE.CViComLteInterfaceDataProcessor*)nativeListener, &nativeError);
                }
            }
            catch (CViComError)
            {
                // Only a CViComError triggers this rollback. Example: a first registration the
                // native layer refuses has fresh true and a non-null listener, so the new native
                // listener is destroyed and the processor detached. A repeat registration while
                // one is held has fresh false, so the registered listener is kept.
                if (fresh && nativeListener != null)
                {
                    listenerConverter.DestroyNativeListener();
                    pListener.setResultDataProcessor(null);
                }
                // throw; rethrows the caught CViComError with its original stack trace.
                throw;
            }
        }

        public void UnregisterResultDataListener(ScannerDataProcessor pListener)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            // The native pointer is taken from the listener through getNativeInterface, not from
            // listenerConverter.
            NativeDataProcessor* nativeListener = pListener == null ? null : pListener.getNativeInterface();
            using (new CViComErrorConverter(&nativeError))
            {
                m_nativeIf->UnregisterResultDataListener((VelreFen.ViCom.LTE.CViComLteInterfaceDataProcessor*)nativeListener, &nativeError);
            }
            // After the native call returns, the handle's native listener is destroyed and the
            // processor's reference is set to null, so the processor no longer points at the
            // destroyed object.
            listenerConverter.DestroyNativeListener();
            pListener.setResultDataProcessor(null);
        }
    }
}
