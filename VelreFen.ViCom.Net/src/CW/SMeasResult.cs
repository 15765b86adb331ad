using System;
using System.Collections.Generic;
using System.Text;

namespace VelreFen.ViCom.Net.CW
{
  /// <summary>
  /// One continuous-wave scan result. Device time is counted in 40 ns ticks, so 25,000,000 ticks
  /// equal 1 second.
  /// </summary>
  public class SMeasResult
  {
    /// <summary>
    /// Frequency depending results for a single time stamp (exactly one element for each configured frequency setting).
    /// </summary>
    public class SPowerResult
    {
      /// <summary>
      /// The index of the frequency setting this power value was measured at. This is the index of the frequency setting at the time the client issued the corresponding scan request.
      /// </summary>
      public ushort wFrequencyIndex;
      /// <summary>
      /// The device time this result was measured at. This is the same for all results referring to one scan.
      /// </summary>
      public ulong u64DeviceTimeIn40ns;
      /// <summary>
      /// The measured power relative to 1mW in units of 0.01dBm.
      /// </summary>
      public short sPowerInDBm100;
      /// <summary>
      /// The RF attenuation which was used for this measurement.
      /// </summary>
      public STSMxAttenuation.AttMode.Type eAttMode;
      /// <summary>
      /// This value is set to true in case an attenuation setting could not be found to avoid overload of the A/D converter. As a result, the measured value is corrupted by intermodulation effects.
      /// </summary>
      public bool bAdcOverflow;

      public override String ToString()
      {
        StringBuilder result = new StringBuilder();
        result.Append("\r\n");
        result.Append("wFrequencyIndex: " + wFrequencyIndex);
        result.Append("\r\n");
        result.Append("u64DeviceTimeIn40ns: " + u64DeviceTimeIn40ns);
        result.Append("\r\n");
        result.Append("sPowerInDBm100: " + sPowerInDBm100);
        result.Append("\r\n");
        result.Append("eAttMode: " + eAttMode.ToString());
        result.Append("\r\n");
        result.Append("bAdcOverflow: " + bAdcOverflow);
        return result.ToString();
      }
    }

    /// <summary>
    /// The number of milliseconds (PC time) elapsed since the time source (e.g. high performance timer) was initialized.
    /// </summary>
    public uint dwPcTimeStampInMs;
    /// <summary>
    /// The absolute device time at which the scan results were taken. Device time is defined as the number of 40ns clocks elapsed since the devices time counter was set to zero. For RF Explorer devices, this is usually the same as the time when the master device was powered on. Device time may be used to determine when a scan was made relative to a known event (for example a phone's timing clock offset in equipment timing accuracy test and transmitter timing accuracy test.)
    /// </summary>
    public ulong u64DeviceTimeIn40ns;

    /// <summary>
    /// Frequency depending results for a single time stamp (exactly one element for each configured frequency setting).
    /// </summary>
    public List<SPowerResult> ListOfPowerResults;

    /// <summary>
    /// The list starts empty rather than null. ToString still checks for null because the field is
    /// public and can be reassigned.
    /// </summary>
    public SMeasResult()
    {
      ListOfPowerResults = new List<SPowerResult>();
    }

    public override String ToString()
    {
      StringBuilder result = new StringBuilder();
      result.Append("\r\n");
      result.Append("dwPcTimeStampInMs: " + dwPcTimeStampInMs);
      result.Append("\r\n");
      result.Append("u64DeviceTimeIn40ns: " + u64DeviceTimeIn40ns);

      {
        List<VelreFen.ViCom.Net.CW.SMeasResult.SPowerResult> list = ListOfPowerResults;

        if (list != null)
        {
          int i = 0;
          // The loop counts over the field itself rather than the local variable, which gives the
          // same list object here.
          while (i < ListOfPowerResults.Count)
          {
            result.Append("\r\n");

            result.Append("ListOfPowerResults[" + i + "]->wFrequencyIndex: " + ListOfPowerResults[i].wFrequencyIndex);
            result.Append("\r\n");
            result.Append("ListOfPowerResults[" + i + "]->u64DeviceTimeIn40ns: " + ListOfPowerResults[i].u64DeviceTimeIn40ns);
            result.Append("\r\n");
            result.Append("ListOfPowerResults[" + i + "]->sPowerInDBm100: " + ListOfPowerResults[i].sPowerInDBm100);
            result.Append("\r\n");
            result.Append("ListOfPowerResults[" + i + "]->eAttMode: " + ((VelreFen.ViCom.Net.STSMxAttenuation.AttMode.Type)ListOfPowerResults[i].eAttMode).ToString());
            result.Append("\r\n");
            result.Append("ListOfPowerResults[" + i + "]->bAdcOverflow: " + ListOfPowerResults[i].bAdcOverflow);
            i++;
          }
        }
      }
      return result.ToString();
    }
  }
}
