/*
 * Copies RF scan data between managed objects and native C++ structures, reading and writing fixed
 * byte offsets through raw pointers. Each Convert2Cpp overload fills a native buffer that the
 * caller supplies and returns the same pointer. Each Convert2M overload builds a new managed
 * object from native data. The CleanUp overloads pair with the conversions, and among them only
 * the SChannelFilter one frees anything. All access goes through the single instance returned by
 * Instance().
 */
using System;
using VelreFen.ViCom.Net.RFSCAN;

namespace VelreFen.ViCom.Net.RFSCAN
{
    /// <summary>
    /// Quick copy of the data between the .Net format and the C++ format.
    /// </summary>
    public partial class DataConverterCViComRFScanInterfaceData
    {
        private static DataConverterCViComRFScanInterfaceData s_instance = null;

        /// <summary/>
        public static DataConverterCViComRFScanInterfaceData Instance()
        {
            // The first call creates the converter, and every later call returns that same object;
            // because the constructor is private, callers outside the class have to come through
            // here.
            return (s_instance == null) ? s_instance = new DataConverterCViComRFScanInterfaceData() : s_instance;
        }

        // Prevent user from creating the converter -> singleton pattern

        private DataConverterCViComRFScanInterfaceData()
        {
        }

        // ---------- [.Net]SSpecificParameters to [C++]SSpecificParameters converter ----------

        /// <summary/>
        public unsafe VelreFen.ViCom.RFSCAN.SSpecificParameters* Convert2Cpp(VelreFen.ViCom.RFSCAN.SSpecificParameters* returnValue, SSpecificParameters inputValue)
        {
            *((ushort*)((IntPtr)returnValue)) = inputValue.wRequestIdentifier;
            *((Int32*)((IntPtr)returnValue + 4)) = (Int32)inputValue.dwCountOfRequests;
            *((Int32*)((IntPtr)returnValue + 8)) = (Int32)inputValue.dwTimeBetweenRequestsInMs;
            *((Int32*)((IntPtr)returnValue + 12)) = (Int32)inputValue.eFreqPostProcess;
            // Header layout written above: request id as a ushort at 0, with bytes 2–3 as padding,
            // request count at 4, time between requests at 8, and the post-process kind at 12. The
            // union at 16 is written only for SPECTRUM_DISPLAY or CHANNEL_SEQUENCE; for any other
            // kind, those bytes keep whatever the buffer already held.
            if (inputValue.eFreqPostProcess == SSpecificParameters.etFreqPostProcess.SPECTRUM_DISPLAY)
            {
                *((double*)((IntPtr)returnValue + 16)) = inputValue.FreqPostProcess.SpectrumDisplay.dMinFrequencyInHz;
                *((double*)((IntPtr)returnValue + 24)) = inputValue.FreqPostProcess.SpectrumDisplay.dMaxFrequencyInHz;
                *((Int32*)((IntPtr)returnValue + 32)) = (Int32)inputValue.FreqPostProcess.SpectrumDisplay.dwCountOfDisplayLines;
                *((Int32*)((IntPtr)returnValue + 36)) = (Int32)inputValue.FreqPostProcess.SpectrumDisplay.eFreqDetector;
            }
            // Channel-sequence branch of the union: filter tag at 16, sub-sequence count at 20,
            // then one 24-byte record per sub-sequence starting at 24.
            if (inputValue.eFreqPostProcess == SSpecificParameters.etFreqPostProcess.CHANNEL_SEQUENCE)
            {
                *((ushort*)((IntPtr)returnValue + 16)) = inputValue.FreqPostProcess.ChannelSequence.wFilterTag;
                *((Int32*)((IntPtr)returnValue + 20)) = (Int32)inputValue.FreqPostProcess.ChannelSequence.dwCountOfSubSequences;
                SSpecificParameters.UFreqPostProcess.SChannelSequence ChannelSequence = inputValue.FreqPostProcess.ChannelSequence;
                uint dwCount = ChannelSequence.dwCountOfSubSequences;
                if (dwCount > 0)
                {
                    // Record i holds the channel count at 24+24i, followed by 4 padding bytes, the
                    // first centre frequency at 32+24i and the spacing at 40+24i; for i = 2 these
                    // offsets are 72, 80 and 88. The managed count is the loop bound, so
                    // SubSequence must hold at least that many entries or indexing throws.
                    for (uint dwLoop = 0; (dwLoop < (inputValue.FreqPostProcess.ChannelSequence.dwCountOfSubSequences)); ++dwLoop)
                    {
                        *((Int32*)((IntPtr)returnValue + 24 + (int)(24 * dwLoop))) = (Int32)ChannelSequence.SubSequence[dwLoop].dwChannelCount;
                        *((double*)((IntPtr)returnValue + 32 + (int)(24 * dwLoop))) = inputValue.FreqPostProcess.ChannelSequence.SubSequence[dwLoop].dFirstCenterFreqInHz;
                        *((double*)((IntPtr)returnValue + 40 + (int)(24 * dwLoop))) = inputValue.FreqPostProcess.ChannelSequence.SubSequence[dwLoop].dChannelSpacingInHz;
                        ChannelSequence = inputValue.FreqPostProcess.ChannelSequence;
                    }
                }
            }
            *((Int32*)((IntPtr)returnValue + 12024)) = (Int32)inputValue.eTimeDetector;
            *((ushort*)((IntPtr)returnValue + 12028)) = inputValue.PowerValueFormatSpec.wMaxPowerInteger;
            *((float*)((IntPtr)returnValue + 12032)) = inputValue.PowerValueFormatSpec.fMinPowerValueInDBm;
            *((float*)((IntPtr)returnValue + 12036)) = inputValue.PowerValueFormatSpec.fPowerResolutionInDB;
            *((Int32*)((IntPtr)returnValue + 12040)) = (Int32)inputValue.PowerValueFormatSpec.ePowerWithOverflowFormat;
            *((bool*)((IntPtr)returnValue + 12044)) = inputValue.bUseRequestForMarker;

            // The trailing fields above sit at fixed offsets whichever union branch was used: time
            // detector at 12024, the power format block from 12028 to 12040, and the marker flag
            // as a one-byte bool at 12044. The pointer the caller passed in is returned unchanged.
            return returnValue;
        }

