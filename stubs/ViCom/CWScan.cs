// Stand-in for the vendor's native ViCom layer, CWScan technology (namespace VelreFen.ViCom.CWScan):
// its types as the wrapper reaches them (see Core.cs for how they are built), its loader and
// interface objects, and the scanner's CW scan, which measures each channel's power from the
// settings and the air (StandIn.Scanner.Emitters) and reports the measurement rates. Own code,
// written from the wrapper's callers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using VelreFen.ViCom.StandIn;

namespace VelreFen.ViCom.CWScan
{
    public struct SMeasurementTimeDetector
    {
        public struct Detector { public enum Type { PEAK = 0, RMS = 1, MINPEAK = 2, AVG = 3 } }
        public uint dwMeasTimeInNs;
        public Detector.Type eDetector;
    }

    public struct SAttenuation
    {
        public struct Attenuation { public enum Type { SMALL = 0, MEDIUM = 1, HIGH = 2 } }
        public bool bAutoAttenuation;
        public Attenuation.Type eAttenuation;
    }

    public unsafe struct SChannelFilter
    {
        public struct SFilter
        {
            public uint dwFrequencySpacingInHz;
            public uint dwCountOfSteps;
            public uint dwStartIndex;
        }
        public uint dwCountOfFilters;
        public SFilter* pFilters;
        public uint dwCountOfBufferElements;
        public float* pfTransferFunctionBuffer;
    }

    public struct SFrequencySetting
    {
        public double dCenterFrequencyInHz;
        public uint dwBandwidthInHz;
        public uint dwChannelFilterIndex;
    }

    public unsafe struct SChannelSettings
    {
        public uint dwFrontEndSelectionMask;
        public SAttenuation sAttenuation;
        public uint dwMeasRatePer1000Sec;
        public SMeasurementTimeDetector sMeasurementTimeDetector;
        public SChannelFilter sChannelFilter;
        public uint dwCount;
        public SFrequencySetting* pTableOfFrequencySetting;
    }

    public struct SSettings
    {
        public uint dwReceiverIndex;
        public SResultBufferDepth ResultBufferDepth;
        public SChannelSettings ChannelSettings;
    }

    /// <summary>The measured channels of a result, linked through pNext.</summary>
    public struct ChannelList
    {
        public unsafe struct SLinkedObject
        {
            public uint dwChannelIndex;
            public float fPowerInDBm;
            public bool bOverflow;
            public SLinkedObject* pNext;
        }
    }

    /// <summary>The measurement rates of a result, linked through pNext.</summary>
    public struct MeasurementRateList
    {
        public unsafe struct SLinkedObject
        {
            public SMeasurementRate.MeasRateType.Type eMeasRateType;
            public uint dwCountOfMeasurements;
            public double dStartTimeInSec;
            public double dEndTimeInSec;
            public uint dwMeasRateInMilliHz;
            public SLinkedObject* pNext;
        }
    }

    public unsafe struct SMeasResult
    {
        public uint dwPcTimeStampInMs;
        public uint dwCountOfChannels;
        public ChannelList.SLinkedObject* pListOfChannels;
        public uint dwCountOfMeasurementRates;
        public MeasurementRateList.SLinkedObject* pActualListMeasurementRates;
    }

    /// <summary>The CWScan result listener.</summary>
    public struct CViComCWScanInterfaceDataProcessor
    {
        /// <summary>(ushort dwScannerDataId)</summary>
        public nint m_CB_RegisterScannerId;
        public nint m_CB_RemoveScannerId;
        /// <summary>(SMeasResult* pData)</summary>
        public nint m_CB_OnScannerDataMeasured;
    }

    public unsafe struct CViComCWScanInterface
    {
        internal nint m_hImpl;
        private CwScanScanner Impl { get { return NativeObject.Get<CwScanScanner>(m_hImpl); } }

