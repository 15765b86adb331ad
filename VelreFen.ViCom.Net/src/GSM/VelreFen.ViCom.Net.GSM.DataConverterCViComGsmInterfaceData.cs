/*
 * Lazily created singleton that moves GSM data between native structures and managed classes:
 * CleanUp overloads free the native arrays a converted structure holds, and Convert2M overloads
 * build managed values from native ones.
 */
using System;

namespace VelreFen.ViCom.Net.GSM
{
  public partial class DataConverterCViComGsmInterfaceData
  {
    public static DataConverterCViComGsmInterfaceData Instance()
    {
      // The first call creates the instance; every later call returns that same object.
      if (s_instance != null)
        return s_instance;
      else
      {
        s_instance = new DataConverterCViComGsmInterfaceData();
        return s_instance;
      }
    }

    private DataConverterCViComGsmInterfaceData()
    {
    }

    private static DataConverterCViComGsmInterfaceData s_instance = null;

    /// <summary>
    /// Frees the native bit stream; a request without a stream is allowed.
    /// </summary>
    public unsafe void CleanUp(VelreFen.ViCom.GSM.SL3DecoderRequest* returnValue, SL3DecoderRequest inputValue)
    {
      NativeHeap.Free(returnValue->pbBitStream);
    }

    public unsafe void CleanUp(VelreFen.ViCom.GSM.SDemodRequests* returnValue, SDemodRequests inputValue)
    {
      // A null pointer means nothing was allocated for this field, so there is nothing to free.
      NativeHeap.Free(returnValue->pDemodRequests);
    }

    public unsafe void CleanUp(VelreFen.ViCom.GSM.SMeasurementDetails* returnValue, SMeasurementDetails inputValue)
    {
      NativeHeap.Free(returnValue->pTableOfChannelMeasSpec);
    }

    public unsafe void CleanUp(VelreFen.ViCom.GSM.SDemodulationSettings* returnValue, SDemodulationSettings inputValue)
    {
      // This structure owns no array of its own, so it frees only the nested start measurement
      // requests, through the overload that matches that field's type.
      CleanUp(&returnValue->sStartMeasurementRequests, inputValue.sStartMeasurementRequests);
    }

    public unsafe void CleanUp(VelreFen.ViCom.GSM.SChannelSettings* returnValue, SChannelSettings inputValue)
    {
      NativeHeap.Free(returnValue->pTableOfFrequencySetting);
    }

    public Technology.Type Convert2M(VelreFen.ViCom.Technology.Type inputValue)
    {
      // A plain numeric cast, so each managed member must carry the same value as its native
      // counterpart.
      return (Technology.Type)inputValue;
    }

    public unsafe string Convert2M(SByte* inputValue)
    {
      // The string is read from the pointer up to the first zero byte.
      return new string(inputValue);
    }

    public unsafe SL3DecoderResult Convert2M(VelreFen.ViCom.GSM.SL3DecoderResult* inputValue)
    {
      SL3DecoderResult returnValue = null;
      // A null native pointer yields a null result, not an empty object.
      if ((void*)inputValue != null)
      {
        returnValue = new SL3DecoderResult();
        returnValue.ePDU = (Pdu.Type)inputValue->ePDU;
        // Copied as is; the text below is read up to its terminator and is not bounded by this
        // length.
        returnValue.dwStringLength = inputValue->dwStringLength;
        // The text must end with a zero byte.
        returnValue.pcPduText = new string(inputValue->pcPduText);
      }
      return returnValue;
    }
  }
}
