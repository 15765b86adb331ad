// Stand-in for the vendor's native ViCom layer, CDMA/EVDO technology (namespace VelreFen.ViCom.CDMA):
// its types as the wrapper reaches them (see Core.cs for how they are built), its loader and
// interface objects, and the scanner's CDMA measurement: the cells on the air (StandIn.Scanner
// .Emitters 1 to 1.5 MHz wide) on each frequency, with their pilot power and PN offset, the sync
// channel and the demodulated messages (coded by WCDMA.cs's L3Codec). Own code, written from the
// wrapper's callers.
using System;
using System.Collections.Generic;
using VelreFen.ViCom.StandIn;

namespace VelreFen.ViCom.CDMA
{
    public unsafe struct SFrequencySetting
    {
        public double dCenterFrequencyInHz;
        public bool* bTableOfPNOffsetArbitraryLimitation;
        public bool bIsEvdoFrequency;
    }
    public unsafe struct SChannelSettings
    {
        public CDMA.SFrequencySetting* pTableOfFrequencySetting;
        public uint dwMeasRatePer1000Sec;
        public uint dwCount;
        public uint dwFrontEndSelectionMask;
    }
    public unsafe struct SPPSSettings
    {
        public int iDelayOfPPSFallingEdgeIn100ns;
    }
    public unsafe struct SyncChannelDemodulationMode
    {
        public enum Type { ONCE = 1, ALL = 2, FAST = 4, }
    }
    public unsafe struct SMaxVelocity
    {
        public double dMaxVelocityInKmPerHour;
    }
    public unsafe struct Pdu
    {
        public enum Type { NONE = 0, SYS_PARAMS = 1, EXT_SYS_PARAMS = 2, CHAN_LIST = 3, EXT_CHAN_LIST = 4, NEIGHBOR_LIST = 5, EXT_NEIGHBOR_LIST = 6, GEN_NEIGHBOR_LIST = 7, GLOBAL_SERV_DIR = 8, EXT_GLOBAL_SERV_RE = 9, ACCESS_PARAMETERS  = 10, SYNC_MESSAGE = 101, ATIM_MESSAGE = 56, EVDO_QUICK_CONFIG = 201, EVDO_SYNC = 202, EVDO_SECTOR_PARAMETERS = 203, EVDO_ACCESS_PARAMETERS = 204, UNKNOWN = -1 }
    }
    public unsafe struct ChannelType
    {
        public enum Type { INVALID = 0, BCCH = 2, PCH = 1, SYNC = 4, CCSYN = 8, UNKNOWN = 0xffff, ALL = 0xffff, }
    }
    public unsafe struct EvdoProtocol
    {
        public enum Type { INVALID = 0, PHY_Layer = 10, CTRL_CH_MAC = 11, ACCESS_CH_MAC = 12, FWD_TRAF_CH_MAC = 13, REV_TRAF_CH_MAC = 14, KEY_EXCHANGE = 15, AUTHENT = 16, ENCRYPTION = 17, SECURITY = 18, PACK_CONSOL = 19, AIR_LINK_MAN = 20, INIT_STATE = 21, IDLE_STATE = 22, CONNECTED_STATE = 23, ROUTE_UPDATE = 24, OVHD_MSG = 25, SESSION_MAN = 26, ADDRESS_MAN = 27, SESSION_CFG = 28, STREAM = 29, STREAM_0_APP = 30, STREAM_1_APP = 31, STREAM_2_APP = 32, STREAM_3_APP = 33, VIRTUAL_STREAM = 34, VIRTUAL_STREAM_APP = 35, MULTI_MODE_CAP_DIS = 36, UNKNOWN = 0xffff, }
    }
    public unsafe struct DemodMode
    {
        public enum Type { ONCE                 =  0, ON_CMD               =  1, REPETITION           =  2, BTS                  =  3, BTS_FORCE            =  4, BTS_RESET            =  5, CHANNEL_RESET        =  6, BTS_OLD              =  7, BTS_OLD_FORCE        =  8 }
    }
    public unsafe struct SPduSpec
    {
        public CDMA.Pdu.Type ePDU;
        public CDMA.ChannelType.Type eChannelType;
        public CDMA.EvdoProtocol.Type eEvdoProtocol;
    }
    public unsafe struct SDemodRequests
    {
        public unsafe struct SDemodRequest
        {
            public uint dwChannelIndex;
            public CDMA.SPduSpec PduSpec;
            public CDMA.DemodMode.Type eDemodulationMode;
            public ushort wRepetitionDelayIn100ms;
            public ushort wBtsId;
        }
        public uint dwCountOfRequests;
        public CDMA.SDemodRequests.SDemodRequest* pDemodRequests;
    }
    public unsafe struct SDemodulationSettings
    {
        public int lEcToIoThresholdInDB100_for_CDMA;
        public int lEcToIoThresholdInDB100_for_EVDO;
        public uint dwFrontEndSelectionMask;
        public CDMA.SDemodRequests sStartMeasurementRequests;
    }
    public unsafe struct SEvdoControlSettings
    {
        public uint dwMeasRatePer1000Sec;
        public bool bStopCdma2000AfterSync;
        public uint dwFullSyncRatePer1000Sec;
        public uint dwShortSyncRatePer1000Sec;
        public uint dwShortSyncRangeInChips;
    }
    public unsafe struct SSettings
    {
        public uint dwReceiverIndex;
        public TimeBaseSynchronisationMode.Type eTimeBaseSynchronisationMode;
        public SResultBufferDepth ResultBufferDepth;
        public CDMA.SChannelSettings ChannelSettings;
        public CDMA.SPPSSettings PPSSettings;
        public CDMA.SMaxVelocity MaxVelocity;
        public CDMA.SyncChannelDemodulationMode.Type eSyncChannelDemodulationMode;
        public CDMA.SDemodulationSettings DemodulationSettings;
        public CDMA.SEvdoControlSettings EvdoSettings;
    }
    public unsafe struct SMeasResult
    {
        public unsafe struct SExtendedPNOffset
        {
            public ushort wPNOffset;
            public ushort wIndicator;
            public bool bOffsetSourceIsSyncChannelDemodulation;
            public bool bOffsetSourceIsTimeEstimation;
        }
        public unsafe struct SFPichCir
        {
            public unsafe struct SPeakInfo
            {
                public CDMA.SMeasResult.SExtendedPNOffset* pExtendedPNOffset;
                public uint dwTimeDelayInCirSamples;
                public short sPeakPowerInDBm100;
                public short* psDopplerShiftInHz;
            }
            public CDMA.SMeasResult.SExtendedPNOffset ExtendedPNOffset;
            public uint dwTimeDelayInCirSamples;
            public float* pfFrameToaOffsetToPpsInSec;
            public uint dwCountOfCodePowerValues;
            public short* psCodePowerInDBm100;
            public short sInbandPowerInDBm100;
            public short sRSCPInDBm100;
            public uint dwCountOfPeaks;
            public CDMA.SMeasResult.SFPichCir.SPeakInfo* ListOfPeaks;
        }
        public unsafe struct SSyncChannelDemodulationResult
        {
            public byte bP_REV;
            public byte bMIN_P_REV;
            public ushort wSID;
            public ushort wNID;
            public ushort wPILOT_PN;
            public long l64LC_STATE;
            public ulong w64SYS_TIME;
            public byte bLP_SEC;
            public byte bLTM_OFF;
            public byte bDAYLT;
            public byte bPRAT;
            public ushort wCDMA_FREQ;
            public ushort wEXT_CDMA_FREQ;
            public byte bSR1_BCCH_NON_TD_INCL;
            public byte bSR1_TD_INCL;
            public byte SR3_INCL;
            public byte bDS_INCL;
            public uint dwCountOfReceivedBitsWithError;
            public uint dwCountOfAllReceivedBits;
        }
        public unsafe struct SDemodResult
        {
            public uint dwChannelIndex;
            public ushort wBtsId;
            public ushort wFirstBtsId;
            public CDMA.SPduSpec PduSpec;
            public uint dwBitCount;
            public byte* pbBitStream;
            public uint dwStartTime;
            public uint dwStopTime;
        }
        public unsafe struct STimeEstimationResult
        {
            public enum etOffsetEstimationMethod { OFFSET_ESTIMATION_METHOD_1 = 1, OFFSET_ESTIMATION_METHOD_3 = 3, OFFSET_ESTIMATION_METHOD_4 = 4, }
            public bool bGpsPpsWasAvailable;
            public CDMA.SMeasResult.STimeEstimationResult.etOffsetEstimationMethod eOffsetEstimationMethod;
            public uint dwAgeOfDemodulationInMs;
            public uint dwAgeOfGpsPpsInMs;
            public int lMeasuredPPSDelayInNs;
        }
        public STSMxAttenuation* pTSMxAttenuation;
        public STimeBaseSynchronisation* pTimeBaseSynchronisation;
        public uint dwChannelIndex;
        public uint dwPcTimeStampInMs;
        public ulong u64DeviceTimeInNs;
        public short* psAverageInbandPowerInDBm100;
        public double* pdTsmuMeasTimeInSec;
        public uint dwCountOfFPichCirs;
        public CDMA.SMeasResult.SFPichCir* ListOfFPichCirs;
        public CDMA.SMeasResult.SSyncChannelDemodulationResult* pSyncChannelDemodulationResult;
        public CDMA.SMeasResult.SDemodResult* pDemodResult;
        public CDMA.SMeasResult.STimeEstimationResult* pTimeEstimationResult;
        public uint dwCountOfMeasurementRates;
        public SMeasurementRate* ListMeasurementRates;
    }
    public unsafe struct SL3DecoderRequest
    {
        public CDMA.SPduSpec PduSpec;
        public uint dwBitCount;
        public byte* pbBitStream;
    }
    public unsafe struct SL3DecoderResult
    {
        public CDMA.Pdu.Type ePDU;
        public uint dwStringLength;
        public sbyte* pcPduText;
    }

