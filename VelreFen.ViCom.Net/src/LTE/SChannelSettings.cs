namespace VelreFen.ViCom.Net.LTE
{
	using System;

	/// <summary>
	/// Specifies the settings for the channels.
	/// </summary>
    public class SChannelSettings
    {
		/// <summary>
		/// The structure summarizes all selectable values to simulate the channel, 
		/// describes the assumed propagation conditions of the ViCom measurements and 
		/// compensates any impact to the simulated scenario.
		/// </summary>
		public class SRsCinrChannelModel
		{
			/// <summary>
			/// Delay spread for OUTDOOR, in nanoseconds (ns).;<br />
			/// This value is used for unicast RS-RSCINR measurements in urban environments.
			/// </summary>
			public static readonly uint dwOutdoorDelaySpreadInNs		= 3000;

			/// <summary>
			/// Delay spread for INDOOR, in nanoseconds (ns).;<br />
			/// This value is used for unicast RS-RSCINR measurements in indoor locations.
			/// </summary>
			public static readonly uint dwIndoorDelaySpreadInNs			= 500;		

			/// <summary>
			/// Minimal Manual Delay Spread in nanoseconds (ns).
			/// </summary>
			public static readonly uint dwMinDelaySpreadInNs			= 500;		
			/// <summary>
			/// Maximal Manual Delay Spread in nanoseconds (ns).
			/// </summary>
			public static readonly uint dwMaxDelaySpreadInNs			= 16000;	

			/// <summary>
			/// Maximal speed for OUTDOOR in kilometers per hour (km/h).<br />
			/// This value is used for unicast RS-RSCINR measurements in urban environment.
			/// </summary>
			public static readonly uint dwOutdoorMaxSpeedInKmh			= 100;

			/// <summary>
			/// Maximal speed for INDOOR in kilometers per hour (km/h).
			/// </summary>
			public static readonly uint dwIndoorMaxSpeedInKmh			= 5;		

			/// <summary>
			/// Minimal Manual maximal speed in kilometers per hour (km/h).
			/// </summary>
			public static readonly uint dwMinSpeedInKmh					= 5;		
			/// <summary>
			/// Maximal Manual maximal speed in kilometers per hour (km/h).
			/// </summary>
			public static readonly uint dwMaxSpeedInKmh					= 250;		

			/// <summary>
			/// dwMinDelaySpreadInNs..dwMaxDelaySpreadInNs and dwMinSpeedInKmh..dwMaxSpeedInKmh give
			/// the manual limits, 500-16000 ns and 5-250 km/h.
			/// </summary>
			public uint dwDelaySpreadInNs;			//1000-16000, step 500
			public uint dwSpeedInKmPerHour;			//1000-250k/h, step 1  indoor 1-30 km/h; outdoor 1-360 km/h; HST 1-500km/h

			/// <summary>
			/// Define rs-cinr channel model.
			/// </summary>
			public SRsCinrChannelModel()
			{
				// The default is the outdoor profile: 3000 ns delay spread and 100 km/h.
				dwDelaySpreadInNs = dwOutdoorDelaySpreadInNs;
				dwSpeedInKmPerHour = dwOutdoorMaxSpeedInKmh;
			}
		}

		/// <summary>
		/// The structure summarizes all selectable values 
		/// to simulate the MBMS channel, 
		/// describes the assumed propagation conditions of the ViCom measurements and 
		/// compensates any impact to the simulated scenario.
		/// </summary>
		public class SMbmsRsCinrChannelModel
		{
			/// <summary>
			/// Delay of 5 kilometers (km) distance.<br />
			/// This value is used for MBSFN (Multimedia Broadcast over Single Frequency Network) power.
			/// </summary>
			public static readonly uint dwDefaultDelaySpreadInNs	= 16667;
			
			/// <summary>
			/// Minimal Delay Spread in nanoseconds (ns) for MBSFN.
			/// </summary>
			public static readonly uint dwMinDelaySpreadInNs			= 16000;		
			
			/// <summary>
			/// Maximal Delay Spread in nanoseconds (ns).
			/// </summary>
			public static readonly uint dwMaxDelaySpreadInNs			= 17000;	
			
			/// <summary>
			/// Maximal speed for OUTDOOR in kilometers per hour (km/h).
			/// </summary>
			public static readonly uint dwOutdoorMaxSpeedInKmh			= 100;
			
			/// <summary>
			/// Maximal speed for INDOOR in kilometers per hour (km/h).
			/// </summary>
			public static readonly uint dwIndoorMaxSpeedInKmh			= 5;		
			
			/// <summary>
			/// Minimal maximal speed in kilometers per hour (km/h).
			/// </summary>
			public static readonly uint dwMinSpeedInKmh					= 5;		
			
			/// <summary>
			/// Maximal maximal speed in kilometers per hour (km/h).
			/// </summary>
			public static readonly uint dwMaxSpeedInKmh					= 250;

			/// <summary>
			/// MBSFN limits are 16000 to 17000 ns. The default 16667 ns is the propagation delay of
			/// about 5 km, since 5 km / 3e8 m/s ≈ 16.67 µs.
			/// </summary>
			public uint dwDelaySpreadInNs;			//1000-16000, step 500
			public uint dwSpeedInKmPerHour;			//1000-250k/h, step 1  indoor 1-30 km/h; outdoor 1-360 km/h; HST 1-500km/h

			/// <summary>
			/// Define MBMS rs-cinr channel model.
			/// </summary>
			public SMbmsRsCinrChannelModel()
			{
				dwDelaySpreadInNs	= dwDefaultDelaySpreadInNs;
				dwSpeedInKmPerHour	= dwOutdoorMaxSpeedInKmh;
			}
		}

        public SRsCinrChannelModel RsCinrChannelModel;
		public SMbmsRsCinrChannelModel MbmsRsCinrChannelModel;
		public uint dwToaAvgWindowLengthMs;											//window length in milliseconds of the average for TOA and TOA STD measurements, Range=64-4096
		/// <summary>
		/// In percent, from 0 to 100.
		/// </summary>
		public byte bTddInterferenceKpiThresholdInPct;								//100%; RSRP / (RSRP of interfering cell + noise floor), range 0-100%
		/// <summary>
		/// Must equal the number of entries in pTableOfFrequencySetting. The default is 0 with a
		/// null table, meaning no frequencies.
		/// </summary>
		public uint dwCount;
        public SFrequencySetting[]	pTableOfFrequencySetting;//	Array of measurement frequencies..
		/// <summary>
		/// Range 0.0 to 100.0 ppm in steps of 0.1.
		/// </summary>
		public float fDriftWarningThresholdInPpm;									//VI-5509: range 0.0 to 100.0; step 0.1 
		public bool bDriftScanning;													//VI-5509: default false
		
		/// <summary>
		/// Define channel settings.
		/// </summary>
		public SChannelSettings()
		{
			RsCinrChannelModel = new SRsCinrChannelModel();
			MbmsRsCinrChannelModel = new SMbmsRsCinrChannelModel();
			dwCount = 0;
			pTableOfFrequencySetting = null;
			// Zero defaults for the TOA window, the KPI threshold and the drift threshold lie
			// outside or at the edge of their ranges; the TOA window range is 64 to 4096 ms.
			dwToaAvgWindowLengthMs = 0;
			bTddInterferenceKpiThresholdInPct = 0;
			fDriftWarningThresholdInPpm = 0.0f;
			bDriftScanning = false;
		}
	}
}
