// Stand-in for the vendor's native ViCom layer, ACD technology (namespace VelreFen.ViCom.ACD): its
// types as the wrapper reaches them (see Core.cs), its loader and interface objects, and the
// scanner's automatic channel detection, which reports the signals and cells on the air
// (StandIn.Scanner.Emitters, StandIn.Cells) of the configured technologies and bands. Own code,
// written from the wrapper's callers.
using System;
using System.Collections.Generic;
using VelreFen.ViCom.StandIn;

namespace VelreFen.ViCom.ACD
{
    public struct STechnologySettings
    {
        public Technology.Type enTechnology;
        public ulong u64BandIdMask1;
        public ulong u64BandIdMask2;
        public ulong u64BandIdMask3;
    }

    public unsafe struct SAcdSettings
    {
        public struct MeasurementMode { public enum Type { SIMPLE = 1, SMART = 2 } }
        public struct NrMode { public enum Type { AUTO = 1, ALLOFFR = 2, ALL = 3 } }
        public struct Sensitivity { public enum Type { FAIR = 1, GOOD = 2, EXCELLENT = 3 } }
        public uint dwCount;
        public STechnologySettings* paTechnologies;
        public MeasurementMode.Type enMeasurementMode;
        public NrMode.Type enNrMode;
        public Sensitivity.Type enSensitivity;
        public uint dwNumberOfTrialsPerChannel;
        public uint dwMinimumDetectedBwInHz;
        public uint dwFrontEndSelectionMask;
    }

    public struct SSettings
    {
        public SResultBufferDepth ResultBufferDepth;
        /// <summary>Its paTechnologies stays the stand-in's.</summary>
        public SAcdSettings AcdSettings;
    }

    public unsafe struct SMeasResult
    {
        public unsafe struct SChannel
        {
            public struct State { public enum Type { PENDING = 1, SCANNING = 2, DETECTED = 3 } }
            public struct Direction { public enum Type { DOWNLINK = 1, UPLINK = 2 } }
            public struct NetworkOperator
            {
                public ushort wMCC;
                public ushort wMNC;
            }
            public ulong u64FrequencyInHz;
            public State.Type enState;
            /// <summary>Each pointer is null when the value is not known.</summary>
            public Technology.Type* penTechnology;
            public ushort* pwBandId;
            public uint* pdwBandwidthInHz;
            public bool bBandwidthConfirmed;
            public float* pfRssiInDBm;
            public uint* pdwPcTimeStampInMs;
            public NetworkOperator* pNetworkOperator;
            public Direction.Type enDirection;
        }
        public uint dwPcTimeStampInMs;
        public uint dwCountOfChannels;
        public SChannel* ListOfChannels;
    }

    /// <summary>The ACD result listener.</summary>
    public struct CViComAcdInterfaceDataProcessor
    {
        public nint m_CB_RegisterScannerId;
        public nint m_CB_RemoveScannerId;
        /// <summary>(SMeasResult* pData)</summary>
        public nint m_CB_OnScannerDataMeasured;
    }

    public unsafe struct CViComAcdInterface
    {
        internal nint m_hImpl;
        private AcdScanner Impl { get { return NativeObject.Get<AcdScanner>(m_hImpl); } }

        public CViComBasicInterface* GetBasicInterface(CViComError* pError) { return (CViComBasicInterface*)Impl.Session0.GetBasicInterface(pError); }
        public void GetTechnologyCountLimits(SRange<uint>* pLimits, CViComError* pError) { Impl.GetTechnologyCountLimits(pLimits, pError); }
        public void SetConfiguration(SAcdSettings* pSettings, CViComError* pError) { Impl.SetConfiguration(pSettings, pError); }
        public void GetSettings(SSettings* pSettings, CViComError* pError) { Impl.GetSettings(pSettings, pError); }
        public SMeasResult* GetResult(uint dwTimeOutInMs, CViComError* pError) { return (SMeasResult*)Impl.GetResult(dwTimeOutInMs, pError); }
        public void RegisterResultDataListener(CViComAcdInterfaceDataProcessor* pListener, CViComError* pError) { Impl.RegisterResultDataListener(pListener, pError); }
        public void UnregisterResultDataListener(CViComAcdInterfaceDataProcessor* pListener, CViComError* pError) { Impl.UnregisterResultDataListener(pListener, pError); }
    }