    /// <summary>The CDMA result listener.</summary>
    public struct CViComCdmaInterfaceDataProcessor
    {
        /// <summary>(ushort dwScannerDataId)</summary>
        public nint m_CB_RegisterScannerId;
        public nint m_CB_RemoveScannerId;
        /// <summary>(SMeasResult* pData)</summary>
        public nint m_CB_OnScannerDataMeasured;
    }

    public unsafe struct CViComCdmaInterface
    {
        internal nint m_hImpl;
        private CdmaScanner Impl { get { return NativeObject.Get<CdmaScanner>(m_hImpl); } }

        public CViComBasicInterface* GetBasicInterface(CViComError* pError) { return (CViComBasicInterface*)Impl.Session.GetBasicInterface(pError); }
        public void GetChannelCountLimits(uint* pMinimum, uint* pMaximum, uint* pDefault, CViComError* pError) { *pMinimum = 1; *pMaximum = CdmaScanner.MaxChannels; *pDefault = 1; Impl.Session.Check(pError); }
        public void GetDemodThresholdLimits(int* pMinimum, int* pMaximum, int* pDefault, CViComError* pError) { *pMinimum = -3000; *pMaximum = 0; *pDefault = -1500; Impl.Session.Check(pError); }
        public void GetMeasRateLimits(uint* pMinimum, uint* pMaximum, uint* pDefault, CViComError* pError) { *pMinimum = 1; *pMaximum = 50000; *pDefault = 10000; Impl.Session.Check(pError); }
        public void SetConfiguration(SChannelSettings* pChannelSettings, SDemodulationSettings* pDemodulationSettings, SyncChannelDemodulationMode.Type eMode, SEvdoControlSettings* pEvdoSettings, SMaxVelocity* pMaxVelocity, CViComError* pError) { Impl.SetConfiguration(pChannelSettings, pDemodulationSettings, eMode, pEvdoSettings, pMaxVelocity, pError); }
        public void IssueDemodRequests(SDemodRequests* pRequests, CViComError* pError) { Impl.IssueDemodRequests(pRequests, pError); }
        /// <summary>The tables stay valid until the next GetSettings.</summary>
        public void GetSettings(SSettings* pSettings, CViComError* pError) { Impl.GetSettings(pSettings, pError); }
        /// <summary>The oldest result; valid until the next GetResult.</summary>
        public SMeasResult* GetResult(uint dwTimeOutInMs, CViComError* pError) { return (SMeasResult*)Impl.GetResult(dwTimeOutInMs, pError); }
        /// <summary>The text stays valid until the next call.</summary>
        public void RetrieveTextForPDU(SL3DecoderRequest* pRequest, uint dwTimeOutInMs, SL3DecoderResult* pResult, CViComError* pError) { Impl.RetrieveTextForPDU(pRequest, pResult, pError); }
        public void RegisterResultDataListener(CViComCdmaInterfaceDataProcessor* pListener, CViComError* pError) { Impl.RegisterResultDataListener(pListener, pError); }
        public void UnregisterResultDataListener(CViComCdmaInterfaceDataProcessor* pListener, CViComError* pError) { Impl.UnregisterResultDataListener(pListener, pError); }
    }

