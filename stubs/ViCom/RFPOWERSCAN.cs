// Stand-in for the vendor's native ViCom layer, RFPOWERSCAN technology (namespace
// VelreFen.ViCom.RFPOWERSCAN): its types as the wrapper reaches them (see Core.cs for how they are
// built), its TSMW/TSME loader and interface objects, and the scanner's RF power scan, which sweeps
// the air (StandIn.Scanner.Emitters) from the start to the stop frequency in the configured lines
// (or channel filter subsequences), with level threshold, overflow, marker and rates. Own code,
// written from the wrapper's callers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using VelreFen.ViCom.StandIn;

namespace VelreFen.ViCom.RFPOWERSCAN
{
    public struct SSpectrumSettings
    {
        public struct WindowType { public enum Type { RFPOWERSCAN_WINDOWTYPE_RECT = 0, RFPOWERSCAN_WINDOWTYPE_HANNING = 1, RFPOWERSCAN_WINDOWTYPE_HAMMING = 2, RFPOWERSCAN_WINDOWTYPE_BLACKMAN = 3, RFPOWERSCAN_WINDOWTYPE_FLATTOP = 4 } }
        public struct FFTSize { public enum Type { RFPOWERSCAN_FFTSIZE_16 = 16, RFPOWERSCAN_FFTSIZE_32 = 32, RFPOWERSCAN_FFTSIZE_64 = 64, RFPOWERSCAN_FFTSIZE_128 = 128, RFPOWERSCAN_FFTSIZE_256 = 256, RFPOWERSCAN_FFTSIZE_512 = 512, RFPOWERSCAN_FFTSIZE_1024 = 1024, RFPOWERSCAN_FFTSIZE_2048 = 2048, RFPOWERSCAN_FFTSIZE_4096 = 4096, RFPOWERSCAN_FFTSIZE_8192 = 8192 } }
        public struct Bandwidth { public enum Type { MANUAL = 0, AUTO = 1, CLEAR_SPECTRUM = 2 } }
        public float fMaxReportingRateInHz;
        public float fMaxDeviceMeasRateInHz;
        public WindowType.Type eWindowType;
        public FFTSize.Type eFFTSize;
        public Bandwidth.Type eBandwidthType;
        public uint dwBandwidthInHz;
        public byte bLevelThreshold;
        public float fThresholdInDbm;
        public byte bPreamplifier;
        public byte bAutoAttenuation;
        public byte bAttenuationInDb;
    }

    public struct SMeasurementTime
    {
        public struct DetectorType { public enum Type { RFPOWERSCAN_DETECTOR_TYPE_MAXPEAK = 0, RFPOWERSCAN_DETECTOR_TYPE_RMS = 1, RFPOWERSCAN_DETECTOR_TYPE_MINPEAK = 2 } }
        public uint dwMeasTimeInNs;
        public DetectorType.Type eDetectorType;
    }

    public struct SFrequencyDetector
    {
        public struct FrequencyDetectorType { public enum Type { RFPOWERSCAN_FREQDET_TYPE_PEAK = 0, RFPOWERSCAN_FREQDET_TYPE_RMS = 1, RFPOWERSCAN_FREQDET_TYPE_AUTOPEAK = 2 } }
        public uint dwCountOfLines;
        public FrequencyDetectorType.Type eDetectorType;
    }

    public struct STimeDetector
    {
        public struct TimeDetectorType { public enum Type { RFPOWERSCAN_TIMEDET_TYPE_PEAK = 0, RFPOWERSCAN_TIMEDET_TYPE_RMS = 1, RFPOWERSCAN_TIMEDET_TYPE_AUTOPEAK = 2, RFPOWERSCAN_TIMEDET_TYPE_MINPEAK = 3, RFPOWERSCAN_TIMEDET_TYPE_ALL = 5 } }
        public struct TimeDetectorIntervalType { public enum Type { RFPOWERSCAN_TIMEDET_INTERVAL_MINTIME = 0, RFPOWERSCAN_TIMEDET_INTERVAL_TIMERANGE = 1 } }
        public TimeDetectorType.Type eDetectorType;
        public TimeDetectorIntervalType.Type eDetectorIntervalType;
        public uint dwTimeParameterInMs;
    }

    public unsafe struct SChannelFilterSequence
    {
        public unsafe struct SChannelFilterDefinition
        {
            public uint dwCountOfFrequencies;
            public double dFrequencySpacingInHz;
            public float* pfMagnitudeOfTransferFunction;
        }

