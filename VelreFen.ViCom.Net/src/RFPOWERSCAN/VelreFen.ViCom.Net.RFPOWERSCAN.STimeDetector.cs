/*
 * Time detector settings: a detector type, an interval type and a time parameter in milliseconds,
 * which start as RMS, time range and 1000 ms.
 */
using System;

namespace VelreFen.ViCom.Net.RFPOWERSCAN
{
  public class STimeDetector
  {
    public class TimeDetectorType
    {
      public enum Type : int
      {
        RFPOWERSCAN_TIMEDET_TYPE_PEAK = 0,
        RFPOWERSCAN_TIMEDET_TYPE_RMS = 1,
        RFPOWERSCAN_TIMEDET_TYPE_AUTOPEAK = 2,
        RFPOWERSCAN_TIMEDET_TYPE_MINPEAK = 3,
        /// <summary>
        /// Numbered 5, not 4; no member has the value 4, so casting 4 to this enum gives an unnamed
        /// value.
        /// </summary>
        RFPOWERSCAN_TIMEDET_TYPE_ALL = 5
      }
    }

    public class TimeDetectorIntervalType
    {
      public enum Type : int
      {
        RFPOWERSCAN_TIMEDET_INTERVAL_MINTIME = 0,
        RFPOWERSCAN_TIMEDET_INTERVAL_TIMERANGE = 1
      }
    }

    public TimeDetectorType.Type eDetectorType;

    public TimeDetectorIntervalType.Type eDetectorIntervalType;

    public UInt32 dwTimeParameterInMs;

    public STimeDetector()
    {
      eDetectorType = TimeDetectorType.Type.RFPOWERSCAN_TIMEDET_TYPE_RMS;
      eDetectorIntervalType = TimeDetectorIntervalType.Type.RFPOWERSCAN_TIMEDET_INTERVAL_TIMERANGE;
      dwTimeParameterInMs = 1000;
    }
  }
}
