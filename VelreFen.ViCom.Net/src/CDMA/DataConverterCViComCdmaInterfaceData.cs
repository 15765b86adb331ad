/*
 * Converts CDMA settings between managed objects and native structs through one shared instance.
 * Convert2Cpp overloads fill a native struct that the caller supplies and hand back the same
 * pointer. CleanUp overloads release native buffers that such structs point to. Convert2M
 * overloads build new managed objects from native results. Enum values cross by plain numeric
 * casts, so both sides must keep the same numbering.
 */
using System;
// Converter functions for marshaling of embedded classes

namespace VelreFen.ViCom.Net.CDMA
{
  public partial class DataConverterCViComCdmaInterfaceData
  {
    /// <summary>
    /// Creates the instance on the first call and returns that same object on every later call; the
    /// private constructor allows no other.
    /// </summary>
    public static DataConverterCViComCdmaInterfaceData Instance()
    {
      if (s_instance == null)
      {
        s_instance = new DataConverterCViComCdmaInterfaceData();
      }

      return s_instance;
    }

    // This class implements the singleton pattern
    private DataConverterCViComCdmaInterfaceData()
    {
    }

    /// <summary>
    /// Copies the value into the caller's native struct and returns the same pointer, so the call
    /// can be used directly as an argument.
    /// </summary>
    public unsafe VelreFen.ViCom.CDMA.SMaxVelocity* Convert2Cpp(VelreFen.ViCom.CDMA.SMaxVelocity* returnValue, SMaxVelocity inputValue)
    {
      returnValue->dMaxVelocityInKmPerHour = inputValue.dMaxVelocityInKmPerHour;
      return returnValue;
    }

    public unsafe VelreFen.ViCom.CDMA.SEvdoControlSettings* Convert2Cpp(VelreFen.ViCom.CDMA.SEvdoControlSettings* returnValue, SEvdoControlSettings inputValue)
    {
      returnValue->dwMeasRatePer1000Sec = inputValue.dwMeasRatePer1000Sec;
      returnValue->bStopCdma2000AfterSync = inputValue.bStopCdma2000AfterSync;
      returnValue->dwFullSyncRatePer1000Sec = inputValue.dwFullSyncRatePer1000Sec;
      returnValue->dwShortSyncRatePer1000Sec = inputValue.dwShortSyncRatePer1000Sec;
      returnValue->dwShortSyncRangeInChips = inputValue.dwShortSyncRangeInChips;
      return returnValue;
    }

    public VelreFen.ViCom.CDMA.SyncChannelDemodulationMode.Type Convert2Cpp(VelreFen.ViCom.Net.CDMA.SyncChannelDemodulationMode.Type inputValue)
    {
      return (VelreFen.ViCom.CDMA.SyncChannelDemodulationMode.Type)inputValue;
    }


    /// <summary>
    /// Only the native bit stream is released; the managed request is not read.
    /// </summary>
    unsafe public void CleanUp(VelreFen.ViCom.CDMA.SL3DecoderRequest* returnValue, SL3DecoderRequest inputValue)
    {
      NativeHeap.Free(returnValue->pbBitStream);
    }

    unsafe public void CleanUp(VelreFen.ViCom.CDMA.SDemodRequests* returnValue, SDemodRequests inputValue)
    {
      // A table that was never allocated is null, and freeing null does nothing.
      NativeHeap.Free(returnValue->pDemodRequests);
    }


    unsafe public void CleanUp(VelreFen.ViCom.CDMA.SMaxVelocity* returnValue, SMaxVelocity inputValue)
    {
    }

    unsafe public void CleanUp(VelreFen.ViCom.CDMA.SEvdoControlSettings* returnValue, SEvdoControlSettings inputValue)
    {
    }

    unsafe public void CleanUp(VelreFen.ViCom.CDMA.SDemodulationSettings* returnValue, SDemodulationSettings inputValue)
    {
      // Cleaning up settings without a request table is allowed.
      CleanUp(&returnValue->sStartMeasurementRequests, inputValue.sStartMeasurementRequests);
    }

    unsafe public void CleanUp(VelreFen.ViCom.CDMA.SChannelSettings* returnValue, SChannelSettings inputValue)
    {
      // A frequency table is freed only when the pointer is non-zero, each setting's PN offset
      // table with it.
      if (returnValue->pTableOfFrequencySetting != null)
      {
        // The loop count is read from the managed input, not from the native struct, so inputValue
        // must be the object the native table was built from.
        for (int i = 0; i < inputValue.dwCount; i++)
          CleanUp(&returnValue->pTableOfFrequencySetting[i], null);
        NativeHeap.Free(returnValue->pTableOfFrequencySetting);
      }
    }


    public Technology.Type Convert2M(VelreFen.ViCom.Technology.Type inputValue)
    {
      return (Technology.Type)inputValue;
    }

    unsafe public string Convert2M(sbyte* inputValue)
    {
      return new string(inputValue);
    }

    unsafe public SL3DecoderResult Convert2M(VelreFen.ViCom.CDMA.SL3DecoderResult* inputValue)
    {
      SL3DecoderResult result = null;

      // A null native result gives null. dwStringLength is copied as is, while the text is read up
      // to its first zero byte, so the two are not checked against each other.
      if (inputValue != null)
      {
        result = new SL3DecoderResult();
        result.ePDU = (VelreFen.ViCom.Net.CDMA.Pdu.Type)inputValue->ePDU;
        result.dwStringLength = (uint)inputValue->dwStringLength;
        result.pcPduText = new string(inputValue->pcPduText);
      }
      return result;
    }

    private static DataConverterCViComCdmaInterfaceData s_instance = null;
  }
}