    /// <summary>The CDMA loader of each family.</summary>
    public unsafe struct ICViComTsmxLoaderCdma
    {
        internal nint m_hImpl;

        public static ICViComTsmxLoaderCdma* CreateTsmx() { return Create(Family.Tsmx); }
        public static ICViComTsmxLoaderCdma* CreateTsmw() { return Create(Family.Tsmw); }
        public static ICViComTsmxLoaderCdma* CreateTsme() { return Create(Family.Tsme); }

        private static ICViComTsmxLoaderCdma* Create(Family family)
        {
            return (ICViComTsmxLoaderCdma*)Session.Create(family, s => new CdmaScanner(s), t => (nint)NativeObject.Create(t));
        }

        public CViComCdmaInterface* GetInterface(CViComError* pError) { return (CViComCdmaInterface*)NativeObject.Get<Session>(m_hImpl).GetInterface(pError); }
    }

    /// <summary>The scanner's CDMA/EVDO measurement.</summary>
    internal sealed unsafe class CdmaScanner : TechnologyScanner
    {
        public const uint MaxChannels = 16;
        private SChannelSettings m_channel;
        private SDemodulationSettings m_demod;
        private SyncChannelDemodulationMode.Type m_syncMode = SyncChannelDemodulationMode.Type.ONCE;
        private SEvdoControlSettings m_evdo;
        private SMaxVelocity m_velocity;
        private readonly List<SFrequencySetting> m_frequencies = new List<SFrequencySetting>();
        private readonly List<bool[]> m_pnLimits = new List<bool[]>();
        private readonly List<SDemodRequests.SDemodRequest> m_startRequests = new List<SDemodRequests.SDemodRequest>();
        private readonly List<L3Codec.Pending> m_pending = new List<L3Codec.Pending>();
        private readonly HashSet<ushort> m_synced = new HashSet<ushort>();
        private readonly Arena m_settingsMemory = new Arena();
        private readonly Arena m_textMemory = new Arena();
        private int m_next;
        private uint m_count;
        private double m_startSec = -1;

