/*
 * Measurement time settings: a duration in nanoseconds that starts at 1 and a detector type
 * (max-peak, RMS or min-peak) that starts as RMS.
 */
using System;

namespace VelreFen.ViCom.Net.RFPOWERSCAN
{
  public class SMeasurementTime
  {
    public class DetectorType
    {
      public enum Type : int
      {
        RFPOWERSCAN_DETECTOR_TYPE_MAXPEAK = 0,
        RFPOWERSCAN_DETECTOR_TYPE_RMS = 1,
        RFPOWERSCAN_DETECTOR_TYPE_MINPEAK = 2
      }
    }

    public UInt32 dwMeasTimeInNs;

    public DetectorType.Type eDetectorType;

    public SMeasurementTime()
    {
      dwMeasTimeInNs = 1;
      eDetectorType = DetectorType.Type.RFPOWERSCAN_DETECTOR_TYPE_RMS;
    }
  }
}
