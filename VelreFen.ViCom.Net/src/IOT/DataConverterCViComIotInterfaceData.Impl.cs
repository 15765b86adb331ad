// The missing half of the IOT converter: Convert2M of every native result and settings type, and
// Convert2Cpp/CleanUp of every settings, channel and request type (one allocator/free pair,
// NativeHeap: ../Native/NativeCore.cs). A null native pointer becomes null, a null managed value
// leaves the native value zeroed.

namespace VelreFen.ViCom.Net.IOT
{
  public partial class DataConverterCViComIotInterfaceData
  {
    unsafe public global::VelreFen.ViCom.Net.IOT.SChannelSettings Convert2M(global::VelreFen.ViCom.IOT.SChannelSettings* inputValue)
    {
      // Every Convert2M overload returns null for a null pointer, so optional nested structs map
      // to null managed members.
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.IOT.SChannelSettings returnValue = new global::VelreFen.ViCom.Net.IOT.SChannelSettings();
      returnValue.dwCount = (uint)inputValue->dwCount;
      // The managed array length comes from the native dwCount. For example, dwCount 3 with a
      // table yields three elements, each copied through the SFrequencySetting overload. A null
      // table yields a null array even when dwCount is nonzero.
      returnValue.pTableOfFrequencySetting = inputValue->pTableOfFrequencySetting == null ? null : new global::VelreFen.ViCom.Net.IOT.SFrequencySetting[inputValue->dwCount];
      for (int i = 0; inputValue->pTableOfFrequencySetting != null && i < returnValue.pTableOfFrequencySetting.Length; i++)
        returnValue.pTableOfFrequencySetting[i] = Convert2M(&inputValue->pTableOfFrequencySetting[i]);
      return returnValue;
    }

    unsafe public void Convert2Cpp(global::VelreFen.ViCom.IOT.SChannelSettings* returnValue, global::VelreFen.ViCom.Net.IOT.SChannelSettings inputValue)
    {
      // A null managed value leaves the caller's zeroed native struct untouched, so later cleanup
      // sees null pointers and zero counts.
      if (inputValue == null)
        return;
      returnValue->dwCount = (uint)inputValue.dwCount;
      // Cleared first so that an empty or missing managed table leaves a null pointer rather than
      // whatever the struct held before.
      returnValue->pTableOfFrequencySetting = null;
      if (inputValue.pTableOfFrequencySetting != null && inputValue.pTableOfFrequencySetting.Length > 0)
      {
        // Allocates exactly one native element per managed entry. Callers pair each Convert2Cpp
        // with a CleanUp that releases this block.
        returnValue->pTableOfFrequencySetting = (global::VelreFen.ViCom.IOT.SFrequencySetting*)NativeHeap.Alloc(inputValue.pTableOfFrequencySetting.Length * sizeof(global::VelreFen.ViCom.IOT.SFrequencySetting));
        for (int i = 0; i < inputValue.pTableOfFrequencySetting.Length; i++)
          Convert2Cpp(&returnValue->pTableOfFrequencySetting[i], inputValue.pTableOfFrequencySetting[i]);
      }
      // Clamps the count to the entries actually allocated. dwCount 5 with two entries becomes 2,
      // and with a null table becomes 0. A count below the array length is kept, so the native
      // side reads fewer entries.
      if (returnValue->dwCount > (inputValue.pTableOfFrequencySetting == null ? 0 : inputValue.pTableOfFrequencySetting.Length))
        returnValue->dwCount = (uint)(inputValue.pTableOfFrequencySetting == null ? 0 : inputValue.pTableOfFrequencySetting.Length);
    }

