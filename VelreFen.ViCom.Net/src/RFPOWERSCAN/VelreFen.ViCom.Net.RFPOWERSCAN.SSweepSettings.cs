/*
 * Sweep settings for the RF power scan: a front-end mask, start and stop frequencies, a raw-data
 * flag and one object each for spectrum, measurement time, detectors, channel filter and marker.
 * The constructor creates every nested object, so none starts null; the mask starts at 1.
 */
using System;

namespace VelreFen.ViCom.Net.RFPOWERSCAN
{
  public class SSweepSettings
  {
    public UInt32 dwFrontEndSelectionMask;

    public double dStartFrequencyInHz;

    public double dStopFrequencyInHz;

    public byte bRequestRawData;

    public SSpectrumSettings sSpectrumSettings;

    public SMeasurementTime sMeasurementTime;

    public SFrequencyDetector sFrequencyDetector;

    public STimeDetector sTimeDetector;

    public SChannelFilterSequence sChannelFilterSequence;

    public SMarker sMarker;

    public SSweepSettings()
    {
      sSpectrumSettings = new SSpectrumSettings();
      sMeasurementTime = new SMeasurementTime();
      sFrequencyDetector = new SFrequencyDetector();
      sTimeDetector = new STimeDetector();
      sChannelFilterSequence = new SChannelFilterSequence();
      sMarker = new SMarker();
      dwFrontEndSelectionMask = 1;
      dStartFrequencyInHz = 0;
      dStopFrequencyInHz = 0;
      bRequestRawData = 0;
    }
  }
}