        public CViComBasicInterface* GetBasicInterface(CViComError* pError) { return (CViComBasicInterface*)Impl.Basic(pError); }
        public void GetChannelCountLimits(SRange<uint>* pLimits, CViComError* pError) { Impl.Limits(pLimits, 1, CwScanScanner.MaxChannels, 1, pError); }
        public void GetMeasRateLimits(SRange<uint>* pLimits, CViComError* pError) { Impl.Limits(pLimits, 1, 1000000, 1000, pError); }
        public void SetConfiguration(SChannelSettings* pSettings, CViComError* pError) { Impl.SetConfiguration(pSettings, pError); }
        public void GetSettings(SSettings* pSettings, CViComError* pError) { Impl.GetSettings(pSettings, pError); }
        /// <summary>The oldest result; valid until the next GetResult.</summary>
        public SMeasResult* GetResult(uint dwTimeOutInMs, CViComError* pError) { return (SMeasResult*)Impl.GetResult(dwTimeOutInMs, pError); }
        public void RegisterResultDataListener(CViComCWScanInterfaceDataProcessor* pListener, CViComError* pError) { Impl.RegisterResultDataListener(pListener, pError); }
        public void UnregisterResultDataListener(CViComCWScanInterfaceDataProcessor* pListener, CViComError* pError) { Impl.UnregisterResultDataListener(pListener, pError); }
    }

    /// <summary>The CWScan loader of the TSMW and TSME families.</summary>
    public unsafe struct ICViComTsmxLoaderCWScan
    {
        internal nint m_hImpl;

        public static ICViComTsmxLoaderCWScan* CreateTsmw() { return Create(Family.Tsmw); }
        public static ICViComTsmxLoaderCWScan* CreateTsme() { return Create(Family.Tsme); }

        private static ICViComTsmxLoaderCWScan* Create(Family family)
        {
            return (ICViComTsmxLoaderCWScan*)Session.Create(family, s => new CwScanScanner(s), t => (nint)NativeObject.Create(t));
        }

        public CViComCWScanInterface* GetInterface(CViComError* pError) { return (CViComCWScanInterface*)NativeObject.Get<Session>(m_hImpl).GetInterface(pError); }
    }

    /// <summary>The scanner's CW scan.</summary>
    internal sealed unsafe class CwScanScanner : TechnologyScanner
    {
        public const uint MaxChannels = 512;
        private SChannelSettings m_settings;
        private readonly List<IntPtr> m_owned = new List<IntPtr>();
        private Stopwatch m_since;
        private uint m_count, m_lastCount;
        private double m_lastTime;

        public CwScanScanner(Session session) : base(session)
        {
            m_settings.dwFrontEndSelectionMask = 1;
            m_settings.dwMeasRatePer1000Sec = 1000;
            m_settings.sAttenuation.bAutoAttenuation = true;
            m_settings.sAttenuation.eAttenuation = SAttenuation.Attenuation.Type.MEDIUM;
            m_settings.sMeasurementTimeDetector.dwMeasTimeInNs = 1;
            m_settings.sMeasurementTimeDetector.eDetector = SMeasurementTimeDetector.Detector.Type.RMS;
        }

        public override Technology.Type Technology { get { return ViCom.Technology.Type.CWScan; } }
        public override uint InterfaceNotFoundCode { get { return StandInCodes.INTERFACE_NOT_FOUND; } }

        public void* Basic(CViComError* pError) { return Session.GetBasicInterface(pError); }

        public void Limits(SRange<uint>* pLimits, uint min, uint max, uint def, CViComError* pError)
        {
            if (!Session.Check(pError))
                return;
            pLimits->minimum = min;
            pLimits->maximum = max;
            pLimits->defaultValue = def;
        }

