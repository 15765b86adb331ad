// The missing half of the LTE converter: Convert2M of every native result and settings type, and
// Convert2Cpp/CleanUp of every settings, channel and request type (one allocator/free pair,
// NativeHeap: ../Native/NativeCore.cs). A null native pointer becomes null, a null managed value
// leaves the native value zeroed.

namespace VelreFen.ViCom.Net.LTE
{
  public partial class DataConverterCViComLteInterfaceData
  {
    /// <summary>
    /// Called once per coefficient by the SChannelMatrix converter, so a matrix with 64
    /// coefficients yields 64 separate managed objects. Both parts are copied as float, without
    /// scaling.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.LTE.S_LTE_COMPLEX_VALUE Convert2M(global::VelreFen.ViCom.LTE.S_LTE_COMPLEX_VALUE* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.S_LTE_COMPLEX_VALUE returnValue = new global::VelreFen.ViCom.Net.LTE.S_LTE_COMPLEX_VALUE();
      returnValue.fReal = (float)inputValue->fReal;
      returnValue.fImag = (float)inputValue->fImag;
      return returnValue;
    }

    /// <summary>
    /// Called by the S_LTE_RS_CINR_VALUE converter with the addresses of its two embedded
    /// intervals. The pointer is therefore never null on that path and a managed interval object is
    /// always returned.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.LTE.S_LTE_RATIO_CONFIDENCE_INTERVALL Convert2M(global::VelreFen.ViCom.LTE.S_LTE_RATIO_CONFIDENCE_INTERVALL* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.S_LTE_RATIO_CONFIDENCE_INTERVALL returnValue = new global::VelreFen.ViCom.Net.LTE.S_LTE_RATIO_CONFIDENCE_INTERVALL();
      // Both deviations are copied as bytes exactly as stored. No unit conversion happens here, so
      // callers receive the raw stored integers.
      returnValue.bDeviationToLowerRatioInDB10 = (byte)inputValue->bDeviationToLowerRatioInDB10;
      returnValue.bDeviationToHigherRatioInDB10 = (byte)inputValue->bDeviationToHigherRatioInDB10;
      return returnValue;
    }

    /// <summary>
    /// Called per element for the narrowband CINR values of SReferenceSignal and the wideband CINR
    /// values of SWidebandRsCinrResult. The two short fields are copied unchanged, then the two
    /// intervals are converted.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.LTE.S_LTE_RS_CINR_VALUE Convert2M(global::VelreFen.ViCom.LTE.S_LTE_RS_CINR_VALUE* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.S_LTE_RS_CINR_VALUE returnValue = new global::VelreFen.ViCom.Net.LTE.S_LTE_RS_CINR_VALUE();
      returnValue.sLinAverageREpowerInDBm100 = (short)inputValue->sLinAverageREpowerInDBm100;
      returnValue.sRsCinrInDB100 = (short)inputValue->sRsCinrInDB100;
      // The two intervals are embedded in the native CINR value and passed by address, which is
      // never null. A converted CINR value therefore always carries both interval objects.
      returnValue.ConfidenceInterval68PercentOfsRsCinrInDB100 = Convert2M(&inputValue->ConfidenceInterval68PercentOfsRsCinrInDB100);
      returnValue.ConfidenceInterval95PercentOfsRsCinrInDB100 = Convert2M(&inputValue->ConfidenceInterval95PercentOfsRsCinrInDB100);
      return returnValue;
    }

    /// <summary>
    /// Reached from GetSettings through the SSettings overload. The frequency table is the only
    /// part that needs a loop; everything else is a field copy or an embedded struct.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.LTE.SChannelSettings Convert2M(global::VelreFen.ViCom.LTE.SChannelSettings* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SChannelSettings returnValue = new global::VelreFen.ViCom.Net.LTE.SChannelSettings();
      // Both channel models are embedded structs passed by address, so the managed settings always
      // get two non-null model objects.
      returnValue.RsCinrChannelModel = Convert2M(&inputValue->RsCinrChannelModel);
      returnValue.MbmsRsCinrChannelModel = Convert2M(&inputValue->MbmsRsCinrChannelModel);
      returnValue.dwToaAvgWindowLengthMs = (uint)inputValue->dwToaAvgWindowLengthMs;
      returnValue.bTddInterferenceKpiThresholdInPct = (byte)inputValue->bTddInterferenceKpiThresholdInPct;
      // dwCount is copied as the native side reports it, whether or not the table pointer is set.
      // When the pointer is null, it need not match any array length.
      returnValue.dwCount = (uint)inputValue->dwCount;
      // The array is sized from dwCount. Example: dwCount 3 with a non-null table gives a
      // three-element array that the loop fills. A null table gives a null array while dwCount
      // still reads 3.
      returnValue.pTableOfFrequencySetting = inputValue->pTableOfFrequencySetting == null ? null : new global::VelreFen.ViCom.Net.LTE.SFrequencySetting[inputValue->dwCount];
      // The pointer test comes first in the loop condition. When the table is null, the && stops
      // before .Length is read on the null array.
      for (int i = 0; inputValue->pTableOfFrequencySetting != null && i < returnValue.pTableOfFrequencySetting.Length; i++)
        returnValue.pTableOfFrequencySetting[i] = Convert2M(&inputValue->pTableOfFrequencySetting[i]);
      returnValue.fDriftWarningThresholdInPpm = (float)inputValue->fDriftWarningThresholdInPpm;
      returnValue.bDriftScanning = (bool)inputValue->bDriftScanning;
      return returnValue;
    }

    /// <summary>
    /// Used by SetConfiguration on a zeroed stack struct. The order is: fill the embedded models,
    /// copy the scalars, allocate and fill the frequency table, and finally clamp dwCount once the
    /// array length is known.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.LTE.SChannelSettings* returnValue, global::VelreFen.ViCom.Net.LTE.SChannelSettings inputValue)
    {
      if (inputValue == null)
        return;
      // The channel models are embedded in the native struct, so converting them writes into it in
      // place and allocates nothing.
      Convert2Cpp(&returnValue->RsCinrChannelModel, inputValue.RsCinrChannelModel);
      Convert2Cpp(&returnValue->MbmsRsCinrChannelModel, inputValue.MbmsRsCinrChannelModel);
      returnValue->dwToaAvgWindowLengthMs = (uint)inputValue.dwToaAvgWindowLengthMs;
      returnValue->bTddInterferenceKpiThresholdInPct = (byte)inputValue.bTddInterferenceKpiThresholdInPct;
      returnValue->dwCount = (uint)inputValue.dwCount;
      // The pointer is cleared first, so it is null whenever the managed array is null or empty,
      // rather than whatever the target held before.
      returnValue->pTableOfFrequencySetting = null;
      if (inputValue.pTableOfFrequencySetting != null && inputValue.pTableOfFrequencySetting.Length > 0)
      {
        // One NativeHeap block of Length × sizeof(SFrequencySetting) bytes holds the table. Each
        // element's Convert2Cpp then allocates a ratio-list block of its own when that list has
        // values. Those blocks are separate from the table block and are released by CleanUp for
        // SFrequencySetting.
        returnValue->pTableOfFrequencySetting = (global::VelreFen.ViCom.LTE.SFrequencySetting*)NativeHeap.Alloc(inputValue.pTableOfFrequencySetting.Length * sizeof(global::VelreFen.ViCom.LTE.SFrequencySetting));
        for (int i = 0; i < inputValue.pTableOfFrequencySetting.Length; i++)
          Convert2Cpp(&returnValue->pTableOfFrequencySetting[i], inputValue.pTableOfFrequencySetting[i]);
      }
      // The count is clamped down to the managed array length, so it never exceeds the entries
      // allocated. Example: dwCount 5 with two settings becomes 2. dwCount 1 with two settings
      // stays 1, although both entries are allocated and converted. A null or empty array gives 0.
      if (returnValue->dwCount > (inputValue.pTableOfFrequencySetting == null ? 0 : inputValue.pTableOfFrequencySetting.Length))
        returnValue->dwCount = (uint)(inputValue.pTableOfFrequencySetting == null ? 0 : inputValue.pTableOfFrequencySetting.Length);
      returnValue->fDriftWarningThresholdInPpm = (float)inputValue.fDriftWarningThresholdInPpm;
      returnValue->bDriftScanning = (bool)inputValue.bDriftScanning;
    }

    /// <summary>
    /// Has the same two fields as SRsCinrChannelModel, but the native and managed types are
    /// distinct, so each pair needs its own overload.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.LTE.SChannelSettings.SMbmsRsCinrChannelModel Convert2M(global::VelreFen.ViCom.LTE.SChannelSettings.SMbmsRsCinrChannelModel* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SChannelSettings.SMbmsRsCinrChannelModel returnValue = new global::VelreFen.ViCom.Net.LTE.SChannelSettings.SMbmsRsCinrChannelModel();
      returnValue.dwDelaySpreadInNs = (uint)inputValue->dwDelaySpreadInNs;
      returnValue.dwSpeedInKmPerHour = (uint)inputValue->dwSpeedInKmPerHour;
      return returnValue;
    }

    /// <summary>
    /// Writes the two fields straight into the struct embedded in SChannelSettings. No memory is
    /// allocated, so this model has no CleanUp.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.LTE.SChannelSettings.SMbmsRsCinrChannelModel* returnValue, global::VelreFen.ViCom.Net.LTE.SChannelSettings.SMbmsRsCinrChannelModel inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->dwDelaySpreadInNs = (uint)inputValue.dwDelaySpreadInNs;
      returnValue->dwSpeedInKmPerHour = (uint)inputValue.dwSpeedInKmPerHour;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SChannelSettings.SRsCinrChannelModel Convert2M(global::VelreFen.ViCom.LTE.SChannelSettings.SRsCinrChannelModel* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SChannelSettings.SRsCinrChannelModel returnValue = new global::VelreFen.ViCom.Net.LTE.SChannelSettings.SRsCinrChannelModel();
      returnValue.dwDelaySpreadInNs = (uint)inputValue->dwDelaySpreadInNs;
      returnValue.dwSpeedInKmPerHour = (uint)inputValue->dwSpeedInKmPerHour;
      return returnValue;
    }

    /// <summary>
    /// Same in-place write as the MBMS model above, for the ordinary RS-CINR channel model.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.LTE.SChannelSettings.SRsCinrChannelModel* returnValue, global::VelreFen.ViCom.Net.LTE.SChannelSettings.SRsCinrChannelModel inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->dwDelaySpreadInNs = (uint)inputValue.dwDelaySpreadInNs;
      returnValue->dwSpeedInKmPerHour = (uint)inputValue.dwSpeedInKmPerHour;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SChannelState Convert2M(global::VelreFen.ViCom.LTE.SChannelState* inputValue)
    {
      if (inputValue == null)
        return null;
      // Used by GetChannelState. The enabled flag and the three scanner rates are copied
      // unchanged, the rates as doubles.
      global::VelreFen.ViCom.Net.LTE.SChannelState returnValue = new global::VelreFen.ViCom.Net.LTE.SChannelState();
      returnValue.dwChannelIndex = (uint)inputValue->dwChannelIndex;
      returnValue.bIsEnabled = (bool)inputValue->bIsEnabled;
      returnValue.dNarrowbandScannerRateInHz = (double)inputValue->dNarrowbandScannerRateInHz;
      returnValue.dWidebandScannerRateInHz = (double)inputValue->dWidebandScannerRateInHz;
      returnValue.dMbmsScannerRateInHz = (double)inputValue->dMbmsScannerRateInHz;
      return returnValue;
    }

    /// <summary>
    /// Converts native requests to managed form, for example the start requests embedded in
    /// SDemodulationSettings when GetSettings runs.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.LTE.SDemodRequests Convert2M(global::VelreFen.ViCom.LTE.SDemodRequests* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SDemodRequests returnValue = new global::VelreFen.ViCom.Net.LTE.SDemodRequests();
      returnValue.dwCountOfRequests = (uint)inputValue->dwCountOfRequests;
      // Sized like the frequency table: the array length follows dwCountOfRequests when the
      // pointer is set, and the pointer test in the loop guards the null array. Example: a count
      // of 2 with a null pointer gives a null array and dwCountOfRequests 2.
      returnValue.pDemodRequests = inputValue->pDemodRequests == null ? null : new global::VelreFen.ViCom.Net.LTE.SDemodRequests.SDemodRequest[inputValue->dwCountOfRequests];
      for (int i = 0; inputValue->pDemodRequests != null && i < returnValue.pDemodRequests.Length; i++)
        returnValue.pDemodRequests[i] = Convert2M(&inputValue->pDemodRequests[i]);
      return returnValue;
    }

    /// <summary>
    /// Used by IssueDemodRequests and for the start requests inside SDemodulationSettings. It
    /// writes the count first, then the array, then clamps the count against what was allocated.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.LTE.SDemodRequests* returnValue, global::VelreFen.ViCom.Net.LTE.SDemodRequests inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->dwCountOfRequests = (uint)inputValue.dwCountOfRequests;
      // Cleared first, so a null or empty managed array leaves a null pointer instead of the
      // target's old value.
      returnValue->pDemodRequests = null;
      if (inputValue.pDemodRequests != null && inputValue.pDemodRequests.Length > 0)
      {
        // One block of Length × sizeof(SDemodRequest) bytes from NativeHeap, filled element by
        // element. SDemodRequest holds only value fields, so the elements allocate nothing
        // further.
        returnValue->pDemodRequests = (global::VelreFen.ViCom.LTE.SDemodRequests.SDemodRequest*)NativeHeap.Alloc(inputValue.pDemodRequests.Length * sizeof(global::VelreFen.ViCom.LTE.SDemodRequests.SDemodRequest));
        for (int i = 0; i < inputValue.pDemodRequests.Length; i++)
          Convert2Cpp(&returnValue->pDemodRequests[i], inputValue.pDemodRequests[i]);
      }
      // Clamps the count to the entries allocated. Example: dwCountOfRequests 4 with a one-element
      // array becomes 1. A count of 0 stays 0 even when the array has entries, which are still
      // allocated and converted.
      if (returnValue->dwCountOfRequests > (inputValue.pDemodRequests == null ? 0 : inputValue.pDemodRequests.Length))
        returnValue->dwCountOfRequests = (uint)(inputValue.pDemodRequests == null ? 0 : inputValue.pDemodRequests.Length);
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SDemodRequests.SDemodRequest Convert2M(global::VelreFen.ViCom.LTE.SDemodRequests.SDemodRequest* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SDemodRequests.SDemodRequest returnValue = new global::VelreFen.ViCom.Net.LTE.SDemodRequests.SDemodRequest();
      returnValue.dwChannelIndex = (uint)inputValue->dwChannelIndex;
      // Pdu and DemodMode values cross by their numbers, so the native and managed enum members
      // must keep the same values. A native number with no managed member still arrives as that
      // number.
      returnValue.ePDU = (global::VelreFen.ViCom.Net.LTE.Pdu.Type)inputValue->ePDU;
      returnValue.eDemodulationMode = (global::VelreFen.ViCom.Net.LTE.DemodMode.Type)inputValue->eDemodulationMode;
      returnValue.wRepetitionTimeOutInMs = (ushort)inputValue->wRepetitionTimeOutInMs;
      returnValue.dwBtsId = (uint)inputValue->dwBtsId;
      return returnValue;
    }

    /// <summary>
    /// Fills one element of the block allocated by the SDemodRequests conversion. It writes five
    /// value fields and allocates nothing.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.LTE.SDemodRequests.SDemodRequest* returnValue, global::VelreFen.ViCom.Net.LTE.SDemodRequests.SDemodRequest inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->dwChannelIndex = (uint)inputValue.dwChannelIndex;
      // The reverse cast uses the same numeric mapping, so a managed value outside the native enum
      // is passed on unchanged.
      returnValue->ePDU = (global::VelreFen.ViCom.LTE.Pdu.Type)inputValue.ePDU;
      returnValue->eDemodulationMode = (global::VelreFen.ViCom.LTE.DemodMode.Type)inputValue.eDemodulationMode;
      returnValue->wRepetitionTimeOutInMs = (ushort)inputValue.wRepetitionTimeOutInMs;
      returnValue->dwBtsId = (uint)inputValue.dwBtsId;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SDemodulationSettings Convert2M(global::VelreFen.ViCom.LTE.SDemodulationSettings* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SDemodulationSettings returnValue = new global::VelreFen.ViCom.Net.LTE.SDemodulationSettings();
      returnValue.sSINRThresholdDB100 = (short)inputValue->sSINRThresholdDB100;
      returnValue.dwFrontEndSelectionMask = (uint)inputValue->dwFrontEndSelectionMask;
      // The start requests are embedded and converted through the SDemodRequests overload, so the
      // managed settings always have a non-null requests object.
      returnValue.sStartMeasurementRequests = Convert2M(&inputValue->sStartMeasurementRequests);
      return returnValue;
    }

    /// <summary>
    /// Reached from SetConfiguration for its demodulation settings. It writes into the zeroed stack
    /// struct that SetConfiguration later passes to CleanUp.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.LTE.SDemodulationSettings* returnValue, global::VelreFen.ViCom.Net.LTE.SDemodulationSettings inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->sSINRThresholdDB100 = (short)inputValue.sSINRThresholdDB100;
      returnValue->dwFrontEndSelectionMask = (uint)inputValue.dwFrontEndSelectionMask;
      // This is the only member here that can allocate: the request array comes from NativeHeap
      // when the managed requests have entries. The other two fields are plain values.
      Convert2Cpp(&returnValue->sStartMeasurementRequests, inputValue.sStartMeasurementRequests);
    }

    /// <summary>
    /// Called per table entry by the SChannelSettings converter. It copies scalar and enum fields,
    /// then converts each embedded sub-settings struct through its own overload.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.LTE.SFrequencySetting Convert2M(global::VelreFen.ViCom.LTE.SFrequencySetting* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SFrequencySetting returnValue = new global::VelreFen.ViCom.Net.LTE.SFrequencySetting();
      returnValue.dwFrontEndSelectionMask = (uint)inputValue->dwFrontEndSelectionMask;
      returnValue.dCenterFrequencyInHz = (double)inputValue->dCenterFrequencyInHz;
      returnValue.dwSymbolsPerSlotMask = (uint)inputValue->dwSymbolsPerSlotMask;
      // Like the other enum fields in this method, the frame structure type passes by number
      // between the native and managed enum types.
      returnValue.enFrameStructureType = (global::VelreFen.ViCom.Net.LTE.FrameStructureType.Type)inputValue->enFrameStructureType;
      returnValue.dwAvgBlockCountPer1000Sec = (uint)inputValue->dwAvgBlockCountPer1000Sec;
      returnValue.wNarrowbandRefSignalMeasMode = (ushort)inputValue->wNarrowbandRefSignalMeasMode;
      returnValue.bUpDownLinkMask = (byte)inputValue->bUpDownLinkMask;
      returnValue.wSpecialSubframe1ConfigurationMask = (ushort)inputValue->wSpecialSubframe1ConfigurationMask;
      returnValue.wSpecialSubframe6ConfigurationMask = (ushort)inputValue->wSpecialSubframe6ConfigurationMask;
      returnValue.bEnableAdditionalReferenceSignalSynchronisation = (bool)inputValue->bEnableAdditionalReferenceSignalSynchronisation;
      returnValue.enBandwidthCtrlMode = (global::VelreFen.ViCom.Net.LTE.SFrequencySetting.BandwidthCtrlMode.Type)inputValue->enBandwidthCtrlMode;
      returnValue.wNumberOfResourceBlocks = (ushort)inputValue->wNumberOfResourceBlocks;
      returnValue.enSSyncToPSyncRatioType = (global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SSyncToPSyncRatioType.Type)inputValue->enSSyncToPSyncRatioType;
      // The ratio settings and the six measurement settings below are embedded structs passed by
      // address, so every one of them comes back as a non-null object.
      returnValue.SSyncToPSyncRatio = Convert2M(&inputValue->SSyncToPSyncRatio);
      returnValue.enMbmsConfigCtrlMode = (global::VelreFen.ViCom.Net.LTE.SFrequencySetting.MbmsConfigCtrlMode.Type)inputValue->enMbmsConfigCtrlMode;
      returnValue.WidebandRsCinrSettings = Convert2M(&inputValue->WidebandRsCinrSettings);
      returnValue.RssiSettings = Convert2M(&inputValue->RssiSettings);
      returnValue.MimoSettings = Convert2M(&inputValue->MimoSettings);
      returnValue.MbmsManualConfig = Convert2M(&inputValue->MbmsManualConfig);
      returnValue.MbmsSettings = Convert2M(&inputValue->MbmsSettings);
      returnValue.LteMSettings = Convert2M(&inputValue->LteMSettings);
      returnValue.enDssMode = (global::VelreFen.ViCom.Net.LTE.SFrequencySetting.DssMode.Type)inputValue->enDssMode;
      return returnValue;
    }

    /// <summary>
    /// Called for each entry of the native frequency table that the SChannelSettings conversion
    /// allocates. It writes in place through returnValue into that table slot.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.LTE.SFrequencySetting* returnValue, global::VelreFen.ViCom.Net.LTE.SFrequencySetting inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->dwFrontEndSelectionMask = (uint)inputValue.dwFrontEndSelectionMask;
      returnValue->dCenterFrequencyInHz = (double)inputValue.dCenterFrequencyInHz;
      returnValue->dwSymbolsPerSlotMask = (uint)inputValue.dwSymbolsPerSlotMask;
      returnValue->enFrameStructureType = (global::VelreFen.ViCom.LTE.FrameStructureType.Type)inputValue.enFrameStructureType;
      returnValue->dwAvgBlockCountPer1000Sec = (uint)inputValue.dwAvgBlockCountPer1000Sec;
      returnValue->wNarrowbandRefSignalMeasMode = (ushort)inputValue.wNarrowbandRefSignalMeasMode;
      returnValue->bUpDownLinkMask = (byte)inputValue.bUpDownLinkMask;
      returnValue->wSpecialSubframe1ConfigurationMask = (ushort)inputValue.wSpecialSubframe1ConfigurationMask;
      returnValue->wSpecialSubframe6ConfigurationMask = (ushort)inputValue.wSpecialSubframe6ConfigurationMask;
      returnValue->bEnableAdditionalReferenceSignalSynchronisation = (bool)inputValue.bEnableAdditionalReferenceSignalSynchronisation;
      returnValue->enBandwidthCtrlMode = (global::VelreFen.ViCom.LTE.SFrequencySetting.BandwidthCtrlMode.Type)inputValue.enBandwidthCtrlMode;
      returnValue->wNumberOfResourceBlocks = (ushort)inputValue.wNumberOfResourceBlocks;
      returnValue->enSSyncToPSyncRatioType = (global::VelreFen.ViCom.LTE.SFrequencySetting.SSyncToPSyncRatioType.Type)inputValue.enSSyncToPSyncRatioType;
      // Of all the nested conversions in this method, only this one allocates native memory, for
      // its ratio list. That is why CleanUp for SFrequencySetting visits this member alone.
      Convert2Cpp(&returnValue->SSyncToPSyncRatio, inputValue.SSyncToPSyncRatio);
      returnValue->enMbmsConfigCtrlMode = (global::VelreFen.ViCom.LTE.SFrequencySetting.MbmsConfigCtrlMode.Type)inputValue.enMbmsConfigCtrlMode;
      Convert2Cpp(&returnValue->WidebandRsCinrSettings, inputValue.WidebandRsCinrSettings);
      Convert2Cpp(&returnValue->RssiSettings, inputValue.RssiSettings);
      Convert2Cpp(&returnValue->MimoSettings, inputValue.MimoSettings);
      Convert2Cpp(&returnValue->MbmsManualConfig, inputValue.MbmsManualConfig);
      Convert2Cpp(&returnValue->MbmsSettings, inputValue.MbmsSettings);
      Convert2Cpp(&returnValue->LteMSettings, inputValue.LteMSettings);
      returnValue->enDssMode = (global::VelreFen.ViCom.LTE.SFrequencySetting.DssMode.Type)inputValue.enDssMode;
    }

    /// <summary>
    /// Must receive the same native slot and managed object that Convert2Cpp was given, so that the
    /// ratio-list block it frees is the one allocated for that entry.
    /// </summary>
    unsafe public void CleanUp(global::VelreFen.ViCom.LTE.SFrequencySetting* returnValue, global::VelreFen.ViCom.Net.LTE.SFrequencySetting inputValue)
    {
      // The null test matches the one in Convert2Cpp: when the managed setting is null,
      // Convert2Cpp wrote nothing and allocated nothing, so there is nothing to release.
      if (inputValue == null)
        return;
      CleanUp(&returnValue->SSyncToPSyncRatio, inputValue.SSyncToPSyncRatio);
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SLteMSettings Convert2M(global::VelreFen.ViCom.LTE.SFrequencySetting.SLteMSettings* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SLteMSettings returnValue = new global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SLteMSettings();
      // A single measurement-mode value. LTE-M settings allocate nothing and have no CleanUp.
      returnValue.wLteMMeasMode = (ushort)inputValue->wLteMMeasMode;
      return returnValue;
    }

    unsafe public void Convert2Cpp(global::VelreFen.ViCom.LTE.SFrequencySetting.SLteMSettings* returnValue, global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SLteMSettings inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->wLteMMeasMode = (ushort)inputValue.wLteMMeasMode;
    }

    /// <summary>
    /// Converts the manual MBMS configuration embedded in each frequency setting. Every field is a
    /// plain value, so the result is a flat copy.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SMbmsManualConfig Convert2M(global::VelreFen.ViCom.LTE.SFrequencySetting.SMbmsManualConfig* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SMbmsManualConfig returnValue = new global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SMbmsManualConfig();
      returnValue.bMbsfnAreaId = (byte)inputValue->bMbsfnAreaId;
      returnValue.bNonMbsfnRegionLength = (byte)inputValue->bNonMbsfnRegionLength;
      returnValue.bNotificationIndicator = (byte)inputValue->bNotificationIndicator;
      returnValue.bMcchOffset = (byte)inputValue->bMcchOffset;
      returnValue.bSfAllocInfoBitMap = (byte)inputValue->bSfAllocInfoBitMap;
      returnValue.bSignallingMCS = (byte)inputValue->bSignallingMCS;
      // The two MCCH period fields go through ushort casts, while the fields around them use byte.
      // Values up to 65535 therefore pass through these two unchanged.
      returnValue.bMcchRepetitionPeriod = (ushort)inputValue->bMcchRepetitionPeriod;
      returnValue.bMcchModificationPeriod = (ushort)inputValue->bMcchModificationPeriod;
      returnValue.dwSubframeAllocationBitMap = (uint)inputValue->dwSubframeAllocationBitMap;
      returnValue.bOneFrameOrFourFrames = (byte)inputValue->bOneFrameOrFourFrames;
      returnValue.bRadioFrameAllocationPeriod = (byte)inputValue->bRadioFrameAllocationPeriod;
      returnValue.bRadioFrameAllocationOffset = (byte)inputValue->bRadioFrameAllocationOffset;
      return returnValue;
    }

    /// <summary>
    /// Mirrors Convert2M field for field. Every field is a value copy, so this struct needs no
    /// CleanUp.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.LTE.SFrequencySetting.SMbmsManualConfig* returnValue, global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SMbmsManualConfig inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->bMbsfnAreaId = (byte)inputValue.bMbsfnAreaId;
      returnValue->bNonMbsfnRegionLength = (byte)inputValue.bNonMbsfnRegionLength;
      returnValue->bNotificationIndicator = (byte)inputValue.bNotificationIndicator;
      returnValue->bMcchOffset = (byte)inputValue.bMcchOffset;
      returnValue->bSfAllocInfoBitMap = (byte)inputValue.bSfAllocInfoBitMap;
      returnValue->bSignallingMCS = (byte)inputValue.bSignallingMCS;
      returnValue->bMcchRepetitionPeriod = (ushort)inputValue.bMcchRepetitionPeriod;
      returnValue->bMcchModificationPeriod = (ushort)inputValue.bMcchModificationPeriod;
      returnValue->dwSubframeAllocationBitMap = (uint)inputValue.dwSubframeAllocationBitMap;
      returnValue->bOneFrameOrFourFrames = (byte)inputValue.bOneFrameOrFourFrames;
      returnValue->bRadioFrameAllocationPeriod = (byte)inputValue.bRadioFrameAllocationPeriod;
      returnValue->bRadioFrameAllocationOffset = (byte)inputValue.bRadioFrameAllocationOffset;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SMbmsSettings Convert2M(global::VelreFen.ViCom.LTE.SFrequencySetting.SMbmsSettings* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SMbmsSettings returnValue = new global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SMbmsSettings();
      // Two value fields. MBMS settings allocate nothing on the native side.
      returnValue.wMbmsMeasMode = (ushort)inputValue->wMbmsMeasMode;
      returnValue.dwMaxSubframeRatePer1000Sec = (uint)inputValue->dwMaxSubframeRatePer1000Sec;
      return returnValue;
    }

    unsafe public void Convert2Cpp(global::VelreFen.ViCom.LTE.SFrequencySetting.SMbmsSettings* returnValue, global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SMbmsSettings inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->wMbmsMeasMode = (ushort)inputValue.wMbmsMeasMode;
      returnValue->dwMaxSubframeRatePer1000Sec = (uint)inputValue.dwMaxSubframeRatePer1000Sec;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SMimoSettings Convert2M(global::VelreFen.ViCom.LTE.SFrequencySetting.SMimoSettings* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SMimoSettings returnValue = new global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SMimoSettings();
      // Eleven value fields, including three result masks and a bool flag.
      returnValue.wMimoMeasMode = (ushort)inputValue->wMimoMeasMode;
      returnValue.wTimeResolutionInMs = (ushort)inputValue->wTimeResolutionInMs;
      returnValue.dwMimoResultMaskFor2x2 = (uint)inputValue->dwMimoResultMaskFor2x2;
      returnValue.dwMimoResultMaskFor2x4 = (uint)inputValue->dwMimoResultMaskFor2x4;
      returnValue.dwMimoResultMaskFor4x4 = (uint)inputValue->dwMimoResultMaskFor4x4;
      returnValue.sCinrThresholdForRankInDB100 = (short)inputValue->sCinrThresholdForRankInDB100;
      returnValue.bMaxCountOfeNodeBs = (byte)inputValue->bMaxCountOfeNodeBs;
      returnValue.sMinCenterRsrpInDBm100 = (short)inputValue->sMinCenterRsrpInDBm100;
      returnValue.wMaxRsrpDiffToBestCellInDB100 = (ushort)inputValue->wMaxRsrpDiffToBestCellInDB100;
      returnValue.sMinRsCinrInDB100 = (short)inputValue->sMinRsCinrInDB100;
      returnValue.bEnableThroughputEstimation = (bool)inputValue->bEnableThroughputEstimation;
      return returnValue;
    }

    /// <summary>
    /// Writes the MIMO settings into the struct embedded in the frequency setting. Nothing
    /// allocates, so the MIMO settings need no CleanUp.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.LTE.SFrequencySetting.SMimoSettings* returnValue, global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SMimoSettings inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->wMimoMeasMode = (ushort)inputValue.wMimoMeasMode;
      returnValue->wTimeResolutionInMs = (ushort)inputValue.wTimeResolutionInMs;
      returnValue->dwMimoResultMaskFor2x2 = (uint)inputValue.dwMimoResultMaskFor2x2;
      returnValue->dwMimoResultMaskFor2x4 = (uint)inputValue.dwMimoResultMaskFor2x4;
      returnValue->dwMimoResultMaskFor4x4 = (uint)inputValue.dwMimoResultMaskFor4x4;
      returnValue->sCinrThresholdForRankInDB100 = (short)inputValue.sCinrThresholdForRankInDB100;
      returnValue->bMaxCountOfeNodeBs = (byte)inputValue.bMaxCountOfeNodeBs;
      returnValue->sMinCenterRsrpInDBm100 = (short)inputValue.sMinCenterRsrpInDBm100;
      returnValue->wMaxRsrpDiffToBestCellInDB100 = (ushort)inputValue.wMaxRsrpDiffToBestCellInDB100;
      returnValue->sMinRsCinrInDB100 = (short)inputValue.sMinRsCinrInDB100;
      returnValue->bEnableThroughputEstimation = (bool)inputValue.bEnableThroughputEstimation;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SRssiSettings Convert2M(global::VelreFen.ViCom.LTE.SFrequencySetting.SRssiSettings* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SRssiSettings returnValue = new global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SRssiSettings();
      // Two value fields. The RSSI front-end mask is separate from the frequency setting's own
      // dwFrontEndSelectionMask.
      returnValue.wRssiMeasMode = (ushort)inputValue->wRssiMeasMode;
      returnValue.dwFrontEndSelectionMask = (uint)inputValue->dwFrontEndSelectionMask;
      return returnValue;
    }

    /// <summary>
    /// Writes into the RSSI struct embedded in the frequency setting, with no allocation.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.LTE.SFrequencySetting.SRssiSettings* returnValue, global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SRssiSettings inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->wRssiMeasMode = (ushort)inputValue.wRssiMeasMode;
      returnValue->dwFrontEndSelectionMask = (uint)inputValue.dwFrontEndSelectionMask;
    }

    /// <summary>
    /// Converts the ratio settings embedded in each frequency setting. The list part holds a float
    /// array; the range part holds two floats.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SSyncToPSyncRatioSettings Convert2M(global::VelreFen.ViCom.LTE.SFrequencySetting.SSyncToPSyncRatioSettings* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SSyncToPSyncRatioSettings returnValue = new global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SSyncToPSyncRatioSettings();
      // RatioList and RatioRange are embedded and passed by address, so both are always present.
      // Only the list refers to separate memory.
      returnValue.RatioList = Convert2M(&inputValue->RatioList);
      returnValue.RatioRange = Convert2M(&inputValue->RatioRange);
      return returnValue;
    }

    /// <summary>
    /// Called by the SFrequencySetting conversion. Its allocation happens in the RatioList step,
    /// which is the step CleanUp later undoes.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.LTE.SFrequencySetting.SSyncToPSyncRatioSettings* returnValue, global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SSyncToPSyncRatioSettings inputValue)
    {
      if (inputValue == null)
        return;
      // The list conversion allocates the float array; the range conversion copies two floats into
      // the embedded struct.
      Convert2Cpp(&returnValue->RatioList, inputValue.RatioList);
      Convert2Cpp(&returnValue->RatioRange, inputValue.RatioRange);
    }

    /// <summary>
    /// Called from CleanUp for SFrequencySetting with the same managed object that was converted,
    /// so its null test matches the one in Convert2Cpp.
    /// </summary>
    unsafe public void CleanUp(global::VelreFen.ViCom.LTE.SFrequencySetting.SSyncToPSyncRatioSettings* returnValue, global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SSyncToPSyncRatioSettings inputValue)
    {
      if (inputValue == null)
        return;
      // Only RatioList owns native memory, so only it is cleaned. RatioRange needs nothing.
      CleanUp(&returnValue->RatioList, inputValue.RatioList);
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SSyncToPSyncRatioSettings._StructRatioList Convert2M(global::VelreFen.ViCom.LTE.SFrequencySetting.SSyncToPSyncRatioSettings._StructRatioList* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SSyncToPSyncRatioSettings._StructRatioList returnValue = new global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SSyncToPSyncRatioSettings._StructRatioList();
      // The array length follows dwCountOfafSSyncToPSyncRatioInDB, while dwValueCount is copied
      // separately and plays no part in sizing. Example: a count of 3 and dwValueCount 2 give a
      // three-element array and dwValueCount 2.
      returnValue.afSSyncToPSyncRatioInDB = inputValue->afSSyncToPSyncRatioInDB == null ? null : new float[inputValue->dwCountOfafSSyncToPSyncRatioInDB];
      for (int i = 0; inputValue->afSSyncToPSyncRatioInDB != null && i < returnValue.afSSyncToPSyncRatioInDB.Length; i++)
        returnValue.afSSyncToPSyncRatioInDB[i] = (float)inputValue->afSSyncToPSyncRatioInDB[i];
      returnValue.dwValueCount = (uint)inputValue->dwValueCount;
      return returnValue;
    }

    /// <summary>
    /// The one place in the frequency-setting tree that allocates. Its pointer and count must stay
    /// paired so that CleanUp below can free the block.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.LTE.SFrequencySetting.SSyncToPSyncRatioSettings._StructRatioList* returnValue, global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SSyncToPSyncRatioSettings._StructRatioList inputValue)
    {
      if (inputValue == null)
        return;
      // Pointer and count are cleared together first, so a null or empty managed array leaves the
      // pair at null and 0.
      returnValue->afSSyncToPSyncRatioInDB = null;
      returnValue->dwCountOfafSSyncToPSyncRatioInDB = 0;
      if (inputValue.afSSyncToPSyncRatioInDB != null && inputValue.afSSyncToPSyncRatioInDB.Length > 0)
      {
        // The block and the count both come from the managed array length, not from dwValueCount.
        // Example: the floats 1.5, 2.0 and 3.0 with dwValueCount 2 give a 12-byte block, a count
        // of 3 and dwValueCount 2.
        returnValue->afSSyncToPSyncRatioInDB = (float*)NativeHeap.Alloc(inputValue.afSSyncToPSyncRatioInDB.Length * sizeof(float));
        for (int i = 0; i < inputValue.afSSyncToPSyncRatioInDB.Length; i++)
          returnValue->afSSyncToPSyncRatioInDB[i] = (float)inputValue.afSSyncToPSyncRatioInDB[i];
        returnValue->dwCountOfafSSyncToPSyncRatioInDB = (uint)inputValue.afSSyncToPSyncRatioInDB.Length;
      }
      returnValue->dwValueCount = (uint)inputValue.dwValueCount;
    }

    /// <summary>
    /// Reached through CleanUp for SSyncToPSyncRatioSettings and, above that, CleanUp for
    /// SFrequencySetting, once per converted table entry.
    /// </summary>
    unsafe public void CleanUp(global::VelreFen.ViCom.LTE.SFrequencySetting.SSyncToPSyncRatioSettings._StructRatioList* returnValue, global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SSyncToPSyncRatioSettings._StructRatioList inputValue)
    {
      if (inputValue == null)
        return;
      // Frees the block that Convert2Cpp allocated for this list. The pointer is then nulled, so
      // the struct no longer refers to freed memory and a second CleanUp does not hand Free the
      // same address.
      NativeHeap.Free(returnValue->afSSyncToPSyncRatioInDB);
      returnValue->afSSyncToPSyncRatioInDB = null;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SSyncToPSyncRatioSettings._StructRatioRange Convert2M(global::VelreFen.ViCom.LTE.SFrequencySetting.SSyncToPSyncRatioSettings._StructRatioRange* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SSyncToPSyncRatioSettings._StructRatioRange returnValue = new global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SSyncToPSyncRatioSettings._StructRatioRange();
      // Two floats copied as they are. The range holds no array and is never cleaned.
      returnValue.fLowerRatioInDB = (float)inputValue->fLowerRatioInDB;
      returnValue.fUpperRatioInDB = (float)inputValue->fUpperRatioInDB;
      return returnValue;
    }

    unsafe public void Convert2Cpp(global::VelreFen.ViCom.LTE.SFrequencySetting.SSyncToPSyncRatioSettings._StructRatioRange* returnValue, global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SSyncToPSyncRatioSettings._StructRatioRange inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->fLowerRatioInDB = (float)inputValue.fLowerRatioInDB;
      returnValue->fUpperRatioInDB = (float)inputValue.fUpperRatioInDB;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SWidebandRsCinrSettings Convert2M(global::VelreFen.ViCom.LTE.SFrequencySetting.SWidebandRsCinrSettings* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SWidebandRsCinrSettings returnValue = new global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SWidebandRsCinrSettings();
      // Ten value fields copied unchanged. The wideband settings allocate nothing.
      returnValue.wWidebandRsCinrMeasMode = (ushort)inputValue->wWidebandRsCinrMeasMode;
      returnValue.dwAvgBlockCountPer1000Sec = (uint)inputValue->dwAvgBlockCountPer1000Sec;
      returnValue.wNumberOfRBsInSubband = (ushort)inputValue->wNumberOfRBsInSubband;
      returnValue.bForceNoGap = (bool)inputValue->bForceNoGap;
      returnValue.bMaxCountOfeNodeBs = (byte)inputValue->bMaxCountOfeNodeBs;
      returnValue.sMinCenterRsrpInDBm100 = (short)inputValue->sMinCenterRsrpInDBm100;
      returnValue.wMaxRsrpDiffToBestCellInDB100 = (ushort)inputValue->wMaxRsrpDiffToBestCellInDB100;
      returnValue.sMinRsCinrInDB100 = (short)inputValue->sMinRsCinrInDB100;
      returnValue.dwFrontEndSelectionMask = (uint)inputValue->dwFrontEndSelectionMask;
      returnValue.bTransmitAntennaSelectionMask = (byte)inputValue->bTransmitAntennaSelectionMask;
      return returnValue;
    }

    /// <summary>
    /// Writes into the wideband struct embedded in the frequency setting, with no allocation, so it
    /// has no CleanUp either.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.LTE.SFrequencySetting.SWidebandRsCinrSettings* returnValue, global::VelreFen.ViCom.Net.LTE.SFrequencySetting.SWidebandRsCinrSettings inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->wWidebandRsCinrMeasMode = (ushort)inputValue.wWidebandRsCinrMeasMode;
      returnValue->dwAvgBlockCountPer1000Sec = (uint)inputValue.dwAvgBlockCountPer1000Sec;
      returnValue->wNumberOfRBsInSubband = (ushort)inputValue.wNumberOfRBsInSubband;
      returnValue->bForceNoGap = (bool)inputValue.bForceNoGap;
      returnValue->bMaxCountOfeNodeBs = (byte)inputValue.bMaxCountOfeNodeBs;
      returnValue->sMinCenterRsrpInDBm100 = (short)inputValue.sMinCenterRsrpInDBm100;
      returnValue->wMaxRsrpDiffToBestCellInDB100 = (ushort)inputValue.wMaxRsrpDiffToBestCellInDB100;
      returnValue->sMinRsCinrInDB100 = (short)inputValue.sMinRsCinrInDB100;
      returnValue->dwFrontEndSelectionMask = (uint)inputValue.dwFrontEndSelectionMask;
      returnValue->bTransmitAntennaSelectionMask = (byte)inputValue.bTransmitAntennaSelectionMask;
    }

    /// <summary>
    /// Converts a native decoder request back to managed form. The bit stream is copied byte by
    /// byte into a new array.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.LTE.SL3DecoderRequest Convert2M(global::VelreFen.ViCom.LTE.SL3DecoderRequest* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SL3DecoderRequest returnValue = new global::VelreFen.ViCom.Net.LTE.SL3DecoderRequest();
      returnValue.ePDU = (global::VelreFen.ViCom.Net.LTE.Pdu.Type)inputValue->ePDU;
      returnValue.dwBitCount = (uint)inputValue->dwBitCount;
      // (dwBitCount + 7) / 8 rounds the bit count up to whole bytes: 13 bits need 2 bytes, 16 bits
      // need 2, 17 need 3, and 0 bits give an empty array. Unused bits in the last byte are copied
      // as they are.
      returnValue.pbBitStream = inputValue->pbBitStream == null ? null : new byte[((inputValue->dwBitCount + 7) / 8)];
      for (int i = 0; inputValue->pbBitStream != null && i < returnValue.pbBitStream.Length; i++)
        returnValue.pbBitStream[i] = (byte)inputValue->pbBitStream[i];
      return returnValue;
    }

    /// <summary>
    /// Used by RetrieveTextForPDU on a zeroed stack struct. The bit-stream block allocated here is
    /// the one memory it owns.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.LTE.SL3DecoderRequest* returnValue, global::VelreFen.ViCom.Net.LTE.SL3DecoderRequest inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->ePDU = (global::VelreFen.ViCom.LTE.Pdu.Type)inputValue.ePDU;
      returnValue->dwBitCount = (uint)inputValue.dwBitCount;
      // Cleared first, so a null or empty managed array leaves a null pointer.
      returnValue->pbBitStream = null;
      if (inputValue.pbBitStream != null && inputValue.pbBitStream.Length > 0)
      {
        // The block is sized from the managed byte array, not from dwBitCount, and dwBitCount is
        // passed on unchanged. Example: 3 bytes with dwBitCount 13 give a 3-byte block and
        // dwBitCount 13.
        returnValue->pbBitStream = (byte*)NativeHeap.Alloc(inputValue.pbBitStream.Length * sizeof(byte));
        for (int i = 0; i < inputValue.pbBitStream.Length; i++)
          returnValue->pbBitStream[i] = (byte)inputValue.pbBitStream[i];
      }
    }

    /// <summary>
    /// Used by GetResult on the pointer the native layer returns. It copies three header fields,
    /// nine lists and the optional demodulation result, and each list element goes through its own
    /// overload.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult Convert2M(global::VelreFen.ViCom.LTE.SMeasResult* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult();
      returnValue.dwChannelIndex = (uint)inputValue->dwChannelIndex;
      returnValue.dwPcTimeStampInMs = (uint)inputValue->dwPcTimeStampInMs;
      returnValue.u64DeviceTimeInNs = (ulong)inputValue->u64DeviceTimeInNs;
      // Every list is created before its loop, so a converted result always has non-null lists,
      // empty where the native pointer is null. The array fields in other converters stay null in
      // that case instead.
      returnValue.ListOfSignals = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals>();
      // These loops are bounded by the native count directly, with the pointer tested first on
      // each pass. Example: a null ListOfSignals with dwCountOfSignals 5 gives an empty list; a
      // set pointer with a count of 5 gives five entries.
      for (int i = 0; inputValue->ListOfSignals != null && i < inputValue->dwCountOfSignals; i++)
        returnValue.ListOfSignals.Add(Convert2M(&inputValue->ListOfSignals[i]));
      returnValue.ListOfWidebandRsCinrResults = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.LTE.SMeasResult.SWidebandRsCinrResult>();
      for (int i = 0; inputValue->ListOfWidebandRsCinrResults != null && i < inputValue->dwCountOfWidebandRsCinrResults; i++)
        returnValue.ListOfWidebandRsCinrResults.Add(Convert2M(&inputValue->ListOfWidebandRsCinrResults[i]));
      returnValue.ListOfRssiAndSpectrumResults = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.LTE.SMeasResult.SRssiAndSpectrumResult>();
      for (int i = 0; inputValue->ListOfRssiAndSpectrumResults != null && i < inputValue->dwCountOfRssiAndSpectrumResults; i++)
        returnValue.ListOfRssiAndSpectrumResults.Add(Convert2M(&inputValue->ListOfRssiAndSpectrumResults[i]));
      returnValue.ListOfMimoResults = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.LTE.SMeasResult.SMimoResult>();
      for (int i = 0; inputValue->ListOfMimoResults != null && i < inputValue->dwCountOfMimoResults; i++)
        returnValue.ListOfMimoResults.Add(Convert2M(&inputValue->ListOfMimoResults[i]));
      returnValue.ListOfThroughputEstimationResults = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.LTE.SMeasResult.SThroughputEstimationResult>();
      for (int i = 0; inputValue->ListOfThroughputEstimationResults != null && i < inputValue->dwCountOfThroughputEstimationResults; i++)
        returnValue.ListOfThroughputEstimationResults.Add(Convert2M(&inputValue->ListOfThroughputEstimationResults[i]));
      returnValue.ListOfMbmsResults = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.LTE.SMeasResult.SMbmsResult>();
      for (int i = 0; inputValue->ListOfMbmsResults != null && i < inputValue->dwCountOfMbmsResults; i++)
        returnValue.ListOfMbmsResults.Add(Convert2M(&inputValue->ListOfMbmsResults[i]));
      returnValue.ListOfLteMResults = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.LTE.SMeasResult.SLteMResult>();
      for (int i = 0; inputValue->ListOfLteMResults != null && i < inputValue->dwCountOfLteMResults; i++)
        returnValue.ListOfLteMResults.Add(Convert2M(&inputValue->ListOfLteMResults[i]));
      // pDemodResult is a pointer rather than an embedded struct, so a result with no demodulation
      // data carries null here.
      returnValue.pDemodResult = Convert2M(inputValue->pDemodResult);
      // Both rate lists use the shared SMeasurementRate overload at the end of this class.
      returnValue.ListMeasurementRates = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.SMeasurementRate>();
      for (int i = 0; inputValue->ListMeasurementRates != null && i < inputValue->dwCountOfMeasurementRates; i++)
        returnValue.ListMeasurementRates.Add(Convert2M(&inputValue->ListMeasurementRates[i]));
      returnValue.ListMeasurementRatesTotal = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.SMeasurementRate>();
      for (int i = 0; inputValue->ListMeasurementRatesTotal != null && i < inputValue->dwCountOfMeasurementRatesTotal; i++)
        returnValue.ListMeasurementRatesTotal.Add(Convert2M(&inputValue->ListMeasurementRatesTotal[i]));
      return returnValue;
    }

    /// <summary>
    /// Reached through SMeasResult.pDemodResult. It copies identifiers, timing and the PDU type,
    /// then the bit stream and the optional sub-results.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SDemodResult Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SDemodResult* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SDemodResult returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SDemodResult();
      returnValue.dwBtsId = (uint)inputValue->dwBtsId;
      returnValue.dwFirstBtsId = (uint)inputValue->dwFirstBtsId;
      returnValue.dwStartTimeInMs = (uint)inputValue->dwStartTimeInMs;
      returnValue.dwStopTimeInMs = (uint)inputValue->dwStopTimeInMs;
      returnValue.ePDU = (global::VelreFen.ViCom.Net.LTE.Pdu.Type)inputValue->ePDU;
      returnValue.bIsLteM = (bool)inputValue->bIsLteM;
      returnValue.dwBitCount = (uint)inputValue->dwBitCount;
      // Sized the same way as the L3 decoder request: 9 bits give a 2-byte array, 0 bits an empty
      // one, and a null pointer a null array.
      returnValue.pbBitStream = inputValue->pbBitStream == null ? null : new byte[((inputValue->dwBitCount + 7) / 8)];
      for (int i = 0; inputValue->pbBitStream != null && i < returnValue.pbBitStream.Length; i++)
        returnValue.pbBitStream[i] = (byte)inputValue->pbBitStream[i];
      returnValue.wPhysicalCellId = (ushort)inputValue->wPhysicalCellId;
      // The frame-number info and the eNodeB information are pointers, so either may come back
      // null independently of the other fields.
      returnValue.pSFN_Info = Convert2M(inputValue->pSFN_Info);
      // An optional byte behind a pointer: a null pointer gives null; otherwise the byte it points
      // at becomes the byte? value.
      returnValue.pbActiveAntennaMask = inputValue->pbActiveAntennaMask == null ? (byte?)null : (byte)*inputValue->pbActiveAntennaMask;
      returnValue.pENodeBInformation = Convert2M(inputValue->pENodeBInformation);
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SDemodResult.SENodeBInformation Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SDemodResult.SENodeBInformation* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SDemodResult.SENodeBInformation returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SDemodResult.SENodeBInformation();
      // The three support flags are copied as bytes, not converted to bool.
      returnValue.bLteMIsSupported = (byte)inputValue->bLteMIsSupported;
      returnValue.bDssIsSupported = (byte)inputValue->bDssIsSupported;
      returnValue.bEndcIsSupported = (byte)inputValue->bEndcIsSupported;
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SDemodResult.SSFN_Info Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SDemodResult.SSFN_Info* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SDemodResult.SSFN_Info returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SDemodResult.SSFN_Info();
      returnValue.dwSystemFrameNumber = (uint)inputValue->dwSystemFrameNumber;
      returnValue.dwRadioFrameNumber = (uint)inputValue->dwRadioFrameNumber;
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SLteMResult Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SLteMResult* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SLteMResult returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SLteMResult();
      returnValue.dwScannerBtsIdent = (uint)inputValue->dwScannerBtsIdent;
      returnValue.wPhysicalCellId = (ushort)inputValue->wPhysicalCellId;
      returnValue.bAntennaMaskUsedForMeasurement = (byte)inputValue->bAntennaMaskUsedForMeasurement;
      returnValue.wRBNumberOfBts = (ushort)inputValue->wRBNumberOfBts;
      returnValue.sRssiInDBm100 = (short)inputValue->sRssiInDBm100;
      // Embedded and passed by address, so the averaged reference-signal result is always present.
      returnValue.averagedRsResultOverAllSubbands = Convert2M(&inputValue->averagedRsResultOverAllSubbands);
      returnValue.dwCountOfSubbandResults = (uint)inputValue->dwCountOfSubbandResults;
      // The array length follows dwCountOfSubbandResults when the pointer is set.
      // dwCountOfSubbandResults itself is copied as reported.
      returnValue.pSubbandRsResults = inputValue->pSubbandRsResults == null ? null : new global::VelreFen.ViCom.Net.LTE.SMeasResult.SLteMResult.SLteMReferenceSignal[inputValue->dwCountOfSubbandResults];
      for (int i = 0; inputValue->pSubbandRsResults != null && i < returnValue.pSubbandRsResults.Length; i++)
        returnValue.pSubbandRsResults[i] = Convert2M(&inputValue->pSubbandRsResults[i]);
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SLteMResult.SLteMReferenceSignal Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SLteMResult.SLteMReferenceSignal* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SLteMResult.SLteMReferenceSignal returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SLteMResult.SLteMReferenceSignal();
      returnValue.bAntennaMaskUsedForMeasurement = (byte)inputValue->bAntennaMaskUsedForMeasurement;
      returnValue.sRSRPinDBm100 = (short)inputValue->sRSRPinDBm100;
      returnValue.sRSRQinDB100 = (short)inputValue->sRSRQinDB100;
      returnValue.sRsRssiInDBm100 = (short)inputValue->sRsRssiInDBm100;
      returnValue.sRsCinrInDB100 = (short)inputValue->sRsCinrInDB100;
      return returnValue;
    }

    /// <summary>
    /// Called per entry of SMeasResult.ListOfMbmsResults. Ten value fields, then the identifier
    /// array.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SMbmsResult Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SMbmsResult* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SMbmsResult returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SMbmsResult();
      returnValue.bMbsfnAreaId = (byte)inputValue->bMbsfnAreaId;
      returnValue.wCountOfUsedREs = (ushort)inputValue->wCountOfUsedREs;
      returnValue.wRBNumberOfBts = (ushort)inputValue->wRBNumberOfBts;
      returnValue.sRSRPinDBm100 = (short)inputValue->sRSRPinDBm100;
      returnValue.sRSRQinDB100 = (short)inputValue->sRSRQinDB100;
      returnValue.sNoiseClippedRSRPinDBm100 = (short)inputValue->sNoiseClippedRSRPinDBm100;
      returnValue.sNoiseClippedRSRQinDB100 = (short)inputValue->sNoiseClippedRSRQinDB100;
      returnValue.sAverageRsCinrInDB100 = (short)inputValue->sAverageRsCinrInDB100;
      returnValue.sRsRssiInDBm100 = (short)inputValue->sRsRssiInDBm100;
      returnValue.sRssiInDBm100 = (short)inputValue->sRssiInDBm100;
      returnValue.dwCountOfENodeBIdentifiers = (uint)inputValue->dwCountOfENodeBIdentifiers;
      // The identifier array is sized from dwCountOfENodeBIdentifiers when the pointer is set, and
      // is null otherwise. Each element is converted by the SENodeBIdentifier overload below.
      returnValue.pENodeBIdentifier = inputValue->pENodeBIdentifier == null ? null : new global::VelreFen.ViCom.Net.LTE.SMeasResult.SMbmsResult.SENodeBIdentifier[inputValue->dwCountOfENodeBIdentifiers];
      for (int i = 0; inputValue->pENodeBIdentifier != null && i < returnValue.pENodeBIdentifier.Length; i++)
        returnValue.pENodeBIdentifier[i] = Convert2M(&inputValue->pENodeBIdentifier[i]);
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SMbmsResult.SENodeBIdentifier Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SMbmsResult.SENodeBIdentifier* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SMbmsResult.SENodeBIdentifier returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SMbmsResult.SENodeBIdentifier();
      returnValue.dwScannerBtsIdent = (uint)inputValue->dwScannerBtsIdent;
      returnValue.dwPhysicalCellId = (ushort)inputValue->dwPhysicalCellId;
      returnValue.dwCellId = (uint)inputValue->dwCellId;
      returnValue.wMCC = (ushort)inputValue->wMCC;
      returnValue.wMNC = (ushort)inputValue->wMNC;
      returnValue.dwLAC = (uint)inputValue->dwLAC;
      return returnValue;
    }

    /// <summary>
    /// Called per entry of SMeasResult.ListOfMimoResults. It copies antenna counts, masks and
    /// timing, then the channel matrices.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SMimoResult Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SMimoResult* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SMimoResult returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SMimoResult();
      returnValue.dwScannerBtsIdent = (uint)inputValue->dwScannerBtsIdent;
      returnValue.wPhysicalCellId = (ushort)inputValue->wPhysicalCellId;
      returnValue.bNumberOfReceiveAntennas = (byte)inputValue->bNumberOfReceiveAntennas;
      returnValue.bNumberOfTransmitAntennas = (byte)inputValue->bNumberOfTransmitAntennas;
      returnValue.bReceiveAntennaMask = (byte)inputValue->bReceiveAntennaMask;
      returnValue.bTransmitAntennaMask = (byte)inputValue->bTransmitAntennaMask;
      returnValue.wRBNumberOfBts = (ushort)inputValue->wRBNumberOfBts;
      returnValue.wNumberOfMeasTimes = (ushort)inputValue->wNumberOfMeasTimes;
      returnValue.wTimeResolutionInMs = (ushort)inputValue->wTimeResolutionInMs;
      returnValue.dwCountOfChannelMatrices = (uint)inputValue->dwCountOfChannelMatrices;
      // Each channel matrix is converted by the SChannelMatrix overload below, which builds its
      // own coefficient array, so one MIMO result can expand into many managed objects.
      returnValue.pChannelMatrix = inputValue->pChannelMatrix == null ? null : new global::VelreFen.ViCom.Net.LTE.SMeasResult.SMimoResult.SChannelMatrix[inputValue->dwCountOfChannelMatrices];
      for (int i = 0; inputValue->pChannelMatrix != null && i < returnValue.pChannelMatrix.Length; i++)
        returnValue.pChannelMatrix[i] = Convert2M(&inputValue->pChannelMatrix[i]);
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SMimoResult.SChannelMatrix Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SMimoResult.SChannelMatrix* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SMimoResult.SChannelMatrix returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SMimoResult.SChannelMatrix();
      // Seven optional values, each behind its own pointer and each turned into null on its own.
      // Example: a matrix whose 2x4 pointers are null reports null for pbRankFor2x4Mimo and
      // pwConditionNumber2x4MimoInDB100, while keeping the values whose pointers are set.
      returnValue.psChannelMatrixCinrInDB100 = inputValue->psChannelMatrixCinrInDB100 == null ? (short?)null : (short)*inputValue->psChannelMatrixCinrInDB100;
      returnValue.pbRankFor2x2Mimo = inputValue->pbRankFor2x2Mimo == null ? (byte?)null : (byte)*inputValue->pbRankFor2x2Mimo;
      returnValue.pbRankFor2x4Mimo = inputValue->pbRankFor2x4Mimo == null ? (byte?)null : (byte)*inputValue->pbRankFor2x4Mimo;
      returnValue.pbRankFor4x4Mimo = inputValue->pbRankFor4x4Mimo == null ? (byte?)null : (byte)*inputValue->pbRankFor4x4Mimo;
      returnValue.pwConditionNumber2x2MimoInDB100 = inputValue->pwConditionNumber2x2MimoInDB100 == null ? (ushort?)null : (ushort)*inputValue->pwConditionNumber2x2MimoInDB100;
      returnValue.pwConditionNumber2x4MimoInDB100 = inputValue->pwConditionNumber2x4MimoInDB100 == null ? (ushort?)null : (ushort)*inputValue->pwConditionNumber2x4MimoInDB100;
      returnValue.pwConditionNumber4x4MimoInDB100 = inputValue->pwConditionNumber4x4MimoInDB100 == null ? (ushort?)null : (ushort)*inputValue->pwConditionNumber4x4MimoInDB100;
      returnValue.dwCountOfComplexCoefficients = (uint)inputValue->dwCountOfComplexCoefficients;
      // The coefficient array is sized from dwCountOfComplexCoefficients. A null pointer gives a
      // null array even when the count is non-zero.
      returnValue.pComplexCoefficient = inputValue->pComplexCoefficient == null ? null : new global::VelreFen.ViCom.Net.LTE.S_LTE_COMPLEX_VALUE[inputValue->dwCountOfComplexCoefficients];
      for (int i = 0; inputValue->pComplexCoefficient != null && i < returnValue.pComplexCoefficient.Length; i++)
        returnValue.pComplexCoefficient[i] = Convert2M(&inputValue->pComplexCoefficient[i]);
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SRssiAndSpectrumResult Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SRssiAndSpectrumResult* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SRssiAndSpectrumResult returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SRssiAndSpectrumResult();
      returnValue.dwFrontEndSelectionMask = (uint)inputValue->dwFrontEndSelectionMask;
      returnValue.wRssiMeasMode = (ushort)inputValue->wRssiMeasMode;
      returnValue.fUsedRssiBandwidthInHz = (float)inputValue->fUsedRssiBandwidthInHz;
      // Slot offset and RSSI are optional values behind pointers; each null pointer becomes null.
      returnValue.pbSlotOffsetInLteFrame = inputValue->pbSlotOffsetInLteFrame == null ? (byte?)null : (byte)*inputValue->pbSlotOffsetInLteFrame;
      returnValue.psRssiInDBm100 = inputValue->psRssiInDBm100 == null ? (short?)null : (short)*inputValue->psRssiInDBm100;
      returnValue.fSpectrumFreqDistanceInHz = (float)inputValue->fSpectrumFreqDistanceInHz;
      returnValue.wCountOfFftsForSpectrum = (ushort)inputValue->wCountOfFftsForSpectrum;
      returnValue.f6dBResolutionBandwidthInHz = (float)inputValue->f6dBResolutionBandwidthInHz;
      // The spectrum is a pointer, so a result without spectrum data has pSpectrumResult null.
      returnValue.pSpectrumResult = Convert2M(inputValue->pSpectrumResult);
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SRssiAndSpectrumResult.SSpectrumResult Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SRssiAndSpectrumResult.SSpectrumResult* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SRssiAndSpectrumResult.SSpectrumResult returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SRssiAndSpectrumResult.SSpectrumResult();
      returnValue.dwCountOfSpectrumValues = (uint)inputValue->dwCountOfSpectrumValues;
      // Spectrum values are sized from dwCountOfSpectrumValues and copied as short. A count of 0
      // with a set pointer gives an empty array, not null.
      returnValue.psRmsSpectralPowerValueInDBm100 = inputValue->psRmsSpectralPowerValueInDBm100 == null ? null : new short[inputValue->dwCountOfSpectrumValues];
      for (int i = 0; inputValue->psRmsSpectralPowerValueInDBm100 != null && i < returnValue.psRmsSpectralPowerValueInDBm100.Length; i++)
        returnValue.psRmsSpectralPowerValueInDBm100[i] = (short)inputValue->psRmsSpectralPowerValueInDBm100[i];
      return returnValue;
    }

    /// <summary>
    /// Called per entry of SMeasResult.ListOfSignals. It copies cell and drift fields, then the
    /// embedded reference signal and impulse response, then two lists.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SSignals* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals();
      returnValue.wPhysicalCellId = (ushort)inputValue->wPhysicalCellId;
      returnValue.dwScannerBtsIdent = (uint)inputValue->dwScannerBtsIdent;
      returnValue.bNumberOfSymbolsPerSlot = (byte)inputValue->bNumberOfSymbolsPerSlot;
      returnValue.enFrameStructureType = (global::VelreFen.ViCom.Net.LTE.FrameStructureType.Type)inputValue->enFrameStructureType;
      // An optional ratio behind a pointer: a null pointer gives null, and a pointer to 2.5 gives
      // 2.5f.
      returnValue.pfSSyncToPSyncRatioInDB = inputValue->pfSSyncToPSyncRatioInDB == null ? (float?)null : (float)*inputValue->pfSSyncToPSyncRatioInDB;
      returnValue.bExceededDriftLimit = (bool)inputValue->bExceededDriftLimit;
      returnValue.fAverageTimeDriftInPpm = (float)inputValue->fAverageTimeDriftInPpm;
      returnValue.fStdDevTimeDriftInPpm = (float)inputValue->fStdDevTimeDriftInPpm;
      // The reference signal and the impulse response are embedded, so both are always present on
      // a converted signal.
      returnValue.sRefSignal = Convert2M(&inputValue->sRefSignal);
      returnValue.ImpulseResponse = Convert2M(&inputValue->ImpulseResponse);
      // Both signal lists are created up front and filled while the pointer is set and i is below
      // the native count, so they are empty rather than null when absent.
      returnValue.ListOfPowerValues = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.SPowerValue>();
      for (int i = 0; inputValue->ListOfPowerValues != null && i < inputValue->dwCountOfPowerValues; i++)
        returnValue.ListOfPowerValues.Add(Convert2M(&inputValue->ListOfPowerValues[i]));
      returnValue.ListOfTddInterferer = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.STddInterference>();
      for (int i = 0; inputValue->ListOfTddInterferer != null && i < inputValue->dwCountOfTddInterferer; i++)
        returnValue.ListOfTddInterferer.Add(Convert2M(&inputValue->ListOfTddInterferer[i]));
      return returnValue;
    }

    /// <summary>
    /// Used for the embedded impulse response of each signal and for every entry of
    /// SReferenceSignal.pRefSignalCirResults.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.ChannelImpulseResponse Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SSignals.ChannelImpulseResponse* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.ChannelImpulseResponse returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.ChannelImpulseResponse();
      returnValue.dwPcTimeStampInMs = (uint)inputValue->dwPcTimeStampInMs;
      returnValue.u64DeviceTimeInNs = (ulong)inputValue->u64DeviceTimeInNs;
      // The power-delay profile and the maximum peak are pointers and may be null. The peak list
      // is always a list, possibly empty.
      returnValue.pPowerDelayProfile = Convert2M(inputValue->pPowerDelayProfile);
      returnValue.ListOfPeaks = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.ChannelImpulseResponse.SPeak>();
      for (int i = 0; inputValue->ListOfPeaks != null && i < inputValue->dwCountOfPeaks; i++)
        returnValue.ListOfPeaks.Add(Convert2M(&inputValue->ListOfPeaks[i]));
      returnValue.pMaxPeak = Convert2M(inputValue->pMaxPeak);
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.ChannelImpulseResponse.SMaxPeak Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SSignals.ChannelImpulseResponse.SMaxPeak* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.ChannelImpulseResponse.SMaxPeak returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.ChannelImpulseResponse.SMaxPeak();
      // pMaxPeakInfo is a pointer converted by the matching overload, so it is null when the
      // native side leaves it unset.
      returnValue.pMaxPeakInfo = Convert2M(inputValue->pMaxPeakInfo);
      returnValue.dFrameToaOffsetToPpsInSec = (double)inputValue->dFrameToaOffsetToPpsInSec;
      returnValue.dwRadioFrameNumber = (uint)inputValue->dwRadioFrameNumber;
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.ChannelImpulseResponse.SPeak Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SSignals.ChannelImpulseResponse.SPeak* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.ChannelImpulseResponse.SPeak returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.ChannelImpulseResponse.SPeak();
      returnValue.fInbandPowerInDBm = (float)inputValue->fInbandPowerInDBm;
      returnValue.fPeakPowerInDBm = (float)inputValue->fPeakPowerInDBm;
      returnValue.sDopplerInHz = (short)inputValue->sDopplerInHz;
      returnValue.fDelayInSec = (float)inputValue->fDelayInSec;
      return returnValue;
    }

    /// <summary>
    /// Reached through ChannelImpulseResponse.pPowerDelayProfile. Four floats are copied unchanged,
    /// then the embedded value array.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.ChannelImpulseResponse.SPowerDelayProfile Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SSignals.ChannelImpulseResponse.SPowerDelayProfile* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.ChannelImpulseResponse.SPowerDelayProfile returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.ChannelImpulseResponse.SPowerDelayProfile();
      returnValue.fInbandPowerInDBm = (float)inputValue->fInbandPowerInDBm;
      returnValue.fAggregatePowerInDBm = (float)inputValue->fAggregatePowerInDBm;
      returnValue.fNoiseFloorInDBm = (float)inputValue->fNoiseFloorInDBm;
      returnValue.fSamplingTimeInSec = (float)inputValue->fSamplingTimeInSec;
      // The profile values are embedded and passed by address, so a converted profile always has a
      // values object.
      returnValue.PowerDelayProfileValues = Convert2M(&inputValue->PowerDelayProfileValues);
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.ChannelImpulseResponse.SPowerDelayProfile.SPowerDelayProfileValues Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SSignals.ChannelImpulseResponse.SPowerDelayProfile.SPowerDelayProfileValues* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.ChannelImpulseResponse.SPowerDelayProfile.SPowerDelayProfileValues returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.ChannelImpulseResponse.SPowerDelayProfile.SPowerDelayProfileValues();
      returnValue.dwCountOfValues = (uint)inputValue->dwCountOfValues;
      // The array length follows dwCountOfValues when the pointer is set. The values are copied as
      // short, unchanged.
      returnValue.psValuesInDBm100 = inputValue->psValuesInDBm100 == null ? null : new short[inputValue->dwCountOfValues];
      for (int i = 0; inputValue->psValuesInDBm100 != null && i < returnValue.psValuesInDBm100.Length; i++)
        returnValue.psValuesInDBm100[i] = (short)inputValue->psValuesInDBm100[i];
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.SPowerValue Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SSignals.SPowerValue* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.SPowerValue returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.SPowerValue();
      // Each optional value in this struct is read through its own pointer: a null pointer gives
      // null, otherwise the pointed-to value. Example: pfCinrPSyncInDB null and pfCinrSSyncInDB
      // pointing at 4.0 give null and 4.0f.
      returnValue.pdwTimeFromStartOfBlockInNs = inputValue->pdwTimeFromStartOfBlockInNs == null ? (uint?)null : (uint)*inputValue->pdwTimeFromStartOfBlockInNs;
      // The power and CINR fields between the optional ones are plain floats and always present.
      returnValue.fPowerInDBm = (float)inputValue->fPowerInDBm;
      returnValue.fCinrInDB = (float)inputValue->fCinrInDB;
      returnValue.pfCinrPSyncInDB = inputValue->pfCinrPSyncInDB == null ? (float?)null : (float)*inputValue->pfCinrPSyncInDB;
      returnValue.pfCinrSSyncInDB = inputValue->pfCinrSSyncInDB == null ? (float?)null : (float)*inputValue->pfCinrSSyncInDB;
      returnValue.pfAmpBasedCinrPSyncInDB = inputValue->pfAmpBasedCinrPSyncInDB == null ? (float?)null : (float)*inputValue->pfAmpBasedCinrPSyncInDB;
      returnValue.pfAmpBasedCinrSSyncInDB = inputValue->pfAmpBasedCinrSSyncInDB == null ? (float?)null : (float)*inputValue->pfAmpBasedCinrSSyncInDB;
      returnValue.pfSSyncRssiInDBm = inputValue->pfSSyncRssiInDBm == null ? (float?)null : (float)*inputValue->pfSSyncRssiInDBm;
      returnValue.pfSSyncQualityInDB = inputValue->pfSSyncQualityInDB == null ? (float?)null : (float)*inputValue->pfSSyncQualityInDB;
      returnValue.pfPSyncPowerInDBm = inputValue->pfPSyncPowerInDBm == null ? (float?)null : (float)*inputValue->pfPSyncPowerInDBm;
      returnValue.pfPSyncRssiInDBm = inputValue->pfPSyncRssiInDBm == null ? (float?)null : (float)*inputValue->pfPSyncRssiInDBm;
      returnValue.pfPSyncQualityInDB = inputValue->pfPSyncQualityInDB == null ? (float?)null : (float)*inputValue->pfPSyncQualityInDB;
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.SReferenceSignal Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SSignals.SReferenceSignal* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.SReferenceSignal returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.SReferenceSignal();
      returnValue.bAntennaMaskUsedForRSRP = (byte)inputValue->bAntennaMaskUsedForRSRP;
      returnValue.bDetectedTransmitAntennaPorts = (byte)inputValue->bDetectedTransmitAntennaPorts;
      returnValue.pbUpDownLinkConfig = inputValue->pbUpDownLinkConfig == null ? (byte?)null : (byte)*inputValue->pbUpDownLinkConfig;
      returnValue.bNumberOfSymbolsUsedForRSRQ = (byte)inputValue->bNumberOfSymbolsUsedForRSRQ;
      returnValue.sPBCHbasedRSRPinDBm100 = (short)inputValue->sPBCHbasedRSRPinDBm100;
      returnValue.sPBCHbasedRSRQinDB100 = (short)inputValue->sPBCHbasedRSRQinDB100;
      // The native field is a fixed four-byte buffer indexed in place, so a new four-byte array is
      // always created and filled, whatever any count field says.
      returnValue.bRsCinrMeasResultConfig = new byte[4];
      for (int i = 0; i < 4; i++)
        returnValue.bRsCinrMeasResultConfig[i] = inputValue->bRsCinrMeasResultConfig[i];
      returnValue.dwCountOfNarrowbandRsCinrValues = (uint)inputValue->dwCountOfNarrowbandRsCinrValues;
      // Sized from dwCountOfNarrowbandRsCinrValues. Each element is converted by the
      // S_LTE_RS_CINR_VALUE overload, which also builds its two interval objects.
      returnValue.pNarrowbandRsCinrValues = inputValue->pNarrowbandRsCinrValues == null ? null : new global::VelreFen.ViCom.Net.LTE.S_LTE_RS_CINR_VALUE[inputValue->dwCountOfNarrowbandRsCinrValues];
      for (int i = 0; inputValue->pNarrowbandRsCinrValues != null && i < returnValue.pNarrowbandRsCinrValues.Length; i++)
        returnValue.pNarrowbandRsCinrValues[i] = Convert2M(&inputValue->pNarrowbandRsCinrValues[i]);
      // This array has its own count, dwCountOfNarrowbandRSRPinDBm100, which is used only for
      // sizing and is not copied; the managed array length carries it.
      returnValue.pNarrowbandRSRPinDBm100 = inputValue->pNarrowbandRSRPinDBm100 == null ? null : new short[inputValue->dwCountOfNarrowbandRSRPinDBm100];
      for (int i = 0; inputValue->pNarrowbandRSRPinDBm100 != null && i < returnValue.pNarrowbandRSRPinDBm100.Length; i++)
        returnValue.pNarrowbandRSRPinDBm100[i] = (short)inputValue->pNarrowbandRSRPinDBm100[i];
      returnValue.pwSpecialSubframe1Config = inputValue->pwSpecialSubframe1Config == null ? (ushort?)null : (ushort)*inputValue->pwSpecialSubframe1Config;
      returnValue.pwSpecialSubframe6Config = inputValue->pwSpecialSubframe6Config == null ? (ushort?)null : (ushort)*inputValue->pwSpecialSubframe6Config;
      returnValue.dwCountOfRefSignalCirResults = (uint)inputValue->dwCountOfRefSignalCirResults;
      // Each reference-signal CIR result is converted by the ChannelImpulseResponse overload,
      // which in turn converts its profile, peak list and maximum peak.
      returnValue.pRefSignalCirResults = inputValue->pRefSignalCirResults == null ? null : new global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.ChannelImpulseResponse[inputValue->dwCountOfRefSignalCirResults];
      for (int i = 0; inputValue->pRefSignalCirResults != null && i < returnValue.pRefSignalCirResults.Length; i++)
        returnValue.pRefSignalCirResults[i] = Convert2M(&inputValue->pRefSignalCirResults[i]);
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.STddInterference Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SSignals.STddInterference* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.STddInterference returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SSignals.STddInterference();
      returnValue.dwScannerBtsIdent = (uint)inputValue->dwScannerBtsIdent;
      returnValue.dwChannelIndex = (uint)inputValue->dwChannelIndex;
      returnValue.bInterferenceReasonMask = (byte)inputValue->bInterferenceReasonMask;
      returnValue.fKPIinPct = (float)inputValue->fKPIinPct;
      return returnValue;
    }

    /// <summary>
    /// Called per entry of SMeasResult.ListOfThroughputEstimationResults.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SThroughputEstimationResult Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SThroughputEstimationResult* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SThroughputEstimationResult returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SThroughputEstimationResult();
      returnValue.dwScannerBtsIdent = (uint)inputValue->dwScannerBtsIdent;
      returnValue.wPhysicalCellId = (ushort)inputValue->wPhysicalCellId;
      returnValue.dwCountOfThroughputPerTransmissionModeValues = (byte)inputValue->dwCountOfThroughputPerTransmissionModeValues;
      // The array length follows the native count dwCountOfThroughputPerTransmissionModeValues
      // when the pointer is set.
      returnValue.pThroughputPerTransmissionMode = inputValue->pThroughputPerTransmissionMode == null ? null : new global::VelreFen.ViCom.Net.LTE.SMeasResult.SThroughputEstimationResult.SThroughputPerTransmissionMode[inputValue->dwCountOfThroughputPerTransmissionModeValues];
      for (int i = 0; inputValue->pThroughputPerTransmissionMode != null && i < returnValue.pThroughputPerTransmissionMode.Length; i++)
        returnValue.pThroughputPerTransmissionMode[i] = Convert2M(&inputValue->pThroughputPerTransmissionMode[i]);
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SThroughputEstimationResult.SThroughputPerTransmissionMode Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SThroughputEstimationResult.SThroughputPerTransmissionMode* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SThroughputEstimationResult.SThroughputPerTransmissionMode returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SThroughputEstimationResult.SThroughputPerTransmissionMode();
      returnValue.enTransmissionMode = (global::VelreFen.ViCom.Net.LTE.SMeasResult.SThroughputEstimationResult.SThroughputPerTransmissionMode.TransmissionMode.Type)inputValue->enTransmissionMode;
      returnValue.bNumberOfSpatialLayer = (byte)inputValue->bNumberOfSpatialLayer;
      // The wideband throughput value is a pointer and may be null. The subband values form an
      // array sized from dwCountOfSubbandThroughputValues.
      returnValue.pWidebandThroughputValue = Convert2M(inputValue->pWidebandThroughputValue);
      returnValue.dwCountOfSubbandThroughputValues = (uint)inputValue->dwCountOfSubbandThroughputValues;
      returnValue.pSubbandThroughputValues = inputValue->pSubbandThroughputValues == null ? null : new global::VelreFen.ViCom.Net.LTE.SMeasResult.SThroughputEstimationResult.SThroughputPerTransmissionMode.SThroughputValue[inputValue->dwCountOfSubbandThroughputValues];
      for (int i = 0; inputValue->pSubbandThroughputValues != null && i < returnValue.pSubbandThroughputValues.Length; i++)
        returnValue.pSubbandThroughputValues[i] = Convert2M(&inputValue->pSubbandThroughputValues[i]);
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SThroughputEstimationResult.SThroughputPerTransmissionMode.SThroughputValue Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SThroughputEstimationResult.SThroughputPerTransmissionMode.SThroughputValue* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SThroughputEstimationResult.SThroughputPerTransmissionMode.SThroughputValue returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SThroughputEstimationResult.SThroughputPerTransmissionMode.SThroughputValue();
      // The CQI index passes by number into the managed enum type.
      returnValue.enCqiIndex = (global::VelreFen.ViCom.Net.LTE.SMeasResult.SThroughputEstimationResult.SThroughputPerTransmissionMode.SThroughputValue.CQI.Type)inputValue->enCqiIndex;
      returnValue.fCapacityInKbitPerSecond = (float)inputValue->fCapacityInKbitPerSecond;
      return returnValue;
    }

    /// <summary>
    /// Called per entry of SMeasResult.ListOfWidebandRsCinrResults. It copies eleven value fields,
    /// then three arrays, then the RS RSSI.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.LTE.SMeasResult.SWidebandRsCinrResult Convert2M(global::VelreFen.ViCom.LTE.SMeasResult.SWidebandRsCinrResult* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SMeasResult.SWidebandRsCinrResult returnValue = new global::VelreFen.ViCom.Net.LTE.SMeasResult.SWidebandRsCinrResult();
      returnValue.dwScannerBtsIdent = (uint)inputValue->dwScannerBtsIdent;
      returnValue.wPhysicalCellId = (ushort)inputValue->wPhysicalCellId;
      returnValue.bTransmitAntennaPort = (byte)inputValue->bTransmitAntennaPort;
      returnValue.dwFrontEndSelectionMask = (uint)inputValue->dwFrontEndSelectionMask;
      returnValue.wRBNumberOfBts = (ushort)inputValue->wRBNumberOfBts;
      returnValue.dwCountOfUsedREs = (uint)inputValue->dwCountOfUsedREs;
      returnValue.sRSRPinDBm100 = (short)inputValue->sRSRPinDBm100;
      returnValue.sRSRQinDB100 = (short)inputValue->sRSRQinDB100;
      returnValue.sNoiseClippedRSRPinDBm100 = (short)inputValue->sNoiseClippedRSRPinDBm100;
      returnValue.sNoiseClippedRSRQinDB100 = (short)inputValue->sNoiseClippedRSRQinDB100;
      returnValue.sAverageRsCinrInDB100 = (short)inputValue->sAverageRsCinrInDB100;
      returnValue.dwCountOfSubbands = (uint)inputValue->dwCountOfSubbands;
      // The CINR array is sized from dwCountOfSubbands, while the RSRP and RSRQ arrays below use
      // their own count fields, which are not copied, so three different lengths can result.
      // Example: 6 subbands, with RSRP and RSRQ counts of 6 and 0 and set pointers, give arrays of
      // 6, 6 and 0.
      returnValue.pWidebandRsCinrValues = inputValue->pWidebandRsCinrValues == null ? null : new global::VelreFen.ViCom.Net.LTE.S_LTE_RS_CINR_VALUE[inputValue->dwCountOfSubbands];
      for (int i = 0; inputValue->pWidebandRsCinrValues != null && i < returnValue.pWidebandRsCinrValues.Length; i++)
        returnValue.pWidebandRsCinrValues[i] = Convert2M(&inputValue->pWidebandRsCinrValues[i]);
      returnValue.pWidebandSubbandRSRPinDBm100 = inputValue->pWidebandSubbandRSRPinDBm100 == null ? null : new short[inputValue->dwCountOfWidebandSubbandRSRPinDBm100];
      for (int i = 0; inputValue->pWidebandSubbandRSRPinDBm100 != null && i < returnValue.pWidebandSubbandRSRPinDBm100.Length; i++)
        returnValue.pWidebandSubbandRSRPinDBm100[i] = (short)inputValue->pWidebandSubbandRSRPinDBm100[i];
      returnValue.pWidebandSubbandRSRQinDB100 = inputValue->pWidebandSubbandRSRQinDB100 == null ? null : new short[inputValue->dwCountOfWidebandSubbandRSRQinDB100];
      for (int i = 0; inputValue->pWidebandSubbandRSRQinDB100 != null && i < returnValue.pWidebandSubbandRSRQinDB100.Length; i++)
        returnValue.pWidebandSubbandRSRQinDB100[i] = (short)inputValue->pWidebandSubbandRSRQinDB100[i];
      returnValue.sRsRssiInDBm100 = (short)inputValue->sRsRssiInDBm100;
      return returnValue;
    }

    /// <summary>
    /// Used by GetSettings on a stack struct.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.LTE.SSettings Convert2M(global::VelreFen.ViCom.LTE.SSettings* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.LTE.SSettings returnValue = new global::VelreFen.ViCom.Net.LTE.SSettings();
      returnValue.dwReceiverIndex = (uint)inputValue->dwReceiverIndex;
      // All three members are embedded, so a converted settings object always has a buffer depth,
      // channel settings and demodulation settings. The channel settings bring their frequency
      // table through the SChannelSettings overload.
      returnValue.ResultBufferDepth = Convert2M(&inputValue->ResultBufferDepth);
      returnValue.ChannelSettings = Convert2M(&inputValue->ChannelSettings);
      returnValue.DemodulationSettings = Convert2M(&inputValue->DemodulationSettings);
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.SMeasurementRate Convert2M(global::VelreFen.ViCom.SMeasurementRate* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.SMeasurementRate returnValue = new global::VelreFen.ViCom.Net.SMeasurementRate();
      // The rate type passes by number into the managed enum. The count and both times are copied
      // unchanged.
      returnValue.eMeasRateType = (global::VelreFen.ViCom.Net.SMeasurementRate.MeasRateType.Type)inputValue->eMeasRateType;
      returnValue.dwCountOfMeasurements = (uint)inputValue->dwCountOfMeasurements;
      returnValue.dStartTimeInSec = (double)inputValue->dStartTimeInSec;
      returnValue.dEndTimeInSec = (double)inputValue->dEndTimeInSec;
      returnValue.dwMeasRateInMilliHz = (uint)inputValue->dwMeasRateInMilliHz;
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.SResultBufferDepth Convert2M(global::VelreFen.ViCom.SResultBufferDepth* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.SResultBufferDepth returnValue = new global::VelreFen.ViCom.Net.SResultBufferDepth();
      // Reached from GetSettings through the SSettings overload. A single uint is copied
      // unchanged.
      returnValue.dwValue = (uint)inputValue->dwValue;
      return returnValue;
    }
  }
}
