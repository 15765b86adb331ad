using System;
using System.Data.SqlClient;
using VelreFen.Tools.Net;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security.Permissions;

namespace VelreFen.ViCom.Net
{
	/// <summary>
	/// error codes of ViCom and its components
	/// </summary>
	public enum ViComErrorCode : Int32
	{
		/// <summary>
		///	no error
		/// </summary>
		NO_ERROR = 0,

		/// <summary>
		/// wrong version of interface and implementation DLL
		/// </summary>
		INTERFACE_VERSION = 101,

		/// <summary>
		/// interface DLL is not loaded
		/// </summary>
		INTERFACE_DLL_NOT_LOADED,

		/// <summary>
		/// interface function not found
		/// </summary>
		INTERFACE_FUNCTION_NOT_FOUND,

		/// <summary>
		/// TSMA device driver time out
		/// </summary>
		TSMX_DRIVER_TIMEOUT,

		/// <summary>
		/// TSMA device driver is not available
		/// </summary>
		TSMX_DRIVER_NO_AVAILABILITY,

		/// <summary>
		/// IEEE1394 device driver is not installed
		/// </summary>
		NO_IEEE1394_DRIVER,

		/// <summary>
		/// TSM device command time out
		/// </summary>
		DEVICE_TIMEOUT,

		/// <summary>
		/// too small phylis frames; report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = buffer size; 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = required size
		/// </summary>
		INSUFFICIENT_PHYLIS_FRAME,

		/// <summary>
		/// receiver index out of range; 
		/// report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = receiver index and 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = receiver count
		/// </summary>
		RECEIVER_INDEX_OUT_OF_RANGE,

		/// <summary>
		/// measurement was triggered but no interface connected
		/// </summary>
		NO_INTERFACE,

		/// <summary>
		/// start of measurement failed
		/// </summary>
		START_OF_MEASUREMENT,

		/// <summary>
		/// measurement was triggered but no linked device
		/// </summary>
		NO_DEVICE,

		/// <summary>
		/// measurement failed
		/// </summary>
		MEASUREMENT,

		/// <summary>
		/// state of device is idle
		/// </summary>
		STATE_IDLE,

		/// <summary>
		/// state of device is prepare measurement
		/// </summary>
		STATE_PREPARE_MEASUREMENT,


		/// <summary>
		/// state of device is measurement
		/// </summary>
		STATE_MEASUREMENT,

		/// <summary>
		/// state of device is stop measurement
		/// </summary>
		STATE_STOP_MEASUREMENT,

		/// <summary>
		/// unhandled device state
		/// </summary>
		STATE,

		/// <summary>
		/// time out (e.g. measurement does not finished yet)
		/// </summary>
		TIME_OUT,

		/// <summary>
		/// required result buffer depth is out of valid range  
		/// report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = required result depth and 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = maximum available result buffer depth
		/// </summary>
		RESULT_BUFFER_DEPTH_OUT_OF_RANGE,

		/// <summary>
		/// version mismatch
		/// </summary>
		VERSION_MISMATCH,

		/// <summary>
		/// IEEE1394 driver in use
		/// </summary>
		IEEE1394_DRIVER_IN_USE,

		/// <summary>
		/// ViCom interface is already loaded
		/// </summary>
		INTERFACE_ALREADY_LOADED,


		/// <summary>
		/// maximum amount of ViCom interface instances loaded 
		/// report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> and 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = maximum amount of interface instances
		/// </summary>
		INTERFACE_MAXIMUM_REACHED,

		/// <summary>
		/// ViCom interface not found
		/// </summary>
		INTERFACE_NOT_FOUND,

		/// <summary>
		/// release ViCom interface while measument is running
		/// </summary>
		RELEASE_WHILE_MEAS = 127,

		/// <summary>
		/// required function is not supported by connected device, 
		/// e.g. IF path configuration, FE configuration
		/// </summary>
		FUNCTION_NOT_SUPPORTED_BY_DEVICE = 129,

		/// <summary>
		/// connect failed; 
		/// recommendation: restart TSMA
		/// </summary>
		CONNECT_FAILED = 131,

		/// <summary>
		/// function not implemented
		/// </summary>
		NOT_IMPLEMENTED,


		/// <summary>
		/// FE index is out of range
		/// </summary>
		FRONTEND_OUT_OF_RANGE = 134,


		/// <summary>
		/// load exceeded
		/// </summary>
		LOAD_EXCEEDED,

		/// <summary>
		/// resources insufficient
		/// </summary>
		INSUFFICIENT_RESOURCES,


		/// <summary>
		/// invalid reserved resource
		/// </summary>
		INVALID_RESOURCE,

		/// <summary>
		/// resource free failed
		/// </summary>
		FREE_RESOURCE_FAILED = 139,

		/// <summary>
		/// connection lost
		/// </summary>
		CONNECTION_LOST,

		/// <summary>
		/// invalid resource handle
		/// </summary>
		INVALID_RESOURCE_HANDLE,

		/// <summary>
		/// invalid frequency; 
		/// report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = index and 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = frequency
		/// </summary>
		INVALID_FREQUENCY,

		/// <summary>
		/// disconnect failed
		/// </summary>
		DISCONNECT_FAILED,

		/// <summary>
		/// L3 decoder initialization failed
		/// </summary>
		L3_DEC_INIT_FAILED,

		/// <summary>
		/// response from device was not received
		/// </summary>
		DEVICE_RESPONSE_MISSING,

		/// <summary>
		/// insufficient maximum transmission unit size; report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = configured MTU size and 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = required MTU size to transport phylis frames.
		/// </summary>
		INSUFFICIENT_MTU_SIZE,

		/// <summary>
		/// insufficient net mask; e.g. only eight receiver are possible to measure however more are required
		/// </summary>
		INSUFFICIENT_NETMASK,

		/// <summary>
		/// insufficient path maximum transmission unit size; 
		/// ViCom was not able to determine the appreciate size; 
		/// the net configuration should be set manually; 
		/// report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = determined path MTU size and 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = IP address of device
		/// </summary>
		INSUFFICIENT_PATH_MTU_SIZE,

		/// <summary>
		/// inconsistent HW; maybe connected (PC) via wrong (direct, switch, hub) node; report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = comma separated IP addresses and 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = comma separated options
		/// </summary>
		INCONSISTENT_HW,

		/// <summary>
		/// cable synchronization failure; report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = IP address of device and 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = DAP number
		/// </summary>
		CABLE_SYNC_FAILURE,

		/// <summary>
		/// more receiver configured than licensed
		/// </summary>
		TOO_MANY_RECEIVERS,

		/// <summary>
		/// invalid URI
		/// </summary>
		URI_INVALID,

		/// <summary>
		/// other unsuitable process detected to use port allocated by ViCom; 
		/// send following command to detect this process
		/// netstat -b -a | findstr {port}
		/// </summary>
		INCOMPATIBLE_PROCESS_DETECTED,

		/// <summary>
		/// ViCom is blocked by firewall; change firewall setup to enable a channel for ViCom
		/// </summary>
		DEVICE_BLOCKED_BY_FIREWALL,

		/// <summary>
		/// current user has insufficient privilege to set IP address of interface card
		/// </summary>
		INSUFFICIENT_PRIVILEGE,

		/// <summary>
		/// incorrect settings for receiver; report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = IP address of device and 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = receiver index
		/// </summary>
		INCORRECT_RECEIVER_SETTINGS,

		/// <summary>
		/// incorrect settings for TSMEDC; report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = IP address of device and 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = TSMEDC index
		/// </summary>
		INCORRECT_TSMEDC_SETTINGS,

		/// <summary>
		/// transducer file was not found
		/// </summary>
		TRANSDUCER_FILE_NOT_FOUND = 200,

		/// <summary>
		/// transducer file xml additionalInformation
		/// </summary>
		TRANSDUCER_FILE_INVALID_XML,

		/// <summary>
		/// transducer file additionalInformation during parsing
		/// </summary>
		TRANSDUCER_FILE_NOT_PARSED,

		/// <summary>
		/// memory rn out for transducer file
		/// </summary>
		TRANSDUCER_FILE_OUT_OF_MEMORY,

		/// <summary>
		/// invalid amount of nodes in transducer file. 
		/// report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = real amount of nodes and 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = expected amount of nodes
		/// </summary>
		TRANSDUCER_FILE_INVALID_NODES,

		/// <summary>
		/// invalid amount of frontends in transducer file. 
		/// report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = real amount of frontends and 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = expected amount of frontends
		/// </summary>
		TRANSDUCER_FILE_FE_OUT_OF_RANGE,

		/// <summary>
		/// invalid frequency order with transducer file
		/// report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = entry number with wrong order and 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = frequency
		/// </summary>
		TRANSDUCER_FILE_INVLAID_FREQ_ORDER,

