// Stand-in for the vendor's native ViCom layer, LTE technology (namespace VelreFen.ViCom.LTE), and
// the cells on the air that the LTE, NR, IOT, ACD and FastACD measurements of the scanner see
// (StandIn.Cells). Own code, written from the wrapper's callers.
using System;
using System.Collections.Generic;
using VelreFen.ViCom.StandIn;

namespace VelreFen.ViCom.StandIn
{
    /// <summary>A base station cell on the air, seen by the cell technologies (LTE, NR, IOT) and the ACDs.</summary>
    public sealed class Cell
    {
        public Technology.Type eTechnology;
        public double dCenterFrequencyInHz;
        public double dBandwidthInHz;
        /// <summary>The physical cell id (LTE, NR: 0..1007 for NR, 0..503 for LTE and IOT).</summary>
        public ushort wPhysicalCellId;
        /// <summary>The cell's total power at the antenna.</summary>
        public double dPowerInDBm;
        public ushort wMCC;
        public ushort wMNC;
        public uint dwCellIdentity;
        public ushort wTrackingAreaCode;

        public Cell(Technology.Type technology, double centerFrequencyInHz, double bandwidthInHz, ushort pci, double powerInDBm, ushort mcc, ushort mnc, uint cellIdentity, ushort tac)
        {
            eTechnology = technology;
            dCenterFrequencyInHz = centerFrequencyInHz;
            dBandwidthInHz = bandwidthInHz;
            wPhysicalCellId = pci;
            dPowerInDBm = powerInDBm;
            wMCC = mcc;
            wMNC = mnc;
            dwCellIdentity = cellIdentity;
            wTrackingAreaCode = tac;
        }

        /// <summary>The band (3GPP numbering, shared by LTE, NR, IOT, WCDMA and GSM here) a downlink frequency lies in, 0 for none.</summary>
        public static ushort BandOf(double frequencyInHz)
        {
            double mhz = frequencyInHz / 1e6;
            for (int i = 0; i < s_bands.Length; i += 3)
                if (mhz >= s_bands[i + 1] && mhz <= s_bands[i + 2])
                    return (ushort)s_bands[i];
            return 0;
        }

        /// <summary>The downlink range of a band in Hz, or false.</summary>
        public static bool BandRange(uint band, out double loHz, out double hiHz)
        {
            for (int i = 0; i < s_bands.Length; i += 3)
                if (s_bands[i] == band)
                {
                    loHz = s_bands[i + 1] * 1e6;
                    hiHz = s_bands[i + 2] * 1e6;
                    return true;
                }
            loHz = hiHz = 0;
            return false;
        }

        // band, downlink low and high edge in MHz
        private static readonly double[] s_bands = { 1, 2110, 2170, 3, 1805, 1880, 7, 2620, 2690, 8, 925, 960, 20, 791, 821, 78, 3300, 3800 };
    }

    public static class Cells
    {
        /// <summary>The cells on the air.</summary>
        public static readonly List<Cell> OnAir = new List<Cell>
        {
            new Cell(Technology.Type.LTE, 1815.0e6, 20e6, 101, -58.0, 262, 1, 0x1A2B301, 4711),
            new Cell(Technology.Type.LTE, 1815.0e6, 20e6, 202, -71.0, 262, 1, 0x1A2B402, 4711),
            new Cell(Technology.Type.LTE, 806.0e6, 10e6, 7, -66.0, 262, 2, 0x0C0FFEE, 815),
            new Cell(Technology.Type.NR, 3650.4e6, 100e6, 500, -61.0, 262, 3, 0x4E5001, 99),
            new Cell(Technology.Type.IOT, 800.1e6, 180e3, 33, -83.0, 262, 2, 0x0C0FF33, 815),
        };

        /// <summary>The cells of a technology whose center frequency lies within toleranceInHz of frequencyInHz.</summary>
        public static List<Cell> At(Technology.Type technology, double frequencyInHz, double toleranceInHz)
        {
            List<Cell> found = new List<Cell>();
            lock (OnAir)
                foreach (Cell c in OnAir)
                    if (c.eTechnology == technology && Math.Abs(c.dCenterFrequencyInHz - frequencyInHz) <= toleranceInHz)
                        found.Add(c);
            return found;
        }

        /// <summary>The cells of a technology within [loHz, hiHz].</summary>
        public static List<Cell> In(Technology.Type technology, double loHz, double hiHz)
        {
            List<Cell> found = new List<Cell>();
            lock (OnAir)
                foreach (Cell c in OnAir)
                    if (c.eTechnology == technology && c.dCenterFrequencyInHz >= loHz && c.dCenterFrequencyInHz <= hiHz)
                        found.Add(c);
            return found;
        }
    }
}

namespace VelreFen.ViCom.StandIn
{
    /// <summary>
    /// What the cell technologies (LTE, NR, IOT) share: their channels (the configured frequencies
    /// and those added later), the demodulation requests and the L3 decoder of the bit streams the
    /// demodulator hands out, and the native memory of each result.
    /// </summary>
    internal abstract unsafe class CellScanner : TechnologyScanner
    {
        internal sealed class Channel
        {
            public double dFrequencyInHz;
            public bool bIsEnabled = true;
            public double dRateInHz;
            public int iFrameStructure;
            public int iMode;
        }

        internal sealed class Request
        {
            public uint dwChannelIndex;
            public int iPdu;
            public int iMode;
            public uint dwBtsId;
            public ushort wRepetitionTimeOutInMs;
            public uint dwLastMs;
            public bool bDone;
        }

        protected readonly List<Channel> Channels = new List<Channel>();
        protected readonly List<Request> Requests = new List<Request>();
        protected bool Configured;
        protected short SinrThresholdDB100;
        private readonly Dictionary<IntPtr, List<IntPtr>> m_blocks = new Dictionary<IntPtr, List<IntPtr>>();
        private List<IntPtr> m_current;
        private readonly List<IntPtr> m_settingsBlocks = new List<IntPtr>();
        private void* m_l3Result;
        private sbyte* m_l3Text;
        private int m_next;

        protected CellScanner(Session session) : base(session) { }

        // the technology's error codes
        protected abstract uint ChannelIndexCode { get; }
        protected abstract uint PduCode { get; }
        protected abstract uint DemodModeCode { get; }
        protected abstract uint L3ErrorCode { get; }
        protected abstract uint L3UnknownCode { get; }
        protected abstract uint L3EmptyCode { get; }
        protected abstract uint TableNotSetCode { get; }
        /// <summary>The PDU numbers of MIB and SIB1, the first and last demodulated PDU of the technology.</summary>
        protected abstract int Mib { get; }
        protected abstract int LastPdu { get; }
        protected abstract Technology.Type CellTechnology { get; }

        internal Session Session0 { get { return Session; } }
        public override uint InterfaceNotFoundCode { get { return 125; } }

        protected static bool Fail(CViComError* pError, uint code, string text)
        {
            NativeObject.SetError(pError, code, text);
            return false;
        }

