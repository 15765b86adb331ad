/*
 * Wraps a native RFPOWERSCAN interface pointer so managed callers can read the basic interface,
 * limits and settings, configure a sweep, poll results and attach a result listener. Each member
 * creates a native error object and runs the native method inside a CViComErrorConverter scope,
 * from which a reported failure surfaces as CViComError. Managed output is converted only after
 * that scope has passed. Inputs that need native buffers are converted inside try, and the same
 * native struct is handed to CleanUp in finally, so buffers do not outlive the call even when it
 * throws. Register gets its native listener from the listener converter, and unregister releases
 * it there.
 */
using System;
// The missing half of CViComRFPowerScanInterface: each member converts in, calls the native interface, checks its
// error, cleans up and converts out (conventions: ../Native/NativeCore.cs)

namespace VelreFen.ViCom.Net.RFPOWERSCAN
{
    public partial class CViComRFPowerScanInterface
    {
        /// <summary>
        /// nativeIf is stored as given and is dereferenced by every member, so it must stay valid
        /// for as long as this wrapper is used. The data converter is taken from Instance(), while
        /// each interface object creates its own listener converter.
        /// </summary>
        public unsafe CViComRFPowerScanInterface(VelreFen.ViCom.RFPOWERSCAN.CViComRFPowerScanInterface* nativeIf)
        {
            m_nativeIf = nativeIf;
            m_converter = DataConverterCViComRFPowerScanInterfaceData.Instance();
            listenerConverter = new RfPowerScanListenerConverter();
        }

        public ICViComBasicInterface GetBasicInterface()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.CViComBasicInterface* nativeBasicIf;
                // A failure recorded in nativeError is raised as CViComError from this scope, so
                // when the native call fails no CViComBasicInterface wrapper is created.
                using (new CViComErrorConverter(&nativeError))
                {
                    nativeBasicIf = m_nativeIf->GetBasicInterface(&nativeError);
                }
                return new CViComBasicInterface(nativeBasicIf);
            }
        }

        /// <summary>
        /// An SRange&lt;uint&gt; of the device measurement rates in mHz.
        /// </summary>
        public ValueType GetMeasRateLimits()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.SRange<UInt32> nativeLimits = new VelreFen.ViCom.SRange<UInt32>();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->GetMeasRateLimits(&nativeLimits, &nativeError);
                }
                // Convert2M builds an SRange<UInt32> from the native minimum, maximum and default.
                // Returning it as ValueType boxes it, so callers must unbox to SRange<UInt32> to
                // read the limits.
                return m_converter.Convert2M(&nativeLimits);
            }
        }

        public void SetConfiguration(SSweepSettings rSweepSetting)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.RFPOWERSCAN.SSweepSettings nativeValue = new VelreFen.ViCom.RFPOWERSCAN.SSweepSettings();
                try
                {
                    // Conversion runs inside try so that any transfer-function or subsequence
                    // buffer it has already allocated still reaches CleanUp if a later step or the
                    // native call throws.
                    m_converter.Convert2Cpp(&nativeValue, rSweepSetting);
                    using (new CViComErrorConverter(&nativeError))
                    {
                        m_nativeIf->SetConfiguration(&nativeValue, &nativeError);
                    }
                }
                finally
                {
                    // Runs on success and on failure alike. nativeValue itself is a stack local,
                    // so only the native buffers it points to have to be released.
                    m_converter.CleanUp(&nativeValue, rSweepSetting);
                }
            }
        }

        public SSettings GetSettings()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.RFPOWERSCAN.SSettings nativeValue = new VelreFen.ViCom.RFPOWERSCAN.SSettings();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->GetSettings(&nativeValue, &nativeError);
                }
                // nativeValue is a stack struct filled by the native call. Convert2M copies it,
                // including the nested sweep arrays, into new managed objects, so the returned
                // settings do not refer to native memory.
                return m_converter.Convert2M(&nativeValue);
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
                ViCom.RFPOWERSCAN.SMeasResult* nativeResult;
                using (new CViComErrorConverter(&nativeError))
                {
                    nativeResult = m_nativeIf->GetResult(dwTimeOutInMs, &nativeError);
                }
                // On a timeout the CViComError leaves before this line, so conversion only sees a
                // pointer returned by a successful call. A null pointer converts to a null result.
                return m_converter.Convert2M(nativeResult);
            }
        }

        /// <summary>
        /// A native listener the native layer refuses is freed again, unless it is the one already
        /// registered.
        /// </summary>
        public void RegisterResultDataListener(ScannerDataProcessor5 pListener)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                // fresh records whether a native listener was held before this call. If Convert
                // hands back one that already existed, a refusal must not free it, because that
                // listener may still be registered.
                bool fresh = listenerConverter.getNativeListener() == null;
                // A null pListener becomes a null native pointer, and the listener converter is
                // left untouched.
                NativeRfPowerScanListener* nativeListener = pListener == null ? null : listenerConverter.Convert(pListener);
                try
                {
                    using (new CViComErrorConverter(&nativeError))
                    {
                        m_nativeIf->RegisterResultDataListener((VelreFen.ViCom.RFPOWERSCAN.CViComRFPowerScanInterfaceDataProcessor*)nativeListener, &nativeError);
                    }
                }
                catch (CViComError)
                {
                    // Rolls back only what this call created: the new native listener is freed and
                    // pListener's link to it is cleared. The original error is then rethrown
                    // unchanged.
                    if (fresh && nativeListener != null)
                    {
                        listenerConverter.ReleaseNativeListener();
                        pListener.setResultDataProcessor(null);
                    }
                    throw;
                }
            }
        }

        public void UnregisterResultDataListener(ScannerDataProcessor5 pListener)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                // The native pointer is read back from the processor itself, not from the listener
                // converter.
                NativeScannerInterface* nativeListener = pListener == null ? null : pListener.getNativeInterface();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->UnregisterResultDataListener((VelreFen.ViCom.RFPOWERSCAN.CViComRFPowerScanInterfaceDataProcessor*)nativeListener, &nativeError);
                }
                // Reached only when the native unregister succeeded. If that call throws, the
                // native listener stays allocated and still attached to pListener.
                listenerConverter.ReleaseNativeListener();
                pListener.setResultDataProcessor(null);
            }
        }
    }
}