		/// <summary>
		/// invalid frequency difference with transducer file. 
		/// report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = entry number with wrong order and 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = frequency
		/// </summary>
		TRANSDUCER_FILE_INVLAID_FREQ_SPACING,

		/// <summary>
		/// invalid node type.
		///	report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = true type
		/// </summary>
		TRANSDUCER_FILE_INVLAID_NODE_TYPE,

		/// <summary>
		/// invalid node order (cable, active unit, RF cable).
		/// report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = wrongly used node type
		/// </summary>
		TRANSDUCER_FILE_INVLAID_NODE_TYPE_ORDER,

		/// <summary>
		/// combination transducer file could not be read from device (may be unsupported by device model)
		/// </summary>
		TRANSDUCER_FILE_NOT_READ_FROM_DEVICE,

		/// <summary>
		/// combination transducer file could not be applied to device (may be unsupported by device model)
		/// </summary>
		TRANSDUCER_FILE_NOT_APPLIED_TO_DEVICE,

		/// <summary>
		/// invalid port type
		/// </summary>
		INVALID_PORT_TYPE,

		/// <summary>
		/// invalid port mode
		/// </summary>
		INVALID_PORT_MODE,

		/// <summary>
		/// set port configuration failed
		/// </summary>
		SET_PORT_CONFIGURATION_FAILED,

		/// <summary>
		/// set port configuration: device response missing
		/// </summary>
		SET_PORT_DEVICE_RESPONSE_MISSING,

		/// <summary>
		/// get port configuration failed
		/// </summary>
		GET_PORT_CONFIGURATION_FAILED,

		/// <summary>
		/// port configuration unknown
		/// </summary>
		PORT_CONFIGURATION_UNKOWN,

		/// <summary>
		/// obsolete
		/// </summary>
		LISTENER_IS_NULL = 126,

		/// <summary>
		/// obsolete
		/// </summary>
		LISTENER_IS_ALREADY_REGISTERED = 128,

		/// <summary>
		/// obsolete
		/// </summary>
		LISTENER_IS_NOT_REGISTERED = 130,

		/// <summary>
		/// obsolete
		/// </summary>
		LISTENER_LICENSE_PROBLEM = 138,

		/// <summary>
		/// obsolete
		/// </summary>
		LISTENER_PTR_INVALID = 218,

		/// <summary>
		/// obsolete
		/// </summary>
		LISTENER_MODE,
		/// <summary>
		/// Takes the value 220, one past LISTENER_MODE (219). Because codes 126, 128, 130, 138 and
		/// 218 are held by the obsolete listener members, the numbers between 101 and 221 stay
		/// contiguous. Leave those obsolete members in place so that no later implicit value moves.
		/// </summary>
		NULL_ARGUMENT,

                /// <summary>
		/// reconfiguration is needed
		/// </summary>
		RECONFIGURATION,


		/// <summary>
		/// internal error
		/// </summary>
		INTERNAL = 1, 

		/// <summary>
		/// error code base for IQ interface
		/// </summary>
		IQ_ERROR_CODE_BASE = 24000,
	
		/// <summary>
		/// internal error
		/// </summary>
		IQ_INTERNAL = 1, 

		/// <summary>
		/// invalid amount of settings
		/// </summary>
		IQ_FREQ_COUNT_OUT_OF_RANGE,

		/// <summary>
		/// invalid frequency
		/// </summary>
		IQ_FREQ_OUT_OF_RANGE,

		/// <summary>
		/// frequencies have to be increasing
		/// </summary>
		IQ_FREQ_NOT_IN_ASCENDING_ORDER,

		/// <summary>
		/// invalid bandwidth
		/// </summary>
		IQ_BANDWIDTH_OUT_OF_RANGE,

		/// <summary>
		/// invalid data format
		/// </summary>
		IQ_INVALID_DATA_FORMAT,

		/// <summary>
		/// invalid measurement rate
		/// </summary>
		IQ_INVALID_MEAS_RATE,

		/// <summary>
		/// invalid samples rate
		/// </summary>
		IQ_INVALID_SAMPLE_RATE,

		/// <summary>
		/// invalid sample count
		/// </summary>
		IQ_INVALID_SAMPLE_COUNT,

		/// <summary>
		///  invalid channel filter
		/// </summary>
		IQ_INVALID_CHANNEL_FILTER,
		
		
		/// <summary>
		/// maximum amount of WCDMA interface instances loaded
		/// report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> and 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = maximum amount of interface instances
		/// </summary>
		WCDMA_ALREADY_LOADED = 10000,

		/// <summary>
		/// WCDMA interface not found
		/// </summary>
		WCDMA_NOT_FOUND,

		/// <summary>
		/// frequency out of range
		/// </summary>
		WCDMA_FREQ_OUT_OF_RANGE,

		/// <summary>
		/// frequency count out of range
		/// </summary>
		WCDMA_FREQ_COUNT_OUT_OF_RANGE,

		/// <summary>
		/// WCDMA interface is still in use
		/// </summary>
		WCDMA_RELEASE_TSMX_WHILE_MEAS,

		/// <summary>
		/// handling of time base correction correction not supported
		/// </summary>
		WCDMA_TSMX_TIME_BASE_CORRECTION,

		/// <summary>
		/// handling of measurement type not supported
		/// </summary>
		WCDMA_MEAS_MODE,

		/// <summary>
		/// invalid measurement rate
		/// </summary>
		WCDMA_MEAS_RATE,

		/// <summary>
		/// invalid EcIo
		/// </summary>
		WCDMA_BCH_EC_IO,

		/// <summary>
		/// invalid channel index
		/// </summary>
		WCDMA_CHANNEL_INDEX,

		/// <summary>
		/// PDU marked as f1
		/// </summary>
		WCDMA_PDU,

		/// <summary>
		/// L3 decoder could not decode Layer3 messages
		/// </summary>
		WCDMA_L3_DEC_ERROR,

		/// <summary>
		/// L3 decoder response with unknown identifier
		/// </summary>
		WCDMA_L3_DEC_UNKNOWN_CODE,

		/// <summary>
		/// L3 decoder meas_request did not receive an response
		/// </summary>
		WCDMA_L3_DEC_RESULT_MISSING,

		/// <summary>
		/// L3 decoder doesn't provide parameter settings
		/// </summary>
		WCDMA_L3_DEC_PDU_EMPTY,
		/// <summary>
		/// Implicit values continue from WCDMA_ALREADY_LOADED = 10000, so this member is 10015. The
		/// next eleven members run up to WCDMA_RECONFIGURATION = 10026. Inserting a member anywhere
		/// above shifts every following WCDMA code.
		/// </summary>
		WCDMA_BCH_PARAM_TIME,
		WCDMA_BCH_PARAM_PDUS_MISSING,
		WCDMA_BCH_PARAM_PDU_INVALID,
		WCDMA_BCH_PARAM_PDU_OR_TIME_NOT_0,
		WCDMA_BCH_PARAM_PDU_SC_SCID_OR_TIME_NOT_0,
		WCDMA_BCH_PARAM_DEMOD_MODE_WRONG,
		WCDMA_BCH_TSMX_LOAD,
		WCDMA_FREQUENCY_TABLE_NOT_SET,
		WCDMA_DEMOD_SETTINGS_NOT_SET,
		WCDMA_BCH_NODEB_HOLD_TIME,
		WCDMA_TOA_WINDOWN_LENGTH,
                WCDMA_RECONFIGURATION,


		/// <summary>
		/// maximum amount of instances loaded
		/// </summary>
		TO_MANY_RFP_SCANNER_ALREADY_LOADED = 11000,

