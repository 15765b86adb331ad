/*
 * Converts CW settings and results between managed objects and native structs through one lazily
 * created shared instance. Settings go out through Convert2Cpp, which writes into native structs
 * the caller owns, filling the frequency table in place, and returns the same pointer. Results and
 * read-back settings come in through Convert2M. It builds fresh managed objects, walking a linked
 * list of power results or copying the frequency table by count. CleanUp overloads exist for the
 * outgoing structs but release nothing, since Convert2Cpp allocates nothing. Enums cross as
 * numeric casts.
 */
using System;
// Converter functions for marshaling of embedded classes

namespace VelreFen.ViCom.Net.CW
{
  public class DataConverterCViComCWInterfaceData
  {
    /// <summary>
    /// Creates the instance on first use and returns the same one on every later call.
    /// </summary>
    public static DataConverterCViComCWInterfaceData Instance()
    {
      if (s_instance == null)
      {
        s_instance = new DataConverterCViComCWInterfaceData();
      }

      return s_instance;
    }

    // This class implements the singleton pattern
    private DataConverterCViComCWInterfaceData()
    {
    }

    /// <summary>
    /// Copies the trigger mode and factor into the caller's struct; the mode crosses as a numeric
    /// cast.
    /// </summary>
    public unsafe VelreFen.ViCom.CW.STriggerSettings* Convert2Cpp(VelreFen.ViCom.CW.STriggerSettings* returnValue, STriggerSettings inputValue)
    {
      returnValue->eTriggerMode = (VelreFen.ViCom.CW.STriggerSettings.etTriggerMode)inputValue.eTriggerMode;
      returnValue->dTriggerFactor = inputValue.dTriggerFactor;
      return returnValue;
    }
    
    public VelreFen.ViCom.CW.etDetector Convert2Cpp(VelreFen.ViCom.Net.CW.etDetector inputValue)
    {
      return (VelreFen.ViCom.CW.etDetector)inputValue;
    }

    public VelreFen.ViCom.CW.etAttenuationSwitchMode Convert2Cpp(VelreFen.ViCom.Net.CW.etAttenuationSwitchMode inputValue)
    {
      return (VelreFen.ViCom.CW.etAttenuationSwitchMode)inputValue;
    }

    /// <summary>
    /// Writes dwCount, then copies that many entries field by field into the native table. The
    /// managed table therefore needs at least dwCount non-null entries, and the native one needs
    /// room for them. With dwCount 3, entries 0 to 2 are written, and later native entries keep
    /// their old contents.
    /// </summary>
    unsafe public VelreFen.ViCom.CW.SChannelSettings* Convert2Cpp(VelreFen.ViCom.CW.SChannelSettings* returnValue, SChannelSettings inputValue)
    {
      returnValue->dwCount = (uint)inputValue.dwCount;

      {
        uint maxIndex = /*size*/(uint)inputValue.dwCount;
        uint arrayIndex;
        if (maxIndex > 0)
        {
          for (arrayIndex = 0; arrayIndex < maxIndex; ++arrayIndex)
          {
            returnValue->TableOfFrequencySetting[arrayIndex].dCenterFrequencyInMHz = (double)inputValue.TableOfFrequencySetting[arrayIndex].dCenterFrequencyInMHz;
            returnValue->TableOfFrequencySetting[arrayIndex].dBandwidthInHz = (double)inputValue.TableOfFrequencySetting[arrayIndex].dBandwidthInHz;
            returnValue->TableOfFrequencySetting[arrayIndex].eMinAttenuation = (VelreFen.ViCom.CW.STSMxAttenuation.AttMode.Type)inputValue.TableOfFrequencySetting[arrayIndex].eMinAttenuation;
            returnValue->TableOfFrequencySetting[arrayIndex].dwMeastimeIn_us = (uint)inputValue.TableOfFrequencySetting[arrayIndex].dwMeastimeIn_us;
          }
        }
     }
      return returnValue;
    }

    public VelreFen.ViCom.CW.etMeasType Convert2Cpp(VelreFen.ViCom.Net.CW.etMeasType inputValue)
    {
      return (VelreFen.ViCom.CW.etMeasType)inputValue;
    }

    /// <summary>
    /// Both clean-ups are empty because Convert2Cpp writes these structs in place and allocates no
    /// native memory for them.
    /// </summary>
    unsafe public void CleanUp(VelreFen.ViCom.CW.STriggerSettings* returnValue, STriggerSettings inputValue)
    {
    }

    unsafe public void CleanUp(VelreFen.ViCom.CW.SChannelSettings* returnValue, SChannelSettings inputValue)
    {
    }

    public Technology.Type Convert2M(VelreFen.ViCom.Technology.Type inputValue)
    {
      return (Technology.Type)inputValue;
    }

    /// <summary>
    /// Reads a zero-terminated native string into a new managed string.
    /// </summary>
    unsafe public string Convert2M(sbyte* inputValue)
    {
      return new string(inputValue);
    }