        /// <summary>Runs change under the session's lock while connected.</summary>
        protected bool Locked(CViComError* pError, Func<bool> change)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return false;
                return change();
            }
        }

        public void Limits(SRange<uint>* p, uint min, uint max, uint def, CViComError* pError) { if (Session.Check(pError)) { p->minimum = min; p->maximum = max; p->defaultValue = def; } }
        public void Limits(SRange<double>* p, double min, double max, double def, CViComError* pError) { if (Session.Check(pError)) { p->minimum = min; p->maximum = max; p->defaultValue = def; } }
        public void Limits(SRange<short>* p, short min, short max, short def, CViComError* pError) { if (Session.Check(pError)) { p->minimum = min; p->maximum = max; p->defaultValue = def; } }

        /// <summary>Measures these channels from now on (FastACD hands over what it detected).</summary>
        internal void Follow(List<Channel> channels)
        {
            Channels.Clear();
            Channels.AddRange(channels);
            Configured = true;
        }

        /// <summary>A channel for a frequency; its index is returned.</summary>
        public uint AddChannel(double frequencyInHz, int frameStructure, int mode, CViComError* pError)
        {
            uint index = uint.MaxValue;
            Locked(pError, () =>
            {
                if (!Configured)
                    return Fail(pError, TableNotSetCode, "no channel settings set");
                if (!FrequencyOk(frequencyInHz, pError) || !ChannelKindOk(frameStructure, mode, pError))
                    return false;
                Channels.Add(new Channel { dFrequencyInHz = frequencyInHz, iFrameStructure = frameStructure, iMode = mode, dRateInHz = 1000.0 / CycleTimeMs });
                index = (uint)Channels.Count - 1;
                return true;
            });
            return index;
        }

        protected abstract bool FrequencyOk(double frequencyInHz, CViComError* pError);
        /// <summary>Checks an added channel's frame structure and mode (SSB pattern, operation mode).</summary>
        protected abstract bool ChannelKindOk(int frameStructure, int mode, CViComError* pError);

        protected bool ChannelOk(uint index, CViComError* pError)
        {
            return index < Channels.Count || Fail(pError, ChannelIndexCode, "channel index " + index + " out of range (count " + Channels.Count + ")");
        }

        public void ModifyChannel(uint index, bool enabled, CViComError* pError)
        {
            Locked(pError, () =>
            {
                if (!ChannelOk(index, pError))
                    return false;
                Channels[(int)index].bIsEnabled = enabled;
                return true;
            });
        }

        public bool GetChannel(uint index, out Channel channel, CViComError* pError)
        {
            Channel c = null;
            bool ok = Locked(pError, () =>
            {
                if (!ChannelOk(index, pError))
                    return false;
                c = Channels[(int)index];
                return true;
            });
            channel = c;
            return ok;
        }

        /// <summary>Checks and queues demodulation requests (pdu, mode) for channels.</summary>
        protected bool AddRequests(List<Request> requests, bool replace, CViComError* pError)
        {
            foreach (Request r in requests)
            {
                if (r.dwChannelIndex >= Channels.Count)
                    return Fail(pError, ChannelIndexCode, "demodulation request for channel " + r.dwChannelIndex + " of " + Channels.Count);
                if (r.iPdu < Mib || r.iPdu > LastPdu)
                    return Fail(pError, PduCode, "PDU " + r.iPdu + " can't be demodulated");
                if (!ModeOk(r.iMode))
                    return Fail(pError, DemodModeCode, "unknown demodulation mode " + r.iMode);
            }
            if (replace)
                Requests.Clear();
            foreach (Request r in requests)
            {
                // CHANNEL_RESET drops what the channel has pending
                if (r.iMode == 6)
                    Requests.RemoveAll(x => x.dwChannelIndex == r.dwChannelIndex);
                else
                    Requests.Add(r);
            }
            return true;
        }

        /// <summary>ONCE, ON_CMD, REPETITION, BTS and CHANNEL_RESET; NR adds its per-beam modes.</summary>
        protected virtual bool ModeOk(int mode)
        {
            return mode == 0 || mode == 1 || mode == 2 || mode == 3 || mode == 6;
        }

        /// <summary>The enabled channels' rates added up, one result each channel's turn.</summary>
        public override int CycleTimeMs
        {
            get
            {
                double hz = 0;
                foreach (Channel c in Channels)
                    if (c.bIsEnabled)
                        hz += c.dRateInHz;
                return hz <= 0 ? 100 : (int)Math.Max(10, Math.Min(1000, 1000 / hz));
            }
        }

        /// <summary>The next enabled channel in turn, or -1.</summary>
        protected int NextChannel()
        {
            for (int k = 0; k < Channels.Count; k++)
            {
                int i = (m_next + k) % Channels.Count;
                if (Channels[i].bIsEnabled)
                {
                    m_next = i + 1;
                    return i;
                }
            }
            return -1;
        }

        /// <summary>The request due for a channel now (and the strongest cell decodable), or null.</summary>
        protected Request DueRequest(uint channel, uint nowMs)
        {
            foreach (Request r in Requests)
            {
                if (r.dwChannelIndex != channel || r.bDone)
                    continue;
                bool repeated = r.iMode == 2 || r.iMode == 5;
                if (repeated && r.dwLastMs != 0 && nowMs - r.dwLastMs < r.wRepetitionTimeOutInMs)
                    continue;
                r.dwLastMs = nowMs;
                // the others are served once
                if (!repeated)
                    r.bDone = true;
                return r;
            }
            return null;
        }

        /// <summary>The bit stream of a PDU of a cell: the PDU number, then its fields (own layout, big-endian).</summary>
        protected byte[] BitStream(int pdu, Cell cell, uint nowMs)
        {
            List<byte> b = new List<byte> { (byte)(pdu >> 8), (byte)pdu };
            Action<uint, int> put = (v, n) => { for (int i = n - 1; i >= 0; i--) b.Add((byte)(v >> (8 * i))); };
            if (pdu == Mib)
            {
                put((uint)Math.Round(cell.dBandwidthInHz * 0.9 / 180e3), 2);
                put(nowMs / 10 % 1024, 2);
            }
            else if (pdu == Mib + 1)
            {
                put(cell.wMCC, 2);
                put(cell.wMNC, 2);
                put(cell.wTrackingAreaCode, 2);
                put(cell.dwCellIdentity, 4);
            }
            else
                put(cell.wPhysicalCellId, 2);
            return b.ToArray();
        }

        protected string PduName(int pdu)
        {
            return pdu == Mib ? "MIB" : "SIB" + (pdu - Mib);
        }

        /// <summary>Decodes a bit stream BitStream made; null with the error set when it can't.</summary>
        protected string Decode(int pdu, uint bitCount, byte* bits, CViComError* pError)
        {
            if (bits == null || bitCount == 0)
            {
                Fail(pError, L3EmptyCode, "empty PDU");
                return null;
            }
            if (pdu < Mib || pdu > LastPdu)
            {
                Fail(pError, L3UnknownCode, "unknown PDU code " + pdu);
                return null;
            }
            int n = (int)(bitCount + 7) / 8;
            Func<int, int, uint> get = (at, len) => { uint v = 0; for (int i = 0; i < len; i++) v = v << 8 | bits[at + i]; return v; };
            int need = pdu == Mib ? 6 : pdu == Mib + 1 ? 12 : 4;
            if (n < need || (int)get(0, 2) != pdu)
            {
                Fail(pError, L3ErrorCode, "bit stream is no " + PduName(pdu) + " (" + n + " bytes)");
                return null;
            }
            string tech = CellTechnology.ToString();
            if (pdu == Mib)
                return tech + " MIB: dl-Bandwidth " + get(2, 2) + " RB, systemFrameNumber " + get(4, 2);
            if (pdu == Mib + 1)
                return tech + " SIB1: plmn-Identity " + get(2, 2).ToString("000") + "-" + get(4, 2).ToString("00") + ", trackingAreaCode " + get(6, 2) + ", cellIdentity 0x" + get(8, 4).ToString("X7");
            return tech + " " + PduName(pdu) + ": physCellId " + get(2, 2);
        }

        /// <summary>The stand-in's L3 result of the last decode: valid until the next.</summary>
        protected T* L3Result<T>(int pdu, string text) where T : unmanaged
        {
            NativeObject.Free(m_l3Result);
            NativeObject.Free(m_l3Text);
            m_l3Result = NativeObject.Alloc(sizeof(T));
            m_l3Text = NativeObject.String(text);
            return (T*)m_l3Result;
        }

        protected sbyte* L3Text { get { return m_l3Text; } }

        // ---- native memory of a result: every block of it is freed with it

        protected void BeginResult() { m_current = new List<IntPtr>(); }

        protected T* New<T>(int count) where T : unmanaged
        {
            void* p = NativeObject.Alloc(Math.Max(1, count) * sizeof(T));
            m_current.Add((IntPtr)p);
            return (T*)p;
        }

        protected T* New<T>(T value) where T : unmanaged
        {
            T* p = New<T>(1);
            *p = value;
            return p;
        }

        protected byte* NewBytes(byte[] bytes)
        {
            byte* p = New<byte>(bytes.Length);
            for (int i = 0; i < bytes.Length; i++)
                p[i] = bytes[i];
            return p;
        }

        protected void* EndResult(void* result)
        {
            m_blocks[(IntPtr)result] = m_current;
            m_current = null;
            return result;
        }

        public override void FreeResult(void* pResult)
        {
            List<IntPtr> blocks;
            if (!m_blocks.TryGetValue((IntPtr)pResult, out blocks))
                return;
            m_blocks.Remove((IntPtr)pResult);
            foreach (IntPtr p in blocks)
                NativeObject.Free((void*)p);
        }

        internal override void FreeAll()
        {
            base.FreeAll();
            FreeSettingsBlocks();
            NativeObject.Free(m_l3Result);
            NativeObject.Free(m_l3Text);
            m_l3Result = null;
            m_l3Text = null;
        }

        /// <summary>Memory handed out with settings: valid until the next GetSettings.</summary>
        protected T* SettingsBlock<T>(int count) where T : unmanaged
        {
            void* p = NativeObject.Alloc(Math.Max(1, count) * sizeof(T));
            m_settingsBlocks.Add((IntPtr)p);
            return (T*)p;
        }

        protected void FreeSettingsBlocks()
        {
            foreach (IntPtr p in m_settingsBlocks)
                NativeObject.Free((void*)p);
            m_settingsBlocks.Clear();
        }

        /// <summary>The power of the cells of a technology (and the air) in a band, noise included, in dBm.</summary>
        protected static double BandPower(Technology.Type technology, double centerHz, double bandwidthHz, double noiseFigureInDB)
        {
            double mw = Math.Pow(10, Scanner.PowerInBand(centerHz, bandwidthHz, noiseFigureInDB) / 10);
            foreach (Cell c in Cells.In(technology, centerHz - bandwidthHz / 2, centerHz + bandwidthHz / 2))
                mw += Math.Pow(10, c.dPowerInDBm / 10);
            return 10 * Math.Log10(mw);
        }

        protected static uint BtsIdent(Cell c)
        {
            lock (Cells.OnAir)
                return (uint)Cells.OnAir.IndexOf(c) + 1;
        }
    }
}

