// Stand-in for the vendor's native ViCom layer, RFSCAN technology (namespace VelreFen.ViCom.RFSCAN):
// its types as the wrapper reaches them (see Core.cs for how they are built; the wrapper reads and
// writes SSettings and SSpecificParameters at fixed byte offsets, which these layouts keep), its
// TSMx loader and interface objects, and the scanner's RF sweep, which sweeps the air
// (StandIn.Scanner.Emitters) over the set span and answers each derived-result request with
// spectrum display lines or channel powers, coded as power integers with overflow, and a marker.
// Own code, written from the wrapper's callers.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using VelreFen.ViCom.StandIn;

namespace VelreFen.ViCom.RFSCAN
{
    public struct SRfSweepRange
    {
        public double dMinFrequencyInHz;
        public double dMaxFrequencyInHz;
    }

    public struct SRfSweepRate
    {
        public uint dwMaxCountOfRfSweepsPer1000Sec;
        public uint dwRfSweepCollectionCount;
    }

    public struct SRfSweepBuffer
    {
        public uint dwBufferTimeInMs;
    }

    public struct SRfSweepAttenuationLimits
    {
        public STSMxAttenuation.AttMode.Type eMinAttenuationMode;
        public STSMxAttenuation.AttMode.Type eMaxAttenuationMode;
    }

    public struct SRfSweepAdcOverflowAction
    {
        public bool bRepeateOnAdcOverflow;
        public uint dwCountOfInsensitiveRfSweepsAfterOverflow;
    }

    public struct SRfSweepSectionRelation
    {
        public enum etPreamplifierUsage { MOST_SENSITIVE_PREAMP_USAGE_PER_SECTION, EQUAL_PREAMP_USAGE_FOR_ALL_SECTIONS }
        public enum etAttenuation { MIN_ATT_FOR_ALL_SECTIONS, EQUAL_ATT_FOR_ALL_SECTIONS }
        public etPreamplifierUsage ePreamplifierUsage;
        public etAttenuation eAttenuation;
    }

    /// <summary>Receiver index 0, depth 4, range 8/16, rate 24/28, buffer 32, attenuation 36/40, ADC action 44/48, section relation 52/56.</summary>
    public struct SSettings
    {
        public uint dwReceiverIndex;
        public SResultBufferDepth ResultBufferDepth;
        public SRfSweepRange RfSweepRange;
        public SRfSweepRate RfSweepRate;
        public SRfSweepBuffer RfSweepBuffer;
        public SRfSweepAttenuationLimits RfSweepAttenuationLimits;
        public SRfSweepAdcOverflowAction RfSweepAdcOverflowAction;
        public SRfSweepSectionRelation RfSweepSectionRelation;
    }

    public unsafe struct SChannelFilter
    {
        public ushort wFilterTag;
        public double dFrequencySpacingInHz;
        public uint dwCountOfInterpolatingPoints;
        public float* fPositiveLobePowerScaling;
    }

    /// <summary>
    /// A derived-result request: the post processing union at 16 (spectrum display, or a channel
    /// sequence of up to 500 sub-sequences of 24 bytes from 24), the fields after it from 12024.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 12048)]
    public unsafe struct SSpecificParameters
    {
        public enum etFreqPostProcess { SPECTRUM_DISPLAY, CHANNEL_SEQUENCE }
        public enum etTimeDetector { TD_MAX_PEAK = 0, TD_RMS = 1, TD_AUTO_PEAK = 2, TD_MIN_PEAK = 3, TD_HISTOGRAM = 4, TD_ALL = 5 }

        public struct SSpectrumDisplay
        {
            public enum etFreqDetector { FD_PEAK, FD_RMS, FD_AUTO_PEAK }
            public double dMinFrequencyInHz;
            public double dMaxFrequencyInHz;
            public uint dwCountOfDisplayLines;
            public etFreqDetector eFreqDetector;
        }

        public struct SSubSequence
        {
            public uint dwChannelCount;
            public double dFirstCenterFreqInHz;
            public double dChannelSpacingInHz;
        }

        public unsafe struct SChannelSequence
        {
            public const int dwMaxCountOfSubSequences = 500;
            public ushort wFilterTag;
            public uint dwCountOfSubSequences;
            private fixed double m_subSequences[dwMaxCountOfSubSequences * 3];
            /// <summary>The inline table of dwMaxCountOfSubSequences sub-sequences.</summary>
            public SSubSequence* SubSequence
            {
                get { fixed (double* p = m_subSequences) return (SSubSequence*)p; }
            }
        }