        /// <summary/>
        public unsafe VelreFen.ViCom.RFSCAN.SRfSweepAttenuationLimits* Convert2Cpp(VelreFen.ViCom.RFSCAN.SRfSweepAttenuationLimits* returnValue, SRfSweepAttenuationLimits inputValue)
        {
            *((Int32*)((IntPtr)returnValue)) = (Int32)inputValue.eMinAttenuationMode;
            *((Int32*)((IntPtr)returnValue + 4)) = (Int32)inputValue.eMaxAttenuationMode;

            // Both attenuation modes are stored as 4-byte enum values at offsets 0 and 4.
            return returnValue;
        }

        /// <summary/>
        public unsafe VelreFen.ViCom.RFSCAN.SRfSweepBuffer* Convert2Cpp(VelreFen.ViCom.RFSCAN.SRfSweepBuffer* returnValue, SRfSweepBuffer inputValue)
        {
            *((Int32*)((IntPtr)returnValue)) = (Int32)inputValue.dwBufferTimeInMs;

            // The native buffer struct holds a single 4-byte buffer time at offset 0.
            return returnValue;
        }

        /// <summary/>
        public unsafe VelreFen.ViCom.RFSCAN.SRfSweepRate* Convert2Cpp(VelreFen.ViCom.RFSCAN.SRfSweepRate* returnValue, SRfSweepRate inputValue)
        {
            *((Int32*)((IntPtr)returnValue)) = (Int32)inputValue.dwMaxCountOfRfSweepsPer1000Sec;
            *((Int32*)((IntPtr)returnValue + 4)) = (Int32)inputValue.dwRfSweepCollectionCount;

            // Maximum sweep rate at 0 and collection count at 4, each written as a 4-byte integer.
            return returnValue;
        }

        /// <summary/>
        public unsafe VelreFen.ViCom.RFSCAN.SRfSweepAdcOverflowAction* Convert2Cpp(VelreFen.ViCom.RFSCAN.SRfSweepAdcOverflowAction* returnValue, SRfSweepAdcOverflowAction inputValue)
        {
            *((bool*)((IntPtr)returnValue)) = inputValue.bRepeateOnAdcOverflow;
            *((Int32*)((IntPtr)returnValue + 4)) = (Int32)inputValue.dwCountOfInsensitiveRfSweepsAfterOverflow;

            // The flag takes one byte at 0, and the count starts at 4, leaving three padding bytes
            // between them.
            return returnValue;
        }