namespace VelreFen.ViCom.LTE
{
    public unsafe partial struct DemodMode
    {
        public enum Type { ONCE = 0, ON_CMD = 1, REPETITION = 2, BTS = 3, CHANNEL_RESET = 6 }
    }
    public unsafe partial struct S_LTE_RATIO_CONFIDENCE_INTERVALL
    {
        public byte bDeviationToLowerRatioInDB10;
        public byte bDeviationToHigherRatioInDB10;
    }
    public unsafe partial struct S_LTE_RS_CINR_VALUE
    {
        public short sLinAverageREpowerInDBm100;
        public short sRsCinrInDB100;
        public global::VelreFen.ViCom.LTE.S_LTE_RATIO_CONFIDENCE_INTERVALL ConfidenceInterval68PercentOfsRsCinrInDB100;
        public global::VelreFen.ViCom.LTE.S_LTE_RATIO_CONFIDENCE_INTERVALL ConfidenceInterval95PercentOfsRsCinrInDB100;
    }
    public unsafe partial struct S_LTE_COMPLEX_VALUE
    {
        public float fReal;
        public float fImag;
    }
    public unsafe partial struct Pdu
    {
        public enum Type { UNDEFINED = 0, MIB = 10, SIB1 = 11, SIB2 = 12, SIB3 = 13, SIB4 = 14, SIB5 = 15, SIB6 = 16, SIB7 = 17, SIB8 = 18, SIB9 = 19, SIB10 = 20, SIB11 = 21, SIB12 = 22, SIB13 = 23, SIB14 = 24, SIB15 = 25, SIB16 = 26, SIB17 = 27, SIB18 = 28, SIB19 = 29, SIB20 = 201, SIB21 = 202, SIB24 = 205, SIB25 = 206, SIB26 = 207 }
    }
    public unsafe partial struct SChannelSettings
    {
        public unsafe partial struct SRsCinrChannelModel
        {
            public uint dwDelaySpreadInNs;
            public uint dwSpeedInKmPerHour;
        }
        public unsafe partial struct SMbmsRsCinrChannelModel
        {
            public uint dwDelaySpreadInNs;
            public uint dwSpeedInKmPerHour;
        }
        public global::VelreFen.ViCom.LTE.SChannelSettings.SRsCinrChannelModel RsCinrChannelModel;
        public global::VelreFen.ViCom.LTE.SChannelSettings.SMbmsRsCinrChannelModel MbmsRsCinrChannelModel;
        public uint dwToaAvgWindowLengthMs;
        public byte bTddInterferenceKpiThresholdInPct;
        public uint dwCount;
        public global::VelreFen.ViCom.LTE.SFrequencySetting* pTableOfFrequencySetting;
        public float fDriftWarningThresholdInPpm;
        public bool bDriftScanning;
    }
    public unsafe partial struct FrameStructureType
    {
        public enum Type { FDD = 1, TDD = 2 }
    }
    public unsafe partial struct SChannelState
    {
        public uint dwChannelIndex;
        public bool bIsEnabled;
        public double dNarrowbandScannerRateInHz;
        public double dWidebandScannerRateInHz;
        public double dMbmsScannerRateInHz;
    }
    public unsafe partial struct SDemodRequests
    {
        public unsafe partial struct SDemodRequest
        {
            public uint dwChannelIndex;
            public global::VelreFen.ViCom.LTE.Pdu.Type ePDU;
            public global::VelreFen.ViCom.LTE.DemodMode.Type eDemodulationMode;
            public ushort wRepetitionTimeOutInMs;
            public uint dwBtsId;
        }
        public uint dwCountOfRequests;
        public global::VelreFen.ViCom.LTE.SDemodRequests.SDemodRequest* pDemodRequests;
    }
    public unsafe partial struct SDemodulationSettings
    {
        public short sSINRThresholdDB100;
        public uint dwFrontEndSelectionMask;
        public global::VelreFen.ViCom.LTE.SDemodRequests sStartMeasurementRequests;
    }
    public unsafe partial struct SFrequencySetting
    {
        public unsafe partial struct BandwidthCtrlMode
        {
            public enum Type { BW_KNOWN = 0, BW_FROM_MIB_ONCE = 1, BW_FROM_MIB_ONCE_EACH_CELL = 2 }
        }
        public unsafe partial struct SSyncToPSyncRatioType
        {
            public enum Type { RatioList = 0, RatioRange = 1 }
        }
        public unsafe partial struct SSyncToPSyncRatioSettings
        {
            public unsafe partial struct _StructRatioList
            {
                public uint dwCountOfafSSyncToPSyncRatioInDB;
                public float* afSSyncToPSyncRatioInDB;
                public uint dwValueCount;
            }
            public unsafe partial struct _StructRatioRange
            {
                public float fLowerRatioInDB;
                public float fUpperRatioInDB;
            }
            public global::VelreFen.ViCom.LTE.SFrequencySetting.SSyncToPSyncRatioSettings._StructRatioList RatioList;
            public global::VelreFen.ViCom.LTE.SFrequencySetting.SSyncToPSyncRatioSettings._StructRatioRange RatioRange;
        }
        public unsafe partial struct MbmsConfigCtrlMode
        {
            public enum Type { MBMS_NOT_PRESENT = 0, MBMS_CONFIG_AUTO = 1, MBMS_CONFIG_MANUAL = 2 }
        }
        public unsafe partial struct SWidebandRsCinrSettings
        {
            public ushort wWidebandRsCinrMeasMode;
            public uint dwAvgBlockCountPer1000Sec;
            public ushort wNumberOfRBsInSubband;
            public bool bForceNoGap;
            public byte bMaxCountOfeNodeBs;
            public short sMinCenterRsrpInDBm100;
            public ushort wMaxRsrpDiffToBestCellInDB100;
            public short sMinRsCinrInDB100;
            public uint dwFrontEndSelectionMask;
            public byte bTransmitAntennaSelectionMask;
        }
        public unsafe partial struct SRssiSettings
        {
            public ushort wRssiMeasMode;
            public uint dwFrontEndSelectionMask;
        }
        public unsafe partial struct SMimoSettings
        {
            public ushort wMimoMeasMode;
            public ushort wTimeResolutionInMs;
            public uint dwMimoResultMaskFor2x2;
            public uint dwMimoResultMaskFor2x4;
            public uint dwMimoResultMaskFor4x4;
            public short sCinrThresholdForRankInDB100;
            public byte bMaxCountOfeNodeBs;
            public short sMinCenterRsrpInDBm100;
            public ushort wMaxRsrpDiffToBestCellInDB100;
            public short sMinRsCinrInDB100;
            public bool bEnableThroughputEstimation;
        }
        public unsafe partial struct SMbmsManualConfig
        {
            public byte bMbsfnAreaId;
            public byte bNonMbsfnRegionLength;
            public byte bNotificationIndicator;
            public byte bMcchOffset;
            public byte bSfAllocInfoBitMap;
            public byte bSignallingMCS;
            public ushort bMcchRepetitionPeriod;
            public ushort bMcchModificationPeriod;
            public uint dwSubframeAllocationBitMap;
            public byte bOneFrameOrFourFrames;
            public byte bRadioFrameAllocationPeriod;
            public byte bRadioFrameAllocationOffset;
        }
        public unsafe partial struct SMbmsSettings
        {
            public ushort wMbmsMeasMode;
            public uint dwMaxSubframeRatePer1000Sec;
        }
        public unsafe partial struct SLteMSettings
        {
            public ushort wLteMMeasMode;
        }
        public unsafe partial struct DssMode
        {
            public enum Type { ENABLED = 0, DISABLED = 1 }
        }
        public uint dwFrontEndSelectionMask;
        public double dCenterFrequencyInHz;
        public uint dwSymbolsPerSlotMask;
        public global::VelreFen.ViCom.LTE.FrameStructureType.Type enFrameStructureType;
        public uint dwAvgBlockCountPer1000Sec;
        public ushort wNarrowbandRefSignalMeasMode;
        public byte bUpDownLinkMask;
        public ushort wSpecialSubframe1ConfigurationMask;
        public ushort wSpecialSubframe6ConfigurationMask;
        public bool bEnableAdditionalReferenceSignalSynchronisation;
        public global::VelreFen.ViCom.LTE.SFrequencySetting.BandwidthCtrlMode.Type enBandwidthCtrlMode;
        public ushort wNumberOfResourceBlocks;
        public global::VelreFen.ViCom.LTE.SFrequencySetting.SSyncToPSyncRatioType.Type enSSyncToPSyncRatioType;
        public global::VelreFen.ViCom.LTE.SFrequencySetting.SSyncToPSyncRatioSettings SSyncToPSyncRatio;
        public global::VelreFen.ViCom.LTE.SFrequencySetting.MbmsConfigCtrlMode.Type enMbmsConfigCtrlMode;
        public global::VelreFen.ViCom.LTE.SFrequencySetting.SWidebandRsCinrSettings WidebandRsCinrSettings;
        public global::VelreFen.ViCom.LTE.SFrequencySetting.SRssiSettings RssiSettings;
        public global::VelreFen.ViCom.LTE.SFrequencySetting.SMimoSettings MimoSettings;
        public global::VelreFen.ViCom.LTE.SFrequencySetting.SMbmsManualConfig MbmsManualConfig;
        public global::VelreFen.ViCom.LTE.SFrequencySetting.SMbmsSettings MbmsSettings;
        public global::VelreFen.ViCom.LTE.SFrequencySetting.SLteMSettings LteMSettings;
        public global::VelreFen.ViCom.LTE.SFrequencySetting.DssMode.Type enDssMode;
    }
    public unsafe partial struct SL3DecoderRequest
    {
        public global::VelreFen.ViCom.LTE.Pdu.Type ePDU;
        public uint dwBitCount;
        public byte* pbBitStream;
    }
    public unsafe partial struct SL3DecoderResult
    {
        public global::VelreFen.ViCom.LTE.Pdu.Type ePDU;
        public uint dwStringLength;
        public sbyte* pcPduText;
    }
    public unsafe partial struct SMeasResult
    {
        public unsafe partial struct SSignals
        {
            public unsafe partial struct ChannelImpulseResponse
            {
                public unsafe partial struct SPowerDelayProfile
                {
                    public unsafe partial struct SPowerDelayProfileValues
                    {
                        public uint dwCountOfValues;
                        public short* psValuesInDBm100;
                    }
                    public float fInbandPowerInDBm;
                    public float fAggregatePowerInDBm;
                    public float fNoiseFloorInDBm;
                    public float fSamplingTimeInSec;
                    public global::VelreFen.ViCom.LTE.SMeasResult.SSignals.ChannelImpulseResponse.SPowerDelayProfile.SPowerDelayProfileValues PowerDelayProfileValues;
                }
                public unsafe partial struct SPeak
                {
                    public float fInbandPowerInDBm;
                    public float fPeakPowerInDBm;
                    public short sDopplerInHz;
                    public float fDelayInSec;
                }
                public unsafe partial struct SMaxPeak
                {
                    public global::VelreFen.ViCom.LTE.SMeasResult.SSignals.ChannelImpulseResponse.SPeak* pMaxPeakInfo;
                    public double dFrameToaOffsetToPpsInSec;
                    public uint dwRadioFrameNumber;
                }
                public uint dwPcTimeStampInMs;
                public ulong u64DeviceTimeInNs;
                public global::VelreFen.ViCom.LTE.SMeasResult.SSignals.ChannelImpulseResponse.SPowerDelayProfile* pPowerDelayProfile;
                public uint dwCountOfPeaks;
                public global::VelreFen.ViCom.LTE.SMeasResult.SSignals.ChannelImpulseResponse.SPeak* ListOfPeaks;
                public global::VelreFen.ViCom.LTE.SMeasResult.SSignals.ChannelImpulseResponse.SMaxPeak* pMaxPeak;
            }
            public unsafe partial struct SReferenceSignal
            {
                public byte bAntennaMaskUsedForRSRP;
                public byte bDetectedTransmitAntennaPorts;
                public byte* pbUpDownLinkConfig;
                public byte bNumberOfSymbolsUsedForRSRQ;
                public short sPBCHbasedRSRPinDBm100;
                public short sPBCHbasedRSRQinDB100;
                public fixed byte bRsCinrMeasResultConfig[4];
                public uint dwCountOfNarrowbandRsCinrValues;
                public global::VelreFen.ViCom.LTE.S_LTE_RS_CINR_VALUE* pNarrowbandRsCinrValues;
                public uint dwCountOfNarrowbandRSRPinDBm100;
                public short* pNarrowbandRSRPinDBm100;
                public ushort* pwSpecialSubframe1Config;
                public ushort* pwSpecialSubframe6Config;
                public uint dwCountOfRefSignalCirResults;
                public global::VelreFen.ViCom.LTE.SMeasResult.SSignals.ChannelImpulseResponse* pRefSignalCirResults;
            }
            public unsafe partial struct SPowerValue
            {
                public uint* pdwTimeFromStartOfBlockInNs;
                public float fPowerInDBm;
                public float fCinrInDB;
                public float* pfCinrPSyncInDB;
                public float* pfCinrSSyncInDB;
                public float* pfAmpBasedCinrPSyncInDB;
                public float* pfAmpBasedCinrSSyncInDB;
                public float* pfSSyncRssiInDBm;
                public float* pfSSyncQualityInDB;
                public float* pfPSyncPowerInDBm;
                public float* pfPSyncRssiInDBm;
                public float* pfPSyncQualityInDB;
            }
            public unsafe partial struct STddInterference
            {
                public uint dwScannerBtsIdent;
                public uint dwChannelIndex;
                public byte bInterferenceReasonMask;
                public float fKPIinPct;
            }
            public ushort wPhysicalCellId;
            public uint dwScannerBtsIdent;
            public byte bNumberOfSymbolsPerSlot;
            public global::VelreFen.ViCom.LTE.FrameStructureType.Type enFrameStructureType;
            public float* pfSSyncToPSyncRatioInDB;
            public bool bExceededDriftLimit;
            public float fAverageTimeDriftInPpm;
            public float fStdDevTimeDriftInPpm;
            public global::VelreFen.ViCom.LTE.SMeasResult.SSignals.SReferenceSignal sRefSignal;
            public global::VelreFen.ViCom.LTE.SMeasResult.SSignals.ChannelImpulseResponse ImpulseResponse;
            public uint dwCountOfPowerValues;
            public global::VelreFen.ViCom.LTE.SMeasResult.SSignals.SPowerValue* ListOfPowerValues;
            public uint dwCountOfTddInterferer;
            public global::VelreFen.ViCom.LTE.SMeasResult.SSignals.STddInterference* ListOfTddInterferer;
        }
        public unsafe partial struct SWidebandRsCinrResult
        {
            public uint dwScannerBtsIdent;
            public ushort wPhysicalCellId;
            public byte bTransmitAntennaPort;
            public uint dwFrontEndSelectionMask;
            public ushort wRBNumberOfBts;
            public uint dwCountOfUsedREs;
            public short sRSRPinDBm100;
            public short sRSRQinDB100;
            public short sNoiseClippedRSRPinDBm100;
            public short sNoiseClippedRSRQinDB100;
            public short sAverageRsCinrInDB100;
            public uint dwCountOfSubbands;
            public global::VelreFen.ViCom.LTE.S_LTE_RS_CINR_VALUE* pWidebandRsCinrValues;
            public uint dwCountOfWidebandSubbandRSRPinDBm100;
            public short* pWidebandSubbandRSRPinDBm100;
            public uint dwCountOfWidebandSubbandRSRQinDB100;
            public short* pWidebandSubbandRSRQinDB100;
            public short sRsRssiInDBm100;
        }
        public unsafe partial struct SRssiAndSpectrumResult
        {
            public unsafe partial struct SSpectrumResult
            {
                public uint dwCountOfSpectrumValues;
                public short* psRmsSpectralPowerValueInDBm100;
            }
            public uint dwFrontEndSelectionMask;
            public ushort wRssiMeasMode;
            public float fUsedRssiBandwidthInHz;
            public byte* pbSlotOffsetInLteFrame;
            public short* psRssiInDBm100;
            public float fSpectrumFreqDistanceInHz;
            public ushort wCountOfFftsForSpectrum;
            public float f6dBResolutionBandwidthInHz;
            public global::VelreFen.ViCom.LTE.SMeasResult.SRssiAndSpectrumResult.SSpectrumResult* pSpectrumResult;
        }
        public unsafe partial struct SMimoResult
        {
            public unsafe partial struct SChannelMatrix
            {
                public short* psChannelMatrixCinrInDB100;
                public byte* pbRankFor2x2Mimo;
                public byte* pbRankFor2x4Mimo;
                public byte* pbRankFor4x4Mimo;
                public ushort* pwConditionNumber2x2MimoInDB100;
                public ushort* pwConditionNumber2x4MimoInDB100;
                public ushort* pwConditionNumber4x4MimoInDB100;
                public uint dwCountOfComplexCoefficients;
                public global::VelreFen.ViCom.LTE.S_LTE_COMPLEX_VALUE* pComplexCoefficient;
            }
            public uint dwScannerBtsIdent;
            public ushort wPhysicalCellId;
            public byte bNumberOfReceiveAntennas;
            public byte bNumberOfTransmitAntennas;
            public byte bReceiveAntennaMask;
            public byte bTransmitAntennaMask;
            public ushort wRBNumberOfBts;
            public ushort wNumberOfMeasTimes;
            public ushort wTimeResolutionInMs;
            public uint dwCountOfChannelMatrices;
            public global::VelreFen.ViCom.LTE.SMeasResult.SMimoResult.SChannelMatrix* pChannelMatrix;
        }
        public unsafe partial struct SThroughputEstimationResult
        {
            public unsafe partial struct SThroughputPerTransmissionMode
            {
                public unsafe partial struct TransmissionMode
                {
                    public enum Type { SISO = 0, SIMO = 1, SFBC = 2, MIMO = 3 }
                }
                public unsafe partial struct SThroughputValue
                {
                    public unsafe partial struct CQI
                    {
                        public enum Type { UNKNOWN = 0, INDEX1 = 1, INDEX2 = 2, INDEX3 = 3, INDEX4 = 4, INDEX5 = 5, INDEX6 = 6, INDEX7 = 7, INDEX8 = 8, INDEX9 = 9, INDEX10 = 10, INDEX11 = 11, INDEX12 = 12, INDEX13 = 13, INDEX14 = 14, INDEX15 = 15 }
                    }
                    public global::VelreFen.ViCom.LTE.SMeasResult.SThroughputEstimationResult.SThroughputPerTransmissionMode.SThroughputValue.CQI.Type enCqiIndex;
                    public float fCapacityInKbitPerSecond;
                }
                public global::VelreFen.ViCom.LTE.SMeasResult.SThroughputEstimationResult.SThroughputPerTransmissionMode.TransmissionMode.Type enTransmissionMode;
                public byte bNumberOfSpatialLayer;
                public global::VelreFen.ViCom.LTE.SMeasResult.SThroughputEstimationResult.SThroughputPerTransmissionMode.SThroughputValue* pWidebandThroughputValue;
                public uint dwCountOfSubbandThroughputValues;
                public global::VelreFen.ViCom.LTE.SMeasResult.SThroughputEstimationResult.SThroughputPerTransmissionMode.SThroughputValue* pSubbandThroughputValues;
            }
            public uint dwScannerBtsIdent;
            public ushort wPhysicalCellId;
            public byte dwCountOfThroughputPerTransmissionModeValues;
            public global::VelreFen.ViCom.LTE.SMeasResult.SThroughputEstimationResult.SThroughputPerTransmissionMode* pThroughputPerTransmissionMode;
        }
        public unsafe partial struct SMbmsResult
        {
            public unsafe partial struct SENodeBIdentifier
            {
                public uint dwScannerBtsIdent;
                public ushort dwPhysicalCellId;
                public uint dwCellId;
                public ushort wMCC;
                public ushort wMNC;
                public uint dwLAC;
            }
            public byte bMbsfnAreaId;
            public ushort wCountOfUsedREs;
            public ushort wRBNumberOfBts;
            public short sRSRPinDBm100;
            public short sRSRQinDB100;
            public short sNoiseClippedRSRPinDBm100;
            public short sNoiseClippedRSRQinDB100;
            public short sAverageRsCinrInDB100;
            public short sRsRssiInDBm100;
            public short sRssiInDBm100;
            public uint dwCountOfENodeBIdentifiers;
            public global::VelreFen.ViCom.LTE.SMeasResult.SMbmsResult.SENodeBIdentifier* pENodeBIdentifier;
        }
        public unsafe partial struct SLteMResult
        {
            public unsafe partial struct SLteMReferenceSignal
            {
                public byte bAntennaMaskUsedForMeasurement;
                public short sRSRPinDBm100;
                public short sRSRQinDB100;
                public short sRsRssiInDBm100;
                public short sRsCinrInDB100;
            }
            public uint dwScannerBtsIdent;
            public ushort wPhysicalCellId;
            public byte bAntennaMaskUsedForMeasurement;
            public ushort wRBNumberOfBts;
            public short sRssiInDBm100;
            public global::VelreFen.ViCom.LTE.SMeasResult.SLteMResult.SLteMReferenceSignal averagedRsResultOverAllSubbands;
            public uint dwCountOfSubbandResults;
            public global::VelreFen.ViCom.LTE.SMeasResult.SLteMResult.SLteMReferenceSignal* pSubbandRsResults;
        }
        public unsafe partial struct SDemodResult
        {
            public unsafe partial struct SENodeBInformation
            {
                public byte bLteMIsSupported;
                public byte bDssIsSupported;
                public byte bEndcIsSupported;
            }
            public unsafe partial struct SSFN_Info
            {
                public uint dwSystemFrameNumber;
                public uint dwRadioFrameNumber;
            }
            public uint dwBtsId;
            public uint dwFirstBtsId;
            public uint dwStartTimeInMs;
            public uint dwStopTimeInMs;
            public global::VelreFen.ViCom.LTE.Pdu.Type ePDU;
            public bool bIsLteM;
            public uint dwBitCount;
            public byte* pbBitStream;
            public ushort wPhysicalCellId;
            public global::VelreFen.ViCom.LTE.SMeasResult.SDemodResult.SSFN_Info* pSFN_Info;
            public byte* pbActiveAntennaMask;
            public global::VelreFen.ViCom.LTE.SMeasResult.SDemodResult.SENodeBInformation* pENodeBInformation;
        }
        public uint dwChannelIndex;
        public uint dwPcTimeStampInMs;
        public ulong u64DeviceTimeInNs;
        public uint dwCountOfSignals;
        public global::VelreFen.ViCom.LTE.SMeasResult.SSignals* ListOfSignals;
        public uint dwCountOfWidebandRsCinrResults;
        public global::VelreFen.ViCom.LTE.SMeasResult.SWidebandRsCinrResult* ListOfWidebandRsCinrResults;
        public uint dwCountOfRssiAndSpectrumResults;
        public global::VelreFen.ViCom.LTE.SMeasResult.SRssiAndSpectrumResult* ListOfRssiAndSpectrumResults;
        public uint dwCountOfMimoResults;
        public global::VelreFen.ViCom.LTE.SMeasResult.SMimoResult* ListOfMimoResults;
        public uint dwCountOfThroughputEstimationResults;
        public global::VelreFen.ViCom.LTE.SMeasResult.SThroughputEstimationResult* ListOfThroughputEstimationResults;
        public uint dwCountOfMbmsResults;
        public global::VelreFen.ViCom.LTE.SMeasResult.SMbmsResult* ListOfMbmsResults;
        public uint dwCountOfLteMResults;
        public global::VelreFen.ViCom.LTE.SMeasResult.SLteMResult* ListOfLteMResults;
        public global::VelreFen.ViCom.LTE.SMeasResult.SDemodResult* pDemodResult;
        public uint dwCountOfMeasurementRates;
        public global::VelreFen.ViCom.SMeasurementRate* ListMeasurementRates;
        public uint dwCountOfMeasurementRatesTotal;
        public global::VelreFen.ViCom.SMeasurementRate* ListMeasurementRatesTotal;
    }
    public unsafe partial struct SSettings
    {
        public uint dwReceiverIndex;
        public global::VelreFen.ViCom.SResultBufferDepth ResultBufferDepth;
        public global::VelreFen.ViCom.LTE.SChannelSettings ChannelSettings;
        public global::VelreFen.ViCom.LTE.SDemodulationSettings DemodulationSettings;
    }

