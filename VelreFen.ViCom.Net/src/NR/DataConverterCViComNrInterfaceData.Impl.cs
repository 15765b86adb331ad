// The missing half of the NR converter: Convert2M of every native result and settings type, and
// Convert2Cpp/CleanUp of every settings, channel and request type (one allocator/free pair,
// NativeHeap: ../Native/NativeCore.cs). A null native pointer becomes null, a null managed value
// leaves the native value zeroed.

namespace VelreFen.ViCom.Net.NR
{
  public partial class DataConverterCViComNrInterfaceData
  {
    /// <summary>
    /// The managed table length follows the native dwCount. dwCount 3 with a non-null table reads
    /// entries 0, 1 and 2. A null table gives a null array, while dwCount is still copied
    /// unchanged.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.NR.SChannelSettings Convert2M(global::VelreFen.ViCom.NR.SChannelSettings* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SChannelSettings returnValue = new global::VelreFen.ViCom.Net.NR.SChannelSettings();
      returnValue.dwCount = (uint)inputValue->dwCount;
      returnValue.pTableOfFrequencySetting = inputValue->pTableOfFrequencySetting == null ? null : new global::VelreFen.ViCom.Net.NR.SFrequencySetting[inputValue->dwCount];
      // The null check in the loop condition ends the loop at once when the native table is null,
      // because the managed array is then null too.
      for (int i = 0; inputValue->pTableOfFrequencySetting != null && i < returnValue.pTableOfFrequencySetting.Length; i++)
        returnValue.pTableOfFrequencySetting[i] = Convert2M(&inputValue->pTableOfFrequencySetting[i]);
      // RsCinrChannelModel and TaeSettings are embedded structs. Their addresses are never null,
      // so both always come back as objects.
      returnValue.RsCinrChannelModel = Convert2M(&inputValue->RsCinrChannelModel);
      returnValue.TaeSettings = Convert2M(&inputValue->TaeSettings);
      return returnValue;
    }

