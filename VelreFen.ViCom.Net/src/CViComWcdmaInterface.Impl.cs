/*
 * Carries WCDMA data between managed objects and the native scanner interface.
 * DataConverterCViComWcdmaInterfaceData copies managed requests into native structs with
 * Convert2Cpp, allocating tables on NativeHeap, and copies native results into new managed objects
 * with Convert2M. CViComWcdmaInterface wraps each native call: it builds native arguments on the
 * stack, runs the call inside a CViComErrorConverter scope over a local error, converts the result
 * out, and runs CleanUp in a finally wherever input was converted. WcdmaListenerHolder owns the
 * native listener block for result callbacks. RegisterResultDataListener creates that block
 * through Convert and frees a freshly made one the native side refuses, and
 * UnregisterResultDataListener frees it after the native unregister returns.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
// The missing halves of the WCDMA converter, listener holder and interface (conventions:
// Native/NativeCore.cs)

namespace VelreFen.ViCom.Net.WCDMA
{
  public partial class DataConverterCViComWcdmaInterfaceData
  {
  /// <summary>
  /// Scalars are copied first. dwCount then sets the native table length, but elements are copied
  /// only up to the managed array length, and null entries are skipped. For example, dwCount 3 with
  /// a two-element managed array allocates three slots and fills slots 0 and 1. With dwCount 0
  /// nothing is allocated, and pTableOfFrequencySetting keeps the value the caller's struct had,
  /// which is null for the new structs CViComWcdmaInterface passes.
  /// </summary>
  unsafe public VelreFen.ViCom.WCDMA.SChannelSettings* Convert2Cpp(VelreFen.ViCom.WCDMA.SChannelSettings* returnValue, SChannelSettings inputValue)
  {
    returnValue->dwFrontEndSelectionMask = inputValue.dwFrontEndSelectionMask;
    // Enums cross by numeric value, so managed and native MeasurementMode members must keep
    // matching numbers.
    returnValue->eMeasurementMode = (VelreFen.ViCom.WCDMA.MeasurementMode.Type)inputValue.eMeasurementMode;
    returnValue->dwMeasRatePer1000Sec = inputValue.dwMeasRatePer1000Sec;
    returnValue->dwToaAvgWindowLengthMs = inputValue.dwToaAvgWindowLengthMs;
    returnValue->dwCount = inputValue.dwCount;
    if (returnValue->dwCount != 0)
    {
      // Nothing here frees this block; CViComWcdmaInterface calls m_converter.CleanUp on the
      // struct in a finally after the native call.
      returnValue->pTableOfFrequencySetting = (VelreFen.ViCom.WCDMA.SFrequencySetting*)NativeHeap.Alloc((int)returnValue->dwCount * sizeof(VelreFen.ViCom.WCDMA.SFrequencySetting));
      // The loop stops at the smaller of the managed length and dwCount, so a longer managed array
      // is cut to dwCount entries.
      for (int i = 0; inputValue.pTableOfFrequencySetting != null && i < inputValue.pTableOfFrequencySetting.Length && i < returnValue->dwCount; i++)
        if (inputValue.pTableOfFrequencySetting[i] != null)
          Convert2Cpp(&returnValue->pTableOfFrequencySetting[i], inputValue.pTableOfFrequencySetting[i]);
    }
    returnValue->fDriftWarningThresholdInPpm = inputValue.fDriftWarningThresholdInPpm;
    returnValue->bDriftScanning = inputValue.bDriftScanning;
    return returnValue;
  }

  /// <summary>
  /// sStartMeasurementRequests is embedded in the native struct, so its address is filled in place.
  /// A null managed member leaves it as the caller's struct held it.
  /// </summary>
  unsafe public VelreFen.ViCom.WCDMA.SDemodulationSettings* Convert2Cpp(VelreFen.ViCom.WCDMA.SDemodulationSettings* returnValue, SDemodulationSettings inputValue)
  {
    returnValue->lEcToIoThresholdInDB100 = inputValue.lEcToIoThresholdInDB100;
    returnValue->dwMaxNodeBHoldTimeInSec = inputValue.dwMaxNodeBHoldTimeInSec;
    returnValue->dwFrontEndSelectionMask = inputValue.dwFrontEndSelectionMask;
    if (inputValue.sStartMeasurementRequests != null)
      Convert2Cpp(&returnValue->sStartMeasurementRequests, inputValue.sStartMeasurementRequests);
    return returnValue;
  }

  /// <summary>
  /// dwCountOfRequests alone sets the native table length, even when the managed array is null or
  /// shorter. Null managed entries are skipped, so their slots get no copy.
  /// </summary>
  unsafe public VelreFen.ViCom.WCDMA.SDemodRequests* Convert2Cpp(VelreFen.ViCom.WCDMA.SDemodRequests* returnValue, SDemodRequests inputValue)
  {
    returnValue->dwCountOfRequests = inputValue.dwCountOfRequests;
    if (returnValue->dwCountOfRequests != 0)
    {
      returnValue->pDemodRequests = (VelreFen.ViCom.WCDMA.SDemodRequests.SDemodRequest*)NativeHeap.Alloc((int)returnValue->dwCountOfRequests * sizeof(VelreFen.ViCom.WCDMA.SDemodRequests.SDemodRequest));
      for (int i = 0; inputValue.pDemodRequests != null && i < inputValue.pDemodRequests.Length && i < returnValue->dwCountOfRequests; i++)
        if (inputValue.pDemodRequests[i] != null)
          Convert2Cpp(&returnValue->pDemodRequests[i], inputValue.pDemodRequests[i]);
    }
    return returnValue;
  }

  /// <summary>
  /// The bit stream length is dwBitCount rounded up to whole bytes: 13 bits gives (13 + 7) / 8 = 2
  /// bytes, 16 bits gives 2, and 0 bits allocates nothing. Managed bytes past that length are
  /// ignored, and a shorter managed array fills only its own length.
  /// </summary>
  unsafe public VelreFen.ViCom.WCDMA.SL3DecoderRequest* Convert2Cpp(VelreFen.ViCom.WCDMA.SL3DecoderRequest* returnValue, SL3DecoderRequest inputValue)
  {
    returnValue->ePDU = (VelreFen.ViCom.WCDMA.Pdu.Type)inputValue.ePDU;
    returnValue->dwBitCount = inputValue.dwBitCount;
    if (((returnValue->dwBitCount + 7) / 8) != 0)
    {
      returnValue->pbBitStream = (byte*)NativeHeap.Alloc((int)((returnValue->dwBitCount + 7) / 8) * sizeof(byte));
      for (int i = 0; inputValue.pbBitStream != null && i < inputValue.pbBitStream.Length && i < ((returnValue->dwBitCount + 7) / 8); i++)
        returnValue->pbBitStream[i] = (byte)inputValue.pbBitStream[i];
    }
    return returnValue;
  }

  /// <summary>
  /// Also used for each slot of the frequency table allocated by the SChannelSettings overload.
  /// </summary>
  unsafe public VelreFen.ViCom.WCDMA.SFrequencySetting* Convert2Cpp(VelreFen.ViCom.WCDMA.SFrequencySetting* returnValue, SFrequencySetting inputValue)
  {
    returnValue->dCenterFrequencyInHz = inputValue.dCenterFrequencyInHz;
    return returnValue;
  }

  /// <summary>
  /// Called for each slot of the table the SDemodRequests overload allocates; the two enums are
  /// cast by numeric value.
  /// </summary>
  unsafe public VelreFen.ViCom.WCDMA.SDemodRequests.SDemodRequest* Convert2Cpp(VelreFen.ViCom.WCDMA.SDemodRequests.SDemodRequest* returnValue, SDemodRequests.SDemodRequest inputValue)
  {
    returnValue->dwChannelIndex = inputValue.dwChannelIndex;
    returnValue->ePDU = (VelreFen.ViCom.WCDMA.Pdu.Type)inputValue.ePDU;
    returnValue->eDemodulationMode = (VelreFen.ViCom.WCDMA.DemodMode.Type)inputValue.eDemodulationMode;
    returnValue->wRepetitionDelayIn100ms = inputValue.wRepetitionDelayIn100ms;
    returnValue->wPrimarySCFrom0To511 = inputValue.wPrimarySCFrom0To511;
    returnValue->wScId = inputValue.wScId;
    return returnValue;
  }

  /// <summary>
  /// Each Convert2M overload returns null for a null pointer and otherwise a new managed object.
  /// ResultBufferDepth, ChannelSettings and DemodulationSettings are embedded in SSettings, so
  /// their addresses are non-null, and all three members are built whenever inputValue is non-null.
  /// </summary>
  unsafe public SSettings Convert2M(VelreFen.ViCom.WCDMA.SSettings* inputValue)
  {
    if (inputValue == null)
      return null;
    SSettings returnValue = new SSettings();
    returnValue.dwReceiverIndex = inputValue->dwReceiverIndex;
    returnValue.eTimeBaseSynchronisationMode = (TimeBaseSynchronisationMode.Type)inputValue->eTimeBaseSynchronisationMode;
    returnValue.ResultBufferDepth = Convert2M(&inputValue->ResultBufferDepth);
    returnValue.ChannelSettings = Convert2M(&inputValue->ChannelSettings);
    returnValue.DemodulationSettings = Convert2M(&inputValue->DemodulationSettings);
    return returnValue;
  }

  /// <summary>
  /// Members held through native pointers (pTSMxAttenuation, pTimeBaseSynchronisation,
  /// pDemodResult, pPSyncCir) come out null when the pointer is null, through each overload's null
  /// check.
  /// </summary>
  unsafe public SMeasResult Convert2M(VelreFen.ViCom.WCDMA.SMeasResult* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult returnValue = new SMeasResult();
    returnValue.pTSMxAttenuation = Convert2M(inputValue->pTSMxAttenuation);
    returnValue.pTimeBaseSynchronisation = Convert2M(inputValue->pTimeBaseSynchronisation);
    returnValue.dwChannelIndex = inputValue->dwChannelIndex;
    returnValue.dwPcTimeStampInMs = inputValue->dwPcTimeStampInMs;
    returnValue.u64DeviceTimeInNs = inputValue->u64DeviceTimeInNs;
    returnValue.pDemodResult = Convert2M(inputValue->pDemodResult);
    // An absent optional value maps to a null short?. Otherwise the pointed-to value is copied, so
    // this member keeps no native pointer.
    returnValue.psAverageInbandPowerInDBm100 = inputValue->psAverageInbandPowerInDBm100 == null ? (short?)null : *inputValue->psAverageInbandPowerInDBm100;
    returnValue.pPSyncCir = Convert2M(inputValue->pPSyncCir);
    // Both lists are created even when the native list pointer is null, so callers get an empty
    // list rather than null. The counts come from dwCountOfCPichCirs and
    // dwCountOfMeasurementRates.
    returnValue.ListOfCPichCirs = new List<SMeasResult.SCPichCir>();
    for (int i = 0; inputValue->ListOfCPichCirs != null && i < inputValue->dwCountOfCPichCirs; i++)
      returnValue.ListOfCPichCirs.Add(Convert2M(&inputValue->ListOfCPichCirs[i]));
    returnValue.ListMeasurementRates = new List<SMeasurementRate>();
    for (int i = 0; inputValue->ListMeasurementRates != null && i < inputValue->dwCountOfMeasurementRates; i++)
      returnValue.ListMeasurementRates.Add(Convert2M(&inputValue->ListMeasurementRates[i]));
    return returnValue;
  }

  unsafe public SChannelState Convert2M(VelreFen.ViCom.WCDMA.SChannelState* inputValue)
  {
    if (inputValue == null)
      return null;
    SChannelState returnValue = new SChannelState();
    returnValue.dwChannelIndex = inputValue->dwChannelIndex;
    returnValue.bIsEnabled = inputValue->bIsEnabled;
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

  unsafe public SChannelSettings Convert2M(VelreFen.ViCom.WCDMA.SChannelSettings* inputValue)
  {
    if (inputValue == null)
      return null;
    SChannelSettings returnValue = new SChannelSettings();
    returnValue.dwFrontEndSelectionMask = inputValue->dwFrontEndSelectionMask;
    returnValue.eMeasurementMode = (MeasurementMode.Type)inputValue->eMeasurementMode;
    returnValue.dwMeasRatePer1000Sec = inputValue->dwMeasRatePer1000Sec;
    returnValue.dwToaAvgWindowLengthMs = inputValue->dwToaAvgWindowLengthMs;
    returnValue.dwCount = inputValue->dwCount;
    // The array is null only when the native table pointer is null. A non-null pointer with
    // dwCount 0 gives an empty array, and dwCount 2 gives two converted entries.
    returnValue.pTableOfFrequencySetting = inputValue->pTableOfFrequencySetting == null ? null : new SFrequencySetting[inputValue->dwCount];
    for (int i = 0; inputValue->pTableOfFrequencySetting != null && i < inputValue->dwCount; i++)
      returnValue.pTableOfFrequencySetting[i] = Convert2M(&inputValue->pTableOfFrequencySetting[i]);
    returnValue.fDriftWarningThresholdInPpm = inputValue->fDriftWarningThresholdInPpm;
    returnValue.bDriftScanning = inputValue->bDriftScanning;
    return returnValue;
  }

  unsafe public SDemodulationSettings Convert2M(VelreFen.ViCom.WCDMA.SDemodulationSettings* inputValue)
  {
    if (inputValue == null)
      return null;
    SDemodulationSettings returnValue = new SDemodulationSettings();
    returnValue.lEcToIoThresholdInDB100 = inputValue->lEcToIoThresholdInDB100;
    returnValue.dwMaxNodeBHoldTimeInSec = inputValue->dwMaxNodeBHoldTimeInSec;
    returnValue.dwFrontEndSelectionMask = inputValue->dwFrontEndSelectionMask;
    // This passes the address of the embedded requests, so the member is built whenever inputValue
    // is non-null.
    returnValue.sStartMeasurementRequests = Convert2M(&inputValue->sStartMeasurementRequests);
    return returnValue;
  }

  unsafe public STSMxAttenuation Convert2M(VelreFen.ViCom.STSMxAttenuation* inputValue)
  {
    if (inputValue == null)
      return null;
    STSMxAttenuation returnValue = new STSMxAttenuation();
    // Both enums are cast by numeric value, so managed and native AttMode and AttReason must keep
    // matching numbers.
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

  unsafe public SMeasResult.SDemodResult Convert2M(VelreFen.ViCom.WCDMA.SMeasResult.SDemodResult* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.SDemodResult returnValue = new SMeasResult.SDemodResult();
    returnValue.ExtendedSC = Convert2M(&inputValue->ExtendedSC);
    returnValue.ePDU = (Pdu.Type)inputValue->ePDU;
    returnValue.dwBitCount = inputValue->dwBitCount;
    // The same rounding applies as for the outgoing request: dwBitCount 9 gives a 2-byte array,
    // and 8 gives 1. A null native stream gives a null array, while a non-null one with 0 bits
    // gives an empty array.
    returnValue.pbBitStream = inputValue->pbBitStream == null ? null : new byte[((inputValue->dwBitCount + 7) / 8)];
    for (int i = 0; inputValue->pbBitStream != null && i < ((inputValue->dwBitCount + 7) / 8); i++)
      returnValue.pbBitStream[i] = inputValue->pbBitStream[i];
    // SFN_Info and ExtendedSC are embedded, so both are built for every non-null result.
    returnValue.SFN_Info = Convert2M(&inputValue->SFN_Info);
    return returnValue;
  }

  unsafe public SMeasResult.SPSyncCir Convert2M(VelreFen.ViCom.WCDMA.SMeasResult.SPSyncCir* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.SPSyncCir returnValue = new SMeasResult.SPSyncCir();
    // The length is the managed constant dwFixCountOfCirValues, not a count read from the native
    // struct, so the native array must hold at least that many values.
    returnValue.sCodePowerInDBm100 = inputValue->sCodePowerInDBm100 == null ? null : new short[SMeasResult.SPSyncCir.dwFixCountOfCirValues];
    for (int i = 0; inputValue->sCodePowerInDBm100 != null && i < SMeasResult.SPSyncCir.dwFixCountOfCirValues; i++)
      returnValue.sCodePowerInDBm100[i] = inputValue->sCodePowerInDBm100[i];
    return returnValue;
  }

  unsafe public SMeasResult.SCPichCir Convert2M(VelreFen.ViCom.WCDMA.SMeasResult.SCPichCir* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.SCPichCir returnValue = new SMeasResult.SCPichCir();
    returnValue.ExtendedSC = Convert2M(&inputValue->ExtendedSC);
    // pBchCellIdentification and pMaxPeak are pointers and may come out null; ExtendedSC is
    // embedded and is always built.
    returnValue.pBchCellIdentification = Convert2M(inputValue->pBchCellIdentification);
    returnValue.dwTimeDelayInCirSamples = inputValue->dwTimeDelayInCirSamples;
    returnValue.dwCountOfCodePowerValues = inputValue->dwCountOfCodePowerValues;
    returnValue.psCodePowerInDBm100 = inputValue->psCodePowerInDBm100 == null ? (short?)null : *inputValue->psCodePowerInDBm100;
    returnValue.sInbandPowerInDBm100 = inputValue->sInbandPowerInDBm100;
    returnValue.sRSCPInDBm100 = inputValue->sRSCPInDBm100;
    returnValue.sISCPInDBm100 = inputValue->sISCPInDBm100;
    returnValue.wRmsDelaySpreadInChip100 = inputValue->wRmsDelaySpreadInChip100;
    returnValue.bExceededDriftLimit = inputValue->bExceededDriftLimit;
    returnValue.fAverageTimeDriftInPpm = inputValue->fAverageTimeDriftInPpm;
    returnValue.fStdDevTimeDriftInPpm = inputValue->fStdDevTimeDriftInPpm;
    returnValue.ListOfPeaks = new List<SMeasResult.SCPichCir.SPeakInfo>();
    // A null ListOfPeaks pointer yields an empty list; otherwise dwCountOfPeaks entries are
    // converted in order.
    for (int i = 0; inputValue->ListOfPeaks != null && i < inputValue->dwCountOfPeaks; i++)
      returnValue.ListOfPeaks.Add(Convert2M(&inputValue->ListOfPeaks[i]));
    returnValue.pMaxPeak = Convert2M(inputValue->pMaxPeak);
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

  unsafe public SFrequencySetting Convert2M(VelreFen.ViCom.WCDMA.SFrequencySetting* inputValue)
  {
    if (inputValue == null)
      return null;
    SFrequencySetting returnValue = new SFrequencySetting();
    returnValue.dCenterFrequencyInHz = inputValue->dCenterFrequencyInHz;
    return returnValue;
  }

  unsafe public SDemodRequests Convert2M(VelreFen.ViCom.WCDMA.SDemodRequests* inputValue)
  {
    if (inputValue == null)
      return null;
    SDemodRequests returnValue = new SDemodRequests();
    returnValue.dwCountOfRequests = inputValue->dwCountOfRequests;
    // The array is null only when the native pointer is null; otherwise entries are converted one
    // by one from dwCountOfRequests slots.
    returnValue.pDemodRequests = inputValue->pDemodRequests == null ? null : new SDemodRequests.SDemodRequest[inputValue->dwCountOfRequests];
    for (int i = 0; inputValue->pDemodRequests != null && i < inputValue->dwCountOfRequests; i++)
      returnValue.pDemodRequests[i] = Convert2M(&inputValue->pDemodRequests[i]);
    return returnValue;
  }

  unsafe public SMeasResult.SExtendedSC Convert2M(VelreFen.ViCom.WCDMA.SMeasResult.SExtendedSC* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.SExtendedSC returnValue = new SMeasResult.SExtendedSC();
    returnValue.wSC = inputValue->wSC;
    returnValue.wIndicator = inputValue->wIndicator;
    return returnValue;
  }

  unsafe public SMeasResult.SDemodResult.SSFN_Info Convert2M(VelreFen.ViCom.WCDMA.SMeasResult.SDemodResult.SSFN_Info* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.SDemodResult.SSFN_Info returnValue = new SMeasResult.SDemodResult.SSFN_Info();
    returnValue.dwSystemFrameNumber = inputValue->dwSystemFrameNumber;
    returnValue.dwRadioFrameNumber = inputValue->dwRadioFrameNumber;
    returnValue.dwTimeOfFirstSegInMs = inputValue->dwTimeOfFirstSegInMs;
    returnValue.dwTimeOfLastSegInMs = inputValue->dwTimeOfLastSegInMs;
    return returnValue;
  }

  unsafe public SMeasResult.SCPichCir.SBchCellIdentification Convert2M(VelreFen.ViCom.WCDMA.SMeasResult.SCPichCir.SBchCellIdentification* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.SCPichCir.SBchCellIdentification returnValue = new SMeasResult.SCPichCir.SBchCellIdentification();
    returnValue.dwCI = inputValue->dwCI;
    returnValue.wMCC = inputValue->wMCC;
    returnValue.wMNC = inputValue->wMNC;
    returnValue.wLAC = inputValue->wLAC;
    return returnValue;
  }

  unsafe public SMeasResult.SCPichCir.SPeakInfo Convert2M(VelreFen.ViCom.WCDMA.SMeasResult.SCPichCir.SPeakInfo* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.SCPichCir.SPeakInfo returnValue = new SMeasResult.SCPichCir.SPeakInfo();
    returnValue.dwTimeDelayInCirSamples = inputValue->dwTimeDelayInCirSamples;
    returnValue.sPeakPowerInDBm100 = inputValue->sPeakPowerInDBm100;
    returnValue.pSCHPowerValues = Convert2M(inputValue->pSCHPowerValues);
    // A null Doppler pointer gives a null short?; pSCHPowerValues likewise comes out null when its
    // pointer is null.
    returnValue.psDopplerShiftInHz = inputValue->psDopplerShiftInHz == null ? (short?)null : *inputValue->psDopplerShiftInHz;
    return returnValue;
  }

  unsafe public SMeasResult.SCPichCir.SMaxPeak Convert2M(VelreFen.ViCom.WCDMA.SMeasResult.SCPichCir.SMaxPeak* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.SCPichCir.SMaxPeak returnValue = new SMeasResult.SCPichCir.SMaxPeak();
    // pMaxPeakInfo is converted through the SPeakInfo overload, so a null pointer leaves it null.
    returnValue.pMaxPeakInfo = Convert2M(inputValue->pMaxPeakInfo);
    returnValue.dFrameToaOffsetToPpsInSec = inputValue->dFrameToaOffsetToPpsInSec;
    returnValue.dwRadioFrameNumber = inputValue->dwRadioFrameNumber;
    return returnValue;
  }

  unsafe public SDemodRequests.SDemodRequest Convert2M(VelreFen.ViCom.WCDMA.SDemodRequests.SDemodRequest* inputValue)
  {
    if (inputValue == null)
      return null;
    SDemodRequests.SDemodRequest returnValue = new SDemodRequests.SDemodRequest();
    returnValue.dwChannelIndex = inputValue->dwChannelIndex;
    returnValue.ePDU = (Pdu.Type)inputValue->ePDU;
    returnValue.eDemodulationMode = (DemodMode.Type)inputValue->eDemodulationMode;
    returnValue.wRepetitionDelayIn100ms = inputValue->wRepetitionDelayIn100ms;
    returnValue.wPrimarySCFrom0To511 = inputValue->wPrimarySCFrom0To511;
    returnValue.wScId = inputValue->wScId;
    return returnValue;
  }

  unsafe public SMeasResult.SCPichCir.SPeakInfo.SSCHPowerValues Convert2M(VelreFen.ViCom.WCDMA.SMeasResult.SCPichCir.SPeakInfo.SSCHPowerValues* inputValue)
  {
    if (inputValue == null)
      return null;
    SMeasResult.SCPichCir.SPeakInfo.SSCHPowerValues returnValue = new SMeasResult.SCPichCir.SPeakInfo.SSCHPowerValues();
    returnValue.sInbandPowerInDBm100 = inputValue->sInbandPowerInDBm100;
    returnValue.sPSCHPowerInDBm100 = inputValue->sPSCHPowerInDBm100;
    returnValue.sSSCHPowerInDBm100 = inputValue->sSSCHPowerInDBm100;
    return returnValue;
  }
  }
}
namespace VelreFen.ViCom.Net
{
  internal partial class WcdmaListenerHolder
  {
    /// <summary>
    /// This is kept in a field so the callbacks object stays reachable by the garbage collector
    /// while the native listener bound to it is held. ReleaseNativeListener drops it.
    /// </summary>
    private WcdmaCallbacks m_binder;

    /// <summary>
    /// The native listener for processor. One listener at a time: while one is held it is returned
    /// unchanged, and the native layer refuses it as already registered.
    /// </summary>
    public unsafe NativeWcdmaListener* Convert(ScannerDataProcessor6 processor)
    {
      // In this case the processor given here is not installed, and the first one stays bound.
      if (m_ptrNativeListener != null)
        return m_ptrNativeListener;
      m_binder = new WcdmaCallbacks();
      m_binder.Install(processor);
      // Bind receives the block's address, so the block is allocated between Install and Bind.
      // setResultDataProcessor then gives processor the same pointer, cast to tm*.
      m_ptrNativeListener = (NativeWcdmaListener*)NativeHeap.Alloc(sizeof(NativeWcdmaListener));
      m_binder.Bind(m_ptrNativeListener);
      processor.setResultDataProcessor((tm*)m_ptrNativeListener);
      return m_ptrNativeListener;
    }

    /// <summary>
    /// Returns the held block, or null when none is held. RegisterResultDataListener reads it to
    /// tell a new block from an existing one.
    /// </summary>
    public unsafe NativeWcdmaListener* getNativeListener()
    {
      return m_ptrNativeListener;
    }

    /// <summary>
    /// Zeroes and frees the native listener once the native layer let it go.
    /// </summary>
    public unsafe void ReleaseNativeListener()
    {
      // With no block held, only m_binder is cleared. Otherwise the three callback slots are
      // zeroed before the block is freed and the field nulled, so getNativeListener reports null
      // afterwards.
      if (m_ptrNativeListener != null)
      {
        m_ptrNativeListener->m_CB_RegisterScannerId = 0;
        m_ptrNativeListener->m_CB_RemoveScannerId = 0;
        m_ptrNativeListener->m_CB_OnScannerDataMeasured = 0;
        NativeHeap.Free(m_ptrNativeListener);
        m_ptrNativeListener = null;
      }
      // m_binder is dropped in both cases, letting the callbacks object be collected.
      m_binder = null;
    }
  }
}
namespace VelreFen.ViCom.Net.WCDMA
{
  public partial class CViComWcdmaInterface
  {
    public unsafe CViComWcdmaInterface(VelreFen.ViCom.WCDMA.CViComWcdmaInterface* nativeIf)
    {
      // The native pointer is stored unchecked. Each wrapper gets its own WcdmaListenerHolder, so
      // two wrappers over one native interface hold separate listener blocks.
      m_nativeIf = nativeIf;
      m_converter = DataConverterCViComWcdmaInterfaceData.Instance();
      listenerConverter = new WcdmaListenerHolder();
    }

    public ICViComBasicInterface GetBasicInterface()
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        VelreFen.ViCom.CViComBasicInterface* nativeBasicIf;
        using (new CViComErrorConverter(&nativeError))
        {
          nativeBasicIf = m_nativeIf->GetBasicInterface(&nativeError);
        }
        // Returns a new managed wrapper on each call over the basic interface pointer the native
        // side gives.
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
        uint minimum, maximum, defaultValue;
        using (new CViComErrorConverter(&nativeError))
        {
          // The locals are declared without initial values because the native call writes them
          // through their addresses; they are read only after the using block ends.
          m_nativeIf->GetChannelCountLimits(&minimum, &maximum, &defaultValue, &nativeError);
        }
        // Returning the SRange as ValueType boxes it, so callers unbox it with a cast to
        // SRange<uint>.
        return new SRange<uint>(minimum, maximum, defaultValue);
      }
    }

    /// <summary>
    /// An SRange&lt;int&gt; of Ec/Io thresholds in dB/100.
    /// </summary>
    public ValueType GetDemodThresholdLimits()
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        int minimum, maximum, defaultValue;
        using (new CViComErrorConverter(&nativeError))
        {
          m_nativeIf->GetDemodThresholdLimits(&minimum, &maximum, &defaultValue, &nativeError);
        }
        // This range is boxed like the other limits; cast it back to SRange<int>, which is signed,
        // unlike the two unsigned ranges.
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
          // The limits use the same unit as dwMeasRatePer1000Sec in SChannelSettings.
          m_nativeIf->GetMeasRateLimits(&minimum, &maximum, &defaultValue, &nativeError);
        }
        return new SRange<uint>(minimum, maximum, defaultValue);
      }
    }

    public void SetConfiguration(SChannelSettings rChannelSettings, SDemodulationSettings rDemodulationSettings)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        // Both native structs start zeroed, so any table pointer a conversion does not set stays
        // null for CleanUp.
        VelreFen.ViCom.WCDMA.SChannelSettings nativeChannelSettings = new VelreFen.ViCom.WCDMA.SChannelSettings();
        VelreFen.ViCom.WCDMA.SDemodulationSettings nativeDemodulationSettings = new VelreFen.ViCom.WCDMA.SDemodulationSettings();
        try
        {
          // The conversions sit inside the try, so if the second one throws, the finally still
          // cleans up what the first allocated.
          m_converter.Convert2Cpp(&nativeChannelSettings, rChannelSettings);
          m_converter.Convert2Cpp(&nativeDemodulationSettings, rDemodulationSettings);
          using (new CViComErrorConverter(&nativeError))
          {
            // Both structs are passed by address, so the native call sees the tables Convert2Cpp
            // allocated.
            m_nativeIf->SetConfiguration(&nativeChannelSettings, &nativeDemodulationSettings, &nativeError);
          }
        }
        finally
        {
          // This runs whether conversion or the native call threw. Both structs are cleaned,
          // including one that was never converted.
          m_converter.CleanUp(&nativeChannelSettings, rChannelSettings);
          m_converter.CleanUp(&nativeDemodulationSettings, rDemodulationSettings);
        }
      }
    }

    public uint AddChannel(double dChannelFrequencyInHz)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        uint channelIndex;
        using (new CViComErrorConverter(&nativeError))
        {
          channelIndex = m_nativeIf->AddChannel(dChannelFrequencyInHz, &nativeError);
        }
        return channelIndex;
      }
    }

    public void ModifyChannel(SChannelState sChannelState)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        VelreFen.ViCom.WCDMA.SChannelState nativeState = new VelreFen.ViCom.WCDMA.SChannelState();
        // Conversion happens before the try, so the finally covers only the native call.
        m_converter.Convert2Cpp(&nativeState, sChannelState);
        try
        {
          using (new CViComErrorConverter(&nativeError))
          {
            m_nativeIf->ModifyChannel(&nativeState, &nativeError);
          }
        }
        finally
        {
          m_converter.CleanUp(&nativeState, sChannelState);
        }
      }
    }

    public SChannelState GetChannelState(uint dwChannelIndex)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        VelreFen.ViCom.WCDMA.SChannelState nativeState = new VelreFen.ViCom.WCDMA.SChannelState();
        using (new CViComErrorConverter(&nativeError))
        {
          m_nativeIf->GetChannelState(dwChannelIndex, &nativeState, &nativeError);
        }
        // SChannelState conversion copies only the index and the enabled flag, so the result holds
        // nothing of the stack struct.
        return m_converter.Convert2M(&nativeState);
      }
    }

    public void IssueDemodRequests(SDemodRequests rDemodRequests)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        VelreFen.ViCom.WCDMA.SDemodRequests nativeRequests = new VelreFen.ViCom.WCDMA.SDemodRequests();
        try
        {
          // The request is converted inside the try, so its table is cleaned even if conversion or
          // the native call throws.
          m_converter.Convert2Cpp(&nativeRequests, rDemodRequests);
          using (new CViComErrorConverter(&nativeError))
          {
            m_nativeIf->IssueDemodRequests(&nativeRequests, &nativeError);
          }
        }
        finally
        {
          m_converter.CleanUp(&nativeRequests, rDemodRequests);
        }
      }
    }

    public SSettings GetSettings()
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        // The struct starts zeroed and is filled by the native call.
        VelreFen.ViCom.WCDMA.SSettings nativeSettings = new VelreFen.ViCom.WCDMA.SSettings();
        using (new CViComErrorConverter(&nativeError))
        {
          m_nativeIf->GetSettings(&nativeSettings, &nativeError);
        }
        // It is converted before the method returns, while nativeSettings is still on the stack;
        // the managed copy keeps no pointer into it.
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
        VelreFen.ViCom.WCDMA.SMeasResult* nativeResult;
        using (new CViComErrorConverter(&nativeError))
        {
          nativeResult = m_nativeIf->GetResult(dwTimeOutInMs, &nativeError);
        }
        // A null native result yields null through Convert2M's null check. Otherwise the whole
        // result tree, bit stream and lists included, is copied into new managed objects.
        return m_converter.Convert2M(nativeResult);
      }
    }

    public SL3DecoderResult RetrieveTextForPDU(SL3DecoderRequest rSL3DecoderRequest, uint dwTimeOutInMs)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        VelreFen.ViCom.WCDMA.SL3DecoderRequest nativeRequest = new VelreFen.ViCom.WCDMA.SL3DecoderRequest();
        // Both structs start zeroed. The native call writes nativeResult, which lives on the stack
        // until the method returns.
        VelreFen.ViCom.WCDMA.SL3DecoderResult nativeResult = new VelreFen.ViCom.WCDMA.SL3DecoderResult();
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
          // The request is cleaned before the result is converted, so the conversion below works
          // only from nativeResult.
          m_converter.CleanUp(&nativeRequest, rSL3DecoderRequest);
        }
        return m_converter.Convert2M(&nativeResult);
      }
    }

    /// <summary>
    /// A native listener the native layer refuses is freed again, unless it is the one already
    /// registered.
    /// </summary>
    public void RegisterResultDataListener(ScannerDataProcessor6 pListener)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        // This is read before Convert: true means the holder had no block, so a block seen after
        // the call was made by this registration.
        bool fresh = listenerConverter.getNativeListener() == null;
        // A null listener passes a null native pointer and leaves the holder untouched.
        NativeWcdmaListener* nativeListener = pListener == null ? null : listenerConverter.Convert(pListener);
        try
        {
          using (new CViComErrorConverter(&nativeError))
          {
            // The listener block is passed as the native data-processor type; the cast changes
            // only the pointer type.
            m_nativeIf->RegisterResultDataListener((VelreFen.ViCom.WCDMA.CViComWcdmaInterfaceDataProcessor*)nativeListener, &nativeError);
          }
        }
        catch (CViComError)
        {
          // Only a block made by this call is freed; one registered earlier stays, along with the
          // processor's pointer to it. The processor is then handed null in place of the freed
          // pointer.
          if (fresh && nativeListener != null)
          {
            listenerConverter.ReleaseNativeListener();
            pListener.setResultDataProcessor(null);
          }
          // Rethrows the same CViComError object to the caller.
          throw;
        }
      }
    }

    public void UnregisterResultDataListener(ScannerDataProcessor6 pListener)
    {
      unsafe
      {
        VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
        // The native pointer comes from the processor, not from the holder.
        tm* nativeListener = pListener == null ? null : pListener.getNativeInterface();
        using (new CViComErrorConverter(&nativeError))
        {
          m_nativeIf->UnregisterResultDataListener((VelreFen.ViCom.WCDMA.CViComWcdmaInterfaceDataProcessor*)nativeListener, &nativeError);
        }
        // This is reached only after the native unregister returns without throwing. If it throws,
        // the holder keeps its block and the processor keeps its pointer.
        listenerConverter.ReleaseNativeListener();
        pListener.setResultDataProcessor(null);
      }
    }
  }
}