    /// <summary>The LTE result listener.</summary>
    public struct CViComLteInterfaceDataProcessor
    {
        public nint m_CB_RegisterScannerId;
        public nint m_CB_RemoveScannerId;
        /// <summary>(SMeasResult* pData)</summary>
        public nint m_CB_OnScannerDataMeasured;
    }

    public unsafe struct CViComLteInterface
    {
        internal nint m_hImpl;
        private LteScanner Impl { get { return NativeObject.Get<LteScanner>(m_hImpl); } }

        public CViComBasicInterface* GetBasicInterface(CViComError* pError) { return (CViComBasicInterface*)Impl.Session0.GetBasicInterface(pError); }
        public void GetChannelCountLimits(SRange<uint>* pLimits, CViComError* pError) { Impl.Limits(pLimits, 1, LteScanner.MaxChannels, 1, pError); }
        public void GetMeasRateLimits(SRange<double>* pLimits, CViComError* pError) { Impl.Limits(pLimits, 0.1, 100, 10, pError); }
        public void GetWbMeasRateLimits(SRange<double>* pLimits, CViComError* pError) { Impl.Limits(pLimits, 0.1, 50, 1, pError); }
        public void GetMbmsMeasRateLimits(SRange<double>* pLimits, CViComError* pError) { Impl.Limits(pLimits, 0.1, 10, 1, pError); }
        public void GetDemodThresholdLimits(SRange<short>* pLimits, CViComError* pError) { Impl.Limits(pLimits, -2000, 4000, 0, pError); }
        public void SetConfiguration(SChannelSettings* pChannelSettings, SDemodulationSettings* pDemodulationSettings, CViComError* pError) { Impl.SetConfiguration(pChannelSettings, pDemodulationSettings, pError); }
        public uint AddChannel(double dChannelFrequencyInHz, FrameStructureType.Type eFrameStructure, CViComError* pError) { return Impl.AddChannel(dChannelFrequencyInHz, (int)eFrameStructure, 0, pError); }
        public void ModifyChannel(SChannelState* pChannelState, CViComError* pError) { Impl.ModifyChannel(pChannelState->dwChannelIndex, pChannelState->bIsEnabled, pError); }
        public void GetChannelState(uint dwChannelIndex, SChannelState* pChannelState, CViComError* pError) { Impl.GetChannelState(dwChannelIndex, pChannelState, pError); }
        public void IssueDemodRequests(SDemodRequests* pRequests, CViComError* pError) { Impl.IssueDemodRequests(pRequests, pError); }
        public void GetSettings(SSettings* pSettings, CViComError* pError) { Impl.GetSettings(pSettings, pError); }
        public SMeasResult* GetResult(uint dwTimeOutInMs, CViComError* pError) { return (SMeasResult*)Impl.GetResult(dwTimeOutInMs, pError); }
        /// <summary>The text of a demodulated PDU; valid until the next call.</summary>
        public SL3DecoderResult* RetrieveTextForPDU(SL3DecoderRequest* pRequest, uint dwTimeOutInMs, CViComError* pError) { return Impl.RetrieveTextForPDU(pRequest, pError); }
        public void RegisterResultDataListener(CViComLteInterfaceDataProcessor* pListener, CViComError* pError) { Impl.RegisterResultDataListener(pListener, pError); }
        public void UnregisterResultDataListener(CViComLteInterfaceDataProcessor* pListener, CViComError* pError) { Impl.UnregisterResultDataListener(pListener, pError); }
    }

