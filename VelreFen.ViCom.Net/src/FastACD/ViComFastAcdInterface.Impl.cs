/*
 * Wraps a native fast band scan interface pointer for several tasks: selecting the frontend,
 * adding and removing standard or custom bands, resetting the configuration, asking for suggested
 * LTE, NR or IOT settings for a detected frequency, and registering result listeners. The
 * constructor creates four listener handles, and each listener type has overloads bound to one of
 * them. ScannerDataProcessor2 uses the IOT handle, ScannerResultProcessor the NR wrapper,
 * ScannerDataProcessor the LTE handle and FastAcdDataProcessor the FastACD wrapper. A listener
 * must be unregistered through the overload of its own type, so that the handle that created its
 * native listener also frees it.
 */
using System;
// The missing half of ViComFastACDInterface: each member converts in, calls the native interface,
// checks its error, cleans up and converts out (conventions: ../Native/NativeCore.cs). Its LTE, NR
// and IOT listeners are held by the holders of those interfaces.

namespace VelreFen.ViCom.Net.FastACD
{
    public unsafe partial class ViComFastACDInterface
    {
        /// <summary>
        /// Each handle starts empty, and they are fields of this wrapper, so native listeners are
        /// tracked per wrapper instance.
        /// </summary>
        public ViComFastACDInterface(VelreFen.ViCom.FastACD.ViComFastACDInterface* nativeIf)
        {
            m_nativeIf = nativeIf;
            m_converter = DataConverterViComFastACDInterfaceData.Instance();
            listenerConverter = new FastAcdListenerWrapper();
            // The LTE handle and the FastACD wrapper free their listeners through
            // DestroyNativeListener, the other two through ReleaseNativeListener.
            listenerConverterLTE = new NativeListenerHandle();
            listenerConverterNR = new NativeListenerWrapper();
            listenerConverterIOT = new IotListenerHandle();
        }

        public ICViComBasicInterface GetBasicInterface()
        {
            // The stack-allocated error is filled by the native call and checked by the error
            // converter when its block closes; the pointer is wrapped only afterwards.
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.CViComBasicInterface* nativeBasicIf;
            using (new CViComErrorConverter(&nativeError))
            {
                nativeBasicIf = m_nativeIf->GetBasicInterface(&nativeError);
            }
            // Each call returns a new wrapper around the native basic interface pointer.
            return new CViComBasicInterface(nativeBasicIf);
        }

        public void SelectFrontEnd(uint frontend)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            using (new CViComErrorConverter(&nativeError))
            {
                m_nativeIf->SelectFrontEnd(frontend, &nativeError);
            }
        }

