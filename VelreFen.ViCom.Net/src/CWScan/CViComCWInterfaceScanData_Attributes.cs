using System;

namespace VelreFen.ViCom.Net.CWScan
{
  /// <summary>
  /// This structure is for configuration of the measurement time and detector. The measurement time defines the smallest interval that reduces measurement granularity. Its value is inverse to the measurement bandwidth.
  /// </summary>
  public class SMeasurementTimeDetector
  {
    /// <summary>
    /// The detector decides how the values inside one measurement time interval are combined.
    /// </summary>
    public class Detector
    {
      public enum Type
      {
        /// <summary>
        /// For each defined measurement time the peak value within the interval between the previous and the current measurement time instance is displayed. In case no valid result already exists due to timer granularity the currently measured/calculated value is homogeneously distributed to all enclosed measurement time instances.
        /// </summary>
        PEAK = 0,
        /// <summary>
        /// For each defined measurement time interval the measurement value of the single immediate measurement at the given measurement time instance time is displayed. In case a result exists due to timer granularity the currently measured/calculated value is homogeneously distributed to all enclosed measurement time instances.
        /// </summary>
        RMS = 1,
        /// <summary>
        /// For each defined measurement time the minimum peak value within the interval between the previous and the current measurement time instance is displayed. In case a result exists due to timer granularity the currently measured/calculated value is homogeneously distributed to all enclosed measurement time instances.
        /// </summary>
        MINPEAK = 2,
        /// <summary>
        /// For each defined measurement time the peak value within the interval between the previous and the current measurement time instance is averaged. In case a result exists due to timer granularity the currently measured/calculated value is homogeneously distributed to all enclosed measurement time instances.
        /// </summary>
        AVG = 3,
      }
    }

    /// <summary>
    /// The allowed range for measurement time is [1ns, 4s]
    /// </summary>
    public UInt32 dwMeasTimeInNs;

    public Detector.Type eDetector;

    /// <summary>
    /// Defaults to a measurement time of 1 ns, the smallest allowed value, with the RMS detector.
    /// </summary>
    public SMeasurementTimeDetector()
    {
      dwMeasTimeInNs = 1;
      eDetector = Detector.Type.RMS;
    }
  }


  /// <summary>
  /// This structure contains information about attenuation, which is the reference power value for the following receiver stages.
  /// </summary>
  public class SAttenuation
  {
    public class Attenuation
    {
      public enum Type
      {
        /// <summary>
        /// high signal overload protection
        /// </summary>
        SMALL = 0,
        /// <summary>
        /// medium signal overload protection
        /// </summary>
        MEDIUM = 1,
        /// <summary>
        /// not recommended due to signal distortion
        /// </summary>
        HIGH = 2
      }
    }

    /// <summary>
    /// If the value is true, automatic attenuation setting is enabled (default)
    /// </summary>
    public bool bAutoAttenuation;

    /// <summary>
    /// Sets the signal attenuation for safety against signal overload. If bAutoAttenuation is set to true, SMALL, MEDIUM or HIGH have no meaning and are ignored
    /// </summary>
    public Attenuation.Type eAttenuation;

    /// <summary>
    /// Automatic attenuation is enabled by default, so the MEDIUM setting is ignored until it is
    /// turned off.
    /// </summary>
    public SAttenuation()
    {
      bAutoAttenuation = true;
      eAttenuation = SAttenuation.Attenuation.Type.MEDIUM;
    }
  }

  /// <summary>
  /// The filters share one transfer function buffer. Each filter uses dwCountOfSteps values
  /// starting at dwStartIndex, so dwStartIndex plus dwCountOfSteps must not exceed
  /// dwCountOfBufferElements.
  /// </summary>
  public class SChannelFilter
  {
    /// <summary>
    /// This structure is for filter configuration. Two or more different filters with different characteristics are configurable. It's possible to set a transfer function for a separate filter.
    /// </summary>
    public class SFilter
    {
      /// <summary>
      /// The minimum spacing between points on the frequency axis, that lets the measurement device obey given frequency steps. For measurement devices that support channel filters the measurement frequency and the measurement bandwidth must obey a grid which is defined by multiples of the frequency channel spacing. Values wich do not satisfy this equation are rounded to the next admissible vaules.
      /// </summary>
      public UInt32 dwFrequencySpacingInHz;

      /// <summary>
      /// The number of quantized points of a filter's characteristic.
      /// </summary>
      public UInt32 dwCountOfSteps;

      /// <summary>
      /// The start index of the filter in SSettings_ChannelFilter::pfTransferFunctionBuffer.
      /// </summary>
      public UInt32 dwStartIndex;

      public SFilter()
      {
        dwFrequencySpacingInHz = 0;
        dwCountOfSteps = 0;
        dwStartIndex = 0;
      }
    }

    /// <summary>
    /// The number of filters. Must match the countOfFilters from the filter config XML file.
    /// </summary>
    public UInt32 dwCountOfFilters;

    // Due to unsafe code we cannot do the array assignment directly within the class
    /// <summary>
    /// An array of individual filters.
    /// </summary>
    public SFilter[] pFilters;

    /// <summary>
    /// The maximum number of buffer elements.
    /// </summary>
    public UInt32 dwCountOfBufferElements;