        public CdmaScanner(Session session) : base(session)
        {
            m_channel.dwFrontEndSelectionMask = 1;
            m_demod.dwFrontEndSelectionMask = 1;
            m_evdo.dwFullSyncRatePer1000Sec = 10000;
            m_evdo.dwShortSyncRatePer1000Sec = 10000;
            m_evdo.dwShortSyncRangeInChips = 160;
            m_velocity.dMaxVelocityInKmPerHour = 100;
        }

        public new Session Session { get { return base.Session; } }
        public override Technology.Type Technology { get { return ViCom.Technology.Type.CDMA; } }
        public override uint InterfaceNotFoundCode { get { return 15001; } }

        private static bool Fail(CViComError* pError, uint code, string text)
        {
            NativeObject.SetError(pError, code, text);
            return false;
        }

        private bool CheckRequest(SDemodRequests.SDemodRequest* r, uint channels, CViComError* pError)
        {
            if (r->dwChannelIndex >= channels)
                return Fail(pError, 15013, "channel index " + r->dwChannelIndex + " out of range (count " + channels + ")");
            if (r->PduSpec.ePDU == Pdu.Type.NONE || r->PduSpec.ePDU == Pdu.Type.UNKNOWN || !Enum.IsDefined(typeof(Pdu.Type), r->PduSpec.ePDU))
                return Fail(pError, 15019, "message " + r->PduSpec.ePDU + " can't be demodulated");
            if (r->PduSpec.ePDU >= Pdu.Type.EVDO_QUICK_CONFIG && !m_frequencies[(int)r->dwChannelIndex].bIsEvdoFrequency)
                return Fail(pError, 15014, "EVDO message " + r->PduSpec.ePDU + " on a CDMA2000 frequency");
            if (r->eDemodulationMode == DemodMode.Type.REPETITION && r->wRepetitionDelayIn100ms == 0)
                return Fail(pError, 15015, "repetition without a delay");
            return true;
        }