        public void AddBand(Technology.Type technology, uint band)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            using (new CViComErrorConverter(&nativeError))
            {
                // Convert2Cpp maps the managed technology enum to its native counterpart before
                // the call.
                m_nativeIf->AddBand(m_converter.Convert2Cpp(technology), band, &nativeError);
            }
        }

        /// <summary>
        /// The band id the range is added under: band.
        /// </summary>
        public uint AddCustomFrequencyBand(Technology.Type technology, double startFrequencyInHz, double stopFrequencyInHz, uint band)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            uint value;
            using (new CViComErrorConverter(&nativeError))
            {
                // The caller's band id is passed through, and the native return value is handed
                // back unchanged.
                value = m_nativeIf->AddCustomFrequencyBand(m_converter.Convert2Cpp(technology), startFrequencyInHz, stopFrequencyInHz, band, &nativeError);
            }
            return value;
        }

        /// <summary>
        /// The band id the native layer gives the range.
        /// </summary>
        public uint AddCustomFrequencyBand(Technology.Type technology, double startFrequencyInHz, double stopFrequencyInHz)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            uint value;
            using (new CViComErrorConverter(&nativeError))
            {
                // Passing 0 as the band id is the only difference from the overload above;
                // whatever id the native layer returns is handed back.
                value = m_nativeIf->AddCustomFrequencyBand(m_converter.Convert2Cpp(technology), startFrequencyInHz, stopFrequencyInHz, 0, &nativeError);
            }
            return value;
        }

        public void RemoveBand(Technology.Type technology, uint band)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            using (new CViComErrorConverter(&nativeError))
            {
                // Takes the same technology and band pair as AddBand.
                m_nativeIf->RemoveBand(m_converter.Convert2Cpp(technology), band, &nativeError);
            }
        }

        public void ResetConfiguration()
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            using (new CViComErrorConverter(&nativeError))
            {
                m_nativeIf->ResetConfiguration(&nativeError);
            }
        }

        /// <summary>
        /// Suggested LTE settings for a channel the band scan detected.
        /// </summary>
        public VelreFen.ViCom.Net.LTE.SFrequencySetting GetLteSettingsFrom(double dFrequencyInHz)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.LTE.SFrequencySetting* nativeSetting;
            using (new CViComErrorConverter(&nativeError))
            {
                // The native pointer is converted only after the error check, through the
                // converter overload that hands it to the LTE converter.
                nativeSetting = m_nativeIf->GetLteSettingsFrom(dFrequencyInHz, &nativeError);
            }
            return m_converter.Convert2M(nativeSetting);
        }

        /// <summary>
        /// Suggested IOT settings for a channel the band scan detected.
        /// </summary>
        public VelreFen.ViCom.Net.IOT.SFrequencySetting GetIotSettingsFrom(double dFrequencyInHz)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.IOT.SFrequencySetting* nativeSetting;
            using (new CViComErrorConverter(&nativeError))
            {
                // The IOT suggestion is converted by the IOT overload of the same converter.
                nativeSetting = m_nativeIf->GetIotSettingsFrom(dFrequencyInHz, &nativeError);
            }
            return m_converter.Convert2M(nativeSetting);
        }

        /// <summary>
        /// Suggested NR settings for a channel the band scan detected.
        /// </summary>
        public VelreFen.ViCom.Net.NR.SFrequencySetting GetNrSettingsFrom(double dFrequencyInHz)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.NR.SFrequencySetting* nativeSetting;
            using (new CViComErrorConverter(&nativeError))
            {
                // The NR suggestion is converted by the NR overload of the same converter.
                nativeSetting = m_nativeIf->GetNrSettingsFrom(dFrequencyInHz, &nativeError);
            }
            return m_converter.Convert2M(nativeSetting);
        }

        /// <summary>
        /// A native listener the native layer refuses is freed again, unless it is the one already registered.
        /// </summary>
        public void RegisterResultDataListener(ScannerDataProcessor2 pListener)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            // fresh records whether the IOT handle held a native listener before this call; a
            // refusal frees the native listener only when this call created it.
            bool fresh = listenerConverterIOT.getNativeListener() == null;
            // A null listener reaches the native layer as a null pointer and creates nothing.
            NativeListener2* nativeListener = pListener == null ? null : listenerConverterIOT.Convert(pListener);
            try
            {
                using (new CViComErrorConverter(&nativeError))
                {
                    // The native listener pointer is cast to the IOT data processor type that this
                    // native overload takes.
                    m_nativeIf->RegisterResultDataListener((VelreFen.ViCom.IOT.CViComIotInterfaceDataProcessor*)nativeListener, &nativeError);
                }
            }
            catch (CViComError)
            {
                // The processor is detached too, so it holds no pointer to the freed native
                // listener.
                if (fresh && nativeListener != null)
                {
                    listenerConverterIOT.ReleaseNativeListener();
                    pListener.setResultDataProcessor(null);
                }
                // The native error is rethrown after cleanup.
                throw;
            }
        }

        /// <summary>
        /// A native listener the native layer refuses is freed again, unless it is the one already registered.
        /// </summary>
        public void RegisterResultDataListener(ScannerResultProcessor pListener)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            // The same pattern for NR listeners, using the NR wrapper's state.
            bool fresh = listenerConverterNR.getNativeListener() == null;
            NativeListener* nativeListener = pListener == null ? null : listenerConverterNR.Convert(pListener);
            try
            {
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->RegisterResultDataListener((VelreFen.ViCom.NR.CViComNrInterfaceDataProcessor*)nativeListener, &nativeError);
                }
            }
            catch (CViComError)
            {
                if (fresh && nativeListener != null)
                {
                    listenerConverterNR.ReleaseNativeListener();
                    pListener.setResultDataProcessor(null);
                }
                throw;
            }
        }

        /// <summary>
        /// A native listener the native layer refuses is freed again, unless it is the one already registered.
        /// </summary>
        public void RegisterResultDataListener(ScannerDataProcessor pListener)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            // The same pattern for LTE listeners; this handle frees with DestroyNativeListener.
            bool fresh = listenerConverterLTE.getNativeListener() == null;
            NativeListener* nativeListener = pListener == null ? null : listenerConverterLTE.Convert(pListener);
            try
            {
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->RegisterResultDataListener((VelreFen.ViCom.LTE.CViComLteInterfaceDataProcessor*)nativeListener, &nativeError);
                }
            }
            catch (CViComError)
            {
                if (fresh && nativeListener != null)
                {
                    listenerConverterLTE.DestroyNativeListener();
                    pListener.setResultDataProcessor(null);
                }
                throw;
            }
        }

        /// <summary>
        /// A native listener the native layer refuses is freed again, unless it is the one already registered.
        /// </summary>
        public void RegisterResultDataListener(FastAcdDataProcessor pListener)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            // The same pattern for band scan result listeners, held by the FastACD wrapper.
            bool fresh = listenerConverter.getNativeListener() == null;
            NativeListenerStruct* nativeListener = pListener == null ? null : listenerConverter.Convert(pListener);
            try
            {
                using (new CViComErrorConverter(&nativeError))
                {
                    // The FastACD listener is cast to the band scan data processor type.
                    m_nativeIf->RegisterResultDataListener((VelreFen.ViCom.FastACD.ViComFastACDInterfaceDataProcessor*)nativeListener, &nativeError);
                }
            }
            catch (CViComError)
            {
                if (fresh && nativeListener != null)
                {
                    listenerConverter.DestroyNativeListener();
                    pListener.setResultDataProcessor(null);
                }
                throw;
            }
        }

        public void UnregisterResultDataListener(ScannerDataProcessor2 pListener)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            // Unregistering passes the native interface pointer the listener reports for itself,
            // cast to the IOT processor type.
            NativeScannerInterface* nativeListener = pListener == null ? null : pListener.getNativeInterface();
            using (new CViComErrorConverter(&nativeError))
            {
                m_nativeIf->UnregisterResultDataListener((VelreFen.ViCom.IOT.CViComIotInterfaceDataProcessor*)nativeListener, &nativeError);
            }
            // This is reached only when the native call reported no error. Otherwise the handle
            // keeps its native listener and the processor keeps its pointer.
            listenerConverterIOT.ReleaseNativeListener();
            pListener.setResultDataProcessor(null);
        }

        public void UnregisterResultDataListener(ScannerResultProcessor pListener)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            NativeDataProcessorInterface* nativeListener = pListener == null ? null : pListener.getNativeInterface();
            using (new CViComErrorConverter(&nativeError))
            {
                m_nativeIf->UnregisterResultDataListener((VelreFen.ViCom.NR.CViComNrInterfaceDataProcessor*)nativeListener, &nativeError);
            }
            // The NR wrapper is released only after the native side accepted the unregistration.
            listenerConverterNR.ReleaseNativeListener();
            pListener.setResultDataProcessor(null);
        }

        public void UnregisterResultDataListener(ScannerDataProcessor pListener)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            // The LTE listener's own native pointer identifies it to the native layer.
            NativeDataProcessor* nativeListener = pListener == null ? null : pListener.getNativeInterface();
            using (new CViComErrorConverter(&nativeError))
            {
                m_nativeIf->UnregisterResultDataListener((VelreFen.ViCom.LTE.CViComLteInterfaceDataProcessor*)nativeListener, &nativeError);
            }
            // The LTE handle is freed with DestroyNativeListener, as in the LTE registration.
            listenerConverterLTE.DestroyNativeListener();
            pListener.setResultDataProcessor(null);
        }

        public void UnregisterResultDataListener(FastAcdDataProcessor pListener)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            // The FastACD listener's own native pointer identifies it to the native layer.
            NativeFastAcdInterface* nativeListener = pListener == null ? null : pListener.getNativeInterface();
            using (new CViComErrorConverter(&nativeError))
            {
                m_nativeIf->UnregisterResultDataListener((VelreFen.ViCom.FastACD.ViComFastACDInterfaceDataProcessor*)nativeListener, &nativeError);
            }
            // The FastACD wrapper is freed the same way as in its registration path.
            listenerConverter.DestroyNativeListener();
            pListener.setResultDataProcessor(null);
        }
    }
}
