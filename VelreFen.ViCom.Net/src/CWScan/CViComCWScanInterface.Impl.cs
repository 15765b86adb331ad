/*
 * Wraps a native CW scan interface pointer for managed callers: configuration, settings and limit
 * queries, blocking result reads, and registration of one result data listener. All native values
 * go through the shared CWScan data converter. Settings sent to the native side are freed again by
 * that converter once the call ends. Listener state lives in one CwScanListenerHandle per wrapper,
 * so a listener must be unregistered through the wrapper it was registered with before a different
 * one can be registered.
 */
using System;
// The missing half of CViComCWScanInterface: each member converts in, calls the native interface,
// checks its error, cleans up and converts out (conventions: ../Native/NativeCore.cs)

namespace VelreFen.ViCom.Net.CWScan
{
    public partial class CViComCWScanInterface
    {
        /// <summary>
        /// The converter is a shared instance from Instance(), while the listener handle is created
        /// per wrapper and keeps the native listener this wrapper hands out.
        /// </summary>
        public unsafe CViComCWScanInterface(ViCom.CWScan.CViComCWScanInterface* nativeIf)
        {
            m_nativeIf = nativeIf;
            m_converter = DataConverterCViComCWScanInterfaceData.Instance();
            listenerConverter = new CwScanListenerHandle();
        }

        public ICViComBasicInterface GetBasicInterface()
        {
            unsafe
            {
                // The error lives on the stack, so its address stays fixed for the native call.
                // The error converter around the call checks what the native side wrote, and the
                // returned pointer is used only after that block has closed.
                ViCom.CViComError nativeError = new ViCom.CViComError();
                ViCom.CViComBasicInterface* nativeBasicIf;
                using (new CViComErrorConverter(&nativeError))
                {
                    nativeBasicIf = m_nativeIf->GetBasicInterface(&nativeError);
                }
                // Each call builds a new managed wrapper around the returned native pointer.
                return new CViComBasicInterface(nativeBasicIf);
            }
        }

        /// <summary>
        /// An SRange&lt;uint&gt; of the channel counts.
        /// </summary>
        public ValueType GetChannelCountLimits()
        {
            unsafe
            {
                ViCom.CViComError nativeError = new ViCom.CViComError();
                ViCom.SRange<UInt32> nativeLimits = new ViCom.SRange<UInt32>();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->GetChannelCountLimits(&nativeLimits, &nativeError);
                }
                // The native range is copied into a new SRange<uint> of minimum, maximum and
                // default and returned boxed as ValueType.
                return m_converter.Convert2M(&nativeLimits);
            }
        }

        /// <summary>
        /// An SRange&lt;uint&gt; of the measurement rates per 1000 s.
        /// </summary>
        public ValueType GetMeasRateLimits()
        {
            unsafe
            {
                ViCom.CViComError nativeError = new ViCom.CViComError();
                ViCom.SRange<UInt32> nativeLimits = new ViCom.SRange<UInt32>();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->GetMeasRateLimits(&nativeLimits, &nativeError);
                }
                return m_converter.Convert2M(&nativeLimits);
            }
        }

        public void SetConfiguration(SChannelSettings rFrequencySettings)
        {
            unsafe
            {
                ViCom.CViComError nativeError = new ViCom.CViComError();
                ViCom.CWScan.SChannelSettings nativeSettings = new ViCom.CWScan.SChannelSettings();
                // The try opens before Convert2Cpp, so tables already allocated when the
                // conversion or the native call throws are still handed to CleanUp.
                try
                {
                    m_converter.Convert2Cpp(&nativeSettings, rFrequencySettings);
                    using (new CViComErrorConverter(&nativeError))
                    {
                        m_nativeIf->SetConfiguration(&nativeSettings, &nativeError);
                    }
                }
                finally
                {
                    m_converter.CleanUp(&nativeSettings, rFrequencySettings);
                }
            }
        }

        public SSettings GetSettings()
        {
            unsafe
            {
                ViCom.CViComError nativeError = new ViCom.CViComError();
                ViCom.CWScan.SSettings nativeSettings = new ViCom.CWScan.SSettings();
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
                ViCom.CViComError nativeError = new ViCom.CViComError();
                ViCom.CWScan.SMeasResult* nativeResult;
                using (new CViComErrorConverter(&nativeError))
                {
                    nativeResult = m_nativeIf->GetResult(dwTimeOutInMs, &nativeError);
                }
                return m_converter.Convert2M(nativeResult);
            }
        }

        /// <summary>
        /// A native listener the native layer refuses is freed again, unless it is the one already
        /// registered.
        /// </summary>
        public void RegisterResultDataListener(ScannerDataListener pListener)
        {
            unsafe
            {
                ViCom.CViComError nativeError = new ViCom.CViComError();
                // fresh is true only when the handle held no native listener before this call.
                // Convert hands back the held native listener instead of making a new one. So with
                // listener A registered, registering B passes A's native listener, fresh is false,
                // and a refusal leaves A in place.
                bool fresh = listenerConverter.getNativeListener() == null;
                // A null listener reaches the native layer as a null pointer and creates nothing.
                CViComClientMessageListenerWinNative* nativeListener = pListener == null ? null : listenerConverter.Convert(pListener);
                try
                {
                    using (new CViComErrorConverter(&nativeError))
                    {
                        m_nativeIf->RegisterResultDataListener((ViCom.CWScan.CViComCWScanInterfaceDataProcessor*)nativeListener, &nativeError);
                    }
                }
                catch (CViComError)
                {
                    // Only a native listener created by this very call is freed on failure. The
                    // processor is detached from it so it keeps no pointer to freed memory.
                    if (fresh && nativeListener != null)
                    {
                        listenerConverter.ReleaseNativeListener();
                        pListener.setResultDataProcessor(null);
                    }
                    throw;
                }
            }
        }

        public void UnregisterResultDataListener(ScannerDataListener pListener)
        {
            unsafe
            {
                ViCom.CViComError nativeError = new ViCom.CViComError();
                // The listener's own native interface pointer identifies it to the native layer;
                // Convert gave it that pointer through setResultDataProcessor.
                CViComResultDataProcessorWinNative* nativeListener = pListener == null ? null : pListener.getNativeInterface();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->UnregisterResultDataListener((ViCom.CWScan.CViComCWScanInterfaceDataProcessor*)nativeListener, &nativeError);
                }
                // These run only when the native call reported no error; a failed unregistration
                // leaves the method earlier and the handle keeps its native listener.
                listenerConverter.ReleaseNativeListener();
                pListener.setResultDataProcessor(null);
            }
        }
    }
}