        public void SetConfiguration(SChannelSettings* p, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError) || !Validate(p, pError))
                    return;
                // the scanner keeps its own copy of the tables
                foreach (IntPtr o in m_owned)
                    NativeObject.Free((void*)o);
                m_owned.Clear();
                m_settings = *p;
                m_settings.pTableOfFrequencySetting = (SFrequencySetting*)Copy(p->pTableOfFrequencySetting, (int)p->dwCount * sizeof(SFrequencySetting));
                m_settings.sChannelFilter.pFilters = (SChannelFilter.SFilter*)Copy(p->sChannelFilter.pFilters, (int)p->sChannelFilter.dwCountOfFilters * sizeof(SChannelFilter.SFilter));
                m_settings.sChannelFilter.pfTransferFunctionBuffer = (float*)Copy(p->sChannelFilter.pfTransferFunctionBuffer, (int)p->sChannelFilter.dwCountOfBufferElements * sizeof(float));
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

        private bool Validate(SChannelSettings* p, CViComError* pError)
        {
            SConnectedReceiverTable.SReceiver* rx = Session.SelectedReceiver;
            if (p->dwFrontEndSelectionMask == 0 || (p->dwFrontEndSelectionMask & ~rx->dwAvailableFrontEndMask) != 0)
                return StandInCodes.Fail(pError, StandInCodes.FRONTEND_OUT_OF_RANGE, "front end mask 0x" + p->dwFrontEndSelectionMask.ToString("X") + " not within 0x" + rx->dwAvailableFrontEndMask.ToString("X"));
            if (p->sAttenuation.eAttenuation < SAttenuation.Attenuation.Type.SMALL || p->sAttenuation.eAttenuation > SAttenuation.Attenuation.Type.HIGH)
                return StandInCodes.Fail(pError, 11, "unknown attenuation " + p->sAttenuation.eAttenuation);
            if (p->dwMeasRatePer1000Sec < 1 || p->dwMeasRatePer1000Sec > 1000000)
                return StandInCodes.Fail(pError, 18, "measurement rate " + p->dwMeasRatePer1000Sec + " per 1000 s out of range 1..1000000");
            if (p->sMeasurementTimeDetector.dwMeasTimeInNs < 1 || p->sMeasurementTimeDetector.dwMeasTimeInNs > 1000000000)
                return StandInCodes.Fail(pError, 12, "measurement time " + p->sMeasurementTimeDetector.dwMeasTimeInNs + " ns out of range");
            if (p->sMeasurementTimeDetector.eDetector < SMeasurementTimeDetector.Detector.Type.PEAK || p->sMeasurementTimeDetector.eDetector > SMeasurementTimeDetector.Detector.Type.AVG)
                return StandInCodes.Fail(pError, 14, "unknown detector " + p->sMeasurementTimeDetector.eDetector);
            SChannelFilter* f = &p->sChannelFilter;
            for (uint i = 0; i < f->dwCountOfFilters; i++)
                if (f->pFilters == null || f->pFilters[i].dwCountOfSteps == 0 || f->pFilters[i].dwStartIndex + f->pFilters[i].dwCountOfSteps > f->dwCountOfBufferElements || f->pfTransferFunctionBuffer == null)
                    return StandInCodes.Fail(pError, 19, "channel filter " + i + " does not fit the transfer function buffer of " + f->dwCountOfBufferElements + " elements");
            if (p->dwCount < 1 || p->dwCount > MaxChannels || p->pTableOfFrequencySetting == null)
                return StandInCodes.Fail(pError, 7, "channel count " + p->dwCount + " out of range 1.." + MaxChannels);
            SFrequencySetting* t = p->pTableOfFrequencySetting;
            for (uint i = 0; i < p->dwCount; i++)
            {
                if (t[i].dCenterFrequencyInHz < rx->ListOfFrequencyBands[0].minimum || t[i].dCenterFrequencyInHz > rx->ListOfFrequencyBands[0].maximum)
                    return StandInCodes.Fail(pError, 8, "frequency " + i + " (" + t[i].dCenterFrequencyInHz + " Hz) out of range");
                if (i > 0 && t[i].dCenterFrequencyInHz <= t[i - 1].dCenterFrequencyInHz)
                    return StandInCodes.Fail(pError, 9, "frequency " + i + " not in ascending order");
                if (t[i].dwBandwidthInHz != uint.MaxValue && (t[i].dwBandwidthInHz < 1000 || t[i].dwBandwidthInHz > 20000000))
                    return StandInCodes.Fail(pError, 10, "bandwidth " + t[i].dwBandwidthInHz + " Hz out of range 1000..20000000 Hz");
                if (t[i].dwChannelFilterIndex != uint.MaxValue && t[i].dwChannelFilterIndex >= f->dwCountOfFilters)
                    return StandInCodes.Fail(pError, 19, "channel filter index " + t[i].dwChannelFilterIndex + " of frequency " + i + " names no filter");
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
                pSettings->ChannelSettings = m_settings;
            }
        }

