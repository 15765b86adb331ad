/*
 * Spectrum settings for the RF power scan: window type, FFT size and bandwidth mode enums, plus
 * rate, bandwidth, threshold, preamplifier and attenuation fields, all given defaults by the
 * constructor.
 */
using System;

namespace VelreFen.ViCom.Net.RFPOWERSCAN
{
  public class SSpectrumSettings
  {
    public class WindowType
    {
      public enum Type : int
      {
        RFPOWERSCAN_WINDOWTYPE_RECT = 0,
        RFPOWERSCAN_WINDOWTYPE_HANNING = 1,
        RFPOWERSCAN_WINDOWTYPE_HAMMING = 2,
        RFPOWERSCAN_WINDOWTYPE_BLACKMAN = 3,
        RFPOWERSCAN_WINDOWTYPE_FLATTOP = 4
      }
    }

    public class FFTSize
    {
      public enum Type : int
      {
        /// <summary>
        /// Each member's value equals its size, so casting to int gives the point count;
        /// RFPOWERSCAN_FFTSIZE_1024, the default, yields 1024.
        /// </summary>
        RFPOWERSCAN_FFTSIZE_16 = 16,
        RFPOWERSCAN_FFTSIZE_32 = 32,
        RFPOWERSCAN_FFTSIZE_64 = 64,
        RFPOWERSCAN_FFTSIZE_128 = 128,
        RFPOWERSCAN_FFTSIZE_256 = 256,
        RFPOWERSCAN_FFTSIZE_512 = 512,
        RFPOWERSCAN_FFTSIZE_1024 = 1024,
        RFPOWERSCAN_FFTSIZE_2048 = 2048,
        RFPOWERSCAN_FFTSIZE_4096 = 4096,
        RFPOWERSCAN_FFTSIZE_8192 = 8192
      }
    }

    public class Bandwidth
    {
      public enum Type : int
      {
        MANUAL = 0,
        AUTO = 1,
        CLEAR_SPECTRUM = 2
      }
    }

    /// <summary>
    /// Both rates are in hertz and start at 1, that is, once per second.
    /// </summary>
    public float fMaxReportingRateInHz;

    public float fMaxDeviceMeasRateInHz;

    public WindowType.Type eWindowType;

    public FFTSize.Type eFFTSize;

    public Bandwidth.Type eBandwidthType;

    public UInt32 dwBandwidthInHz;

    public byte bLevelThreshold;

    public float fThresholdInDbm;

    public byte bPreamplifier;

    public byte bAutoAttenuation;

    public byte bAttenuationInDb;

    public SSpectrumSettings()
    {
      fMaxReportingRateInHz = 1;
      fMaxDeviceMeasRateInHz = 1;
      eWindowType = WindowType.Type.RFPOWERSCAN_WINDOWTYPE_FLATTOP;
      eFFTSize = FFTSize.Type.RFPOWERSCAN_FFTSIZE_1024;
      eBandwidthType = Bandwidth.Type.AUTO;
      // 20000000 Hz is 20 MHz; eBandwidthType starts as AUTO.
      dwBandwidthInHz = 20000000;
      bLevelThreshold = 1;
      fThresholdInDbm = -150;
      bPreamplifier = 1;
      bAutoAttenuation = 1;
      bAttenuationInDb = 0;
    }
  }
}
