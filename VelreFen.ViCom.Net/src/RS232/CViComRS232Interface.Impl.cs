/*
 * Wraps a native RS232 interface pointer and forwards each call together with a native error
 * record, which a CViComErrorConverter scope watches. Structured values go through a shared
 * converter instance, and the native buffer built for SendData is cleaned up in a finally block.
 * Result listeners go through listenerConverter, which holds at most one native listener.
 * RegisterResultDataListener creates that listener or reuses it, and UnregisterResultDataListener
 * frees it once the native call returns.
 */
using System;
// The missing half of CViComRS232Interface: each member converts in, calls the native interface, checks its
// error, cleans up and converts out (conventions: ../Native/NativeCore.cs)

namespace VelreFen.ViCom.Net.RS232
{
    public partial class CViComRS232Interface
    {
        public unsafe CViComRS232Interface(VelreFen.ViCom.RS232.CViComRS232Interface* nativeIf)
        {
            m_nativeIf = nativeIf;
            // The converter is a shared instance, while each wrapper gets its own listener holder,
            // so listener state is kept per interface.
            m_converter = DataConverterCViComRS232InterfaceData.Instance();
            listenerConverter = new Rs232ListenerHolder();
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
                // Every call makes a new managed wrapper around the returned native pointer.
                return new CViComBasicInterface(nativeBasicIf);
            }
        }

        public void SendData(SCharacterBuffer rTxData)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.RS232.SCharacterBuffer nativeValue = new VelreFen.ViCom.RS232.SCharacterBuffer();
                try
                {
                    // Conversion runs inside the try, so CleanUp still releases anything it
                    // allocated if the conversion or the native call throws.
                    m_converter.Convert2Cpp(&nativeValue, rTxData);
                    using (new CViComErrorConverter(&nativeError))
                    {
                        m_nativeIf->SendData(&nativeValue, &nativeError);
                    }
                }
                finally
                {
                    // CleanUp runs only after the native call has returned, so the converted
                    // buffer stays in place for the whole call.
                    m_converter.CleanUp(&nativeValue, rTxData);
                }
            }
        }

        public void SetBaudRate(etBAUDRATE eBaudrate)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                using (new CViComErrorConverter(&nativeError))
                {
                    // The cast passes the numeric value unchanged, so the managed and native
                    // enumerations must keep the same values.
                    m_nativeIf->SetBaudRate((VelreFen.ViCom.RS232.etBAUDRATE)eBaudrate, &nativeError);
                }
            }
        }

        public void SetSilentMode(etSILENT_MODE eSilentMode)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->SetSilentMode((VelreFen.ViCom.RS232.etSILENT_MODE)eSilentMode, &nativeError);
                }
            }
        }

        public SSettings GetSettings()
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                VelreFen.ViCom.RS232.SSettings nativeValue = new VelreFen.ViCom.RS232.SSettings();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->GetSettings(&nativeValue, &nativeError);
                }
                // Conversion follows the using block, so nativeValue is read only after the native
                // error has been checked.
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
                ViCom.RS232.SMeasResult* nativeResult;
                using (new CViComErrorConverter(&nativeError))
                {
                    nativeResult = m_nativeIf->GetResult(dwTimeOutInMs, &nativeError);
                }
                // A null native result gives a null managed one; the data is copied, so the
                // returned object holds no native pointers.
                return m_converter.Convert2M(nativeResult);
            }
        }

        /// <summary>
        /// A native listener the native layer refuses is freed again, unless it is the one already
        /// registered.
        /// </summary>
        public void RegisterResultDataListener(Rs232DataProcessor pListener)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                // Taken before Convert, because Convert returns a listener that is already held;
                // only this flag tells whether this call made it.
                bool fresh = listenerConverter.getNativeListener() == null;
                // A null processor registers a null native pointer and leaves the holder
                // untouched.
                NativeRs232Listener* nativeListener = pListener == null ? null : listenerConverter.Convert(pListener);
                try
                {
                    using (new CViComErrorConverter(&nativeError))
                    {
                        m_nativeIf->RegisterResultDataListener((VelreFen.ViCom.RS232.CViComRS232InterfaceDataProcessor*)nativeListener, &nativeError);
                    }
                }
                catch (CViComError)
                {
                    // Only a listener this call created is released; one that was already held
                    // stays, because it belongs to the earlier registration.
                    if (fresh && nativeListener != null)
                    {
                        listenerConverter.ReleaseNativeListener();
                        pListener.setResultDataProcessor(null);
                    }
                    throw;
                }
            }
        }

        public void UnregisterResultDataListener(Rs232DataProcessor pListener)
        {
            unsafe
            {
                VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
                // The native pointer comes from the processor itself, not from the holder.
                NativeRs232Interface* nativeListener = pListener == null ? null : pListener.getNativeInterface();
                using (new CViComErrorConverter(&nativeError))
                {
                    m_nativeIf->UnregisterResultDataListener((VelreFen.ViCom.RS232.CViComRS232InterfaceDataProcessor*)nativeListener, &nativeError);
                }
                // Reached only when the native call did not throw, so after a failed unregister
                // the native listener is not freed.
                listenerConverter.ReleaseNativeListener();
                pListener.setResultDataProcessor(null);
            }
        }
    }
}
