/*
 * Frequency detector settings for the RF power scan: a line count that starts at 1024 and a
 * detector type (peak, RMS or auto-peak) that starts as RMS.
 */
using System;

namespace VelreFen.ViCom.Net.RFPOWERSCAN
{
  public class SFrequencyDetector
  {
    public class FrequencyDetectorType
    {
      public enum Type : int
      {
        RFPOWERSCAN_FREQDET_TYPE_PEAK = 0,
        RFPOWERSCAN_FREQDET_TYPE_RMS = 1,
        RFPOWERSCAN_FREQDET_TYPE_AUTOPEAK = 2
      }
    }

    public UInt32 dwCountOfLines;

    public FrequencyDetectorType.Type eDetectorType;

    public SFrequencyDetector()
    {
      dwCountOfLines = 1024;
      eDetectorType = FrequencyDetectorType.Type.RFPOWERSCAN_FREQDET_TYPE_RMS;
    }
  }
}