        /// <summary/>
        public unsafe VelreFen.ViCom.RFSCAN.SRfSweepSectionRelation* Convert2Cpp(VelreFen.ViCom.RFSCAN.SRfSweepSectionRelation* returnValue, SRfSweepSectionRelation inputValue)
        {
            *((Int32*)((IntPtr)returnValue)) = (Int32)inputValue.ePreamplifierUsage;
            *((Int32*)((IntPtr)returnValue + 4)) = (Int32)inputValue.eAttenuation;

            // Preamplifier usage at 0 and attenuation at 4, both as 4-byte enum values.
            return returnValue;
        }

        /// <summary/>
        public unsafe VelreFen.ViCom.RFSCAN.SRfSweepRange* Convert2Cpp(VelreFen.ViCom.RFSCAN.SRfSweepRange* returnValue, SRfSweepRange inputValue)
        {
            *((double*)((IntPtr)returnValue)) = inputValue.dMinFrequencyInHz;
            *((double*)((IntPtr)returnValue + 8)) = inputValue.dMaxFrequencyInHz;

            // Two doubles back to back: minimum frequency at 0, maximum at 8.
            return returnValue;
        }

        /// <summary/>
        public unsafe void CleanUp(VelreFen.ViCom.RFSCAN.SSpecificParameters* returnValue, SSpecificParameters inputValue)
        {
        }

        /// <summary/>
        public unsafe void CleanUp(VelreFen.ViCom.RFSCAN.SChannelFilter* returnValue, SChannelFilter inputValue)
        {
            // Releases through NativeHeap the positive-lobe scaling block that the native filter
            // points to; the managed input is not used.
            NativeHeap.Free(returnValue->fPositiveLobePowerScaling);
        }

        /// <summary/>
        public unsafe void CleanUp(VelreFen.ViCom.RFSCAN.SRfSweepAttenuationLimits* returnValue, SRfSweepAttenuationLimits inputValue)
        {
        }

        /// <summary/>
        public unsafe void CleanUp(VelreFen.ViCom.RFSCAN.SRfSweepBuffer* returnValue, SRfSweepBuffer inputValue)
        {
        }

        /// <summary/>
        public unsafe void CleanUp(VelreFen.ViCom.RFSCAN.SRfSweepRate* returnValue, SRfSweepRate inputValue)
        {
        }

        /// <summary/>
        public unsafe void CleanUp(VelreFen.ViCom.RFSCAN.SRfSweepAdcOverflowAction* returnValue, SRfSweepAdcOverflowAction inputValue)
        {
        }

        /// <summary/>
        public unsafe void CleanUp(VelreFen.ViCom.RFSCAN.SRfSweepSectionRelation* returnValue, SRfSweepSectionRelation inputValue)
        {
        }

        /// <summary/>
        public unsafe void CleanUp(VelreFen.ViCom.RFSCAN.SRfSweepRange* returnValue, SRfSweepRange inputValue)
        {
        }

        /// <summary/>
        public Technology.Type Convert2M(VelreFen.ViCom.Technology.Type inputValue)
        {
            // A plain numeric cast, so each managed member matches the native member that has the
            // same underlying integer value.
            return (Technology.Type)inputValue;
        }

        /// <summary/>
        public unsafe string Convert2M(sbyte* inputValue)
        {
            // Builds a managed string from a null-terminated 8-bit character sequence in native
            // memory.
            return new string(inputValue);
        }

