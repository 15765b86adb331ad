/*
 * Wraps a native block-IQ interface pointer using the same steps as the ACD wrapper. Each call
 * builds a native CViComError, makes the native call alone inside a CViComErrorConverter scope,
 * and converts the result through m_converter afterwards. The three limit getters fill a native
 * SRange<UInt32> and let the converter box it. SetConfiguration converts the channel settings in
 * and cleans them up in a finally. One NativeListenerHolder per interface holds the native
 * listener that the register and unregister calls share.
 */
using System;
// The missing half of CViComBlockIqInterface: each member converts in, calls the native interface, checks its
// error, cleans up and converts out (conventions: ../Native/NativeCore.cs)

namespace VelreFen.ViCom.Net.BLOCKIQ
{
    public partial class CViComBlockIqInterface
    {
        public unsafe CViComBlockIqInterface(global::VelreFen.ViCom.BLOCKIQ.CViComBlockIqInterface* nativeIf)
        {
            m_nativeIf = nativeIf;
            m_converter = DataConverterCViComBlockIqInterfaceData.Instance();
            // A new holder is made for each interface object, so listener state is not shared
            // between interfaces.
            listenerConverter = new NativeListenerHolder();
        }

        public ICViComBasicInterface GetBasicInterface()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.CViComBasicInterface* nativeBasicIf;
                using (new CViComErrorConverter(&nativeError))
                {
                    nativeBasicIf = m_nativeIf->GetBasicInterface(&nativeError);
                }
                // The returned native pointer is wrapped as it is, with no null check here.
                return new CViComBasicInterface(nativeBasicIf);
            }
        }

        /// <summary>
        /// An SRange&lt;uint&gt; of the measurement rates per 1000 s.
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
                // The converter turns the native range into the boxed managed value. For example,
                // a rate of 500 per 1000 s is one measurement every two seconds.
                return m_converter.Convert2M(&nativeLimits);
            }
        }

        /// <summary>
        /// An SRange&lt;uint&gt; of the sample rates in Hz.
        /// </summary>
        public ValueType GetSampleRateLimits()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.SRange<UInt32> nativeLimits = new VelreFen.ViCom.SRange<UInt32>();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->GetSampleRateLimits(&nativeLimits, &nativeError);
                }
                // Sample rates come back in Hz, unlike the measurement rates above, which are per
                // 1000 s.
                return m_converter.Convert2M(&nativeLimits);
            }
        }

        /// <summary>
        /// An SRange&lt;uint&gt; of the bandwidths in Hz.
        /// </summary>
        public ValueType GetBandwidthLimits()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.SRange<UInt32> nativeLimits = new VelreFen.ViCom.SRange<UInt32>();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->GetBandwidthLimits(&nativeLimits, &nativeError);
                }
                return m_converter.Convert2M(&nativeLimits);
            }
        }

        public void SetConfiguration(SChannelSettings rChannelSettings)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                global::VelreFen.ViCom.BLOCKIQ.SChannelSettings nativeValue = new global::VelreFen.ViCom.BLOCKIQ.SChannelSettings();
                try
                {
                    // Conversion sits inside try so CleanUp sees the native value whether
                    // conversion, the native call or neither throws.
                    m_converter.Convert2Cpp(&nativeValue, rChannelSettings);
                    using (new CViComErrorConverter(&nativeError))
                    {
                        m_nativeIf->SetConfiguration(&nativeValue, &nativeError);
                    }
                }
                finally
                {
                    m_converter.CleanUp(&nativeValue, rChannelSettings);
                }
            }
        }

        public SSettings GetSettings()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                global::VelreFen.ViCom.BLOCKIQ.SSettings nativeValue = new global::VelreFen.ViCom.BLOCKIQ.SSettings();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->GetSettings(&nativeValue, &nativeError);
                }
                // The native settings are a local value, so the converter reads them by address
                // before the method returns.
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
                ViCom.BLOCKIQ.SMeasResult* nativeResult;
                using (new CViComErrorConverter(&nativeError))
                {
                    nativeResult = m_nativeIf->GetResult(dwTimeOutInMs, &nativeError);
                }
                // On a timeout the exception leaves the using before this line, so no conversion
                // is attempted on the returned pointer.
                return m_converter.Convert2M(nativeResult);
            }
        }

        /// <summary>
        /// A native listener the native layer refuses is freed again, unless it is the one already
        /// registered.
        /// </summary>
        public void RegisterResultDataListener(ScannerResultListener pListener)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                // fresh is read before Convert, so it records whether the holder had a listener
                // before this call. Only in that case is a refused listener freed.
                bool fresh = listenerConverter.getNativeListener() == null;
                NativeListener* nativeListener = pListener == null ? null : listenerConverter.Convert(pListener);
                try
                {
                    using (new CViComErrorConverter(&nativeError))
                    {
                        m_nativeIf->RegisterResultDataListener((global::VelreFen.ViCom.BLOCKIQ.CViComBlockIqInterfaceDataProcessor*)nativeListener, &nativeError);
                    }
                }
                catch (CViComError)
                {
                    if (fresh && nativeListener != null)
                    {
                        // FreeMem and clearing the processor's pointer undo this registration
                        // before the exception is rethrown unchanged.
                        listenerConverter.FreeMem();
                        pListener.setResultDataProcessor(null);
                    }
                    throw;
                }
            }
        }

        public void UnregisterResultDataListener(ScannerResultListener pListener)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                // The processor's own native pointer is what the native layer is asked to remove.
                NativeInterface* nativeListener = pListener == null ? null : pListener.getNativeInterface();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->UnregisterResultDataListener((global::VelreFen.ViCom.BLOCKIQ.CViComBlockIqInterfaceDataProcessor*)nativeListener, &nativeError);
                }
                // Reached only when the native call did not throw. FreeMem acts on the holder's
                // listener, and the processor's pointer is cleared to match.
                listenerConverter.FreeMem();
                pListener.setResultDataProcessor(null);
            }
        }
    }
}