        public struct SChannelFilterSubsequence
        {
            public double dFirstFrequencyInHz;
            public double dSpacingInHz;
            public uint dwCountOfElements;
        }

        public SChannelFilterDefinition sChannelFilterDefinition;
        public uint dwCountOfSubsequences;
        public SChannelFilterSubsequence* pSubsequences;
    }

    public struct SMarker
    {
        public byte bUseMarker;
        public byte bReturnsPowerValues;
    }

    public struct SSweepSettings
    {
        public uint dwFrontEndSelectionMask;
        public double dStartFrequencyInHz;
        public double dStopFrequencyInHz;
        public byte bRequestRawData;
        public SSpectrumSettings sSpectrumSettings;
        public SMeasurementTime sMeasurementTime;
        public SFrequencyDetector sFrequencyDetector;
        public STimeDetector sTimeDetector;
        public SChannelFilterSequence sChannelFilterSequence;
        public SMarker sMarker;
    }

    public struct SSettings
    {
        public uint dwReceiverIndex;
        public SResultBufferDepth ResultBufferDepth;
        public SSweepSettings SweepSettings;
    }

    public unsafe struct SMeasResult
    {
        public unsafe struct SSpectrumResult
        {
            public uint dwCount;
            public float* pfSpectrumValuesInDBm;
        }

        public unsafe struct SMarkerResult
        {
            public uint dwCount;
            public double dMarkerFrequencyInHz;
            public float* pfMarkerValuesInDBm;
        }

        public uint dwPcTimeStampInMs;
        public byte bOverflow;
        public SSpectrumResult* pSpectrumResult;
        public SMarkerResult* pMarkerResult;
        public uint dwCountOfMeasurementRates;
        public SMeasurementRate* pListMeasurementRates;
        public uint dwCountOfReportingRates;
        public SMeasurementRate* pListOfReportingRates;
    }

    /// <summary>The RFPOWERSCAN result listener.</summary>
    public struct CViComRFPowerScanInterfaceDataProcessor
    {
        /// <summary>(ushort dwScannerDataId)</summary>
        public nint m_CB_RegisterScannerId;
        public nint m_CB_RemoveScannerId;
        /// <summary>(SMeasResult* pData)</summary>
        public nint m_CB_OnScannerDataMeasured;
    }

    public unsafe struct CViComRFPowerScanInterface
    {
        internal nint m_hImpl;
        private RfPowerScanner Impl { get { return NativeObject.Get<RfPowerScanner>(m_hImpl); } }

        public CViComBasicInterface* GetBasicInterface(CViComError* pError) { return (CViComBasicInterface*)Impl.Basic(pError); }
        /// <summary>Device measurement rates in mHz.</summary>
        public void GetMeasRateLimits(SRange<uint>* pLimits, CViComError* pError) { Impl.Limits(pLimits, pError); }
        public void SetConfiguration(SSweepSettings* pSettings, CViComError* pError) { Impl.SetConfiguration(pSettings, pError); }
        public void GetSettings(SSettings* pSettings, CViComError* pError) { Impl.GetSettings(pSettings, pError); }
        /// <summary>The oldest result; valid until the next GetResult.</summary>
        public SMeasResult* GetResult(uint dwTimeOutInMs, CViComError* pError) { return (SMeasResult*)Impl.GetResult(dwTimeOutInMs, pError); }
        public void RegisterResultDataListener(CViComRFPowerScanInterfaceDataProcessor* pListener, CViComError* pError) { Impl.RegisterResultDataListener(pListener, pError); }
        public void UnregisterResultDataListener(CViComRFPowerScanInterfaceDataProcessor* pListener, CViComError* pError) { Impl.UnregisterResultDataListener(pListener, pError); }
    }

    /// <summary>The RFPOWERSCAN loader of the TSMW and TSME families.</summary>
    public unsafe struct ICViComTsmxLoaderRFPowerScan
    {
        internal nint m_hImpl;

        public static ICViComTsmxLoaderRFPowerScan* CreateTsmw() { return Create(Family.Tsmw); }
        public static ICViComTsmxLoaderRFPowerScan* CreateTsme() { return Create(Family.Tsme); }

        private static ICViComTsmxLoaderRFPowerScan* Create(Family family)
        {
            return (ICViComTsmxLoaderRFPowerScan*)Session.Create(family, s => new RfPowerScanner(s), t => (nint)NativeObject.Create(t));
        }