        public override bool Prepare(List<KeyValuePair<SMessage.MessageType.Type, string>> messages, CViComError* pError)
        {
            if (m_settings.dwCount == 0)
                return StandInCodes.Fail(pError, 17, "no frequency table set");
            messages.Add(new KeyValuePair<SMessage.MessageType.Type, string>(SMessage.MessageType.Type.INFO,
                "CW scan: " + m_settings.dwCount + " channels, one scan every " + CycleTimeMs + " ms"));
            m_since = Stopwatch.StartNew();
            m_count = m_lastCount = 0;
            m_lastTime = 0;
            return true;
        }

        public override int CycleTimeMs { get { return (int)Math.Max(5, 1000000.0 / Math.Max(1, m_settings.dwMeasRatePer1000Sec)); } }

        // per attenuation: noise figure and the level at which the A/D converter overflows, in dB(m)
        private static readonly double[] s_noiseFigure = { 7, 17, 27 };
        private static readonly double[] s_overflow = { -25, -10, 0 };

        /// <summary>The bandwidth a channel is measured with: its filter's span, its own, or 200 kHz.</summary>
        private double Bandwidth(SFrequencySetting* t)
        {
            if (t->dwChannelFilterIndex != uint.MaxValue)
            {
                SChannelFilter.SFilter* f = &m_settings.sChannelFilter.pFilters[t->dwChannelFilterIndex];
                return (double)f->dwFrequencySpacingInHz * f->dwCountOfSteps;
            }
            return t->dwBandwidthInHz != uint.MaxValue ? t->dwBandwidthInHz : 200e3;
        }