		/// <summary>
		/// RF power scan interface not found
		/// </summary>
		RF_POWER_SCAN_NOT_FOUND,
		/// <summary>
		/// Implicit values continue from RF_POWER_SCAN_NOT_FOUND (11001), so this member is 11002.
		/// The members through RF_SCAN_POWER_WITH_OVERFLOW_FORMAT run to 11030, which must stay
		/// below the explicit 11050 to avoid duplicates.
		/// </summary>
		RF_POWER_SCAN_FREQ_OUT_OF_RANGE,
		RF_SCAN_RELEASE_TSMX_WHILE_MEAS,
		RF_SCAN_MEAS_RATE,
		RF_SCAN_TSMX_TIME_BASE_CORRECTION,
		RF_SCAN_RF_SWEEP_SPAN,
		RF_SCAN_RF_SWEEP_SECTION_RELATION,
		RF_SCAN_RF_SWEEP_ADC_OV,
		RF_SCAN_RF_SWEEP_RATE,
		RF_SCAN_RF_SWEEP_COLLECTION,
		RF_SCAN_RF_SWEEP_BUFFER_TIME,
		RF_SCAN_CHANNEL_FILTER_IN_USE,
		RF_SCAN_CHANNEL_FILTER_PARAMETER,
		RF_SCAN_CHANNEL_FILTER_SCALING,
		RF_SCAN_REQUEST_IDENTITIER,
		RF_SCAN_TIME_BETWEEN_REQUESTS,
		RF_SCAN_FREQUENCY_POSTPROCESS,
		RF_SCAN_FREQUENCY_SUBRANGE,
		RF_SCAN_FREQUENCY_DETECTOR,
		RF_SCAN_DISPLAY_LINES,
		RF_SCAN_CHANNEL_FILTER,
		RF_SCAN_CHANNEL_FILTER_SUB_SEQ_COUNT,
		RF_SCAN_CHANNEL_FILTER_FREQ_RANGE,
		RF_SCAN_CHANNEL_COUNT,
		RF_SCAN_TIME_DETECTOR,
		RF_SCAN_MAX_POWER_INTEGER,
		RF_SCAN_POWER_INTERVAL,
		RF_SCAN_ATTENUATION_MODE,
		RF_SCAN_MAX_POWER_INTEGER_OV,
		RF_SCAN_POWER_WITH_OVERFLOW_FORMAT,


		/// <summary>
		/// RF power scan interface instance is already loaded
		/// </summary>
		RF_POWER_SCAN_ALREADY_LOADED = 11050,

		/// <summary>
		/// Set explicitly to 11052, so no member has the value 11051. The following members run
		/// from 11053 up to RF_POWER_SCAN_SWEEP_SETTINGS_NOT_SET = 11075.
		/// </summary>
		RF_POWER_SCAN_STATE_NOTIDLE = 11052,
		RF_POWER_SCAN_STATE_NOTMEAS,
		RF_POWER_SCAN_INVALID_SETTINGS,
		RF_POWER_SCAN_INVALID_REPORTINGRATE,
		RF_POWER_SCAN_INVALID_MEASRATE,
		RF_POWER_SCAN_INVALID_WINDOWTYPE,
		RF_POWER_SCAN_INVALID_FFTSIZE,
		RF_POWER_SCAN_INVALID_BUFFERAGE,
		RF_POWER_SCAN_INVALID_BANDWIDTH,
		RF_POWER_SCAN_INVALID_LEVELTHRESHOLD,
		RF_POWER_SCAN_INVALID_ATTENUATION,
		RF_POWER_SCAN_INVALID_COUNTOFLINES,
		RF_POWER_SCAN_INVALID_FREQDETECTORTYPE,
		RF_POWER_SCAN_INVALID_INTERVALTYPE,
		RF_POWER_SCAN_INVALID_TIMEDETECTORTYPE,
		RF_POWER_SCAN_INVALID_RESULTBUFFERDEPTH,
		RF_POWER_SCAN_INVALID_STARTFREQ,
		RF_POWER_SCAN_INVALID_STOPFREQ,
		RF_POWER_SCAN_INVALID_FREQRANGE,
		RF_POWER_SCAN_INVALID_FREQSPACING,
		RF_POWER_SCAN_INVALID_MEASTIMEDETECTORTYPE,
		RF_POWER_SCAN_INVALID_MEASTIME,
		RF_POWER_SCAN_INVALID_TIME_PARAMETER,
		RF_POWER_SCAN_SWEEP_SETTINGS_NOT_SET,

		/// <summary>
		/// maximum amount of GSM interface instances loaded
		/// report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> and 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = maximum amount of interface instances
		/// </summary>
		GSM_ALREADY_LOADED = 12000,

		/// <summary>
		/// GSM interface not found
		/// </summary>
		GSM_NOT_FOUND,

		/// <summary>
		/// frequency out of range
		/// </summary>
		GSM_FREQ_OUT_OF_RANGE,

		/// <summary>
		/// frequency count out of range
		/// </summary>
		GSM_FREQ_COUNT_OUT_OF_RANGE,

		/// <summary>
		/// GSM interface is still in use
		/// </summary>
		GSM_RELEASE_TSMX_WHILE_MEAS,

		/// <summary>
		/// handling of time base correction correction not supported
		/// </summary>
		GSM_TSMX_TIME_BASE_CORRECTION,

		/// <summary>
		/// cONFIGURATION error
		/// </summary>
		GSM_INVALID_BTS_PARAMETERS,

		/// <summary>
		/// invalid measurement rate
		/// </summary>
		GSM_MEAS_RATE,

		/// <summary>
		/// frequencies have to be increasing
		/// </summary>
		GSM_FREQ_NOT_IN_ASCENDING_ORDER,

		/// <summary>
		/// result counts out of range 
		/// report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = real dwCount and 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = maximum dwCount
		/// </summary>
		GSM_MEASUREMENT_DETAILS_DWCOUNT_OUTOFRANGE = 12009,

		/// <summary>
		/// channel index out of range 
		/// report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = real index and 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = maximum count of indices
		/// </summary>
		GSM_MEASUREMENT_DETAILS_FREQUNCY_INDEX_OUTOFRANGE = 12011,

		/// <summary>
		/// same index requested twice 
		/// report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> by related index in request array
		/// </summary>
		GSM_MEASUREMENT_DETAILS_FREQUNCY_INDEX_OCURRS_DOUBLE,
		/// <summary>
		/// Follows GSM_MEASUREMENT_DETAILS_FREQUNCY_INDEX_OCURRS_DOUBLE (12012), so this member is
		/// 12013 and GSM_CHANNELPOWERSPEC_COUNTOFRESULTSPERGSMTIMESLOT_OUTOFRANGE is 12018. No
		/// member has the value 12010, because the values 12009 and 12011 above are set explicitly.
		/// </summary>
		GSM_SPECTRUM_COUNTOFPOWERVALUESPERCHANNEL_OUTOFRANGE,
		GSM_SPECTRUM_COLLECTIONTIMEIN100US_OUTOFRANGE,
		GSM_SPECTRUM_FREQ_DETECTOR_INVALID_VALUE,
		GSM_SPECTRUM_TIME_DETECTOR_INVALID_VALUE,
		GSM_CHANNELPOWERSPEC_RMSLENGTHIN40NS_OUTOFRANGE,
		GSM_CHANNELPOWERSPEC_COUNTOFRESULTSPERGSMTIMESLOT_OUTOFRANGE,

		/// <summary>
		/// L3 decoder could not decode Layer3 messages
		/// </summary>
		GSM_L3_DEC_ERROR,

		/// <summary>
		/// L3 decoder response with unknown identifier
		/// </summary>
		GSM_L3_DEC_UNKNOWN_CODE,

		/// <summary>
		/// L3 decoder meas_request did not receive an response
		/// </summary>
		GSM_L3_DEC_RESULT_MISSING,

		/// <summary>
		/// L3 decoder doesn't provide parameter settings
		/// </summary>
		GSM_L3_DEC_SITYPE_EMPTY,
		/// <summary>
		/// Implicit value 12023, after the four L3 decoder codes (12019 to 12022). The four members
		/// starting here take 12023 to 12026.
		/// </summary>
		GSM_SITYPE_DEMOD_REQU_TOTALPOWEROFFSET_OUTOFRANGE,
		GSM_SITYPE_DEMOD_REQU_LOADINPERCENT_OUTOFRANGE,
		GSM_SITYPE_DEMOD_REQU_COUNTOFSITYPEREQUESTS_OUTOFRANGE,
		GSM_SITYPE_DEMOD_REQU_CHANNELINDEX_OUTOFRANGE,

		/// <summary>
		/// same system information type requested commted on the same channel 
		/// report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = conflicting channel
		/// </summary>
		GSM_SITYPE_DEMOD_REQU_SITYPE_OCCURS_DOUBLE_ON_CHANNEL,
		/// <summary>
		/// Implicit value 12028, one past GSM_SITYPE_DEMOD_REQU_SITYPE_OCCURS_DOUBLE_ON_CHANNEL
		/// (12027).
		/// </summary>
		GSM_SITYPE_DEMOD_REQU_SCHINDICATOR_NOT_NULL,

		/// <summary>
		/// repetition out of range 
		/// report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = value and 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = maximum allowed value
		/// </summary>
		GSM_SITYPE_DEMOD_REQU_REPETITIONDELAY_OUTOFRANGE,

		/// <summary>
		/// system info invalid
		/// </summary>
		GSM_SITYPE_DEMOD_REQU_SITYPE_INVALID,

