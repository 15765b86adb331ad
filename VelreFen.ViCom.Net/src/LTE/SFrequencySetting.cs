namespace VelreFen.ViCom.Net.LTE
{
	using System;

	/// <summary>
	/// This structure summarizes all supported types of measurements. 
	/// </summary>
    public class SFrequencySetting
    {
		/// <summary>
		/// This structure summarizes all modes of bandwidth control. 
		/// </summary>
		public class BandwidthCtrlMode
		{
			/// <summary>
			/// Summarizes supported modes of bandwidth control.
			/// </summary>
			public enum Type
			{
				/// <summary>
				/// the bandwidth is known from a past measurements
				/// </summary>
				BW_KNOWN,					
				
				/// <summary>
				/// Automatically configure the receiver bandwidth according to the channel bandwidth reported in the MIB
				/// once in the beginning of the measurement campaign.<br />
				/// This is not supported if the received signal has aperiodic DMTC. 
				/// No measurements can be done until the bandwidth is determined. 
				/// Therefore no measurement data arrive on the PC until 
				/// the first MIB message is successfully decoded
				/// (this can take up to 40.1 ms (400 ms after the unlock) for FDD and 40.1-80 ms for TDD).
				/// </summary>
				BW_FROM_MIB_ONCE,			 //automatically configure the receiver bandwidth once in the beginning of the measurement campaign
											 //according to the channel bandwidth reported in MIB 
				
				/// <summary>
				/// Automatically configure the receiver bandwidth according to the 
				/// channel bandwidth reported in the MIB before each cell measurement cycle. 
				/// No measurements can be done until the bandwidth is determined. 
				/// Therefore no measurement data arrive on the PC until the first MIB message is successfully decoded 
				/// (this can take up to 40.1 ms (400 ms after the unlock) for FDD and 40.1-80 ms for TDD).
				/// </summary>
				BW_FROM_MIB_ONCE_EACH_CELL	 //automatically configure the receiver bandwidth according to the 
											 //channel bandwidth reported in MIB before each cell measurement cycle.
			}

		}
		
		/// <summary>
		/// Specifies the ratio synchronization signal to primary synchronization signal modes.
		/// </summary>
		public class SSyncToPSyncRatioType
		{
  			/// <summary>
			/// Summarizes the SSyncToPSyncRatioType modes.
			/// </summary>
			public enum Type
			{
				/// <summary>
				/// Use multiple SSyncToPSyncRatios.
				/// </summary>
				RatioList,	//multiple SSyncToPSyncRatios are used
				
				/// <summary>
				/// Use a single SSyncToPSyncRatio only.
				/// </summary>
				RatioRange	//only one SSyncToPSyncRatio is used
			}
		}

		/// <summary>
		/// Specifies the ratio synchronization signal to primary synchronization signal settings.
		/// </summary>
		public class SSyncToPSyncRatioSettings
		{
			/// <summary>
			/// Holds several SSync-to-PSync ratios; used when the ratio type is RatioList. Only the
			/// first dwValueCount entries of the array are valid, so the count must never exceed
			/// the array length.
			/// </summary>
			public class _StructRatioList
			{
				/// <summary>
				/// Each entry lies in sMinSSyncToPSyncRatioInDB..sMaxSSyncToPSyncRatioInDB (-6 to 0
				/// dB) in 0.5 dB steps, so -3.5 is valid and -3.25 is not.
				/// </summary>
				public float[]	afSSyncToPSyncRatioInDB;	//the ratio of the power of SSync to PSync, 
															//in dB; range is -6 to 0; default is -3; 
															//step is 0.5.
				public uint		dwValueCount;				//number of valid values in the array
			}

			/// <summary>
			/// A single ratio window; used when the ratio type is RatioRange, which is the default.
			/// The lower bound must not exceed the upper bound.
			/// </summary>
			public class	_StructRatioRange
			{
				/// <summary>
				/// The defaults of -6 and 0 are not set here: the floats start at 0, so a new range
				/// is [0, 0] until the caller sets it.
				/// </summary>
				public float fLowerRatioInDB;	//ratio of the power of SSync to PSync, in dB; 
												//Range is -6 to fUpperRatioInDB; default is -6; step is 0.5.
				public float fUpperRatioInDB;	//ratio of the power of SSync to PSync, in dB; 
												//Range is fLowerRatioInDB to 0; default is 0; step is 0.5.
			}

			/// <summary>
			/// Both variants are always allocated, whichever ratio type is chosen, so neither field
			/// is null after construction.
			/// </summary>
			public _StructRatioList RatioList;
			public _StructRatioRange RatioRange;

			/// <summary>
			/// Define ratio synchronization signal to primary synchronization signal settings.
			/// </summary>
			public SSyncToPSyncRatioSettings()
			{
				RatioList = new _StructRatioList();
				RatioRange = new _StructRatioRange();
			}

			/// <summary>
			/// These bounds are the limits for both the list entries and the range fields.
			/// </summary>
			public static readonly short sMinSSyncToPSyncRatioInDB = -6; 
			public static readonly short sMaxSSyncToPSyncRatioInDB = 0; 
		}

		/// <summary>
		/// Specifies if MBMS is present and automatic or manual mode for MBMS configuration control.
		/// </summary>
		public class MbmsConfigCtrlMode
		{
			/// <summary>
			/// MbmsConfigCtrlMode Type
			/// </summary>
			public enum Type
			{
				/// <summary>
				/// automatically extract the MCCH configuration from the SIB13 message which is stored duing the SIB cycle.
				/// </summary>
				MBMS_CONFIG_AUTO			= 1,
				
				/// <summary>
				/// ignore the MCCH configuration from SIB13 message and use a given manual MCCH configuration instead.
				/// </summary>
				MBMS_CONFIG_MANUAL			= 2,

				/// <summary>
				/// Mbms is not supported.
				/// </summary>
				MBMS_NOT_PRESENT			= 0
			}

		}

		/// <summary>
		/// Specifies the settings for wideband RS-CINR.
		/// </summary>
		public class SWidebandRsCinrSettings
		{
			/// <summary>
			/// Collect wide band RS-CINR results (2-15 RBs).
			/// </summary>
			public static readonly ushort wWIDEBAND_RS_CINR = 0x0001;

			/// <summary>
			/// Collect sub band RS-CINR results (1-5 RBs) depending on the measurement gaps.
			/// </summary>
			public static readonly ushort wSUBBAND_MEASUREMENTS = 0x0002;

			/// <summary>
			/// Specify the subband length.
			/// </summary>
			public static readonly ushort wMinRBsInSubband = 1;

			/// <summary>
			/// Specify the subband len gth.
			/// </summary>
			public static readonly ushort wMaxRBsInSubband = 5;
			
			/// <summary>
			/// A bit mask built from wWIDEBAND_RS_CINR and wSUBBAND_MEASUREMENTS; 0 requests
			/// neither result.
			/// </summary>
			public ushort wWidebandRsCinrMeasMode;
			/// <summary>
			/// Valid from 1 to 5000. The default 1000 per 1000 s averages one block per second.
			/// </summary>
			public uint dwAvgBlockCountPer1000Sec;			// 1...5000
			/// <summary>
			/// Must lie between wMinRBsInSubband and wMaxRBsInSubband (1 to 5); the default is the
			/// minimum.
			/// </summary>
			public ushort wNumberOfRBsInSubband;			// ( wMinRBs, wMaxRBs )
			public bool bForceNoGap;
			/// <summary>
			/// At most 8 eNodeBs.
			/// </summary>
			public byte bMaxCountOfeNodeBs;					// <=8
			/// <summary>
			/// The DBm100 and DB100 fields are hundredths of a unit: -13000 is -130 dBm, 1000 is 10
			/// dB and -1000 is -10 dB.
			/// </summary>
			public short sMinCenterRsrpInDBm100;
			public ushort wMaxRsrpDiffToBestCellInDB100;
			public short sMinRsCinrInDB100;
			/// <summary>
			/// One bit per front end. The default 1 selects only the first one.
			/// </summary>
			public uint dwFrontEndSelectionMask;
			/// <summary>
			/// One bit per transmit antenna; 15 (binary 1111) selects all four antennas.
			/// </summary>
			public byte bTransmitAntennaSelectionMask;

			/// <summary>
			/// Define wide band RS-CINR settings.
			/// </summary>
			public SWidebandRsCinrSettings()
			{
				// The default requests both wideband and subband results: 0x0002 | 0x0001 =
				// 0x0003.
				wWidebandRsCinrMeasMode = (ushort)(wSUBBAND_MEASUREMENTS | wWIDEBAND_RS_CINR);
				dwAvgBlockCountPer1000Sec = 1000;
				wNumberOfRBsInSubband = wMinRBsInSubband;
				bForceNoGap = true;
				bMaxCountOfeNodeBs = 5;
				sMinCenterRsrpInDBm100 = -13000;
				wMaxRsrpDiffToBestCellInDB100 = 1000;
				sMinRsCinrInDB100 = -1000;
				dwFrontEndSelectionMask = 1;
				bTransmitAntennaSelectionMask = 15;
			}
		}

		/// <summary>
		/// Specifies the settings for RSSI.
		/// </summary>
		public class SRssiSettings
		{
			/// <summary>
			/// Collect RSSI for all subframes over the whole bandwidth.
			/// </summary>
			public static readonly ushort wRSSI_NORMAL_MODE = 0x0001;

			/// <summary>
			/// Collect RSSI for all uplink subframes over the whole bandwidth.
			/// </summary>
			public static readonly ushort wRSSI_TDD_UL_MODE = 0x0002;

			/// <summary>
			/// Collect RSSI for all downlink subframes over the whole bandwidth.
			/// </summary>
			public static readonly ushort wRSSI_TDD_DL_MODE = 0x0004;

			/// <summary>
			/// Collect RSSI for all downlink timeslots (timeslot #0 and timeslot #1) of all subframes over the whole bandwidth.
			/// </summary>
			public static readonly ushort wRSSI_DL_ALL_TS_MODE = 0x0008;

			/// <summary>
			/// Collect RSSI timeslot #1 (guard Period) of every subframe.
			/// </summary>
			public static readonly ushort wRSSI_TDD_GP_MODE = 0x0010;

			// measurement of normal FDD RADIO_FRAME
		
			public ushort wRssiMeasMode;
			/// <summary>
			/// Separate from the mask on the owning frequency setting. This one applies only to
			/// RSSI.
			/// </summary>
			public uint dwFrontEndSelectionMask;

			public SRssiSettings()
			{
				// The mode flags are single bits and can be combined with OR. The default is
				// normal whole-band RSSI only.
				wRssiMeasMode = wRSSI_NORMAL_MODE;
				dwFrontEndSelectionMask = 1;
			}
		}

		/// <summary>
		/// Specifies the settings for MIMO.
		/// </summary>
		public class SMimoSettings
		{
			/// <summary>
			/// Supports 2x2 MIMO mode.
			/// </summary>
			public static readonly ushort wMIMO_MODE_2x2		= 0x0001;

			/// <summary>
			/// Supports 2x4 MIMO mode.
			/// </summary>
			public static readonly ushort wMIMO_MODE_2x4		= 0x0002;

			/// <summary>
			/// Supports 4x4 MIMO mode.
			/// </summary>
			public static readonly ushort wMIMO_MODE_4x4		= 0x0004;

			/// <summary>
			/// MIMO channel matrix result.
			/// </summary>
			public static readonly uint dwMIMO_RES_CHAN_MATRIX	= 0x0001;

			/// <summary>
			/// MIMO condition number result.
			/// </summary>
			public static readonly uint dwMIMO_RES_COND_NUMBER	= 0x0002;

			/// <summary>
			/// MIMO Rank result.
			/// </summary>
			public static readonly uint dwMIMO_RES_RANK	= 0x00004;

			/// <summary>
			/// A bit mask of wMIMO_MODE_2x2, wMIMO_MODE_2x4 and wMIMO_MODE_4x4. The default 0 turns
			/// MIMO measurements off.
			/// </summary>
			public ushort wMimoMeasMode;
			public ushort wTimeResolutionInMs;					//10ms
			/// <summary>
			/// Each of the three per-mode masks combines the dwMIMO_RES_* bits. A mask of 0
			/// requests no results for that mode.
			/// </summary>
			public uint dwMimoResultMaskFor2x2;					// channel matrix, condition number
			public uint dwMimoResultMaskFor2x4;
			public uint dwMimoResultMaskFor4x4;
			/// <summary>
			/// In hundredths of a dB, like the other DB100 fields.
			/// </summary>
			public short sCinrThresholdForRankInDB100;
			public byte bMaxCountOfeNodeBs;						//5
			public short sMinCenterRsrpInDBm100;				//-13000
			public ushort wMaxRsrpDiffToBestCellInDB100;		//1000
			public short sMinRsCinrInDB100;						//-1000
			public bool	 bEnableThroughputEstimation;
			
			/// <summary>
			/// Define MIMO settings.
			/// </summary>
			public SMimoSettings()
			{
				wMimoMeasMode = 0;
				wTimeResolutionInMs = 10;
				// By default only 2x2 asks for results: 0x1 | 0x2 | 0x4 = 0x7, giving the channel
				// matrix, condition number and rank.
				dwMimoResultMaskFor2x2 = dwMIMO_RES_CHAN_MATRIX | dwMIMO_RES_COND_NUMBER | dwMIMO_RES_RANK;
				dwMimoResultMaskFor2x4 = 0;
				dwMimoResultMaskFor4x4 = 0;
				sCinrThresholdForRankInDB100 = 0;
				bMaxCountOfeNodeBs = 5;
				sMinCenterRsrpInDBm100 = -13000;
				wMaxRsrpDiffToBestCellInDB100 = 1000;
				sMinRsCinrInDB100 = -1000;
				bEnableThroughputEstimation = false;
			}
		}

		/// <summary>
		/// Specifies the MBMS manual configuration.
		/// </summary>
		public class SMbmsManualConfig
		{
			/// <summary>
			/// The defaults listed beside these fields match the values set in the constructor.
			/// </summary>
			public byte bMbsfnAreaId;							//=0
			public byte bNonMbsfnRegionLength;					//=2
			public byte bNotificationIndicator;					//=0
			public byte bMcchOffset;							//=0
			public byte bSfAllocInfoBitMap;						//=32 value of the subframe allocation of MBMS
			public byte bSignallingMCS;							//=2
			/// <summary>
			/// These two periods are ushort although their names start with b, because 512 does not
			/// fit in a byte.
			/// </summary>
			public ushort bMcchRepetitionPeriod;				//=32
			public ushort bMcchModificationPeriod;				//=512
			/// <summary>
			/// The default 0x3f is binary 111111, six set bits.
			/// </summary>
			public uint dwSubframeAllocationBitMap;				//=001111b extract from SIB2 or SibBitMapExtended
			public byte bOneFrameOrFourFrames;					//for TDD, 1 means 1 frame and 4 means 4 frames.
			/// <summary>
			/// An index into the listed periods, not the period itself. The default 1 selects n2.
			/// </summary>
			public byte bRadioFrameAllocationPeriod;			// for TDD n1=0, n2=1, n4=2, n4=3, n8=4, n16=5, n32=6, n64=7
			public byte bRadioFrameAllocationOffset;			// for TDD

			/// <summary>
			/// Define MBMS manual configuration.
			/// </summary>
			public SMbmsManualConfig()
			{
				bMbsfnAreaId = 0;
				bNonMbsfnRegionLength = 2;
				bNotificationIndicator = 0;
				bMcchOffset = 0;
				bSfAllocInfoBitMap = 32;
				bSignallingMCS = 2;
				bMcchRepetitionPeriod = 32;
				bMcchModificationPeriod = 512;
				dwSubframeAllocationBitMap = 0x3f;
				bOneFrameOrFourFrames = 1;
				bRadioFrameAllocationPeriod = 1;
				bRadioFrameAllocationOffset = 0;
			}
		}

		/// <summary>
		/// Specifies the settings for MBMS.
		/// </summary>
		public class SMbmsSettings
		{
			/// <summary>
			/// is enabled, measure RSRP and RSRQ of MBSFN for MBMS on subframe #1, #2, #3, #6, #7, and #8 of each radio frame.
			/// </summary>
			public static readonly ushort wMBSFN_RS_MEAS	= 0x0001;

			/// <summary>
			/// 0 turns MBSFN measurements off; wMBSFN_RS_MEAS turns them on.
			/// </summary>
			public ushort wMbmsMeasMode;
			/// <summary>
			/// Range 1000 to 5000; the default 5000 is the upper limit.
			/// </summary>
			public uint dwMaxSubframeRatePer1000Sec;			// 1000...5000, step 2000, 5000
		
			/// <summary>
			/// Define MBMS settings.
			/// </summary>
			public SMbmsSettings()
			{
				wMbmsMeasMode = 0;
				dwMaxSubframeRatePer1000Sec = 5000;
			}
		}

		/// <summary>
		/// Specifies the settings for LTE-M.
		/// </summary>
		public class SLteMSettings
		{
			/// <summary>
			/// is enabled, measure RSRP and RSRQ for LTE-M.
			/// </summary>
			public static readonly ushort wLTE_M_RS_MEAS	= 0x0001;

			/// <summary>
			/// 0 turns LTE-M measurements off; wLTE_M_RS_MEAS turns them on.
			/// </summary>
			public ushort wLteMMeasMode;

			/// <summary>
			/// Define LTE-M settings.
			/// </summary>
			public SLteMSettings()
			{
				wLteMMeasMode = 0;
			}
		}

		/// <summary>
		/// Specifies the Dss modes.
		/// </summary>
		public class DssMode
		{
			/// <summary>
			/// ENABLED has the implicit value 0, so default(Type) is ENABLED. The constructor sets
			/// DISABLED explicitly for that reason.
			/// </summary>
			public enum Type
			{
				/// <summary>
				/// Rsps of LTEUL and LTEDL in subframes shared with associated RATs are detected and canceled.
				/// </summary>
				ENABLED,	

				/// <summary>
				/// Rsps of LTEUL and LTEDL in subframes shared with associated RATs are not detected and canceled.
				/// </summary>
				DISABLED	
			}
		}

		/// <summary>
		/// Mask to select operating Logic Modules.
		/// </summary>
		public uint dwFrontEndSelectionMask;		
		
		/// <summary>
		/// Center frequency to be measured, in Hz.<br />
		/// As center frequency according to GSM05.05 the raster is 100 kHz with an offset N/A (see also TS 25.104).<br />
		/// In the NR5G or LTE mode the raster is 1 kHz with an offset of 0 Hz.<br />Range: RF bandwidth (see <see cref="SBaseUnitCapabilities.dL1BandwidthInHz"/>).
		/// </summary>
		public double dCenterFrequencyInHz;
		
		
		/// <summary>
		/// Allowed symbols per slot.<br />Default setting is <see cref="dwDefaultSymbolsPerSlot"/>.
		/// </summary>
		public uint dwSymbolsPerSlotMask;
		
		/// <summary>
		/// Selection of frame structure type.<br />Default setting is <see cref="FrameStructureType.Type.FDD"/>.
		/// </summary>
		public FrameStructureType.Type enFrameStructureType;
		
		/// <summary>
		/// Block count per 1000 s for average calculation.<br />Range: 1000 to 100000; Default is 10000; Step is 2000.
		/// </summary>
		public uint dwAvgBlockCountPer1000Sec;
		
		/// <summary>
		/// Characteristics of narrowband reference signal measurements.
		/// The narrowband reference signal measurements have several modes.
		/// The mode RSRP_RSRQ collects RSSI, RSRP and RSRQ for each physical resource block (PRB).
		/// The center RSCINR measurements can be the center 1, 2, 3 or 6 PRBs.<br />
		/// For a correct RSCINR measurements the right mode must be used according to the bandwidth,
		/// because the RSRQ is disturbed if wrong PRBs are used as center.
		/// The bandwidth of 1.4 MHz can use the 1, 2, 3 and 6 PRB center modes.
		/// The bandwidth of 3 MHz and greater are able to use 1 PRB mode. The 2, 3 and 6 PRBs mode can be used
		/// only for 3, 5, 10, 15 and 20 MHz bandwidth.<br />
		/// Range is wCENTER_RSCINR_1x1080KHZ, wCENTER_RSCINR_2x540KHZ, wCENTER_RSCINR_3x360KHZ,
		/// wCENTER_RSCINR_6x180KHZ, wNARROWBAND_RSRP_RSRQ; Default is w1MHZ_FILTER_NOISE_FOR_15RB and
		/// wCENTER_RSCINR_1x1080KHZ and wNARROWBAND_RSRP_RSRQ.
		/// </summary>
		public ushort wNarrowbandRefSignalMeasMode;
		
		/// <summary>
		/// TDD Uplink-downlink configuration.<br />
		/// Range of <b>ConfigurationMask</b> is 0 to <see cref="bAllUpDownLinkConfigurations"/>;
		/// Default is <see cref="bAllUpDownLinkConfigurations"/>.
		/// </summary>
		public byte bUpDownLinkMask;
		
		/// <summary>
		/// Special subframe configuration settings for long normal CP.<br />
		/// Range of <b>wSpecialSubframe1ConfigurationMask</b> is 0 to <see cref="wAllSpecialSubFrameConfigurations"/>;
		/// Default is <see cref="wAllSpecialSubFrameConfigurations"/>.
		/// </summary>
		public ushort wSpecialSubframe1ConfigurationMask;	
		
		/// <summary>
		/// Special subframe configuration settings for extended normal CP.<br />
		/// Range of <b>wSpecialSubframe6ConfigurationMask</b> is 0 to <see cref="wAllSpecialSubFrameConfigurations"/>;
		/// Default is <see cref="wAllSpecialSubFrameConfigurations"/>.
		/// </summary>
		public ushort wSpecialSubframe6ConfigurationMask;
		
		/// <summary>
		/// Enables the additional usage of Reference Signals for better time synchronization.<br />
		/// Default is <c>false</c>.
		/// </summary>
		public bool bEnableAdditionalReferenceSignalSynchronisation;
		
		/// <summary>
		/// The control mode for bandwidth.<br />Default is <see cref="BandwidthCtrlMode.Type.BW_KNOWN"/>.
		/// </summary>
		public BandwidthCtrlMode.Type enBandwidthCtrlMode;
		
		/// <summary>
		/// The maximum number of resource blocks for the channel bandwidth, that is mapped to the Subframes.
		/// Range is 6, 15, 25, 50, 75 or 100; Default is <see cref="wNumberOfResourceBlocksFor10000kHzChBw"/>.
		/// </summary>
		public ushort wNumberOfResourceBlocks;			
		
		/// <summary>
		/// The control mode of synchronisation signal (SSync) to primary synchronisation signal (PSync) power ratio.
		/// Default is <see cref="SSyncToPSyncRatioType.Type.RatioRange"/>.
		/// </summary>
		public SSyncToPSyncRatioType.Type enSSyncToPSyncRatioType;
		
		/// <summary>
		/// Determines the power ratio between synchronisation signal (SSync)
		/// and primary synchronisation signal (PSync) to be measured.
		/// </summary>
		public SSyncToPSyncRatioSettings SSyncToPSyncRatio;
		
		/// <summary>
		/// Setting for MBMS configuration control mode.<br />Default is <see cref="MbmsConfigCtrlMode.Type.MBMS_NOT_PRESENT"/>.
		/// </summary>
		public MbmsConfigCtrlMode.Type enMbmsConfigCtrlMode;
		
		/// <summary>
		/// Settings for wideband RS-CINR.
		/// </summary>
		public SWidebandRsCinrSettings WidebandRsCinrSettings;

		/// <summary>
		/// Settings for RSSI.
		/// </summary>
		public SRssiSettings RssiSettings;

		/// <summary>
		/// Settings for MIMO.
		/// </summary>
		public SMimoSettings MimoSettings;

		/// <summary>
		/// Settings for manual MBMS configuration.
		/// </summary>
		public SMbmsManualConfig MbmsManualConfig;

		/// <summary>
		/// Settings for MBMS.
		/// </summary>
		public SMbmsSettings MbmsSettings;

		/// <summary>
		/// Settings for LTE-M.
		/// </summary>
		public SLteMSettings LteMSettings;

		/// <summary>
		/// Dynamic Spectrum Sharing (Dss) mode.<br />Default is <see cref="DssMode.Type.DISABLED"/>.
		/// </summary>
		public DssMode.Type enDssMode;

		/// <summary>
		/// Every nested settings object is allocated here, so none of them is null. Only the center
		/// frequency has no usable default.
		/// </summary>
		public SFrequencySetting()
		{
			SSyncToPSyncRatio = new SSyncToPSyncRatioSettings();
			WidebandRsCinrSettings = new SWidebandRsCinrSettings();
			RssiSettings = new SRssiSettings();
			MimoSettings = new SMimoSettings();
			MbmsManualConfig = new SMbmsManualConfig();
			MbmsSettings = new SMbmsSettings();
			LteMSettings = new SLteMSettings();

			// Bit 0 set selects only the first front end.
			dwFrontEndSelectionMask = 0x00000001;		

			// 0 Hz is a placeholder. A real center frequency must be set before use.
			dCenterFrequencyInHz = 0;	
			// By default both 6- and 7-symbol slots are allowed: 0x4 | 0x2 = 0x6.
			dwSymbolsPerSlotMask = dwDefaultSymbolsPerSlot;
			enFrameStructureType = FrameStructureType.Type.FDD;	
			// Range 1000 to 100000 in steps of 2000; 10000 per 1000 s is 10 blocks per second.
			dwAvgBlockCountPer1000Sec = 10000;	

			// The default combines 0x0001 | 0x0040 | 0x0010 = 0x0051: narrowband RSRP/RSRQ, 15-RB
			// noise filter, and the one-PRB center RS-CINR, which works at every bandwidth.
			wNarrowbandRefSignalMeasMode = (ushort)(wNARROWBAND_RSRP_RSRQ | w1MHZ_FILTER_NOISE_FOR_15RB | wCENTER_RSCINR_1x1080KHZ);
			// 0x7f sets 7 bits, one per uplink-downlink configuration. 0x3ff sets 10 bits, one per
			// special subframe configuration.
			bUpDownLinkMask = bAllUpDownLinkConfigurations;
			wSpecialSubframe1ConfigurationMask = wAllSpecialSubFrameConfigurations;	
			wSpecialSubframe6ConfigurationMask = wAllSpecialSubFrameConfigurations;
			// BW_KNOWN relies on wNumberOfResourceBlocks being correct. The MIB modes instead hold
			// back data until the first MIB is decoded.
			enBandwidthCtrlMode = BandwidthCtrlMode.Type.BW_KNOWN;
			// 50 RBs corresponds to a 10 MHz channel. Use one of the wNumberOfResourceBlocksFor*
			// values, since other counts are outside the listed range.
			wNumberOfResourceBlocks = wNumberOfResourceBlocksFor10000kHzChBw;			
			enSSyncToPSyncRatioType = SSyncToPSyncRatioType.Type.RatioRange;
			enMbmsConfigCtrlMode = MbmsConfigCtrlMode.Type.MBMS_NOT_PRESENT;
			bEnableAdditionalReferenceSignalSynchronisation = false;
			enDssMode = DssMode.Type.DISABLED;
		}

		/// <summary>
		/// Defines the maximum allowed symbols per LTE slot.<br />
		/// Defines 6 LTE symbols per OFDM slot during measurements.
		/// </summary>
		public static readonly uint dwLTE_6SYMBOLS = 0x00000002;

		/// <summary>
		/// Defines the maximum allowed symbols per LTE slot.<br />
		/// Defines 7 LTE symbols per OFDM during measurements.
		/// </summary>
		public static readonly uint dwLTE_7SYMBOLS = 0x00000004;

		/// <summary>
		/// Default Symbol value per LTE slot. The default value is 7 and 6 symbols.
		/// </summary>
		public static readonly uint dwDefaultSymbolsPerSlot = dwLTE_7SYMBOLS | dwLTE_6SYMBOLS;

		/// <summary>
		/// Bit flags for wNarrowbandRefSignalMeasMode. The four center RS-CINR modes split 1080 kHz
		/// into 1, 2, 3 or 6 parts; 6 x 180 kHz = 1080 kHz.
		/// </summary>
		public static readonly ushort w1MHZ_FILTER_NOISE_FOR_15RB		= 0x0040;
		public static readonly ushort w1MHZ_FILTER_NOISE_FOR_6RB		= 0x0020;
		public static readonly ushort wCENTER_RSCINR_1x1080KHZ			= 0x0010;	// one resourceblock
		public static readonly ushort wCENTER_RSCINR_2x540KHZ			= 0x0008;
		public static readonly ushort wCENTER_RSCINR_3x360KHZ			= 0x0004;
		public static readonly ushort wCENTER_RSCINR_6x180KHZ			= 0x0002;
		
		/// <summary>
		/// activate narrowband measurements 
		/// </summary>
		public static readonly ushort wNARROWBAND_RSRP_RSRQ				= 0x0001;
		
		/// <summary>
		/// all uplink-downlink configurations
		/// </summary>
		public static readonly byte bAllUpDownLinkConfigurations	= 0x7f;
		
		/// <summary>
		/// all special subframe configurations
		/// </summary>
		public static readonly ushort wAllSpecialSubFrameConfigurations = 0x3ff;
		
		/// <summary>
		/// Number Of Resource blocks for the 1400 kHz channel bandwidth
		/// </summary>
		public static readonly ushort wNumberOfResourceBlocksFor1400kHzChBw  = 6;
		
		/// <summary>
		/// Number Of Resource blocks for the 3000 kHz channel bandwidth
		/// </summary>
		public static readonly ushort wNumberOfResourceBlocksFor3000kHzChBw  = 15;
		
		/// <summary>
		/// Number Of Resource blocks for the 5000 kHz channel bandwidth
		/// </summary>
		public static readonly ushort wNumberOfResourceBlocksFor5000kHzChBw  = 25;
		
		/// <summary>
		/// Number Of Resource blocks for the 10000 kHz channel bandwidth
		/// </summary>
		public static readonly ushort wNumberOfResourceBlocksFor10000kHzChBw = 50;
		
		/// <summary>
		/// Number Of Resource blocks for the 15000 kHz channel bandwidth
		/// </summary>
		public static readonly ushort wNumberOfResourceBlocksFor15000kHzChBw = 75;
		
		/// <summary>
		/// Number Of Resource blocks for the 20000 kHz channel bandwidth
		/// </summary>
		public static readonly ushort wNumberOfResourceBlocksFor20000kHzChBw = 100;
	}
}