        public CViComRFPowerScanInterface* GetInterface(CViComError* pError) { return (CViComRFPowerScanInterface*)NativeObject.Get<Session>(m_hImpl).GetInterface(pError); }
    }

    /// <summary>The scanner's RF power scan.</summary>
    internal sealed unsafe class RfPowerScanner : TechnologyScanner
    {
        private const uint RF_POWER_SCAN_NOT_FOUND = 11001, INVALID_REPORTINGRATE = 11055, INVALID_MEASRATE = 11056, INVALID_WINDOWTYPE = 11057,
            INVALID_FFTSIZE = 11058, INVALID_BANDWIDTH = 11060, INVALID_ATTENUATION = 11062, INVALID_COUNTOFLINES = 11063,
            INVALID_FREQDETECTORTYPE = 11064, INVALID_INTERVALTYPE = 11065, INVALID_TIMEDETECTORTYPE = 11066, INVALID_STARTFREQ = 11068,
            INVALID_STOPFREQ = 11069, INVALID_FREQRANGE = 11070, INVALID_FREQSPACING = 11071, INVALID_MEASTIMEDETECTORTYPE = 11072,
            INVALID_MEASTIME = 11073, INVALID_TIME_PARAMETER = 11074, SWEEP_SETTINGS_NOT_SET = 11075;
        private SSweepSettings m_settings;
        private bool m_configured;
        private readonly List<IntPtr> m_owned = new List<IntPtr>();
        private Stopwatch m_since;
        private uint m_count;

        public RfPowerScanner(Session session) : base(session)
        {
        }

        public override Technology.Type Technology { get { return ViCom.Technology.Type.RFPS; } }
        public override uint InterfaceNotFoundCode { get { return RF_POWER_SCAN_NOT_FOUND; } }

        public void* Basic(CViComError* pError) { return Session.GetBasicInterface(pError); }

        public void Limits(SRange<uint>* pLimits, CViComError* pError)
        {
            if (!Session.Check(pError))
                return;
            pLimits->minimum = 1;
            pLimits->maximum = 100000;
            pLimits->defaultValue = 1000;
        }