        public override void* Measure(ulong u64DeviceTimeIn40ns, uint dwPcTimeStampInMs)
        {
            uint count = m_settings.dwCount;
            SMeasResult* r = (SMeasResult*)NativeObject.Alloc(sizeof(SMeasResult) + (int)count * sizeof(ChannelList.SLinkedObject) + 2 * sizeof(MeasurementRateList.SLinkedObject));
            ChannelList.SLinkedObject* list = (ChannelList.SLinkedObject*)(r + 1);
            MeasurementRateList.SLinkedObject* rates = (MeasurementRateList.SLinkedObject*)(list + count);
            r->dwPcTimeStampInMs = dwPcTimeStampInMs;
            r->dwCountOfChannels = count;
            r->pListOfChannels = list;
            for (uint i = 0; i < count; i++)
            {
                SFrequencySetting* t = &m_settings.pTableOfFrequencySetting[i];
                double bw = Bandwidth(t);
                int att = (int)m_settings.sAttenuation.eAttenuation;
                // Levels, automatic attenuation steps and overflow flags come from the simulated
                // emitters, the fixed three-entry noise-figure and overflow tables, and
                // pseudo-random spread. The real receiver measures its RF input, so none of this
                // reflects how the real scan chooses attenuation or reports power.
                double input = Scanner.PowerInBand(t->dCenterFrequencyInHz, bw, 0);
                while (m_settings.sAttenuation.bAutoAttenuation && input > s_overflow[att] && att < 2)
                    att++;
                double power = Scanner.PowerInBand(t->dCenterFrequencyInHz, bw, s_noiseFigure[att]);
                // the spread of a reading shrinks with the measurement time
                double spread = 3.0 / Math.Sqrt(Math.Max(1, m_settings.sMeasurementTimeDetector.dwMeasTimeInNs / 10000.0));
                power += (Session.Random.NextDouble() - 0.5) * spread;
                switch (m_settings.sMeasurementTimeDetector.eDetector)
                {
                    case SMeasurementTimeDetector.Detector.Type.PEAK: power += 3.0 + spread; break;
                    case SMeasurementTimeDetector.Detector.Type.MINPEAK: power -= 3.0 + spread; break;
                    case SMeasurementTimeDetector.Detector.Type.AVG: power -= 1.0; break;
                }
                list[i].dwChannelIndex = i;
                list[i].fPowerInDBm = (float)power;
                list[i].bOverflow = input > s_overflow[att];
                list[i].pNext = i + 1 < count ? &list[i + 1] : null;
                if (list[i].bOverflow)
                    Session.WarnOnce(CViComReceiverListener.Warning.Type.RfLevelHigh, "A/D converter overflow at " + t->dCenterFrequencyInHz + " Hz");
            }
            // the rates since the start and since the last result
            m_count++;
            // Both rates count calls of this method, measured against a PC stopwatch that Prepare
            // starts. A receiver reports scans it actually made, so these rates follow the
            // caller's polling rather than any device timing.
            double now = m_since.Elapsed.TotalSeconds;
            r->dwCountOfMeasurementRates = 2;
            r->pActualListMeasurementRates = rates;
            rates[0].eMeasRateType = SMeasurementRate.MeasRateType.Type.TOTAL;
            rates[0].dwCountOfMeasurements = m_count;
            rates[0].dEndTimeInSec = now;
            rates[0].dwMeasRateInMilliHz = (uint)(m_count * 1000 / Math.Max(now, 1e-3));
            rates[0].pNext = &rates[1];
            rates[1].eMeasRateType = SMeasurementRate.MeasRateType.Type.RECENT;
            rates[1].dwCountOfMeasurements = m_count - m_lastCount;
            rates[1].dStartTimeInSec = m_lastTime;
            rates[1].dEndTimeInSec = now;
            rates[1].dwMeasRateInMilliHz = (uint)((m_count - m_lastCount) * 1000 / Math.Max(now - m_lastTime, 1e-3));
            m_lastCount = m_count;
            m_lastTime = now;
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

        /// <summary>Per channel its index and power in dBm/100 (little-endian).</summary>
        public override byte[] RawBytes(void* pResult)
        {
            SMeasResult* r = (SMeasResult*)pResult;
            byte[] b = new byte[6 * r->dwCountOfChannels];
            ChannelList.SLinkedObject* p = r->pListOfChannels;
            for (int i = 0; p != null; i++, p = p->pNext)
            {
                BitConverter.GetBytes((ushort)p->dwChannelIndex).CopyTo(b, 6 * i);
                BitConverter.GetBytes((int)Math.Round(p->fPowerInDBm * 100)).CopyTo(b, 6 * i + 2);
            }
            return b;
        }
    }
}

namespace VelreFen.ViCom.StandIn
{
    /// <summary>Error codes and the failing helper the technologies of the stand-in share.</summary>
    internal static unsafe class StandInCodes
    {
        public const uint INTERFACE_NOT_FOUND = 125;
        public const uint FRONTEND_OUT_OF_RANGE = 134;

        public static bool Fail(CViComError* pError, uint code, string text)
        {
            NativeObject.SetError(pError, code, text);
            return false;
        }
    }
}
