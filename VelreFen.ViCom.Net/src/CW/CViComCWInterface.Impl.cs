/*
 * Wraps a native CW measurement interface held as a raw pointer. Each call declares a native error
 * on the stack and makes the native call inside a CViComErrorConverter scope, so a reported
 * failure comes out as a CViComError before any result is converted or returned. Structured
 * settings are copied into native structs and released in a finally block. A listener handle owned
 * by this object carries the native result listener between RegisterResultDataListener and
 * UnregisterResultDataListener.
 */
using System;
// The missing half of CViComCWInterface: each member converts in, calls the native interface,
// checks its error, cleans up and converts out (conventions: ../Native/NativeCore.cs)

namespace VelreFen.ViCom.Net.CW
{
  public partial class CViComCWInterface
  {
    public unsafe CViComCWInterface(VelreFen.ViCom.CW.CViComCWInterface* nativeIf)
    {
      // The pointer is stored as given and dereferenced by every member, so it must stay valid for
      // this wrapper's lifetime.
      m_nativeIf = nativeIf;
      m_converter = DataConverterCViComCWInterfaceData.Instance();
      // Each interface gets its own handle, so its native listener is not shared with other
      // instances.
      listenerConverter = new VelreFen.ViCom.Net.CwListenerHandle();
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
        // The wrap comes after the error scope, so a failed call throws before a wrapper is built
        // around an unusable pointer; each call builds a new wrapper.
        return new CViComBasicInterface(nativeBasicIf);
      }
    }

    public void SetMeasurementType(etMeasType eMeasType)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        using (new CViComErrorConverter(&nativeError))
        {
          m_nativeIf->SetMeasurementType(m_converter.Convert2Cpp(eMeasType), &nativeError);
        }
      }
    }

    public void SetConfiguration(SChannelSettings rFrequencySettings)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        VelreFen.ViCom.CW.SChannelSettings nativeSettings = new VelreFen.ViCom.CW.SChannelSettings();
        // Conversion runs before the try, so if it throws, CleanUp is not reached for this struct.
        m_converter.Convert2Cpp(&nativeSettings, rFrequencySettings);
        try
        {
          using (new CViComErrorConverter(&nativeError))
          {
            m_nativeIf->SetConfiguration(&nativeSettings, &nativeError);
          }
        }
        finally
        {
          // Runs whether or not SetConfiguration threw, so native memory filled by Convert2Cpp is
          // released on both paths.
          m_converter.CleanUp(&nativeSettings, rFrequencySettings);
        }
      }
    }

    public void SetAttenuationSwitchMode(etAttenuationSwitchMode eAttenuationSwitchMode)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        using (new CViComErrorConverter(&nativeError))
        {
          m_nativeIf->SetAttenuationSwitchMode(m_converter.Convert2Cpp(eAttenuationSwitchMode), &nativeError);
        }
      }
    }

    public void SetDetector(etDetector eDetector)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        using (new CViComErrorConverter(&nativeError))
        {
          m_nativeIf->SetDetector(m_converter.Convert2Cpp(eDetector), &nativeError);
        }
      }
    }

    public void SetTrigger(STriggerSettings rTriggerSettings)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        VelreFen.ViCom.CW.STriggerSettings nativeTrigger = new VelreFen.ViCom.CW.STriggerSettings();
        m_converter.Convert2Cpp(&nativeTrigger, rTriggerSettings);
        try
        {
          using (new CViComErrorConverter(&nativeError))
          {
            m_nativeIf->SetTrigger(&nativeTrigger, &nativeError);
          }
        }
        finally
        {
          // Same pairing as SetConfiguration: the native trigger copy is cleaned up even when the
          // native call reports an error.
          m_converter.CleanUp(&nativeTrigger, rTriggerSettings);
        }
      }
    }

    public SSettings GetSettings()
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        VelreFen.ViCom.CW.SSettings nativeSettings = new VelreFen.ViCom.CW.SSettings();
        using (new CViComErrorConverter(&nativeError))
        {
          m_nativeIf->GetSettings(&nativeSettings, &nativeError);
        }
        // Conversion happens only after the error scope has closed without throwing, so partly
        // filled settings are never returned.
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
        VelreFen.ViCom.CW.SMeasResult* nativeResult;
        using (new CViComErrorConverter(&nativeError))
        {
          nativeResult = m_nativeIf->GetResult(dwTimeOutInMs, &nativeError);
        }
        // The native result pointer is converted only when no error was raised, for example after
        // a timeout.
        return m_converter.Convert2M(nativeResult);
      }
    }

    /// <summary>
    /// A native listener the native layer refuses is freed again, unless it is the one already
    /// registered.
    /// </summary>
    public void RegisterResultDataListener(CwDataProcessor pListener)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        // Read before Convert, because Convert sets up the handle's native listener; true means
        // this call is the one that creates it.
        bool fresh = listenerConverter.getNativeListener() == null;
        // A null listener goes to the native layer as a null pointer.
        NativeCwListener* nativeListener = pListener == null ? null : listenerConverter.Convert(pListener);
        try
        {
          using (new CViComErrorConverter(&nativeError))
          {
            m_nativeIf->RegisterResultDataListener((VelreFen.ViCom.CW.CViComCWInterfaceDataProcessor*)nativeListener, &nativeError);
          }
        }
        catch (CViComError)
        {
          // Releases only a listener created by this call. A listener that was already registered
          // stays, and a null registration has nothing to free.
          if (fresh && nativeListener != null)
          {
            listenerConverter.ReleaseNativeListener();
            pListener.setResultDataProcessor(null);
          }
          // Rethrows so the caller still sees the native error after the local cleanup.
          throw;
        }
      }
    }

    public void UnregisterResultDataListener(CwDataProcessor pListener)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        // The pointer comes from the listener itself, not from this object's handle.
        NativeCwInterface* nativeListener = pListener == null ? null : pListener.getNativeInterface();
        using (new CViComErrorConverter(&nativeError))
        {
          m_nativeIf->UnregisterResultDataListener((VelreFen.ViCom.CW.CViComCWInterfaceDataProcessor*)nativeListener, &nativeError);
        }
        // Reached only when unregistering did not throw, so a failed unregister leaves the handle
        // and the listener's processor as they were.
        listenerConverter.ReleaseNativeListener();
        pListener.setResultDataProcessor(null);
      }
    }
  }
}
