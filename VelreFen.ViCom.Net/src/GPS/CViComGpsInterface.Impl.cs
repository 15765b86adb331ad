/*
 * Wraps a native GPS interface pointer so that each public method follows one pattern. It builds
 * zeroed native structs and a native error on the stack, converts managed arguments in with
 * m_converter, and calls the matching native method inside a CViComErrorConverter scope. It then
 * converts native output back into new managed objects. Methods that send a structure convert
 * inside try and call m_converter.CleanUp in finally, so cleanup runs whether the conversion or
 * the native call failed. Listener registration goes through listenerConverter, which holds the
 * native listener built for a managed ScannerDataProcessor3 and drops it on unregistration or on a
 * failed first registration.
 */
using System;
// The missing half of CViComGpsInterface: each member converts in, calls the native interface, checks its
// error, cleans up and converts out (conventions: ../Native/NativeCore.cs)

namespace VelreFen.ViCom.Net.GPS
{
    public partial class CViComGpsInterface
    {
        /// <summary>
        /// Every later member dereferences nativeIf, so the pointer must stay valid for as long as
        /// this wrapper is used; listenerConverter starts out holding no native listener.
        /// </summary>
        public unsafe CViComGpsInterface(ViCom.GPS.CViComGpsInterface* nativeIf)
        {
            m_nativeIf = nativeIf;
            m_converter = DataConverterCViComGpsInterfaceData.Instance();
            listenerConverter = new ListenerConverter();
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
                // A new managed CViComBasicInterface is built around the returned pointer on each
                // call, after the error scope has closed.
                return new CViComBasicInterface(nativeBasicIf);
            }
        }

        public void SetConfiguration(SGPSDeviceSettings rGPSSettings)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                ViCom.GPS.SGPSDeviceSettings nativeValue = new ViCom.GPS.SGPSDeviceSettings();
                try
                {
                    // Conversion sits inside try so that a nativeValue left partly filled by a
                    // failing conversion still reaches CleanUp.
                    m_converter.Convert2Cpp(&nativeValue, rGPSSettings);
                    using (new CViComErrorConverter(&nativeError))
                    {
                        m_nativeIf->SetConfiguration(&nativeValue, &nativeError);
                    }
                }
                finally
                {
                    m_converter.CleanUp(&nativeValue, rGPSSettings);
                }
            }
        }

        public void SendMessage(SGPSMessage rMessage)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                ViCom.GPS.SGPSMessage nativeValue = new ViCom.GPS.SGPSMessage();
                try
                {
                    // Same order as SetConfiguration: convert, call within the error scope, then
                    // clean up in finally whatever happened.
                    m_converter.Convert2Cpp(&nativeValue, rMessage);
                    using (new CViComErrorConverter(&nativeError))
                    {
                        m_nativeIf->SendMessage(&nativeValue, &nativeError);
                    }
                }
                finally
                {
                    m_converter.CleanUp(&nativeValue, rMessage);
                }
            }
        }

        public SSettings GetSettings()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                ViCom.GPS.SSettings nativeValue = new ViCom.GPS.SSettings();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->GetSettings(&nativeValue, &nativeError);
                }
                // nativeValue is a stack local filled by the native call, and Convert2M copies it
                // into a managed SSettings before the frame ends.
                return m_converter.Convert2M(&nativeValue);
            }
        }

        public void RequestAidingData()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->RequestAidingData(&nativeError);
                }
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
                ViCom.GPS.SMeasResult* nativeResult;
                using (new CViComErrorConverter(&nativeError))
                {
                    nativeResult = m_nativeIf->GetResult(dwTimeOutInMs, &nativeError);
                }
                // Convert2M copies the native result into managed objects, and a null result
                // pointer converts to null.
                return m_converter.Convert2M(nativeResult);
            }
        }

        /// <summary>
        /// A native listener the native layer refuses is freed again, unless it is the one already
        /// registered.
        /// </summary>
        public void RegisterResultDataListener(ScannerDataProcessor3 pListener)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                // fresh is read before Convert, because Convert can hand back a native listener
                // that is already held; only a listener created by this call is released when
                // registration fails.
                bool fresh = listenerConverter.getNativeListener() == null;
                // A null pListener sends a null listener pointer to the native layer, and nothing
                // is converted.
                NativeListener2* nativeListener = pListener == null ? null : listenerConverter.Convert(pListener);
                try
                {
                    using (new CViComErrorConverter(&nativeError))
                    {
                        m_nativeIf->RegisterResultDataListener((ViCom.GPS.CViComGpsInterfaceDataProcessor*)nativeListener, &nativeError);
                    }
                }
                catch (CViComError)
                {
                    // Releasing a listener that was held before this call would tear down an
                    // earlier registration, so in that case the error is only rethrown.
                    if (fresh && nativeListener != null)
                    {
                        listenerConverter.ReleaseNativeListener();
                        pListener.setResultDataProcessor(null);
                    }
                    throw;
                }
            }
        }

        public void UnregisterResultDataListener(ScannerDataProcessor3 pListener)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                // Unregistration passes the native interface that pListener reports, not the
                // pointer held by listenerConverter.
                NativeInterface* nativeListener = pListener == null ? null : pListener.getNativeInterface();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->UnregisterResultDataListener((ViCom.GPS.CViComGpsInterfaceDataProcessor*)nativeListener, &nativeError);
                }
                // Release and detach come after the native call, so they run only if that call did
                // not throw; a failed unregistration leaves the listener held.
                listenerConverter.ReleaseNativeListener();
                pListener.setResultDataProcessor(null);
            }
        }
    }
}
