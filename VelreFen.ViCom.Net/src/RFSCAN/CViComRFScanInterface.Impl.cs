/*
 * Wraps a native RFSCAN interface pointer and exposes sweep configuration, channel filter and
 * derived-result requests, settings and sweep-rate queries, result polling and listener
 * registration. Every setter follows one sequence. It fills a stack-allocated native struct with
 * the converter and calls the native method inside a CViComErrorConverter scope. It then passes
 * the same struct and managed value to CleanUp in finally, whether or not an error was raised.
 * Getters let the native call fill or return data first and convert it to managed form only after
 * the error scope has passed. Registration gets its native listener from the listener wrapper, and
 * a successful unregistration frees it there.
 */
using System;
// The missing half of CViComRFScanInterface: each member converts in, calls the native interface, checks its
// error, cleans up and converts out (conventions: ../Native/NativeCore.cs)

namespace VelreFen.ViCom.Net.RFSCAN
{
    public partial class CViComRFScanInterface
    {
        /// <summary>
        /// Each instance gets its own RfScanListenerWrapper, while the data converter comes from
        /// Instance(). nativeIf is dereferenced by every member, so it must remain valid while this
        /// wrapper is used.
        /// </summary>
        public unsafe CViComRFScanInterface(VelreFen.ViCom.RFSCAN.CViComRFScanInterface* nativeIf)
        {
            m_nativeIf = nativeIf;
            m_converter = DataConverterCViComRFScanInterfaceData.Instance();
            listenerConverter = new RfScanListenerWrapper();
        }