    /// <summary>The ACD loader of the TSMW and TSME families.</summary>
    public unsafe struct ICViComTsmwLoaderAcd
    {
        internal nint m_hImpl;

        /// <summary>A loader for the receiver family eReceiver (TSMW or TSME).</summary>
        public static ICViComTsmwLoaderAcd* Create(Receiver.Type eReceiver)
        {
            return (ICViComTsmwLoaderAcd*)Session.Create(eReceiver == Receiver.Type.TSMW ? Family.Tsmw : Family.Tsme, s => new AcdScanner(s), t => (nint)NativeObject.Create(t));
        }

        public CViComAcdInterface* GetInterface(CViComError* pError) { return (CViComAcdInterface*)NativeObject.Get<Session>(m_hImpl).GetInterface(pError); }
    }

    /// <summary>The scanner's automatic channel detection.</summary>
    internal sealed unsafe class AcdScanner : TechnologyScanner
    {
        private const uint MaxTechnologies = 8;
        private SAcdSettings m_settings;
        private STechnologySettings[] m_technologies = new STechnologySettings[0];
        private STechnologySettings* m_technologiesOut;
        private bool m_configured;
        // per frequency: how many scans saw it, and when it was first detected
        private readonly Dictionary<ulong, uint> m_seen = new Dictionary<ulong, uint>();

        public AcdScanner(Session session) : base(session)
        {
            m_settings.enMeasurementMode = SAcdSettings.MeasurementMode.Type.SMART;
            m_settings.enNrMode = SAcdSettings.NrMode.Type.AUTO;
            m_settings.enSensitivity = SAcdSettings.Sensitivity.Type.GOOD;
            m_settings.dwNumberOfTrialsPerChannel = 1;
            m_settings.dwMinimumDetectedBwInHz = 1400000;
            m_settings.dwFrontEndSelectionMask = 1;
        }

        internal Session Session0 { get { return Session; } }
        public override Technology.Type Technology { get { return ViCom.Technology.Type.ACD; } }
        public override uint InterfaceNotFoundCode { get { return 30002; } }

        public void GetTechnologyCountLimits(SRange<uint>* pLimits, CViComError* pError)
        {
            if (!Session.Check(pError))
                return;
            pLimits->minimum = 1;
            pLimits->maximum = MaxTechnologies;
            pLimits->defaultValue = 1;
        }

        private static bool Fail(CViComError* pError, uint code, string text)
        {
            NativeObject.SetError(pError, code, text);
            return false;
        }

        private static bool Supported(Technology.Type t)
        {
            return t == ViCom.Technology.Type.GSM || t == ViCom.Technology.Type.WCDMA || t == ViCom.Technology.Type.CDMA
                || t == ViCom.Technology.Type.LTE || t == ViCom.Technology.Type.NR || t == ViCom.Technology.Type.IOT;
        }

        public void SetConfiguration(SAcdSettings* s, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                if (s->dwCount < 1 || s->dwCount > MaxTechnologies || s->paTechnologies == null)
                { Fail(pError, 30004, "technology count " + s->dwCount + " out of range 1.." + MaxTechnologies); return; }
                for (uint i = 0; i < s->dwCount; i++)
                    if (!Supported(s->paTechnologies[i].enTechnology))
                    { Fail(pError, 30008, "technology " + s->paTechnologies[i].enTechnology + " is not detected by the ACD"); return; }
                if (s->enMeasurementMode != SAcdSettings.MeasurementMode.Type.SIMPLE && s->enMeasurementMode != SAcdSettings.MeasurementMode.Type.SMART)
                { Fail(pError, 30005, "unknown measurement mode " + s->enMeasurementMode); return; }
                if (s->enSensitivity < SAcdSettings.Sensitivity.Type.FAIR || s->enSensitivity > SAcdSettings.Sensitivity.Type.EXCELLENT)
                { Fail(pError, 30006, "unknown sensitivity " + s->enSensitivity); return; }
                if (s->dwNumberOfTrialsPerChannel < 1 || s->dwNumberOfTrialsPerChannel > 10)
                { Fail(pError, 30007, "trials per channel " + s->dwNumberOfTrialsPerChannel + " out of range 1..10"); return; }
                if (s->enNrMode < SAcdSettings.NrMode.Type.AUTO || s->enNrMode > SAcdSettings.NrMode.Type.ALL
                    || s->dwFrontEndSelectionMask == 0 || (s->dwFrontEndSelectionMask & ~Session.SelectedReceiver->dwAvailableFrontEndMask) != 0)
                { Fail(pError, 30010, "invalid NR mode or front end selection mask " + s->dwFrontEndSelectionMask); return; }
                m_settings = *s;
                m_technologies = new STechnologySettings[s->dwCount];
                for (uint i = 0; i < s->dwCount; i++)
                    m_technologies[i] = s->paTechnologies[i];
                m_settings.paTechnologies = null;
                m_configured = true;
                m_seen.Clear();
            }
        }