		/// <summary>
		/// SITypeRequestMode invalid
		/// </summary>
		GSM_SITYPE_DEMOD_REQU_MODE_INVALID,
		/// <summary>
		/// Implicit value 12032. The next member is set explicitly to 12035, so no member has the
		/// value 12033 or 12034.
		/// </summary>
		GSM_SITYPE_DEMOD_REQU_SCHINDICATOR_INVALID,
		/// <summary>
		/// Set explicitly to 12035. The members after it count on from here, so
		/// GSM_SCANNER_COUNT_SETTING_OUTOFRANGE ends at 12042.
		/// </summary>
		GSM_SITYPE_DEMOD_REQU_NOT_ALLOWED_WITHOUT_SETTING = 12035,

		/// <summary>
		/// System info not added within settings
		/// </summary>
		GSM_SITYPE_DEMOD_REQU_SITYPE_NOT_IN_SETTINGS,

		/// <summary>
		/// dwOptions == 0
		/// </summary>
		GSM_MEASUREMENT_DETAILS_NO_DETAILS_SPECIFIED,

		/// <summary>
		/// C_TO_I requires SCH_MEAS
		/// </summary>
		GSM_MEASUREMENT_DETAILS_C_TO_I_REQUIRES_SCH_MEAS,
		/// <summary>
		/// Implicit value 12039, followed by GSM_DEMOD_SETTINGS_NOT_SET = 12040.
		/// </summary>
		GSM_FREQUENCY_TABLE_NOT_SET,
		GSM_DEMOD_SETTINGS_NOT_SET,

		/// <summary>
		/// ConfigDrift out of range 
		/// report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = value and 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = maximum allowed value
		/// </summary>
		GSM_DRIFT_SETTING_OUTOFRANGE,

		/// <summary>
		/// Global scanner amount out of range 
		/// report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = current amount of global and per towr scanners and 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = maximum amount of scanners
		/// </summary>
		GSM_SCANNER_COUNT_SETTING_OUTOFRANGE,

		/// <summary>
		/// too many CW interfaces loaded
		/// </summary>
		TOO_MANY_CW_INTERFACES_ALREADY_LOADED = 13000,

		/// <summary>
		/// CW interface not found
		/// </summary>
		CW_INTERFACE_NOT_FOUND,

		/// <summary>
		/// release TSM while measurement is running
		/// </summary>
		CW_RELEASE_TSMX_WHILE_MEAS,

		/// <summary>
		/// CW interface not support time base correction; e.g. TSMW does
		/// </summary>
		CW_TSMX_TIME_BASE_CORRECTION,
		/// <summary>
		/// Implicit value 13004, counting from TOO_MANY_CW_INTERFACES_ALREADY_LOADED = 13000.
		/// </summary>
		CW_INTERNAL_IBPM_INIT,

		/// <summary>
		/// ViCom CW interface has to be single instance
		/// </summary>
		CW_EXCLUSIVE_TSMX_LOCK,

		/// <summary>
		/// wrong measurement type
		/// </summary>
		CW_WRONG_MEAS_TYPE,

		/// <summary>
		/// Amount of CW frequencies out of range
		/// report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = number of entries and 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = maximum number of CW frequencies
		/// </summary>
		CW_FREQ_COUNT_OUT_OF_RANGE,

		/// <summary>
		/// CW frequency out of range; 
		/// report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = index 
		/// and <see ref="ViComException.ErrorCodeAdditionalInfo1"/> frequency in MHz
		/// </summary>
		CW_FREQ_OUT_OF_RANGE,

		/// <summary>
		/// frequencies have to be increasing
		/// </summary>
		CW_FREQ_NOT_IN_ASCENDING_ORDER,

		/// <summary>
		/// invalid bandwidth
		/// </summary>
		CW_BANDWIDTH_OUT_OF_RANGE,

		/// <summary>
		/// invalid attenuation mode
		/// </summary>
		CW_ATTENUATION_MODE,

		/// <summary>
		/// invalid measurement time
		/// </summary>
		CW_MEASUREMENT_TIME,

		/// <summary>
		/// invalid attenuation switch mode
		/// </summary>
		CW_ATTENUATION_SWITCH_MODE,

		/// <summary>
		/// invalid detector type
		/// </summary>
		CW_DETECTOR,
		/// <summary>
		/// Implicit value 13015, one past CW_DETECTOR (13014). CW_TRIGGER_FACTOR_LESS_1 follows as
		/// 13016.
		/// </summary>
		CW_INVALID_TRIGGER_MODE,
		CW_TRIGGER_FACTOR_LESS_1,

		/// <summary>
		/// error code base for scan CW interface
		/// </summary>
		CWSCAN_ERROR_CODE_BASE = 21000,

		/// <summary>
		/// setting for measurement type is not valid
		/// </summary>
		CWSCAN_WRONG_MEAS_TYPE = 6,

		/// <summary>
		/// more scan frequencies configured than supported
		/// </summary>
		CWSCAN_FREQ_COUNT_OUT_OF_RANGE,

		/// <summary>
		/// scan frequency out of range
		/// </summary>
		CWSCAN_FREQ_OUT_OF_RANGE,

		/// <summary>
		/// scan frequency have to be increasing
		/// </summary>
		CWSCAN_FREQ_NOT_IN_ASCENDING_ORDER,

		/// <summary>
		/// invalid bandwidth
		/// </summary>
		CWSCAN_BANDWIDTH_OUT_OF_RANGE,

		/// <summary>
		/// attenuation mode out of range
		/// </summary>
		CWSCAN_ATTENUATION_MODE,

		/// <summary>
		/// measurement time out of range
		/// </summary>
		CWSCAN_MEASUREMENT_TIME,

		/// <summary>
		/// attenuation switch mode out of range
		/// </summary>
		CWSCAN_ATTENUATION_SWITCH_MODE,

		/// <summary>
		/// detector out of range
		/// </summary>
		CWSCAN_DETECTOR,
		/// <summary>
		/// Set explicitly to 17. CWSCAN_DETECTOR ends at 14, so no member has the value 15 or 16.
		/// The enum does not add CWSCAN_ERROR_CODE_BASE, so this member's value is 17 as written.
		/// Values 6 to 10 in this group equal values in the IQ group, which starts at IQ_INTERNAL =
		/// 1. A C# enum allows shared values, but Enum.ToString and Enum.GetName cannot tell which
		/// name was meant for a shared value, and a switch cannot have two case labels with the
		/// same value.
		/// </summary>
		CWSCAN_FREQUENCY_TABLE_NOT_SET = 17,

		/// <summary>
		/// measurement rate out of range
		/// </summary>
		CWSCAN_INVALID_MEAS_RATE,

		/// <summary>
		/// invalid channel filter
		/// </summary>
		CWSCAN_INVALID_CHANNEL_FILTER,

		/// <summary>
		/// too many RS232 interfaces loaded
		/// </summary>
		TO_MANY_RS232_INTERFACES_ALREADY_LOADED = 14000,

		/// <summary>
		/// RS232 interface not found
		/// </summary>
		RS232_INTERFACE_NOT_FOUND,
		/// <summary>
		/// Implicit value 14002, counting from TO_MANY_RS232_INTERFACES_ALREADY_LOADED = 14000.
		/// </summary>
		RS232_INTERNAL_INIT,

		/// <summary>
		/// port already in use
		/// </summary>
		RS232_ALREADY_IN_USE,

		/// <summary>
		/// release TSM while measurement is running
		/// </summary>
		RS232_RELEASE_TSMX_WHILE_MEAS,

		/// <summary>
		/// time base synchronization mode not active 
		/// </summary>
		RS232_TIMEBASESYNCMODE_NOT_AVAILABLE,

		/// <summary>
		/// BAUD rate not supported
		/// </summary>
		RS232_BAUD_RATE,

		/// <summary>
		/// error check parameters
		/// </summary>
		RS232_SILENT_MODE,

		/// <summary>
		/// error check parameters
		/// </summary>
		RS232_DATABUFFER,

		/// <summary>
		/// error check parameters
		/// </summary>
		RS232_DATABUFFER_SIZE,
		/// <summary>
		/// Set explicitly to 15000, which restarts counting after RS232_DATABUFFER_SIZE (14008).
		/// The CDMA members that follow depend on this anchor.
		/// </summary>
		CDMA_ALREADY_LOADED = 15000,

		/// <summary>
		/// CDMA interface not found
		/// </summary>
		CDMA_NOT_FOUND,

		/// <summary>
		/// invalid amount of channel indices monitored per transducer
		/// report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = real value and 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = maximum allowed value
		/// </summary>
		CDMA_FREQ_OUT_OF_RANGE,

		/// <summary>
		/// invalid amount of settings, scanners or table entries
		/// </summary>
		CDMA_FREQ_COUNT_OUT_OF_RANGE,

		/// <summary>
		/// release TSM while measurement is running
		/// </summary>
		CDMA_RELEASE_TSMX_WHILE_MEAS,

