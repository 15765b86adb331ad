/*
 * Copies GSM data between managed objects and native structs in both directions. Each Convert2Cpp
 * overload fills a native struct given by the caller, field by field, and returns that same
 * pointer. For counted tables it allocates native arrays from NativeHeap and recurses into nested
 * entries. Each Convert2M overload returns null for a null pointer and otherwise builds new
 * managed objects, reading native arrays up to their count fields. Enum fields cross in both
 * directions by numeric cast with no range check, so undefined values pass through unchanged.
 * Native memory from Convert2Cpp stays referenced by the native struct, for a later CleanUp.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
// The missing half of the GSM converter (conventions: ../Native/NativeCore.cs)

namespace VelreFen.ViCom.Net.GSM
{
  public partial class DataConverterCViComGsmInterfaceData
  {
  unsafe public VelreFen.ViCom.GSM.SChannelSettings* Convert2Cpp(VelreFen.ViCom.GSM.SChannelSettings* returnValue, SChannelSettings inputValue)
  {
    // Scalar fields are copied first; dwCount is copied even when the managed table is shorter or
    // null, so the native side sees the managed count, not the array length.
    returnValue->dwFrontEndSelectionMask = inputValue.dwFrontEndSelectionMask;
    returnValue->dwCount = inputValue.dwCount;
    returnValue->dwMeasRatePer1000Sec = inputValue.dwMeasRatePer1000Sec;
    // With a zero count nothing is allocated and pTableOfFrequencySetting keeps its prior value,
    // which is null in a struct created with new.
    if (inputValue.dwCount != 0)
    {
      // The native table is sized by dwCount, for example 3 entries times
      // sizeof(SFrequencySetting).
      returnValue->pTableOfFrequencySetting = (VelreFen.ViCom.GSM.SFrequencySetting*)NativeHeap.Alloc((int)inputValue.dwCount * sizeof(VelreFen.ViCom.GSM.SFrequencySetting));
      // Copying stops at the smaller of the array length and dwCount, and null entries are
      // skipped. For example, dwCount 4 with a two-element array fills slots 0 and 1 and leaves
      // slots 2 and 3 as the allocation returned them.
      for (int i = 0; inputValue.pTableOfFrequencySetting != null && i < inputValue.pTableOfFrequencySetting.Length && i < inputValue.dwCount; i++)
        if (inputValue.pTableOfFrequencySetting[i] != null)
          Convert2Cpp(&returnValue->pTableOfFrequencySetting[i], inputValue.pTableOfFrequencySetting[i]);
    }
    returnValue->fMaxDetectableDriftInPpm = inputValue.fMaxDetectableDriftInPpm;
    returnValue->bMaxNofScanners = inputValue.bMaxNofScanners;
    return returnValue;
  }

  unsafe public VelreFen.ViCom.GSM.SDemodulationSettings* Convert2Cpp(VelreFen.ViCom.GSM.SDemodulationSettings* returnValue, SDemodulationSettings inputValue)
  {
    returnValue->lTotalPowerOffsetInDB10 = inputValue.lTotalPowerOffsetInDB10;
    returnValue->dwFrontEndSelectionMask = inputValue.dwFrontEndSelectionMask;
    // sStartMeasurementRequests is embedded by value, so a null managed value writes nothing and
    // the native block keeps what the caller put there.
    if (inputValue.sStartMeasurementRequests != null)
      Convert2Cpp(&returnValue->sStartMeasurementRequests, inputValue.sStartMeasurementRequests);
    return returnValue;
  }

  unsafe public VelreFen.ViCom.GSM.SDemodRequests* Convert2Cpp(VelreFen.ViCom.GSM.SDemodRequests* returnValue, SDemodRequests inputValue)
  {
    returnValue->dwCountOfRequests = inputValue.dwCountOfRequests;
    // Same count-driven scheme as the frequency table: dwCountOfRequests sets the allocation size,
    // and the managed array only limits how many slots are filled.
    if (inputValue.dwCountOfRequests != 0)
    {
      returnValue->pDemodRequests = (VelreFen.ViCom.GSM.SDemodRequests.SDemodRequest*)NativeHeap.Alloc((int)inputValue.dwCountOfRequests * sizeof(VelreFen.ViCom.GSM.SDemodRequests.SDemodRequest));
      for (int i = 0; inputValue.pDemodRequests != null && i < inputValue.pDemodRequests.Length && i < inputValue.dwCountOfRequests; i++)
        if (inputValue.pDemodRequests[i] != null)
          Convert2Cpp(&returnValue->pDemodRequests[i], inputValue.pDemodRequests[i]);
    }
    return returnValue;
  }

  unsafe public VelreFen.ViCom.GSM.SMeasurementDetails* Convert2Cpp(VelreFen.ViCom.GSM.SMeasurementDetails* returnValue, SMeasurementDetails inputValue)
  {
    // Both specs are embedded structs; a null managed spec leaves its native block untouched
    // instead of clearing it.
    if (inputValue.SpectrumSpec != null)
      Convert2Cpp(&returnValue->SpectrumSpec, inputValue.SpectrumSpec);
    if (inputValue.ChannelPowerSpec != null)
      Convert2Cpp(&returnValue->ChannelPowerSpec, inputValue.ChannelPowerSpec);
    // dwCount is written before the table, and a zero count skips allocation so
    // pTableOfChannelMeasSpec keeps its prior value.
    returnValue->dwCount = inputValue.dwCount;
    if (inputValue.dwCount != 0)
    {
      returnValue->pTableOfChannelMeasSpec = (VelreFen.ViCom.GSM.SChannelMeasSpec*)NativeHeap.Alloc((int)inputValue.dwCount * sizeof(VelreFen.ViCom.GSM.SChannelMeasSpec));
      for (int i = 0; inputValue.pTableOfChannelMeasSpec != null && i < inputValue.pTableOfChannelMeasSpec.Length && i < inputValue.dwCount; i++)
        if (inputValue.pTableOfChannelMeasSpec[i] != null)
          Convert2Cpp(&returnValue->pTableOfChannelMeasSpec[i], inputValue.pTableOfChannelMeasSpec[i]);
    }
    return returnValue;
  }

  unsafe public VelreFen.ViCom.GSM.SL3DecoderRequest* Convert2Cpp(VelreFen.ViCom.GSM.SL3DecoderRequest* returnValue, SL3DecoderRequest inputValue)
  {
    returnValue->dwBitCount = inputValue.dwBitCount;
    // The byte count rounds bits up to whole bytes: 12 bits gives (12 + 7) / 8 = 2 bytes, 8 bits
    // gives 1, and 0 bits gives 0, which skips allocation.
    if (((inputValue.dwBitCount + 7) / 8) != 0)
    {
      returnValue->pbBitStream = (byte*)NativeHeap.Alloc((int)((inputValue.dwBitCount + 7) / 8) * sizeof(byte));
      // Copying stops at the shorter of the managed stream and the rounded byte count; for
      // example, 12 bits with a 5-byte managed array copies only 2 bytes.
      for (int i = 0; inputValue.pbBitStream != null && i < inputValue.pbBitStream.Length && i < ((inputValue.dwBitCount + 7) / 8); i++)
        returnValue->pbBitStream[i] = (byte)inputValue.pbBitStream[i];
    }
    return returnValue;
  }

  unsafe public VelreFen.ViCom.GSM.SFrequencySetting* Convert2Cpp(VelreFen.ViCom.GSM.SFrequencySetting* returnValue, SFrequencySetting inputValue)
  {
    // A frequency setting carries only its center frequency in Hz.
    returnValue->dCenterFrequencyInHz = inputValue.dCenterFrequencyInHz;
    return returnValue;
  }

  unsafe public VelreFen.ViCom.GSM.SDemodRequests.SDemodRequest* Convert2Cpp(VelreFen.ViCom.GSM.SDemodRequests.SDemodRequest* returnValue, SDemodRequests.SDemodRequest inputValue)
  {
    returnValue->dwChannelIndex = inputValue.dwChannelIndex;
    // PDU and demodulation mode are cast by number between the managed and native enum types, with
    // no check that the value is defined.
    returnValue->ePDU = (VelreFen.ViCom.GSM.Pdu.Type)inputValue.ePDU;
    returnValue->eDemodulationMode = (VelreFen.ViCom.GSM.DemodMode.Type)inputValue.eDemodulationMode;
    returnValue->wRepetitionDelayIn100ms = inputValue.wRepetitionDelayIn100ms;
    returnValue->dwSCHIndicator = inputValue.dwSCHIndicator;
    return returnValue;
  }

  unsafe public VelreFen.ViCom.GSM.SSpectrumSpec* Convert2Cpp(VelreFen.ViCom.GSM.SSpectrumSpec* returnValue, SSpectrumSpec inputValue)
  {
    returnValue->wCountOfPowerValuesPerChannel = inputValue.wCountOfPowerValuesPerChannel;
    returnValue->wCollectionTimeIn100us = inputValue.wCollectionTimeIn100us;
    // Both detector enums are cast by number into the native nested enum types.
    returnValue->eFreqDetector = (VelreFen.ViCom.GSM.SSpectrumSpec.FreqDetector.Type)inputValue.eFreqDetector;
    returnValue->eTimeDetector = (VelreFen.ViCom.GSM.SSpectrumSpec.TimeDetector.Type)inputValue.eTimeDetector;
    return returnValue;
  }

  unsafe public VelreFen.ViCom.GSM.SChannelPowerSpec* Convert2Cpp(VelreFen.ViCom.GSM.SChannelPowerSpec* returnValue, SChannelPowerSpec inputValue)
  {
    // The RMS length is in units of 40 ns, so for example 25 means 1 µs.
    returnValue->wRMSLengthIn40ns = inputValue.wRMSLengthIn40ns;
    returnValue->wCountOfResultsPerGSMTimeSlot = inputValue.wCountOfResultsPerGSMTimeSlot;
    return returnValue;
  }

  unsafe public VelreFen.ViCom.GSM.SChannelMeasSpec* Convert2Cpp(VelreFen.ViCom.GSM.SChannelMeasSpec* returnValue, SChannelMeasSpec inputValue)
  {
    // Each measurement flag is copied one to one, and the Convert2M overload for SChannelMeasSpec
    // copies back the same fields.
    returnValue->dwFrequencyIndex = inputValue.dwFrequencyIndex;
    returnValue->bMEAS_SCH = inputValue.bMEAS_SCH;
    returnValue->bMEAS_CARRIER_TO_INTERFERENCE = inputValue.bMEAS_CARRIER_TO_INTERFERENCE;
    returnValue->bMEAS_DB_REMOVAL = inputValue.bMEAS_DB_REMOVAL;
    returnValue->bMEAS_DB_POWER = inputValue.bMEAS_DB_POWER;
    returnValue->bMEAS_TSC = inputValue.bMEAS_TSC;
    returnValue->bMEAS_CHANNEL_POWER = inputValue.bMEAS_CHANNEL_POWER;
    returnValue->bMEAS_SPECTRUM = inputValue.bMEAS_SPECTRUM;
    returnValue->bMEAS_REPORT_FAILED_TRIALS = inputValue.bMEAS_REPORT_FAILED_TRIALS;
    return returnValue;
  }

  unsafe public SSettings Convert2M(VelreFen.ViCom.GSM.SSettings* inputValue)
  {
    // A null pointer yields null; the same guard opens every Convert2M overload.
    if (inputValue == null)
      return null;
    SSettings returnValue = new SSettings();
    returnValue.dwReceiverIndex = inputValue->dwReceiverIndex;
    returnValue.eTimeBaseSynchronisationMode = (TimeBaseSynchronisationMode.Type)inputValue->eTimeBaseSynchronisationMode;
    // All four nested members are embedded structs whose addresses are never null, so each nested
    // Convert2M returns an object here.
    returnValue.ResultBufferDepth = Convert2M(&inputValue->ResultBufferDepth);
    returnValue.ChannelSettings = Convert2M(&inputValue->ChannelSettings);
    returnValue.MeasurementDetails = Convert2M(&inputValue->MeasurementDetails);
    returnValue.DemodulationSettings = Convert2M(&inputValue->DemodulationSettings);
    return returnValue;
  }

  unsafe public SMeasResult Convert2M(VelreFen.ViCom.GSM.SMeasResult* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult returnValue = new SMeasResult();
    returnValue.dwPcTimeStampInMs = inputValue->dwPcTimeStampInMs;
    returnValue.u64DeviceTimeInNs = inputValue->u64DeviceTimeInNs;
    // Pointer members are optional, and a null native pointer gives a null managed member.
    returnValue.pTSMxAttenuation = Convert2M(inputValue->pTSMxAttenuation);
    returnValue.pTimeBaseSynchronisation = Convert2M(inputValue->pTimeBaseSynchronisation);
    // Every list is created even when its native pointer is null, so callers get an empty list
    // rather than null. Otherwise exactly dwCountOfPowerResults entries are read, with the count
    // field as the only bound.
    returnValue.ListPowerResults = new List<SMeasResult.SPowerResult>();
    for (int i = 0; inputValue->ListPowerResults != null && i < inputValue->dwCountOfPowerResults; i++)
      returnValue.ListPowerResults.Add(Convert2M(&inputValue->ListPowerResults[i]));
    returnValue.ListSCHInfoResults = new List<SMeasResult.SSCHInfoResult>();
    for (int i = 0; inputValue->ListSCHInfoResults != null && i < inputValue->dwCountOfSCHInfoResults; i++)
      returnValue.ListSCHInfoResults.Add(Convert2M(&inputValue->ListSCHInfoResults[i]));
    returnValue.ListCellIdentResults = new List<SMeasResult.SCellIdentResult>();
    for (int i = 0; inputValue->ListCellIdentResults != null && i < inputValue->dwCountOfCellIdentResults; i++)
      returnValue.ListCellIdentResults.Add(Convert2M(&inputValue->ListCellIdentResults[i]));
    // A null pdwScanCount gives a null uint?, and otherwise the pointed-to value is copied.
    returnValue.pdwScanCount = inputValue->pdwScanCount == null ? (uint?)null : *inputValue->pdwScanCount;
    returnValue.bLastOfScan = inputValue->bLastOfScan;
    returnValue.ListMeasurementRates = new List<SMeasurementRate>();
    for (int i = 0; inputValue->ListMeasurementRates != null && i < inputValue->dwCountOfMeasurementRates; i++)
      returnValue.ListMeasurementRates.Add(Convert2M(&inputValue->ListMeasurementRates[i]));
    // The demodulation result is a single optional object; a null pointer gives null.
    returnValue.pDemodResult = Convert2M(inputValue->pDemodResult);
    returnValue.ListPowerResultsOfFailedTrials = new List<SMeasResult.SPowerResult>();
    // Power results of failed trials use the same SPowerResult conversion as the main power list,
    // bounded by their own count.
    for (int i = 0; inputValue->ListPowerResultsOfFailedTrials != null && i < inputValue->dwCountOfPowerResultsOfFailedTrials; i++)
      returnValue.ListPowerResultsOfFailedTrials.Add(Convert2M(&inputValue->ListPowerResultsOfFailedTrials[i]));
    returnValue.ListExecutedMeasSpec = new List<SChannelMeasSpec>();
    for (int i = 0; inputValue->ListExecutedMeasSpec != null && i < inputValue->dwCountOfExecutedMeasSpec; i++)
      returnValue.ListExecutedMeasSpec.Add(Convert2M(&inputValue->ListExecutedMeasSpec[i]));
    // Spectrum and channel power results are optional single objects, and each maps a null pointer
    // to null.
    returnValue.pSpectrumResult = Convert2M(inputValue->pSpectrumResult);
    returnValue.pChannelPowerResult = Convert2M(inputValue->pChannelPowerResult);
    returnValue.ListTimeSlotPowerClusterResult = new List<SMeasResult.STimeSlotPowerClusterResult>();
    for (int i = 0; inputValue->ListTimeSlotPowerClusterResult != null && i < inputValue->dwCountOfTimeSlotPowerClusterResult; i++)
      returnValue.ListTimeSlotPowerClusterResult.Add(Convert2M(&inputValue->ListTimeSlotPowerClusterResult[i]));
    returnValue.ListDriftResult = new List<SMeasResult.SDriftResult>();
    for (int i = 0; inputValue->ListDriftResult != null && i < inputValue->dwCountOfDriftResult; i++)
      returnValue.ListDriftResult.Add(Convert2M(&inputValue->ListDriftResult[i]));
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

  unsafe public SChannelSettings Convert2M(VelreFen.ViCom.GSM.SChannelSettings* inputValue)
  {
    if (inputValue == null)
      return null;
    SChannelSettings returnValue = new SChannelSettings();
    returnValue.dwFrontEndSelectionMask = inputValue->dwFrontEndSelectionMask;
    returnValue.dwCount = inputValue->dwCount;
    returnValue.dwMeasRatePer1000Sec = inputValue->dwMeasRatePer1000Sec;
    // The managed array is null when the native table is null; otherwise it has exactly dwCount
    // slots, so a zero count with a non-null pointer gives an empty array.
    returnValue.pTableOfFrequencySetting = inputValue->pTableOfFrequencySetting == null ? null : new SFrequencySetting[inputValue->dwCount];
    for (int i = 0; inputValue->pTableOfFrequencySetting != null && i < inputValue->dwCount; i++)
      returnValue.pTableOfFrequencySetting[i] = Convert2M(&inputValue->pTableOfFrequencySetting[i]);
    returnValue.fMaxDetectableDriftInPpm = inputValue->fMaxDetectableDriftInPpm;
    returnValue.bMaxNofScanners = inputValue->bMaxNofScanners;
    return returnValue;
  }

  unsafe public SMeasurementDetails Convert2M(VelreFen.ViCom.GSM.SMeasurementDetails* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasurementDetails returnValue = new SMeasurementDetails();
    // SpectrumSpec and ChannelPowerSpec are embedded, so they always come back as objects, even
    // when Convert2Cpp skipped them and left them zeroed.
    returnValue.SpectrumSpec = Convert2M(&inputValue->SpectrumSpec);
    returnValue.ChannelPowerSpec = Convert2M(&inputValue->ChannelPowerSpec);
    returnValue.dwCount = inputValue->dwCount;
    // Same null-or-dwCount sizing rule as the frequency table.
    returnValue.pTableOfChannelMeasSpec = inputValue->pTableOfChannelMeasSpec == null ? null : new SChannelMeasSpec[inputValue->dwCount];
    for (int i = 0; inputValue->pTableOfChannelMeasSpec != null && i < inputValue->dwCount; i++)
      returnValue.pTableOfChannelMeasSpec[i] = Convert2M(&inputValue->pTableOfChannelMeasSpec[i]);
    return returnValue;
  }

  unsafe public SDemodulationSettings Convert2M(VelreFen.ViCom.GSM.SDemodulationSettings* inputValue)
  {
    if (inputValue == null)
      return null;
    SDemodulationSettings returnValue = new SDemodulationSettings();
    returnValue.lTotalPowerOffsetInDB10 = inputValue->lTotalPowerOffsetInDB10;
    returnValue.dwFrontEndSelectionMask = inputValue->dwFrontEndSelectionMask;
    // The embedded start requests always convert to an object, possibly with a zero count.
    returnValue.sStartMeasurementRequests = Convert2M(&inputValue->sStartMeasurementRequests);
    return returnValue;
  }

  unsafe public STSMxAttenuation Convert2M(VelreFen.ViCom.STSMxAttenuation* inputValue)
  {
    if (inputValue == null)
      return null;
    STSMxAttenuation returnValue = new STSMxAttenuation();
    // Both attenuation enums are cast by number, so an undefined native value reaches the managed
    // enum unchanged.
    returnValue.eMode = (STSMxAttenuation.AttMode.Type)inputValue->eMode;
    returnValue.eReason = (STSMxAttenuation.AttReason.Type)inputValue->eReason;
    return returnValue;
  }

  unsafe public STimeBaseSynchronisation Convert2M(VelreFen.ViCom.STimeBaseSynchronisation* inputValue)
  {
    if (inputValue == null)
      return null;
    STimeBaseSynchronisation returnValue = new STimeBaseSynchronisation();
    // The time base fields are copied as they are; the units are those named in the field names,
    // for example the temperature in 1/100 degree.
    returnValue.eTimeBaseSynchronisationMode = (TimeBaseSynchronisationMode.Type)inputValue->eTimeBaseSynchronisationMode;
    returnValue.lEstimatedTimeBaseCorrectionInNanoSecPerSec = inputValue->lEstimatedTimeBaseCorrectionInNanoSecPerSec;
    returnValue.lPcTimeStampOfLastChangeInMs = inputValue->lPcTimeStampOfLastChangeInMs;
    returnValue.lReceiverTemperatureInDegree100 = inputValue->lReceiverTemperatureInDegree100;
    return returnValue;
  }

  unsafe public SMeasResult.SPowerResult Convert2M(VelreFen.ViCom.GSM.SMeasResult.SPowerResult* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.SPowerResult returnValue = new SMeasResult.SPowerResult();
    returnValue.dTimeOfSlotInSec = inputValue->dTimeOfSlotInSec;
    returnValue.dwFrequencyIndex = inputValue->dwFrequencyIndex;
    returnValue.eMeasType = (SMeasResult.SPowerResult.etMeasType)inputValue->eMeasType;
    returnValue.eMeasMode = (SMeasResult.SPowerResult.etMeasMode)inputValue->eMeasMode;
    returnValue.sPowerInDBm100 = inputValue->sPowerInDBm100;
    returnValue.dwIndicatorOfSCHInfo = inputValue->dwIndicatorOfSCHInfo;
    returnValue.bTotalPowerOffsetInDB10 = inputValue->bTotalPowerOffsetInDB10;
    // The carrier-to-interference value is optional: a null pointer gives a null short?, which
    // keeps an absent value apart from 0.
    returnValue.psCarrierToInterferenceInDB100 = inputValue->psCarrierToInterferenceInDB100 == null ? (short?)null : *inputValue->psCarrierToInterferenceInDB100;
    return returnValue;
  }

  unsafe public SMeasResult.SSCHInfoResult Convert2M(VelreFen.ViCom.GSM.SMeasResult.SSCHInfoResult* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.SSCHInfoResult returnValue = new SMeasResult.SSCHInfoResult();
    returnValue.dTimeOfSlotInSec = inputValue->dTimeOfSlotInSec;
    returnValue.dwFrequencyIndex = inputValue->dwFrequencyIndex;
    returnValue.dwIndicatorOfSCHInfo = inputValue->dwIndicatorOfSCHInfo;
    returnValue.dwIndicatorOfFirstSCHInfo = inputValue->dwIndicatorOfFirstSCHInfo;
    // BSIC and frame number are copied as they are, and the indicator fields keep the native
    // numbering.
    returnValue.wBSIC = inputValue->wBSIC;
    returnValue.dwGSMFrameNumber = inputValue->dwGSMFrameNumber;
    returnValue.dwIndicatorOfCellIdent = inputValue->dwIndicatorOfCellIdent;
    return returnValue;
  }

  unsafe public SMeasResult.SCellIdentResult Convert2M(VelreFen.ViCom.GSM.SMeasResult.SCellIdentResult* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.SCellIdentResult returnValue = new SMeasResult.SCellIdentResult();
    returnValue.dTimeOfSlotInSec = inputValue->dTimeOfSlotInSec;
    returnValue.dwFrequencyIndex = inputValue->dwFrequencyIndex;
    returnValue.dwIndicator = inputValue->dwIndicator;
    // Cell identity parts are copied as they are, with no combining or checking.
    returnValue.wCI = inputValue->wCI;
    returnValue.wLAC = inputValue->wLAC;
    returnValue.wMCC = inputValue->wMCC;
    returnValue.wMNC = inputValue->wMNC;
    return returnValue;
  }

  unsafe public SMeasurementRate Convert2M(VelreFen.ViCom.SMeasurementRate* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasurementRate returnValue = new SMeasurementRate();
    // The rate type is cast by number, and the rate itself is in millihertz, so 1000 means one
    // measurement per second.
    returnValue.eMeasRateType = (SMeasurementRate.MeasRateType.Type)inputValue->eMeasRateType;
    returnValue.dwCountOfMeasurements = inputValue->dwCountOfMeasurements;
    returnValue.dStartTimeInSec = inputValue->dStartTimeInSec;
    returnValue.dEndTimeInSec = inputValue->dEndTimeInSec;
    returnValue.dwMeasRateInMilliHz = inputValue->dwMeasRateInMilliHz;
    return returnValue;
  }

  unsafe public SMeasResult.SDemodResult Convert2M(VelreFen.ViCom.GSM.SMeasResult.SDemodResult* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.SDemodResult returnValue = new SMeasResult.SDemodResult();
    returnValue.dwFrequencyIndex = inputValue->dwFrequencyIndex;
    returnValue.dwIndicatorOfSCHInfo = inputValue->dwIndicatorOfSCHInfo;
    returnValue.eDemodStatus = (SMeasResult.SDemodResult.etDemodStatus)inputValue->eDemodStatus;
    returnValue.eBcchType = (SMeasResult.SDemodResult.etBcchType)inputValue->eBcchType;
    returnValue.wBCCHAccumulationCount = inputValue->wBCCHAccumulationCount;
    returnValue.dwFrameNumber = inputValue->dwFrameNumber;
    returnValue.ePDU = (Pdu.Type)inputValue->ePDU;
    returnValue.dwBitCount = inputValue->dwBitCount;
    // The byte length uses the same rounding as Convert2Cpp: 12 bits gives 2 bytes. A null native
    // stream gives a null array rather than an empty one.
    returnValue.pbBitStream = inputValue->pbBitStream == null ? null : new byte[((inputValue->dwBitCount + 7) / 8)];
    for (int i = 0; inputValue->pbBitStream != null && i < ((inputValue->dwBitCount + 7) / 8); i++)
      returnValue.pbBitStream[i] = inputValue->pbBitStream[i];
    return returnValue;
  }

  unsafe public SChannelMeasSpec Convert2M(VelreFen.ViCom.GSM.SChannelMeasSpec* inputValue)
  {
    if (inputValue == null)
      return null;
    SChannelMeasSpec returnValue = new SChannelMeasSpec();
    returnValue.dwFrequencyIndex = inputValue->dwFrequencyIndex;
    returnValue.bMEAS_SCH = inputValue->bMEAS_SCH;
    returnValue.bMEAS_CARRIER_TO_INTERFERENCE = inputValue->bMEAS_CARRIER_TO_INTERFERENCE;
    returnValue.bMEAS_DB_REMOVAL = inputValue->bMEAS_DB_REMOVAL;
    returnValue.bMEAS_DB_POWER = inputValue->bMEAS_DB_POWER;
    returnValue.bMEAS_TSC = inputValue->bMEAS_TSC;
    returnValue.bMEAS_CHANNEL_POWER = inputValue->bMEAS_CHANNEL_POWER;
    returnValue.bMEAS_SPECTRUM = inputValue->bMEAS_SPECTRUM;
    returnValue.bMEAS_REPORT_FAILED_TRIALS = inputValue->bMEAS_REPORT_FAILED_TRIALS;
    return returnValue;
  }

  unsafe public SMeasResult.SSpectrumResult Convert2M(VelreFen.ViCom.GSM.SMeasResult.SSpectrumResult* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.SSpectrumResult returnValue = new SMeasResult.SSpectrumResult();
    returnValue.wSubSpectrumCount = inputValue->wSubSpectrumCount;
    returnValue.wCountOfPowerValuesPerChannel = inputValue->wCountOfPowerValuesPerChannel;
    returnValue.wCountOfPowerValuesPerSubSpec = inputValue->wCountOfPowerValuesPerSubSpec;
    returnValue.wCountOfFFTsPerSubSpectrum = inputValue->wCountOfFFTsPerSubSpectrum;
    returnValue.wCountOfFFTsInLastSubSpectrum = inputValue->wCountOfFFTsInLastSubSpectrum;
    returnValue.wTimeBetweenFFTsIn100ns = inputValue->wTimeBetweenFFTsIn100ns;
    returnValue.wResolutionBandwidthInHz = inputValue->wResolutionBandwidthInHz;
    returnValue.eFreqDetector = (SSpectrumSpec.FreqDetector.Type)inputValue->eFreqDetector;
    returnValue.eTimeDetector = (SSpectrumSpec.TimeDetector.Type)inputValue->eTimeDetector;
    returnValue.sMinPowerValueInDBm100 = inputValue->sMinPowerValueInDBm100;
    returnValue.dTimeOfFirstFFTInSec = inputValue->dTimeOfFirstFFTInSec;
    returnValue.dwCountOfBytes = inputValue->dwCountOfBytes;
    // Unlike the bit stream, pbBuffer is sized by dwCountOfBytes directly, and a null native
    // buffer gives a null array.
    returnValue.pbBuffer = inputValue->pbBuffer == null ? null : new byte[inputValue->dwCountOfBytes];
    for (int i = 0; inputValue->pbBuffer != null && i < inputValue->dwCountOfBytes; i++)
      returnValue.pbBuffer[i] = inputValue->pbBuffer[i];
    return returnValue;
  }

  unsafe public SMeasResult.SChannelPowerResult Convert2M(VelreFen.ViCom.GSM.SMeasResult.SChannelPowerResult* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.SChannelPowerResult returnValue = new SMeasResult.SChannelPowerResult();
    returnValue.dwCountOfChannels = inputValue->dwCountOfChannels;
    returnValue.dwCountOfResultsPerChannel = inputValue->dwCountOfResultsPerChannel;
    returnValue.wCountOfResultsPerGSMTimeSlot = inputValue->wCountOfResultsPerGSMTimeSlot;
    returnValue.wRMSLengthIn40ns = inputValue->wRMSLengthIn40ns;
    returnValue.sMinPowerInDBm100 = inputValue->sMinPowerInDBm100;
    returnValue.dStartTimeInSec = inputValue->dStartTimeInSec;
    returnValue.dwCountOfBytes = inputValue->dwCountOfBytes;
    // Same sizing rule as the spectrum buffer: exactly dwCountOfBytes bytes, or null when the
    // native buffer is null.
    returnValue.pbBuffer = inputValue->pbBuffer == null ? null : new byte[inputValue->dwCountOfBytes];
    for (int i = 0; inputValue->pbBuffer != null && i < inputValue->dwCountOfBytes; i++)
      returnValue.pbBuffer[i] = inputValue->pbBuffer[i];
    return returnValue;
  }

  unsafe public SMeasResult.STimeSlotPowerClusterResult Convert2M(VelreFen.ViCom.GSM.SMeasResult.STimeSlotPowerClusterResult* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.STimeSlotPowerClusterResult returnValue = new SMeasResult.STimeSlotPowerClusterResult();
    returnValue.dwFrequencyIndex = inputValue->dwFrequencyIndex;
    returnValue.eTimeSlotType = (SMeasResult.STimeSlotPowerClusterResult.etTimeSlotType)inputValue->eTimeSlotType;
    returnValue.bTsc = inputValue->bTsc;
    returnValue.dTimeOfFirstSlotInSec = inputValue->dTimeOfFirstSlotInSec;
    returnValue.sMinPowerInDBm100 = inputValue->sMinPowerInDBm100;
    returnValue.wPowerRangeInDB100 = inputValue->wPowerRangeInDB100;
    // The nested power values list is created empty and filled up to
    // dwCountOfTimeSlotPowerValuesResult when the native pointer is set.
    returnValue.ListTimeSlotPowerValuesResult = new List<SMeasResult.STimeSlotPowerClusterResult.STimeSlotPowerValuesResult>();
    for (int i = 0; inputValue->ListTimeSlotPowerValuesResult != null && i < inputValue->dwCountOfTimeSlotPowerValuesResult; i++)
      returnValue.ListTimeSlotPowerValuesResult.Add(Convert2M(&inputValue->ListTimeSlotPowerValuesResult[i]));
    returnValue.bEstimatedSlotAlignment = inputValue->bEstimatedSlotAlignment;
    returnValue.bEstimatedSlotAlignmentWeak = inputValue->bEstimatedSlotAlignmentWeak;
    return returnValue;
  }

  unsafe public SMeasResult.SDriftResult Convert2M(VelreFen.ViCom.GSM.SMeasResult.SDriftResult* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.SDriftResult returnValue = new SMeasResult.SDriftResult();
    returnValue.dwFrequencyIndex = inputValue->dwFrequencyIndex;
    returnValue.dTimeOfMeasurementInSec = inputValue->dTimeOfMeasurementInSec;
    returnValue.dwIndicatorOfSCHInfo = inputValue->dwIndicatorOfSCHInfo;
    // Drift and its error are both in ppm, with the out-of-spec flag copied alongside them.
    returnValue.fDriftInPpm = inputValue->fDriftInPpm;
    returnValue.fDriftErrorInPpm = inputValue->fDriftErrorInPpm;
    returnValue.bDriftIsOutOfSpec = inputValue->bDriftIsOutOfSpec;
    return returnValue;
  }

  unsafe public SFrequencySetting Convert2M(VelreFen.ViCom.GSM.SFrequencySetting* inputValue)
  {
    if (inputValue == null)
      return null;
    SFrequencySetting returnValue = new SFrequencySetting();
    returnValue.dCenterFrequencyInHz = inputValue->dCenterFrequencyInHz;
    return returnValue;
  }

  unsafe public SSpectrumSpec Convert2M(VelreFen.ViCom.GSM.SSpectrumSpec* inputValue)
  {
    if (inputValue == null)
      return null;
    SSpectrumSpec returnValue = new SSpectrumSpec();
    returnValue.wCountOfPowerValuesPerChannel = inputValue->wCountOfPowerValuesPerChannel;
    returnValue.wCollectionTimeIn100us = inputValue->wCollectionTimeIn100us;
    returnValue.eFreqDetector = (SSpectrumSpec.FreqDetector.Type)inputValue->eFreqDetector;
    returnValue.eTimeDetector = (SSpectrumSpec.TimeDetector.Type)inputValue->eTimeDetector;
    return returnValue;
  }

  unsafe public SChannelPowerSpec Convert2M(VelreFen.ViCom.GSM.SChannelPowerSpec* inputValue)
  {
    if (inputValue == null)
      return null;
    SChannelPowerSpec returnValue = new SChannelPowerSpec();
    returnValue.wRMSLengthIn40ns = inputValue->wRMSLengthIn40ns;
    returnValue.wCountOfResultsPerGSMTimeSlot = inputValue->wCountOfResultsPerGSMTimeSlot;
    return returnValue;
  }

  unsafe public SDemodRequests Convert2M(VelreFen.ViCom.GSM.SDemodRequests* inputValue)
  {
    if (inputValue == null)
      return null;
    SDemodRequests returnValue = new SDemodRequests();
    returnValue.dwCountOfRequests = inputValue->dwCountOfRequests;
    // The managed request array is null for a null native pointer, and otherwise holds
    // dwCountOfRequests entries converted one by one.
    returnValue.pDemodRequests = inputValue->pDemodRequests == null ? null : new SDemodRequests.SDemodRequest[inputValue->dwCountOfRequests];
    for (int i = 0; inputValue->pDemodRequests != null && i < inputValue->dwCountOfRequests; i++)
      returnValue.pDemodRequests[i] = Convert2M(&inputValue->pDemodRequests[i]);
    return returnValue;
  }

  unsafe public SMeasResult.STimeSlotPowerClusterResult.STimeSlotPowerValuesResult Convert2M(VelreFen.ViCom.GSM.SMeasResult.STimeSlotPowerClusterResult.STimeSlotPowerValuesResult* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.STimeSlotPowerClusterResult.STimeSlotPowerValuesResult returnValue = new SMeasResult.STimeSlotPowerClusterResult.STimeSlotPowerValuesResult();
    returnValue.bPower = inputValue->bPower;
    returnValue.bOffsetToTotalPowerInDB10 = inputValue->bOffsetToTotalPowerInDB10;
    // The time shift is in 100 ns steps, so for example 5 means 500 ns; all four fields are copied
    // unchanged.
    returnValue.scTimeShiftIn100ns = inputValue->scTimeShiftIn100ns;
    returnValue.bSlotDistanceFromPrevTimeSlot = inputValue->bSlotDistanceFromPrevTimeSlot;
    return returnValue;
  }

  unsafe public SDemodRequests.SDemodRequest Convert2M(VelreFen.ViCom.GSM.SDemodRequests.SDemodRequest* inputValue)
  {
    if (inputValue == null)
      return null;
    SDemodRequests.SDemodRequest returnValue = new SDemodRequests.SDemodRequest();
    returnValue.dwChannelIndex = inputValue->dwChannelIndex;
    // Mirrors the SDemodRequest Convert2Cpp, so the five request fields survive a round trip,
    // apart from enum values either side leaves undefined.
    returnValue.ePDU = (Pdu.Type)inputValue->ePDU;
    returnValue.eDemodulationMode = (DemodMode.Type)inputValue->eDemodulationMode;
    returnValue.wRepetitionDelayIn100ms = inputValue->wRepetitionDelayIn100ms;
    returnValue.dwSCHIndicator = inputValue->dwSCHIndicator;
    return returnValue;
  }
  }
}
