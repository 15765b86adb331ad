/*
 * Converts CDMA settings, requests and results between managed objects and native structs, and
 * wraps a native CDMA measurement interface that relies on those conversions. Convert2Cpp
 * overloads write managed values into native structs supplied by the caller and take NativeHeap
 * memory for variable-length tables. Convert2M overloads deep-copy native data into new managed
 * objects and return null for a null pointer. Each interface method creates a CViComError on the
 * stack and passes its address to the native call inside a CViComErrorConverter using block,
 * converting inputs before that call and outputs after it. Methods that convert inputs call
 * CleanUp in a finally block, and listener registration keeps the native listener in a handle
 * owned by this interface.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
// The missing halves of the CDMA converter and interface (conventions: ../Native/NativeCore.cs)

namespace VelreFen.ViCom.Net.CDMA
{
  public partial class DataConverterCViComCdmaInterfaceData
  {
  /// <summary>
  /// Fills the caller's native struct in place and returns that same pointer, so the call can be
  /// nested or ignored.
  /// </summary>
  unsafe public VelreFen.ViCom.CDMA.SChannelSettings* Convert2Cpp(VelreFen.ViCom.CDMA.SChannelSettings* returnValue, SChannelSettings inputValue)
  {
    if (inputValue.dwCount != 0)
    {
      // The native table holds dwCount entries and is taken from NativeHeap only when dwCount is
      // non-zero. The loop stops at the shorter of dwCount and the managed array and skips null
      // entries. For example, dwCount 3 with a two-element array allocates three slots and writes
      // indices 0 and 1, each through the SFrequencySetting overload, which allocates its own
      // PN-offset table.
      returnValue->pTableOfFrequencySetting = (VelreFen.ViCom.CDMA.SFrequencySetting*)NativeHeap.Alloc((int)inputValue.dwCount * sizeof(VelreFen.ViCom.CDMA.SFrequencySetting));
      for (int i = 0; inputValue.pTableOfFrequencySetting != null && i < inputValue.pTableOfFrequencySetting.Length && i < inputValue.dwCount; i++)
        if (inputValue.pTableOfFrequencySetting[i] != null)
          Convert2Cpp(&returnValue->pTableOfFrequencySetting[i], inputValue.pTableOfFrequencySetting[i]);
    }
    // These are copied from the input as given; dwCount is not recomputed from the number of
    // elements actually written.
    returnValue->dwMeasRatePer1000Sec = inputValue.dwMeasRatePer1000Sec;
    returnValue->dwCount = inputValue.dwCount;
    returnValue->dwFrontEndSelectionMask = inputValue.dwFrontEndSelectionMask;
    return returnValue;
  }

  unsafe public VelreFen.ViCom.CDMA.SDemodulationSettings* Convert2Cpp(VelreFen.ViCom.CDMA.SDemodulationSettings* returnValue, SDemodulationSettings inputValue)
  {
    returnValue->lEcToIoThresholdInDB100_for_CDMA = inputValue.lEcToIoThresholdInDB100_for_CDMA;
    returnValue->lEcToIoThresholdInDB100_for_EVDO = inputValue.lEcToIoThresholdInDB100_for_EVDO;
    returnValue->dwFrontEndSelectionMask = inputValue.dwFrontEndSelectionMask;
    // The start-measurement requests are embedded in the native struct, so they are converted into
    // that field's own address. When the managed value is null, the field keeps what the caller's
    // struct held, which is all zero for a struct created with new.
    if (inputValue.sStartMeasurementRequests != null)
      Convert2Cpp(&returnValue->sStartMeasurementRequests, inputValue.sStartMeasurementRequests);
    return returnValue;
  }

  unsafe public VelreFen.ViCom.CDMA.SDemodRequests* Convert2Cpp(VelreFen.ViCom.CDMA.SDemodRequests* returnValue, SDemodRequests inputValue)
  {
    returnValue->dwCountOfRequests = inputValue.dwCountOfRequests;
    if (inputValue.dwCountOfRequests != 0)
    {
      // The count is written first, and a request array of dwCountOfRequests entries is allocated
      // only for a non-zero count. The fill loop is bounded by both the count and the managed
      // array length, and it leaves null managed entries unwritten.
      returnValue->pDemodRequests = (VelreFen.ViCom.CDMA.SDemodRequests.SDemodRequest*)NativeHeap.Alloc((int)inputValue.dwCountOfRequests * sizeof(VelreFen.ViCom.CDMA.SDemodRequests.SDemodRequest));
      for (int i = 0; inputValue.pDemodRequests != null && i < inputValue.pDemodRequests.Length && i < inputValue.dwCountOfRequests; i++)
        if (inputValue.pDemodRequests[i] != null)
          Convert2Cpp(&returnValue->pDemodRequests[i], inputValue.pDemodRequests[i]);
    }
    return returnValue;
  }

  unsafe public VelreFen.ViCom.CDMA.SL3DecoderRequest* Convert2Cpp(VelreFen.ViCom.CDMA.SL3DecoderRequest* returnValue, SL3DecoderRequest inputValue)
  {
    if (inputValue.PduSpec != null)
      Convert2Cpp(&returnValue->PduSpec, inputValue.PduSpec);
    returnValue->dwBitCount = inputValue.dwBitCount;
    // The bit stream is stored as whole bytes, and (dwBitCount + 7) / 8 rounds up. So 13 bits need
    // 2 bytes, 16 bits need 2, and 0 bits allocate nothing and leave pbBitStream as the caller set
    // it.
    if (((inputValue.dwBitCount + 7) / 8) != 0)
    {
      returnValue->pbBitStream = (byte*)NativeHeap.Alloc((int)((inputValue.dwBitCount + 7) / 8) * sizeof(byte));
      // At most the rounded byte count is copied, fewer if the managed array is shorter, and none
      // if it is null.
      for (int i = 0; inputValue.pbBitStream != null && i < inputValue.pbBitStream.Length && i < ((inputValue.dwBitCount + 7) / 8); i++)
        returnValue->pbBitStream[i] = (byte)inputValue.pbBitStream[i];
    }
    return returnValue;
  }

  unsafe public VelreFen.ViCom.CDMA.SFrequencySetting* Convert2Cpp(VelreFen.ViCom.CDMA.SFrequencySetting* returnValue, SFrequencySetting inputValue)
  {
    returnValue->dCenterFrequencyInHz = inputValue.dCenterFrequencyInHz;
    if (SFrequencySetting.dwFixCountOfPNOffsetArbitraryLimits != 0)
    {
      // The native PN-offset table always has the fixed length
      // dwFixCountOfPNOffsetArbitraryLimits, whatever the managed array's length. It is allocated
      // whenever that constant is non-zero and filled only as far as the managed table reaches.
      returnValue->bTableOfPNOffsetArbitraryLimitation = (bool*)NativeHeap.Alloc((int)SFrequencySetting.dwFixCountOfPNOffsetArbitraryLimits * sizeof(bool));
      for (int i = 0; inputValue.bTableOfPNOffsetArbitraryLimitation != null && i < inputValue.bTableOfPNOffsetArbitraryLimitation.Length && i < SFrequencySetting.dwFixCountOfPNOffsetArbitraryLimits; i++)
        returnValue->bTableOfPNOffsetArbitraryLimitation[i] = (bool)inputValue.bTableOfPNOffsetArbitraryLimitation[i];
    }
    returnValue->bIsEvdoFrequency = inputValue.bIsEvdoFrequency;
    return returnValue;
  }

  unsafe public void CleanUp(VelreFen.ViCom.CDMA.SFrequencySetting* returnValue, SFrequencySetting inputValue)
  {
    // Frees only the PN-offset table that the Convert2Cpp overload above allocated; the managed
    // argument is not read.
    NativeHeap.Free(returnValue->bTableOfPNOffsetArbitraryLimitation);
  }

  unsafe public VelreFen.ViCom.CDMA.SDemodRequests.SDemodRequest* Convert2Cpp(VelreFen.ViCom.CDMA.SDemodRequests.SDemodRequest* returnValue, SDemodRequests.SDemodRequest inputValue)
  {
    returnValue->dwChannelIndex = inputValue.dwChannelIndex;
    // The PDU specification is embedded in the native request, so it is written into the struct's
    // own field, and only when a managed one is present.
    if (inputValue.PduSpec != null)
      Convert2Cpp(&returnValue->PduSpec, inputValue.PduSpec);
    // The mode is cast to the native enum by numeric value, the same convention used for every
    // enum in these converters.
    returnValue->eDemodulationMode = (VelreFen.ViCom.CDMA.DemodMode.Type)inputValue.eDemodulationMode;
    returnValue->wRepetitionDelayIn100ms = inputValue.wRepetitionDelayIn100ms;
    returnValue->wBtsId = inputValue.wBtsId;
    return returnValue;
  }

  unsafe public VelreFen.ViCom.CDMA.SPduSpec* Convert2Cpp(VelreFen.ViCom.CDMA.SPduSpec* returnValue, SPduSpec inputValue)
  {
    returnValue->ePDU = (VelreFen.ViCom.CDMA.Pdu.Type)inputValue.ePDU;
    returnValue->eChannelType = (VelreFen.ViCom.CDMA.ChannelType.Type)inputValue.eChannelType;
    returnValue->eEvdoProtocol = (VelreFen.ViCom.CDMA.EvdoProtocol.Type)inputValue.eEvdoProtocol;
    return returnValue;
  }

  unsafe public SSettings Convert2M(VelreFen.ViCom.CDMA.SSettings* inputValue)
  {
    if (inputValue == null)
      return null;
    SSettings returnValue = new SSettings();
    returnValue.dwReceiverIndex = inputValue->dwReceiverIndex;
    returnValue.eTimeBaseSynchronisationMode = (TimeBaseSynchronisationMode.Type)inputValue->eTimeBaseSynchronisationMode;
    // Buffer depth, channel, PPS, velocity, demodulation and EVDO settings are embedded in the
    // native struct and passed by field address. Those pointers are never null, so every one of
    // these managed sub-objects is created for a non-null input.
    returnValue.ResultBufferDepth = Convert2M(&inputValue->ResultBufferDepth);
    returnValue.ChannelSettings = Convert2M(&inputValue->ChannelSettings);
    returnValue.PPSSettings = Convert2M(&inputValue->PPSSettings);
    returnValue.MaxVelocity = Convert2M(&inputValue->MaxVelocity);
    returnValue.eSyncChannelDemodulationMode = (SyncChannelDemodulationMode.Type)inputValue->eSyncChannelDemodulationMode;
    returnValue.DemodulationSettings = Convert2M(&inputValue->DemodulationSettings);
    returnValue.EvdoSettings = Convert2M(&inputValue->EvdoSettings);
    return returnValue;
  }

  unsafe public SMeasResult Convert2M(VelreFen.ViCom.CDMA.SMeasResult* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult returnValue = new SMeasResult();
    // Attenuation, time-base synchronisation and the demodulation, sync-channel and
    // time-estimation results are native pointers. Each goes to an overload that returns null for
    // a null pointer, so absent parts stay null in the managed result.
    returnValue.pTSMxAttenuation = Convert2M(inputValue->pTSMxAttenuation);
    returnValue.pTimeBaseSynchronisation = Convert2M(inputValue->pTimeBaseSynchronisation);
    returnValue.dwChannelIndex = inputValue->dwChannelIndex;
    returnValue.dwPcTimeStampInMs = inputValue->dwPcTimeStampInMs;
    returnValue.u64DeviceTimeInNs = inputValue->u64DeviceTimeInNs;
    // A null pointer becomes a null short? and otherwise the pointed-to value is copied. The same
    // applies to the TSMU measurement time below, so no native pointer survives into the result.
    returnValue.psAverageInbandPowerInDBm100 = inputValue->psAverageInbandPowerInDBm100 == null ? (short?)null : *inputValue->psAverageInbandPowerInDBm100;
    returnValue.pdTsmuMeasTimeInSec = inputValue->pdTsmuMeasTimeInSec == null ? (double?)null : *inputValue->pdTsmuMeasTimeInSec;
    // The list is always created and stays empty when the native list pointer is null or
    // dwCountOfFPichCirs is 0. Each entry is converted through its address inside the native
    // array.
    returnValue.ListOfFPichCirs = new List<SMeasResult.SFPichCir>();
    for (int i = 0; inputValue->ListOfFPichCirs != null && i < inputValue->dwCountOfFPichCirs; i++)
      returnValue.ListOfFPichCirs.Add(Convert2M(&inputValue->ListOfFPichCirs[i]));
    returnValue.pSyncChannelDemodulationResult = Convert2M(inputValue->pSyncChannelDemodulationResult);
    returnValue.pDemodResult = Convert2M(inputValue->pDemodResult);
    returnValue.pTimeEstimationResult = Convert2M(inputValue->pTimeEstimationResult);
    // Measurement rates follow the same rule: an empty list when absent, never null.
    returnValue.ListMeasurementRates = new List<SMeasurementRate>();
    for (int i = 0; inputValue->ListMeasurementRates != null && i < inputValue->dwCountOfMeasurementRates; i++)
      returnValue.ListMeasurementRates.Add(Convert2M(&inputValue->ListMeasurementRates[i]));
    return returnValue;
  }

  unsafe public SResultBufferDepth Convert2M(VelreFen.ViCom.SResultBufferDepth* inputValue)
  {
    if (inputValue == null)
      return null;
    SResultBufferDepth returnValue = new SResultBufferDepth();
    returnValue.dwValue = inputValue->dwValue;
    return returnValue;
  }

  unsafe public SChannelSettings Convert2M(VelreFen.ViCom.CDMA.SChannelSettings* inputValue)
  {
    if (inputValue == null)
      return null;
    SChannelSettings returnValue = new SChannelSettings();
    // The managed table is null when the native pointer is null, and otherwise has dwCount
    // elements, each converted from its native slot.
    returnValue.pTableOfFrequencySetting = inputValue->pTableOfFrequencySetting == null ? null : new SFrequencySetting[inputValue->dwCount];
    for (int i = 0; inputValue->pTableOfFrequencySetting != null && i < inputValue->dwCount; i++)
      returnValue.pTableOfFrequencySetting[i] = Convert2M(&inputValue->pTableOfFrequencySetting[i]);
    returnValue.dwMeasRatePer1000Sec = inputValue->dwMeasRatePer1000Sec;
    // dwCount is copied in either case, so a non-zero count can accompany a null table.
    returnValue.dwCount = inputValue->dwCount;
    returnValue.dwFrontEndSelectionMask = inputValue->dwFrontEndSelectionMask;
    return returnValue;
  }

  unsafe public SPPSSettings Convert2M(VelreFen.ViCom.CDMA.SPPSSettings* inputValue)
  {
    if (inputValue == null)
      return null;
    SPPSSettings returnValue = new SPPSSettings();
    returnValue.iDelayOfPPSFallingEdgeIn100ns = inputValue->iDelayOfPPSFallingEdgeIn100ns;
    return returnValue;
  }

  unsafe public SMaxVelocity Convert2M(VelreFen.ViCom.CDMA.SMaxVelocity* inputValue)
  {
    if (inputValue == null)
      return null;
    SMaxVelocity returnValue = new SMaxVelocity();
    returnValue.dMaxVelocityInKmPerHour = inputValue->dMaxVelocityInKmPerHour;
    return returnValue;
  }

  unsafe public SDemodulationSettings Convert2M(VelreFen.ViCom.CDMA.SDemodulationSettings* inputValue)
  {
    if (inputValue == null)
      return null;
    SDemodulationSettings returnValue = new SDemodulationSettings();
    returnValue.lEcToIoThresholdInDB100_for_CDMA = inputValue->lEcToIoThresholdInDB100_for_CDMA;
    returnValue.lEcToIoThresholdInDB100_for_EVDO = inputValue->lEcToIoThresholdInDB100_for_EVDO;
    returnValue.dwFrontEndSelectionMask = inputValue->dwFrontEndSelectionMask;
    returnValue.sStartMeasurementRequests = Convert2M(&inputValue->sStartMeasurementRequests);
    return returnValue;
  }

  unsafe public SEvdoControlSettings Convert2M(VelreFen.ViCom.CDMA.SEvdoControlSettings* inputValue)
  {
    if (inputValue == null)
      return null;
    SEvdoControlSettings returnValue = new SEvdoControlSettings();
    returnValue.dwMeasRatePer1000Sec = inputValue->dwMeasRatePer1000Sec;
    returnValue.bStopCdma2000AfterSync = inputValue->bStopCdma2000AfterSync;
    returnValue.dwFullSyncRatePer1000Sec = inputValue->dwFullSyncRatePer1000Sec;
    returnValue.dwShortSyncRatePer1000Sec = inputValue->dwShortSyncRatePer1000Sec;
    returnValue.dwShortSyncRangeInChips = inputValue->dwShortSyncRangeInChips;
    return returnValue;
  }

  unsafe public STSMxAttenuation Convert2M(VelreFen.ViCom.STSMxAttenuation* inputValue)
  {
    if (inputValue == null)
      return null;
    STSMxAttenuation returnValue = new STSMxAttenuation();
    returnValue.eMode = (STSMxAttenuation.AttMode.Type)inputValue->eMode;
    returnValue.eReason = (STSMxAttenuation.AttReason.Type)inputValue->eReason;
    return returnValue;
  }

  unsafe public STimeBaseSynchronisation Convert2M(VelreFen.ViCom.STimeBaseSynchronisation* inputValue)
  {
    if (inputValue == null)
      return null;
    STimeBaseSynchronisation returnValue = new STimeBaseSynchronisation();
    returnValue.eTimeBaseSynchronisationMode = (TimeBaseSynchronisationMode.Type)inputValue->eTimeBaseSynchronisationMode;
    returnValue.lEstimatedTimeBaseCorrectionInNanoSecPerSec = inputValue->lEstimatedTimeBaseCorrectionInNanoSecPerSec;
    returnValue.lPcTimeStampOfLastChangeInMs = inputValue->lPcTimeStampOfLastChangeInMs;
    returnValue.lReceiverTemperatureInDegree100 = inputValue->lReceiverTemperatureInDegree100;
    return returnValue;
  }

  unsafe public SMeasResult.SFPichCir Convert2M(VelreFen.ViCom.CDMA.SMeasResult.SFPichCir* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.SFPichCir returnValue = new SMeasResult.SFPichCir();
    // The extended PN offset is embedded in each CIR entry and so is always converted. In
    // contrast, each peak below carries it as a pointer that may be null.
    returnValue.ExtendedPNOffset = Convert2M(&inputValue->ExtendedPNOffset);
    returnValue.dwTimeDelayInCirSamples = inputValue->dwTimeDelayInCirSamples;
    // The frame time-of-arrival offset becomes a float? that is null when the native pointer is
    // null.
    returnValue.pfFrameToaOffsetToPpsInSec = inputValue->pfFrameToaOffsetToPpsInSec == null ? (float?)null : *inputValue->pfFrameToaOffsetToPpsInSec;
    returnValue.dwCountOfCodePowerValues = inputValue->dwCountOfCodePowerValues;
    // Code powers are copied into a new array of dwCountOfCodePowerValues elements, and only when
    // the native pointer is set.
    returnValue.psCodePowerInDBm100 = inputValue->psCodePowerInDBm100 == null ? null : new short[inputValue->dwCountOfCodePowerValues];
    for (int i = 0; inputValue->psCodePowerInDBm100 != null && i < inputValue->dwCountOfCodePowerValues; i++)
      returnValue.psCodePowerInDBm100[i] = inputValue->psCodePowerInDBm100[i];
    returnValue.sInbandPowerInDBm100 = inputValue->sInbandPowerInDBm100;
    returnValue.sRSCPInDBm100 = inputValue->sRSCPInDBm100;
    // The peak list is always created and stays empty when the native list is null or
    // dwCountOfPeaks is 0.
    returnValue.ListOfPeaks = new List<SMeasResult.SFPichCir.SPeakInfo>();
    for (int i = 0; inputValue->ListOfPeaks != null && i < inputValue->dwCountOfPeaks; i++)
      returnValue.ListOfPeaks.Add(Convert2M(&inputValue->ListOfPeaks[i]));
    return returnValue;
  }

  unsafe public SMeasResult.SSyncChannelDemodulationResult Convert2M(VelreFen.ViCom.CDMA.SMeasResult.SSyncChannelDemodulationResult* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.SSyncChannelDemodulationResult returnValue = new SMeasResult.SSyncChannelDemodulationResult();
    returnValue.bP_REV = inputValue->bP_REV;
    returnValue.bMIN_P_REV = inputValue->bMIN_P_REV;
    returnValue.wSID = inputValue->wSID;
    returnValue.wNID = inputValue->wNID;
    returnValue.wPILOT_PN = inputValue->wPILOT_PN;
    returnValue.l64LC_STATE = inputValue->l64LC_STATE;
    returnValue.w64SYS_TIME = inputValue->w64SYS_TIME;
    returnValue.bLP_SEC = inputValue->bLP_SEC;
    returnValue.bLTM_OFF = inputValue->bLTM_OFF;
    returnValue.bDAYLT = inputValue->bDAYLT;
    returnValue.bPRAT = inputValue->bPRAT;
    returnValue.wCDMA_FREQ = inputValue->wCDMA_FREQ;
    returnValue.wEXT_CDMA_FREQ = inputValue->wEXT_CDMA_FREQ;
    returnValue.bSR1_BCCH_NON_TD_INCL = inputValue->bSR1_BCCH_NON_TD_INCL;
    returnValue.bSR1_TD_INCL = inputValue->bSR1_TD_INCL;
    returnValue.SR3_INCL = inputValue->SR3_INCL;
    returnValue.bDS_INCL = inputValue->bDS_INCL;
    returnValue.dwCountOfReceivedBitsWithError = inputValue->dwCountOfReceivedBitsWithError;
    returnValue.dwCountOfAllReceivedBits = inputValue->dwCountOfAllReceivedBits;
    return returnValue;
  }

  unsafe public SMeasResult.SDemodResult Convert2M(VelreFen.ViCom.CDMA.SMeasResult.SDemodResult* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.SDemodResult returnValue = new SMeasResult.SDemodResult();
    returnValue.dwChannelIndex = inputValue->dwChannelIndex;
    returnValue.wBtsId = inputValue->wBtsId;
    returnValue.wFirstBtsId = inputValue->wFirstBtsId;
    returnValue.PduSpec = Convert2M(&inputValue->PduSpec);
    returnValue.dwBitCount = inputValue->dwBitCount;
    // Byte length rounds the bit count up, as in the request conversion. For example, 17 bits give
    // a 3-byte array, and 0 bits with a non-null pointer give an empty one.
    returnValue.pbBitStream = inputValue->pbBitStream == null ? null : new byte[((inputValue->dwBitCount + 7) / 8)];
    for (int i = 0; inputValue->pbBitStream != null && i < ((inputValue->dwBitCount + 7) / 8); i++)
      returnValue.pbBitStream[i] = inputValue->pbBitStream[i];
    returnValue.dwStartTime = inputValue->dwStartTime;
    returnValue.dwStopTime = inputValue->dwStopTime;
    return returnValue;
  }

  unsafe public SMeasResult.STimeEstimationResult Convert2M(VelreFen.ViCom.CDMA.SMeasResult.STimeEstimationResult* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.STimeEstimationResult returnValue = new SMeasResult.STimeEstimationResult();
    returnValue.bGpsPpsWasAvailable = inputValue->bGpsPpsWasAvailable;
    // The estimation method is cast by numeric value into the nested managed enum type.
    returnValue.eOffsetEstimationMethod = (SMeasResult.STimeEstimationResult.etOffsetEstimationMethod)inputValue->eOffsetEstimationMethod;
    returnValue.dwAgeOfDemodulationInMs = inputValue->dwAgeOfDemodulationInMs;
    returnValue.dwAgeOfGpsPpsInMs = inputValue->dwAgeOfGpsPpsInMs;
    returnValue.lMeasuredPPSDelayInNs = inputValue->lMeasuredPPSDelayInNs;
    return returnValue;
  }

  unsafe public SMeasurementRate Convert2M(VelreFen.ViCom.SMeasurementRate* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasurementRate returnValue = new SMeasurementRate();
    returnValue.eMeasRateType = (SMeasurementRate.MeasRateType.Type)inputValue->eMeasRateType;
    returnValue.dwCountOfMeasurements = inputValue->dwCountOfMeasurements;
    returnValue.dStartTimeInSec = inputValue->dStartTimeInSec;
    returnValue.dEndTimeInSec = inputValue->dEndTimeInSec;
    returnValue.dwMeasRateInMilliHz = inputValue->dwMeasRateInMilliHz;
    return returnValue;
  }

  unsafe public SFrequencySetting Convert2M(VelreFen.ViCom.CDMA.SFrequencySetting* inputValue)
  {
    if (inputValue == null)
      return null;
    SFrequencySetting returnValue = new SFrequencySetting();
    returnValue.dCenterFrequencyInHz = inputValue->dCenterFrequencyInHz;
    // The managed table length is fixed by dwFixCountOfPNOffsetArbitraryLimits, not by anything in
    // the native struct, and the same number of native booleans is read.
    returnValue.bTableOfPNOffsetArbitraryLimitation = inputValue->bTableOfPNOffsetArbitraryLimitation == null ? null : new bool[SFrequencySetting.dwFixCountOfPNOffsetArbitraryLimits];
    for (int i = 0; inputValue->bTableOfPNOffsetArbitraryLimitation != null && i < SFrequencySetting.dwFixCountOfPNOffsetArbitraryLimits; i++)
      returnValue.bTableOfPNOffsetArbitraryLimitation[i] = inputValue->bTableOfPNOffsetArbitraryLimitation[i];
    returnValue.bIsEvdoFrequency = inputValue->bIsEvdoFrequency;
    return returnValue;
  }

  unsafe public SDemodRequests Convert2M(VelreFen.ViCom.CDMA.SDemodRequests* inputValue)
  {
    if (inputValue == null)
      return null;
    SDemodRequests returnValue = new SDemodRequests();
    returnValue.dwCountOfRequests = inputValue->dwCountOfRequests;
    // The request array is null when the native pointer is null, and otherwise has
    // dwCountOfRequests elements.
    returnValue.pDemodRequests = inputValue->pDemodRequests == null ? null : new SDemodRequests.SDemodRequest[inputValue->dwCountOfRequests];
    for (int i = 0; inputValue->pDemodRequests != null && i < inputValue->dwCountOfRequests; i++)
      returnValue.pDemodRequests[i] = Convert2M(&inputValue->pDemodRequests[i]);
    return returnValue;
  }

  unsafe public SMeasResult.SExtendedPNOffset Convert2M(VelreFen.ViCom.CDMA.SMeasResult.SExtendedPNOffset* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.SExtendedPNOffset returnValue = new SMeasResult.SExtendedPNOffset();
    returnValue.wPNOffset = inputValue->wPNOffset;
    returnValue.wIndicator = inputValue->wIndicator;
    returnValue.bOffsetSourceIsSyncChannelDemodulation = inputValue->bOffsetSourceIsSyncChannelDemodulation;
    returnValue.bOffsetSourceIsTimeEstimation = inputValue->bOffsetSourceIsTimeEstimation;
    return returnValue;
  }

  unsafe public SMeasResult.SFPichCir.SPeakInfo Convert2M(VelreFen.ViCom.CDMA.SMeasResult.SFPichCir.SPeakInfo* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.SFPichCir.SPeakInfo returnValue = new SMeasResult.SFPichCir.SPeakInfo();
    // The peak's extended PN offset is a pointer here, so it comes back null when the native side
    // left it unset.
    returnValue.pExtendedPNOffset = Convert2M(inputValue->pExtendedPNOffset);
    returnValue.dwTimeDelayInCirSamples = inputValue->dwTimeDelayInCirSamples;
    returnValue.sPeakPowerInDBm100 = inputValue->sPeakPowerInDBm100;
    // Doppler shift becomes a short? that is null when its native pointer is null.
    returnValue.psDopplerShiftInHz = inputValue->psDopplerShiftInHz == null ? (short?)null : *inputValue->psDopplerShiftInHz;
    return returnValue;
  }

  unsafe public SPduSpec Convert2M(VelreFen.ViCom.CDMA.SPduSpec* inputValue)
  {
    if (inputValue == null)
      return null;
    SPduSpec returnValue = new SPduSpec();
    returnValue.ePDU = (Pdu.Type)inputValue->ePDU;
    returnValue.eChannelType = (ChannelType.Type)inputValue->eChannelType;
    returnValue.eEvdoProtocol = (EvdoProtocol.Type)inputValue->eEvdoProtocol;
    return returnValue;
  }

  unsafe public SDemodRequests.SDemodRequest Convert2M(VelreFen.ViCom.CDMA.SDemodRequests.SDemodRequest* inputValue)
  {
    if (inputValue == null)
      return null;
    SDemodRequests.SDemodRequest returnValue = new SDemodRequests.SDemodRequest();
    returnValue.dwChannelIndex = inputValue->dwChannelIndex;
    returnValue.PduSpec = Convert2M(&inputValue->PduSpec);
    returnValue.eDemodulationMode = (DemodMode.Type)inputValue->eDemodulationMode;
    returnValue.wRepetitionDelayIn100ms = inputValue->wRepetitionDelayIn100ms;
    returnValue.wBtsId = inputValue->wBtsId;
    return returnValue;
  }
  }
}
namespace VelreFen.ViCom.Net.CDMA
{
  public partial class CViComCdmaInterface
  {
    /// <summary>
    /// Stores the native interface pointer that every method dereferences, takes the shared
    /// converter from Instance(), and gives this interface its own listener handle for the register
    /// and unregister methods.
    /// </summary>
    public unsafe CViComCdmaInterface(VelreFen.ViCom.CDMA.CViComCdmaInterface* nativeIf)
    {
      m_nativeIf = nativeIf;
      m_converter = DataConverterCViComCdmaInterfaceData.Instance();
      listenerConverter = new VelreFen.ViCom.Net.CdmaListenerHandle();
    }

    public ICViComBasicInterface GetBasicInterface()
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        VelreFen.ViCom.CViComBasicInterface* nativeBasicIf;
        using (new CViComErrorConverter(&nativeError))
        {
          // nativeError is a stack value whose address goes to both the error converter and the
          // native call. The returned pointer is wrapped only after the using block has ended.
          nativeBasicIf = m_nativeIf->GetBasicInterface(&nativeError);
        }
        return new CViComBasicInterface(nativeBasicIf);
      }
    }

    /// <summary>
    /// An SRange&lt;uint&gt; of channel counts.
    /// </summary>
    public ValueType GetChannelCountLimits()
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        // The native call writes the three limits into these locals through out-pointers. The
        // result is boxed as ValueType, so callers must unbox it as SRange<uint>.
        uint minimum, maximum, defaultValue;
        using (new CViComErrorConverter(&nativeError))
        {
          m_nativeIf->GetChannelCountLimits(&minimum, &maximum, &defaultValue, &nativeError);
        }
        return new SRange<uint>(minimum, maximum, defaultValue);
      }
    }

    /// <summary>
    /// An SRange&lt;int&gt; of Ec/Io thresholds in dB/100 (CDMA and EVDO alike).
    /// </summary>
    public ValueType GetDemodThresholdLimits()
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        // Same pattern as above but with int locals, so the boxed value is an SRange<int> and must
        // be unboxed as that type, not as SRange<uint>.
        int minimum, maximum, defaultValue;
        using (new CViComErrorConverter(&nativeError))
        {
          m_nativeIf->GetDemodThresholdLimits(&minimum, &maximum, &defaultValue, &nativeError);
        }
        return new SRange<int>(minimum, maximum, defaultValue);
      }
    }

    /// <summary>
    /// An SRange&lt;uint&gt; of measurement rates per 1000 s.
    /// </summary>
    public ValueType GetMeasRateLimits()
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        uint minimum, maximum, defaultValue;
        using (new CViComErrorConverter(&nativeError))
        {
          m_nativeIf->GetMeasRateLimits(&minimum, &maximum, &defaultValue, &nativeError);
        }
        return new SRange<uint>(minimum, maximum, defaultValue);
      }
    }

    public void SetConfiguration(SChannelSettings rChannelSettings, SDemodulationSettings rDemodulationSettings, SyncChannelDemodulationMode.Type eMode, SEvdoControlSettings rEvdoControlSettings, SMaxVelocity rMaxVelocity)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        // Each native struct is a stack local created with new, so any field a conversion does not
        // write stays zero.
        VelreFen.ViCom.CDMA.SChannelSettings nativeChannelSettings = new VelreFen.ViCom.CDMA.SChannelSettings();
        VelreFen.ViCom.CDMA.SDemodulationSettings nativeDemodulationSettings = new VelreFen.ViCom.CDMA.SDemodulationSettings();
        VelreFen.ViCom.CDMA.SEvdoControlSettings nativeEvdoControlSettings = new VelreFen.ViCom.CDMA.SEvdoControlSettings();
        VelreFen.ViCom.CDMA.SMaxVelocity nativeMaxVelocity = new VelreFen.ViCom.CDMA.SMaxVelocity();
        // Conversion runs inside the try so that the finally block calls CleanUp on all four
        // structs even when a later conversion or the native call throws. Structs whose conversion
        // never ran then reach CleanUp still zeroed.
        try
        {
          m_converter.Convert2Cpp(&nativeChannelSettings, rChannelSettings);
          m_converter.Convert2Cpp(&nativeDemodulationSettings, rDemodulationSettings);
          m_converter.Convert2Cpp(&nativeEvdoControlSettings, rEvdoControlSettings);
          m_converter.Convert2Cpp(&nativeMaxVelocity, rMaxVelocity);
          using (new CViComErrorConverter(&nativeError))
          {
            // eMode is a plain value, so it is converted inline and passed by value instead of
            // through a stack struct.
            m_nativeIf->SetConfiguration(&nativeChannelSettings, &nativeDemodulationSettings, m_converter.Convert2Cpp(eMode), &nativeEvdoControlSettings, &nativeMaxVelocity, &nativeError);
          }
        }
        finally
        {
          // Cleanup happens after the native call returns, so the native tables stay valid for the
          // whole call.
          m_converter.CleanUp(&nativeChannelSettings, rChannelSettings);
          m_converter.CleanUp(&nativeDemodulationSettings, rDemodulationSettings);
          m_converter.CleanUp(&nativeEvdoControlSettings, rEvdoControlSettings);
          m_converter.CleanUp(&nativeMaxVelocity, rMaxVelocity);
        }
      }
    }

    public void IssueDemodRequests(SDemodRequests rDemodRequests)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        VelreFen.ViCom.CDMA.SDemodRequests nativeRequests = new VelreFen.ViCom.CDMA.SDemodRequests();
        try
        {
          // Any request array taken from NativeHeap for a non-zero count exists only for the
          // duration of the native call.
          m_converter.Convert2Cpp(&nativeRequests, rDemodRequests);
          using (new CViComErrorConverter(&nativeError))
          {
            m_nativeIf->IssueDemodRequests(&nativeRequests, &nativeError);
          }
        }
        finally
        {
          // Runs whether conversion or the native call fails, so the request array is not kept
          // past this method.
          m_converter.CleanUp(&nativeRequests, rDemodRequests);
        }
      }
    }

    public SSettings GetSettings()
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        // The native call fills a stack struct, so the pointer passed to Convert2M is never null
        // and a full managed copy is always returned.
        VelreFen.ViCom.CDMA.SSettings nativeSettings = new VelreFen.ViCom.CDMA.SSettings();
        using (new CViComErrorConverter(&nativeError))
        {
          m_nativeIf->GetSettings(&nativeSettings, &nativeError);
        }
        // Conversion happens after the using block ends, and the copy holds no reference into
        // native memory.
        return m_converter.Convert2M(&nativeSettings);
      }
    }

    /// <summary>
    /// The oldest buffered result; throws CViComError (TIME_OUT) when none comes within dwTimeOutInMs.
    /// </summary>
    public SMeasResult GetResult(uint dwTimeOutInMs)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        // The native call hands back a pointer rather than filling a caller struct. Convert2M
        // copies everything reachable from it and returns null if the pointer is null.
        VelreFen.ViCom.CDMA.SMeasResult* nativeResult;
        using (new CViComErrorConverter(&nativeError))
        {
          nativeResult = m_nativeIf->GetResult(dwTimeOutInMs, &nativeError);
        }
        return m_converter.Convert2M(nativeResult);
      }
    }

    public SL3DecoderResult RetrieveTextForPDU(SL3DecoderRequest rSL3DecoderRequest, uint dwTimeOutInMs)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        VelreFen.ViCom.CDMA.SL3DecoderRequest nativeRequest = new VelreFen.ViCom.CDMA.SL3DecoderRequest();
        // The result is a stack struct filled by the native call, and it is converted only after
        // the try and finally have completed.
        VelreFen.ViCom.CDMA.SL3DecoderResult nativeResult = new VelreFen.ViCom.CDMA.SL3DecoderResult();
        try
        {
          m_converter.Convert2Cpp(&nativeRequest, rSL3DecoderRequest);
          using (new CViComErrorConverter(&nativeError))
          {
            m_nativeIf->RetrieveTextForPDU(&nativeRequest, dwTimeOutInMs, &nativeResult, &nativeError);
          }
        }
        finally
        {
          // The request's native bit stream is released before the result is converted, so the
          // conversion reads only nativeResult.
          m_converter.CleanUp(&nativeRequest, rSL3DecoderRequest);
        }
        return m_converter.Convert2M(&nativeResult);
      }
    }

    /// <summary>
    /// A native listener the native layer refuses is freed again, unless it is the one already
    /// registered.
    /// </summary>
    public void RegisterResultDataListener(CdmaDataProcessor pListener)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        // fresh records, before Convert runs, whether the handle held no native listener yet. Only
        // in that case is a refused listener released again.
        bool fresh = listenerConverter.getNativeListener() == null;
        // A null managed listener sends a null native pointer to the native call without touching
        // the handle.
        NativeCdmaListener* nativeListener = pListener == null ? null : listenerConverter.Convert(pListener);
        try
        {
          using (new CViComErrorConverter(&nativeError))
          {
            m_nativeIf->RegisterResultDataListener((VelreFen.ViCom.CDMA.CViComCdmaInterfaceDataProcessor*)nativeListener, &nativeError);
          }
        }
        catch (CViComError)
        {
          // A non-null nativeListener implies a non-null pListener here, so detaching the managed
          // listener cannot hit a null reference.
          if (fresh && nativeListener != null)
          {
            listenerConverter.ReleaseNativeListener();
            pListener.setResultDataProcessor(null);
          }
          // The original CViComError is rethrown unchanged after cleanup.
          throw;
        }
      }
    }

    public void UnregisterResultDataListener(CdmaDataProcessor pListener)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        // The native pointer comes from the managed listener itself, not from this interface's
        // listener handle.
        NativeCdmaInterface* nativeListener = pListener == null ? null : pListener.getNativeInterface();
        using (new CViComErrorConverter(&nativeError))
        {
          m_nativeIf->UnregisterResultDataListener((VelreFen.ViCom.CDMA.CViComCdmaInterfaceDataProcessor*)nativeListener, &nativeError);
        }
        // The handle's native listener is released and the managed listener detached only if the
        // using block completes without an exception.
        listenerConverter.ReleaseNativeListener();
        pListener.setResultDataProcessor(null);
      }
    }
  }
}