		/// <summary>
		/// CDMA interface not support time base correction; e.g. TSMW does
		/// </summary>
		CDMA_TSMX_TIME_BASE_CORRECTION,

		/// <summary>
		/// invalid measurement mode
		/// </summary>
		CDMA_MEAS_MODE,

		/// <summary>
		/// invalid measurement rate
		/// </summary>
		CDMA_MEAS_RATE,

		/// <summary>
		/// limits for regular demodulation out off range (must be less 10 [pn wrap around])
		/// </summary>
		CDMA_PNOFFS_ARBITR_LIM_INVAL,

		/// <summary>
		/// only linear motions of the UUTs are supported
		/// </summary>
		CDMA_MAX_VELOCITY_OUT_OF_RANGE,

		/// <summary>
		/// allowed range for delay is 0-52429
		/// </summary>
		CDMA_DELAYOFPPSFALLINGEDGE_OUT_OF_RANGE,

		/// <summary>
		/// transducer does not support IOS or DEMOD
		/// </summary>
		CDMA_SYNCCHANNELDEMODULATIONMODE_INVALID,

		/// <summary>
		/// invalid EcIo
		/// </summary>
		CDMA_BCH_EC_IO,

		/// <summary>
		/// invalid channel index
		/// </summary>
		CDMA_CHANNEL_INDEX,

		/// <summary>
		/// duplicated settings for same MSG id
		/// </summary>
		CDMA_MSGID_MSGID,
		/// <summary>
		/// Implicit value 15015, one past CDMA_MSGID_MSGID (15014). The seven members starting here
		/// take 15015 to 15021. The CDMA group before the explicit 15050 ends at
		/// EVDO_DEMODULATION_NOT_SUPPORTED_YET = 15027.
		/// </summary>
		CDMA_BCH_PARAM_TIME,
		CDMA_BCH_PARAM_DEMOD_MODE_WRONG,
		CDMA_BCH_TSMX_LOAD,
		CDMA_BCH_PARAM_MSGIDS_MISSING,
		CDMA_BCH_PARAM_MSGID_INVALID,
		CDMA_BCH_PARAM_MSGID_OR_TIME_NOT_0,
		CDMA_BCH_PARAM_MSGID_BTSID_OR_TIME_NOT_0,

		/// <summary>
		/// CDMA interface does not support C2K Frequencies
		/// </summary>
		CDMA_NO_C2K_FREQ,

		/// <summary>
		/// invalid frame struction type or bandwidth type
		/// </summary>
		CDMA_FULLSYNCRATE_OUTOFRANGE,

		/// <summary>
		/// invalid frame struction type or bandwidth type
		/// </summary>
		CDMA_SHORTSYNCRATE_OUTOFRANGE,

		/// <summary>
		/// invalid frame struction type or bandwidth type
		/// </summary>
		CDMA_SHORTSYNCRANGE_OUTOFRANGE,

		/// <summary>
		/// at least onde C2K Freq is required
		/// </summary>
		CDMA_ATLEASTONEC2KFREQ,

		/// <summary>
		/// EvDo is not supported in CDMA
		/// </summary>
		EVDO_DEMODULATION_NOT_SUPPORTED_YET,

		/// <summary>
		/// L3 decoder could not decode Layer3 messages
		/// </summary>
		CDMA_L3_DEC_ERROR = 15050,

		/// <summary>
		/// L3 decoder response with unknown identifier
		/// </summary>
		CDMA_L3_DEC_UNKNOWN_CODE,

		/// <summary>
		/// L3 decoder meas_request did not receive an response
		/// </summary>
		CDMA_L3_DEC_RESULT_MISSING,

		/// <summary>
		/// L3 decoder doesn't provide parameter settings
		/// </summary>
		CDMA_L3_DEC_PDU_EMPTY,

		/// <summary>
		/// invalid channel received
		/// </summary>
		CDMA_L3_INVALIDCHANNEL,

		/// <summary>
		/// frequency table not set
		/// </summary>
		CDMA_FREQUENCY_TABLE_NOT_SET,

		/// <summary>
		/// demodulator settings not set
		/// </summary>
		CDMA_DEMOD_SETTINGS_NOT_SET,

		/// <summary>
		/// evdo settings not set
		/// </summary>
		CDMA_EVDO_SETTINGS_NOT_SET,

		/// <summary>
		/// invalid pointer
		/// </summary>
		PE_INVALID_POINTER = 16000,

		/// <summary>
		/// option not available
		/// report 
		/// <see ref="ViComException.ErrorCodeAdditionalInfo1"/> = non-available option
		/// </summary>
		PE_NA,

		/// <summary>
		/// while measument
		/// </summary>
		PE_WHILE_MEAS,

		/// <summary>
		/// setting of min accuracy out of accuracy
		/// </summary>
		PE_MINACCURACY_OUT_OF_BOUNDS = 16010,

		/// <summary>
		/// pointer null
		/// </summary>
		PE_NULL_POINTER,

		/// <summary>
		/// no RS GPS attached
		/// </summary>
		PE_NO_OPTION_IF,

		/// <summary>
		/// wrong UTC time
		/// </summary>
		PE_WRONG_UTC_TIME,

		/// <summary>
		/// wrong area type
		/// </summary>
		PE_WRONG_AREA_TYPE = 16020,

		/// <summary>
		/// wrong BTC inclusion mode
		/// </summary>
		PE_WRONG_BTS_INCLUSION,

		/// <summary>
		/// wrong network type
		/// </summary>
		PE_WRONG_NETWORK_TYPE,

		/// <summary>
		/// position estimation outside KB
		/// </summary>
		PE_WRONG_POSITION,

		/// <summary>
		/// invalid distance
		/// </summary>
		PE_WRONG_DISTANCE,

		/// <summary>
		/// no technology specified
		/// </summary>
		PE_NO_TEC_SPECIFIED = 16025,

		/// <summary>
		/// knowledge base opening timed out
		/// </summary>
		PE_KB_TIMEOUT_INVALID = 16030,
		/// <summary>
		/// Implicit value 16031, one past PE_KB_TIMEOUT_INVALID = 16030. The remaining knowledge
		/// base codes up to PE_KB_NO_MEMORY (16035) must stay below the explicit 16036.
		/// </summary>
		PE_KB_TIMEOUT,

		/// <summary>
		/// error determining coordinates (avg,max or percentile95)
		/// </summary>
		PE_KB_INVALID_MINERROR,

		/// <summary>
		/// invalid min Distance
		/// </summary>
		PE_KB_DISTANCE_INVALID,

		/// <summary>
		/// invalid min position
		/// </summary>
		PE_KB_POSITION_INVALID,

		/// <summary>
		/// insufficient memory
		/// </summary>
		PE_KB_NO_MEMORY,

		/// <summary>
		/// invalid consistency in knowledge base
		/// </summary>
		PE_KB_INCONSISTENT = 16036,

		/// <summary>
		/// knowledge base is not compatible to version
		/// </summary>
		PE_KB_INCOMPATIBLE_VERSION,

		/// <summary>
		/// no scanners are attached
		/// </summary>
		PE_NO_SCANNERS_ATTACHED = 16040,

		/// <summary>
		/// unknown error
		/// </summary>
		PE_UNKWOWN_ERROR = 16050,

		/// <summary>
		/// position estimation is active
		/// </summary>
		PE_ESTIMATION_ACTIVE = 16060,

		/// <summary>
		/// invalid position estimation setup
		/// </summary>
		PE_ESTIMATION_ERROR,

		/// <summary>
		/// height estimation is not supported
		/// </summary>
		PE_3D_MODE_NOT_SUPPORTED,

		/// <summary>
		/// setting of height not allowed
		/// </summary>
		PE_HEIGHT_NOT_ALLOWED,

		/// <summary>
		/// invalid KB directory
		/// </summary>
		PE_DEM_DATA_DIR_INVALID,

		/// <summary>
		/// recording file not found
		/// </summary>
		PE_INVALID_FILE = 16070,

		/// <summary>
		/// invalid file provider
		/// </summary>
		PE_INVALID_OPTION_PROVIDER,

		/// <summary>
		/// acsess to file not possible
		/// </summary>
		PE_FILE_ACCESS_ERROR,

		/// <summary>
		/// unknown LTE error
		/// </summary>
		LTE_UNKNOWN_ERROR = 17001,

		/// <summary>
		/// internal error
		/// </summary>
		LTE_INTERNAL,

		/// <summary>
		/// invalid amount of PLMN IDs
		/// </summary>
		LTE_FREQ_COUNT_OUT_OF_RANGE,

		/// <summary>
		/// invalid frequency
		/// </summary>
		LTE_FREQ_OUT_OF_RANGE,