    /// <summary>
    /// Fills a struct the caller provides. The frequency table is the only heap block this method
    /// allocates; nested settings are written in place inside each element.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.NR.SChannelSettings* returnValue, global::VelreFen.ViCom.Net.NR.SChannelSettings inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->dwCount = (uint)inputValue.dwCount;
      // The pointer is reset first. A null or empty managed table then leaves it null instead of
      // keeping an earlier value.
      returnValue->pTableOfFrequencySetting = null;
      if (inputValue.pTableOfFrequencySetting != null && inputValue.pTableOfFrequencySetting.Length > 0)
      {
        // The block is sized by the array length, not by dwCount. Two entries take 2 *
        // sizeof(SFrequencySetting) bytes whatever dwCount says.
        returnValue->pTableOfFrequencySetting = (global::VelreFen.ViCom.NR.SFrequencySetting*)NativeHeap.Alloc(inputValue.pTableOfFrequencySetting.Length * sizeof(global::VelreFen.ViCom.NR.SFrequencySetting));
        // Each element goes through the SFrequencySetting overload. That overload then fills its
        // cellDefiningSSB and advanced settings inside the same block.
        for (int i = 0; i < inputValue.pTableOfFrequencySetting.Length; i++)
          Convert2Cpp(&returnValue->pTableOfFrequencySetting[i], inputValue.pTableOfFrequencySetting[i]);
      }
      // dwCount is only ever lowered, never raised. dwCount 5 with 3 entries becomes 3, dwCount 1
      // with 3 entries stays 1, and a null table forces 0. The native count never exceeds the
      // entries written.
      if (returnValue->dwCount > (inputValue.pTableOfFrequencySetting == null ? 0 : inputValue.pTableOfFrequencySetting.Length))
        returnValue->dwCount = (uint)(inputValue.pTableOfFrequencySetting == null ? 0 : inputValue.pTableOfFrequencySetting.Length);
      // The two embedded structs are filled in place after the table. They need no allocation.
      Convert2Cpp(&returnValue->RsCinrChannelModel, inputValue.RsCinrChannelModel);
      Convert2Cpp(&returnValue->TaeSettings, inputValue.TaeSettings);
    }

    /// <summary>
    /// Copies the two unsigned fields. There is no pointer to follow.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.NR.SChannelSettings.SRsCinrChannelModel Convert2M(global::VelreFen.ViCom.NR.SChannelSettings.SRsCinrChannelModel* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SChannelSettings.SRsCinrChannelModel returnValue = new global::VelreFen.ViCom.Net.NR.SChannelSettings.SRsCinrChannelModel();
      returnValue.dwDelaySpreadInNs = (uint)inputValue->dwDelaySpreadInNs;
      returnValue.dwSpeedInKmPerHour = (uint)inputValue->dwSpeedInKmPerHour;
      return returnValue;
    }

    /// <summary>
    /// Writes the same two fields back. The casts keep the widths equal on both sides, and no range
    /// is checked.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.NR.SChannelSettings.SRsCinrChannelModel* returnValue, global::VelreFen.ViCom.Net.NR.SChannelSettings.SRsCinrChannelModel inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->dwDelaySpreadInNs = (uint)inputValue.dwDelaySpreadInNs;
      returnValue->dwSpeedInKmPerHour = (uint)inputValue.dwSpeedInKmPerHour;
    }

    /// <summary>
    /// Copies the eight TAE settings fields. bIsEnabled is cast straight to bool, unlike the byte
    /// flags of AdvancedSettings, which are compared with 0.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.NR.SChannelSettings.STaeSettings Convert2M(global::VelreFen.ViCom.NR.SChannelSettings.STaeSettings* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SChannelSettings.STaeSettings returnValue = new global::VelreFen.ViCom.Net.NR.SChannelSettings.STaeSettings();
      returnValue.dwChannelIndex = (uint)inputValue->dwChannelIndex;
      returnValue.bIsEnabled = (bool)inputValue->bIsEnabled;
      returnValue.fGpsCableLengthInM = (float)inputValue->fGpsCableLengthInM;
      returnValue.fRfCableLengthInM = (float)inputValue->fRfCableLengthInM;
      returnValue.fLosDistanceInM = (float)inputValue->fLosDistanceInM;
      returnValue.wPhysicalCellId = (ushort)inputValue->wPhysicalCellId;
      returnValue.dwAltitudeAboveSeaLevelInM = (uint)inputValue->dwAltitudeAboveSeaLevelInM;
      returnValue.wSsbIndex = (ushort)inputValue->wSsbIndex;
      return returnValue;
    }

    /// <summary>
    /// Writes the eight fields back as set by the caller. No field is range-checked, so an
    /// out-of-range physical cell id or SSB index passes through unchanged.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.NR.SChannelSettings.STaeSettings* returnValue, global::VelreFen.ViCom.Net.NR.SChannelSettings.STaeSettings inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->dwChannelIndex = (uint)inputValue.dwChannelIndex;
      returnValue->bIsEnabled = (bool)inputValue.bIsEnabled;
      returnValue->fGpsCableLengthInM = (float)inputValue.fGpsCableLengthInM;
      returnValue->fRfCableLengthInM = (float)inputValue.fRfCableLengthInM;
      returnValue->fLosDistanceInM = (float)inputValue.fLosDistanceInM;
      returnValue->wPhysicalCellId = (ushort)inputValue.wPhysicalCellId;
      returnValue->dwAltitudeAboveSeaLevelInM = (uint)inputValue.dwAltitudeAboveSeaLevelInM;
      returnValue->wSsbIndex = (ushort)inputValue.wSsbIndex;
    }

    /// <summary>
    /// This is the conversion GetChannelState relies on. It copies three scalar fields with no
    /// nested data.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.NR.SChannelState Convert2M(global::VelreFen.ViCom.NR.SChannelState* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SChannelState returnValue = new global::VelreFen.ViCom.Net.NR.SChannelState();
      returnValue.dwChannelIndex = (uint)inputValue->dwChannelIndex;
      returnValue.bIsEnabled = (bool)inputValue->bIsEnabled;
      returnValue.dMeasRateInHz = (double)inputValue->dMeasRateInHz;
      return returnValue;
    }

    /// <summary>
    /// Same shape as the channel table. The array length follows dwCountOfRequests, and a null
    /// native list gives a null array with the count still copied.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.NR.SDemodRequests Convert2M(global::VelreFen.ViCom.NR.SDemodRequests* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SDemodRequests returnValue = new global::VelreFen.ViCom.Net.NR.SDemodRequests();
      returnValue.dwCountOfRequests = (uint)inputValue->dwCountOfRequests;
      returnValue.pDemodRequests = inputValue->pDemodRequests == null ? null : new global::VelreFen.ViCom.Net.NR.SDemodRequests.SDemodRequest[inputValue->dwCountOfRequests];
      for (int i = 0; inputValue->pDemodRequests != null && i < returnValue.pDemodRequests.Length; i++)
        returnValue.pDemodRequests[i] = Convert2M(&inputValue->pDemodRequests[i]);
      return returnValue;
    }

    /// <summary>
    /// Allocates only the request array. Each SDemodRequest is flat, so one block holds the whole
    /// list.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.NR.SDemodRequests* returnValue, global::VelreFen.ViCom.Net.NR.SDemodRequests inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->dwCountOfRequests = (uint)inputValue.dwCountOfRequests;
      // Reset first, so an empty managed list sends a null pointer.
      returnValue->pDemodRequests = null;
      if (inputValue.pDemodRequests != null && inputValue.pDemodRequests.Length > 0)
      {
        returnValue->pDemodRequests = (global::VelreFen.ViCom.NR.SDemodRequests.SDemodRequest*)NativeHeap.Alloc(inputValue.pDemodRequests.Length * sizeof(global::VelreFen.ViCom.NR.SDemodRequests.SDemodRequest));
        for (int i = 0; i < inputValue.pDemodRequests.Length; i++)
          Convert2Cpp(&returnValue->pDemodRequests[i], inputValue.pDemodRequests[i]);
      }
      // Clamps the count the same way as the channel table. Three requests with dwCountOfRequests
      // 10 are sent as 3, and a null list is sent as 0.
      if (returnValue->dwCountOfRequests > (inputValue.pDemodRequests == null ? 0 : inputValue.pDemodRequests.Length))
        returnValue->dwCountOfRequests = (uint)(inputValue.pDemodRequests == null ? 0 : inputValue.pDemodRequests.Length);
    }

    /// <summary>
    /// Flat copy. Pdu and eDemodulationMode are cast between the managed and native enum types by
    /// numeric value, so both enum types must keep matching numbers.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.NR.SDemodRequests.SDemodRequest Convert2M(global::VelreFen.ViCom.NR.SDemodRequests.SDemodRequest* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SDemodRequests.SDemodRequest returnValue = new global::VelreFen.ViCom.Net.NR.SDemodRequests.SDemodRequest();
      returnValue.dwChannelIndex = (uint)inputValue->dwChannelIndex;
      returnValue.Pdu = (global::VelreFen.ViCom.Net.NR.Pdu.Type)inputValue->Pdu;
      returnValue.eDemodulationMode = (global::VelreFen.ViCom.Net.NR.DemodMode.Type)inputValue->eDemodulationMode;
      returnValue.wRepetitionTimeOutInMs = (ushort)inputValue->wRepetitionTimeOutInMs;
      returnValue.BtsId = (uint)inputValue->BtsId;
      return returnValue;
    }

    /// <summary>
    /// The reverse casts also go by number. A managed enum value with no native counterpart is
    /// passed through as its raw number.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.NR.SDemodRequests.SDemodRequest* returnValue, global::VelreFen.ViCom.Net.NR.SDemodRequests.SDemodRequest inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->dwChannelIndex = (uint)inputValue.dwChannelIndex;
      returnValue->Pdu = (global::VelreFen.ViCom.NR.Pdu.Type)inputValue.Pdu;
      returnValue->eDemodulationMode = (global::VelreFen.ViCom.NR.DemodMode.Type)inputValue.eDemodulationMode;
      returnValue->wRepetitionTimeOutInMs = (ushort)inputValue.wRepetitionTimeOutInMs;
      returnValue->BtsId = (uint)inputValue.BtsId;
    }

    /// <summary>
    /// sStartMeasurementRequests is embedded, so the request list object is always present in the
    /// result. Its inner array may still be null.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.NR.SDemodulationSettings Convert2M(global::VelreFen.ViCom.NR.SDemodulationSettings* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SDemodulationSettings returnValue = new global::VelreFen.ViCom.Net.NR.SDemodulationSettings();
      returnValue.sSINRThresholdDB100 = (short)inputValue->sSINRThresholdDB100;
      returnValue.dwFrontEndSelectionMask = (uint)inputValue->dwFrontEndSelectionMask;
      returnValue.sStartMeasurementRequests = Convert2M(&inputValue->sStartMeasurementRequests);
      return returnValue;
    }

    /// <summary>
    /// The embedded request list is filled in place. Through the SDemodRequests overload it may
    /// allocate its own array, so this struct also gains heap memory.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.NR.SDemodulationSettings* returnValue, global::VelreFen.ViCom.Net.NR.SDemodulationSettings inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->sSINRThresholdDB100 = (short)inputValue.sSINRThresholdDB100;
      returnValue->dwFrontEndSelectionMask = (uint)inputValue.dwFrontEndSelectionMask;
      Convert2Cpp(&returnValue->sStartMeasurementRequests, inputValue.sStartMeasurementRequests);
    }

    /// <summary>
    /// dwMeasRatePer1000Sec is copied unscaled, so a value of 1000 stays 1000 on the managed side.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.NR.SFrequencySetting Convert2M(global::VelreFen.ViCom.NR.SFrequencySetting* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SFrequencySetting returnValue = new global::VelreFen.ViCom.Net.NR.SFrequencySetting();
      returnValue.dwFrontEndSelectionMask = (uint)inputValue->dwFrontEndSelectionMask;
      returnValue.dwMeasRatePer1000Sec = (uint)inputValue->dwMeasRatePer1000Sec;
      returnValue.dSSRefFrequencyInHz = (double)inputValue->dSSRefFrequencyInHz;
      returnValue.cellDefiningSSB = Convert2M(&inputValue->cellDefiningSSB);
      return returnValue;
    }

    /// <summary>
    /// Scalar fields are written first. The embedded cellDefiningSSB is then filled in place by its
    /// own overload.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.NR.SFrequencySetting* returnValue, global::VelreFen.ViCom.Net.NR.SFrequencySetting inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->dwFrontEndSelectionMask = (uint)inputValue.dwFrontEndSelectionMask;
      returnValue->dwMeasRatePer1000Sec = (uint)inputValue.dwMeasRatePer1000Sec;
      returnValue->dSSRefFrequencyInHz = (double)inputValue.dSSRefFrequencyInHz;
      Convert2Cpp(&returnValue->cellDefiningSSB, inputValue.cellDefiningSSB);
    }

    /// <summary>
    /// bSSBPeriodicityMask is copied as a raw byte with no bit checks. Both enum fields are cast by
    /// numeric value.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.NR.SFrequencySetting.CellDefiningSSB Convert2M(global::VelreFen.ViCom.NR.SFrequencySetting.CellDefiningSSB* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SFrequencySetting.CellDefiningSSB returnValue = new global::VelreFen.ViCom.Net.NR.SFrequencySetting.CellDefiningSSB();
      returnValue.enSSBPattern = (global::VelreFen.ViCom.Net.NR.SSBPattern.Type)inputValue->enSSBPattern;
      returnValue.bSSBPeriodicityMask = (byte)inputValue->bSSBPeriodicityMask;
      returnValue.enFrameStructureType = (global::VelreFen.ViCom.Net.NR.SFrequencySetting.CellDefiningSSB.FrameStructureType.Type)inputValue->enFrameStructureType;
      returnValue.advancedSettings = Convert2M(&inputValue->advancedSettings);
      return returnValue;
    }

    /// <summary>
    /// Mirror of the read side. advancedSettings is embedded, so it is filled in place without
    /// allocation.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.NR.SFrequencySetting.CellDefiningSSB* returnValue, global::VelreFen.ViCom.Net.NR.SFrequencySetting.CellDefiningSSB inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->enSSBPattern = (global::VelreFen.ViCom.NR.SSBPattern.Type)inputValue.enSSBPattern;
      returnValue->bSSBPeriodicityMask = (byte)inputValue.bSSBPeriodicityMask;
      returnValue->enFrameStructureType = (global::VelreFen.ViCom.NR.SFrequencySetting.CellDefiningSSB.FrameStructureType.Type)inputValue.enFrameStructureType;
      Convert2Cpp(&returnValue->advancedSettings, inputValue.advancedSettings);
    }

    /// <summary>
    /// The native flags are bytes. Any non-zero value, such as 2, reads as true.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.NR.SFrequencySetting.CellDefiningSSB.AdvancedSettings Convert2M(global::VelreFen.ViCom.NR.SFrequencySetting.CellDefiningSSB.AdvancedSettings* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SFrequencySetting.CellDefiningSSB.AdvancedSettings returnValue = new global::VelreFen.ViCom.Net.NR.SFrequencySetting.CellDefiningSSB.AdvancedSettings();
      returnValue.enSSBMapping = (global::VelreFen.ViCom.Net.NR.SFrequencySetting.CellDefiningSSB.AdvancedSettings.SSBMapping.Type)inputValue->enSSBMapping;
      returnValue.bSychronizedNetwork = (bool)(inputValue->bSychronizedNetwork != 0);
      returnValue.bPSStoSSS0dBPowerRatio = (bool)(inputValue->bPSStoSSS0dBPowerRatio != 0);
      returnValue.bPSStoSSS3dBPowerRatio = (bool)(inputValue->bPSStoSSS3dBPowerRatio != 0);
      returnValue.enSfnRepetitionPeriod = (global::VelreFen.ViCom.Net.NR.SFrequencySetting.CellDefiningSSB.AdvancedSettings.SfnRepetitionPeriod.Type)inputValue->enSfnRepetitionPeriod;
      returnValue.dwSyncRatePer1000Sec = (uint)inputValue->dwSyncRatePer1000Sec;
      returnValue.dwTraceRatePer1000Sec = (uint)inputValue->dwTraceRatePer1000Sec;
      returnValue.bHighEfficiencyMode = (bool)(inputValue->bHighEfficiencyMode != 0);
      return returnValue;
    }

    /// <summary>
    /// Flags are written back as exactly 1 or 0. A native 2 read and written back therefore becomes
    /// 1.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.NR.SFrequencySetting.CellDefiningSSB.AdvancedSettings* returnValue, global::VelreFen.ViCom.Net.NR.SFrequencySetting.CellDefiningSSB.AdvancedSettings inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->enSSBMapping = (global::VelreFen.ViCom.NR.SFrequencySetting.CellDefiningSSB.AdvancedSettings.SSBMapping.Type)inputValue.enSSBMapping;
      returnValue->bSychronizedNetwork = (byte)(inputValue.bSychronizedNetwork ? 1 : 0);
      returnValue->bPSStoSSS0dBPowerRatio = (byte)(inputValue.bPSStoSSS0dBPowerRatio ? 1 : 0);
      returnValue->bPSStoSSS3dBPowerRatio = (byte)(inputValue.bPSStoSSS3dBPowerRatio ? 1 : 0);
      returnValue->enSfnRepetitionPeriod = (global::VelreFen.ViCom.NR.SFrequencySetting.CellDefiningSSB.AdvancedSettings.SfnRepetitionPeriod.Type)inputValue.enSfnRepetitionPeriod;
      returnValue->dwSyncRatePer1000Sec = (uint)inputValue.dwSyncRatePer1000Sec;
      returnValue->dwTraceRatePer1000Sec = (uint)inputValue.dwTraceRatePer1000Sec;
      returnValue->bHighEfficiencyMode = (byte)(inputValue.bHighEfficiencyMode ? 1 : 0);
    }

    /// <summary>
    /// The byte count is the bit count rounded up to whole bytes. 13 bits gives (13 + 7) / 8 = 2
    /// bytes, 16 bits gives 2, and 0 bits with a non-null pointer gives an empty array.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.NR.SL3DecoderRequest Convert2M(global::VelreFen.ViCom.NR.SL3DecoderRequest* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SL3DecoderRequest returnValue = new global::VelreFen.ViCom.Net.NR.SL3DecoderRequest();
      returnValue.ePDU = (global::VelreFen.ViCom.Net.NR.Pdu.Type)inputValue->ePDU;
      returnValue.dwBitCount = (uint)inputValue->dwBitCount;
      returnValue.pbBitStream = inputValue->pbBitStream == null ? null : new byte[((inputValue->dwBitCount + 7) / 8)];
      for (int i = 0; inputValue->pbBitStream != null && i < returnValue.pbBitStream.Length; i++)
        returnValue.pbBitStream[i] = (byte)inputValue->pbBitStream[i];
      return returnValue;
    }

    /// <summary>
    /// The native buffer is sized by the managed array length. dwBitCount is copied as given, with
    /// no rounding.
    /// </summary>
    unsafe public void Convert2Cpp(global::VelreFen.ViCom.NR.SL3DecoderRequest* returnValue, global::VelreFen.ViCom.Net.NR.SL3DecoderRequest inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->ePDU = (global::VelreFen.ViCom.NR.Pdu.Type)inputValue.ePDU;
      returnValue->dwBitCount = (uint)inputValue.dwBitCount;
      // Reset first, so a null or empty managed stream sends a null pointer.
      returnValue->pbBitStream = null;
      if (inputValue.pbBitStream != null && inputValue.pbBitStream.Length > 0)
      {
        // Three managed bytes give a three-byte block. Each byte is copied one by one.
        returnValue->pbBitStream = (byte*)NativeHeap.Alloc(inputValue.pbBitStream.Length * sizeof(byte));
        for (int i = 0; i < inputValue.pbBitStream.Length; i++)
          returnValue->pbBitStream[i] = (byte)inputValue.pbBitStream[i];
      }
    }

    /// <summary>
    /// Both lists are always created, even when the native pointer is null. Callers get an empty
    /// list rather than null.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.NR.SMeasResult Convert2M(global::VelreFen.ViCom.NR.SMeasResult* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SMeasResult returnValue = new global::VelreFen.ViCom.Net.NR.SMeasResult();
      returnValue.dwChannelIndex = (uint)inputValue->dwChannelIndex;
      returnValue.dwPcTimeStampInMs = (uint)inputValue->dwPcTimeStampInMs;
      returnValue.ListOfSignals = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.NR.SMeasResult.Signals>();
      // The loop reads dwCountOfSignals entries only when ListOfSignals is non-null. A count of 0
      // leaves the list empty.
      for (int i = 0; inputValue->ListOfSignals != null && i < inputValue->dwCountOfSignals; i++)
        returnValue.ListOfSignals.Add(Convert2M(&inputValue->ListOfSignals[i]));
      returnValue.ListMeasurementRates = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.SMeasurementRate>();
      for (int i = 0; inputValue->ListMeasurementRates != null && i < inputValue->dwCountOfMeasurementRates; i++)
        returnValue.ListMeasurementRates.Add(Convert2M(&inputValue->ListMeasurementRates[i]));
      // pDemodResult is a pointer, not an embedded struct. It comes back null when the native
      // result carries none.
      returnValue.pDemodResult = Convert2M(inputValue->pDemodResult);
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.NR.SMeasResult.SDemodResult Convert2M(global::VelreFen.ViCom.NR.SMeasResult.SDemodResult* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SMeasResult.SDemodResult returnValue = new global::VelreFen.ViCom.Net.NR.SMeasResult.SDemodResult();
      returnValue.dwBtsId = (uint)inputValue->dwBtsId;
      returnValue.dwFirstBtsId = (uint)inputValue->dwFirstBtsId;
      returnValue.dwStartTimeInMs = (uint)inputValue->dwStartTimeInMs;
      returnValue.dwStopTimeInMs = (uint)inputValue->dwStopTimeInMs;
      returnValue.ePDU = (global::VelreFen.ViCom.Net.NR.Pdu.Type)inputValue->ePDU;
      returnValue.dwBitCount = (uint)inputValue->dwBitCount;
      // Same rounding as the decoder request: 9 bits give (9 + 7) / 8 = 2 bytes copied from
      // pbBitStream.
      returnValue.pbBitStream = inputValue->pbBitStream == null ? null : new byte[((inputValue->dwBitCount + 7) / 8)];
      for (int i = 0; inputValue->pbBitStream != null && i < returnValue.pbBitStream.Length; i++)
        returnValue.pbBitStream[i] = (byte)inputValue->pbBitStream[i];
      returnValue.wPhysicalCellId = (ushort)inputValue->wPhysicalCellId;
      returnValue.bSsbIndex = (byte)inputValue->bSsbIndex;
      // pbKSsb is optional. A null pointer gives a null byte?, otherwise the pointed-to byte is
      // copied.
      returnValue.pbKSsb = inputValue->pbKSsb == null ? (byte?)null : (byte)*inputValue->pbKSsb;
      // enOperationMode is cast by numeric value into the managed nested enum.
      returnValue.enOperationMode = (global::VelreFen.ViCom.Net.NR.SMeasResult.SDemodResult.OperationMode)inputValue->enOperationMode;
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.NR.SMeasResult.Signals Convert2M(global::VelreFen.ViCom.NR.SMeasResult.Signals* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SMeasResult.Signals returnValue = new global::VelreFen.ViCom.Net.NR.SMeasResult.Signals();
      returnValue.wPhysicalCellId = (ushort)inputValue->wPhysicalCellId;
      returnValue.enSSBPattern = (global::VelreFen.ViCom.Net.NR.SSBPattern.Type)inputValue->enSSBPattern;
      returnValue.ListOfBeams = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam>();
      // ListOfBeams is never null. dwCountOfBeams 0 or a null native list both give an empty list.
      for (int i = 0; inputValue->ListOfBeams != null && i < inputValue->dwCountOfBeams; i++)
        returnValue.ListOfBeams.Add(Convert2M(&inputValue->ListOfBeams[i]));
      return returnValue;
    }

    /// <summary>
    /// Six measurement lists, each always present and each bounded by its own native count. They
    /// are filled one after another.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam Convert2M(global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam returnValue = new global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam();
      returnValue.dwScannerBtsIdent = (uint)inputValue->dwScannerBtsIdent;
      returnValue.wSsbIndex = (ushort)inputValue->wSsbIndex;
      returnValue.wSsbIndexMod8 = (ushort)inputValue->wSsbIndexMod8;
      returnValue.fSsbRssiInDBm = (float)inputValue->fSsbRssiInDBm;
      returnValue.ListOfPSync = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.PSync>();
      for (int i = 0; inputValue->ListOfPSync != null && i < inputValue->dwCountOfPSync; i++)
        returnValue.ListOfPSync.Add(Convert2M(&inputValue->ListOfPSync[i]));
      returnValue.ListOfSSync = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.SSync>();
      for (int i = 0; inputValue->ListOfSSync != null && i < inputValue->dwCountOfSSync; i++)
        returnValue.ListOfSSync.Add(Convert2M(&inputValue->ListOfSSync[i]));
      returnValue.ListOfPbch = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.Pbch>();
      for (int i = 0; inputValue->ListOfPbch != null && i < inputValue->dwCountOfPbch; i++)
        returnValue.ListOfPbch.Add(Convert2M(&inputValue->ListOfPbch[i]));
      returnValue.ListOfDmRs = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.DmRs>();
      for (int i = 0; inputValue->ListOfDmRs != null && i < inputValue->dwCountOfDmRs; i++)
        returnValue.ListOfDmRs.Add(Convert2M(&inputValue->ListOfDmRs[i]));
      returnValue.ListOfSssPbch = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.SssPbch>();
      for (int i = 0; inputValue->ListOfSssPbch != null && i < inputValue->dwCountOfSssPbch; i++)
        returnValue.ListOfSssPbch.Add(Convert2M(&inputValue->ListOfSssPbch[i]));
      returnValue.ListOfSsb = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.Ssb>();
      for (int i = 0; inputValue->ListOfSsb != null && i < inputValue->dwCountOfSsb; i++)
        returnValue.ListOfSsb.Add(Convert2M(&inputValue->ListOfSsb[i]));
      // pCir and pTae are pointers. Each converts to null when the native beam has none.
      returnValue.pCir = Convert2M(inputValue->pCir);
      returnValue.pTae = Convert2M(inputValue->pTae);
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.DmRs Convert2M(global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.DmRs* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.DmRs returnValue = new global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.DmRs();
      returnValue.dDeviceTimeInS = (double)inputValue->dDeviceTimeInS;
      returnValue.fDmRsRsrpInDBm = (float)inputValue->fDmRsRsrpInDBm;
      returnValue.fDmRsRsrqInDB = (float)inputValue->fDmRsRsrqInDB;
      returnValue.fDmRsSinrInDB = (float)inputValue->fDmRsSinrInDB;
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.Pbch Convert2M(global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.Pbch* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.Pbch returnValue = new global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.Pbch();
      returnValue.dDeviceTimeInS = (double)inputValue->dDeviceTimeInS;
      returnValue.fPbchRsrpInDBm = (float)inputValue->fPbchRsrpInDBm;
      returnValue.fPbchRsrqInDB = (float)inputValue->fPbchRsrqInDB;
      returnValue.fPbchSinrInDB = (float)inputValue->fPbchSinrInDB;
      // pMib is optional. A null native pointer gives a null Mib, while the PBCH levels are still
      // filled.
      returnValue.pMib = Convert2M(inputValue->pMib);
      return returnValue;
    }

    /// <summary>
    /// dwRawPbchBits and the seven byte fields are copied unchanged. Nothing is decoded or checked
    /// here.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.Pbch.Mib Convert2M(global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.Pbch.Mib* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.Pbch.Mib returnValue = new global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.Pbch.Mib();
      returnValue.dwRawPbchBits = (uint)inputValue->dwRawPbchBits;
      returnValue.bSystemFrameNumber = (byte)inputValue->bSystemFrameNumber;
      returnValue.bSubCarrierSpacingCommon = (byte)inputValue->bSubCarrierSpacingCommon;
      returnValue.bSsbSubcarrierOffset = (byte)inputValue->bSsbSubcarrierOffset;
      returnValue.bDmrsTypeAPosition = (byte)inputValue->bDmrsTypeAPosition;
      returnValue.bPdcchConfigSib1 = (byte)inputValue->bPdcchConfigSib1;
      returnValue.bCellBarred = (byte)inputValue->bCellBarred;
      returnValue.bIntraFreqReselection = (byte)inputValue->bIntraFreqReselection;
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.PSync Convert2M(global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.PSync* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.PSync returnValue = new global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.PSync();
      // The device time stays double and the three levels stay float, so no precision changes.
      returnValue.dDeviceTimeInS = (double)inputValue->dDeviceTimeInS;
      returnValue.fPssRsrpInDBm = (float)inputValue->fPssRsrpInDBm;
      returnValue.fPssRsrqInDB = (float)inputValue->fPssRsrqInDB;
      returnValue.fPssSinrInDB = (float)inputValue->fPssSinrInDB;
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.SCir Convert2M(global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.SCir* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.SCir returnValue = new global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.SCir();
      returnValue.dwPcTimeStampInMs = (uint)inputValue->dwPcTimeStampInMs;
      returnValue.u64DeviceTimeInNs = (ulong)inputValue->u64DeviceTimeInNs;
      // The power delay profile may be null, while ListOfPeaks is always a list bounded by
      // dwCountOfPeaks.
      returnValue.pPowerDelayProfile = Convert2M(inputValue->pPowerDelayProfile);
      returnValue.ListOfPeaks = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.SCir.SPeak>();
      for (int i = 0; inputValue->ListOfPeaks != null && i < inputValue->dwCountOfPeaks; i++)
        returnValue.ListOfPeaks.Add(Convert2M(&inputValue->ListOfPeaks[i]));
      // Both offsets are copied as doubles after the peaks. Field order does not matter here,
      // because nothing depends on it.
      returnValue.dFrameToaOffsetToPpsInSec = (double)inputValue->dFrameToaOffsetToPpsInSec;
      returnValue.dFrameArrivalOffsetToBlockInS = (double)inputValue->dFrameArrivalOffsetToBlockInS;
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.SCir.SPeak Convert2M(global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.SCir.SPeak* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.SCir.SPeak returnValue = new global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.SCir.SPeak();
      returnValue.fInbandPowerInDBm = (float)inputValue->fInbandPowerInDBm;
      returnValue.fPeakPowerInDBm = (float)inputValue->fPeakPowerInDBm;
      // The delay is copied as a float in seconds, with no conversion to another unit.
      returnValue.fDelayInSec = (float)inputValue->fDelayInSec;
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.SCir.SPowerDelayProfile Convert2M(global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.SCir.SPowerDelayProfile* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.SCir.SPowerDelayProfile returnValue = new global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.SCir.SPowerDelayProfile();
      returnValue.fInbandPowerInDBm = (float)inputValue->fInbandPowerInDBm;
      returnValue.fAggregatePowerInDBm = (float)inputValue->fAggregatePowerInDBm;
      returnValue.fNoiseFloorInDBm = (float)inputValue->fNoiseFloorInDBm;
      returnValue.fSamplingTimeInSec = (float)inputValue->fSamplingTimeInSec;
      // PowerDelayProfileValues is embedded, so every non-null profile has a values object.
      returnValue.PowerDelayProfileValues = Convert2M(&inputValue->PowerDelayProfileValues);
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.SCir.SPowerDelayProfile.SPowerDelayProfileValues Convert2M(global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.SCir.SPowerDelayProfile.SPowerDelayProfileValues* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.SCir.SPowerDelayProfile.SPowerDelayProfileValues returnValue = new global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.SCir.SPowerDelayProfile.SPowerDelayProfileValues();
      returnValue.dwCountOfValues = (uint)inputValue->dwCountOfValues;
      // The array is sized by dwCountOfValues. A count of 256 with a non-null pointer gives 256
      // shorts, each copied unscaled.
      returnValue.psValuesInDBm100 = inputValue->psValuesInDBm100 == null ? null : new short[inputValue->dwCountOfValues];
      for (int i = 0; inputValue->psValuesInDBm100 != null && i < returnValue.psValuesInDBm100.Length; i++)
        returnValue.psValuesInDBm100[i] = (short)inputValue->psValuesInDBm100[i];
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.Ssb Convert2M(global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.Ssb* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.Ssb returnValue = new global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.Ssb();
      // Four fields copied as they are: the device time as double and three levels as float.
      returnValue.dDeviceTimeInS = (double)inputValue->dDeviceTimeInS;
      returnValue.fSsbRsrpInDBm = (float)inputValue->fSsbRsrpInDBm;
      returnValue.fSsbRsrqInDB = (float)inputValue->fSsbRsrqInDB;
      returnValue.fSsbSinrInDB = (float)inputValue->fSsbSinrInDB;
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.SssPbch Convert2M(global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.SssPbch* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.SssPbch returnValue = new global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.SssPbch();
      // Same layout as the SSB entry, under SssPbch field names.
      returnValue.dDeviceTimeInS = (double)inputValue->dDeviceTimeInS;
      returnValue.fSssPbchRsrpInDBm = (float)inputValue->fSssPbchRsrpInDBm;
      returnValue.fSssPbchRsrqInDB = (float)inputValue->fSssPbchRsrqInDB;
      returnValue.fSssPbchSinrInDB = (float)inputValue->fSssPbchSinrInDB;
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.SSync Convert2M(global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.SSync* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.SSync returnValue = new global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.SSync();
      returnValue.dDeviceTimeInS = (double)inputValue->dDeviceTimeInS;
      returnValue.fSssRsrpInDBm = (float)inputValue->fSssRsrpInDBm;
      returnValue.fSssRsrqInDB = (float)inputValue->fSssRsrqInDB;
      returnValue.fSssSinrInDB = (float)inputValue->fSssSinrInDB;
      // SSync adds fSssEvmInDB as a fifth field beyond the levels its sibling entries carry.
      returnValue.fSssEvmInDB = (float)inputValue->fSssEvmInDB;
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.Tae Convert2M(global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.Tae* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.Tae returnValue = new global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.Tae();
      returnValue.dwPreconditionStatusMask = (uint)inputValue->dwPreconditionStatusMask;
      // bArePreconditionsOk is cast straight to bool. The status mask is copied as a raw uint with
      // no bit checks.
      returnValue.bArePreconditionsOk = (bool)inputValue->bArePreconditionsOk;
      returnValue.ListOfResults = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.Tae.Result>();
      // Results follow dwCountOfResults when ListOfResults is non-null. Otherwise the list stays
      // empty.
      for (int i = 0; inputValue->ListOfResults != null && i < inputValue->dwCountOfResults; i++)
        returnValue.ListOfResults.Add(Convert2M(&inputValue->ListOfResults[i]));
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.Tae.Result Convert2M(global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.Tae.Result* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.Tae.Result returnValue = new global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.Tae.Result();
      // eMode is cast by numeric value. The remaining counts, times and averages are copied with
      // their native widths, doubles staying double and floats staying float.
      returnValue.eMode = (global::VelreFen.ViCom.Net.NR.SMeasResult.Signals.Beam.Tae.Result.Mode.Type)inputValue->eMode;
      returnValue.dwCountOfUsedSSB = (uint)inputValue->dwCountOfUsedSSB;
      returnValue.dwCountOfUsedFrames = (uint)inputValue->dwCountOfUsedFrames;
      returnValue.dwSfn = (uint)inputValue->dwSfn;
      returnValue.fRefTimeErrorInNs = (float)inputValue->fRefTimeErrorInNs;
      returnValue.fUtcFrameTimeInS = (float)inputValue->fUtcFrameTimeInS;
      returnValue.fUtcTimeOffsetInS = (float)inputValue->fUtcTimeOffsetInS;
      returnValue.dAvgUtcTimeOffsetInNs = (double)inputValue->dAvgUtcTimeOffsetInNs;
      returnValue.fSigmaUtcTimeOffsetInNs = (float)inputValue->fSigmaUtcTimeOffsetInNs;
      returnValue.dAvgSsbFrequencyInHz = (double)inputValue->dAvgSsbFrequencyInHz;
      returnValue.fSigmaSsbFrequencyInHz = (float)inputValue->fSigmaSsbFrequencyInHz;
      returnValue.fAvgRelativeTimeDriftInPpm = (float)inputValue->fAvgRelativeTimeDriftInPpm;
      returnValue.fAvgRelativeFreqErrorInPpm = (float)inputValue->fAvgRelativeFreqErrorInPpm;
      return returnValue;
    }

    /// <summary>
    /// ResultBufferDepth, ChannelSettings and DemodulationSettings are embedded, so GetSettings
    /// always returns all three. Only their inner arrays may be null.
    /// </summary>
    unsafe public global::VelreFen.ViCom.Net.NR.SSettings Convert2M(global::VelreFen.ViCom.NR.SSettings* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.NR.SSettings returnValue = new global::VelreFen.ViCom.Net.NR.SSettings();
      returnValue.dwReceiverIndex = (uint)inputValue->dwReceiverIndex;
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
      // eMeasRateType is cast by numeric value. The rate stays in milli-hertz units, so 1500 stays
      // 1500.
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
      // A single uint copy. The wrapper object is still created, so a non-null native pointer
      // always gives a non-null result.
      returnValue.dwValue = (uint)inputValue->dwValue;
      return returnValue;
    }
  }
}
