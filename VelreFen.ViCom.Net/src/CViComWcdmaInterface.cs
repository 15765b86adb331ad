/*
 * Connects managed wrapper types to native scanner interfaces through raw pointers. A singleton
 * converter copies a channel state into a caller-supplied native struct, frees the native buffers
 * held by native settings and requests, and builds managed values from native ones. The listener
 * holder, WCDMA interface and both WiMAX loaders dispose in nested try/finally blocks, so later
 * release steps still run when an earlier one throws. The WiMAX settings classes fill every field
 * with a default in their constructors, and nested settings objects are created up front.
 */
namespace VelreFen.ViCom.Net
{
  public abstract class ScannerDataProcessor6 : CViComDataProcessor
  {
    /// <summary>
    /// Only setResultDataProcessor writes this pointer and only getNativeInterface reads it; this
    /// class neither allocates nor frees it, so the caller keeps it valid while it is in use.
    /// </summary>
    unsafe private tm *m_nativeIf;
    public unsafe tm *getNativeInterface()
    {
      return m_nativeIf;
    }

    /// <summary>
    /// Derived classes implement this to receive a managed WCDMA measurement result.
    /// </summary>
    public abstract void OnScannerDataMeasured(VelreFen.ViCom.Net.WCDMA.SMeasResult pData);
    public unsafe void setResultDataProcessor(tm *nativeIf)
    {
      m_nativeIf = nativeIf;
    }
  }
}
namespace VelreFen.ViCom.Net.WCDMA
{
  public partial class DataConverterCViComWcdmaInterfaceData
  {
    private DataConverterCViComWcdmaInterfaceData()
    {
    }
    private static DataConverterCViComWcdmaInterfaceData s_instance = null;
    /// <summary>
    /// The instance is created on the first call and the same one is returned afterwards.
    /// </summary>
    public static DataConverterCViComWcdmaInterfaceData Instance()
    {
      if (s_instance == null)
      {
        s_instance = new DataConverterCViComWcdmaInterfaceData();
      }
      return s_instance;
    }
    /// <summary>
    /// Writes both fields into the caller's native struct and returns that same pointer, so
    /// returnValue must point to writable memory.
    /// </summary>
    unsafe public VelreFen.ViCom.WCDMA.SChannelState *Convert2Cpp(VelreFen.ViCom.WCDMA.SChannelState *returnValue, SChannelState inputValue)
    {
      returnValue->dwChannelIndex = inputValue.dwChannelIndex;
      returnValue->bIsEnabled = inputValue.bIsEnabled;
      return (returnValue);
    }
    unsafe public void CleanUp(VelreFen.ViCom.WCDMA.SL3DecoderRequest *returnValue, SL3DecoderRequest inputValue)
    {
      // Only the bit-stream buffer is freed; the struct that returnValue points to is left to its
      // owner.
      CVcIfcMarshalling.ViComFree(returnValue->pbBitStream);
    }
    unsafe public void CleanUp(VelreFen.ViCom.WCDMA.SDemodRequests *returnValue, SDemodRequests inputValue)
    {
      uint count = returnValue->dwCountOfRequests;
      // The request array is freed only when the native count is nonzero, so a zero count leaves
      // pDemodRequests untouched.
      if (count != 0)
      {
        CVcIfcMarshalling.ViComFree(returnValue->pDemodRequests);
      }
    }
    /// <summary>
    /// A channel state holds only two plain values, so there is nothing to free.
    /// </summary>
    unsafe public void CleanUp(VelreFen.ViCom.WCDMA.SChannelState *returnValue, SChannelState inputValue)
    {
    }
    unsafe public void CleanUp(VelreFen.ViCom.WCDMA.SDemodulationSettings *returnValue, SDemodulationSettings inputValue)
    {
      uint count = returnValue->sStartMeasurementRequests.dwCountOfRequests;
      // Applies the same nonzero-count rule to the request list nested in the demodulation
      // settings.
      if (count != 0)
      {
        CVcIfcMarshalling.ViComFree(returnValue->sStartMeasurementRequests.pDemodRequests);
      }
    }
    unsafe public void CleanUp(VelreFen.ViCom.WCDMA.SChannelSettings *returnValue, SChannelSettings inputValue)
    {
      uint count = returnValue->dwCount;
      // The frequency table is freed only when dwCount is nonzero, so a native count of 0 must go
      // with a table that needs no freeing.
      if (count != 0)
      {
        CVcIfcMarshalling.ViComFree(returnValue->pTableOfFrequencySetting);
      }
    }
    public Technology.Type Convert2M(VelreFen.ViCom.Technology.Type inputValue)
    {
      // The cast keeps the numeric value, so each native member maps to the managed member with
      // the same number.
      return (Technology.Type)inputValue;
    }
    unsafe public string Convert2M(sbyte *inputValue)
    {
      // Reads bytes up to the first zero byte.
      return new string(inputValue);
    }
    unsafe public SL3DecoderResult Convert2M(VelreFen.ViCom.WCDMA.SL3DecoderResult *inputValue)
    {
      SL3DecoderResult value = null;
      // A null native pointer gives a null result, not an empty object.
      if (inputValue != null)
      {
        value = new SL3DecoderResult();
        value.ePDU = (Pdu.Type)inputValue->ePDU;
        value.dwStringLength = inputValue->dwStringLength;
        // The text is read up to its zero terminator; dwStringLength is copied as is and does not
        // limit the read.
        value.pcPduText = new string(inputValue->pcPduText);
      }
      return (value);
    }
  }
}
namespace VelreFen.ViCom.Net
{
  internal partial class WcdmaListenerHolder : System.IDisposable
  {
    /// <summary>
    /// Starts as null in the constructor and is released through ReleaseNativeListener when
    /// Dispose(true) runs.
    /// </summary>
    unsafe private NativeWcdmaListener *m_ptrNativeListener;
    unsafe protected virtual void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
      // With disposing false, nothing is released.
      if (disposing)
        ReleaseNativeListener();
    }
    public void Dispose()
    {
      this.Dispose(true);
      System.GC.SuppressFinalize(this);
    }
    unsafe public WcdmaListenerHolder()
    {
      m_ptrNativeListener = null;
    }
  }
}
namespace VelreFen.ViCom.Net.WCDMA
{
  public partial class CViComWcdmaInterface : ICViComWcdmaInterface
  {
    unsafe private VelreFen.ViCom.WCDMA.CViComWcdmaInterface *m_nativeIf;
    private DataConverterCViComWcdmaInterfaceData m_converter;
    /// <summary>
    /// Disposed in the finally block of Dispose, so it is released even if DisposeManaged throws.
    /// </summary>
    private readonly WcdmaListenerHolder listenerConverter;
    private void DisposeManaged()
    {
    }
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute()]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          {
            DisposeManaged();
          }
        }
        finally
        {
          listenerConverter.Dispose();
        }
      }
    }
    public void Dispose()
    {
      this.Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  }
}
namespace VelreFen.ViCom.Net
{
  public partial class CViComTsmwLoaderWimax : CViComLoaderHelper
  {
    unsafe private NativeWimaxLoader *m_loader;
    private readonly CViComReceiverListenerConverter listenerConverter;
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute()]
    protected override void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
      // Order: release the native loader, then run the base disposal, then dispose the listener
      // converter. Each step sits in a finally block, so it runs even if the step before it
      // throws.
      if (disposing)
      {
        try
        {
          {
            ReleaseNativeLoader();
          }
        }
        finally
        {
          try
          {
            base.Dispose(true);
          }
          finally
          {
            listenerConverter.Dispose();
          }
        }
      }
      else
        base.Dispose(false);
    }
  }
}
namespace VelreFen.ViCom.Net
{
  public partial class CViComTsmeLoaderWimax : CViComLoaderHelper
  {
    unsafe private NativeWimaxLoader *m_loader;
    private readonly CViComReceiverListenerConverter listenerConverter;
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute()]
    protected override void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
      // Uses the same order and finally nesting as the Tsmw loader: native loader, then base, then
      // listener converter.
      if (disposing)
      {
        try
        {
          {
            ReleaseNativeLoader();
          }
        }
        finally
        {
          try
          {
            base.Dispose(true);
          }
          finally
          {
            listenerConverter.Dispose();
          }
        }
      }
      else
        base.Dispose(false);
    }
  }
}
namespace VelreFen.ViCom.Net.WIMAX
{
  public class SFrequencySetting
  {
    public class BandWidth
    {
      public enum Type
      {
        /// <summary>
        /// Each value is the bandwidth in Hz; for example, MHZ_8_75 is 8 750 000.
        /// </summary>
        MHZ_3_5 = 3500000,
        MHZ_5 = 5000000,
        MHZ_7 = 7000000,
        MHZ_8_75 = 8750000,
        MHZ_10 = 10000000,
      }
    }
    public class FftSize
    {
      public enum Type
      {
        /// <summary>
        /// Each size is a distinct power of two, so ALL works as a mask of all four: 128 + 512 +
        /// 1024 + 2048 = 3712. The dwFftSizeMask default uses it.
        /// </summary>
        BIN_128 = 128,
        BIN_512 = 512,
        BIN_1024 = 1024,
        BIN_2048 = 2048,
        ALL = 3712,
      }

    }
    public class CpRatio
    {
      public enum Type
      {
        /// <summary>
        /// The ratios are distinct powers of two, so RATIO_1_BY_ALL is their combined mask: 4 + 8 +
        /// 16 + 32 = 60.
        /// </summary>
        RATIO_1_BY_4 = 4,
        RATIO_1_BY_8 = 8,
        RATIO_1_BY_16 = 16,
        RATIO_1_BY_32 = 32,
        RATIO_1_BY_ALL = 60,
      }

    }
    public class FrameRate
    {
      public enum Type
      {
        /// <summary>
        /// Values are frame rates in Hz; the constructor spans the range from HZ_50 to HZ_500.
        /// </summary>
        HZ_50 = 50,
        HZ_80 = 80,
        HZ_100 = 100,
        HZ_125 = 125,
        HZ_200 = 200,
        HZ_250 = 250,
        HZ_400 = 400,
        HZ_500 = 500,
      }
    }
    /// <summary>
    /// These are the bounds for dwNomBandWidthInHz, from 1.25 MHz to 20 MHz; the 10 MHz default
    /// lies between them.
    /// </summary>
    public readonly static uint dwMinPossibleNomBandWidthInHz = 1250000;
    public readonly static uint dwMaxPossibleNomBandWidthInHz = 20000000;
    public readonly static uint dwOptSyncTrialsPer1000Sec = 1000;
    public double dFreqInHz;
    public uint dwNomBandWidthInHz;
    public uint dwFftSizeMask;
    public uint dwCpRatioMask;
    public uint dwFrameRateRangeMinInHz;
    public uint dwFrameRateRangeMaxInHz;
    public byte bGpsPpsSync;
    public byte bUseForRecSync;
    public double dFrameDelayToPpsInSec;
    public uint dwSyncTrialsPer1000Sec;
    public uint dwTraceMeasPer1000Sec;
    public SFrequencySetting()
    {
      // 10 000 000 Hz is the same value as BandWidth.Type.MHZ_10.
      dwNomBandWidthInHz = 10000000;
      dwFftSizeMask = (uint)FftSize.Type.ALL;
      dwCpRatioMask = (uint)CpRatio.Type.RATIO_1_BY_ALL;
      dwFrameRateRangeMinInHz = (uint)FrameRate.Type.HZ_50;
      dwFrameRateRangeMaxInHz = (uint)FrameRate.Type.HZ_500;
      // These byte fields hold 0 or 1 as flags: GPS PPS sync starts off and use for receiver sync
      // starts on.
      bGpsPpsSync = 0;
      bUseForRecSync = 1;
      dFrameDelayToPpsInSec = 0.0;
      dwSyncTrialsPer1000Sec = dwOptSyncTrialsPer1000Sec;
      dwTraceMeasPer1000Sec = 0;
    }
  }
  public class SChannelSettings
  {
    /// <summary>
    /// The count is kept apart from the array and starts at 0 with a null table. Native CleanUp
    /// frees the table only for a nonzero count, so the count should match the table length.
    /// </summary>
    public uint dwCount;
    public uint dwFrontEndSelectionMask;
    public SFrequencySetting[] pTableOfFrequencySetting;
    public SChannelSettings()
    {
      dwCount = 0;
      // A bit mask; the default 1 sets only bit 0.
      dwFrontEndSelectionMask = 1;
      pTableOfFrequencySetting = null;
    }
  }
  public class Pdu
  {
    public enum Type
    {
      UCD = 0,
      DCD = 1,
      DL_MAP = 2,
      UL_MAP = 3,
      RNG_RSP = 5,
      REG_RSP = 7,
      MOB_NBR_ADV = 53,
      MOB_BSHO_REQ = 56,
      MOB_BSHO_RSP = 58,
      MOB_PAG_ADV = 61,
      /// <summary>
      /// -1 lies outside the non-negative codes above.
      /// </summary>
      UNKNOWN = (-1),
    }
  }
  public class DemodMode
  {
    public enum Type
    {
      ONCE = 0,
      ON_CMD = 1,
      REPETITION = 2,
      BTS = 3,
      CHANNEL_RESET = 6,
    }

  }
  public class SDemodRequests
  {
    /// <summary>
    /// The count starts at 0 with a null array, and native CleanUp frees requests only when it is
    /// nonzero.
    /// </summary>
    public uint dwCountOfRequests;
    public SDemodRequest[] pDemodRequests;
    public SDemodRequests()
    {
      dwCountOfRequests = 0;
      pDemodRequests = null;
    }
    public class SDemodRequest
    {
      public uint dwChannelIndex;
      public Pdu.Type ePDU;
      public DemodMode.Type eDemodulationMode;
      public uint dwRepetitionTimeOutInMs;
      public uint dwBtsId;
      public SDemodRequest()
      {
        dwChannelIndex = 0;
        ePDU = Pdu.Type.DL_MAP;
        eDemodulationMode = DemodMode.Type.ONCE;
        dwRepetitionTimeOutInMs = 0;
        dwBtsId = 0;
      }
    }
  }
  public class SDemodulationSettings
  {
    public short sCINRThresholdInDB100;
    public uint dwFrontEndSelectionMask;
    public SDemodRequests sStartMeasurementRequests;
    public SDemodulationSettings()
    {
      sStartMeasurementRequests = new SDemodRequests();
      sCINRThresholdInDB100 = 0;
      dwFrontEndSelectionMask = 1;
    }
  }
  public class SSettings
  {
    public uint dwReceiverIndex;
    public SResultBufferDepth ResultBufferDepth;
    public SChannelSettings ChannelSettings;
    public SDemodulationSettings DemodulationSettings;
    /// <summary>
    /// Nested settings objects are built here, so none is null after construction; dwReceiverIndex
    /// is left at 0.
    /// </summary>
    public SSettings()
    {
      ResultBufferDepth = new SResultBufferDepth();
      ChannelSettings = new SChannelSettings();
      DemodulationSettings = new SDemodulationSettings();
    }
  }

}