		/// <summary>
		/// Implicit value 17005, with LTE_INVALID_FRAME_STRUCTURE_TYPE following as 17006. Codes
		/// further down in the LTE group depend on this count.
		/// </summary>
		LTE_INVALID_SYMBOLS_PER_SLOT,
		LTE_INVALID_FRAME_STRUCTURE_TYPE,

		/// <summary>
		/// invalid amount of RS averaging blocks
		/// </summary>
		LTE_INVALID_AVG_BLOCK_COUNT,

		/// <summary>
		/// invalid RS analysis type
		/// </summary>
		LTE_INVALID_SYNC_RATIO_TYPE,

		/// <summary>
		/// invalid amount of RS analysis types; only four are supported
		/// </summary>
		LTE_INVALID_SYNC_RATIO_COUNT,

		/// <summary>
		/// order of RS analysis values has to be increasing
		/// </summary>
		LTE_INVALID_SYNC_RATIO_ORDER,

		/// <summary>
		/// Signal-to-Interference and Noise Ration
		/// </summary>
		LTE_SINR,

		/// <summary>
		/// demodulation of BCH not enabled during SystemInformation settings
		/// </summary>
		LTE_BCH_PARAM_DEMOD_MODE_WRONG,

		/// <summary>
		/// invalid channel index
		/// </summary>
		LTE_CHANNEL_INDEX,

		/// <summary>
		/// PDU structure not valid
		/// </summary>
		LTE_PDU,

		/// <summary>
		/// L3 decoder not able to decode layer
		/// </summary>
		LTE_L3_DEC_ERROR,

		/// <summary>
		/// unsolicited message from L3 decoder
		/// </summary>
		LTE_L3_DEC_UNKNOWN_CODE,
		/// <summary>
		/// Implicit value 17017, between LTE_L3_DEC_UNKNOWN_CODE (17016) and LTE_L3_DEC_PDU_EMPTY
		/// (17018).
		/// </summary>
		LTE_L3_DEC_RESULT_MISSING,

		/// <summary>
		/// L3 decoder does not provide desired SystemInformationCarrierInfos
		/// </summary>
		LTE_L3_DEC_PDU_EMPTY,
		/// <summary>
		/// Implicit value 17019. The eight members starting here take 17019 to 17026, so no member
		/// has the value 17027, because the next documented member is set explicitly to 17028.
		/// </summary>
		LTE_BCH_PARAM_TIME,
		LTE_BCH_PARAM_PDUS_MISSING,
		LTE_BCH_PARAM_PDU_INVALID,
		LTE_BCH_PARAM_PDU_OR_TIME_NOT_0,
		LTE_BCH_PARAM_PDU_BTS_ID_OR_TIME_NOT_0,
		LTE_INVALID_RS_SIGNAL_MEAS_MODE,
		LTE_INVALID_UP_DOWNLINK_MASK,
		LTE_INVALID_TRANSMIT_ANTENNA_MASK,

		/// <summary>
		///	no valid bandwidth
		/// </summary>
		LTE_INVALID_BANDWIDTH_CONTROL_MODE = 17028,
		/// <summary>
		/// Implicit value 17029. The four members starting here take 17029 to 17032.
		/// </summary>
		LTE_INVALID_NUMBER_OF_RBS,
		LTE_INVALID_DELAY_SPREAD,
		LTE_INVALID_MAXIMUM_SPEED,
		LTE_INVALID_RBS_IN_SUBBAND,
		/// <summary>
		/// Set explicitly to 17035, so no member has the value 17033 or 17034.
		/// LTE_INVALID_RSSI_MEAS_MODE follows as 17036.
		/// </summary>
		LTE_INVALID_FE_SELECTION_MASK = 17035,
		LTE_INVALID_RSSI_MEAS_MODE,
		/// <summary>
		/// Set explicitly to 17039, so no member has the value 17037 or 17038.
		/// LTE_INVALID_MIMO_TIME_RESOLUTION follows as 17040.
		/// </summary>
		LTE_INVALID_MIMO_MODE_MASK = 17039,
		LTE_INVALID_MIMO_TIME_RESOLUTION,
		/// <summary>
		/// Set explicitly to 17042, so no member has the value 17041. The documented LTE members
		/// after it count on from here, up to LTE_WB_DISABLED = 17062.
		/// </summary>
		LTE_INVALID_SYNC_RATIO_VALUE = 17042,

		/// <summary>
		/// frequency table not (yet) set
		/// </summary>
		LTE_FREQUENCY_TABLE_NOT_SET,

		/// <summary>
		/// no valid demodulation
		/// </summary>
		LTE_DEMOD_SETTINGS_NOT_SET,

		/// <summary>
		/// invalid TDD IF theshold
		/// </summary>
		LTE_INVALID_TDD_IF_THRESHOLD,

		/// <summary>
		/// invalid variation for special subframe
		/// </summary>
		LTE_INVALID_SPECIAL_SF_CONFIG,

		/// <summary>
		/// invalid mbms control mode; only always on or always off are supported
		/// </summary>
		LTE_INVALID_MBMS_CONFIG_CONTROL_MODE,

		/// <summary>
		/// invalid amount of MBSFN areas
		/// </summary>
		LTE_INVALID_MBSFN_AREA_ID,

		/// <summary>
		/// non-MBSFN region not valid
		/// </summary>
		LTE_INVALID_NON_MBSFN_REGION_LENGTH,

		/// <summary>
		/// invalid notification indicator
		/// </summary>
		LTE_INVALID_NOTIFICATION_INDICATOR,

		/// <summary>
		/// invalid MCCH offset
		/// </summary>
		LTE_INVALID_MCCH_OFFSET,

		/// <summary>
		/// invalid subframe allocation type
		/// </summary>
		LTE_INVALID_SF_ALLOC_INFO_BIT_MAP,

		/// <summary>
		/// invalid configured signaling MCS
		/// </summary>
		LTE_INVALID_SIGNALLING_MCS,

		/// <summary>
		/// invalid MCCH repetition period
		/// </summary>
		LTE_INVALID_MCCH_REPETITION_PERIOD,

		/// <summary>
		/// invalid MCCH modification period
		/// </summary>
		LTE_INVALID_MCCH_MODIFICATION_PERIOD,

		/// <summary>
		/// invalid subframe allocation
		/// </summary>
		LTE_INVALID_ONE_FRAME_OR_FOUR_FRAMES,

		/// <summary>
		/// invalid subbframe allocation bitmap
		/// </summary>
		LTE_INVALID_SUBFRAME_ALLOCATION_BIT_MAP,

		/// <summary>
		/// invalid radio frame allocation period
		/// </summary>
		LTE_INVALID_RADIO_FRAME_ALLOCATION_PERIOD,

		/// <summary>
		/// invlaid radio frame allocation offset
		/// </summary>
		LTE_INVALID_RADIO_FRAME_ALLOCATION_OFFSET,

		/// <summary>
		/// RS CINR measurement required
		/// </summary>
		LTE_RS_CINR_MEAS_REQUIRED_FOR_MBFSN_MEAS,

		/// <summary>
		/// MBFSN maximum subframe rate not allowed
		/// </summary>
		LTE_INVALID_MBFSN_MAX_SUBFRAME_RATE,

		/// <summary>
		/// wideband level disabled for the requested mode
		/// </summary>
		LTE_WB_DISABLED,

		/// <summary>
		/// Set explicitly to 17065, so no member has the value 17063 or 17064. LTE_RECONFIGURATION
		/// follows as 17066.
		/// </summary>
		LTE_TOA_WINDOWN_LENGTH = 17065,
                LTE_RECONFIGURATION,

		/// <summary>
		/// unknown WiMAX error
		/// </summary>
		WIMAX_UNKNOWN_ERROR = 18001,

		/// <summary>
		/// internal error
		/// </summary>
		WIMAX_INTERNAL,
		/// <summary>
		/// Implicit value 18003, after WIMAX_UNKNOWN_ERROR = 18001 and WIMAX_INTERNAL = 18002. The
		/// five members starting here take 18003 to 18007.
		/// </summary>
		WIMAX_FREQ_COUNT_OUT_OF_RANGE,
		WIMAX_FRONTEND_OUT_OF_RANGE,
		WIMAX_FREQ_OUT_OF_RANGE,
		WIMAX_INVALID_BANDWIDTH_TYPE,
		WIMAX_TRACE_MEAS_OUT_OF_RANGE,
		/// <summary>
		/// Set explicitly to 18011, so no member has a value from 18008 to 18010.
		/// </summary>
		WIMAX_BCH_LOAD = 18011,

		/// <summary>
		/// Carrier-to-Interference and Noise Ratio
		/// </summary>
		WIMAX_CINR,