    /// <summary>
    /// Returns null for a null pointer; the PC timestamp and device time are copied before the
    /// power list.
    /// </summary>
    unsafe public SMeasResult Convert2M(VelreFen.ViCom.CW.SMeasResult* inputValue)
    {
      SMeasResult result = null;

      if (inputValue != null)
      {
        result = new SMeasResult();
        result.dwPcTimeStampInMs = (uint)inputValue->dwPcTimeStampInMs;
        result.u64DeviceTimeIn40ns = (ulong)inputValue->u64DeviceTimeIn40ns;
        
        SMeasResult.SPowerResult tempElement;
        result.ListOfPowerResults = new System.Collections.Generic.List<SMeasResult.SPowerResult>();
        VelreFen.ViCom.CW.SMeasResult.SPowerResult* pElement;
        pElement = inputValue->ListOfPowerResults;
        uint i = 0;

        // The walk follows pNext but stops on dwCountOfPowerResults, not on a null link, so the
        // native list must hold at least that many nodes. With a count of 2, the head and its
        // successor are copied, in list order.
        while (i < inputValue->dwCountOfPowerResults)
        {
          tempElement = new SMeasResult.SPowerResult();

          tempElement.wFrequencyIndex = (ushort)pElement->wFrequencyIndex;
          tempElement.u64DeviceTimeIn40ns = (ulong)pElement->u64DeviceTimeIn40ns;
          tempElement.sPowerInDBm100 = (short)pElement->sPowerInDBm100;
          tempElement.eAttMode = (VelreFen.ViCom.Net.STSMxAttenuation.AttMode.Type)pElement->eAttMode;
          tempElement.bAdcOverflow = pElement->bAdcOverflow;
          result.ListOfPowerResults.Add(tempElement);
          pElement = pElement->pNext;
          i++;
        }
      }
      return result;
    }

    /// <summary>
    /// Builds a full managed copy of the native settings and returns null for a null pointer. It
    /// creates fresh nested objects rather than keeping the constructor's defaults.
    /// </summary>
    unsafe public SSettings Convert2M(VelreFen.ViCom.CW.SSettings* inputValue)
    {
      SSettings result = null;

      if (inputValue != null)
      {
        result = new SSettings();
        result.dwReceiverIndex = (uint)inputValue->dwReceiverIndex;
        result.ResultBufferDepth = new SResultBufferDepth();
        result.ResultBufferDepth.dwValue = (uint)inputValue->ResultBufferDepth.dwValue;
        result.eTimeBaseSynchronisationMode = (VelreFen.ViCom.Net.TimeBaseSynchronisationMode.Type)inputValue->eTimeBaseSynchronisationMode;
        result.eMeasType = (VelreFen.ViCom.Net.CW.etMeasType)inputValue->eMeasType;
        result.ChannelSettings = new SChannelSettings();
        result.ChannelSettings.dwCount = (uint)inputValue->ChannelSettings.dwCount;

        // The array is sized to dwCount exactly, so a count of 0 yields an empty array rather than
        // null, and each entry gets its own new SFrequencySetting.
        result.ChannelSettings.TableOfFrequencySetting = new SFrequencySetting[(uint)inputValue->ChannelSettings.dwCount];
        {
          uint maxIndex = /*size*/(uint)inputValue->ChannelSettings.dwCount;
          uint arrayIndex;
          if (maxIndex > 0)
          {
            for (arrayIndex = 0; arrayIndex < maxIndex; ++arrayIndex)
            {
              VelreFen.ViCom.Net.CW.SFrequencySetting temp = new SFrequencySetting();
              result.ChannelSettings.TableOfFrequencySetting[(int)arrayIndex] = temp;
              result.ChannelSettings.TableOfFrequencySetting[(int)arrayIndex].dCenterFrequencyInMHz = (double)inputValue->ChannelSettings.TableOfFrequencySetting[(int)arrayIndex].dCenterFrequencyInMHz;
              result.ChannelSettings.TableOfFrequencySetting[(int)arrayIndex].dBandwidthInHz = (double)inputValue->ChannelSettings.TableOfFrequencySetting[(int)arrayIndex].dBandwidthInHz;
              result.ChannelSettings.TableOfFrequencySetting[(int)arrayIndex].eMinAttenuation = (VelreFen.ViCom.Net.STSMxAttenuation.AttMode.Type)inputValue->ChannelSettings.TableOfFrequencySetting[(int)arrayIndex].eMinAttenuation;
              result.ChannelSettings.TableOfFrequencySetting[(int)arrayIndex].dwMeastimeIn_us = (uint)inputValue->ChannelSettings.TableOfFrequencySetting[(int)arrayIndex].dwMeastimeIn_us;
            }
          }
       }
        result.eAttenuationSwitchMode = (VelreFen.ViCom.Net.CW.etAttenuationSwitchMode)inputValue->eAttenuationSwitchMode;
        result.eDetector = (VelreFen.ViCom.Net.CW.etDetector)inputValue->eDetector;
        result.TriggerSettings = new STriggerSettings();
        result.TriggerSettings.eTriggerMode = (VelreFen.ViCom.Net.CW.STriggerSettings.etTriggerMode)inputValue->TriggerSettings.eTriggerMode;
        result.TriggerSettings.dTriggerFactor = (double)inputValue->TriggerSettings.dTriggerFactor;
      }
      return result;
    }

    private static DataConverterCViComCWInterfaceData s_instance = null;

  }
}
