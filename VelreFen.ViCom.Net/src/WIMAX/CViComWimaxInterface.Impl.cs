/*
 * Gives managed access to a native WIMAX interface pointer passed in at construction. Every call
 * follows one pattern: zero a native CViComError, turn managed arguments into native structs
 * through the shared DataConverterCViComWimaxInterfaceData, run the native call inside a
 * CViComErrorConverter scope, and copy native results back with Convert2M. Native memory that
 * Convert2Cpp allocates goes back through CleanUp in a finally block, whether conversion, the
 * native call or the error scope throws. Listener registration keeps its native listener in a
 * WimaxListenerHolder, which unregistration, or a refused first registration, releases again.
 */
using System;
// The missing half of the WIMAX interface (conventions: ../Native/NativeCore.cs)

namespace VelreFen.ViCom.Net.WIMAX
{
    public partial class CViComWimaxInterface
    {
        /// <summary>
        /// The pointer is stored as given. The converter is the shared instance, while each
        /// interface gets its own listener holder, so native listeners are tracked per interface.
        /// </summary>
        public unsafe CViComWimaxInterface(VelreFen.ViCom.WIMAX.CViComWimaxInterface* nativeIf)
        {
            m_nativeIf = nativeIf;
            m_converter = DataConverterCViComWimaxInterfaceData.Instance();
            listenerConverter = new WimaxListenerHolder();
        }

        public ICViComBasicInterface GetBasicInterface()
        {
            unsafe
            {
                // This block is passed by address both to CViComErrorConverter and to the native
                // call, so the scope works on exactly what the call writes.
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.CViComBasicInterface* nativeBasicIf;
                using (new CViComErrorConverter(&nativeError))
                {
                    nativeBasicIf = m_nativeIf->GetBasicInterface(&nativeError);
                }
                // Each call returns a new managed wrapper, so two calls give two distinct objects
                // over the native basic interface.
                return new CViComBasicInterface(nativeBasicIf);
            }
        }