        /// <summary/>
        public unsafe SSettings Convert2M(VelreFen.ViCom.RFSCAN.SSettings* inputValue)
        {
            SSettings returnValue = null;

            // A null native pointer yields a null result rather than an exception.
            if (inputValue != null)
            {
                returnValue = new SSettings();
                // Native layout read in this method: receiver index at 0, buffer depth at 4, sweep
                // range doubles at 8 and 16, sweep rate at 24 and 28, buffer time at 32,
                // attenuation limits at 36 and 40, ADC overflow flag byte at 44 with its count at
                // 48, and section relation at 52 and 56.
                returnValue.dwReceiverIndex = (uint)(*((Int32*)((IntPtr)inputValue)));
                {
                    // Each block attaches a new sub-object to the result before filling it, so no
                    // sub-object is shared between calls.
                    SResultBufferDepth tmpDataAlias = new SResultBufferDepth();
                    returnValue.ResultBufferDepth = tmpDataAlias;
                    tmpDataAlias.dwValue = (uint)(*((Int32*)((IntPtr)inputValue + 4)));
                }
                {
                    SRfSweepRange tmpDataAlias = new SRfSweepRange();
                    returnValue.RfSweepRange = tmpDataAlias;
                    tmpDataAlias.dMinFrequencyInHz = *((double*)((IntPtr)inputValue + 8));
                    returnValue.RfSweepRange.dMaxFrequencyInHz = *((double*)((IntPtr)inputValue + 16));
                }
                {
                    SRfSweepRate tmpDataAlias = new SRfSweepRate();
                    returnValue.RfSweepRate = tmpDataAlias;
                    tmpDataAlias.dwMaxCountOfRfSweepsPer1000Sec = (uint)(*((Int32*)((IntPtr)inputValue + 24)));
                    returnValue.RfSweepRate.dwRfSweepCollectionCount = (uint)(*((Int32*)((IntPtr)inputValue + 28)));
                }
                {
                    SRfSweepBuffer tmpDataAlias = new SRfSweepBuffer();
                    returnValue.RfSweepBuffer = tmpDataAlias;
                    tmpDataAlias.dwBufferTimeInMs = (uint)(*((Int32*)((IntPtr)inputValue + 32)));
                }
                {
                    SRfSweepAttenuationLimits tmpDataAlias = new SRfSweepAttenuationLimits();
                    returnValue.RfSweepAttenuationLimits = tmpDataAlias;
                    // The stored ints are cast straight to the enum, so values with no named
                    // member pass through unchanged.
                    tmpDataAlias.eMinAttenuationMode = (STSMxAttenuation.AttMode.Type)(*((Int32*)((IntPtr)inputValue + 36)));
                    returnValue.RfSweepAttenuationLimits.eMaxAttenuationMode = (STSMxAttenuation.AttMode.Type)(*((Int32*)((IntPtr)inputValue + 40)));
                }
                {
                    SRfSweepAdcOverflowAction tmpDataAlias = new SRfSweepAdcOverflowAction();
                    returnValue.RfSweepAdcOverflowAction = tmpDataAlias;
                    // The native bool is read as a single byte, and any non-zero value becomes
                    // true.
                    tmpDataAlias.bRepeateOnAdcOverflow = *((byte*)((IntPtr)inputValue + 44)) != 0;
                    returnValue.RfSweepAdcOverflowAction.dwCountOfInsensitiveRfSweepsAfterOverflow = (uint)(*((Int32*)((IntPtr)inputValue + 48)));
                }
                {
                    SRfSweepSectionRelation tmpDataAlias = new SRfSweepSectionRelation();
                    returnValue.RfSweepSectionRelation = tmpDataAlias;
                    tmpDataAlias.ePreamplifierUsage = (SRfSweepSectionRelation.etPreamplifierUsage)(*((Int32*)((IntPtr)inputValue + 52)));
                    returnValue.RfSweepSectionRelation.eAttenuation = (SRfSweepSectionRelation.etAttenuation)(*((Int32*)((IntPtr)inputValue + 56)));
                }
            }

            return returnValue;
        }

        /// <summary/>
        public unsafe SRfSweepRate Convert2M(VelreFen.ViCom.RFSCAN.SRfSweepRate* inputValue)
        {
            SRfSweepRate returnValue = null;

            // Same null rule as the SSettings overload; otherwise the two counts are read from
            // offsets 0 and 4.
            if (inputValue != null)
            {
                returnValue = new SRfSweepRate();
                returnValue.dwMaxCountOfRfSweepsPer1000Sec = (uint)(*((Int32*)((IntPtr)inputValue)));
                returnValue.dwRfSweepCollectionCount = (uint)(*((Int32*)((IntPtr)inputValue + 4)));
            }

            return returnValue;
        }
    }
}