		/// <summary>
		/// demodulation not selected during System Information demodulation
		/// </summary>
		WIMAX_BCH_PARAM_DEMOD_MODE_WRONG,
		/// <summary>
		/// Implicit value 18014, one past WIMAX_BCH_PARAM_DEMOD_MODE_WRONG (18013). The members
		/// starting here run to WIMAX_DEMOD_SETTINGS_NOT_SET = 18026.
		/// </summary>
		WIMAX_CHANNEL_INDEX,
		WIMAX_PDU,
		WIMAX_L3_DEC_ERROR,
		WIMAX_L3_DEC_UNKNOWN_CODE,
		WIMAX_L3_DEC_RESULT_MISSING,
		WIMAX_L3_DEC_PDU_EMPTY,
		WIMAX_BCH_PARAM_TIME,
		WIMAX_BCH_PARAM_PDUS_MISSING,
		WIMAX_BCH_PARAM_PDU_INVALID,
		WIMAX_BCH_PARAM_PDU_OR_TIME_NOT_0,
		WIMAX_BCH_PARAM_PDU_BTS_ID_OR_TIME_NOT_0,
		WIMAX_FREQUENCY_TABLE_NOT_SET,
		WIMAX_DEMOD_SETTINGS_NOT_SET,
		/// <summary>
		/// Set explicitly to 19001, which restarts counting after the WiMAX members. The GPS
		/// members starting here take 19001 to GPS_INVALID_DYNAMIC_PLATFORM_MODE = 19020.
		/// </summary>
		GPS_UNKNOWN_ERROR = 19001,
		GPS_INTERNAL,
		GPS_INVALID_MESSAGE_FORMAT,
		GPS_NMEA_FORMAT_NOT_ENABLED,
		GPS_UBLOX_FORMAT_NOT_ENABLED,
		GPS_NO_MESSAGE_AVAILABLE,
		GPS_INVALID_MESSAGE_SIZE,
		GPS_SEND_MESSAGE_FAILED,
		GPS_INVALID_SAT_NAV_SYSTEM,
		GPS_CONFIG_NOT_SET_YET,
		GPS_INIT_FAILED,
		GPS_UBLOX_ADMIN_NOT_FOUND,
		GPS_UBLOX_ADMIN_INSTANCE,
		GPS_INVALID_RESET_MODE,
		GPS_DR_NOT_SUPPORTED,
		GPS_INVALID_DIRECTION_PIN_POLARITY,
		GPS_INVALID_GYRO_ROTATION,
		GPS_INVALID_PULSE_PER_DISTANCE,
		GPS_WHEEL_TICK_OUT_OF_RANGE,
		GPS_INVALID_DYNAMIC_PLATFORM_MODE,

		/// <summary>
		/// Unknown TETRA interface error
		/// </summary>
		TETRA_UNKNOWN_ERROR = 22001,

		/// <summary>
		/// TETRA config not yet set
		/// </summary>
		TETRA_CONFIG_NOT_SET,

		/// <summary>
		/// TETRA internal error
		/// </summary>
		TETRA_INTERNAL,

		/// <summary>
		/// TETRA base frequency invalid
		/// </summary>
		TETRA_BASE_FREQ_INVALID,

		/// <summary>
		/// TETRA frequency offset invalid
		/// </summary>
		TETRA_FREQ_OFFSET_INVALID,

		/// <summary>
		/// TETRA carrier index out of range
		/// </summary>
		TETRA_CARRIER_INDEX_OUT_OF_RANGE,

		/// <summary>
		/// TETRA channel count out of range
		/// </summary>
		TETRA_CHANNEL_COUNT_OUT_OF_RANGE,

		/// <summary>
		/// TETRA invalid meas mode
		/// </summary>
		TETRA_INVALID_MEAS_MODE,

		/// <summary>
		/// TETRA invalid active meas
		/// </summary>
		TETRA_INVALID_ACTIVE_MEAS,

		/// <summary>
		/// TETRA invalid modulation mask
		/// </summary>
		TETRA_INVALID_MODULATION_MASK,

		/// <summary>
		/// TETRA invalid special setting
		/// </summary>
		TETRA_INVALID_SPECIAL_SETTINGS,

		/// <summary>
		/// TETRA MaxParAnalyzedChannels out of range
		/// </summary>
		TETRA_MAX_PAR_CHANNELS_OUT_OF_RANGE,

		/// <summary>
		/// TETRA Meas Rate out of range
		/// </summary>
		TETRA_INVALID_MEAS_RATE,

		/// <summary>
		/// TETRA Analysis Rate out of range
		/// </summary>
		TETRA_INVALID_ANALYSIS_RATE,

		/// <summary>
		/// TETRA White List Carrier Index out of range
		/// </summary>
		TETRA_WHITE_LIST_CARRIER_OUT_OF_RANGE,

		/// <summary>
		/// TETRA L3 decoder could not decode Layer3 messages
		/// </summary>
		TETRA_L3_DEC_ERROR,

		/// <summary>
		/// TETRA L3 decoder response with unknown identifier
		/// </summary>
		TETRA_L3_DEC_UNKNOWN_CODE,

		/// <summary>
		/// TETRA L3 decoder meas_request did not receive an response
		/// </summary>
		TETRA_L3_DEC_RESULT_MISSING,

		/// <summary>
		/// TETRA L3 decoder error
		/// </summary>
		TETRA_L3_DEC_PDU_EMPTY,

		/// <summary>
		/// TETRA too less associated cells received
		/// </summary>
		TETRA_BCH_PARAM_TIME,
		/// <summary>
		/// Implicit value 22021, one past TETRA_BCH_PARAM_TIME (22020). The six members starting
		/// here take 22021 to 22026, and TETRA_AUTO_DETECTION_NEEDED then takes 22027.
		/// </summary>
		TETRA_BCH_PARAM_PDUS_MISSING,
		TETRA_BCH_PARAM_PDU_INVALID,
		TETRA_BCH_PARAM_PDU_OR_TIME_NOT_0,
		TETRA_BCH_PARAM_PDU_BTS_ID_OR_TIME_NOT_0,
		TETRA_FREQUENCY_TABLE_NOT_SET,
		TETRA_DEMOD_SETTINGS_NOT_SET,

		/// <summary>
		/// TETRA ScanningFrequency level stuff 
		/// </summary>
		TETRA_AUTO_DETECTION_NEEDED,
		/// <summary>
		/// Set explicitly to 22031, so no member has a value from 22028 to 22030. The six members
		/// starting here take 22031 to 22036.
		/// </summary>
		TETRA_MIN_LEV_OUT_OF_RANGE = 22031,
		TETRA_MIN_LEV_HOLDOFFTIME_OUT_OF_RANGE,
		TETRA_MIN_LEV_HOLDOFFTIME_REF_OUT_OF_RNG,
		TETRA_MIN_DETECTION_COUNT_OUT_OF_RANGE,
		TETRA_MAX_PAR_ANALYZED_CH_OUT_OF_RANGE,
		TETRA_SIGNAL_THRESHOLD_OUT_OF_RANGE,
		/// <summary>
		/// Set explicitly to 22041, so no member has a value from 22037 to 22040. The four members
		/// starting here take 22041 to 22044, well below the explicit 22081.
		/// </summary>
		TETRA_INT_MIN_SNR_OUT_OF_RANGE = 22041,
		TETRA_INT_MIN_LEV_OUT_OF_RANGE,
		TETRA_INT_MIN_PHASE_ERR_OUT_OF_RANGE,
		TETRA_INT_ACCU_QUAL_THD_OUT_OF_RANGE,

		/// <summary>
		/// TETRA result carrier index out of range
		/// </summary>
		TETRA_CARRIER_INDEX_OF_RANGE = 22081,

		/// <summary>
		/// invalid channel index received
		/// </summary>
		TETRA_CHANNEL_INDEX,

		/// <summary>
		/// TETRA Signal-to-Interference and Noise Ratio
		/// </summary>
		TETRA_SINR,

		/// <summary>
		/// demodulation not selected during config
		/// </summary>
		TETRA_BCH_PARAM_DEMOD_MODE_WRONG,

		/// <summary>
		/// TETRA PDU not valid
		/// </summary>
		TETRA_PDU,

		/// <summary>
		/// IOT amount of frequencies out of range
		/// </summary>
		IOT_FREQ_COUNT_OUT_OF_RANGE = 23001,

		/// <summary>
		/// IOT no frequency table
		/// </summary>
		IOT_FREQUENCY_TABLE_NOT_SET,

		/// <summary>
		/// IOT invalid symbols  
		/// </summary>
		IOT_INVALID_SYMBOLS_PER_SLOT,

		/// <summary>
		/// IOT invalid operation mode; auto not supported
		/// </summary>
		IOT_INVALID_OPERATION_MODE,