        public void SetConfiguration(SSweepSettings* p, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError) || !Validate(p, pError))
                    return;
                foreach (IntPtr o in m_owned)
                    NativeObject.Free((void*)o);
                m_owned.Clear();
                m_settings = *p;
                m_settings.sChannelFilterSequence.sChannelFilterDefinition.pfMagnitudeOfTransferFunction = (float*)Copy(p->sChannelFilterSequence.sChannelFilterDefinition.pfMagnitudeOfTransferFunction,
                    (int)p->sChannelFilterSequence.sChannelFilterDefinition.dwCountOfFrequencies * sizeof(float));
                m_settings.sChannelFilterSequence.pSubsequences = (SChannelFilterSequence.SChannelFilterSubsequence*)Copy(p->sChannelFilterSequence.pSubsequences,
                    (int)p->sChannelFilterSequence.dwCountOfSubsequences * sizeof(SChannelFilterSequence.SChannelFilterSubsequence));
                m_configured = true;
            }
        }

        private void* Copy(void* from, int size)
        {
            if (from == null || size == 0)
                return null;
            byte* to = (byte*)NativeObject.Alloc(size);
            for (int i = 0; i < size; i++)
                to[i] = ((byte*)from)[i];
            m_owned.Add((IntPtr)to);
            return to;
        }

        private bool Validate(SSweepSettings* p, CViComError* pError)
        {
            SConnectedReceiverTable.SReceiver* rx = Session.SelectedReceiver;
            double min = rx->ListOfFrequencyBands[0].minimum, max = rx->ListOfFrequencyBands[0].maximum;
            SSpectrumSettings* s = &p->sSpectrumSettings;
            if (p->dwFrontEndSelectionMask == 0 || (p->dwFrontEndSelectionMask & ~rx->dwAvailableFrontEndMask) != 0)
                return StandInCodes.Fail(pError, StandInCodes.FRONTEND_OUT_OF_RANGE, "front end mask 0x" + p->dwFrontEndSelectionMask.ToString("X") + " not within 0x" + rx->dwAvailableFrontEndMask.ToString("X"));
            if (p->dStartFrequencyInHz < min || p->dStartFrequencyInHz > max)
                return StandInCodes.Fail(pError, INVALID_STARTFREQ, "start frequency " + p->dStartFrequencyInHz + " Hz out of range " + min + ".." + max);
            if (p->dStopFrequencyInHz < min || p->dStopFrequencyInHz > max)
                return StandInCodes.Fail(pError, INVALID_STOPFREQ, "stop frequency " + p->dStopFrequencyInHz + " Hz out of range " + min + ".." + max);
            if (p->dStopFrequencyInHz <= p->dStartFrequencyInHz)
                return StandInCodes.Fail(pError, INVALID_FREQRANGE, "stop frequency not above the start frequency");
            if (s->fMaxReportingRateInHz <= 0 || s->fMaxReportingRateInHz > 100)
                return StandInCodes.Fail(pError, INVALID_REPORTINGRATE, "reporting rate " + s->fMaxReportingRateInHz + " Hz out of range 0..100");
            if (s->fMaxDeviceMeasRateInHz <= 0 || s->fMaxDeviceMeasRateInHz > 100)
                return StandInCodes.Fail(pError, INVALID_MEASRATE, "device measurement rate " + s->fMaxDeviceMeasRateInHz + " Hz out of range 0..100");
            if (!Enum.IsDefined(typeof(SSpectrumSettings.WindowType.Type), s->eWindowType))
                return StandInCodes.Fail(pError, INVALID_WINDOWTYPE, "unknown window type " + s->eWindowType);
            if (!Enum.IsDefined(typeof(SSpectrumSettings.FFTSize.Type), s->eFFTSize))
                return StandInCodes.Fail(pError, INVALID_FFTSIZE, "unknown FFT size " + s->eFFTSize);
            if (!Enum.IsDefined(typeof(SSpectrumSettings.Bandwidth.Type), s->eBandwidthType) || s->eBandwidthType == SSpectrumSettings.Bandwidth.Type.MANUAL && (s->dwBandwidthInHz < 1000 || s->dwBandwidthInHz > 20000000))
                return StandInCodes.Fail(pError, INVALID_BANDWIDTH, "bandwidth " + s->eBandwidthType + " " + s->dwBandwidthInHz + " Hz out of range 1000..20000000");
            if (s->bAutoAttenuation == 0 && s->bAttenuationInDb > 30)
                return StandInCodes.Fail(pError, INVALID_ATTENUATION, "attenuation " + s->bAttenuationInDb + " dB out of range 0..30");
            if (p->sMeasurementTime.dwMeasTimeInNs < 1 || p->sMeasurementTime.dwMeasTimeInNs > 1000000000)
                return StandInCodes.Fail(pError, INVALID_MEASTIME, "measurement time " + p->sMeasurementTime.dwMeasTimeInNs + " ns out of range");
            if (!Enum.IsDefined(typeof(SMeasurementTime.DetectorType.Type), p->sMeasurementTime.eDetectorType))
                return StandInCodes.Fail(pError, INVALID_MEASTIMEDETECTORTYPE, "unknown measurement time detector " + p->sMeasurementTime.eDetectorType);
            if (p->sFrequencyDetector.dwCountOfLines < 1 || p->sFrequencyDetector.dwCountOfLines > 65536)
                return StandInCodes.Fail(pError, INVALID_COUNTOFLINES, "count of lines " + p->sFrequencyDetector.dwCountOfLines + " out of range 1..65536");
            if (!Enum.IsDefined(typeof(SFrequencyDetector.FrequencyDetectorType.Type), p->sFrequencyDetector.eDetectorType))
                return StandInCodes.Fail(pError, INVALID_FREQDETECTORTYPE, "unknown frequency detector " + p->sFrequencyDetector.eDetectorType);
            if (!Enum.IsDefined(typeof(STimeDetector.TimeDetectorType.Type), p->sTimeDetector.eDetectorType))
                return StandInCodes.Fail(pError, INVALID_TIMEDETECTORTYPE, "unknown time detector " + p->sTimeDetector.eDetectorType);
            if (!Enum.IsDefined(typeof(STimeDetector.TimeDetectorIntervalType.Type), p->sTimeDetector.eDetectorIntervalType))
                return StandInCodes.Fail(pError, INVALID_INTERVALTYPE, "unknown time detector interval " + p->sTimeDetector.eDetectorIntervalType);
            if (p->sTimeDetector.dwTimeParameterInMs < 1 || p->sTimeDetector.dwTimeParameterInMs > 3600000)
                return StandInCodes.Fail(pError, INVALID_TIME_PARAMETER, "time parameter " + p->sTimeDetector.dwTimeParameterInMs + " ms out of range");
            SChannelFilterSequence* f = &p->sChannelFilterSequence;
            for (uint i = 0; i < f->dwCountOfSubsequences; i++)
            {
                SChannelFilterSequence.SChannelFilterSubsequence* q = &f->pSubsequences[i];
                if (f->sChannelFilterDefinition.dwCountOfFrequencies == 0 || f->sChannelFilterDefinition.dFrequencySpacingInHz <= 0 || q->dSpacingInHz <= 0 || q->dwCountOfElements == 0)
                    return StandInCodes.Fail(pError, INVALID_FREQSPACING, "channel filter subsequence " + i + " has no filter, spacing or elements");
                if (q->dFirstFrequencyInHz < p->dStartFrequencyInHz || q->dFirstFrequencyInHz + q->dSpacingInHz * (q->dwCountOfElements - 1) > p->dStopFrequencyInHz)
                    return StandInCodes.Fail(pError, INVALID_FREQRANGE, "channel filter subsequence " + i + " leaves the sweep range");
            }
            return true;
        }

        public void GetSettings(SSettings* pSettings, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                pSettings->dwReceiverIndex = 0;
                pSettings->ResultBufferDepth.dwValue = Session.ResultBufferDepth;
                pSettings->SweepSettings = m_settings;
            }
        }

        public override bool Prepare(List<KeyValuePair<SMessage.MessageType.Type, string>> messages, CViComError* pError)
        {
            if (!m_configured)
                return StandInCodes.Fail(pError, SWEEP_SETTINGS_NOT_SET, "no sweep configured");
            messages.Add(new KeyValuePair<SMessage.MessageType.Type, string>(SMessage.MessageType.Type.INFO,
                "RF power scan " + m_settings.dStartFrequencyInHz + ".." + m_settings.dStopFrequencyInHz + " Hz, one sweep every " + CycleTimeMs + " ms"));
            m_since = Stopwatch.StartNew();
            m_count = 0;
            return true;
        }

        /// <summary>The reporting rate caps the device measurement rate.</summary>
        public override int CycleTimeMs { get { return (int)Math.Max(5, 1000 / Math.Min(m_settings.sSpectrumSettings.fMaxReportingRateInHz, m_settings.sSpectrumSettings.fMaxDeviceMeasRateInHz)); } }

        /// <summary>The frequencies and bandwidth each value is measured at: the lines of the sweep, or the channels of the filter subsequences.</summary>
        private List<double> Frequencies(out double bandwidth)
        {
            List<double> f = new List<double>();
            SChannelFilterSequence s = m_settings.sChannelFilterSequence;
            if (s.dwCountOfSubsequences > 0)
            {
                bandwidth = s.sChannelFilterDefinition.dwCountOfFrequencies * s.sChannelFilterDefinition.dFrequencySpacingInHz;
                for (uint i = 0; i < s.dwCountOfSubsequences; i++)
                    for (uint k = 0; k < s.pSubsequences[i].dwCountOfElements; k++)
                        f.Add(s.pSubsequences[i].dFirstFrequencyInHz + k * s.pSubsequences[i].dSpacingInHz);
                return f;
            }
            uint lines = m_settings.sFrequencyDetector.dwCountOfLines;
            bandwidth = (m_settings.dStopFrequencyInHz - m_settings.dStartFrequencyInHz) / lines;
            for (uint i = 0; i < lines; i++)
                f.Add(m_settings.dStartFrequencyInHz + (i + 0.5) * bandwidth);
            return f;
        }

        public override void* Measure(ulong u64DeviceTimeIn40ns, uint dwPcTimeStampInMs)
        {
            double bw;
            List<double> freqs = Frequencies(out bw);
            SSpectrumSettings settings = m_settings.sSpectrumSettings;
            SSpectrumSettings* s = &settings;
            bool marker = m_settings.sMarker.bUseMarker != 0, markerValues = marker && m_settings.sMarker.bReturnsPowerValues != 0;
            int size = sizeof(SMeasResult) + sizeof(SMeasResult.SSpectrumResult) + sizeof(SMeasResult.SMarkerResult) + 2 * sizeof(SMeasurementRate) + (freqs.Count + 1) * sizeof(float);
            SMeasResult* r = (SMeasResult*)NativeObject.Alloc(size);
            SMeasResult.SSpectrumResult* spectrum = (SMeasResult.SSpectrumResult*)(r + 1);
            SMeasResult.SMarkerResult* mark = (SMeasResult.SMarkerResult*)(spectrum + 1);
            SMeasurementRate* rates = (SMeasurementRate*)(mark + 1);
            float* values = (float*)(rates + 2);
            r->dwPcTimeStampInMs = dwPcTimeStampInMs;
            r->pSpectrumResult = spectrum;
            spectrum->dwCount = (uint)freqs.Count;
            spectrum->pfSpectrumValuesInDBm = values;

            // the preamplifier lowers the noise figure; the attenuation raises it and the overflow level
            double attenuation = s->bAutoAttenuation != 0 ? 0 : s->bAttenuationInDb;
            double overflowLevel = (s->bPreamplifier != 0 ? -20 : -5) + attenuation;
            double noiseFigure = (s->bPreamplifier != 0 ? 7 : 17) + attenuation;
            if (s->bAutoAttenuation != 0)
            {
                double total = Scanner.PowerInBand((m_settings.dStartFrequencyInHz + m_settings.dStopFrequencyInHz) / 2, m_settings.dStopFrequencyInHz - m_settings.dStartFrequencyInHz, 0);
                while (total > overflowLevel && attenuation < 30) { attenuation += 5; overflowLevel += 5; noiseFigure += 5; }
            }
            bool overflow = false;
            int best = 0;
            for (int i = 0; i < freqs.Count; i++)
            {
                double input = Scanner.PowerInBand(freqs[i], bw, 0);
                overflow |= input > overflowLevel;
                double power = Scanner.PowerInBand(freqs[i], bw, noiseFigure) + (Session.Random.NextDouble() - 0.5) * 0.5;
                if (m_settings.sFrequencyDetector.eDetectorType != SFrequencyDetector.FrequencyDetectorType.Type.RFPOWERSCAN_FREQDET_TYPE_RMS)
                    power += 2.0;
                if (s->bLevelThreshold != 0 && power < s->fThresholdInDbm)
                    power = s->fThresholdInDbm;
                values[i] = (float)power;
                if (values[i] > values[best])
                    best = i;
            }
            r->bOverflow = (byte)(overflow ? 1 : 0);
            if (overflow)
                Session.WarnOnce(CViComReceiverListener.Warning.Type.RfLevelHigh, "RF power scan overflow at " + attenuation + " dB attenuation");
            if (marker)
            {
                // the marker sits on the strongest value
                r->pMarkerResult = mark;
                mark->dMarkerFrequencyInHz = freqs.Count > 0 ? freqs[best] : 0;
                mark->dwCount = markerValues ? 1u : 0u;
                mark->pfMarkerValuesInDBm = markerValues ? values + freqs.Count : null;
                if (markerValues)
                    values[freqs.Count] = values[best];
            }

            m_count++;
            double now = m_since.Elapsed.TotalSeconds;
            r->dwCountOfMeasurementRates = 1;
            r->pListMeasurementRates = rates;
            r->dwCountOfReportingRates = 1;
            r->pListOfReportingRates = rates + 1;
            for (int k = 0; k < 2; k++)
            {
                rates[k].eMeasRateType = SMeasurementRate.MeasRateType.Type.TOTAL;
                rates[k].dwCountOfMeasurements = m_count;
                rates[k].dEndTimeInSec = now;
                rates[k].dwMeasRateInMilliHz = (uint)(m_count * 1000 / Math.Max(now, 1e-3));
            }
            return r;
        }

        /// <summary>With the results, the tables kept from the settings go when the loader is released.</summary>
        internal override void FreeAll()
        {
            base.FreeAll();
            foreach (IntPtr o in m_owned)
                NativeObject.Free((void*)o);
            m_owned.Clear();
        }

        public override void FreeResult(void* pResult)
        {
            NativeObject.Free(pResult);
        }

        /// <summary>The spectrum values in dBm (32-bit floats, little-endian).</summary>
        public override byte[] RawBytes(void* pResult)
        {
            SMeasResult.SSpectrumResult* s = ((SMeasResult*)pResult)->pSpectrumResult;
            byte[] b = new byte[4 * s->dwCount];
            for (int i = 0; i < s->dwCount; i++)
                BitConverter.GetBytes(s->pfSpectrumValuesInDBm[i]).CopyTo(b, 4 * i);
            return b;
        }
    }
}