    /// <summary>The LTE loader of the TSMW and TSME families.</summary>
    public unsafe struct ICViComTsmxLoaderLte
    {
        internal nint m_hImpl;

        /// <summary>A loader for the receiver family eReceiver (TSMW or TSME).</summary>
        public static ICViComTsmxLoaderLte* Create(Receiver.Type eReceiver)
        {
            return (ICViComTsmxLoaderLte*)Session.Create(eReceiver == Receiver.Type.TSMW ? Family.Tsmw : Family.Tsme, s => new LteScanner(s), t => (nint)NativeObject.Create(t));
        }

        public CViComLteInterface* GetInterface(CViComError* pError) { return (CViComLteInterface*)NativeObject.Get<Session>(m_hImpl).GetInterface(pError); }
    }

    /// <summary>
    /// The scanner's LTE measurement: per configured channel the cells on its carrier, with
    /// RSRP/RSRQ/SINR from their power and the carrier's other cells, RSSI and wideband CINR when
    /// asked for, and the demodulated PDUs of the strongest decodable cell.
    /// </summary>
    internal sealed unsafe class LteScanner : CellScanner
    {
        public const uint MaxChannels = 12;
        private SFrequencySetting[] m_freqs = new SFrequencySetting[0];
        private float[][] m_ratios = new float[0][];
        private SChannelSettings m_channelSettings;
        private SDemodulationSettings m_demodSettings;