        public void GetSettings(SSettings* pSettings, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                NativeObject.Free(m_technologiesOut);
                m_technologiesOut = (STechnologySettings*)NativeObject.Alloc(Math.Max(1, m_technologies.Length) * sizeof(STechnologySettings));
                for (int i = 0; i < m_technologies.Length; i++)
                    m_technologiesOut[i] = m_technologies[i];
                pSettings->ResultBufferDepth.dwValue = Session.ResultBufferDepth;
                pSettings->AcdSettings = m_settings;
                pSettings->AcdSettings.dwCount = (uint)m_technologies.Length;
                pSettings->AcdSettings.paTechnologies = m_technologiesOut;
            }
        }

        public override bool Prepare(List<KeyValuePair<SMessage.MessageType.Type, string>> messages, CViComError* pError)
        {
            if (!m_configured)
                return Fail(pError, 30003, "no ACD settings set");
            m_seen.Clear();
            messages.Add(new KeyValuePair<SMessage.MessageType.Type, string>(SMessage.MessageType.Type.INFO, "ACD: " + m_technologies.Length + " technologies, one scan every " + CycleTimeMs + " ms"));
            return true;
        }

        /// <summary>A scan takes longer with more trials per channel and a better sensitivity.</summary>
        public override int CycleTimeMs { get { return (int)(20 * m_settings.dwNumberOfTrialsPerChannel * (int)m_settings.enSensitivity); } }

        private bool BandSelected(Technology.Type t, ushort band)
        {
            foreach (STechnologySettings s in m_technologies)
            {
                if (s.enTechnology != t || band == 0)
                    continue;
                ulong mask = band <= 64 ? s.u64BandIdMask1 : band <= 128 ? s.u64BandIdMask2 : band <= 192 ? s.u64BandIdMask3 : 0;
                if ((mask >> ((band - 1) % 64) & 1) != 0)
                    return true;
            }
            return false;
        }

        private struct Found
        {
            public double fHz, bwHz;
            public Technology.Type tech;
            public Cell cell;
        }

        /// <summary>The technology a signal without cell information is taken for, from its bandwidth.</summary>
        private static Technology.Type Classify(double bwHz)
        {
            if (bwHz <= 300e3) return ViCom.Technology.Type.GSM;
            if (bwHz <= 1.3e6) return ViCom.Technology.Type.CDMA;
            if (Math.Abs(bwHz - 3.84e6) < 1e3 || Math.Abs(bwHz - 5e6) < 1e3) return ViCom.Technology.Type.WCDMA;
            return ViCom.Technology.Type.LTE;
        }

        public override void* Measure(ulong u64DeviceTimeIn40ns, uint dwPcTimeStampInMs)
        {
            List<Found> found = new List<Found>();
            lock (Scanner.Emitters)
                foreach (Emitter e in Scanner.Emitters)
                    found.Add(new Found { fHz = e.dCenterFrequencyInHz, bwHz = e.dBandwidthInHz, tech = Classify(e.dBandwidthInHz) });
            lock (Cells.OnAir)
                foreach (Cell c in Cells.OnAir)
                    if (!found.Exists(f => f.fHz == c.dCenterFrequencyInHz && f.cell != null))
                        found.Add(new Found { fHz = c.dCenterFrequencyInHz, bwHz = c.dBandwidthInHz, tech = c.eTechnology, cell = c });
            double threshold = m_settings.enSensitivity == SAcdSettings.Sensitivity.Type.FAIR ? -95 : m_settings.enSensitivity == SAcdSettings.Sensitivity.Type.GOOD ? -105 : -115;
            List<Found> report = new List<Found>();
            foreach (Found f in found)
            {
                ushort band = Cell.BandOf(f.fHz);
                if (!BandSelected(f.tech, band) || f.bwHz < m_settings.dwMinimumDetectedBwInHz)
                    continue;
                if (f.tech == ViCom.Technology.Type.NR && m_settings.enNrMode == SAcdSettings.NrMode.Type.ALLOFFR && f.fHz > 7.125e9)
                    continue;
                if (Scanner.PowerInBand(f.fHz, f.bwHz, 7) < threshold && (f.cell == null || f.cell.dPowerInDBm < threshold))
                    continue;
                report.Add(f);
            }
            int n = report.Count;
            int one = sizeof(SMeasResult.SChannel) + sizeof(Technology.Type) + 2 * sizeof(uint) + sizeof(float) + sizeof(SMeasResult.SChannel.NetworkOperator) + 8;
            SMeasResult* r = (SMeasResult*)NativeObject.Alloc(sizeof(SMeasResult) + n * one);
            r->dwPcTimeStampInMs = dwPcTimeStampInMs;
            r->dwCountOfChannels = (uint)n;
            SMeasResult.SChannel* ch = (SMeasResult.SChannel*)(r + 1);
            r->ListOfChannels = n > 0 ? ch : null;
            byte* extra = (byte*)(ch + n);
            for (int i = 0; i < n; i++, extra += one - sizeof(SMeasResult.SChannel))
            {
                Found f = report[i];
                ulong key = (ulong)f.fHz;
                uint seen;
                m_seen.TryGetValue(key, out seen);
                m_seen[key] = ++seen;
                uint needed = m_settings.dwNumberOfTrialsPerChannel + (m_settings.enMeasurementMode == SAcdSettings.MeasurementMode.Type.SMART ? 1u : 0u);
                ch[i].u64FrequencyInHz = key;
                ch[i].enState = seen >= needed ? SMeasResult.SChannel.State.Type.DETECTED : seen == 1 ? SMeasResult.SChannel.State.Type.PENDING : SMeasResult.SChannel.State.Type.SCANNING;
                ch[i].enDirection = SMeasResult.SChannel.Direction.Type.DOWNLINK;
                if (ch[i].enState != SMeasResult.SChannel.State.Type.DETECTED)
                    continue;
                ch[i].penTechnology = (Technology.Type*)extra;
                *ch[i].penTechnology = f.tech;
                ch[i].pwBandId = (ushort*)(extra + 4);
                *ch[i].pwBandId = Cell.BandOf(f.fHz);
                ch[i].pdwBandwidthInHz = (uint*)(extra + 8);
                *ch[i].pdwBandwidthInHz = (uint)f.bwHz;
                // a bandwidth is confirmed once it was seen as often as the trials ask
                ch[i].bBandwidthConfirmed = seen >= 2 * m_settings.dwNumberOfTrialsPerChannel;
                ch[i].pfRssiInDBm = (float*)(extra + 12);
                *ch[i].pfRssiInDBm = (float)(f.cell != null ? 10 * Math.Log10(Math.Pow(10, Scanner.PowerInBand(f.fHz, f.bwHz, 7) / 10) + Math.Pow(10, f.cell.dPowerInDBm / 10)) : Scanner.PowerInBand(f.fHz, f.bwHz, 7));
                if (seen == needed)
                {
                    ch[i].pdwPcTimeStampInMs = (uint*)(extra + 16);
                    *ch[i].pdwPcTimeStampInMs = dwPcTimeStampInMs;
                }
                if (f.cell != null)
                {
                    ch[i].pNetworkOperator = (SMeasResult.SChannel.NetworkOperator*)(extra + 20);
                    ch[i].pNetworkOperator->wMCC = f.cell.wMCC;
                    ch[i].pNetworkOperator->wMNC = f.cell.wMNC;
                }
            }
            return r;
        }

        internal override void FreeAll()
        {
            base.FreeAll();
            NativeObject.Free(m_technologiesOut);
            m_technologiesOut = null;
        }

        public override void FreeResult(void* pResult)
        {
            NativeObject.Free(pResult);
        }

        /// <summary>Per channel its frequency in kHz and state.</summary>
        public override byte[] RawBytes(void* pResult)
        {
            SMeasResult* r = (SMeasResult*)pResult;
            byte[] b = new byte[5 * r->dwCountOfChannels];
            for (int i = 0; i < r->dwCountOfChannels; i++)
            {
                BitConverter.GetBytes((uint)(r->ListOfChannels[i].u64FrequencyInHz / 1000)).CopyTo(b, 5 * i);
                b[5 * i + 4] = (byte)r->ListOfChannels[i].enState;
            }
            return b;
        }
    }
}