        /// <summary>
        /// An SRange&lt;uint&gt; of channel counts.
        /// </summary>
        public ValueType GetChannelCountLimits()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                // Taking the address of an unassigned local is allowed in C#, and the variable
                // counts as assigned afterwards, which is why these need no initial values.
                uint minimum, maximum, defaultValue;
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->GetChannelCountLimits(&minimum, &maximum, &defaultValue, &nativeError);
                }
                // The struct is boxed by the ValueType return type, so callers must unbox it as
                // SRange<uint>.
                return new SRange<uint>(minimum, maximum, defaultValue);
            }
        }

        /// <summary>
        /// An SRange&lt;int&gt; of CINR thresholds in dB/100.
        /// </summary>
        public ValueType GetDemodThresholdLimits()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                // The limits are signed here, unlike the two unsigned siblings.
                int minimum, maximum, defaultValue;
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->GetDemodThresholdLimits(&minimum, &maximum, &defaultValue, &nativeError);
                }
                // Callers must unbox this one as SRange<int>; unboxing it as SRange<uint> throws
                // InvalidCastException.
                return new SRange<int>(minimum, maximum, defaultValue);
            }
        }

        /// <summary>
        /// An SRange&lt;uint&gt; of measurement rates per 1000 s.
        /// </summary>
        public ValueType GetMeasRateLimits()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                uint minimum, maximum, defaultValue;
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->GetMeasRateLimits(&minimum, &maximum, &defaultValue, &nativeError);
                }
                // Boxed as SRange<uint> like the channel count limits.
                return new SRange<uint>(minimum, maximum, defaultValue);
            }
        }

        public void SetConfiguration(SChannelSettings rChannelSettings, SDemodulationSettings rDemodulationSettings)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                // Both native structs start zeroed, so any pointer member that conversion does not
                // set stays null.
                VelreFen.ViCom.WIMAX.SChannelSettings nativeChannelSettings = new VelreFen.ViCom.WIMAX.SChannelSettings();
                VelreFen.ViCom.WIMAX.SDemodulationSettings nativeDemodulationSettings = new VelreFen.ViCom.WIMAX.SDemodulationSettings();
                try
                {
                    // These conversions can allocate native tables (the frequency table, and the
                    // request table nested in the demodulation settings), which is why they
                    // already sit inside the try.
                    m_converter.Convert2Cpp(&nativeChannelSettings, rChannelSettings);
                    m_converter.Convert2Cpp(&nativeDemodulationSettings, rDemodulationSettings);
                    using (new CViComErrorConverter(&nativeError))
                    {
                        // Both structs are passed by address, and they are stack locals, so they
                        // do not move during the call.
                        m_nativeIf->SetConfiguration(&nativeChannelSettings, &nativeDemodulationSettings, &nativeError);
                    }
                }
                finally
                {
                    // This runs even if the first conversion threw, so CleanUp can receive structs
                    // that were only partly filled or not filled at all.
                    m_converter.CleanUp(&nativeChannelSettings, rChannelSettings);
                    m_converter.CleanUp(&nativeDemodulationSettings, rDemodulationSettings);
                }
            }
        }

        public void IssueDemodRequests(SDemodRequests rDemodRequests)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                // Zeroed, so pDemodRequests stays null when the managed request count is zero.
                VelreFen.ViCom.WIMAX.SDemodRequests nativeRequests = new VelreFen.ViCom.WIMAX.SDemodRequests();
                try
                {
                    // With a non-zero count this allocates the native request table that CleanUp
                    // hands back below.
                    m_converter.Convert2Cpp(&nativeRequests, rDemodRequests);
                    using (new CViComErrorConverter(&nativeError))
                    {
                        m_nativeIf->IssueDemodRequests(&nativeRequests, &nativeError);
                    }
                }
                finally
                {
                    // This runs whether the conversion, the native call or the error scope threw.
                    m_converter.CleanUp(&nativeRequests, rDemodRequests);
                }
            }
        }

        public SSettings GetSettings()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                // The native call fills this stack struct in place. Convert2M then copies it,
                // including any table it points to, into new managed objects, and no CleanUp
                // follows here.
                VelreFen.ViCom.WIMAX.SSettings nativeSettings = new VelreFen.ViCom.WIMAX.SSettings();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->GetSettings(&nativeSettings, &nativeError);
                }
                return m_converter.Convert2M(&nativeSettings);
            }
        }

        /// <summary>
        /// The oldest buffered result; throws CViComError (TIME_OUT) when none comes within dwTimeOutInMs.
        /// </summary>
        public SMeasResult GetResult(uint dwTimeOutInMs)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                // The native result is read through the returned pointer; this code copies it and
                // does not free it.
                VelreFen.ViCom.WIMAX.SMeasResult* nativeResult;
                using (new CViComErrorConverter(&nativeError))
                {
                    nativeResult = m_nativeIf->GetResult(dwTimeOutInMs, &nativeError);
                }
                // A null pointer becomes a null result; otherwise the whole nested result is
                // copied into managed objects before this method returns.
                return m_converter.Convert2M(nativeResult);
            }
        }

        public SL3DecoderResult RetrieveTextForPDU(SL3DecoderRequest rSL3DecoderRequest, uint dwTimeOutInMs)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.WIMAX.SL3DecoderRequest nativeRequest = new VelreFen.ViCom.WIMAX.SL3DecoderRequest();
                // Zeroed, so any member the native call leaves unset converts as null, an empty
                // list or zero.
                VelreFen.ViCom.WIMAX.SL3DecoderResult nativeResult = new VelreFen.ViCom.WIMAX.SL3DecoderResult();
                try
                {
                    // This may allocate the bit stream buffer, which CleanUp returns in the
                    // finally block.
                    m_converter.Convert2Cpp(&nativeRequest, rSL3DecoderRequest);
                    using (new CViComErrorConverter(&nativeError))
                    {
                        m_nativeIf->RetrieveTextForPDU(&nativeRequest, dwTimeOutInMs, &nativeResult, &nativeError);
                    }
                }
                finally
                {
                    // Only the request is cleaned up. The result is converted after the finally,
                    // and so only when nothing threw.
                    m_converter.CleanUp(&nativeRequest, rSL3DecoderRequest);
                }
                return m_converter.Convert2M(&nativeResult);
            }
        }

        /// <summary>
        /// A native listener the native layer refuses is freed again, unless it is the one already
        /// registered.
        /// </summary>
        public void RegisterResultDataListener(WimaxDataProcessor pListener)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                // This is read before Convert because Convert gives the holder a listener, and
                // afterwards the test would no longer tell whether this call created it.
                bool fresh = listenerConverter.getNativeListener() == null;
                // A null processor sends a null listener to the native call and creates nothing in
                // the holder.
                NativeWimaxListener* nativeListener = pListener == null ? null : listenerConverter.Convert(pListener);
                try
                {
                    using (new CViComErrorConverter(&nativeError))
                    {
                        // Only the native half of the listener is passed; the managed processor
                        // stays reachable through the holder.
                        m_nativeIf->RegisterResultDataListener((VelreFen.ViCom.WIMAX.CViComWimaxInterfaceDataProcessor*)nativeListener, &nativeError);
                    }
                }
                catch (CViComError)
                {
                    // If the refused listener was created by this call, it is freed and the
                    // processor's link to it is cleared; otherwise both are left alone.
                    if (fresh && nativeListener != null)
                    {
                        listenerConverter.ReleaseNativeListener();
                        pListener.setResultDataProcessor(null);
                    }
                    // A bare throw rethrows the same CViComError with its original stack trace.
                    // Exceptions of other types skip this block and release nothing.
                    throw;
                }
            }
        }

        public void UnregisterResultDataListener(WimaxDataProcessor pListener)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                // The pointer to unregister comes from the processor's own getNativeInterface, not
                // from the holder.
                NativeDataProcessor2* nativeListener = pListener == null ? null : pListener.getNativeInterface();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->UnregisterResultDataListener((VelreFen.ViCom.WIMAX.CViComWimaxInterfaceDataProcessor*)nativeListener, &nativeError);
                }
                // This is reached only if the native call returned without the error scope
                // throwing; only then are the holder's listener freed and the processor's link
                // cleared.
                listenerConverter.ReleaseNativeListener();
                pListener.setResultDataProcessor(null);
            }
        }
    }
}