    unsafe public global::VelreFen.ViCom.Net.IOT.SChannelState Convert2M(global::VelreFen.ViCom.IOT.SChannelState* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.IOT.SChannelState returnValue = new global::VelreFen.ViCom.Net.IOT.SChannelState();
      returnValue.dwChannelIndex = (uint)inputValue->dwChannelIndex;
      // Copies a plain snapshot of the channel state. The managed object keeps no link to native
      // memory.
      returnValue.bIsEnabled = (bool)inputValue->bIsEnabled;
      returnValue.dAvgBlockCountInHz = (double)inputValue->dAvgBlockCountInHz;
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.IOT.SDemodRequests Convert2M(global::VelreFen.ViCom.IOT.SDemodRequests* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.IOT.SDemodRequests returnValue = new global::VelreFen.ViCom.Net.IOT.SDemodRequests();
      returnValue.dwCountOfRequests = (uint)inputValue->dwCountOfRequests;
      // Same sizing rule as the channel table: the array length follows dwCountOfRequests, and a
      // null native table gives a null array.
      returnValue.pDemodRequests = inputValue->pDemodRequests == null ? null : new global::VelreFen.ViCom.Net.IOT.SDemodRequests.SDemodRequest[inputValue->dwCountOfRequests];
      for (int i = 0; inputValue->pDemodRequests != null && i < returnValue.pDemodRequests.Length; i++)
        returnValue.pDemodRequests[i] = Convert2M(&inputValue->pDemodRequests[i]);
      return returnValue;
    }

    unsafe public void Convert2Cpp(global::VelreFen.ViCom.IOT.SDemodRequests* returnValue, global::VelreFen.ViCom.Net.IOT.SDemodRequests inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->dwCountOfRequests = (uint)inputValue.dwCountOfRequests;
      returnValue->pDemodRequests = null;
      if (inputValue.pDemodRequests != null && inputValue.pDemodRequests.Length > 0)
      {
        // One native SDemodRequest per managed entry, filled by the element overload below. A null
        // managed entry leaves its slot as NativeHeap returned it, since that overload returns
        // without writing.
        returnValue->pDemodRequests = (global::VelreFen.ViCom.IOT.SDemodRequests.SDemodRequest*)NativeHeap.Alloc(inputValue.pDemodRequests.Length * sizeof(global::VelreFen.ViCom.IOT.SDemodRequests.SDemodRequest));
        for (int i = 0; i < inputValue.pDemodRequests.Length; i++)
          Convert2Cpp(&returnValue->pDemodRequests[i], inputValue.pDemodRequests[i]);
      }
      // Clamps the request count to the allocated entries, as for the channel table. For example,
      // a count of 4 with one request sends 1.
      if (returnValue->dwCountOfRequests > (inputValue.pDemodRequests == null ? 0 : inputValue.pDemodRequests.Length))
        returnValue->dwCountOfRequests = (uint)(inputValue.pDemodRequests == null ? 0 : inputValue.pDemodRequests.Length);
    }

    unsafe public global::VelreFen.ViCom.Net.IOT.SDemodRequests.SDemodRequest Convert2M(global::VelreFen.ViCom.IOT.SDemodRequests.SDemodRequest* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.IOT.SDemodRequests.SDemodRequest returnValue = new global::VelreFen.ViCom.Net.IOT.SDemodRequests.SDemodRequest();
      returnValue.dwChannelIndex = (uint)inputValue->dwChannelIndex;
      // Enum values pass between managed and native types by numeric value. Both Pdu and DemodMode
      // must keep the same numbering on each side.
      returnValue.ePDU = (global::VelreFen.ViCom.Net.IOT.Pdu.Type)inputValue->ePDU;
      returnValue.eDemodulationMode = (global::VelreFen.ViCom.Net.IOT.DemodMode.Type)inputValue->eDemodulationMode;
      returnValue.wRepetitionTimeOutInMs = (ushort)inputValue->wRepetitionTimeOutInMs;
      returnValue.dwBtsId = (uint)inputValue->dwBtsId;
      return returnValue;
    }

    unsafe public void Convert2Cpp(global::VelreFen.ViCom.IOT.SDemodRequests.SDemodRequest* returnValue, global::VelreFen.ViCom.Net.IOT.SDemodRequests.SDemodRequest inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->dwChannelIndex = (uint)inputValue.dwChannelIndex;
      // The reverse numeric cast, so a managed enum value that has no native counterpart is passed
      // through unchanged as a number.
      returnValue->ePDU = (global::VelreFen.ViCom.IOT.Pdu.Type)inputValue.ePDU;
      returnValue->eDemodulationMode = (global::VelreFen.ViCom.IOT.DemodMode.Type)inputValue.eDemodulationMode;
      returnValue->wRepetitionTimeOutInMs = (ushort)inputValue.wRepetitionTimeOutInMs;
      returnValue->dwBtsId = (uint)inputValue.dwBtsId;
    }

    unsafe public global::VelreFen.ViCom.Net.IOT.SDemodulationSettings Convert2M(global::VelreFen.ViCom.IOT.SDemodulationSettings* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.IOT.SDemodulationSettings returnValue = new global::VelreFen.ViCom.Net.IOT.SDemodulationSettings();
      returnValue.sSINRThresholdDB100 = (short)inputValue->sSINRThresholdDB100;
      returnValue.dwFrontEndSelectionMask = (uint)inputValue->dwFrontEndSelectionMask;
      // sStartMeasurementRequests is embedded in the native struct, so its address is never null
      // and the managed member is always created.
      returnValue.sStartMeasurementRequests = Convert2M(&inputValue->sStartMeasurementRequests);
      return returnValue;
    }

    unsafe public void Convert2Cpp(global::VelreFen.ViCom.IOT.SDemodulationSettings* returnValue, global::VelreFen.ViCom.Net.IOT.SDemodulationSettings inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->sSINRThresholdDB100 = (short)inputValue.sSINRThresholdDB100;
      returnValue->dwFrontEndSelectionMask = (uint)inputValue.dwFrontEndSelectionMask;
      // Converts the embedded request list in place. Its table is allocated here and must be freed
      // together with the enclosing settings.
      Convert2Cpp(&returnValue->sStartMeasurementRequests, inputValue.sStartMeasurementRequests);
    }

    unsafe public global::VelreFen.ViCom.Net.IOT.SFrequencySetting Convert2M(global::VelreFen.ViCom.IOT.SFrequencySetting* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.IOT.SFrequencySetting returnValue = new global::VelreFen.ViCom.Net.IOT.SFrequencySetting();
      returnValue.dCenterFrequencyInHz = (double)inputValue->dCenterFrequencyInHz;
      returnValue.dwAvgBlockCountPer1000Sec = (uint)inputValue->dwAvgBlockCountPer1000Sec;
      returnValue.enOperationMode = (global::VelreFen.ViCom.Net.IOT.SFrequencySetting.OperationMode.Type)inputValue->enOperationMode;
      returnValue.dwFrontEndSelectionMask = (uint)inputValue->dwFrontEndSelectionMask;
      // The native flag is a byte; any nonzero value reads as true.
      returnValue.bStopMeasAfterFirstBts = (bool)(inputValue->bStopMeasAfterFirstBts != 0);
      return returnValue;
    }

    unsafe public void Convert2Cpp(global::VelreFen.ViCom.IOT.SFrequencySetting* returnValue, global::VelreFen.ViCom.Net.IOT.SFrequencySetting inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->dCenterFrequencyInHz = (double)inputValue.dCenterFrequencyInHz;
      returnValue->dwAvgBlockCountPer1000Sec = (uint)inputValue.dwAvgBlockCountPer1000Sec;
      returnValue->enOperationMode = (global::VelreFen.ViCom.IOT.SFrequencySetting.OperationMode.Type)inputValue.enOperationMode;
      returnValue->dwFrontEndSelectionMask = (uint)inputValue.dwFrontEndSelectionMask;
      // Writes exactly 1 or 0 into the native byte.
      returnValue->bStopMeasAfterFirstBts = (byte)(inputValue.bStopMeasAfterFirstBts ? 1 : 0);
    }

    unsafe public global::VelreFen.ViCom.Net.IOT.SL3DecoderRequest Convert2M(global::VelreFen.ViCom.IOT.SL3DecoderRequest* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.IOT.SL3DecoderRequest returnValue = new global::VelreFen.ViCom.Net.IOT.SL3DecoderRequest();
      returnValue.ePDU = (global::VelreFen.ViCom.Net.IOT.Pdu.Type)inputValue->ePDU;
      returnValue.dwBitCount = (uint)inputValue->dwBitCount;
      // The byte count rounds the bit count up to whole bytes. For example, 13 bits gives (13+7)/8
      // = 2 bytes, and 16 bits gives 2. A bit count of 0 with a non-null pointer gives an empty
      // array.
      returnValue.pbBitStream = inputValue->pbBitStream == null ? null : new byte[((inputValue->dwBitCount + 7) / 8)];
      for (int i = 0; inputValue->pbBitStream != null && i < returnValue.pbBitStream.Length; i++)
        returnValue.pbBitStream[i] = (byte)inputValue->pbBitStream[i];
      return returnValue;
    }

    unsafe public void Convert2Cpp(global::VelreFen.ViCom.IOT.SL3DecoderRequest* returnValue, global::VelreFen.ViCom.Net.IOT.SL3DecoderRequest inputValue)
    {
      if (inputValue == null)
        return;
      returnValue->ePDU = (global::VelreFen.ViCom.IOT.Pdu.Type)inputValue.ePDU;
      returnValue->dwBitCount = (uint)inputValue.dwBitCount;
      returnValue->pbBitStream = null;
      // The whole managed array is copied, one native byte per element. An empty or null array
      // leaves pbBitStream null.
      if (inputValue.pbBitStream != null && inputValue.pbBitStream.Length > 0)
      {
        // This block comes from NativeHeap like the other tables and is released by the matching
        // CleanUp after the native call.
        returnValue->pbBitStream = (byte*)NativeHeap.Alloc(inputValue.pbBitStream.Length * sizeof(byte));
        for (int i = 0; i < inputValue.pbBitStream.Length; i++)
          returnValue->pbBitStream[i] = (byte)inputValue.pbBitStream[i];
      }
    }

    unsafe public global::VelreFen.ViCom.Net.IOT.SMeasResult Convert2M(global::VelreFen.ViCom.IOT.SMeasResult* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.IOT.SMeasResult returnValue = new global::VelreFen.ViCom.Net.IOT.SMeasResult();
      returnValue.dwChannelIndex = (uint)inputValue->dwChannelIndex;
      returnValue.dwPcTimeStampInMs = (uint)inputValue->dwPcTimeStampInMs;
      returnValue.u64DeviceTimeInNs = (ulong)inputValue->u64DeviceTimeInNs;
      // Both lists are always created, even when the native pointer is null, so callers get an
      // empty list rather than null.
      returnValue.ListMeasurementRatesTotal = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.SMeasurementRate>();
      // The native count field bounds the loop, and each element is copied through the
      // SMeasurementRate overload.
      for (int i = 0; inputValue->ListMeasurementRatesTotal != null && i < inputValue->dwCountOfMeasurementRatesTotal; i++)
        returnValue.ListMeasurementRatesTotal.Add(Convert2M(&inputValue->ListMeasurementRatesTotal[i]));
      returnValue.ListOfSignals = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.IOT.SMeasResult.SSignals>();
      for (int i = 0; inputValue->ListOfSignals != null && i < inputValue->dwCountOfSignals; i++)
        returnValue.ListOfSignals.Add(Convert2M(&inputValue->ListOfSignals[i]));
      // The demodulation result is an optional pointer; absent results map to a null pDemodResult.
      returnValue.pDemodResult = Convert2M(inputValue->pDemodResult);
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.IOT.SMeasResult.SDemodResult Convert2M(global::VelreFen.ViCom.IOT.SMeasResult.SDemodResult* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.IOT.SMeasResult.SDemodResult returnValue = new global::VelreFen.ViCom.Net.IOT.SMeasResult.SDemodResult();
      returnValue.dwBtsId = (uint)inputValue->dwBtsId;
      returnValue.dwFirstBtsId = (uint)inputValue->dwFirstBtsId;
      returnValue.dwStartTimeInMs = (uint)inputValue->dwStartTimeInMs;
      returnValue.dwStopTimeInMs = (uint)inputValue->dwStopTimeInMs;
      returnValue.ePDU = (global::VelreFen.ViCom.Net.IOT.Pdu.Type)inputValue->ePDU;
      returnValue.dwBitCount = (uint)inputValue->dwBitCount;
      // Uses the same round-up byte count as the decoder request. For example, 1 bit gives 1 byte.
      returnValue.pbBitStream = inputValue->pbBitStream == null ? null : new byte[((inputValue->dwBitCount + 7) / 8)];
      for (int i = 0; inputValue->pbBitStream != null && i < returnValue.pbBitStream.Length; i++)
        returnValue.pbBitStream[i] = (byte)inputValue->pbBitStream[i];
      returnValue.wPhysicalCellId = (ushort)inputValue->wPhysicalCellId;
      // A null antenna mask pointer maps to a null byte?. Otherwise the pointed-to byte is copied,
      // so no native pointer is kept.
      returnValue.pbActiveAntennaMask = inputValue->pbActiveAntennaMask == null ? (byte?)null : (byte)*inputValue->pbActiveAntennaMask;
      returnValue.bOperationMode = (byte)inputValue->bOperationMode;
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.IOT.SMeasResult.SSignals Convert2M(global::VelreFen.ViCom.IOT.SMeasResult.SSignals* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.IOT.SMeasResult.SSignals returnValue = new global::VelreFen.ViCom.Net.IOT.SMeasResult.SSignals();
      // The primary, secondary and reference lists are always created, and each is filled up to
      // its own native count.
      returnValue.ListOfPrimarySyncSignals = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.IOT.SMeasResult.SSignals.SSyncSignal>();
      for (int i = 0; inputValue->ListOfPrimarySyncSignals != null && i < inputValue->dwCountOfPrimarySyncSignals; i++)
        returnValue.ListOfPrimarySyncSignals.Add(Convert2M(&inputValue->ListOfPrimarySyncSignals[i]));
      returnValue.ListOfSecondarySyncSignals = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.IOT.SMeasResult.SSignals.SSyncSignal>();
      for (int i = 0; inputValue->ListOfSecondarySyncSignals != null && i < inputValue->dwCountOfSecondarySyncSignals; i++)
        returnValue.ListOfSecondarySyncSignals.Add(Convert2M(&inputValue->ListOfSecondarySyncSignals[i]));
      returnValue.ListOfReferenceSignals = new System.Collections.Generic.List<global::VelreFen.ViCom.Net.IOT.SMeasResult.SSignals.SReferenceSignal>();
      for (int i = 0; inputValue->ListOfReferenceSignals != null && i < inputValue->dwCountOfReferenceSignals; i++)
        returnValue.ListOfReferenceSignals.Add(Convert2M(&inputValue->ListOfReferenceSignals[i]));
      // Scalar identifiers and timing offsets are copied as they are, with no unit conversion.
      returnValue.dwScannerBtsIdent = (uint)inputValue->dwScannerBtsIdent;
      returnValue.wPhysicalCellId = (ushort)inputValue->wPhysicalCellId;
      returnValue.dFrameToaOffsetToPpsInSec = (double)inputValue->dFrameToaOffsetToPpsInSec;
      returnValue.dFrameArrivalOffsetToBlockInS = (double)inputValue->dFrameArrivalOffsetToBlockInS;
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.IOT.SMeasResult.SSignals.SReferenceSignal Convert2M(global::VelreFen.ViCom.IOT.SMeasResult.SSignals.SReferenceSignal* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.IOT.SMeasResult.SSignals.SReferenceSignal returnValue = new global::VelreFen.ViCom.Net.IOT.SMeasResult.SSignals.SReferenceSignal();
      // Copies the antenna mask and the four reference signal measurements field by field.
      returnValue.bTxAntennaMask = (byte)inputValue->bTxAntennaMask;
      returnValue.fNrsrpInDBm = (float)inputValue->fNrsrpInDBm;
      returnValue.fNrsrqInDB = (float)inputValue->fNrsrqInDB;
      returnValue.fNrsRssiInDBm = (float)inputValue->fNrsRssiInDBm;
      returnValue.fNrsCinrInDB = (float)inputValue->fNrsCinrInDB;
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.IOT.SMeasResult.SSignals.SSyncSignal Convert2M(global::VelreFen.ViCom.IOT.SMeasResult.SSignals.SSyncSignal* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.IOT.SMeasResult.SSignals.SSyncSignal returnValue = new global::VelreFen.ViCom.Net.IOT.SMeasResult.SSignals.SSyncSignal();
      // Copies the three synchronization signal measurements field by field.
      returnValue.fNsssPowerInDBm = (float)inputValue->fNsssPowerInDBm;
      returnValue.fNrssiInDBm = (float)inputValue->fNrssiInDBm;
      returnValue.fNsssCinrInDB = (float)inputValue->fNsssCinrInDB;
      return returnValue;
    }

    unsafe public global::VelreFen.ViCom.Net.IOT.SSettings Convert2M(global::VelreFen.ViCom.IOT.SSettings* inputValue)
    {
      if (inputValue == null)
        return null;
      global::VelreFen.ViCom.Net.IOT.SSettings returnValue = new global::VelreFen.ViCom.Net.IOT.SSettings();
      returnValue.dwReceiverIndex = (uint)inputValue->dwReceiverIndex;
      // All three nested members come from embedded fields whose addresses are never null, so each
      // is always a non-null managed object.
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
      // The rate type is mapped by numeric value, so the managed and native MeasRateType numbering
      // must match.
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
      // Wraps the single buffer depth value in its own managed object.
      returnValue.dwValue = (uint)inputValue->dwValue;
      return returnValue;
    }
  }
}
