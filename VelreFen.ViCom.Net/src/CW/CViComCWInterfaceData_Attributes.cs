using System;

namespace VelreFen.ViCom.Net.CW
{
  /// <summary>
  /// Fequency dependent settings
  /// </summary>
  public class SFrequencySetting
  {
    /// <summary>
    /// The minimum frequency in MHz for use with mobile phone test mode (ectm) devices (MSR3). The device only supplies measurement results for settings within the range minMhz/maxMhz.\n
    /// </summary>
    static public readonly UInt32 dwMinFreqInMHz = 80;
    /// <summary>
    /// The maximum frequency in MHz for use with mobile phone test mode (sectm) devices (MSR3). The device only supplies measurement results for settings within the range minMhz/maxMhz.\n
    /// </summary>
    static public readonly UInt32 dwMaxFreqInMHz = 3000;
    /// <summary>
    /// The maximum frequency in MHz for use with the TSML in CW mode. The device only supplies measurement results for settings within the range minMhz/maxMhz.\n
    /// </summary>
    static public readonly UInt32 dwMaxFreqInMHz_TSML_CW = 6000;
    /// <summary>
    /// The minimum channel bandwidth valid for the desired front end configuration, i.e. in a configuration where all channels share the same bandwidth.\n
    /// </summary>
    static public readonly UInt32 dwMinBwInHz_SingleChannel = 200000;
    /// <summary>
    /// The minimum channel bandwidth valid for the desired front end configuration, i.e. in a configuration where different channels have different bandwidths.\n
    /// </summary>
    static public readonly UInt32 dwMinBwInHz_MultiChannel = 12500;
    /// <summary>
    /// The maximum channel bandwidth valid for the desired front configuration.\n
    /// </summary>
    static public readonly UInt32 dwMaxBwInHz = 4000000;
    /// <summary>
    /// The minimum measurement time for individual frequency settings.\n
    /// </summary>
    static public readonly UInt32 dwMinMeastimeIn_us = 100;
    /// <summary>
    /// The maximum measurement time for individual frequency settings.\n
    /// </summary>
    static public readonly UInt32 dwMaxMeastimeIn_us = 1000000;


    /// <summary>
    /// Center frequency in MHz
    /// </summary>
    public double dCenterFrequencyInMHz;

    /// <summary>
    /// Bandwidth in Hz
    /// </summary>
    public double dBandwidthInHz;

    /// <summary>
    /// The minimum attenuation setting (SMALL, MEDIUM, HIGH) for this frequency setting. If the front end auto attenuation mode is set to STSMxAttenuation.AttMode.AUTO, the device will try to find an acceptable attenuation starting from that one (of course, it will never switch to a lower setting than the one specified here). This can be used to make certain that a minimum attenuation is always used for a certain frequency setting if high signals can be expected for that setting.
    /// </summary>
    public STSMxAttenuation.AttMode.Type eMinAttenuation;

    /// <summary>
    /// The measurement time for this frequency setting in microseconds.
    /// </summary>
    public uint dwMeastimeIn_us;

    /// <summary>
    /// Fields keep their default values. Validating them against the static ranges is left to the
    /// caller.
    /// </summary>
    public SFrequencySetting()
    {
    }
  }


  /// <summary>
  /// This structure holds the channel settings for the active receiver
  /// </summary>
  public class SChannelSettings
  {
    /// <summary>
    /// The minimum number of channels that can be configured.
    /// </summary>
    static public readonly uint dwMinCount = 1;

    /// <summary>
    /// The maximum number of frequency settings possible in the scan list / measurement mode SINGLE_CHANNEL / measurement mode TRIGGER_EXT.
    /// </summary>
    static public readonly uint dwMaxCount_SingleChannel = 128;

    /// <summary>
    /// The maximum number of frequency settings possible in the scan list / measurement mode MULTI_CHANNEL.
    /// </summary>
    static public readonly uint dwMaxCount_MultiChannel = 512;

    /// <summary>
    /// The maximum conceivable number of frequency settings.
    /// </summary>
    static public readonly uint dwMaxCount = 512;

    /// <summary>
    /// The number of valid elements in (this is the number of defined frequency settings).
    /// </summary>
    public uint dwCount;

    // Due to unsafe code we cannot do the array assignment directly within the class
    /// <summary>
    /// An array containing the individual frequency settings.
    /// </summary>
    public SFrequencySetting[/* 512 */] TableOfFrequencySetting;

    /// <summary>
    /// The table starts as null. It must be created with at least dwCount entries before
    /// conversion.
    /// </summary>
    public SChannelSettings()
    {
    }
  }

  public class STriggerSettings
  {
    /// <summary>
    /// Available measurement modes
    /// </summary>
    public enum etTriggerMode
    {
      /// <summary>
      /// The scan list is measured in a continuous loop.
      /// </summary>
      TM_FREE_RUN = 0,
      /// <summary>
      /// Triggered after detecting an external TTL trigger signal connected to the AUXIO input
      /// </summary>
      TM_EXTERNAL = 1
    }

    /// <summary>
    /// The trigger mode
    /// </summary>
    public etTriggerMode eTriggerMode;
    /// <summary>
    /// A multiplyer for the trigger threshold.
    /// </summary>
    public double dTriggerFactor;

    public STriggerSettings()
    {
    }
  }


  /// <summary>
  /// This structure holds the settings for the active receiver.
  /// </summary>
  public class SSettings
  {
    /// <summary>
    /// The index of the active virtual receiver configured in RF Explorer.
    /// </summary>
    public uint dwReceiverIndex;
    /// <summary>
    /// An object containing the settings specifying how many scan results may be buffered at the client.
    /// </summary>
    public SResultBufferDepth ResultBufferDepth;
    /// <summary>
    /// A enumeration specifying how the time base synchronization in the active virtual receiver ist done.
    /// </summary>
    public TimeBaseSynchronisationMode.Type eTimeBaseSynchronisationMode;
    /// <summary>
    /// This value selects the measurement type that should be used.
    /// </summary>
    public etMeasType eMeasType;

    /// <summary>
    /// An object containing all frequency dependent settings.
    /// </summary>
    public SChannelSettings ChannelSettings;

    /// <summary>
    /// This value selects the way how attenauation switching on the RF front end is done in case of overload.
    /// </summary>
    public etAttenuationSwitchMode eAttenuationSwitchMode;

    /// <summary>
    /// This value selects the detecor that should be used.
    /// </summary>
    public etDetector eDetector;

    /// <summary>
    /// An object containing all settings to trigger scan results
    /// </summary>
    public STriggerSettings TriggerSettings;

		/// <summary>
		/// The nested objects are created here so the converters can write their fields without
		/// null checks.
		/// </summary>
		public SSettings()
		{
			ResultBufferDepth = new SResultBufferDepth();
			ChannelSettings = new SChannelSettings();
			TriggerSettings = new STriggerSettings();
		}
		
  }
}