        public LteScanner(Session session) : base(session) { }

        public override Technology.Type Technology { get { return ViCom.Technology.Type.LTE; } }
        protected override Technology.Type CellTechnology { get { return ViCom.Technology.Type.LTE; } }
        protected override uint ChannelIndexCode { get { return 17013; } }
        protected override uint PduCode { get { return 17014; } }
        protected override uint DemodModeCode { get { return 17012; } }
        protected override uint L3ErrorCode { get { return 17015; } }
        protected override uint L3UnknownCode { get { return 17016; } }
        protected override uint L3EmptyCode { get { return 17018; } }
        protected override uint TableNotSetCode { get { return 17043; } }
        protected override int Mib { get { return (int)Pdu.Type.MIB; } }
        protected override int LastPdu { get { return (int)Pdu.Type.SIB19; } }

        protected override bool FrequencyOk(double hz, CViComError* pError)
        {
            SConnectedReceiverTable.SReceiver.SRange* band = Session.SelectedReceiver->ListOfFrequencyBands;
            return hz >= Math.Max(band->minimum, 400e6) && hz <= band->maximum
                || Fail(pError, 17004, "frequency " + hz + " Hz out of range " + Math.Max(band->minimum, 400e6) + ".." + band->maximum + " Hz");
        }

        protected override bool ChannelKindOk(int frameStructure, int mode, CViComError* pError)
        {
            return frameStructure == (int)FrameStructureType.Type.FDD || frameStructure == (int)FrameStructureType.Type.TDD
                || Fail(pError, 17006, "unknown frame structure type " + frameStructure);
        }