		/// <summary>
		/// IOT frequency out of range
		/// </summary>
		IOT_FREQ_OUT_OF_RANGE,

		/// <summary>
		/// IOT invalid amount of RS averaging blocks
		/// </summary>
		IOT_INVALID_AVG_BLOCK_COUNT,

		/// <summary>
		/// IOT Signal-to-Interference and Noise Ratio
		/// </summary>
		IOT_SINR = 23008,

		/// <summary>
		/// demodulation mode not selected during config
		/// </summary>
		IOT_BCH_PARAM_DEMOD_MODE_WRONG,

		/// <summary>
		/// invalid channel index
		/// </summary>
		IOT_CHANNEL_INDEX,

		/// <summary>
		/// IOT invalid PDU
		/// </summary>
		IOT_PDU,

		/// <summary>
		/// IOT L3 decoder error
		/// </summary>
		IOT_L3_DEC_ERROR,

		/// <summary>
		/// IOT L3 decoder error invalid result
		/// </summary>
		IOT_L3_DEC_UNKNOWN_CODE,

		/// <summary>
		/// IOT L3 decoder error
		/// </summary>
		IOT_L3_DEC_RESULT_MISSING,

		/// <summary>
		/// IOT L3 decoder error settings missing
		/// </summary>
		IOT_L3_DEC_PDU_EMPTY,

		/// <summary>
		/// IOT received something strange
		/// </summary>
		IOT_BCH_PARAM_TIME,
		/// <summary>
		/// Implicit value 23017, one past IOT_BCH_PARAM_TIME (23016). The four members starting
		/// here take 23017 to 23020, so no member has the value 23021, because
		/// IOT_DEMOD_SETTINGS_NOT_SET is set explicitly to 23022.
		/// </summary>
		IOT_BCH_PARAM_PDUS_MISSING,
		IOT_BCH_PARAM_PDU_INVALID,
		IOT_BCH_PARAM_PDU_OR_TIME_NOT_0,
		IOT_BCH_PARAM_PDU_BTS_ID_OR_TIME_NOT_0,

		/// <summary>
		/// IOT DemodSettings not set
		/// </summary>
		IOT_DEMOD_SETTINGS_NOT_SET = 23022,
                /// <summary>
                /// Implicit value 23023, one past IOT_DEMOD_SETTINGS_NOT_SET.
                /// </summary>
                IOT_RECONFIGURATION,

		/// <summary>
		/// unknown NR error
		/// </summary>
		NR_UNKNOWN_ERROR = 26001,

		/// <summary>
		/// NR internal error
		/// </summary>
		NR_INTERNAL,
		/// <summary>
		/// Implicit value 26003, after NR_UNKNOWN_ERROR = 26001 and NR_INTERNAL = 26002. The nine
		/// members starting here run to NR_BCH_LOAD = 26011.
		/// </summary>
		NR_FREQ_COUNT_OUT_OF_RANGE,
		NR_FREQ_OUT_OF_RANGE,
		NR_INVALID_MEAS_MODE,
		NR_INVALID_BLOCK_TYPE,
		NR_INVALID_SSB_PERIOD,
		NR_INVALID_SSB_MAPPING,
		NR_INVALID_BEAM_INDEX,
		NR_INVALID_SYNC_POWER_RATIO,
		NR_BCH_LOAD,

		/// <summary>
		/// Signal-to-Interference and Noise Ratio
		/// </summary>
		NR_SINR,

		/// <summary>
		/// demodulation not selected during System Information demodulation
		/// </summary>
		NR_BCH_PARAM_DEMOD_MODE_WRONG,
		/// <summary>
		/// Implicit value 26014, one past NR_BCH_PARAM_DEMOD_MODE_WRONG (26013). The members
		/// starting here run to NR_INVALID_TAE_SETTINGS = 26031, which must stay below
		/// NRACD_UNKNOWN_ERROR = 27001.
		/// </summary>
		NR_CHANNEL_INDEX,
		NR_PDU,
		NR_L3_DEC_ERROR,
		NR_L3_DEC_UNKNOWN_CODE,
		NR_L3_DEC_RESULT_MISSING,
		NR_L3_DEC_PDU_EMPTY,
		NR_BCH_PARAM_TIME,
		NR_BCH_PARAM_PDUS_MISSING,
		NR_BCH_PARAM_PDU_INVALID,
		NR_BCH_PARAM_PDU_OR_TIME_NOT_0,
		NR_BCH_PARAM_PDU_BTS_ID_OR_TIME_NOT_0,
		NR_FREQUENCY_TABLE_NOT_SET,
		NR_DEMOD_SETTINGS_NOT_SET,
		NR_INVALID_MEAS_RATE,
		NR_INVALID_FRAME_STRUCTURE_TYPE,
		NR_RECONFIGURATION,
		NR_INVALID_SFN_REPETITION_PERIOD,
		NR_INVALID_TAE_SETTINGS,

		/// <summary>
		/// NRACD unknown error
		/// </summary>
		NRACD_UNKNOWN_ERROR = 27001,

		/// <summary>
		/// NRACD internal error
		/// </summary>
		NRACD_INTERNAL,

		/// <summary>
		/// NRACD Monitoring interval count out of range
		/// </summary>
		NRACD_INTERVAL_COUNT_OUT_OF_RANGE,

		/// <summary>
		/// NRACD invalid frequency
		/// </summary>
		NRACD_FREQ_OUT_OF_RANGE,

		/// <summary>
		/// NRACD invalid SSB period
		/// </summary>
		NRACD_INVALID_SSB_PERIOD,

		/// <summary>
		/// NRACD invalid SSB pattern value
		/// </summary>
		NRACD_INVALID_SSB_PATTERN,

		/// <summary>
		/// NRACD invalid SSB mapping value
		/// </summary>
		NRACD_INVALID_SSB_MAPPING,

		/// <summary>
		/// NRACD interval table is not valid
		/// </summary>
		NRACD_INTERVAL_TABLE_NOT_SET,

		/// <summary>
		/// NRACD invalid measurement rate
		/// </summary>
		NRACD_INVALID_MEAS_RATE,

		/// <summary>
		/// IOTACD unknown error
		/// </summary>
		IOTACD_UNKNOWN_ERROR = 28001,

		/// <summary>
		/// IOTACD internal error
		/// </summary>
		IOTACD_INTERNAL,

		/// <summary>
		/// IOTACD interval count out of range
		/// </summary>
		IOTACD_INTERVAL_COUNT_OUT_OF_RANGE,

		/// <summary>
		/// IOTACD frequency out of range
		/// </summary>
		IOTACD_FREQ_OUT_OF_RANGE,

		/// <summary>
		/// IOTACD interval table is not valid
		/// </summary>
		IOTACD_INTERVAL_TABLE_NOT_SET,

		/// <summary>
		/// IOTACD invalid measurement rate
		/// </summary>
		IOTACD_INVALID_MEAS_RATE,

		/// <summary>
		/// FASTACD unknown error
		/// </summary>
		FASTACD_UNKNOWN_ERROR = 29001,

		/// <summary>
		/// FASTACD internal error
		/// </summary>
		FASTACD_INTERNAL,

		/// <summary>
		/// FASTACD unsupported technology
		/// </summary>
		FASTACD_UNSUPPORTED_TECHNOLOGY,

		/// <summary>
		/// FASTACD invalid settings
		/// </summary>
		FASTACD_SETTINGS_INVALID,

		/// <summary>
		/// FASTACD frequency out of range
		/// </summary>
		FASTACD_FREQ_OUT_OF_RANGE,

		/// <summary>
		/// ACD unknown error
		/// </summary>
		ACD_UNKNOWN_ERROR = 30001,

		/// <summary>
		/// ACD internal error
		/// </summary>
		ACD_INTERNAL,

		/// <summary>
		/// ACD settings not set
		/// </summary>
		ACD_SETTINGS_NOT_SET,

		/// <summary>
		/// ACD TEC count out of range
		/// </summary>
		ACD_TEC_COUNT_OUT_OF_RANGE,

		/// <summary>
		/// ACD invalid measurement mode
		/// </summary>
		ACD_MEAS_MODE,

		/// <summary>
		/// ACD invalid sensitivity
		/// </summary>
		ACD_SENSITIVITY,

		/// <summary>
		/// ACD trials out of range
		/// </summary>
		ACD_TRIALS_OUT_OF_RANGE,

		/// <summary>
		/// ACD invalid technology
		/// </summary>
		ACD_UNSUPPORTED_TECHNOLOGY,

		/// <summary>
		/// ACD measurement not possible ROMES is running (as server)
		/// </summary>
		ACD_ROMES_IS_RUNNING,

		/// <summary>
		/// ACD invalid settings
		/// </summary>
		ACD_SETTINGS_INVALID
	}
}
