using System;

namespace VelreFen.ViCom.Net.GSM
{
  /// <summary>
  /// Lazily created single instance that converts GSM structures between managed and native form
  /// and frees native buffers made during conversion.
  /// </summary>
  public class DataConverterCViComGsmInterfaceData
  {
    public static DataConverterCViComGsmInterfaceData Instance()
    {
      // The check and the assignment are not locked, so two threads calling this at once can each
      // create an instance.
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
    /// Frees the native bit stream without a zero check, so the request passed in must hold an
    /// allocated stream.
    /// </summary>
    public unsafe void CleanUp(VelreFen.ViCom.GSM.SL3DecoderRequest* returnValue, SL3DecoderRequest inputValue)
    {
      // The pointer is cast to 32 bits before release, which fits only a 32-bit process.
      VelreFen.ViCom.GSM.NativeHeap.Delete((UInt32)returnValue->pbBitStream);
    }

    public unsafe void CleanUp(VelreFen.ViCom.GSM.SDemodRequests* returnValue, SDemodRequests inputValue)
    {
      // A zero pointer means nothing was allocated for this field, so there is nothing to free.
      UInt32 pAuxParameter = (UInt32)returnValue->pbAssignOrArrange;
      if (pAuxParameter != 0)
        VelreFen.ViCom.GSM.NativeHeap.Delete(pAuxParameter);
    }

    public unsafe void CleanUp(VelreFen.ViCom.GSM.SMeasurementDetails* returnValue, SMeasurementDetails inputValue)
    {
      UInt32 pAuxParameter = (UInt32)returnValue->pdwNoiseSampleMax;
      if (pAuxParameter != 0)
        VelreFen.ViCom.GSM.NativeHeap.Delete(pAuxParameter);
    }

    public unsafe void CleanUp(VelreFen.ViCom.GSM.SDemodulationSettings* returnValue, SDemodulationSettings inputValue)
    {
      UInt32 pAuxParameter = (UInt32)returnValue->pdwCarrierFrequencyHoppingTable;
      if (pAuxParameter != 0)
        VelreFen.ViCom.GSM.NativeHeap.Delete(pAuxParameter);
    }

    public unsafe void CleanUp(VelreFen.ViCom.GSM.SChannelSettings* returnValue, SChannelSettings inputValue)
    {
      UInt32 pAuxParameter = (UInt32)returnValue->pdwRxLevel;
      if (pAuxParameter != 0)
        VelreFen.ViCom.GSM.NativeHeap.Delete(pAuxParameter);
    }

    public Technology.Type Convert2M(VelreFen.ViCom.Technology.Type inputValue)
    {
      // Plain cast between the native and managed enums; both must keep the same numeric values.
      return (Technology.Type)inputValue;
    }

    public unsafe string Convert2M(SByte* inputValue)
    {
      return new string(inputValue);
    }

    /// <summary>
    /// Reads the native result by fixed offsets: the PDU type at byte 0, the string length at byte
    /// 4, and the text pointer at byte 8. A null input gives a null result.
    /// </summary>
    public unsafe SL3DecoderResult Convert2M(VelreFen.ViCom.GSM.SL3DecoderResult* inputValue)
    {
      SL3DecoderResult returnValue = null;
      if ((void*)inputValue != null)
      {
        returnValue = new SL3DecoderResult();
        returnValue.ePDU = (Pdu.Type)(*(Int32*)inputValue);
        returnValue.dwStringLength = (UInt32)(*(Int32*)((byte*)inputValue + 4));
        // The text pointer is read as a 32-bit value, so these offsets hold only for a 32-bit
        // layout; the text must end with a zero byte.
        returnValue.pcPduText = new string((SByte*)(*(Int32*)((byte*)inputValue + 8)));
      }
      return returnValue;
    }
  }
}