        public struct SPowerValueFormatSpec
        {
            public enum etPowerWithOverflowFormat { POWER_ONLY, POWER_VALUE_LEFT_SHIFT1_OV_IN_BIT0, POWER_VALUE_OV_IN_BIT0_OVERWRITE }
            public ushort wMaxPowerInteger;
            public float fMinPowerValueInDBm;
            public float fPowerResolutionInDB;
            public etPowerWithOverflowFormat ePowerWithOverflowFormat;
        }

        [FieldOffset(0)] public ushort wRequestIdentifier;
        [FieldOffset(4)] public uint dwCountOfRequests;
        [FieldOffset(8)] public uint dwTimeBetweenRequestsInMs;
        [FieldOffset(12)] public etFreqPostProcess eFreqPostProcess;
        [FieldOffset(16)] public SSpectrumDisplay SpectrumDisplay;
        [FieldOffset(16)] public SChannelSequence ChannelSequence;
        [FieldOffset(12024)] public etTimeDetector eTimeDetector;
        [FieldOffset(12028)] public SPowerValueFormatSpec PowerValueFormatSpec;
        [FieldOffset(12044)] public bool bUseRequestForMarker;
    }

    public unsafe struct SMeasResult
    {
        public struct SMarkerResult
        {
            public double dMarkerFrequencyInHz;
            public ushort wMinResultValue;
            public ushort wMaxResultValue;
        }

        public uint dwPcTimeStampInMs;
        /// <summary>The request this result answers.</summary>
        public SSpecificParameters* pSpecificParameters;
        public uint dwCountOfPowerWithOverflowValues;
        public ushort* pwPowerWithOverflowValues;
        /// <summary>Null unless the request asked for a marker.</summary>
        public SMarkerResult* pMarkerResult;
        public bool bOverflowIndicator;
    }

    /// <summary>The RFSCAN result listener.</summary>
    public struct CViComRFScanInterfaceDataProcessor
    {
        /// <summary>(ushort dwScannerDataId)</summary>
        public nint m_CB_RegisterScannerId;
        public nint m_CB_RemoveScannerId;
        /// <summary>(SMeasResult* pData)</summary>
        public nint m_CB_OnScannerDataMeasured;
    }

    public unsafe struct CViComRFScanInterface
    {
        internal nint m_hImpl;
        private RfScanner Impl { get { return NativeObject.Get<RfScanner>(m_hImpl); } }

        public CViComBasicInterface* GetBasicInterface(CViComError* pError) { return (CViComBasicInterface*)Impl.Basic(pError); }
        public void SetRfSweepFrequencySpan(SRfSweepRange* p, CViComError* pError) { SRfSweepRange v = *p; Impl.Set(pError, s => s->RfSweepRange = v); }
        public void SetRfSweepSectionRelation(SRfSweepSectionRelation* p, CViComError* pError) { SRfSweepSectionRelation v = *p; Impl.Set(pError, s => s->RfSweepSectionRelation = v); }
        public void SetRfSweepAdcOverflowAction(SRfSweepAdcOverflowAction* p, CViComError* pError) { SRfSweepAdcOverflowAction v = *p; Impl.Set(pError, s => s->RfSweepAdcOverflowAction = v); }
        public void SetRfSweepRate(SRfSweepRate* p, CViComError* pError) { SRfSweepRate v = *p; Impl.Set(pError, s => s->RfSweepRate = v); }
        public void SetRfSweepBufferTime(SRfSweepBuffer* p, CViComError* pError) { SRfSweepBuffer v = *p; Impl.Set(pError, s => s->RfSweepBuffer = v); }
        public void SetRfSweepAttenuationLimits(SRfSweepAttenuationLimits* p, CViComError* pError) { SRfSweepAttenuationLimits v = *p; Impl.Set(pError, s => s->RfSweepAttenuationLimits = v); }
        public void GetMaxRfSweepRate(SRfSweepRate* pRate, CViComError* pError) { Impl.GetMaxRfSweepRate(pRate, pError); }
        public void GetSettings(SSettings* pSettings, CViComError* pError) { Impl.GetSettings(pSettings, pError); }
        public void SetChannelFilter(SChannelFilter* pFilter, CViComError* pError) { Impl.SetChannelFilter(pFilter, pError); }
        public void RequestDerivedResult(SSpecificParameters* pParameters, CViComError* pError) { Impl.RequestDerivedResult(pParameters, pError); }
        /// <summary>The oldest result; valid until the next GetResult.</summary>
        public SMeasResult* GetResult(uint dwTimeOutInMs, CViComError* pError) { return (SMeasResult*)Impl.GetResult(dwTimeOutInMs, pError); }
        public void RegisterResultDataListener(CViComRFScanInterfaceDataProcessor* pListener, CViComError* pError) { Impl.RegisterResultDataListener(pListener, pError); }
        public void UnregisterResultDataListener(CViComRFScanInterfaceDataProcessor* pListener, CViComError* pError) { Impl.UnregisterResultDataListener(pListener, pError); }
    }