    /// <summary>
    /// An array of floats that hold transfer functions of the supported filters as determined by SChannelFilter_SFilter::startIndex. Value table constains power transfer function in linear scale. All values must be positive, and the values must obey the normalization equation max_per_filter(pfTransferFunctionBuffer) = 1.
    /// </summary>
    public float[] pfTransferFunctionBuffer;

    /// <summary>
    /// Both arrays start as null and the counts as zero, which describes a configuration without
    /// custom filters.
    /// </summary>
    public SChannelFilter()
    {
      dwCountOfFilters = 0;
      pFilters = null;
      dwCountOfBufferElements = 0;
      pfTransferFunctionBuffer = null;
    }
  }


  /// <summary>
  /// If "Custom Frequency Filtering" is in use, the frequency spacing of the frequency settings must be a multiple of the filter's frequency grid spacing.
  /// If "Custom Frequency Filtering" is not in use, the frequency spacing of two frequency channels must be higher than 200 kHz and a multiple of 100 kHz. 
  /// If "Custom Frequency Filtering" is not in use, the bandwidth of the frequency settings must be a multiple of 100 kHz. Center frequency of a channel must be at least
  /// (dBandwidthInHz/2 + 200kHz) away from the nearest frequency channel border that enforces least up or down shifting. Referring to mobile multimode test equipment (MSR3),
  /// certain frequency ranges will not be possible for certain receivers that have restrictions on bandwidth/frequency (e.g. set "HSR-Gate-2 [2.4-3.0]" can not get a bandwidth higher than 15 MHz 
  /// between 2.45 and 3.0 GHz). Taking into account the above requirements each frequency setting is efficiently aligned to the grid defined above if the RF Explorer device.
  /// </summary>
  public class SFrequencySetting
  {
    /// <summary>
    /// The center frequency measurement in Hz.
    /// </summary>
    public double dCenterFrequencyInHz;
    /// <summary>
    /// The measurement bandwidth in Hz.
    /// </summary>
    public UInt32 dwBandwidthInHz;
    /// <summary>
    /// The channel filter to choose for this channel.
    /// </summary>
    public UInt32 dwChannelFilterIndex;

    /// <summary>
    /// The bandwidth and filter index start as SDefs.INVALID_DWORD_VALUE, so a setting that is
    /// never filled in can be told apart from a real value.
    /// </summary>
    public SFrequencySetting()
    {
      dCenterFrequencyInHz = 0;
      dwBandwidthInHz = SDefs.INVALID_DWORD_VALUE;
      dwChannelFilterIndex = SDefs.INVALID_DWORD_VALUE;
    }
  }


  public class SChannelSettings
  {
    /// <summary>
    /// Contains information about whether HF1 or HF2 or the internal trigger is used in the measurement. VIC-CMD: DATA
    /// </summary>
    public UInt32 dwFrontEndSelectionMask;
    /// <summary>
    /// Contains information about attenuation which is the reference power value for all other receiver stages.
    /// </summary>
    public SAttenuation sAttenuation;
    /// <summary>
    /// The number of measurements per 1000 sec. Defines the time between two successive measurements.
    /// </summary>
    public UInt32 dwMeasRatePer1000Sec;
    /// <summary>
    /// This struct is for configuration of the measurement time and detector. The measurement time defines the smallest interval that reduces measurement granularity. The value is inverse to the measurement bandwidth.
    /// </summary>
    public SMeasurementTimeDetector sMeasurementTimeDetector;
    /// <summary>
    /// This struct is for filter configuration.
    /// </summary>
    public SChannelFilter sChannelFilter;
    /// <summary>
    /// Number of measurement intervals (number of elements of the table of frequency settings).
    /// </summary>
    public UInt32 dwCount;

    // Due to unsafe code we cannot do the array assignment directly within the class
    /// <summary>
    /// An array of frequency settings. Only the first dwCount elements will actually be used.
    /// </summary>
    public SFrequencySetting[] pTableOfFrequencySetting;

    /// <summary>
    /// The default mask is 0x00000001 and the default rate is 1000 per 1000 s, which is one
    /// measurement per second. The table starts as null with a count of zero.
    /// </summary>
    public SChannelSettings()
    {
      sAttenuation = new SAttenuation();
      sMeasurementTimeDetector = new SMeasurementTimeDetector();
      sChannelFilter = new SChannelFilter();
      dwFrontEndSelectionMask = 0x00000001;
      dwMeasRatePer1000Sec = 1000;
      dwCount = 0;
      pTableOfFrequencySetting = null;
    }
  }

  public class SSettings
  {
    /// <summary>
    /// The index of the active virtual receiver configured in RF Explorer.
    /// </summary>
    public UInt32 dwReceiverIndex;

    /// <summary>
    /// An object containing the settings specifying how many scan results may be buffered at the client.
    /// </summary>
    public SResultBufferDepth ResultBufferDepth;

    /// <summary>
    /// An object containing all frequency dependent settings.
    /// </summary>
    public SChannelSettings ChannelSettings;

    /// <summary>
    /// The nested settings are created up front, so callers can set their fields directly.
    /// </summary>
    public SSettings()
    {
      ResultBufferDepth = new SResultBufferDepth();
      ChannelSettings = new SChannelSettings();
    }
  }
}