        public void SetConfiguration(SChannelSettings* c, SDemodulationSettings* d, SyncChannelDemodulationMode.Type mode, SEvdoControlSettings* e, SMaxVelocity* v, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                if (c->dwCount == 0 || c->dwCount > MaxChannels)
                {
                    Fail(pError, 15003, "frequency count " + c->dwCount + " out of range 1.." + MaxChannels);
                    return;
                }
                bool c2k = false;
                for (uint i = 0; i < c->dwCount; i++)
                {
                    double hz = c->pTableOfFrequencySetting[i].dCenterFrequencyInHz;
                    if (hz < 400e6 || hz > 3e9)
                    {
                        Fail(pError, 15002, "frequency " + hz + " Hz out of range 400 MHz..3 GHz");
                        return;
                    }
                    c2k |= !c->pTableOfFrequencySetting[i].bIsEvdoFrequency;
                }
                if (!c2k && e->bStopCdma2000AfterSync)
                {
                    Fail(pError, 15026, "stopping CDMA2000 after sync needs at least one CDMA2000 frequency");
                    return;
                }
                if (c->dwMeasRatePer1000Sec > 50000)
                {
                    Fail(pError, 15007, "measurement rate " + c->dwMeasRatePer1000Sec + " per 1000 s out of range 0..50000");
                    return;
                }
                if (mode != SyncChannelDemodulationMode.Type.ONCE && mode != SyncChannelDemodulationMode.Type.ALL && mode != SyncChannelDemodulationMode.Type.FAST)
                {
                    Fail(pError, 15011, "unknown sync channel demodulation mode " + mode);
                    return;
                }
                if (v->dMaxVelocityInKmPerHour < 0 || v->dMaxVelocityInKmPerHour > 300)
                {
                    Fail(pError, 15009, "maximum velocity " + v->dMaxVelocityInKmPerHour + " km/h out of range 0..300");
                    return;
                }
                if (e->dwFullSyncRatePer1000Sec < 1000 || e->dwFullSyncRatePer1000Sec > 10000)
                {
                    Fail(pError, 15023, "full sync rate " + e->dwFullSyncRatePer1000Sec + " out of range 1000..10000");
                    return;
                }
                if (e->dwShortSyncRatePer1000Sec < 1000 || e->dwShortSyncRatePer1000Sec > 10000)
                {
                    Fail(pError, 15024, "short sync rate " + e->dwShortSyncRatePer1000Sec + " out of range 1000..10000");
                    return;
                }
                if (e->dwShortSyncRangeInChips < 1 || e->dwShortSyncRangeInChips > 1024)
                {
                    Fail(pError, 15025, "short sync range " + e->dwShortSyncRangeInChips + " chips out of range 1..1024");
                    return;
                }
                if (d->lEcToIoThresholdInDB100_for_CDMA < -3000 || d->lEcToIoThresholdInDB100_for_CDMA > 0 || d->lEcToIoThresholdInDB100_for_EVDO < -3000 || d->lEcToIoThresholdInDB100_for_EVDO > 0)
                {
                    Fail(pError, 15012, "Ec/Io threshold out of range -3000..0 dB/100");
                    return;
                }
                List<SFrequencySetting> old = new List<SFrequencySetting>(m_frequencies);
                m_frequencies.Clear();
                for (uint i = 0; i < c->dwCount; i++)
                    m_frequencies.Add(c->pTableOfFrequencySetting[i]);
                for (uint i = 0; i < d->sStartMeasurementRequests.dwCountOfRequests; i++)
                    if (!CheckRequest(&d->sStartMeasurementRequests.pDemodRequests[i], c->dwCount, pError))
                    {
                        m_frequencies.Clear();
                        m_frequencies.AddRange(old);
                        return;
                    }
                m_pnLimits.Clear();
                for (int i = 0; i < m_frequencies.Count; i++)
                {
                    bool* table = m_frequencies[i].bTableOfPNOffsetArbitraryLimitation;
                    bool[] limit = null;
                    for (int pn = 0; table != null && pn < 512; pn++)
                        if (table[pn])
                            (limit = limit ?? new bool[512])[pn] = true;
                    m_pnLimits.Add(limit);
                    SFrequencySetting f = m_frequencies[i];
                    f.bTableOfPNOffsetArbitraryLimitation = null;
                    m_frequencies[i] = f;
                }
                m_startRequests.Clear();
                for (uint i = 0; i < d->sStartMeasurementRequests.dwCountOfRequests; i++)
                    m_startRequests.Add(d->sStartMeasurementRequests.pDemodRequests[i]);
                m_channel = *c;
                m_channel.pTableOfFrequencySetting = null;
                m_demod = *d;
                m_demod.sStartMeasurementRequests = new SDemodRequests();
                m_syncMode = mode;
                m_evdo = *e;
                m_velocity = *v;
            }
        }

