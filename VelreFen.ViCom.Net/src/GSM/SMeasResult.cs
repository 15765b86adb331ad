/*
 * Holds one batch of GSM measurement results as plain public-field objects and turns them into
 * readable text. SMeasResult is the container: its constructor allocates every list and
 * sub-result, and callers fill the fields. Each nested result class has its own ToString that
 * writes one "name: value" line per field, and each line is preceded by CRLF. The container's
 * ToString does not call those nested methods. It repeats their field formatting inline and
 * prefixes each entry with a path such as ListPowerResults[0]->, so the two formats must be kept
 * in step by hand.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VelreFen.ViCom.Net;

namespace VelreFen.ViCom.Net.GSM
{
  /// <summary>
  /// Container for every result kind one measurement report can carry. All members are public
  /// fields with no validation, so each count and its buffer (dwBitCount and pbBitStream,
  /// dwCountOfBytes and pbBuffer) must be set together by whoever fills them. ToString trusts the
  /// counts when it indexes the arrays.
  /// </summary>
  public class SMeasResult
  {
    /// <summary>
    /// One power reading for one frequency index. The same type fills both ListPowerResults and
    /// ListPowerResultsOfFailedTrials, so a change to its fields affects both lists and both
    /// printing loops in the container.
    /// </summary>
    public class SPowerResult
    {
      /// <summary>
      /// Values are not contiguous: 2, 3 and 5 have no member. An integer cast to this enum is
      /// stored even without a matching member, and Enum.ToString then prints the number, so an
      /// unexpected 2 shows as "2". The default value 0 is MEASTYPE_POWINVALID.
      /// </summary>
      public enum etMeasType : int
      {
        MEASTYPE_POWINVALID = 0,
        MEASTYPE_POWCH = 1,
        MEASTYPE_POWSCH = 4,
        MEASTYPE_CARRIER_TO_INTERFERENCE = 6
      }

      /// <summary>
      /// Also has a gap at 5, and the default 0 is MEASMODE_INVALID. As with etMeasType, a value
      /// without a member is printed as its number.
      /// </summary>
      public enum etMeasMode : int
      {
        MEASMODE_INVALID = 0,
        MEASMODE_ETS = 1,
        MEASMODE_DEMOD = 2,
        MEASMODE_ACTIVESET1 = 3,
        MEASMODE_ACTIVESET2 = 4,
        MEASMODE_FAILED_TRIALS = 6,
        MEASMODE_CARRIER_TO_INTERFERENCE = 7
      }

      public double dTimeOfSlotInSec;
      public uint dwFrequencyIndex;
      public SMeasResult.SPowerResult.etMeasType eMeasType;
      public SMeasResult.SPowerResult.etMeasMode eMeasMode;
      /// <summary>
      /// Signed 16-bit, so the value can be negative, from -32768 to 32767.
      /// </summary>
      public Int16 sPowerInDBm100;
      public uint dwIndicatorOfSCHInfo;
      public byte bTotalPowerOffsetInDB10;
      /// <summary>
      /// Nullable, because a reading may carry no carrier-to-interference value. With no value,
      /// ToString on the Nullable returns an empty string instead of throwing, so the printed line
      /// ends right after the colon.
      /// </summary>
      public Nullable<Int16> psCarrierToInterferenceInDB100;

      /// <summary>
      /// Builds one CRLF-prefixed "name: value" line per field in declaration order, so the text
      /// starts with a line break and has no trailing one. Numbers use their default ToString,
      /// which follows the current culture, so dTimeOfSlotInSec may show a comma as the decimal
      /// separator on some systems.
      /// </summary>
      public override string ToString()
      {
        StringBuilder sb = new StringBuilder(); 
        sb.Append("\r\n");
        sb.Append("dTimeOfSlotInSec: " + dTimeOfSlotInSec.ToString());
        sb.Append("\r\n");
        sb.Append("dwFrequencyIndex: " + dwFrequencyIndex.ToString());
        sb.Append("\r\n");
        // Enum values become their member names, or digits when the value has no member.
        string strEnumValueeMeasType = ((this.eMeasType)).ToString();
        sb.Append("eMeasType: " + strEnumValueeMeasType);
        sb.Append("\r\n");
        string strEnumValueeMeasMode = ((this.eMeasMode)).ToString();
        sb.Append("eMeasMode: " + strEnumValueeMeasMode);
        sb.Append("\r\n");
        sb.Append("sPowerInDBm100: " + sPowerInDBm100.ToString());
        sb.Append("\r\n");
        sb.Append("dwIndicatorOfSCHInfo: " + dwIndicatorOfSCHInfo.ToString());
        sb.Append("\r\n");
        sb.Append("bTotalPowerOffsetInDB10: " + bTotalPowerOffsetInDB10.ToString());
        sb.Append("\r\n");
        sb.Append("psCarrierToInterferenceInDB100: " + psCarrierToInterferenceInDB100.ToString());

        return sb.ToString();
      }
    }

    /// <summary>
    /// Holds wBSIC, a GSM frame number and several indicator fields for one frequency index at one
    /// slot time. Its ToString follows the same CRLF-prefixed, one-line-per-field pattern as
    /// SPowerResult.
    /// </summary>
    public class SSCHInfoResult
    {
      public double dTimeOfSlotInSec;
      public uint dwFrequencyIndex;
      public uint dwIndicatorOfSCHInfo;
      public uint dwIndicatorOfFirstSCHInfo;
      public ushort wBSIC;
      public uint dwGSMFrameNumber;
      public uint dwIndicatorOfCellIdent;

      /// <summary>
      /// Every field here is numeric, so each line is a plain decimal. wBSIC prints as an unsigned
      /// value with no padding.
      /// </summary>
      public override string ToString()
      {
        StringBuilder sb = new StringBuilder(); 
        sb.Append("\r\n");
        sb.Append("dTimeOfSlotInSec: " + dTimeOfSlotInSec.ToString());
        sb.Append("\r\n");
        sb.Append("dwFrequencyIndex: " + dwFrequencyIndex.ToString());
        sb.Append("\r\n");
        sb.Append("dwIndicatorOfSCHInfo: " + dwIndicatorOfSCHInfo.ToString());
        sb.Append("\r\n");
        sb.Append("dwIndicatorOfFirstSCHInfo: " + dwIndicatorOfFirstSCHInfo.ToString());
        sb.Append("\r\n");
        sb.Append("wBSIC: " + wBSIC.ToString());
        sb.Append("\r\n");
        sb.Append("dwGSMFrameNumber: " + dwGSMFrameNumber.ToString());
        sb.Append("\r\n");
        sb.Append("dwIndicatorOfCellIdent: " + dwIndicatorOfCellIdent.ToString());

        return sb.ToString();
      }
    }

    /// <summary>
    /// Holds wCI, wLAC, wMCC and wMNC for one frequency index. All four are ushort, so each prints
    /// as an unpadded decimal from 0 to 65535.
    /// </summary>
    public class SCellIdentResult
    {
      public double dTimeOfSlotInSec;
      public uint dwFrequencyIndex;
      public uint dwIndicator;
      public ushort wCI;
      public ushort wLAC;
      public ushort wMCC;
      public ushort wMNC;

      public override string ToString()
      {
        StringBuilder sb = new StringBuilder(); 
        sb.Append("\r\n");
        sb.Append("dTimeOfSlotInSec: " + dTimeOfSlotInSec.ToString());
        sb.Append("\r\n");
        sb.Append("dwFrequencyIndex: " + dwFrequencyIndex.ToString());
        sb.Append("\r\n");
        sb.Append("dwIndicator: " + dwIndicator.ToString());
        sb.Append("\r\n");
        sb.Append("wCI: " + wCI.ToString());
        sb.Append("\r\n");
        sb.Append("wLAC: " + wLAC.ToString());
        sb.Append("\r\n");
        sb.Append("wMCC: " + wMCC.ToString());
        sb.Append("\r\n");
        sb.Append("wMNC: " + wMNC.ToString());

        return sb.ToString();
      }
    }

    /// <summary>
    /// Outcome of one demodulation: status and channel-type enums, a frame number, a PDU type and
    /// the raw bits. The bits are packed into bytes in pbBitStream, and dwBitCount gives how many
    /// bits there are.
    /// </summary>
    public class SDemodResult
    {
      /// <summary>
      /// DEMOD_STATUS_SUCCESS is 0, which is also the default enum value. A freshly constructed
      /// SDemodResult therefore reports success until eDemodStatus is set.
      /// </summary>
      public enum etDemodStatus : int
      {
        DEMOD_STATUS_SUCCESS = 0,
        DEMOD_STATUS_TIME_OUT = 1,
        DEMOD_STATUS_CANCELLED = 2,
        DEMOD_STATUS_INVALID = 3
      }

      /// <summary>
      /// The default value 0 is BCCHTYPE_NORMAL. The trailing comma after the last member is legal
      /// C# and adds no member.
      /// </summary>
      public enum etBcchType : int
      {
        BCCHTYPE_NORMAL = 0,
        BCCHTYPE_EXTENDED = 1,
        BCCHTYPE_INVALID = 2,
      }
      public uint dwFrequencyIndex;
      public uint dwIndicatorOfSCHInfo;
      public SMeasResult.SDemodResult.etDemodStatus eDemodStatus;
      public SMeasResult.SDemodResult.etBcchType eBcchType;
      public ushort wBCCHAccumulationCount;
      public uint dwFrameNumber;
      public Pdu.Type ePDU;
      /// <summary>
      /// Number of bits in pbBitStream. ToString reads dwBitCount / 8 bytes, rounded up, from the
      /// array, so the array must be at least that long.
      /// </summary>
      public uint dwBitCount;
      /// <summary>
      /// Left null by default. With dwBitCount still 0, the printing loop never reads it.
      /// </summary>
      public byte[] pbBitStream;

      /// <summary>
      /// Prints the scalar fields, then one line per byte of pbBitStream indexed from 0. Bytes are
      /// printed as decimal numbers, not hex.
      /// </summary>
      public override string ToString()
      {
        StringBuilder sb = new StringBuilder(); 
        sb.Append("\r\n");
        sb.Append("dwFrequencyIndex: " + dwFrequencyIndex.ToString());
        sb.Append("\r\n");
        sb.Append("dwIndicatorOfSCHInfo: " + dwIndicatorOfSCHInfo.ToString());
        sb.Append("\r\n");
        string strEnumValueEDemodStatus = ((this.eDemodStatus)).ToString();
        sb.Append("eDemodStatus: " + strEnumValueEDemodStatus);
        sb.Append("\r\n");
        string strEnumValueEBcchType = ((this.eBcchType)).ToString();
        sb.Append("eBcchType: " + strEnumValueEBcchType);
        sb.Append("\r\n");
        sb.Append("wBCCHAccumulationCount: " + wBCCHAccumulationCount.ToString());
        sb.Append("\r\n");
        sb.Append("dwFrameNumber: " + dwFrameNumber.ToString());
        sb.Append("\r\n");
        string strEnumValueEPDU = ((this.ePDU)).ToString();
        sb.Append("ePDU: " + strEnumValueEPDU);
        sb.Append("\r\n");
        sb.Append("dwBitCount: " + dwBitCount.ToString());
        // Rounds the bit count up to whole bytes: adding 7 and clearing the low three bits gives
        // the next multiple of 8, and shifting right by 3 divides by 8. For 184 bits, 191 becomes
        // 184 and gives 23 bytes; for 185 bits, 192 gives 24; for 0 bits the result is 0 and no
        // byte is read.
        int ctr1_End = (int)((dwBitCount + 7) & ~7) >> 3;
        // Indexing throws IndexOutOfRangeException if pbBitStream is shorter than the computed
        // byte count. It throws NullReferenceException if the array is null while dwBitCount is
        // above 0.
        for (int ctr1 = 0; ctr1 < ctr1_End; ctr1++)
        {
          sb.Append("\r\n");
          sb.Append("pbBitStream[" + ctr1.ToString() + "]: " + pbBitStream[ctr1].ToString());
        }

        return sb.ToString();
      }
    }

    /// <summary>
    /// One spectrum measurement: FFT counts and timing, the two detector types, a minimum power
    /// value, and the raw result bytes in pbBuffer. This class stores those bytes without
    /// interpreting them.
    /// </summary>
    public class SSpectrumResult
    {
      public ushort wSubSpectrumCount;
      public ushort wCountOfPowerValuesPerChannel;
      public ushort wCountOfPowerValuesPerSubSpec;
      public ushort wCountOfFFTsPerSubSpectrum;
      public ushort wCountOfFFTsInLastSubSpectrum;
      public ushort wTimeBetweenFFTsIn100ns;
      public ushort wResolutionBandwidthInHz;
      public SSpectrumSpec.FreqDetector.Type eFreqDetector;
      public SSpectrumSpec.TimeDetector.Type eTimeDetector;
      public Int16 sMinPowerValueInDBm100;
      public double dTimeOfFirstFFTInSec;
      /// <summary>
      /// Number of bytes of pbBuffer that ToString prints. It is not taken from pbBuffer.Length, so
      /// the two must be set together.
      /// </summary>
      public uint dwCountOfBytes;
      public byte[] pbBuffer;

      /// <summary>
      /// Same layout as the other result printers, with the buffer dump last at one byte per line.
      /// Large buffers make the text very long.
      /// </summary>
      public override string ToString()
      {
        StringBuilder sb = new StringBuilder(); 
        sb.Append("\r\n");
        sb.Append("wSubSpectrumCount: " + wSubSpectrumCount.ToString());
        sb.Append("\r\n");
        sb.Append("wCountOfPowerValuesPerChannel: " + wCountOfPowerValuesPerChannel.ToString());
        sb.Append("\r\n");
        sb.Append("wCountOfPowerValuesPerSubSpec: " + wCountOfPowerValuesPerSubSpec.ToString());
        sb.Append("\r\n");
        sb.Append("wCountOfFFTsPerSubSpectrum: " + wCountOfFFTsPerSubSpectrum.ToString());
        sb.Append("\r\n");
        sb.Append("wCountOfFFTsInLastSubSpectrum: " + wCountOfFFTsInLastSubSpectrum.ToString());
        sb.Append("\r\n");
        sb.Append("wTimeBetweenFFTsIn100ns: " + wTimeBetweenFFTsIn100ns.ToString());
        sb.Append("\r\n");
        sb.Append("wResolutionBandwidthInHz: " + wResolutionBandwidthInHz.ToString());
        sb.Append("\r\n");
        string strEnumValueEFreqDetector = ((this.eFreqDetector)).ToString();
        sb.Append("eFreqDetector: " + strEnumValueEFreqDetector);
        sb.Append("\r\n");
        string strEnumValueETimeDetector = ((this.eTimeDetector)).ToString();
        sb.Append("eTimeDetector: " + strEnumValueETimeDetector);
        sb.Append("\r\n");
        sb.Append("sMinPowerValueInDBm100: " + sMinPowerValueInDBm100.ToString());
        sb.Append("\r\n");
        sb.Append("dTimeOfFirstFFTInSec: " + dTimeOfFirstFFTInSec.ToString());
        sb.Append("\r\n");
        sb.Append("dwCountOfBytes: " + dwCountOfBytes.ToString());
        // A zero count leaves the buffer untouched, so pbBuffer may be null, as it is right after
        // construction.
        if (dwCountOfBytes > 0)
        {
          int ctr1_End = (int)dwCountOfBytes;
          for (int ctr1 = 0; ctr1 < ctr1_End; ctr1++)
          {
            sb.Append("\r\n");
            sb.Append("pbBuffer[" + ctr1.ToString() + "]: " + pbBuffer[ctr1].ToString());
          }
        }

        return sb.ToString();
      }
    }

    /// <summary>
    /// Channel power summary with its raw result bytes in pbBuffer. As in SSpectrumResult, the byte
    /// count and the array are separate fields, and ToString relies on dwCountOfBytes alone.
    /// </summary>
    public class SChannelPowerResult
    {
      public uint dwCountOfChannels;
      public uint dwCountOfResultsPerChannel;
      public ushort wCountOfResultsPerGSMTimeSlot;
      public ushort wRMSLengthIn40ns;
      public Int16 sMinPowerInDBm100;
      public double dStartTimeInSec;
      public uint dwCountOfBytes;
      public byte[] pbBuffer;

      /// <summary>
      /// Prints the scalar fields, then the buffer bytes in the same way as
      /// SSpectrumResult.ToString.
      /// </summary>
      public override string ToString()
      {
        StringBuilder sb = new StringBuilder(); 
        sb.Append("\r\n");
        sb.Append("dwCountOfChannels: " + dwCountOfChannels.ToString());
        sb.Append("\r\n");
        sb.Append("dwCountOfResultsPerChannel: " + dwCountOfResultsPerChannel.ToString());
        sb.Append("\r\n");
        sb.Append("wCountOfResultsPerGSMTimeSlot: " + wCountOfResultsPerGSMTimeSlot.ToString());
        sb.Append("\r\n");
        sb.Append("wRMSLengthIn40ns: " + wRMSLengthIn40ns.ToString());
        sb.Append("\r\n");
        sb.Append("sMinPowerInDBm100: " + sMinPowerInDBm100.ToString());
        sb.Append("\r\n");
        sb.Append("dStartTimeInSec: " + dStartTimeInSec.ToString());
        sb.Append("\r\n");
        sb.Append("dwCountOfBytes: " + dwCountOfBytes.ToString());
        // Skipped for a zero count, so the default null pbBuffer is never read. Any non-zero count
        // requires at least that many bytes in pbBuffer.
        if (dwCountOfBytes > 0)
        {
          int ctr1_End = (int)dwCountOfBytes;
          for (int ctr1 = 0; ctr1 < ctr1_End; ctr1++)
          {
            sb.Append("\r\n");
            sb.Append("pbBuffer[" + ctr1.ToString() + "]: " + pbBuffer[ctr1].ToString());
          }
        }

        return sb.ToString();
      }
    }

    /// <summary>
    /// Power values for a run of time slots on one frequency index. It holds cluster-wide fields
    /// (first slot time, minimum power, power range, alignment bytes) plus one
    /// STimeSlotPowerValuesResult per slot in ListTimeSlotPowerValuesResult.
    /// </summary>
    public class STimeSlotPowerClusterResult
    {
      /// <summary>
      /// Value 2 has no member. The default 0 is TS_POWER_SLOT_TYPE_DB, so an unset cluster reads
      /// as that type rather than as TS_POWER_SLOT_TYPE_INVALID.
      /// </summary>
      public enum etTimeSlotType : int
      {
        TS_POWER_SLOT_TYPE_DB = 0,
        TS_POWER_SLOT_TYPE_TSC = 1,
        TS_POWER_SLOT_TYPE_INVALID = 3
      }
      /// <summary>
      /// Single-bit byte masks. The equidistant flag is the top bit (0x80, 128), and the four
      /// fill-bit masks are bits 0 to 3 (1, 2, 4, 8), so none overlap and they can be combined with
      /// | and tested with &amp;. Being static readonly rather than const, they cannot appear in
      /// case labels.
      /// </summary>
      public static readonly byte bSlotAlignmentEquidistant = (byte)0x0000080;
      public static readonly byte bSlotAlignmentFillBit_0 = (byte)0x0000001;
      public static readonly byte bSlotAlignmentFillBit_1 = (byte)0x0000002;
      public static readonly byte bSlotAlignmentFillBit_2 = (byte)0x0000004;
      public static readonly byte bSlotAlignmentFillBit_3 = (byte)0x0000008;

      /// <summary>
      /// Per-slot values inside a cluster. Every field is one byte wide, and scTimeShiftIn100ns is
      /// the only signed one, ranging from -128 to 127.
      /// </summary>
      public class STimeSlotPowerValuesResult
      {
        public byte bPower;
        public byte bOffsetToTotalPowerInDB10;
        public sbyte scTimeShiftIn100ns;
        public byte bSlotDistanceFromPrevTimeSlot;

        /// <summary>
        /// The cluster and container printers do not call this method. They format the same four
        /// fields inline, so a format change here does not reach their output.
        /// </summary>
        public override string ToString()
        {
          StringBuilder sb = new StringBuilder(); 
          sb.Append("\r\n");
          sb.Append("bPower: " + bPower.ToString());
          sb.Append("\r\n");
          sb.Append("bOffsetToTotalPowerInDB10: " + bOffsetToTotalPowerInDB10.ToString());
          sb.Append("\r\n");
          sb.Append("scTimeShiftIn100ns: " + scTimeShiftIn100ns.ToString());
          sb.Append("\r\n");
          sb.Append("bSlotDistanceFromPrevTimeSlot: " + bSlotDistanceFromPrevTimeSlot.ToString());

          return sb.ToString();
        }
      }
      public uint dwFrequencyIndex;
      public SMeasResult.STimeSlotPowerClusterResult.etTimeSlotType eTimeSlotType;
      public byte bTsc;
      public double dTimeOfFirstSlotInSec;
      public Int16 sMinPowerInDBm100;
      public ushort wPowerRangeInDB100;
      /// <summary>
      /// Allocated empty by the constructor, so slots can be added to a new cluster at once.
      /// Entries are printed in list order.
      /// </summary>
      public List<SMeasResult.STimeSlotPowerClusterResult.STimeSlotPowerValuesResult> ListTimeSlotPowerValuesResult;
      public byte bEstimatedSlotAlignment;
      public byte bEstimatedSlotAlignmentWeak;

      /// <summary>
      /// Only the slot list needs allocating. Every other field is a value type and starts at 0 or
      /// at the zero-valued enum member.
      /// </summary>
      public STimeSlotPowerClusterResult()
      {
        ListTimeSlotPowerValuesResult = new List<SMeasResult.STimeSlotPowerClusterResult.STimeSlotPowerValuesResult>();
      }

      /// <summary>
      /// Prints the cluster fields, then each slot's four fields with an index path such as
      /// ListTimeSlotPowerValuesResult[0]-&gt;bPower.
      /// </summary>
      public override string ToString()
      {
        StringBuilder sb = new StringBuilder(); 
        sb.Append("\r\n");
        sb.Append("dwFrequencyIndex: " + dwFrequencyIndex.ToString());
        sb.Append("\r\n");
        string strEnumValueETimeSlotType = ((this.eTimeSlotType)).ToString();
        sb.Append("eTimeSlotType: " + strEnumValueETimeSlotType);
        sb.Append("\r\n");
        sb.Append("bTsc: " + bTsc.ToString());
        sb.Append("\r\n");
        sb.Append("dTimeOfFirstSlotInSec: " + dTimeOfFirstSlotInSec.ToString());
        sb.Append("\r\n");
        sb.Append("sMinPowerInDBm100: " + sMinPowerInDBm100.ToString());
        sb.Append("\r\n");
        sb.Append("wPowerRangeInDB100: " + wPowerRangeInDB100.ToString());
        sb.Append("\r\n");
        sb.Append("bEstimatedSlotAlignment: " + bEstimatedSlotAlignment.ToString());
        sb.Append("\r\n");
        sb.Append("bEstimatedSlotAlignmentWeak: " + bEstimatedSlotAlignmentWeak.ToString());
        // The check matters only if a caller assigns null to the list. An empty list prints no
        // slot lines, and a null entry inside the list throws NullReferenceException.
        if (ListTimeSlotPowerValuesResult != null)
        {
          int ctr1_End = ListTimeSlotPowerValuesResult.Count;
          for (int ctr1 = 0; ctr1 < ctr1_End; ctr1++)
          {
            sb.Append("\r\n");
            sb.Append("ListTimeSlotPowerValuesResult[" + ctr1.ToString() + "]->bPower: " + ListTimeSlotPowerValuesResult[ctr1].bPower.ToString());
            sb.Append("\r\n");
            sb.Append("ListTimeSlotPowerValuesResult[" + ctr1.ToString() + "]->bOffsetToTotalPowerInDB10: " + ListTimeSlotPowerValuesResult[ctr1].bOffsetToTotalPowerInDB10.ToString());
            sb.Append("\r\n");
            sb.Append("ListTimeSlotPowerValuesResult[" + ctr1.ToString() + "]->scTimeShiftIn100ns: " + ListTimeSlotPowerValuesResult[ctr1].scTimeShiftIn100ns.ToString());
            sb.Append("\r\n");
            sb.Append("ListTimeSlotPowerValuesResult[" + ctr1.ToString() + "]->bSlotDistanceFromPrevTimeSlot: " + ListTimeSlotPowerValuesResult[ctr1].bSlotDistanceFromPrevTimeSlot.ToString());
          }
        }

        return sb.ToString();
      }
    }

    /// <summary>
    /// Drift measurement for one frequency index at one time: the drift, its error and an
    /// out-of-spec flag.
    /// </summary>
    public class SDriftResult
    {
      public uint dwFrequencyIndex;
      public double dTimeOfMeasurementInSec;
      public uint dwIndicatorOfSCHInfo;
      /// <summary>
      /// float values are printed with the current culture and float's default formatting.
      /// </summary>
      public float fDriftInPpm;
      public float fDriftErrorInPpm;
      /// <summary>
      /// Printed as True or False by bool.ToString.
      /// </summary>
      public bool bDriftIsOutOfSpec;

      public override string ToString()
      {
        StringBuilder sb = new StringBuilder(); 
        sb.Append("\r\n");
        sb.Append("dwFrequencyIndex: " + dwFrequencyIndex.ToString());
        sb.Append("\r\n");
        sb.Append("dTimeOfMeasurementInSec: " + dTimeOfMeasurementInSec.ToString());
        sb.Append("\r\n");
        sb.Append("dwIndicatorOfSCHInfo: " + dwIndicatorOfSCHInfo.ToString());
        sb.Append("\r\n");
        sb.Append("fDriftInPpm: " + fDriftInPpm.ToString());
        sb.Append("\r\n");
        sb.Append("fDriftErrorInPpm: " + fDriftErrorInPpm.ToString());
        sb.Append("\r\n");
        sb.Append("bDriftIsOutOfSpec: " + bDriftIsOutOfSpec.ToString());

        return sb.ToString();
      }
    }
    /// <summary>
    /// Container-level fields: two time stamps, attenuation and time-base state, the scan count and
    /// last-of-scan flag, and one list or object per result kind. A kind that is never filled stays
    /// as the empty list or default object created by the constructor.
    /// </summary>
    public uint dwPcTimeStampInMs;
    /// <summary>
    /// ulong, so it can hold far larger counts than dwPcTimeStampInMs, which is a uint capped at
    /// 4,294,967,295.
    /// </summary>
    public ulong u64DeviceTimeInNs;
    /// <summary>
    /// ToString reads only eMode and eReason from this object, and four fields from the time-base
    /// object.
    /// </summary>
    public STSMxAttenuation pTSMxAttenuation;
    public STimeBaseSynchronisation pTimeBaseSynchronisation;
    public List<SMeasResult.SPowerResult> ListPowerResults;
    public List<SMeasResult.SSCHInfoResult> ListSCHInfoResults;
    public List<SMeasResult.SCellIdentResult> ListCellIdentResults;
    /// <summary>
    /// Nullable scan count. When it has no value, the printed line ends right after "pdwScanCount:
    /// ".
    /// </summary>
    public Nullable<uint> pdwScanCount;
    public bool bLastOfScan;
    public List<SMeasurementRate> ListMeasurementRates;
    /// <summary>
    /// A single demodulation result, not a list. Because the constructor creates a default
    /// instance, a demod section is printed even when no demodulation result was stored.
    /// </summary>
    public SMeasResult.SDemodResult pDemodResult;
    /// <summary>
    /// Same element type as ListPowerResults. ToString prints both lists with the same field order
    /// and different path prefixes.
    /// </summary>
    public List<SMeasResult.SPowerResult> ListPowerResultsOfFailedTrials;
    public List<SChannelMeasSpec> ListExecutedMeasSpec;
    /// <summary>
    /// Like pDemodResult, these are single default objects, so their sections appear in every
    /// ToString output unless they are set to null.
    /// </summary>
    public SMeasResult.SSpectrumResult pSpectrumResult;
    public SMeasResult.SChannelPowerResult pChannelPowerResult;
    public List<SMeasResult.STimeSlotPowerClusterResult> ListTimeSlotPowerClusterResult;
    public List<SMeasResult.SDriftResult> ListDriftResult;

    /// <summary>
    /// After construction, no reference-type field is null. Value-type fields start at 0 or false,
    /// and pdwScanCount starts with no value.
    /// </summary>
    public SMeasResult()
    {
      pTSMxAttenuation = new STSMxAttenuation();
      pTimeBaseSynchronisation = new STimeBaseSynchronisation();
      ListPowerResults = new List<SMeasResult.SPowerResult>();
      ListSCHInfoResults = new List<SMeasResult.SSCHInfoResult>();
      ListCellIdentResults = new List<SMeasResult.SCellIdentResult>();
      ListMeasurementRates = new List<SMeasurementRate>();
      // This default demod result has dwBitCount 0 and a null pbBitStream. ToString handles that
      // because its byte loop runs zero times.
      pDemodResult = new SMeasResult.SDemodResult();
      ListPowerResultsOfFailedTrials = new List<SMeasResult.SPowerResult>();
      ListExecutedMeasSpec = new List<SChannelMeasSpec>();
      pSpectrumResult = new SMeasResult.SSpectrumResult();
      pChannelPowerResult = new SMeasResult.SChannelPowerResult();
      ListTimeSlotPowerClusterResult = new List<SMeasResult.STimeSlotPowerClusterResult>();
      ListDriftResult = new List<SMeasResult.SDriftResult>();
    }

    /// <summary>
    /// Writes sections in a fixed order: time stamps, attenuation, time-base synchronisation, power
    /// results, SCH info, cell ident, scan count and last-of-scan flag, measurement rates, demod,
    /// failed-trial power results, executed measurement specs, spectrum, channel power, time-slot
    /// clusters, and drift. Fields are formatted inline with a path prefix rather than through the
    /// nested ToString methods, and an object or list field that is null skips its whole section.
    /// </summary>
    public override string ToString()
    {
      StringBuilder sb = new StringBuilder(); 
      sb.Append("\r\n");
      sb.Append("dwPcTimeStampInMs: " + dwPcTimeStampInMs.ToString());
      sb.Append("\r\n");
      sb.Append("u64DeviceTimeInNs: " + u64DeviceTimeInNs.ToString());
      // Both attenuation values are enums converted to names by ToString.
      if (pTSMxAttenuation!=null)
      {
        sb.Append("\r\n");
        string strEnumValueEMode = ((pTSMxAttenuation.eMode)).ToString();
        sb.Append("pTSMxAttenuation->eMode: " + strEnumValueEMode);
        sb.Append("\r\n");
        string strEnumValueEReason = ((pTSMxAttenuation.eReason)).ToString();
        sb.Append("pTSMxAttenuation->eReason: " + strEnumValueEReason);
      }
      if (pTimeBaseSynchronisation!=null)
      {
        sb.Append("\r\n");
        string strEnumValueETimeBaseSynchronisationMode = ((pTimeBaseSynchronisation.eTimeBaseSynchronisationMode)).ToString();
        sb.Append("pTimeBaseSynchronisation->eTimeBaseSynchronisationMode: " + strEnumValueETimeBaseSynchronisationMode);
        sb.Append("\r\n");
        sb.Append("pTimeBaseSynchronisation->lEstimatedTimeBaseCorrectionInNanoSecPerSec: " + pTimeBaseSynchronisation.lEstimatedTimeBaseCorrectionInNanoSecPerSec.ToString());
        sb.Append("\r\n");
        sb.Append("pTimeBaseSynchronisation->lPcTimeStampOfLastChangeInMs: " + pTimeBaseSynchronisation.lPcTimeStampOfLastChangeInMs.ToString());
        sb.Append("\r\n");
        sb.Append("pTimeBaseSynchronisation->lReceiverTemperatureInDegree100: " + pTimeBaseSynchronisation.lReceiverTemperatureInDegree100.ToString());
      }
      // Each list section writes an element's fields in the same order as that element's own
      // ToString, prefixed with the list name and index. The elements themselves are not
      // null-checked, so a null entry throws NullReferenceException.
      if (ListPowerResults!=null)
      {
        int ctr1_End = ListPowerResults.Count;
        for (int ctr1 = 0; ctr1 < ctr1_End; ctr1++)
        {
          sb.Append("\r\n");
          sb.Append("ListPowerResults[" + ctr1.ToString() + "]->dTimeOfSlotInSec: " + ListPowerResults[ctr1].dTimeOfSlotInSec.ToString());
          sb.Append("\r\n");
          sb.Append("ListPowerResults[" + ctr1.ToString() + "]->dwFrequencyIndex: " + ListPowerResults[ctr1].dwFrequencyIndex.ToString());
          sb.Append("\r\n");
          string strEnumValueEMeasType = ((ListPowerResults[ctr1].eMeasType)).ToString();
          sb.Append("ListPowerResults[" + ctr1.ToString() + "]->eMeasType: " + strEnumValueEMeasType);
          sb.Append("\r\n");
          string strEnumValueEMeasMode = ((ListPowerResults[ctr1].eMeasMode)).ToString();
          sb.Append("ListPowerResults[" + ctr1.ToString() + "]->eMeasMode: " + strEnumValueEMeasMode);
          sb.Append("\r\n");
          sb.Append("ListPowerResults[" + ctr1.ToString() + "]->sPowerInDBm100: " + ListPowerResults[ctr1].sPowerInDBm100.ToString());
          sb.Append("\r\n");
          sb.Append("ListPowerResults[" + ctr1.ToString() + "]->dwIndicatorOfSCHInfo: " + ListPowerResults[ctr1].dwIndicatorOfSCHInfo.ToString());
          sb.Append("\r\n");
          sb.Append("ListPowerResults[" + ctr1.ToString() + "]->bTotalPowerOffsetInDB10: " + ListPowerResults[ctr1].bTotalPowerOffsetInDB10.ToString());
          sb.Append("\r\n");
          sb.Append("ListPowerResults[" + ctr1.ToString() + "]->psCarrierToInterferenceInDB100: " + ListPowerResults[ctr1].psCarrierToInterferenceInDB100.ToString());
        }
      }
      if (ListSCHInfoResults!=null)
      {
        int ctr1_End = ListSCHInfoResults.Count;
        for (int ctr1 = 0; ctr1 < ctr1_End; ctr1++)
        {
          sb.Append("\r\n");
          sb.Append("ListSCHInfoResults[" + ctr1.ToString() + "]->dTimeOfSlotInSec: " + ListSCHInfoResults[ctr1].dTimeOfSlotInSec.ToString());
          sb.Append("\r\n");
          sb.Append("ListSCHInfoResults[" + ctr1.ToString() + "]->dwFrequencyIndex: " + ListSCHInfoResults[ctr1].dwFrequencyIndex.ToString());
          sb.Append("\r\n");
          sb.Append("ListSCHInfoResults[" + ctr1.ToString() + "]->dwIndicatorOfSCHInfo: " + ListSCHInfoResults[ctr1].dwIndicatorOfSCHInfo.ToString());
          sb.Append("\r\n");
          sb.Append("ListSCHInfoResults[" + ctr1.ToString() + "]->dwIndicatorOfFirstSCHInfo: " + ListSCHInfoResults[ctr1].dwIndicatorOfFirstSCHInfo.ToString());
          sb.Append("\r\n");
          sb.Append("ListSCHInfoResults[" + ctr1.ToString() + "]->wBSIC: " + ListSCHInfoResults[ctr1].wBSIC.ToString());
          sb.Append("\r\n");
          sb.Append("ListSCHInfoResults[" + ctr1.ToString() + "]->dwGSMFrameNumber: " + ListSCHInfoResults[ctr1].dwGSMFrameNumber.ToString());
          sb.Append("\r\n");
          sb.Append("ListSCHInfoResults[" + ctr1.ToString() + "]->dwIndicatorOfCellIdent: " + ListSCHInfoResults[ctr1].dwIndicatorOfCellIdent.ToString());
        }
      }
      if (ListCellIdentResults!=null)
      {
        int ctr1_End = ListCellIdentResults.Count;
        for (int ctr1 = 0; ctr1 < ctr1_End; ctr1++)
        {
          sb.Append("\r\n");
          sb.Append("ListCellIdentResults[" + ctr1.ToString() + "]->dTimeOfSlotInSec: " + ListCellIdentResults[ctr1].dTimeOfSlotInSec.ToString());
          sb.Append("\r\n");
          sb.Append("ListCellIdentResults[" + ctr1.ToString() + "]->dwFrequencyIndex: " + ListCellIdentResults[ctr1].dwFrequencyIndex.ToString());
          sb.Append("\r\n");
          sb.Append("ListCellIdentResults[" + ctr1.ToString() + "]->dwIndicator: " + ListCellIdentResults[ctr1].dwIndicator.ToString());
          sb.Append("\r\n");
          sb.Append("ListCellIdentResults[" + ctr1.ToString() + "]->wCI: " + ListCellIdentResults[ctr1].wCI.ToString());
          sb.Append("\r\n");
          sb.Append("ListCellIdentResults[" + ctr1.ToString() + "]->wLAC: " + ListCellIdentResults[ctr1].wLAC.ToString());
          sb.Append("\r\n");
          sb.Append("ListCellIdentResults[" + ctr1.ToString() + "]->wMCC: " + ListCellIdentResults[ctr1].wMCC.ToString());
          sb.Append("\r\n");
          sb.Append("ListCellIdentResults[" + ctr1.ToString() + "]->wMNC: " + ListCellIdentResults[ctr1].wMNC.ToString());
        }
      }
      // These two lines have no guard. The Nullable prints an empty value instead of throwing, and
      // the bool is always present.
      sb.Append("\r\n");
      sb.Append("pdwScanCount: " + pdwScanCount.ToString());
      sb.Append("\r\n");
      sb.Append("bLastOfScan: " + bLastOfScan.ToString());
      // Reads eMeasRateType, dwCountOfMeasurements, the start and end times and
      // dwMeasRateInMilliHz from each SMeasurementRate entry.
      if (ListMeasurementRates!=null)
      {
        int ctr1_End = ListMeasurementRates.Count;
        for (int ctr1 = 0; ctr1 < ctr1_End; ctr1++)
        {
          sb.Append("\r\n");
          string strEnumValueEMeasRateType = ((ListMeasurementRates[ctr1].eMeasRateType)).ToString();
          sb.Append("ListMeasurementRates[" + ctr1.ToString() + "]->eMeasRateType: " + strEnumValueEMeasRateType);
          sb.Append("\r\n");
          sb.Append("ListMeasurementRates[" + ctr1.ToString() + "]->dwCountOfMeasurements: " + ListMeasurementRates[ctr1].dwCountOfMeasurements.ToString());
          sb.Append("\r\n");
          sb.Append("ListMeasurementRates[" + ctr1.ToString() + "]->dStartTimeInSec: " + ListMeasurementRates[ctr1].dStartTimeInSec.ToString());
          sb.Append("\r\n");
          sb.Append("ListMeasurementRates[" + ctr1.ToString() + "]->dEndTimeInSec: " + ListMeasurementRates[ctr1].dEndTimeInSec.ToString());
          sb.Append("\r\n");
          sb.Append("ListMeasurementRates[" + ctr1.ToString() + "]->dwMeasRateInMilliHz: " + ListMeasurementRates[ctr1].dwMeasRateInMilliHz.ToString());
        }
      }
      // Also runs for the default demod object, printing its zero values and first enum members.
      if (pDemodResult!=null)
      {
        sb.Append("\r\n");
        sb.Append("pDemodResult->dwFrequencyIndex: " + pDemodResult.dwFrequencyIndex.ToString());
        sb.Append("\r\n");
        sb.Append("pDemodResult->dwIndicatorOfSCHInfo: " + pDemodResult.dwIndicatorOfSCHInfo.ToString());
        sb.Append("\r\n");
        string strEnumValueEDemodStatus = ((pDemodResult.eDemodStatus)).ToString();
        sb.Append("pDemodResult->eDemodStatus: " + strEnumValueEDemodStatus);
        sb.Append("\r\n");
        string strEnumValueEBcchType = ((pDemodResult.eBcchType)).ToString();
        sb.Append("pDemodResult->eBcchType: " + strEnumValueEBcchType);
        sb.Append("\r\n");
        sb.Append("pDemodResult->wBCCHAccumulationCount: " + pDemodResult.wBCCHAccumulationCount.ToString());
        sb.Append("\r\n");
        sb.Append("pDemodResult->dwFrameNumber: " + pDemodResult.dwFrameNumber.ToString());
        sb.Append("\r\n");
        string strEnumValueEPDU = ((pDemodResult.ePDU)).ToString();
        sb.Append("pDemodResult->ePDU: " + strEnumValueEPDU);
        sb.Append("\r\n");
        sb.Append("pDemodResult->dwBitCount: " + pDemodResult.dwBitCount.ToString());
        // Same round-up-to-bytes computation as SDemodResult.ToString. For example, 17 bits give
        // (24 & ~7) >> 3 = 3 bytes, so pbBitStream must hold at least 3 bytes.
        int ctr1_End = (int)((pDemodResult.dwBitCount + 7) & ~7) >> 3;
        for (int ctr1 = 0; ctr1 < ctr1_End; ctr1++)
        {
          sb.Append("\r\n");
          sb.Append("pDemodResult->pbBitStream[" + ctr1.ToString() + "]: " + pDemodResult.pbBitStream[ctr1].ToString());
        }
      }
      // Printed with the same eight fields as ListPowerResults, under the
      // ListPowerResultsOfFailedTrials prefix.
      if (ListPowerResultsOfFailedTrials!=null)
      {
        int ctr1_End = ListPowerResultsOfFailedTrials.Count;
        for (int ctr1 = 0; ctr1 < ctr1_End; ctr1++)
        {
          sb.Append("\r\n");
          sb.Append("ListPowerResultsOfFailedTrials[" + ctr1.ToString() + "]->dTimeOfSlotInSec: " + ListPowerResultsOfFailedTrials[ctr1].dTimeOfSlotInSec.ToString());
          sb.Append("\r\n");
          sb.Append("ListPowerResultsOfFailedTrials[" + ctr1.ToString() + "]->dwFrequencyIndex: " + ListPowerResultsOfFailedTrials[ctr1].dwFrequencyIndex.ToString());
          sb.Append("\r\n");
          string strEnumValueEMeasType = ((ListPowerResultsOfFailedTrials[ctr1].eMeasType)).ToString();
          sb.Append("ListPowerResultsOfFailedTrials[" + ctr1.ToString() + "]->eMeasType: " + strEnumValueEMeasType);
          sb.Append("\r\n");
          string strEnumValueEMeasMode = ((ListPowerResultsOfFailedTrials[ctr1].eMeasMode)).ToString();
          sb.Append("ListPowerResultsOfFailedTrials[" + ctr1.ToString() + "]->eMeasMode: " + strEnumValueEMeasMode);
          sb.Append("\r\n");
          sb.Append("ListPowerResultsOfFailedTrials[" + ctr1.ToString() + "]->sPowerInDBm100: " + ListPowerResultsOfFailedTrials[ctr1].sPowerInDBm100.ToString());
          sb.Append("\r\n");
          sb.Append("ListPowerResultsOfFailedTrials[" + ctr1.ToString() + "]->dwIndicatorOfSCHInfo: " + ListPowerResultsOfFailedTrials[ctr1].dwIndicatorOfSCHInfo.ToString());
          sb.Append("\r\n");
          sb.Append("ListPowerResultsOfFailedTrials[" + ctr1.ToString() + "]->bTotalPowerOffsetInDB10: " + ListPowerResultsOfFailedTrials[ctr1].bTotalPowerOffsetInDB10.ToString());
          sb.Append("\r\n");
          sb.Append("ListPowerResultsOfFailedTrials[" + ctr1.ToString() + "]->psCarrierToInterferenceInDB100: " + ListPowerResultsOfFailedTrials[ctr1].psCarrierToInterferenceInDB100.ToString());
        }
      }
      // Reads dwFrequencyIndex and eight bMEAS_ fields from each SChannelMeasSpec entry.
      if (ListExecutedMeasSpec!=null)
      {
        int ctr1_End = ListExecutedMeasSpec.Count;
        for (int ctr1 = 0; ctr1 < ctr1_End; ctr1++)
        {
          sb.Append("\r\n");
          sb.Append("ListExecutedMeasSpec[" + ctr1.ToString() + "]->dwFrequencyIndex: " + ListExecutedMeasSpec[ctr1].dwFrequencyIndex.ToString());
          sb.Append("\r\n");
          sb.Append("ListExecutedMeasSpec[" + ctr1.ToString() + "]->bMEAS_SCH: " + ListExecutedMeasSpec[ctr1].bMEAS_SCH.ToString());
          sb.Append("\r\n");
          sb.Append("ListExecutedMeasSpec[" + ctr1.ToString() + "]->bMEAS_CARRIER_TO_INTERFERENCE: " + ListExecutedMeasSpec[ctr1].bMEAS_CARRIER_TO_INTERFERENCE.ToString());
          sb.Append("\r\n");
          sb.Append("ListExecutedMeasSpec[" + ctr1.ToString() + "]->bMEAS_DB_REMOVAL: " + ListExecutedMeasSpec[ctr1].bMEAS_DB_REMOVAL.ToString());
          sb.Append("\r\n");
          sb.Append("ListExecutedMeasSpec[" + ctr1.ToString() + "]->bMEAS_DB_POWER: " + ListExecutedMeasSpec[ctr1].bMEAS_DB_POWER.ToString());
          sb.Append("\r\n");
          sb.Append("ListExecutedMeasSpec[" + ctr1.ToString() + "]->bMEAS_TSC: " + ListExecutedMeasSpec[ctr1].bMEAS_TSC.ToString());
          sb.Append("\r\n");
          sb.Append("ListExecutedMeasSpec[" + ctr1.ToString() + "]->bMEAS_CHANNEL_POWER: " + ListExecutedMeasSpec[ctr1].bMEAS_CHANNEL_POWER.ToString());
          sb.Append("\r\n");
          sb.Append("ListExecutedMeasSpec[" + ctr1.ToString() + "]->bMEAS_SPECTRUM: " + ListExecutedMeasSpec[ctr1].bMEAS_SPECTRUM.ToString());
          sb.Append("\r\n");
          sb.Append("ListExecutedMeasSpec[" + ctr1.ToString() + "]->bMEAS_REPORT_FAILED_TRIALS: " + ListExecutedMeasSpec[ctr1].bMEAS_REPORT_FAILED_TRIALS.ToString());
        }
      }
      // Also printed for the default object. Its zero byte count keeps the null buffer from being
      // read.
      if (pSpectrumResult!=null)
      {
        sb.Append("\r\n");
        sb.Append("pSpectrumResult->wSubSpectrumCount: " + pSpectrumResult.wSubSpectrumCount.ToString());
        sb.Append("\r\n");
        sb.Append("pSpectrumResult->wCountOfPowerValuesPerChannel: " + pSpectrumResult.wCountOfPowerValuesPerChannel.ToString());
        sb.Append("\r\n");
        sb.Append("pSpectrumResult->wCountOfPowerValuesPerSubSpec: " + pSpectrumResult.wCountOfPowerValuesPerSubSpec.ToString());
        sb.Append("\r\n");
        sb.Append("pSpectrumResult->wCountOfFFTsPerSubSpectrum: " + pSpectrumResult.wCountOfFFTsPerSubSpectrum.ToString());
        sb.Append("\r\n");
        sb.Append("pSpectrumResult->wCountOfFFTsInLastSubSpectrum: " + pSpectrumResult.wCountOfFFTsInLastSubSpectrum.ToString());
        sb.Append("\r\n");
        sb.Append("pSpectrumResult->wTimeBetweenFFTsIn100ns: " + pSpectrumResult.wTimeBetweenFFTsIn100ns.ToString());
        sb.Append("\r\n");
        sb.Append("pSpectrumResult->wResolutionBandwidthInHz: " + pSpectrumResult.wResolutionBandwidthInHz.ToString());
        sb.Append("\r\n");
        string strEnumValueEFreqDetector = ((pSpectrumResult.eFreqDetector)).ToString();
        sb.Append("pSpectrumResult->eFreqDetector: " + strEnumValueEFreqDetector);
        sb.Append("\r\n");
        string strEnumValueETimeDetector = ((pSpectrumResult.eTimeDetector)).ToString();
        sb.Append("pSpectrumResult->eTimeDetector: " + strEnumValueETimeDetector);
        sb.Append("\r\n");
        sb.Append("pSpectrumResult->sMinPowerValueInDBm100: " + pSpectrumResult.sMinPowerValueInDBm100.ToString());
        sb.Append("\r\n");
        sb.Append("pSpectrumResult->dTimeOfFirstFFTInSec: " + pSpectrumResult.dTimeOfFirstFFTInSec.ToString());
        sb.Append("\r\n");
        sb.Append("pSpectrumResult->dwCountOfBytes: " + pSpectrumResult.dwCountOfBytes.ToString());
        if (pSpectrumResult.dwCountOfBytes>0)
        {
          int ctr1_End = (int)pSpectrumResult.dwCountOfBytes;
          for (int ctr1 = 0; ctr1 < ctr1_End; ctr1++)
          {
            sb.Append("\r\n");
            sb.Append("pSpectrumResult->pbBuffer[" + ctr1.ToString() + "]: " + pSpectrumResult.pbBuffer[ctr1].ToString());
          }
        }
      }
      // As in the spectrum section, a zero dwCountOfBytes skips the buffer dump. A non-zero count
      // requires pbBuffer to hold at least that many bytes.
      if (pChannelPowerResult!=null)
      {
        sb.Append("\r\n");
        sb.Append("pChannelPowerResult->dwCountOfChannels: " + pChannelPowerResult.dwCountOfChannels.ToString());
        sb.Append("\r\n");
        sb.Append("pChannelPowerResult->dwCountOfResultsPerChannel: " + pChannelPowerResult.dwCountOfResultsPerChannel.ToString());
        sb.Append("\r\n");
        sb.Append("pChannelPowerResult->wCountOfResultsPerGSMTimeSlot: " + pChannelPowerResult.wCountOfResultsPerGSMTimeSlot.ToString());
        sb.Append("\r\n");
        sb.Append("pChannelPowerResult->wRMSLengthIn40ns: " + pChannelPowerResult.wRMSLengthIn40ns.ToString());
        sb.Append("\r\n");
        sb.Append("pChannelPowerResult->sMinPowerInDBm100: " + pChannelPowerResult.sMinPowerInDBm100.ToString());
        sb.Append("\r\n");
        sb.Append("pChannelPowerResult->dStartTimeInSec: " + pChannelPowerResult.dStartTimeInSec.ToString());
        sb.Append("\r\n");
        sb.Append("pChannelPowerResult->dwCountOfBytes: " + pChannelPowerResult.dwCountOfBytes.ToString());
        if (pChannelPowerResult.dwCountOfBytes>0)
        {
          int ctr1_End = (int)pChannelPowerResult.dwCountOfBytes;
          for (int ctr1 = 0; ctr1 < ctr1_End; ctr1++)
          {
            sb.Append("\r\n");
            sb.Append("pChannelPowerResult->pbBuffer[" + ctr1.ToString() + "]: " + pChannelPowerResult.pbBuffer[ctr1].ToString());
          }
        }
      }
      // Two nested loops: ctr1 walks the clusters and ctr2 walks each cluster's slot list. They
      // produce paths such as
      // ListTimeSlotPowerClusterResult[1]->ListTimeSlotPowerValuesResult[3]->bPower.
      if (ListTimeSlotPowerClusterResult!=null)
      {
        int ctr1_End = ListTimeSlotPowerClusterResult.Count;
        for (int ctr1 = 0; ctr1 < ctr1_End; ctr1++)
        {
          sb.Append("\r\n");
          sb.Append("ListTimeSlotPowerClusterResult[" + ctr1.ToString() + "]->dwFrequencyIndex: " + ListTimeSlotPowerClusterResult[ctr1].dwFrequencyIndex.ToString());
          sb.Append("\r\n");
          string strEnumValueETimeSlotType = ((ListTimeSlotPowerClusterResult[ctr1].eTimeSlotType)).ToString();
          sb.Append("ListTimeSlotPowerClusterResult[" + ctr1.ToString() + "]->eTimeSlotType: " + strEnumValueETimeSlotType);
          sb.Append("\r\n");
          sb.Append("ListTimeSlotPowerClusterResult[" + ctr1.ToString() + "]->bTsc: " + ListTimeSlotPowerClusterResult[ctr1].bTsc.ToString());
          sb.Append("\r\n");
          sb.Append("ListTimeSlotPowerClusterResult[" + ctr1.ToString() + "]->dTimeOfFirstSlotInSec: " + ListTimeSlotPowerClusterResult[ctr1].dTimeOfFirstSlotInSec.ToString());
          sb.Append("\r\n");
          sb.Append("ListTimeSlotPowerClusterResult[" + ctr1.ToString() + "]->sMinPowerInDBm100: " + ListTimeSlotPowerClusterResult[ctr1].sMinPowerInDBm100.ToString());
          sb.Append("\r\n");
          sb.Append("ListTimeSlotPowerClusterResult[" + ctr1.ToString() + "]->wPowerRangeInDB100: " + ListTimeSlotPowerClusterResult[ctr1].wPowerRangeInDB100.ToString());
          sb.Append("\r\n");
          sb.Append("ListTimeSlotPowerClusterResult[" + ctr1.ToString() + "]->bEstimatedSlotAlignment: " + ListTimeSlotPowerClusterResult[ctr1].bEstimatedSlotAlignment.ToString());
          sb.Append("\r\n");
          sb.Append("ListTimeSlotPowerClusterResult[" + ctr1.ToString() + "]->bEstimatedSlotAlignmentWeak: " + ListTimeSlotPowerClusterResult[ctr1].bEstimatedSlotAlignmentWeak.ToString());
          // A cluster whose slot list was set to null still prints its own fields; only its slot
          // lines are skipped.
          if (ListTimeSlotPowerClusterResult[ctr1].ListTimeSlotPowerValuesResult != null)
          {
            int ctr2_End = ListTimeSlotPowerClusterResult[ctr1].ListTimeSlotPowerValuesResult.Count;
            for (int ctr2 = 0; ctr2 < ctr2_End; ctr2++)
            {
              sb.Append("\r\n");
              sb.Append("ListTimeSlotPowerClusterResult[" + ctr1.ToString() + "]->ListTimeSlotPowerValuesResult[" + ctr2.ToString() + "]->bPower: " + ListTimeSlotPowerClusterResult[ctr1].ListTimeSlotPowerValuesResult[ctr2].bPower.ToString());
              sb.Append("\r\n");
              sb.Append("ListTimeSlotPowerClusterResult[" + ctr1.ToString() + "]->ListTimeSlotPowerValuesResult[" + ctr2.ToString() + "]->bOffsetToTotalPowerInDB10: " + ListTimeSlotPowerClusterResult[ctr1].ListTimeSlotPowerValuesResult[ctr2].bOffsetToTotalPowerInDB10.ToString());
              sb.Append("\r\n");
              sb.Append("ListTimeSlotPowerClusterResult[" + ctr1.ToString() + "]->ListTimeSlotPowerValuesResult[" + ctr2.ToString() + "]->scTimeShiftIn100ns: " + ListTimeSlotPowerClusterResult[ctr1].ListTimeSlotPowerValuesResult[ctr2].scTimeShiftIn100ns.ToString());
              sb.Append("\r\n");
              sb.Append("ListTimeSlotPowerClusterResult[" + ctr1.ToString() + "]->ListTimeSlotPowerValuesResult[" + ctr2.ToString() + "]->bSlotDistanceFromPrevTimeSlot: " + ListTimeSlotPowerClusterResult[ctr1].ListTimeSlotPowerValuesResult[ctr2].bSlotDistanceFromPrevTimeSlot.ToString());
            }
          }
        }
      }
      // Drift results come last, with the same six fields as SDriftResult.ToString.
      if (ListDriftResult!=null)
      {
        int ctr1_End = ListDriftResult.Count;
        for (int ctr1 = 0; ctr1 < ctr1_End; ctr1++)
        {
          sb.Append("\r\n");
          sb.Append("ListDriftResult[" + ctr1.ToString() + "]->dwFrequencyIndex: " + ListDriftResult[ctr1].dwFrequencyIndex.ToString());
          sb.Append("\r\n");
          sb.Append("ListDriftResult[" + ctr1.ToString() + "]->dTimeOfMeasurementInSec: " + ListDriftResult[ctr1].dTimeOfMeasurementInSec.ToString());
          sb.Append("\r\n");
          sb.Append("ListDriftResult[" + ctr1.ToString() + "]->dwIndicatorOfSCHInfo: " + ListDriftResult[ctr1].dwIndicatorOfSCHInfo.ToString());
          sb.Append("\r\n");
          sb.Append("ListDriftResult[" + ctr1.ToString() + "]->fDriftInPpm: " + ListDriftResult[ctr1].fDriftInPpm.ToString());
          sb.Append("\r\n");
          sb.Append("ListDriftResult[" + ctr1.ToString() + "]->fDriftErrorInPpm: " + ListDriftResult[ctr1].fDriftErrorInPpm.ToString());
          sb.Append("\r\n");
          sb.Append("ListDriftResult[" + ctr1.ToString() + "]->bDriftIsOutOfSpec: " + ListDriftResult[ctr1].bDriftIsOutOfSpec.ToString());
        }
      }

      // As with the nested printers, the text starts with CRLF and has no trailing line break.
      return sb.ToString();
    }}

}