    /// <summary>The RFSCAN loader of the TSMx family.</summary>
    public unsafe struct ICViComTsmxLoaderRFScan
    {
        internal nint m_hImpl;

        public static ICViComTsmxLoaderRFScan* Create()
        {
            return (ICViComTsmxLoaderRFScan*)Session.Create(Family.Tsmx, s => new RfScanner(s), t => (nint)NativeObject.Create(t));
        }

        public CViComRFScanInterface* GetInterface(CViComError* pError) { return (CViComRFScanInterface*)NativeObject.Get<Session>(m_hImpl).GetInterface(pError); }
    }

    /// <summary>The scanner's RF sweep and its derived results.</summary>
    internal sealed unsafe class RfScanner : TechnologyScanner
    {
        private const uint RF_POWER_SCAN_NOT_FOUND = 11001, RF_SWEEP_SPAN = 11006, RF_SWEEP_SECTION_RELATION = 11007, RF_SWEEP_ADC_OV = 11008,
            RF_SWEEP_RATE = 11009, RF_SWEEP_COLLECTION = 11010, RF_SWEEP_BUFFER_TIME = 11011, CHANNEL_FILTER_PARAMETER = 11013,
            CHANNEL_FILTER_SCALING = 11014, REQUEST_IDENTITIER = 11015, TIME_BETWEEN_REQUESTS = 11016, FREQUENCY_POSTPROCESS = 11017,
            FREQUENCY_SUBRANGE = 11018, FREQUENCY_DETECTOR = 11019, DISPLAY_LINES = 11020, CHANNEL_FILTER = 11021,
            CHANNEL_FILTER_SUB_SEQ_COUNT = 11022, CHANNEL_FILTER_FREQ_RANGE = 11023, CHANNEL_COUNT = 11024, TIME_DETECTOR = 11025,
            MAX_POWER_INTEGER = 11026, POWER_INTERVAL = 11027, ATTENUATION_MODE = 11028, MAX_POWER_INTEGER_OV = 11029,
            POWER_WITH_OVERFLOW_FORMAT = 11030;
        private SSettings m_settings;
        private SChannelFilter m_filter;
        private bool m_hasFilter;
        private float[] m_scaling;
        private SSpecificParameters* m_request;
        private uint m_requestsLeft;
        private long m_nextRequestMs;
        private int m_insensitive;

        public RfScanner(Session session) : base(session)
        {
            m_settings.RfSweepRange.dMinFrequencyInHz = 900e6;
            m_settings.RfSweepRange.dMaxFrequencyInHz = 1000e6;
            m_settings.RfSweepRate.dwMaxCountOfRfSweepsPer1000Sec = 1;
            m_settings.RfSweepRate.dwRfSweepCollectionCount = 100;
            m_settings.RfSweepBuffer.dwBufferTimeInMs = 60000;
            m_settings.RfSweepAttenuationLimits.eMaxAttenuationMode = STSMxAttenuation.AttMode.Type.PA_OFF_RF0_IF15;
            m_settings.RfSweepAdcOverflowAction.bRepeateOnAdcOverflow = true;
            m_settings.RfSweepAdcOverflowAction.dwCountOfInsensitiveRfSweepsAfterOverflow = 100;
        }