        public ICViComBasicInterface GetBasicInterface()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.CViComBasicInterface* nativeBasicIf;
                using (new CViComErrorConverter(&nativeError))
                {
                    // If the native call reports an error, it surfaces as CViComError from this
                    // scope, and no CViComBasicInterface wrapper is created for nativeBasicIf.
                    nativeBasicIf = m_nativeIf->GetBasicInterface(&nativeError);
                }
                return new CViComBasicInterface(nativeBasicIf);
            }
        }

        public void SetRfSweepFrequencySpan(SRfSweepRange rRfSweepRange)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                // The native struct is a local whose address is passed directly; locals do not
                // move, so no pinning is needed.
                VelreFen.ViCom.RFSCAN.SRfSweepRange nativeValue = new VelreFen.ViCom.RFSCAN.SRfSweepRange();
                try
                {
                    // Conversion sits inside try so that anything it allocated is still released
                    // when the native call throws.
                    m_converter.Convert2Cpp(&nativeValue, rRfSweepRange);
                    using (new CViComErrorConverter(&nativeError))
                    {
                        m_nativeIf->SetRfSweepFrequencySpan(&nativeValue, &nativeError);
                    }
                }
                finally
                {
                    // CleanUp receives both the native struct and the managed source, the same
                    // pair given to Convert2Cpp.
                    m_converter.CleanUp(&nativeValue, rRfSweepRange);
                }
            }
        }

        public void SetRfSweepSectionRelation(SRfSweepSectionRelation rRfSweepSectionRelation)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.RFSCAN.SRfSweepSectionRelation nativeValue = new VelreFen.ViCom.RFSCAN.SRfSweepSectionRelation();
                try
                {
                    m_converter.Convert2Cpp(&nativeValue, rRfSweepSectionRelation);
                    using (new CViComErrorConverter(&nativeError))
                    {
                        // nativeValue is cleaned up in finally as soon as this call returns, so
                        // the native side gets its contents only for the duration of the call.
                        m_nativeIf->SetRfSweepSectionRelation(&nativeValue, &nativeError);
                    }
                }
                finally
                {
                    m_converter.CleanUp(&nativeValue, rRfSweepSectionRelation);
                }
            }
        }

        public void SetRfSweepAdcOverflowAction(SRfSweepAdcOverflowAction rRfSweepAdcOverflowAction)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.RFSCAN.SRfSweepAdcOverflowAction nativeValue = new VelreFen.ViCom.RFSCAN.SRfSweepAdcOverflowAction();
                try
                {
                    m_converter.Convert2Cpp(&nativeValue, rRfSweepAdcOverflowAction);
                    using (new CViComErrorConverter(&nativeError))
                    {
                        // An error from the native call propagates only after finally has run
                        // CleanUp.
                        m_nativeIf->SetRfSweepAdcOverflowAction(&nativeValue, &nativeError);
                    }
                }
                finally
                {
                    m_converter.CleanUp(&nativeValue, rRfSweepAdcOverflowAction);
                }
            }
        }

        public void SetRfSweepRate(SRfSweepRate rRfSweepRate)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.RFSCAN.SRfSweepRate nativeValue = new VelreFen.ViCom.RFSCAN.SRfSweepRate();
                try
                {
                    m_converter.Convert2Cpp(&nativeValue, rRfSweepRate);
                    using (new CViComErrorConverter(&nativeError))
                    {
                        m_nativeIf->SetRfSweepRate(&nativeValue, &nativeError);
                    }
                }
                finally
                {
                    m_converter.CleanUp(&nativeValue, rRfSweepRate);
                }
            }
        }

        public void SetRfSweepBufferTime(SRfSweepBuffer rRfSweepBuffer)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.RFSCAN.SRfSweepBuffer nativeValue = new VelreFen.ViCom.RFSCAN.SRfSweepBuffer();
                try
                {
                    m_converter.Convert2Cpp(&nativeValue, rRfSweepBuffer);
                    using (new CViComErrorConverter(&nativeError))
                    {
                        // The setters differ only in the struct type and the native method. The
                        // converter overloads for Convert2Cpp and CleanUp are chosen by the
                        // managed parameter type.
                        m_nativeIf->SetRfSweepBufferTime(&nativeValue, &nativeError);
                    }
                }
                finally
                {
                    m_converter.CleanUp(&nativeValue, rRfSweepBuffer);
                }
            }
        }

        public void SetRfSweepAttenuationLimits(SRfSweepAttenuationLimits rRfSweepAttenuationLimits)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.RFSCAN.SRfSweepAttenuationLimits nativeValue = new VelreFen.ViCom.RFSCAN.SRfSweepAttenuationLimits();
                try
                {
                    m_converter.Convert2Cpp(&nativeValue, rRfSweepAttenuationLimits);
                    using (new CViComErrorConverter(&nativeError))
                    {
                        m_nativeIf->SetRfSweepAttenuationLimits(&nativeValue, &nativeError);
                    }
                }
                finally
                {
                    m_converter.CleanUp(&nativeValue, rRfSweepAttenuationLimits);
                }
            }
        }

        public void SetChannelFilter(SChannelFilter rChannelFilter)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.RFSCAN.SChannelFilter nativeValue = new VelreFen.ViCom.RFSCAN.SChannelFilter();
                try
                {
                    m_converter.Convert2Cpp(&nativeValue, rChannelFilter);
                    using (new CViComErrorConverter(&nativeError))
                    {
                        // Same convert, call and clean-up sequence as the sweep setters.
                        m_nativeIf->SetChannelFilter(&nativeValue, &nativeError);
                    }
                }
                finally
                {
                    m_converter.CleanUp(&nativeValue, rChannelFilter);
                }
            }
        }

        public void RequestDerivedResult(SSpecificParameters rSpecificParameters)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.RFSCAN.SSpecificParameters nativeValue = new VelreFen.ViCom.RFSCAN.SSpecificParameters();
                try
                {
                    m_converter.Convert2Cpp(&nativeValue, rSpecificParameters);
                    using (new CViComErrorConverter(&nativeError))
                    {
                        // The request is converted and released like a setter; the native call
                        // returns no data here.
                        m_nativeIf->RequestDerivedResult(&nativeValue, &nativeError);
                    }
                }
                finally
                {
                    m_converter.CleanUp(&nativeValue, rSpecificParameters);
                }
            }
        }

        public SRfSweepRate GetMaxRfSweepRate()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.RFSCAN.SRfSweepRate nativeValue = new VelreFen.ViCom.RFSCAN.SRfSweepRate();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->GetMaxRfSweepRate(&nativeValue, &nativeError);
                }
                // Unlike the setters, no CleanUp runs here: the struct is only filled by the
                // native call and then copied out by Convert2M.
                return m_converter.Convert2M(&nativeValue);
            }
        }

        public SSettings GetSettings()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.RFSCAN.SSettings nativeValue = new VelreFen.ViCom.RFSCAN.SSettings();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->GetSettings(&nativeValue, &nativeError);
                }
                // Conversion happens only after the error scope, so a failed call never reaches
                // Convert2M.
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
                ViCom.RFSCAN.SMeasResult* nativeResult;
                using (new CViComErrorConverter(&nativeError))
                {
                    nativeResult = m_nativeIf->GetResult(dwTimeOutInMs, &nativeError);
                }
                // On a timeout the exception leaves before this line. Otherwise the returned
                // pointer goes straight to Convert2M.
                return m_converter.Convert2M(nativeResult);
            }
        }

        /// <summary>
        /// A native listener the native layer refuses is freed again, unless it is the one already
        /// registered.
        /// </summary>
        public void RegisterResultDataListener(ScannerResultProcessor2 pListener)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                // fresh is true only when no native listener was held before. Convert may return
                // one that already exists, and that one must survive a refusal because it is the
                // registered listener.
                bool fresh = listenerConverter.getNativeListener() == null;
                // A null processor yields a null native pointer, and the wrapper creates nothing.
                NativeListener* nativeListener = pListener == null ? null : listenerConverter.Convert(pListener);
                try
                {
                    using (new CViComErrorConverter(&nativeError))
                    {
                        m_nativeIf->RegisterResultDataListener((VelreFen.ViCom.RFSCAN.CViComRFScanInterfaceDataProcessor*)nativeListener, &nativeError);
                    }
                }
                catch (CViComError)
                {
                    // Rolls back only what this call created: the new native listener is freed and
                    // pListener loses its link to it. The error is then rethrown unchanged.
                    if (fresh && nativeListener != null)
                    {
                        listenerConverter.ReleaseNativeListener();
                        pListener.setResultDataProcessor(null);
                    }
                    throw;
                }
            }
        }

        public void UnregisterResultDataListener(ScannerResultProcessor2 pListener)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                // The native listener is read back from the processor rather than from the
                // listener wrapper.
                NativeResultDataProcessor* nativeListener = pListener == null ? null : pListener.getNativeInterface();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->UnregisterResultDataListener((VelreFen.ViCom.RFSCAN.CViComRFScanInterfaceDataProcessor*)nativeListener, &nativeError);
                }
                // Reached only when the native layer accepted the unregister. A failed unregister
                // leaves the native listener allocated and still attached to the processor.
                listenerConverter.ReleaseNativeListener();
                pListener.setResultDataProcessor(null);
            }
        }
    }
}
