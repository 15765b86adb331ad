/*
 * Wraps a native GSM interface pointer, and each member converts its managed arguments into zeroed
 * native stack structs. It then calls the native method inside a CViComErrorConverter scope and
 * converts the native output into new managed objects. The three limit getters return their
 * minimum, maximum and default packed into an SRange boxed as ValueType, so callers must unbox to
 * the exact generic type. Members that send structures run CleanUp in finally, and
 * RetrieveTextForPDU cleans up only its request before converting the result. Result listeners
 * pass through listenerConverter, a GsmListenerHolder shared by every registration on this
 * instance.
 */
using System;
// The missing half of the GSM interface (conventions: ../Native/NativeCore.cs)

namespace VelreFen.ViCom.Net.GSM
{
  public partial class CViComGsmInterface
  {
    /// <summary>
    /// listenerConverter lives as long as the wrapper, so a registration sees any native listener
    /// still held from an earlier one on the same instance.
    /// </summary>
    public unsafe CViComGsmInterface(VelreFen.ViCom.GSM.CViComGsmInterface* nativeIf)
    {
      m_nativeIf = nativeIf;
      m_converter = DataConverterCViComGsmInterfaceData.Instance();
      listenerConverter = new GsmListenerHolder();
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
        // Each call wraps the returned native pointer in a fresh CViComBasicInterface once the
        // error scope has closed.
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
        uint minimum, maximum, defaultValue;
        using (new CViComErrorConverter(&nativeError))
        {
          m_nativeIf->GetChannelCountLimits(&minimum, &maximum, &defaultValue, &nativeError);
        }
        // The native call writes all three values through the pointers; they are packed into an
        // SRange<uint> and boxed, so a caller must unbox to SRange<uint> exactly.
        return new SRange<uint>(minimum, maximum, defaultValue);
      }
    }