        public override Technology.Type Technology { get { return ViCom.Technology.Type.RFSCAN; } }
        public override uint InterfaceNotFoundCode { get { return RF_POWER_SCAN_NOT_FOUND; } }

        public void* Basic(CViComError* pError) { return Session.GetBasicInterface(pError); }

        public delegate void Change(SSettings* pSettings);

        /// <summary>Applies a change to a copy, checks it, and keeps it when valid.</summary>
        public void Set(CViComError* pError, Change change)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                SSettings s = m_settings;
                change(&s);
                if (Validate(&s, pError))
                    m_settings = s;
            }
        }

        private static readonly STSMxAttenuation.AttMode.Type[] s_modes =
        {
            STSMxAttenuation.AttMode.Type.PA_ON_RF0_IF0, STSMxAttenuation.AttMode.Type.PA_OFF_RF0_IF0,
            STSMxAttenuation.AttMode.Type.PA_OFF_RF0_IF10, STSMxAttenuation.AttMode.Type.PA_OFF_RF0_IF15,
        };
        // per mode: noise figure and the level at which the A/D converter overflows, in dB(m)
        private static readonly double[] s_noiseFigure = { 7, 17, 27, 32 };
        private static readonly double[] s_overflow = { -25, -10, 0, 5 };

        private bool Validate(SSettings* s, CViComError* pError)
        {
            SConnectedReceiverTable.SReceiver* rx = Session.SelectedReceiver;
            double span = s->RfSweepRange.dMaxFrequencyInHz - s->RfSweepRange.dMinFrequencyInHz;
            if (s->RfSweepRange.dMinFrequencyInHz < rx->ListOfFrequencyBands[0].minimum || s->RfSweepRange.dMaxFrequencyInHz > rx->ListOfFrequencyBands[0].maximum || span < 1e6)
                return StandInCodes.Fail(pError, RF_SWEEP_SPAN, "sweep span " + s->RfSweepRange.dMinFrequencyInHz + ".." + s->RfSweepRange.dMaxFrequencyInHz + " Hz not within the receiver's band or below 1 MHz");
            if (s->RfSweepSectionRelation.ePreamplifierUsage > SRfSweepSectionRelation.etPreamplifierUsage.EQUAL_PREAMP_USAGE_FOR_ALL_SECTIONS || s->RfSweepSectionRelation.ePreamplifierUsage < 0
                || s->RfSweepSectionRelation.eAttenuation > SRfSweepSectionRelation.etAttenuation.EQUAL_ATT_FOR_ALL_SECTIONS || s->RfSweepSectionRelation.eAttenuation < 0)
                return StandInCodes.Fail(pError, RF_SWEEP_SECTION_RELATION, "unknown section relation");
            if (s->RfSweepAdcOverflowAction.dwCountOfInsensitiveRfSweepsAfterOverflow > 100)
                return StandInCodes.Fail(pError, RF_SWEEP_ADC_OV, "insensitive sweeps after overflow " + s->RfSweepAdcOverflowAction.dwCountOfInsensitiveRfSweepsAfterOverflow + " out of range 0..100");
            if (s->RfSweepRate.dwMaxCountOfRfSweepsPer1000Sec < 1 || s->RfSweepRate.dwMaxCountOfRfSweepsPer1000Sec > 25000)
                return StandInCodes.Fail(pError, RF_SWEEP_RATE, "sweep rate " + s->RfSweepRate.dwMaxCountOfRfSweepsPer1000Sec + " per 1000 s out of range 1..25000");
            if (s->RfSweepRate.dwRfSweepCollectionCount < 1 || s->RfSweepRate.dwRfSweepCollectionCount > 100)
                return StandInCodes.Fail(pError, RF_SWEEP_COLLECTION, "collection count " + s->RfSweepRate.dwRfSweepCollectionCount + " out of range 1..100");
            if (s->RfSweepBuffer.dwBufferTimeInMs < 100 || s->RfSweepBuffer.dwBufferTimeInMs > 60000)
                return StandInCodes.Fail(pError, RF_SWEEP_BUFFER_TIME, "buffer time " + s->RfSweepBuffer.dwBufferTimeInMs + " ms out of range 100..60000");
            int min = Array.IndexOf(s_modes, s->RfSweepAttenuationLimits.eMinAttenuationMode), max = Array.IndexOf(s_modes, s->RfSweepAttenuationLimits.eMaxAttenuationMode);
            if (min < 0 || max < min)
                return StandInCodes.Fail(pError, ATTENUATION_MODE, "attenuation limits " + s->RfSweepAttenuationLimits.eMinAttenuationMode + ".." + s->RfSweepAttenuationLimits.eMaxAttenuationMode + " not supported");
            return true;
        }

        /// <summary>A sweep runs at 10 MHz/ms plus its return time; a collection is capped at 5000 MHz.</summary>
        public void GetMaxRfSweepRate(SRfSweepRate* pRate, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                double span = m_settings.RfSweepRange.dMaxFrequencyInHz - m_settings.RfSweepRange.dMinFrequencyInHz;
                double ms = span / 1e7 + (span < 50e6 ? 5 : 10);
                pRate->dwMaxCountOfRfSweepsPer1000Sec = (uint)Math.Min(25000, 1e6 / ms);
                pRate->dwRfSweepCollectionCount = (uint)Math.Max(1, Math.Min(100, 5000 / (span / 1e6)));
            }
        }

        public void GetSettings(SSettings* pSettings, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                *pSettings = m_settings;
                pSettings->dwReceiverIndex = 0;
                pSettings->ResultBufferDepth.dwValue = Session.ResultBufferDepth;
            }
        }

        public void SetChannelFilter(SChannelFilter* p, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                if (p->dFrequencySpacingInHz < 1000 || p->dFrequencySpacingInHz > 10000000 || p->dwCountOfInterpolatingPoints < 2 || p->dwCountOfInterpolatingPoints > 3000 || p->fPositiveLobePowerScaling == null)
                {
                    StandInCodes.Fail(pError, CHANNEL_FILTER_PARAMETER, "channel filter: spacing " + p->dFrequencySpacingInHz + " Hz or " + p->dwCountOfInterpolatingPoints + " points out of range");
                    return;
                }
                float[] scaling = new float[p->dwCountOfInterpolatingPoints];
                for (int i = 0; i < scaling.Length; i++)
                {
                    scaling[i] = p->fPositiveLobePowerScaling[i];
                    if (scaling[i] < 0 || scaling[i] > 2)
                    {
                        StandInCodes.Fail(pError, CHANNEL_FILTER_SCALING, "channel filter scaling " + scaling[i] + " at point " + i + " out of range 0..2");
                        return;
                    }
                }
                m_filter = *p;
                m_filter.fPositiveLobePowerScaling = null;
                m_scaling = scaling;
                m_hasFilter = true;
            }
        }

        public void RequestDerivedResult(SSpecificParameters* p, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError) || !ValidateRequest(p, pError))
                    return;
                if (m_request == null)
                    m_request = (SSpecificParameters*)NativeObject.Alloc(sizeof(SSpecificParameters));
                *m_request = *p;
                m_requestsLeft = p->dwCountOfRequests == 0 ? 1 : p->dwCountOfRequests;
                m_nextRequestMs = 0;
            }
        }

        private bool ValidateRequest(SSpecificParameters* p, CViComError* pError)
        {
            if (p->wRequestIdentifier > 31)
                return StandInCodes.Fail(pError, REQUEST_IDENTITIER, "request identifier " + p->wRequestIdentifier + " out of range 0..31");
            if (p->dwTimeBetweenRequestsInMs > 60000)
                return StandInCodes.Fail(pError, TIME_BETWEEN_REQUESTS, "time between requests " + p->dwTimeBetweenRequestsInMs + " ms out of range 0..60000");
            if (p->eTimeDetector < SSpecificParameters.etTimeDetector.TD_MAX_PEAK || p->eTimeDetector > SSpecificParameters.etTimeDetector.TD_ALL)
                return StandInCodes.Fail(pError, TIME_DETECTOR, "unknown time detector " + p->eTimeDetector);
            SSpecificParameters.SPowerValueFormatSpec* f = &p->PowerValueFormatSpec;
            if (f->wMaxPowerInteger < 5)
                return StandInCodes.Fail(pError, MAX_POWER_INTEGER, "maximum power integer " + f->wMaxPowerInteger + " below 5");
            if (f->ePowerWithOverflowFormat < SSpecificParameters.SPowerValueFormatSpec.etPowerWithOverflowFormat.POWER_ONLY || f->ePowerWithOverflowFormat > SSpecificParameters.SPowerValueFormatSpec.etPowerWithOverflowFormat.POWER_VALUE_OV_IN_BIT0_OVERWRITE)
                return StandInCodes.Fail(pError, POWER_WITH_OVERFLOW_FORMAT, "unknown power format " + f->ePowerWithOverflowFormat);
            if (f->ePowerWithOverflowFormat == SSpecificParameters.SPowerValueFormatSpec.etPowerWithOverflowFormat.POWER_VALUE_LEFT_SHIFT1_OV_IN_BIT0 && f->wMaxPowerInteger > 0x7FFF)
                return StandInCodes.Fail(pError, MAX_POWER_INTEGER_OV, "maximum power integer " + f->wMaxPowerInteger + " leaves no bit for the overflow");
            double top = f->fMinPowerValueInDBm + f->fPowerResolutionInDB * f->wMaxPowerInteger;
            if (f->fPowerResolutionInDB <= 0 || f->fMinPowerValueInDBm < -150 || top > 50 || top - f->fMinPowerValueInDBm < 10)
                return StandInCodes.Fail(pError, POWER_INTERVAL, "power interval " + f->fMinPowerValueInDBm + ".." + top + " dBm not within -150..50 dBm or narrower than 10 dB");
            if (p->eFreqPostProcess == SSpecificParameters.etFreqPostProcess.SPECTRUM_DISPLAY)
            {
                SSpecificParameters.SSpectrumDisplay* d = &p->SpectrumDisplay;
                if (d->dMinFrequencyInHz < m_settings.RfSweepRange.dMinFrequencyInHz || d->dMaxFrequencyInHz > m_settings.RfSweepRange.dMaxFrequencyInHz || d->dMaxFrequencyInHz <= d->dMinFrequencyInHz)
                    return StandInCodes.Fail(pError, FREQUENCY_SUBRANGE, "display range " + d->dMinFrequencyInHz + ".." + d->dMaxFrequencyInHz + " Hz not within the sweep span");
                if (d->dwCountOfDisplayLines < 1 || d->dwCountOfDisplayLines > 3000000)
                    return StandInCodes.Fail(pError, DISPLAY_LINES, "display lines " + d->dwCountOfDisplayLines + " out of range 1..3000000");
                if (d->eFreqDetector < SSpecificParameters.SSpectrumDisplay.etFreqDetector.FD_PEAK || d->eFreqDetector > SSpecificParameters.SSpectrumDisplay.etFreqDetector.FD_AUTO_PEAK)
                    return StandInCodes.Fail(pError, FREQUENCY_DETECTOR, "unknown frequency detector " + d->eFreqDetector);
                return true;
            }
            if (p->eFreqPostProcess != SSpecificParameters.etFreqPostProcess.CHANNEL_SEQUENCE)
                return StandInCodes.Fail(pError, FREQUENCY_POSTPROCESS, "unknown post processing " + p->eFreqPostProcess);
            SSpecificParameters.SChannelSequence* c = &p->ChannelSequence;
            if (!m_hasFilter || c->wFilterTag != m_filter.wFilterTag)
                return StandInCodes.Fail(pError, CHANNEL_FILTER, "no channel filter with tag " + c->wFilterTag + " set");
            if (c->dwCountOfSubSequences < 1 || c->dwCountOfSubSequences > SSpecificParameters.SChannelSequence.dwMaxCountOfSubSequences)
                return StandInCodes.Fail(pError, CHANNEL_FILTER_SUB_SEQ_COUNT, "sub-sequence count " + c->dwCountOfSubSequences + " out of range 1..500");
            uint channels = 0;
            double half = FilterBandwidth / 2;
            for (uint i = 0; i < c->dwCountOfSubSequences; i++)
            {
                SSpecificParameters.SSubSequence* q = &c->SubSequence[i];
                channels += q->dwChannelCount;
                if (q->dwChannelCount < 1 || q->dFirstCenterFreqInHz - half < m_settings.RfSweepRange.dMinFrequencyInHz
                    || q->dFirstCenterFreqInHz + q->dChannelSpacingInHz * (q->dwChannelCount - 1) + half > m_settings.RfSweepRange.dMaxFrequencyInHz)
                    return StandInCodes.Fail(pError, CHANNEL_FILTER_FREQ_RANGE, "sub-sequence " + i + " leaves the sweep span");
            }
            if (channels > 1000)
                return StandInCodes.Fail(pError, CHANNEL_COUNT, "channel count " + channels + " above 1000");
            return true;
        }

        /// <summary>The filter spans its interpolating points on both sides of the center.</summary>
        private double FilterBandwidth { get { return 2 * m_filter.dFrequencySpacingInHz * (m_filter.dwCountOfInterpolatingPoints - 1); } }

        public override bool Prepare(List<KeyValuePair<SMessage.MessageType.Type, string>> messages, CViComError* pError)
        {
            messages.Add(new KeyValuePair<SMessage.MessageType.Type, string>(SMessage.MessageType.Type.INFO,
                "RF sweep " + m_settings.RfSweepRange.dMinFrequencyInHz + ".." + m_settings.RfSweepRange.dMaxFrequencyInHz + " Hz, one sweep every " + CycleTimeMs + " ms"));
            m_insensitive = 0;
            return true;
        }

        public override int CycleTimeMs { get { return (int)Math.Max(5, 1000000.0 / m_settings.RfSweepRate.dwMaxCountOfRfSweepsPer1000Sec); } }

        /// <summary>Each sweep answers the pending request when its time has come; a sweep with no request due gives no result.</summary>
        public override void* Measure(ulong u64DeviceTimeIn40ns, uint dwPcTimeStampInMs)
        {
            if (m_request == null || m_requestsLeft == 0 || Environment.TickCount < m_nextRequestMs)
                return null;
            // the attenuation: the least within the limits that copes with the whole span
            int mode = Array.IndexOf(s_modes, m_settings.RfSweepAttenuationLimits.eMinAttenuationMode);
            int maxMode = Array.IndexOf(s_modes, m_settings.RfSweepAttenuationLimits.eMaxAttenuationMode);
            // In this stub the attenuation mode is chosen from the power of the modeled emitters
            // over the whole span, compared with a fixed overflow level per mode (for example, -25
            // dBm for the first mode), instead of from A/D converter overflow detected in the
            // receiver hardware.
            double total = Scanner.PowerInBand((m_settings.RfSweepRange.dMinFrequencyInHz + m_settings.RfSweepRange.dMaxFrequencyInHz) / 2,
                m_settings.RfSweepRange.dMaxFrequencyInHz - m_settings.RfSweepRange.dMinFrequencyInHz, 0);
            while (total > s_overflow[mode] && mode < maxMode)
                mode++;
            bool overflow = total > s_overflow[mode];
            if (overflow && m_settings.RfSweepAdcOverflowAction.bRepeateOnAdcOverflow && m_insensitive++ < m_settings.RfSweepAdcOverflowAction.dwCountOfInsensitiveRfSweepsAfterOverflow)
                return null;
            if (overflow)
                Session.WarnOnce(CViComReceiverListener.Warning.Type.RfLevelHigh, "RF sweep overflow with " + s_modes[mode]);

            SSpecificParameters* p = m_request;
            List<double> freqs = new List<double>();
            double bw;
            if (p->eFreqPostProcess == SSpecificParameters.etFreqPostProcess.SPECTRUM_DISPLAY)
            {
                uint lines = p->SpectrumDisplay.dwCountOfDisplayLines;
                bw = (p->SpectrumDisplay.dMaxFrequencyInHz - p->SpectrumDisplay.dMinFrequencyInHz) / lines;
                for (uint i = 0; i < lines; i++)
                    freqs.Add(p->SpectrumDisplay.dMinFrequencyInHz + (i + 0.5) * bw);
            }
            else
            {
                bw = FilterBandwidth;
                for (uint i = 0; i < p->ChannelSequence.dwCountOfSubSequences; i++)
                {
                    SSpecificParameters.SSubSequence* q = &p->ChannelSequence.SubSequence[i];
                    for (uint k = 0; k < q->dwChannelCount; k++)
                        freqs.Add(q->dFirstCenterFreqInHz + k * q->dChannelSpacingInHz);
                }
            }
            int size = sizeof(SMeasResult) + sizeof(SSpecificParameters) + sizeof(SMeasResult.SMarkerResult) + freqs.Count * sizeof(ushort);
            SMeasResult* r = (SMeasResult*)NativeObject.Alloc(size);
            SSpecificParameters* echo = (SSpecificParameters*)(r + 1);
            SMeasResult.SMarkerResult* marker = (SMeasResult.SMarkerResult*)(echo + 1);
            ushort* values = (ushort*)(marker + 1);
            *echo = *p;
            r->dwPcTimeStampInMs = dwPcTimeStampInMs;
            r->pSpecificParameters = echo;
            r->dwCountOfPowerWithOverflowValues = (uint)freqs.Count;
            r->pwPowerWithOverflowValues = values;
            r->bOverflowIndicator = overflow;
            SSpecificParameters.SPowerValueFormatSpec f = p->PowerValueFormatSpec;
            int best = 0, worst = 0, bestV = -1, worstV = int.MaxValue;
            for (int i = 0; i < freqs.Count; i++)
            {
                // Each value is computed from the stub's modeled emitters, using the chosen mode's
                // fixed noise figure and up to ±0.25 dB of random jitter, not measured over the
                // air by a receiver. The time detectors are modeled only as fixed offsets: +3 dB
                // for max and auto peak, -3 dB for min peak, and none for RMS, histogram and all.
                double power = Scanner.PowerInBand(freqs[i], bw, s_noiseFigure[mode]) + (Session.Random.NextDouble() - 0.5) * 0.5;
                if (p->eTimeDetector == SSpecificParameters.etTimeDetector.TD_MAX_PEAK || p->eTimeDetector == SSpecificParameters.etTimeDetector.TD_AUTO_PEAK)
                    power += 3;
                else if (p->eTimeDetector == SSpecificParameters.etTimeDetector.TD_MIN_PEAK)
                    power -= 3;
                int v = (int)Math.Round((power - f.fMinPowerValueInDBm) / f.fPowerResolutionInDB);
                v = Math.Max(0, Math.Min(f.wMaxPowerInteger, v));
                if (v > bestV) { best = i; bestV = v; }
                if (v < worstV) { worst = i; worstV = v; }
                values[i] = Encode(v, overflow, f.ePowerWithOverflowFormat);
            }
            if (p->bUseRequestForMarker)
            {
                r->pMarkerResult = marker;
                marker->dMarkerFrequencyInHz = freqs.Count > 0 ? freqs[best] : 0;
                marker->wMinResultValue = freqs.Count > 0 ? values[worst] : (ushort)0;
                marker->wMaxResultValue = freqs.Count > 0 ? values[best] : (ushort)0;
            }
            if (p->dwCountOfRequests != 0)
                m_requestsLeft--;
            m_nextRequestMs = Environment.TickCount + p->dwTimeBetweenRequestsInMs;
            return r;
        }

        private static ushort Encode(int v, bool overflow, SSpecificParameters.SPowerValueFormatSpec.etPowerWithOverflowFormat format)
        {
            switch (format)
            {
                case SSpecificParameters.SPowerValueFormatSpec.etPowerWithOverflowFormat.POWER_VALUE_LEFT_SHIFT1_OV_IN_BIT0: return (ushort)(v << 1 | (overflow ? 1 : 0));
                case SSpecificParameters.SPowerValueFormatSpec.etPowerWithOverflowFormat.POWER_VALUE_OV_IN_BIT0_OVERWRITE: return (ushort)(v & ~1 | (overflow ? 1 : 0));
                default: return (ushort)v;
            }
        }

        /// <summary>With the results, the pending request goes when the loader is released.</summary>
        internal override void FreeAll()
        {
            base.FreeAll();
            NativeObject.Free(m_request);
            m_request = null;
        }

        public override void FreeResult(void* pResult)
        {
            NativeObject.Free(pResult);
        }

        /// <summary>Request identifier, then the coded power values (little-endian).</summary>
        public override byte[] RawBytes(void* pResult)
        {
            SMeasResult* r = (SMeasResult*)pResult;
            byte[] b = new byte[2 + 2 * r->dwCountOfPowerWithOverflowValues];
            BitConverter.GetBytes(r->pSpecificParameters->wRequestIdentifier).CopyTo(b, 0);
            for (int i = 0; i < r->dwCountOfPowerWithOverflowValues; i++)
                BitConverter.GetBytes(r->pwPowerWithOverflowValues[i]).CopyTo(b, 2 + 2 * i);
            return b;
        }
    }
}