        public void SetConfiguration(SChannelSettings* c, SDemodulationSettings* d, CViComError* pError)
        {
            Locked(pError, () =>
            {
                if (c->dwCount < 1 || c->dwCount > MaxChannels || c->pTableOfFrequencySetting == null)
                    return Fail(pError, 17003, "frequency count " + c->dwCount + " out of range 1.." + MaxChannels);
                for (uint i = 0; i < c->dwCount; i++)
                {
                    SFrequencySetting* f = &c->pTableOfFrequencySetting[i];
                    if (!FrequencyOk(f->dCenterFrequencyInHz, pError))
                        return false;
                    if (f->enFrameStructureType != FrameStructureType.Type.FDD && f->enFrameStructureType != FrameStructureType.Type.TDD)
                        return Fail(pError, 17006, "unknown frame structure type " + f->enFrameStructureType);
                    if (f->dwSymbolsPerSlotMask == 0 || (f->dwSymbolsPerSlotMask & ~6u) != 0)
                        return Fail(pError, 17005, "symbols per slot mask 0x" + f->dwSymbolsPerSlotMask.ToString("X"));
                    if (f->dwAvgBlockCountPer1000Sec < 100 || f->dwAvgBlockCountPer1000Sec > 100000)
                        return Fail(pError, 17007, "average block count " + f->dwAvgBlockCountPer1000Sec + " out of range 100..100000 per 1000 s");
                    if (f->dwFrontEndSelectionMask == 0 || (f->dwFrontEndSelectionMask & ~Session.SelectedReceiver->dwAvailableFrontEndMask) != 0)
                        return Fail(pError, 17035, "front end selection mask 0x" + f->dwFrontEndSelectionMask.ToString("X"));
                    SFrequencySetting.SSyncToPSyncRatioSettings._StructRatioList* l = &f->SSyncToPSyncRatio.RatioList;
                    for (uint k = 1; f->enSSyncToPSyncRatioType == SFrequencySetting.SSyncToPSyncRatioType.Type.RatioList && l->afSSyncToPSyncRatioInDB != null && k < l->dwCountOfafSSyncToPSyncRatioInDB; k++)
                        if (l->afSSyncToPSyncRatioInDB[k] <= l->afSSyncToPSyncRatioInDB[k - 1])
                            return Fail(pError, 17010, "sync ratio " + k + " not in ascending order");
                }
                if (d->sSINRThresholdDB100 < -2000 || d->sSINRThresholdDB100 > 4000)
                    return Fail(pError, 17011, "SINR threshold " + d->sSINRThresholdDB100 + " out of range -2000..4000 dB/100");
                List<Channel> channels = new List<Channel>();
                SFrequencySetting[] freqs = new SFrequencySetting[c->dwCount];
                float[][] ratios = new float[c->dwCount][];
                for (uint i = 0; i < c->dwCount; i++)
                {
                    freqs[i] = c->pTableOfFrequencySetting[i];
                    SFrequencySetting.SSyncToPSyncRatioSettings._StructRatioList l = freqs[i].SSyncToPSyncRatio.RatioList;
                    ratios[i] = new float[l.afSSyncToPSyncRatioInDB == null ? 0 : l.dwCountOfafSSyncToPSyncRatioInDB];
                    for (int k = 0; k < ratios[i].Length; k++)
                        ratios[i][k] = l.afSSyncToPSyncRatioInDB[k];
                    freqs[i].SSyncToPSyncRatio.RatioList.afSSyncToPSyncRatioInDB = null;
                    channels.Add(new Channel { dFrequencyInHz = freqs[i].dCenterFrequencyInHz, iFrameStructure = (int)freqs[i].enFrameStructureType, dRateInHz = freqs[i].dwAvgBlockCountPer1000Sec / 1000.0 });
                }
                List<Channel> old = new List<Channel>(Channels);
                Channels.Clear();
                Channels.AddRange(channels);
                if (!AddRequests(Convert(&d->sStartMeasurementRequests), true, pError))
                {
                    Channels.Clear();
                    Channels.AddRange(old);
                    return false;
                }
                m_freqs = freqs;
                m_ratios = ratios;
                m_channelSettings = *c;
                m_channelSettings.pTableOfFrequencySetting = null;
                m_demodSettings = *d;
                m_demodSettings.sStartMeasurementRequests.pDemodRequests = null;
                SinrThresholdDB100 = d->sSINRThresholdDB100;
                Configured = true;
                return true;
            });
        }

        private static List<Request> Convert(SDemodRequests* r)
        {
            List<Request> list = new List<Request>();
            for (uint i = 0; r->pDemodRequests != null && i < r->dwCountOfRequests; i++)
            {
                SDemodRequests.SDemodRequest* q = &r->pDemodRequests[i];
                list.Add(new Request { dwChannelIndex = q->dwChannelIndex, iPdu = (int)q->ePDU, iMode = (int)q->eDemodulationMode, dwBtsId = q->dwBtsId, wRepetitionTimeOutInMs = q->wRepetitionTimeOutInMs });
            }
            return list;
        }

        public void IssueDemodRequests(SDemodRequests* r, CViComError* pError)
        {
            Locked(pError, () => Configured ? AddRequests(Convert(r), false, pError) : Fail(pError, 17044, "no demodulation settings set"));
        }

        public void GetChannelState(uint index, SChannelState* s, CViComError* pError)
        {
            Channel c;
            if (!GetChannel(index, out c, pError))
                return;
            s->dwChannelIndex = index;
            s->bIsEnabled = c.bIsEnabled;
            s->dNarrowbandScannerRateInHz = c.bIsEnabled ? c.dRateInHz : 0;
            s->dWidebandScannerRateInHz = c.bIsEnabled && index < m_freqs.Length && m_freqs[index].WidebandRsCinrSettings.wWidebandRsCinrMeasMode != 0 ? c.dRateInHz / 10 : 0;
            s->dMbmsScannerRateInHz = 0;
        }

        public void GetSettings(SSettings* s, CViComError* pError)
        {
            Locked(pError, () =>
            {
                FreeSettingsBlocks();
                s->dwReceiverIndex = Session0.GetSelectedReceiverIndex(null);
                s->ResultBufferDepth.dwValue = Session.ResultBufferDepth;
                s->ChannelSettings = m_channelSettings;
                s->ChannelSettings.dwCount = (uint)m_freqs.Length;
                s->ChannelSettings.pTableOfFrequencySetting = SettingsBlock<SFrequencySetting>(m_freqs.Length);
                for (int i = 0; i < m_freqs.Length; i++)
                {
                    s->ChannelSettings.pTableOfFrequencySetting[i] = m_freqs[i];
                    SFrequencySetting.SSyncToPSyncRatioSettings._StructRatioList* l = &s->ChannelSettings.pTableOfFrequencySetting[i].SSyncToPSyncRatio.RatioList;
                    l->dwCountOfafSSyncToPSyncRatioInDB = (uint)m_ratios[i].Length;
                    l->afSSyncToPSyncRatioInDB = m_ratios[i].Length == 0 ? null : SettingsBlock<float>(m_ratios[i].Length);
                    for (int k = 0; k < m_ratios[i].Length; k++)
                        l->afSSyncToPSyncRatioInDB[k] = m_ratios[i][k];
                }
                s->DemodulationSettings = m_demodSettings;
                List<Request> start = Requests.FindAll(r => !r.bDone);
                s->DemodulationSettings.sStartMeasurementRequests.dwCountOfRequests = (uint)start.Count;
                SDemodRequests.SDemodRequest* q = SettingsBlock<SDemodRequests.SDemodRequest>(start.Count);
                s->DemodulationSettings.sStartMeasurementRequests.pDemodRequests = start.Count == 0 ? null : q;
                for (int i = 0; i < start.Count; i++)
                {
                    q[i].dwChannelIndex = start[i].dwChannelIndex;
                    q[i].ePDU = (Pdu.Type)start[i].iPdu;
                    q[i].eDemodulationMode = (DemodMode.Type)start[i].iMode;
                    q[i].wRepetitionTimeOutInMs = start[i].wRepetitionTimeOutInMs;
                    q[i].dwBtsId = start[i].dwBtsId;
                }
                return true;
            });
        }

        public SL3DecoderResult* RetrieveTextForPDU(SL3DecoderRequest* r, CViComError* pError)
        {
            SL3DecoderResult* result = null;
            Locked(pError, () =>
            {
                string text = Decode((int)r->ePDU, r->dwBitCount, r->pbBitStream, pError);
                if (text == null)
                    return false;
                result = L3Result<SL3DecoderResult>((int)r->ePDU, text);
                result->ePDU = r->ePDU;
                result->dwStringLength = (uint)text.Length;
                result->pcPduText = L3Text;
                return true;
            });
            return result;
        }

        public override bool Prepare(List<KeyValuePair<SMessage.MessageType.Type, string>> messages, CViComError* pError)
        {
            if (!Configured)
                return Fail(pError, 17043, "no frequency table set");
            messages.Add(new KeyValuePair<SMessage.MessageType.Type, string>(SMessage.MessageType.Type.INFO, "LTE: " + Channels.Count + " channels, one result every " + CycleTimeMs + " ms"));
            return true;
        }

        private static int ResourceBlocks(double bandwidthHz)
        {
            return (int)Math.Round(bandwidthHz * 0.9 / 180e3);
        }