        public void IssueDemodRequests(SDemodRequests* pRequests, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                for (uint i = 0; i < pRequests->dwCountOfRequests; i++)
                    if (!CheckRequest(&pRequests->pDemodRequests[i], (uint)m_frequencies.Count, pError))
                        return;
                for (uint i = 0; i < pRequests->dwCountOfRequests; i++)
                    Add(&pRequests->pDemodRequests[i]);
            }
        }

        private void Add(SDemodRequests.SDemodRequest* r)
        {
            if (r->eDemodulationMode == DemodMode.Type.CHANNEL_RESET || r->eDemodulationMode == DemodMode.Type.BTS_RESET)
            {
                uint channel = r->dwChannelIndex;
                m_pending.RemoveAll(p => p.Channel == channel);
                return;
            }
            m_pending.Add(new L3Codec.Pending(r->dwChannelIndex, (int)r->PduSpec.ePDU, r->eDemodulationMode == DemodMode.Type.REPETITION ? r->wRepetitionDelayIn100ms * 100 : 0, r->wBtsId));
        }

        public void GetSettings(SSettings* s, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                m_settingsMemory.FreeAll();
                s->dwReceiverIndex = 0;
                s->eTimeBaseSynchronisationMode = Session.TimeBaseMode;
                s->ResultBufferDepth.dwValue = Session.ResultBufferDepth;
                s->ChannelSettings = m_channel;
                s->ChannelSettings.dwCount = (uint)m_frequencies.Count;
                s->ChannelSettings.pTableOfFrequencySetting = (SFrequencySetting*)m_settingsMemory.Alloc(m_frequencies.Count * sizeof(SFrequencySetting));
                for (int i = 0; i < m_frequencies.Count; i++)
                {
                    s->ChannelSettings.pTableOfFrequencySetting[i] = m_frequencies[i];
                    bool* table = (bool*)m_settingsMemory.Alloc(512);
                    for (int pn = 0; m_pnLimits[i] != null && pn < 512; pn++)
                        table[pn] = m_pnLimits[i][pn];
                    s->ChannelSettings.pTableOfFrequencySetting[i].bTableOfPNOffsetArbitraryLimitation = table;
                }
                s->PPSSettings.iDelayOfPPSFallingEdgeIn100ns = 9999999 + 1;
                s->MaxVelocity = m_velocity;
                s->eSyncChannelDemodulationMode = m_syncMode;
                s->DemodulationSettings = m_demod;
                s->DemodulationSettings.sStartMeasurementRequests.dwCountOfRequests = (uint)m_startRequests.Count;
                s->DemodulationSettings.sStartMeasurementRequests.pDemodRequests = (SDemodRequests.SDemodRequest*)m_settingsMemory.Alloc(m_startRequests.Count * sizeof(SDemodRequests.SDemodRequest));
                for (int i = 0; i < m_startRequests.Count; i++)
                    s->DemodulationSettings.sStartMeasurementRequests.pDemodRequests[i] = m_startRequests[i];
                s->EvdoSettings = m_evdo;
            }
        }

        public void RetrieveTextForPDU(SL3DecoderRequest* pRequest, SL3DecoderResult* pResult, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                m_textMemory.FreeAll();
                string text = L3Codec.Decode(pRequest->pbBitStream, pRequest->dwBitCount, (int)pRequest->PduSpec.ePDU, pRequest->PduSpec.ePDU.ToString(), "MCC", "NID", "SID", "BASE_ID", pError, 15052, 15050);
                if (text == null)
                    return;
                pResult->ePDU = pRequest->PduSpec.ePDU;
                pResult->dwStringLength = (uint)text.Length;
                pResult->pcPduText = m_textMemory.String(text);
            }
        }

        public override bool Prepare(List<KeyValuePair<SMessage.MessageType.Type, string>> messages, CViComError* pError)
        {
            if (m_frequencies.Count == 0)
                return Fail(pError, 15022, "no frequency set");
            SDemodRequests.SDemodRequest[] start = m_startRequests.ToArray();
            fixed (SDemodRequests.SDemodRequest* p = start)
                for (int i = 0; i < start.Length; i++)
                    Add(&p[i]);
            m_synced.Clear();
            m_count = 0;
            m_startSec = -1;
            messages.Add(new KeyValuePair<SMessage.MessageType.Type, string>(SMessage.MessageType.Type.INFO,
                "CDMA: " + m_frequencies.Count + " frequencies, sync channel " + m_syncMode + ", a result every " + CycleTimeMs + " ms"));
            return true;
        }

        /// <summary>One frequency per cycle; the rate (default 10 per second) is shared by the frequencies.</summary>
        public override int CycleTimeMs
        {
            get { return (int)Math.Max(5, 1000000.0 / (m_channel.dwMeasRatePer1000Sec == 0 ? 10000 : m_channel.dwMeasRatePer1000Sec)); }
        }

        public override void* Measure(ulong u64DeviceTimeIn40ns, uint dwPcTimeStampInMs)
        {
            int channel = m_next++ % m_frequencies.Count;
            SFrequencySetting f = m_frequencies[channel];
            double hz = f.dCenterFrequencyInHz;
            double inband = Scanner.PowerInBand(hz, 1.2288e6, 7);
            double sec = u64DeviceTimeIn40ns * 40e-9;
            if (m_startSec < 0)
                m_startSec = sec;
            m_count++;
            int threshold = f.bIsEvdoFrequency ? m_demod.lEcToIoThresholdInDB100_for_EVDO : m_demod.lEcToIoThresholdInDB100_for_CDMA;
            Arena a = new Arena();
            SMeasResult* r = (SMeasResult*)a.Alloc(sizeof(SMeasResult));
            r->dwChannelIndex = (uint)channel;
            r->dwPcTimeStampInMs = dwPcTimeStampInMs;
            r->u64DeviceTimeInNs = u64DeviceTimeIn40ns * 40;
            r->psAverageInbandPowerInDBm100 = (short*)a.Alloc(sizeof(short));
            *r->psAverageInbandPowerInDBm100 = (short)Math.Round(inband * 100);
            List<Emitter> cells = WCDMA.WcdmaScanner.Cells(hz, 1e6, 1.5e6, 0.7e6);
            List<ushort> pns = new List<ushort>();
            r->ListOfFPichCirs = (SMeasResult.SFPichCir*)a.Alloc(Math.Max(1, cells.Count) * sizeof(SMeasResult.SFPichCir));
            Emitter best = null;
            foreach (Emitter e in cells)
            {
                ushort pn = WCDMA.WcdmaScanner.Code(e, 512);
                if (m_pnLimits[channel] != null && !m_pnLimits[channel][pn])
                    continue;
                double overlap = Math.Max(0, 1.2288e6 - Math.Abs(e.dCenterFrequencyInHz - hz)) / 1.2288e6;
                double pilot = e.dPowerInDBm - 7 + 10 * Math.Log10(Math.Max(overlap, 1e-3)) + (Session.Random.NextDouble() - 0.5);
                if (pilot - inband < -24)
                    continue;
                SMeasResult.SFPichCir* c = &r->ListOfFPichCirs[r->dwCountOfFPichCirs++];
                c->ExtendedPNOffset.wPNOffset = pn;
                c->ExtendedPNOffset.bOffsetSourceIsSyncChannelDemodulation = m_synced.Contains(pn);
                c->dwTimeDelayInCirSamples = (uint)pn * 64 % 32768;
                c->sInbandPowerInDBm100 = (short)Math.Round(inband * 100);
                c->sRSCPInDBm100 = (short)Math.Round(pilot * 100);
                c->dwCountOfPeaks = 1;
                c->ListOfPeaks = (SMeasResult.SFPichCir.SPeakInfo*)a.Alloc(sizeof(SMeasResult.SFPichCir.SPeakInfo));
                c->ListOfPeaks->dwTimeDelayInCirSamples = c->dwTimeDelayInCirSamples;
                c->ListOfPeaks->sPeakPowerInDBm100 = c->sRSCPInDBm100;
                pns.Add(pn);
                if (pilot - inband >= threshold / 100.0 && (best == null || e.dPowerInDBm > best.dPowerInDBm))
                    best = e;
            }
            // the sync channel of the strongest cell: once per cell, or every time (ALL, FAST)
            if (best != null && !f.bIsEvdoFrequency && (m_syncMode != SyncChannelDemodulationMode.Type.ONCE || m_synced.Add(WCDMA.WcdmaScanner.Code(best, 512))))
            {
                ushort mcc, nid, sid;
                uint baseId;
                L3Codec.Identity(best, &mcc, &nid, &sid, &baseId);
                SMeasResult.SSyncChannelDemodulationResult* s = r->pSyncChannelDemodulationResult = (SMeasResult.SSyncChannelDemodulationResult*)a.Alloc(sizeof(SMeasResult.SSyncChannelDemodulationResult));
                s->bP_REV = 6;
                s->bMIN_P_REV = 2;
                s->wSID = sid;
                s->wNID = nid;
                s->wPILOT_PN = WCDMA.WcdmaScanner.Code(best, 512);
                s->w64SYS_TIME = (ulong)(sec * 1000 / 80);
                s->bLP_SEC = 18;
                s->wCDMA_FREQ = (ushort)Math.Round((hz - 869.7e6) / 30e3);
                s->dwCountOfAllReceivedBits = 96;
            }
            L3Codec.Pending due = L3Codec.Due(m_pending, (uint)channel, pns, dwPcTimeStampInMs);
            if (due != null)
            {
                Emitter cell = cells.Find(e => WCDMA.WcdmaScanner.Code(e, 512) == due.Code || due.Code == 0 && pns.Contains(WCDMA.WcdmaScanner.Code(e, 512)));
                r->pDemodResult = (SMeasResult.SDemodResult*)a.Alloc(sizeof(SMeasResult.SDemodResult));
                r->pDemodResult->dwChannelIndex = (uint)channel;
                r->pDemodResult->wBtsId = r->pDemodResult->wFirstBtsId = WCDMA.WcdmaScanner.Code(cell, 512);
                r->pDemodResult->PduSpec.ePDU = (Pdu.Type)due.Pdu;
                r->pDemodResult->PduSpec.eChannelType = due.Pdu == (int)Pdu.Type.SYNC_MESSAGE ? ChannelType.Type.SYNC : ChannelType.Type.PCH;
                r->pDemodResult->pbBitStream = L3Codec.Encode(a, due.Pdu, cell, &r->pDemodResult->dwBitCount);
                r->pDemodResult->dwStartTime = dwPcTimeStampInMs - 80;
                r->pDemodResult->dwStopTime = dwPcTimeStampInMs;
            }
            r->dwCountOfMeasurementRates = 1;
            r->ListMeasurementRates = a.TotalRate(m_count, m_startSec, sec);
            return a.Keep(r);
        }

        public override void FreeResult(void* pResult)
        {
            Arena.Free(pResult);
        }

        /// <summary>With the results, the tables and texts handed out go when the loader is released.</summary>
        internal override void FreeAll()
        {
            base.FreeAll();
            m_settingsMemory.FreeAll();
            m_textMemory.FreeAll();
        }

        /// <summary>Device time, channel, then per cell its PN offset and pilot power (little-endian).</summary>
        public override byte[] RawBytes(void* pResult)
        {
            SMeasResult* r = (SMeasResult*)pResult;
            byte[] b = new byte[12 + 4 * r->dwCountOfFPichCirs];
            BitConverter.GetBytes(r->u64DeviceTimeInNs).CopyTo(b, 0);
            BitConverter.GetBytes(r->dwChannelIndex).CopyTo(b, 8);
            for (int i = 0; i < r->dwCountOfFPichCirs; i++)
            {
                BitConverter.GetBytes(r->ListOfFPichCirs[i].ExtendedPNOffset.wPNOffset).CopyTo(b, 12 + 4 * i);
                BitConverter.GetBytes(r->ListOfFPichCirs[i].sRSCPInDBm100).CopyTo(b, 14 + 4 * i);
            }
            return b;
        }
    }
}