    /// <summary>
    /// An SRange&lt;int&gt; of total power offsets in dB/10.
    /// </summary>
    public ValueType GetDemodThresholdLimits()
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        int minimum, maximum, defaultValue;
        using (new CViComErrorConverter(&nativeError))
        {
          m_nativeIf->GetDemodThresholdLimits(&minimum, &maximum, &defaultValue, &nativeError);
        }
        // This limit is signed, so the box holds an SRange<int>; unboxing it as SRange<uint> like
        // the two other limits fails.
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
        // Rates are given per 1000 s, so for example a rate of 2500 means 2.5 measurements per
        // second; the box holds an SRange<uint>.
        return new SRange<uint>(minimum, maximum, defaultValue);
      }
    }

    public void SetConfiguration(SChannelSettings rChannelSettings, SDemodulationSettings rDemodulationSettings, SMeasurementDetails rMeasurementDetails)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        VelreFen.ViCom.GSM.SChannelSettings nativeChannelSettings = new VelreFen.ViCom.GSM.SChannelSettings();
        VelreFen.ViCom.GSM.SDemodulationSettings nativeDemodulationSettings = new VelreFen.ViCom.GSM.SDemodulationSettings();
        VelreFen.ViCom.GSM.SMeasurementDetails nativeMeasurementDetails = new VelreFen.ViCom.GSM.SMeasurementDetails();
        try
        {
          // All three structures are converted before the single native call, and a throw in an
          // earlier conversion skips the later ones.
          m_converter.Convert2Cpp(&nativeChannelSettings, rChannelSettings);
          m_converter.Convert2Cpp(&nativeDemodulationSettings, rDemodulationSettings);
          m_converter.Convert2Cpp(&nativeMeasurementDetails, rMeasurementDetails);
          using (new CViComErrorConverter(&nativeError))
          {
            m_nativeIf->SetConfiguration(&nativeChannelSettings, &nativeDemodulationSettings, &nativeMeasurementDetails, &nativeError);
          }
        }
        finally
        {
          // CleanUp runs for all three even when a conversion never started, so it gets a
          // still-zeroed struct in that case.
          m_converter.CleanUp(&nativeChannelSettings, rChannelSettings);
          m_converter.CleanUp(&nativeDemodulationSettings, rDemodulationSettings);
          m_converter.CleanUp(&nativeMeasurementDetails, rMeasurementDetails);
        }
      }
    }

    public void IssueDemodRequests(SDemodRequests rDemodRequests)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        VelreFen.ViCom.GSM.SDemodRequests nativeRequests = new VelreFen.ViCom.GSM.SDemodRequests();
        try
        {
          // The request table is allocated during conversion and handed back to CleanUp in
          // finally, whether the native call succeeds or not.
          m_converter.Convert2Cpp(&nativeRequests, rDemodRequests);
          using (new CViComErrorConverter(&nativeError))
          {
            m_nativeIf->IssueDemodRequests(&nativeRequests, &nativeError);
          }
        }
        finally
        {
          m_converter.CleanUp(&nativeRequests, rDemodRequests);
        }
      }
    }

    public SSettings GetSettings()
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        VelreFen.ViCom.GSM.SSettings nativeSettings = new VelreFen.ViCom.GSM.SSettings();
        using (new CViComErrorConverter(&nativeError))
        {
          m_nativeIf->GetSettings(&nativeSettings, &nativeError);
        }
        // nativeSettings is a stack local, and Convert2M copies every nested part into managed
        // objects before returning.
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
        VelreFen.ViCom.GSM.SMeasResult* nativeResult;
        using (new CViComErrorConverter(&nativeError))
        {
          nativeResult = m_nativeIf->GetResult(dwTimeOutInMs, &nativeError);
        }
        // A null native result pointer converts to a null SMeasResult.
        return m_converter.Convert2M(nativeResult);
      }
    }

    public SL3DecoderResult RetrieveTextForPDU(SL3DecoderRequest rSL3DecoderRequest, uint dwTimeOutInMs)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        VelreFen.ViCom.GSM.SL3DecoderRequest nativeRequest = new VelreFen.ViCom.GSM.SL3DecoderRequest();
        VelreFen.ViCom.GSM.SL3DecoderResult nativeResult = new VelreFen.ViCom.GSM.SL3DecoderResult();
        try
        {
          // Only the request is converted in; nativeResult stays a zeroed stack struct until the
          // native call fills it.
          m_converter.Convert2Cpp(&nativeRequest, rSL3DecoderRequest);
          using (new CViComErrorConverter(&nativeError))
          {
            m_nativeIf->RetrieveTextForPDU(&nativeRequest, dwTimeOutInMs, &nativeResult, &nativeError);
          }
        }
        finally
        {
          m_converter.CleanUp(&nativeRequest, rSL3DecoderRequest);
        }
        // Conversion happens after finally and only when the native call did not throw, so the
        // request's native memory is already cleaned up by then.
        return m_converter.Convert2M(&nativeResult);
      }
    }

    /// <summary>
    /// A native listener the native layer refuses is freed again, unless it is the one already
    /// registered.
    /// </summary>
    public void RegisterResultDataListener(ResultDataProcessor pListener)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        // fresh records whether the holder had no native listener before Convert, because Convert
        // may return the one already held.
        bool fresh = listenerConverter.getNativeListener() == null;
        ViComDataListenerCallbackConv* nativeListener = pListener == null ? null : listenerConverter.Convert(pListener);
        try
        {
          using (new CViComErrorConverter(&nativeError))
          {
            m_nativeIf->RegisterResultDataListener((VelreFen.ViCom.GSM.IResultDataProcessor*)nativeListener, &nativeError);
          }
        }
        catch (CViComError)
        {
          // Only a listener created by this call is released and detached on failure, and the
          // error is rethrown either way.
          if (fresh && nativeListener != null)
          {
            listenerConverter.ReleaseNativeListener();
            pListener.setResultDataProcessor(null);
          }
          throw;
        }
      }
    }

    public void UnregisterResultDataListener(ResultDataProcessor pListener)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        // The pointer comes from pListener itself, and a null pListener sends a null pointer to
        // the native layer.
        VelreFen.ViCom.GSM.IResultDataProcessor* nativeListener = pListener == null ? null : pListener.getNativeInterface();
        using (new CViComErrorConverter(&nativeError))
        {
          m_nativeIf->UnregisterResultDataListener(nativeListener, &nativeError);
        }
        // These steps run only after a successful native unregistration, since a throw from the
        // error scope skips them.
        listenerConverter.ReleaseNativeListener();
        pListener.setResultDataProcessor(null);
      }
    }
  }
}
