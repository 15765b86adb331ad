/*
 * Copies WIMAX data between managed classes and the native structs of the VelreFen.ViCom.WIMAX
 * namespace, in both directions. The Convert2Cpp overloads fill a native struct that the caller
 * owns, take native tables for variable-length parts from NativeHeap, and return the same pointer;
 * CViComWimaxInterface pairs each of them with CleanUp. The Convert2M overloads build new managed
 * objects from a native pointer, return null for a null pointer, and go down through nested
 * structs and tables by calling one another, so the result holds no pointer into native memory.
 * Native table sizes come from the structs' count fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
// The missing half of the WIMAX converter (conventions: ../Native/NativeCore.cs)

namespace VelreFen.ViCom.Net.WIMAX
{
    public partial class DataConverterCViComWimaxInterfaceData
    {
        /// <summary>
        /// The frequency table is sized by dwCount, not by the managed array's length, and goes
        /// back through CleanUp.
        /// </summary>
        unsafe public VelreFen.ViCom.WIMAX.SChannelSettings* Convert2Cpp(VelreFen.ViCom.WIMAX.SChannelSettings* returnValue, SChannelSettings inputValue)
        {
          returnValue->dwCount = inputValue.dwCount;
          returnValue->dwFrontEndSelectionMask = inputValue.dwFrontEndSelectionMask;
          // A zero count allocates nothing and leaves pTableOfFrequencySetting as the caller set
          // it. In CViComWimaxInterface that is a zeroed struct, so the pointer stays null.
          if (inputValue.dwCount != 0)
          {
            // The uint count is cast to int and multiplied by the native element size to give the
            // byte size of the table.
            returnValue->pTableOfFrequencySetting = (VelreFen.ViCom.WIMAX.SFrequencySetting*)NativeHeap.Alloc((int)inputValue.dwCount * sizeof(VelreFen.ViCom.WIMAX.SFrequencySetting));
            // Copying goes on only while all three hold: the array exists, the index is inside it,
            // and the index is below dwCount. For example, dwCount 3 with a two-element array
            // allocates three slots and fills two. The third slot, like any slot whose managed
            // entry is null, is left as NativeHeap.Alloc returned it.
            for (int i = 0; inputValue.pTableOfFrequencySetting != null && i < inputValue.pTableOfFrequencySetting.Length && i < inputValue.dwCount; i++)
              if (inputValue.pTableOfFrequencySetting[i] != null)
                Convert2Cpp(&returnValue->pTableOfFrequencySetting[i], inputValue.pTableOfFrequencySetting[i]);
          }
          // The filled pointer is returned so calls can be chained; the callers shown ignore it.
          return returnValue;
        }

        /// <summary>
        /// This overload allocates nothing itself; only the nested request table may.
        /// </summary>
        unsafe public VelreFen.ViCom.WIMAX.SDemodulationSettings* Convert2Cpp(VelreFen.ViCom.WIMAX.SDemodulationSettings* returnValue, SDemodulationSettings inputValue)
        {
          // The threshold and mask are copied unchanged, with no range check.
          returnValue->sCINRThresholdInDB100 = inputValue.sCINRThresholdInDB100;
          returnValue->dwFrontEndSelectionMask = inputValue.dwFrontEndSelectionMask;
          // A null request object leaves the embedded struct as the caller left it, which is
          // zeroed when the caller created it with new.
          if (inputValue.sStartMeasurementRequests != null)
            Convert2Cpp(&returnValue->sStartMeasurementRequests, inputValue.sStartMeasurementRequests);
          return returnValue;
        }

        /// <summary>
        /// The request table is sized by dwCountOfRequests and goes back through CleanUp.
        /// </summary>
        unsafe public VelreFen.ViCom.WIMAX.SDemodRequests* Convert2Cpp(VelreFen.ViCom.WIMAX.SDemodRequests* returnValue, SDemodRequests inputValue)
        {
          returnValue->dwCountOfRequests = inputValue.dwCountOfRequests;
          // A zero count allocates nothing, so pDemodRequests keeps the caller's value, null for a
          // zeroed struct.
          if (inputValue.dwCountOfRequests != 0)
          {
            // The byte size is the count cast to int times the native SDemodRequest size.
            returnValue->pDemodRequests = (VelreFen.ViCom.WIMAX.SDemodRequests.SDemodRequest*)NativeHeap.Alloc((int)inputValue.dwCountOfRequests * sizeof(VelreFen.ViCom.WIMAX.SDemodRequests.SDemodRequest));
            // Copying is bounded by the array length and by the count. For example, count 2 with a
            // five-element array fills two slots, and count 4 with a null array fills none of the
            // four it allocated.
            for (int i = 0; inputValue.pDemodRequests != null && i < inputValue.pDemodRequests.Length && i < inputValue.dwCountOfRequests; i++)
              if (inputValue.pDemodRequests[i] != null)
                Convert2Cpp(&returnValue->pDemodRequests[i], inputValue.pDemodRequests[i]);
          }
          return returnValue;
        }

        /// <summary>
        /// The bit stream buffer's size is derived from dwBitCount and is returned through CleanUp.
        /// </summary>
        unsafe public VelreFen.ViCom.WIMAX.SL3DecoderRequest* Convert2Cpp(VelreFen.ViCom.WIMAX.SL3DecoderRequest* returnValue, SL3DecoderRequest inputValue)
        {
          // The PDU type is cast by numeric value, so managed and native enums must share values.
          returnValue->ePDU = (VelreFen.ViCom.WIMAX.Pdu.Type)inputValue.ePDU;
          returnValue->dwFlags = inputValue.dwFlags;
          returnValue->dwBitCount = inputValue.dwBitCount;
          // The bit count is rounded up to whole bytes: 13 bits gives (13+7)/8 = 2 bytes, 16 bits
          // gives 2, and 0 bits gives 0, which skips allocation.
          if (((inputValue.dwBitCount + 7) / 8) != 0)
          {
            returnValue->pbBitStream = (byte*)NativeHeap.Alloc((int)((inputValue.dwBitCount + 7) / 8) * sizeof(byte));
            // Copies up to the rounded byte count, or fewer if the managed stream is shorter or
            // null, casting each element to byte. For example, 13 bits with a one-byte managed
            // stream fills only the first of the two bytes.
            for (int i = 0; inputValue.pbBitStream != null && i < inputValue.pbBitStream.Length && i < ((inputValue.dwBitCount + 7) / 8); i++)
              returnValue->pbBitStream[i] = (byte)inputValue.pbBitStream[i];
          }
          return returnValue;
        }

        /// <summary>
        /// A plain field-by-field copy with no allocation, so nothing here needs cleanup.
        /// </summary>
        unsafe public VelreFen.ViCom.WIMAX.SFrequencySetting* Convert2Cpp(VelreFen.ViCom.WIMAX.SFrequencySetting* returnValue, SFrequencySetting inputValue)
        {
          returnValue->dFreqInHz = inputValue.dFreqInHz;
          returnValue->dwNomBandWidthInHz = inputValue.dwNomBandWidthInHz;
          returnValue->dwFftSizeMask = inputValue.dwFftSizeMask;
          returnValue->dwCpRatioMask = inputValue.dwCpRatioMask;
          returnValue->dwFrameRateRangeMinInHz = inputValue.dwFrameRateRangeMinInHz;
          returnValue->dwFrameRateRangeMaxInHz = inputValue.dwFrameRateRangeMaxInHz;
          returnValue->bGpsPpsSync = inputValue.bGpsPpsSync;
          returnValue->bUseForRecSync = inputValue.bUseForRecSync;
          returnValue->dFrameDelayToPpsInSec = inputValue.dFrameDelayToPpsInSec;
          returnValue->dwSyncTrialsPer1000Sec = inputValue.dwSyncTrialsPer1000Sec;
          returnValue->dwTraceMeasPer1000Sec = inputValue.dwTraceMeasPer1000Sec;
          return returnValue;
        }

        /// <summary>
        /// Both enum fields are cast by numeric value, so the managed and native enum members must
        /// keep the same numbers. No memory is allocated.
        /// </summary>
        unsafe public VelreFen.ViCom.WIMAX.SDemodRequests.SDemodRequest* Convert2Cpp(VelreFen.ViCom.WIMAX.SDemodRequests.SDemodRequest* returnValue, SDemodRequests.SDemodRequest inputValue)
        {
          returnValue->dwChannelIndex = inputValue.dwChannelIndex;
          returnValue->ePDU = (VelreFen.ViCom.WIMAX.Pdu.Type)inputValue.ePDU;
          returnValue->eDemodulationMode = (VelreFen.ViCom.WIMAX.DemodMode.Type)inputValue.eDemodulationMode;
          returnValue->dwRepetitionTimeOutInMs = inputValue.dwRepetitionTimeOutInMs;
          returnValue->dwBtsId = inputValue.dwBtsId;
          return returnValue;
        }

        /// <summary>
        /// Called on the struct that the native GetSettings filled. Its three members are embedded
        /// and passed by address, so none of them is null and each yields an object.
        /// </summary>
        unsafe public SSettings Convert2M(VelreFen.ViCom.WIMAX.SSettings* inputValue)
        {
          if (inputValue == null)
            return null;
          SSettings returnValue = new SSettings();
          returnValue.dwReceiverIndex = inputValue->dwReceiverIndex;
          returnValue.ResultBufferDepth = Convert2M(&inputValue->ResultBufferDepth);
          returnValue.ChannelSettings = Convert2M(&inputValue->ChannelSettings);
          returnValue.DemodulationSettings = Convert2M(&inputValue->DemodulationSettings);
          return returnValue;
        }

        /// <summary>
        /// GetResult feeds the native result here. Segment, CIR and rate tables each follow their
        /// own count field.
        /// </summary>
        unsafe public SMeasResult Convert2M(VelreFen.ViCom.WIMAX.SMeasResult* inputValue)
        {
          if (inputValue == null)
            return null;
          SMeasResult returnValue = new SMeasResult();
          returnValue.dwChannelIndex = inputValue->dwChannelIndex;
          returnValue.dwPcTimeStampInMs = inputValue->dwPcTimeStampInMs;
          returnValue.dCenterFreqInHz = inputValue->dCenterFreqInHz;
          returnValue.dwNomBandwidthInHz = inputValue->dwNomBandwidthInHz;
          returnValue.dwFftSize = inputValue->dwFftSize;
          returnValue.dwCpRatio = inputValue->dwCpRatio;
          returnValue.dwFrameRateInHz = inputValue->dwFrameRateInHz;
          // The list is created before the loop, so a null native table or a zero count gives an
          // empty list rather than null.
          returnValue.ListOfSegmentMeas = new List<SMeasResult.SSegmentMeas>();
          // The loop checks the pointer before every index. A count of 4 with a null table adds
          // nothing.
          for (int i = 0; inputValue->ListOfSegmentMeas != null && i < inputValue->dwCountOfSegmentMeas; i++)
            returnValue.ListOfSegmentMeas.Add(Convert2M(&inputValue->ListOfSegmentMeas[i]));
          returnValue.ListOfCirs = new List<SMeasResult.SCir>();
          for (int i = 0; inputValue->ListOfCirs != null && i < inputValue->dwCountOfCirs; i++)
            returnValue.ListOfCirs.Add(Convert2M(&inputValue->ListOfCirs[i]));
          // These are pointer members, so each becomes null in the result when the native field is
          // null.
          returnValue.pDlfp = Convert2M(inputValue->pDlfp);
          returnValue.pDemodResult = Convert2M(inputValue->pDemodResult);
          // Like the other lists, this one is empty, not null, when the native table is missing.
          returnValue.ListMeasurementRates = new List<SMeasurementRate>();
          for (int i = 0; inputValue->ListMeasurementRates != null && i < inputValue->dwCountOfMeasurementRates; i++)
            returnValue.ListMeasurementRates.Add(Convert2M(&inputValue->ListMeasurementRates[i]));
          return returnValue;
        }

        /// <summary>
        /// RetrieveTextForPDU converts the filled decoder result here. Each decoded message kind
        /// has its own pointer member.
        /// </summary>
        unsafe public SL3DecoderResult Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult returnValue = new SL3DecoderResult();
          returnValue.ePDU = (Pdu.Type)inputValue->ePDU;
          returnValue.dwStringLength = inputValue->dwStringLength;
          // The string constructor copies up to the terminating zero byte. dwStringLength is
          // copied into its own field and does not limit this copy.
          returnValue.pcPduText = inputValue->pcPduText == null ? null : new string(inputValue->pcPduText);
          // Each decoded message pointer converts on its own and stays null unless the native
          // result set it, so callers must check each one.
          returnValue.pDlmap = Convert2M(inputValue->pDlmap);
          returnValue.pUlmap = Convert2M(inputValue->pUlmap);
          returnValue.pDcd = Convert2M(inputValue->pDcd);
          returnValue.pUcd = Convert2M(inputValue->pUcd);
          returnValue.pRngRsp = Convert2M(inputValue->pRngRsp);
          returnValue.pRegRsp = Convert2M(inputValue->pRegRsp);
          returnValue.pMobNbrAdv = Convert2M(inputValue->pMobNbrAdv);
          returnValue.pMobBshoReq = Convert2M(inputValue->pMobBshoReq);
          returnValue.pMobBshoRsp = Convert2M(inputValue->pMobBshoRsp);
          returnValue.pMobPagAdv = Convert2M(inputValue->pMobPagAdv);
          return returnValue;
        }

        /// <summary>
        /// Holds a single value copied from the shared VelreFen.ViCom struct.
        /// </summary>
        unsafe public SResultBufferDepth Convert2M(VelreFen.ViCom.SResultBufferDepth* inputValue)
        {
          if (inputValue == null)
            return null;
          SResultBufferDepth returnValue = new SResultBufferDepth();
          returnValue.dwValue = inputValue->dwValue;
          return returnValue;
        }

        /// <summary>
        /// Used both for settings read back and for nested copies.
        /// </summary>
        unsafe public SChannelSettings Convert2M(VelreFen.ViCom.WIMAX.SChannelSettings* inputValue)
        {
          if (inputValue == null)
            return null;
          SChannelSettings returnValue = new SChannelSettings();
          returnValue.dwCount = inputValue->dwCount;
          returnValue.dwFrontEndSelectionMask = inputValue->dwFrontEndSelectionMask;
          // Unlike the lists elsewhere, this array stays null when the native table pointer is
          // null; otherwise its length is dwCount, even when dwCount is zero.
          returnValue.pTableOfFrequencySetting = inputValue->pTableOfFrequencySetting == null ? null : new SFrequencySetting[inputValue->dwCount];
          for (int i = 0; inputValue->pTableOfFrequencySetting != null && i < inputValue->dwCount; i++)
            returnValue.pTableOfFrequencySetting[i] = Convert2M(&inputValue->pTableOfFrequencySetting[i]);
          return returnValue;
        }

        /// <summary>
        /// The request member is embedded, so sStartMeasurementRequests is never null here. Its
        /// request array is null when the native table pointer was null.
        /// </summary>
        unsafe public SDemodulationSettings Convert2M(VelreFen.ViCom.WIMAX.SDemodulationSettings* inputValue)
        {
          if (inputValue == null)
            return null;
          SDemodulationSettings returnValue = new SDemodulationSettings();
          returnValue.sCINRThresholdInDB100 = inputValue->sCINRThresholdInDB100;
          returnValue.dwFrontEndSelectionMask = inputValue->dwFrontEndSelectionMask;
          returnValue.sStartMeasurementRequests = Convert2M(&inputValue->sStartMeasurementRequests);
          return returnValue;
        }

        /// <summary>
        /// A plain copy. dwCirIndex is copied as a number; this code does not resolve it into
        /// ListOfCirs.
        /// </summary>
        unsafe public SMeasResult.SSegmentMeas Convert2M(VelreFen.ViCom.WIMAX.SMeasResult.SSegmentMeas* inputValue)
        {
          if (inputValue == null)
            return null;
          SMeasResult.SSegmentMeas returnValue = new SMeasResult.SSegmentMeas();
          returnValue.bPreambleIndex = inputValue->bPreambleIndex;
          returnValue.bSegment = inputValue->bSegment;
          returnValue.bIdCell = inputValue->bIdCell;
          returnValue.dwCirIndex = inputValue->dwCirIndex;
          return returnValue;
        }

        /// <summary>
        /// Timestamps are copied unchanged, with no conversion between PC and device time.
        /// </summary>
        unsafe public SMeasResult.SCir Convert2M(VelreFen.ViCom.WIMAX.SMeasResult.SCir* inputValue)
        {
          if (inputValue == null)
            return null;
          SMeasResult.SCir returnValue = new SMeasResult.SCir();
          returnValue.dwPcTimeStampInMs = inputValue->dwPcTimeStampInMs;
          returnValue.u64DeviceTimeInNs = inputValue->u64DeviceTimeInNs;
          // The profile is a pointer member and may be null; the peak list below is never null.
          returnValue.pPowerDelayProfile = Convert2M(inputValue->pPowerDelayProfile);
          returnValue.ListOfPeaks = new List<SMeasResult.SCir.SPeak>();
          for (int i = 0; inputValue->ListOfPeaks != null && i < inputValue->dwCountOfPeaks; i++)
            returnValue.ListOfPeaks.Add(Convert2M(&inputValue->ListOfPeaks[i]));
          return returnValue;
        }

        unsafe public SMeasResult.SDlfp Convert2M(VelreFen.ViCom.WIMAX.SMeasResult.SDlfp* inputValue)
        {
          if (inputValue == null)
            return null;
          SMeasResult.SDlfp returnValue = new SMeasResult.SDlfp();
          returnValue.bSubchannelGroups = inputValue->bSubchannelGroups;
          returnValue.bRepetitionCoding = inputValue->bRepetitionCoding;
          returnValue.bDlmapCoding = inputValue->bDlmapCoding;
          returnValue.bDlmapLength = inputValue->bDlmapLength;
          return returnValue;
        }

        /// <summary>
        /// Arrays here are null, not empty, when their native pointer is null, unlike the lists.
        /// </summary>
        unsafe public SMeasResult.SDemodResult Convert2M(VelreFen.ViCom.WIMAX.SMeasResult.SDemodResult* inputValue)
        {
          if (inputValue == null)
            return null;
          SMeasResult.SDemodResult returnValue = new SMeasResult.SDemodResult();
          returnValue.dwChannelIndex = inputValue->dwChannelIndex;
          returnValue.dwTimeStampInMs = inputValue->dwTimeStampInMs;
          returnValue.dwBtsId = inputValue->dwBtsId;
          returnValue.bPreambleIndex = inputValue->bPreambleIndex;
          returnValue.bSegment = inputValue->bSegment;
          // The array length comes from dwCountOfBaseStationID. With a non-null pointer and a
          // count of 0 the array is empty.
          returnValue.barBaseStationID = inputValue->barBaseStationID == null ? null : new byte[inputValue->dwCountOfBaseStationID];
          for (int i = 0; inputValue->barBaseStationID != null && i < inputValue->dwCountOfBaseStationID; i++)
            returnValue.barBaseStationID[i] = inputValue->barBaseStationID[i];
          returnValue.bSectorID = inputValue->bSectorID;
          returnValue.dwOperatorID = inputValue->dwOperatorID;
          returnValue.ePDU = (Pdu.Type)inputValue->ePDU;
          returnValue.dwFlags = inputValue->dwFlags;
          returnValue.dwBitCount = inputValue->dwBitCount;
          // The byte count is rounded up as in the request converter: 20 bits gives 3 bytes. A
          // non-null pointer with 0 bits gives an empty array.
          returnValue.pbBitStream = inputValue->pbBitStream == null ? null : new byte[((inputValue->dwBitCount + 7) / 8)];
          for (int i = 0; inputValue->pbBitStream != null && i < ((inputValue->dwBitCount + 7) / 8); i++)
            returnValue.pbBitStream[i] = inputValue->pbBitStream[i];
          returnValue.u64ArrivalTimeInNs = inputValue->u64ArrivalTimeInNs;
          return returnValue;
        }

        /// <summary>
        /// A struct shared across technologies, from VelreFen.ViCom. The rate type enum is cast by
        /// numeric value.
        /// </summary>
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

        /// <summary>
        /// The base station ID array follows the same null-versus-empty rule as in the demodulation
        /// result.
        /// </summary>
        unsafe public SL3DecoderResult.SDlmap Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.SDlmap* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.SDlmap returnValue = new SL3DecoderResult.SDlmap();
          returnValue.barBaseStationID = inputValue->barBaseStationID == null ? null : new byte[inputValue->dwCountOfBaseStationID];
          for (int i = 0; inputValue->barBaseStationID != null && i < inputValue->dwCountOfBaseStationID; i++)
            returnValue.barBaseStationID[i] = inputValue->barBaseStationID[i];
          returnValue.bSectorID = inputValue->bSectorID;
          returnValue.dwOperatorID = inputValue->dwOperatorID;
          returnValue.bFrameDuration = inputValue->bFrameDuration;
          returnValue.dwFrameNumber = inputValue->dwFrameNumber;
          returnValue.bDCDCount = inputValue->bDCDCount;
          returnValue.bNoOfDLSymbols = inputValue->bNoOfDLSymbols;
          // bNoOfIEs is copied unchanged. The IE list's length follows dwCountOfDlmapIEs instead,
          // so the two can differ.
          returnValue.bNoOfIEs = inputValue->bNoOfIEs;
          returnValue.ListOfDlmapIEs = new List<SL3DecoderResult.SDlmap.SDlmapIE>();
          for (int i = 0; inputValue->ListOfDlmapIEs != null && i < inputValue->dwCountOfDlmapIEs; i++)
            returnValue.ListOfDlmapIEs.Add(Convert2M(&inputValue->ListOfDlmapIEs[i]));
          return returnValue;
        }

        /// <summary>
        /// The IE list is never null; it is empty when the native table is null.
        /// </summary>
        unsafe public SL3DecoderResult.SUlmap Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.SUlmap* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.SUlmap returnValue = new SL3DecoderResult.SUlmap();
          returnValue.bUCDCount = inputValue->bUCDCount;
          returnValue.dwAllocationStartTime = inputValue->dwAllocationStartTime;
          returnValue.bNoOfULSymbols = inputValue->bNoOfULSymbols;
          returnValue.ListOfUlmapIEs = new List<SL3DecoderResult.SUlmap.SUlmapIE>();
          for (int i = 0; inputValue->ListOfUlmapIEs != null && i < inputValue->dwCountOfUlmapIEs; i++)
            returnValue.ListOfUlmapIEs.Add(Convert2M(&inputValue->ListOfUlmapIEs[i]));
          return returnValue;
        }

        /// <summary>
        /// The TLV list is never null, and each entry is copied through the STlv overload.
        /// </summary>
        unsafe public SL3DecoderResult.SDcd Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.SDcd* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.SDcd returnValue = new SL3DecoderResult.SDcd();
          returnValue.bConfigurationChangeCount = inputValue->bConfigurationChangeCount;
          returnValue.ListOfTlvs = new List<SL3DecoderResult.STlv>();
          for (int i = 0; inputValue->ListOfTlvs != null && i < inputValue->dwCountOfTlvs; i++)
            returnValue.ListOfTlvs.Add(Convert2M(&inputValue->ListOfTlvs[i]));
          return returnValue;
        }

        /// <summary>
        /// Four backoff bytes and a TLV list are copied; the list is empty when the native table is
        /// missing.
        /// </summary>
        unsafe public SL3DecoderResult.SUcd Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.SUcd* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.SUcd returnValue = new SL3DecoderResult.SUcd();
          returnValue.bConfigurationChangeCount = inputValue->bConfigurationChangeCount;
          returnValue.bRangingBackoffStart = inputValue->bRangingBackoffStart;
          returnValue.bRangingBackoffEnd = inputValue->bRangingBackoffEnd;
          returnValue.bRequestBackoffStart = inputValue->bRequestBackoffStart;
          returnValue.bRequestBackoffEnd = inputValue->bRequestBackoffEnd;
          returnValue.ListOfTlvs = new List<SL3DecoderResult.STlv>();
          for (int i = 0; inputValue->ListOfTlvs != null && i < inputValue->dwCountOfTlvs; i++)
            returnValue.ListOfTlvs.Add(Convert2M(&inputValue->ListOfTlvs[i]));
          return returnValue;
        }

        /// <summary>
        /// Only a TLV list, empty when the native table is null.
        /// </summary>
        unsafe public SL3DecoderResult.SRngRsp Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.SRngRsp* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.SRngRsp returnValue = new SL3DecoderResult.SRngRsp();
          returnValue.ListOfTlvs = new List<SL3DecoderResult.STlv>();
          for (int i = 0; inputValue->ListOfTlvs != null && i < inputValue->dwCountOfTlvs; i++)
            returnValue.ListOfTlvs.Add(Convert2M(&inputValue->ListOfTlvs[i]));
          return returnValue;
        }

        /// <summary>
        /// bResponse is copied unchanged, next to a TLV list that is empty when the native table is
        /// null.
        /// </summary>
        unsafe public SL3DecoderResult.SRegRsp Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.SRegRsp* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.SRegRsp returnValue = new SL3DecoderResult.SRegRsp();
          returnValue.bResponse = inputValue->bResponse;
          returnValue.ListOfTlvs = new List<SL3DecoderResult.STlv>();
          for (int i = 0; inputValue->ListOfTlvs != null && i < inputValue->dwCountOfTlvs; i++)
            returnValue.ListOfTlvs.Add(Convert2M(&inputValue->ListOfTlvs[i]));
          return returnValue;
        }

        /// <summary>
        /// bNNeighbors is copied unchanged, but the neighbor list's length follows
        /// dwCountOfNeighbors.
        /// </summary>
        unsafe public SL3DecoderResult.SMobNbrAdv Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.SMobNbrAdv* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.SMobNbrAdv returnValue = new SL3DecoderResult.SMobNbrAdv();
          returnValue.bSkipBitmap = inputValue->bSkipBitmap;
          returnValue.dwOperatorID = inputValue->dwOperatorID;
          returnValue.bConfigurationChangeCount = inputValue->bConfigurationChangeCount;
          returnValue.bFragmentationIndex = inputValue->bFragmentationIndex;
          returnValue.bTotalFragmentation = inputValue->bTotalFragmentation;
          returnValue.bNNeighbors = inputValue->bNNeighbors;
          returnValue.ListOfNeighbors = new List<SL3DecoderResult.SMobNbrAdv.SNeighbor>();
          for (int i = 0; inputValue->ListOfNeighbors != null && i < inputValue->dwCountOfNeighbors; i++)
            returnValue.ListOfNeighbors.Add(Convert2M(&inputValue->ListOfNeighbors[i]));
          return returnValue;
        }

        /// <summary>
        /// uBsho is embedded and passed by address, so it always converts to an object. bMode is
        /// copied separately and is not used here to pick a mode.
        /// </summary>
        unsafe public SL3DecoderResult.SMobBsho Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.SMobBsho* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.SMobBsho returnValue = new SL3DecoderResult.SMobBsho();
          returnValue.bMode = inputValue->bMode;
          returnValue.uBsho = Convert2M(&inputValue->uBsho);
          returnValue.ListOfTlvs = new List<SL3DecoderResult.STlv>();
          for (int i = 0; inputValue->ListOfTlvs != null && i < inputValue->dwCountOfTlvs; i++)
            returnValue.ListOfTlvs.Add(Convert2M(&inputValue->ListOfTlvs[i]));
          return returnValue;
        }

        /// <summary>
        /// Three independent lists, each never null and each sized by its own count field.
        /// </summary>
        unsafe public SL3DecoderResult.SMobPagAdv Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.SMobPagAdv* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.SMobPagAdv returnValue = new SL3DecoderResult.SMobPagAdv();
          returnValue.ListOfPagingGroupIDs = new List<SL3DecoderResult.SMobPagAdv.SPagingGroupID>();
          for (int i = 0; inputValue->ListOfPagingGroupIDs != null && i < inputValue->dwCountOfPagingGroupIDs; i++)
            returnValue.ListOfPagingGroupIDs.Add(Convert2M(&inputValue->ListOfPagingGroupIDs[i]));
          returnValue.ListOfMsMacs = new List<SL3DecoderResult.SMobPagAdv.SMsMac>();
          for (int i = 0; inputValue->ListOfMsMacs != null && i < inputValue->dwCountOfMsMacs; i++)
            returnValue.ListOfMsMacs.Add(Convert2M(&inputValue->ListOfMsMacs[i]));
          returnValue.ListOfTlvs = new List<SL3DecoderResult.STlv>();
          for (int i = 0; inputValue->ListOfTlvs != null && i < inputValue->dwCountOfTlvs; i++)
            returnValue.ListOfTlvs.Add(Convert2M(&inputValue->ListOfTlvs[i]));
          return returnValue;
        }

        /// <summary>
        /// The mirror of the Convert2Cpp overload for SFrequencySetting, with the same eleven
        /// fields.
        /// </summary>
        unsafe public SFrequencySetting Convert2M(VelreFen.ViCom.WIMAX.SFrequencySetting* inputValue)
        {
          if (inputValue == null)
            return null;
          SFrequencySetting returnValue = new SFrequencySetting();
          returnValue.dFreqInHz = inputValue->dFreqInHz;
          returnValue.dwNomBandWidthInHz = inputValue->dwNomBandWidthInHz;
          returnValue.dwFftSizeMask = inputValue->dwFftSizeMask;
          returnValue.dwCpRatioMask = inputValue->dwCpRatioMask;
          returnValue.dwFrameRateRangeMinInHz = inputValue->dwFrameRateRangeMinInHz;
          returnValue.dwFrameRateRangeMaxInHz = inputValue->dwFrameRateRangeMaxInHz;
          returnValue.bGpsPpsSync = inputValue->bGpsPpsSync;
          returnValue.bUseForRecSync = inputValue->bUseForRecSync;
          returnValue.dFrameDelayToPpsInSec = inputValue->dFrameDelayToPpsInSec;
          returnValue.dwSyncTrialsPer1000Sec = inputValue->dwSyncTrialsPer1000Sec;
          returnValue.dwTraceMeasPer1000Sec = inputValue->dwTraceMeasPer1000Sec;
          return returnValue;
        }

        /// <summary>
        /// Mirrors the request table conversion. The array is null when the native table pointer is
        /// null; otherwise its length is dwCountOfRequests.
        /// </summary>
        unsafe public SDemodRequests Convert2M(VelreFen.ViCom.WIMAX.SDemodRequests* inputValue)
        {
          if (inputValue == null)
            return null;
          SDemodRequests returnValue = new SDemodRequests();
          returnValue.dwCountOfRequests = inputValue->dwCountOfRequests;
          returnValue.pDemodRequests = inputValue->pDemodRequests == null ? null : new SDemodRequests.SDemodRequest[inputValue->dwCountOfRequests];
          for (int i = 0; inputValue->pDemodRequests != null && i < inputValue->dwCountOfRequests; i++)
            returnValue.pDemodRequests[i] = Convert2M(&inputValue->pDemodRequests[i]);
          return returnValue;
        }

        /// <summary>
        /// PowerDelayProfileValues is embedded, so it always converts to an object, though its
        /// value array may be null.
        /// </summary>
        unsafe public SMeasResult.SCir.SPowerDelayProfile Convert2M(VelreFen.ViCom.WIMAX.SMeasResult.SCir.SPowerDelayProfile* inputValue)
        {
          if (inputValue == null)
            return null;
          SMeasResult.SCir.SPowerDelayProfile returnValue = new SMeasResult.SCir.SPowerDelayProfile();
          returnValue.fInbandPowerInDBm = inputValue->fInbandPowerInDBm;
          returnValue.fAggregatePowerInDBm = inputValue->fAggregatePowerInDBm;
          returnValue.dCINR = inputValue->dCINR;
          returnValue.fNoiseFloorInDBm = inputValue->fNoiseFloorInDBm;
          returnValue.fSamplingTimeInSec = inputValue->fSamplingTimeInSec;
          returnValue.PowerDelayProfileValues = Convert2M(&inputValue->PowerDelayProfileValues);
          return returnValue;
        }

        /// <summary>
        /// A plain copy of four peak fields.
        /// </summary>
        unsafe public SMeasResult.SCir.SPeak Convert2M(VelreFen.ViCom.WIMAX.SMeasResult.SCir.SPeak* inputValue)
        {
          if (inputValue == null)
            return null;
          SMeasResult.SCir.SPeak returnValue = new SMeasResult.SCir.SPeak();
          returnValue.fInbandPowerInDBm = inputValue->fInbandPowerInDBm;
          returnValue.fPeakPowerInDBm = inputValue->fPeakPowerInDBm;
          returnValue.sDopplerInHz = inputValue->sDopplerInHz;
          returnValue.fDelayInSec = inputValue->fDelayInSec;
          return returnValue;
        }

        /// <summary>
        /// uIE is embedded, so it always converts to an object.
        /// </summary>
        unsafe public SL3DecoderResult.SDlmap.SDlmapIE Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.SDlmap.SDlmapIE* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.SDlmap.SDlmapIE returnValue = new SL3DecoderResult.SDlmap.SDlmapIE();
          returnValue.bDIUC = inputValue->bDIUC;
          returnValue.uIE = Convert2M(&inputValue->uIE);
          return returnValue;
        }

        /// <summary>
        /// uIE is embedded, so it always yields an object; bUIUC is copied unchanged.
        /// </summary>
        unsafe public SL3DecoderResult.SUlmap.SUlmapIE Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.SUlmap.SUlmapIE* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.SUlmap.SUlmapIE returnValue = new SL3DecoderResult.SUlmap.SUlmapIE();
          returnValue.bUIUC = inputValue->bUIUC;
          returnValue.uIE = Convert2M(&inputValue->uIE);
          return returnValue;
        }

        /// <summary>
        /// pValue's length comes from dwLength, and it is null when the native pointer is null.
        /// Both strings are copied up to their terminating zero bytes.
        /// </summary>
        unsafe public SL3DecoderResult.STlv Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.STlv* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.STlv returnValue = new SL3DecoderResult.STlv();
          returnValue.bType = inputValue->bType;
          returnValue.szType = inputValue->szType == null ? null : new string(inputValue->szType);
          returnValue.dwLength = inputValue->dwLength;
          // A TLV with dwLength 3 and a non-null pointer gives a three-byte array; with a null
          // pointer it gives null whatever dwLength is.
          returnValue.pValue = inputValue->pValue == null ? null : new byte[inputValue->dwLength];
          for (int i = 0; inputValue->pValue != null && i < inputValue->dwLength; i++)
            returnValue.pValue[i] = inputValue->pValue[i];
          returnValue.szValue = inputValue->szValue == null ? null : new string(inputValue->szValue);
          return returnValue;
        }

        /// <summary>
        /// The scalar fields are copied unchanged, and the TLV list follows dwCountOfTlvs.
        /// </summary>
        unsafe public SL3DecoderResult.SMobNbrAdv.SNeighbor Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.SMobNbrAdv.SNeighbor* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.SMobNbrAdv.SNeighbor returnValue = new SL3DecoderResult.SMobNbrAdv.SNeighbor();
          returnValue.bLength = inputValue->bLength;
          returnValue.bPhyProfileID = inputValue->bPhyProfileID;
          returnValue.bFAIndex = inputValue->bFAIndex;
          returnValue.bBsEirp = inputValue->bBsEirp;
          returnValue.dwNeighborBSID = inputValue->dwNeighborBSID;
          returnValue.bPreambleIndex = inputValue->bPreambleIndex;
          returnValue.bHOProcessOptimization = inputValue->bHOProcessOptimization;
          returnValue.bSchedulingServiceSupported = inputValue->bSchedulingServiceSupported;
          returnValue.bDCDConfigurationChangeCount = inputValue->bDCDConfigurationChangeCount;
          returnValue.bUCDConfigurationChangeCount = inputValue->bUCDConfigurationChangeCount;
          returnValue.ListOfTlvs = new List<SL3DecoderResult.STlv>();
          for (int i = 0; inputValue->ListOfTlvs != null && i < inputValue->dwCountOfTlvs; i++)
            returnValue.ListOfTlvs.Add(Convert2M(&inputValue->ListOfTlvs[i]));
          return returnValue;
        }

        /// <summary>
        /// Each of the seven mode members is converted in turn, whatever bMode the enclosing
        /// SMobBsho holds; each mode's lists follow their own count fields.
        /// </summary>
        unsafe public SL3DecoderResult.UBSHO Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.UBSHO* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.UBSHO returnValue = new SL3DecoderResult.UBSHO();
          returnValue.mode0 = Convert2M(&inputValue->mode0);
          returnValue.mode1 = Convert2M(&inputValue->mode1);
          returnValue.mode2 = Convert2M(&inputValue->mode2);
          returnValue.mode3 = Convert2M(&inputValue->mode3);
          returnValue.mode4 = Convert2M(&inputValue->mode4);
          returnValue.mode5 = Convert2M(&inputValue->mode5);
          returnValue.mode6 = Convert2M(&inputValue->mode6);
          return returnValue;
        }

        /// <summary>
        /// A single identifier, copied as is.
        /// </summary>
        unsafe public SL3DecoderResult.SMobPagAdv.SPagingGroupID Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.SMobPagAdv.SPagingGroupID* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.SMobPagAdv.SPagingGroupID returnValue = new SL3DecoderResult.SMobPagAdv.SPagingGroupID();
          returnValue.wID = inputValue->wID;
          return returnValue;
        }

        /// <summary>
        /// The MAC hash and the action code are copied unchanged.
        /// </summary>
        unsafe public SL3DecoderResult.SMobPagAdv.SMsMac Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.SMobPagAdv.SMsMac* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.SMobPagAdv.SMsMac returnValue = new SL3DecoderResult.SMobPagAdv.SMsMac();
          returnValue.dwMacHash = inputValue->dwMacHash;
          returnValue.bActionCode = inputValue->bActionCode;
          return returnValue;
        }

        /// <summary>
        /// The mirror of the Convert2Cpp request overload; both enums are cast back by numeric
        /// value.
        /// </summary>
        unsafe public SDemodRequests.SDemodRequest Convert2M(VelreFen.ViCom.WIMAX.SDemodRequests.SDemodRequest* inputValue)
        {
          if (inputValue == null)
            return null;
          SDemodRequests.SDemodRequest returnValue = new SDemodRequests.SDemodRequest();
          returnValue.dwChannelIndex = inputValue->dwChannelIndex;
          returnValue.ePDU = (Pdu.Type)inputValue->ePDU;
          returnValue.eDemodulationMode = (DemodMode.Type)inputValue->eDemodulationMode;
          returnValue.dwRepetitionTimeOutInMs = inputValue->dwRepetitionTimeOutInMs;
          returnValue.dwBtsId = inputValue->dwBtsId;
          return returnValue;
        }

        /// <summary>
        /// The array's length comes from dwCountOfValues, and it is null when the native pointer is
        /// null; values are copied unchanged as shorts.
        /// </summary>
        unsafe public SMeasResult.SCir.SPowerDelayProfile.SPowerDelayProfileValues Convert2M(VelreFen.ViCom.WIMAX.SMeasResult.SCir.SPowerDelayProfile.SPowerDelayProfileValues* inputValue)
        {
          if (inputValue == null)
            return null;
          SMeasResult.SCir.SPowerDelayProfile.SPowerDelayProfileValues returnValue = new SMeasResult.SCir.SPowerDelayProfile.SPowerDelayProfileValues();
          returnValue.dwCountOfValues = inputValue->dwCountOfValues;
          returnValue.psValuesInDBm100 = inputValue->psValuesInDBm100 == null ? null : new short[inputValue->dwCountOfValues];
          for (int i = 0; inputValue->psValuesInDBm100 != null && i < inputValue->dwCountOfValues; i++)
            returnValue.psValuesInDBm100[i] = inputValue->psValuesInDBm100[i];
          return returnValue;
        }

        /// <summary>
        /// Only the burst member of the native UIE is converted.
        /// </summary>
        unsafe public SL3DecoderResult.SDlmap.SDlmapIE.UIE Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.SDlmap.SDlmapIE.UIE* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.SDlmap.SDlmapIE.UIE returnValue = new SL3DecoderResult.SDlmap.SDlmapIE.UIE();
          returnValue.burst = Convert2M(&inputValue->burst);
          return returnValue;
        }

        /// <summary>
        /// Only the ranging member of the native UIE is converted.
        /// </summary>
        unsafe public SL3DecoderResult.SUlmap.SUlmapIE.UIE Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.SUlmap.SUlmapIE.UIE* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.SUlmap.SUlmapIE.UIE returnValue = new SL3DecoderResult.SUlmap.SUlmapIE.UIE();
          returnValue.ranging = Convert2M(&inputValue->ranging);
          return returnValue;
        }

        /// <summary>
        /// A single list of recommended base stations, empty when the native table is null.
        /// </summary>
        unsafe public SL3DecoderResult.UBSHO.SMode0 Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.UBSHO.SMode0* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.UBSHO.SMode0 returnValue = new SL3DecoderResult.UBSHO.SMode0();
          returnValue.ListOfRecommended = new List<SL3DecoderResult.SRecommended>();
          for (int i = 0; inputValue->ListOfRecommended != null && i < inputValue->dwCountOfRecommended; i++)
            returnValue.ListOfRecommended.Add(Convert2M(&inputValue->ListOfRecommended[i]));
          return returnValue;
        }

        /// <summary>
        /// bTempBSID plus CID and SAID lists, each sized by its own count.
        /// </summary>
        unsafe public SL3DecoderResult.UBSHO.SMode1 Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.UBSHO.SMode1* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.UBSHO.SMode1 returnValue = new SL3DecoderResult.UBSHO.SMode1();
          returnValue.bTempBSID = inputValue->bTempBSID;
          returnValue.ListOfCIDs = new List<SL3DecoderResult.SCID>();
          for (int i = 0; inputValue->ListOfCIDs != null && i < inputValue->dwCountOfCIDs; i++)
            returnValue.ListOfCIDs.Add(Convert2M(&inputValue->ListOfCIDs[i]));
          returnValue.ListOfSAIDs = new List<SL3DecoderResult.SSAID>();
          for (int i = 0; inputValue->ListOfSAIDs != null && i < inputValue->dwCountOfSAIDs; i++)
            returnValue.ListOfSAIDs.Add(Convert2M(&inputValue->ListOfSAIDs[i]));
          return returnValue;
        }

        /// <summary>
        /// Only bTempBSID; this mode has no lists.
        /// </summary>
        unsafe public SL3DecoderResult.UBSHO.SMode2 Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.UBSHO.SMode2* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.UBSHO.SMode2 returnValue = new SL3DecoderResult.UBSHO.SMode2();
          returnValue.bTempBSID = inputValue->bTempBSID;
          return returnValue;
        }

        /// <summary>
        /// Four lists, new and current base stations, CIDs and SAIDs, each empty when its native
        /// table is null.
        /// </summary>
        unsafe public SL3DecoderResult.UBSHO.SMode3 Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.UBSHO.SMode3* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.UBSHO.SMode3 returnValue = new SL3DecoderResult.UBSHO.SMode3();
          returnValue.ListOfNewBSs = new List<SL3DecoderResult.SNewBS>();
          for (int i = 0; inputValue->ListOfNewBSs != null && i < inputValue->dwCountOfNewBSs; i++)
            returnValue.ListOfNewBSs.Add(Convert2M(&inputValue->ListOfNewBSs[i]));
          returnValue.ListOfCurrentBSs = new List<SL3DecoderResult.SCurrentBS>();
          for (int i = 0; inputValue->ListOfCurrentBSs != null && i < inputValue->dwCountOfCurrentBSs; i++)
            returnValue.ListOfCurrentBSs.Add(Convert2M(&inputValue->ListOfCurrentBSs[i]));
          returnValue.ListOfCIDs = new List<SL3DecoderResult.SCID>();
          for (int i = 0; inputValue->ListOfCIDs != null && i < inputValue->dwCountOfCIDs; i++)
            returnValue.ListOfCIDs.Add(Convert2M(&inputValue->ListOfCIDs[i]));
          returnValue.ListOfSAIDs = new List<SL3DecoderResult.SSAID>();
          for (int i = 0; inputValue->ListOfSAIDs != null && i < inputValue->dwCountOfSAIDs; i++)
            returnValue.ListOfSAIDs.Add(Convert2M(&inputValue->ListOfSAIDs[i]));
          return returnValue;
        }

        /// <summary>
        /// Only the new and current base station lists.
        /// </summary>
        unsafe public SL3DecoderResult.UBSHO.SMode4 Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.UBSHO.SMode4* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.UBSHO.SMode4 returnValue = new SL3DecoderResult.UBSHO.SMode4();
          returnValue.ListOfNewBSs = new List<SL3DecoderResult.SNewBS>();
          for (int i = 0; inputValue->ListOfNewBSs != null && i < inputValue->dwCountOfNewBSs; i++)
            returnValue.ListOfNewBSs.Add(Convert2M(&inputValue->ListOfNewBSs[i]));
          returnValue.ListOfCurrentBSs = new List<SL3DecoderResult.SCurrentBS>();
          for (int i = 0; inputValue->ListOfCurrentBSs != null && i < inputValue->dwCountOfCurrentBSs; i++)
            returnValue.ListOfCurrentBSs.Add(Convert2M(&inputValue->ListOfCurrentBSs[i]));
          return returnValue;
        }

        /// <summary>
        /// The same four lists as mode 3, built in a different order.
        /// </summary>
        unsafe public SL3DecoderResult.UBSHO.SMode5 Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.UBSHO.SMode5* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.UBSHO.SMode5 returnValue = new SL3DecoderResult.UBSHO.SMode5();
          returnValue.ListOfCIDs = new List<SL3DecoderResult.SCID>();
          for (int i = 0; inputValue->ListOfCIDs != null && i < inputValue->dwCountOfCIDs; i++)
            returnValue.ListOfCIDs.Add(Convert2M(&inputValue->ListOfCIDs[i]));
          returnValue.ListOfSAIDs = new List<SL3DecoderResult.SSAID>();
          for (int i = 0; inputValue->ListOfSAIDs != null && i < inputValue->dwCountOfSAIDs; i++)
            returnValue.ListOfSAIDs.Add(Convert2M(&inputValue->ListOfSAIDs[i]));
          returnValue.ListOfNewBSs = new List<SL3DecoderResult.SNewBS>();
          for (int i = 0; inputValue->ListOfNewBSs != null && i < inputValue->dwCountOfNewBSs; i++)
            returnValue.ListOfNewBSs.Add(Convert2M(&inputValue->ListOfNewBSs[i]));
          returnValue.ListOfCurrentBSs = new List<SL3DecoderResult.SCurrentBS>();
          for (int i = 0; inputValue->ListOfCurrentBSs != null && i < inputValue->dwCountOfCurrentBSs; i++)
            returnValue.ListOfCurrentBSs.Add(Convert2M(&inputValue->ListOfCurrentBSs[i]));
          return returnValue;
        }

        /// <summary>
        /// The same four lists again, each independent of the others.
        /// </summary>
        unsafe public SL3DecoderResult.UBSHO.SMode6 Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.UBSHO.SMode6* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.UBSHO.SMode6 returnValue = new SL3DecoderResult.UBSHO.SMode6();
          returnValue.ListOfNewBSs = new List<SL3DecoderResult.SNewBS>();
          for (int i = 0; inputValue->ListOfNewBSs != null && i < inputValue->dwCountOfNewBSs; i++)
            returnValue.ListOfNewBSs.Add(Convert2M(&inputValue->ListOfNewBSs[i]));
          returnValue.ListOfCIDs = new List<SL3DecoderResult.SCID>();
          for (int i = 0; inputValue->ListOfCIDs != null && i < inputValue->dwCountOfCIDs; i++)
            returnValue.ListOfCIDs.Add(Convert2M(&inputValue->ListOfCIDs[i]));
          returnValue.ListOfSAIDs = new List<SL3DecoderResult.SSAID>();
          for (int i = 0; inputValue->ListOfSAIDs != null && i < inputValue->dwCountOfSAIDs; i++)
            returnValue.ListOfSAIDs.Add(Convert2M(&inputValue->ListOfSAIDs[i]));
          returnValue.ListOfCurrentBSs = new List<SL3DecoderResult.SCurrentBS>();
          for (int i = 0; inputValue->ListOfCurrentBSs != null && i < inputValue->dwCountOfCurrentBSs; i++)
            returnValue.ListOfCurrentBSs.Add(Convert2M(&inputValue->ListOfCurrentBSs[i]));
          return returnValue;
        }

        /// <summary>
        /// Six byte fields of a DL-MAP burst profile, copied unchanged.
        /// </summary>
        unsafe public SL3DecoderResult.SDlmap.SDlmapIE.SIEBurstProfile Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.SDlmap.SDlmapIE.SIEBurstProfile* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.SDlmap.SDlmapIE.SIEBurstProfile returnValue = new SL3DecoderResult.SDlmap.SDlmapIE.SIEBurstProfile();
          returnValue.bSymbolOffset = inputValue->bSymbolOffset;
          returnValue.bSubchannelOffset = inputValue->bSubchannelOffset;
          returnValue.bBoosting = inputValue->bBoosting;
          returnValue.bNoOfDLSymbols = inputValue->bNoOfDLSymbols;
          returnValue.bNoOfSubchannels = inputValue->bNoOfSubchannels;
          returnValue.bRepetitionCoding = inputValue->bRepetitionCoding;
          return returnValue;
        }

        /// <summary>
        /// Six byte fields of a UL-MAP ranging IE, copied unchanged.
        /// </summary>
        unsafe public SL3DecoderResult.SUlmap.SUlmapIE.SIERanging Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.SUlmap.SUlmapIE.SIERanging* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.SUlmap.SUlmapIE.SIERanging returnValue = new SL3DecoderResult.SUlmap.SUlmapIE.SIERanging();
          returnValue.bSymbolOffset = inputValue->bSymbolOffset;
          returnValue.bSubchannelOffset = inputValue->bSubchannelOffset;
          returnValue.bNoOfULSymbols = inputValue->bNoOfULSymbols;
          returnValue.bNoOfSubchannels = inputValue->bNoOfSubchannels;
          returnValue.bRangingMethod = inputValue->bRangingMethod;
          returnValue.bDedicatedRangingIndicator = inputValue->bDedicatedRangingIndicator;
          return returnValue;
        }

        /// <summary>
        /// The neighbor BSID array's length comes from dwCountOfNeighborBSID, and it is null when
        /// the native pointer is null.
        /// </summary>
        unsafe public SL3DecoderResult.SRecommended Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.SRecommended* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.SRecommended returnValue = new SL3DecoderResult.SRecommended();
          returnValue.barNeighborBSID = inputValue->barNeighborBSID == null ? null : new byte[inputValue->dwCountOfNeighborBSID];
          for (int i = 0; inputValue->barNeighborBSID != null && i < inputValue->dwCountOfNeighborBSID; i++)
            returnValue.barNeighborBSID[i] = inputValue->barNeighborBSID[i];
          returnValue.bPreambleOrSubchannelIndex = inputValue->bPreambleOrSubchannelIndex;
          return returnValue;
        }

        /// <summary>
        /// A single identifier, copied unchanged.
        /// </summary>
        unsafe public SL3DecoderResult.SCID Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.SCID* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.SCID returnValue = new SL3DecoderResult.SCID();
          returnValue.wID = inputValue->wID;
          return returnValue;
        }

        /// <summary>
        /// A single identifier, copied unchanged.
        /// </summary>
        unsafe public SL3DecoderResult.SSAID Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.SSAID* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.SSAID returnValue = new SL3DecoderResult.SSAID();
          returnValue.wID = inputValue->wID;
          return returnValue;
        }

        /// <summary>
        /// Follows the same array rule as SRecommended, and also copies bTempBSID.
        /// </summary>
        unsafe public SL3DecoderResult.SNewBS Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.SNewBS* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.SNewBS returnValue = new SL3DecoderResult.SNewBS();
          returnValue.barNeighborBSID = inputValue->barNeighborBSID == null ? null : new byte[inputValue->dwCountOfNeighborBSID];
          for (int i = 0; inputValue->barNeighborBSID != null && i < inputValue->dwCountOfNeighborBSID; i++)
            returnValue.barNeighborBSID[i] = inputValue->barNeighborBSID[i];
          returnValue.bTempBSID = inputValue->bTempBSID;
          return returnValue;
        }

        /// <summary>
        /// Only bTempBSID is copied.
        /// </summary>
        unsafe public SL3DecoderResult.SCurrentBS Convert2M(VelreFen.ViCom.WIMAX.SL3DecoderResult.SCurrentBS* inputValue)
        {
          if (inputValue == null)
            return null;
          SL3DecoderResult.SCurrentBS returnValue = new SL3DecoderResult.SCurrentBS();
          returnValue.bTempBSID = inputValue->bTempBSID;
          return returnValue;
        }
    }
}
