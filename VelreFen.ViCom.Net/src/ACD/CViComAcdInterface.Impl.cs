/*
 * Wraps a native ACD interface pointer so managed callers get managed values and exceptions. Each
 * call builds a native CViComError and makes the native call inside a using of
 * CViComErrorConverter whose scope covers only that call. Results are converted afterwards through
 * m_converter. Settings going in are converted before the call and cleaned up in a finally.
 * Listener registration goes through one AcdListenerHandle, which keeps at most one native
 * listener for this interface.
 */
using System;
// The missing half of CViComAcdInterface: each member converts in, calls the native interface,
// checks its error, cleans up and converts out (conventions: ../Native/NativeCore.cs)

namespace VelreFen.ViCom.Net.ACD
{
    public partial class CViComAcdInterface
    {
        public unsafe CViComAcdInterface(VelreFen.ViCom.ACD.CViComAcdInterface* nativeIf)
        {
            m_nativeIf = nativeIf;
            m_converter = DataConverterCViComAcdInterfaceData.Instance();
            listenerConverter = new AcdListenerHandle();
        }

        public ICViComBasicInterface GetBasicInterface()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.CViComBasicInterface* nativeBasicIf;
                // Only the native call sits inside the converter's scope, so that scope closes
                // before the returned pointer is wrapped.
                using (new CViComErrorConverter(&nativeError))
                {
                    nativeBasicIf = m_nativeIf->GetBasicInterface(&nativeError);
                }
                return new CViComBasicInterface(nativeBasicIf);
            }
        }

        /// <summary>
        /// A boxed SRange&lt;uint&gt;: how many technologies one configuration may hold.
        /// </summary>
        public ValueType GetTechnologyCountLimits()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.SRange<uint> nativeLimits = new VelreFen.ViCom.SRange<uint>();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->GetTechnologyCountLimits(&nativeLimits, &nativeError);
                }
                // The native range is copied field by field into a managed SRange<uint> and boxed,
                // and a caller unboxes it as SRange<uint>.
                return new SRange<uint>(nativeLimits.minimum, nativeLimits.maximum, nativeLimits.defaultValue);
            }
        }

        public void SetConfiguration(SAcdSettings rAcdSettings)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.ACD.SAcdSettings nativeSettings = new VelreFen.ViCom.ACD.SAcdSettings();
                try
                {
                    // Conversion sits inside try so CleanUp runs even when Convert2Cpp or the
                    // native call throws, giving back the native technology table either way.
                    m_converter.Convert2Cpp(&nativeSettings, rAcdSettings);
                    using (new CViComErrorConverter(&nativeError))
                    {
                        m_nativeIf->SetConfiguration(&nativeSettings, &nativeError);
                    }
                }
                finally
                {
                    m_converter.CleanUp(&nativeSettings, rAcdSettings);
                }
            }
        }

        public SSettings GetSettings()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.ACD.SSettings nativeSettings = new VelreFen.ViCom.ACD.SSettings();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->GetSettings(&nativeSettings, &nativeError);
                }
                return m_converter.Convert2M(&nativeSettings);
            }
        }

        public SMeasResult GetResult(uint dwTimeOutInMs)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.ACD.SMeasResult* nativeResult;
                using (new CViComErrorConverter(&nativeError))
                {
                    // Conversion runs outside the converter's scope, and only once the call has
                    // returned without an exception.
                    nativeResult = m_nativeIf->GetResult(dwTimeOutInMs, &nativeError);
                }
                return m_converter.Convert2M(nativeResult);
            }
        }

        /// <summary>
        /// A native listener the native layer refuses is freed again, unless it is the one already
        /// registered.
        /// </summary>
        public void RegisterResultDataListener(ScannerDataProcessor4 pListener)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                // fresh is read before Convert, because Convert allocates a listener on its first
                // call. If the native layer refuses a first registration, fresh is true and the
                // new listener is freed. If one was already held, fresh is false and the refusal
                // leaves it registered.
                bool fresh = listenerConverter.getNativeListener() == null;
                // While a listener is held, Convert returns it even for a different processor and
                // does not touch that processor. A null pListener sends null to the native layer.
                NativeAcdListener* nativeListener = pListener == null ? null : listenerConverter.Convert(pListener);
                try
                {
                    using (new CViComErrorConverter(&nativeError))
                    {
                        m_nativeIf->RegisterResultDataListener((VelreFen.ViCom.ACD.CViComAcdInterfaceDataProcessor*)nativeListener, &nativeError);
                    }
                }
                catch (CViComError)
                {
                    if (fresh && nativeListener != null)
                    {
                        listenerConverter.ReleaseNativeListener();
                        // Clears the native pointer that Convert stored in the processor, so the
                        // processor does not keep the freed listener.
                        pListener.setResultDataProcessor(null);
                    }
                    throw;
                }
            }
        }

        public void UnregisterResultDataListener(ScannerDataProcessor4 pListener)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                // The processor yields the native pointer that Convert stored in it.
                kn* nativeListener = pListener == null ? null : pListener.getNativeInterface();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->UnregisterResultDataListener((VelreFen.ViCom.ACD.CViComAcdInterfaceDataProcessor*)nativeListener, &nativeError);
                }
                // Runs only if the native call did not throw. It frees whichever listener the
                // handle holds, not one chosen by pListener.
                listenerConverter.ReleaseNativeListener();
                pListener.setResultDataProcessor(null);
            }
        }
    }
}