        public override void* Measure(ulong u64DeviceTimeIn40ns, uint dwPcTimeStampInMs)
        {
            int ch = NextChannel();
            if (ch < 0)
                return null;
            Channel channel = Channels[ch];
            SFrequencySetting f = ch < m_freqs.Length ? m_freqs[ch] : default(SFrequencySetting);
            List<Cell> cells = Cells.At(ViCom.Technology.Type.LTE, channel.dFrequencyInHz, 100e3);
            cells.Sort((a, b) => b.dPowerInDBm.CompareTo(a.dPowerInDBm));
            BeginResult();
            SMeasResult* r = New<SMeasResult>(1);
            r->dwChannelIndex = (uint)ch;
            r->dwPcTimeStampInMs = dwPcTimeStampInMs;
            r->u64DeviceTimeInNs = u64DeviceTimeIn40ns * 40;
            double bw = cells.Count > 0 ? cells[0].dBandwidthInHz : (f.wNumberOfResourceBlocks > 0 ? f.wNumberOfResourceBlocks * 180e3 / 0.9 : 10e6);
            int rb = ResourceBlocks(bw);
            double rssi = BandPower(ViCom.Technology.Type.LTE, channel.dFrequencyInHz, bw * 0.9, 7);
            double noiseRe = -174 + 7 + 10 * Math.Log10(15e3) + (Scanner.PowerInBand(channel.dFrequencyInHz, bw * 0.9, 0) - (-174 + 10 * Math.Log10(bw * 0.9)));
            r->dwCountOfSignals = (uint)cells.Count;
            r->ListOfSignals = cells.Count == 0 ? null : New<SMeasResult.SSignals>(cells.Count);
            double totalMw = 0;
            foreach (Cell c in cells)
                totalMw += Math.Pow(10, (c.dPowerInDBm - 10 * Math.Log10(12 * rb)) / 10);
            Cell demodCell = null;
            for (int i = 0; i < cells.Count; i++)
            {
                Cell c = cells[i];
                SMeasResult.SSignals* s = &r->ListOfSignals[i];
                double rsrp = c.dPowerInDBm - 10 * Math.Log10(12 * rb) + (Session.Random.NextDouble() - 0.5) * 0.5;
                double interference = 10 * Math.Log10(Math.Max(1e-30, totalMw - Math.Pow(10, rsrp / 10)) + Math.Pow(10, noiseRe / 10));
                double sinr = rsrp - interference;
                double rsrq = 10 * Math.Log10(rb) + rsrp - rssi;
                s->wPhysicalCellId = c.wPhysicalCellId;
                s->dwScannerBtsIdent = BtsIdent(c);
                s->bNumberOfSymbolsPerSlot = 7;
                s->enFrameStructureType = (FrameStructureType.Type)channel.iFrameStructure;
                s->fAverageTimeDriftInPpm = 0.01f;
                s->sRefSignal.bAntennaMaskUsedForRSRP = 1;
                s->sRefSignal.bDetectedTransmitAntennaPorts = 2;
                s->sRefSignal.bNumberOfSymbolsUsedForRSRQ = 2;
                s->sRefSignal.bRsCinrMeasResultConfig[0] = 1;
                s->sRefSignal.sPBCHbasedRSRPinDBm100 = (short)Math.Round(rsrp * 100);
                s->sRefSignal.sPBCHbasedRSRQinDB100 = (short)Math.Round(rsrq * 100);
                s->sRefSignal.dwCountOfNarrowbandRsCinrValues = 1;
                s->sRefSignal.pNarrowbandRsCinrValues = New<S_LTE_RS_CINR_VALUE>(1);
                s->sRefSignal.pNarrowbandRsCinrValues->sLinAverageREpowerInDBm100 = (short)Math.Round(rsrp * 100);
                s->sRefSignal.pNarrowbandRsCinrValues->sRsCinrInDB100 = (short)Math.Round(sinr * 100);
                // one RSRP per narrowband value (ToString reads dwCountOfNarrowbandRsCinrValues of them)
                s->sRefSignal.dwCountOfNarrowbandRSRPinDBm100 = 1;
                s->sRefSignal.pNarrowbandRSRPinDBm100 = New((short)Math.Round(rsrp * 100));
                s->dwCountOfPowerValues = 1;
                s->ListOfPowerValues = New<SMeasResult.SSignals.SPowerValue>(1);
                s->ListOfPowerValues->fPowerInDBm = (float)(rsrp + 10 * Math.Log10(62));
                s->ListOfPowerValues->fCinrInDB = (float)sinr;
                s->ListOfPowerValues->pfPSyncPowerInDBm = New((float)(rsrp + 10 * Math.Log10(62)));
                if (demodCell == null && sinr * 100 >= SinrThresholdDB100)
                    demodCell = c;
            }
            if (f.RssiSettings.wRssiMeasMode != 0)
            {
                r->dwCountOfRssiAndSpectrumResults = 1;
                r->ListOfRssiAndSpectrumResults = New<SMeasResult.SRssiAndSpectrumResult>(1);
                r->ListOfRssiAndSpectrumResults->dwFrontEndSelectionMask = f.RssiSettings.dwFrontEndSelectionMask;
                r->ListOfRssiAndSpectrumResults->wRssiMeasMode = f.RssiSettings.wRssiMeasMode;
                r->ListOfRssiAndSpectrumResults->fUsedRssiBandwidthInHz = (float)(bw * 0.9);
                r->ListOfRssiAndSpectrumResults->psRssiInDBm100 = New((short)Math.Round(rssi * 100));
            }
            if (f.WidebandRsCinrSettings.wWidebandRsCinrMeasMode != 0)
            {
                r->dwCountOfWidebandRsCinrResults = (uint)cells.Count;
                r->ListOfWidebandRsCinrResults = cells.Count == 0 ? null : New<SMeasResult.SWidebandRsCinrResult>(cells.Count);
                for (int i = 0; i < cells.Count; i++)
                {
                    SMeasResult.SWidebandRsCinrResult* w = &r->ListOfWidebandRsCinrResults[i];
                    w->dwScannerBtsIdent = r->ListOfSignals[i].dwScannerBtsIdent;
                    w->wPhysicalCellId = cells[i].wPhysicalCellId;
                    w->wRBNumberOfBts = (ushort)rb;
                    w->dwCountOfUsedREs = (uint)(rb * 8);
                    w->sRSRPinDBm100 = r->ListOfSignals[i].sRefSignal.sPBCHbasedRSRPinDBm100;
                    w->sRSRQinDB100 = r->ListOfSignals[i].sRefSignal.sPBCHbasedRSRQinDB100;
                    w->sAverageRsCinrInDB100 = r->ListOfSignals[i].sRefSignal.pNarrowbandRsCinrValues->sRsCinrInDB100;
                    w->sRsRssiInDBm100 = (short)Math.Round(rssi * 100);
                    w->dwFrontEndSelectionMask = f.WidebandRsCinrSettings.dwFrontEndSelectionMask;
                }
            }
            r->dwCountOfMeasurementRatesTotal = 1;
            r->ListMeasurementRatesTotal = New<SMeasurementRate>(1);
            r->ListMeasurementRatesTotal->eMeasRateType = SMeasurementRate.MeasRateType.Type.TOTAL;
            r->ListMeasurementRatesTotal->dwMeasRateInMilliHz = (uint)(channel.dRateInHz * 1000);
            Request q = demodCell == null ? null : DueRequest((uint)ch, dwPcTimeStampInMs);
            if (q != null)
            {
                byte[] bits = BitStream(q.iPdu, demodCell, dwPcTimeStampInMs);
                SMeasResult.SDemodResult* d = New<SMeasResult.SDemodResult>(1);
                d->dwBtsId = BtsIdent(demodCell);
                d->dwFirstBtsId = d->dwBtsId;
                d->dwStartTimeInMs = dwPcTimeStampInMs;
                d->dwStopTimeInMs = dwPcTimeStampInMs;
                d->ePDU = (Pdu.Type)q.iPdu;
                d->dwBitCount = (uint)bits.Length * 8;
                d->pbBitStream = NewBytes(bits);
                d->wPhysicalCellId = demodCell.wPhysicalCellId;
                r->pDemodResult = d;
            }
            return EndResult(r);
        }

        /// <summary>Channel index, then per cell its PCI and RSRP (little-endian).</summary>
        public override byte[] RawBytes(void* pResult)
        {
            SMeasResult* r = (SMeasResult*)pResult;
            byte[] b = new byte[4 + 4 * r->dwCountOfSignals];
            BitConverter.GetBytes(r->dwChannelIndex).CopyTo(b, 0);
            for (int i = 0; i < r->dwCountOfSignals; i++)
            {
                BitConverter.GetBytes(r->ListOfSignals[i].wPhysicalCellId).CopyTo(b, 4 + 4 * i);
                BitConverter.GetBytes(r->ListOfSignals[i].sRefSignal.sPBCHbasedRSRPinDBm100).CopyTo(b, 6 + 4 * i);
            }
            return b;
        }
    }
}
