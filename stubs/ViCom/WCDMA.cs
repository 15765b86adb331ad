// Stand-in for the vendor's native ViCom layer, WCDMA technology (namespace VelreFen.ViCom.WCDMA):
// its types as the wrapper reaches them (see Core.cs for how they are built), its loader and
// interface objects, and the scanner's WCDMA measurement: the cells on the air (StandIn.Scanner
// .Emitters of at least 3 MHz) near each enabled channel, with their CPICH power, peaks and
// measurement rates, and demodulated system information. Also the stand-in's L3 coder, shared by
// the GSM, WCDMA, CDMA and WIMAX measurements. Own code, written from the wrapper's callers.
using System;
using System.Collections.Generic;
using System.Text;
using VelreFen.ViCom.StandIn;

namespace VelreFen.ViCom.WCDMA
{
    public unsafe struct SChannelState
    {
        public uint dwChannelIndex;
        public bool bIsEnabled;
    }
    public unsafe struct SFrequencySetting
    {
        public double dCenterFrequencyInHz;
    }
    public unsafe struct MeasurementMode
    {
        public enum Type { HIGH_SPEED = 0, HIGH_DYNAMIC = 1, }
    }
    public unsafe struct SChannelSettings
    {
        public uint dwFrontEndSelectionMask;
        public WCDMA.MeasurementMode.Type eMeasurementMode;
        public uint dwMeasRatePer1000Sec;
        public uint dwToaAvgWindowLengthMs;
        public uint dwCount;
        public WCDMA.SFrequencySetting* pTableOfFrequencySetting;
        public float fDriftWarningThresholdInPpm;
        public bool bDriftScanning;
    }
    public unsafe struct Pdu
    {
        public enum Type { UNDEFINED = 0, MIB = 14, SIB1 = 15, SIB2 = 16, SIB3 = 17, SIB5 = 19, SIB5bis = 53, SIB7 = 21, SIB11 = 25, SIB11ter = 60, SIB11bis = 61, SIB12 = 26, SIB13 = 27, SIB13_1 = 28, SIB13_2 = 29, SIB13_3 = 30, SIB13_4 = 31, SIB15 = 33, SIB15_bis = 67, SIB15_1 = 34, SIB15_1bis = 68, SIB15_2 = 35, SIB15_2bis = 69, SIB15_2ter = 70, SIB15_3 = 36, SIB15_3bis = 71, SIB15_4 = 37, SIB15_5 = 38, SIB15_6 = 72, SIB15_7 = 73, SIB15_8 = 74, SIB16 = 39, SIB18 = 41, SIB19 = 75, SIB20 = 76, SIB23 = 46, SIB24 = 47, SB1 = 42, SB2 = 43, UNKNOWN = -1, }
    }
    public unsafe struct DemodMode
    {
        public enum Type { ONCE = 0, ON_CMD = 1, REPETITION = 2, BTS = 3, BTS_FORCE = 4, BTS_RESET = 5, CHANNEL_RESET = 6, BTS_OLD = 7, BTS_OLD_FORCE = 8, }
    }
    public unsafe struct SDemodRequests
    {
        public unsafe struct SDemodRequest
        {
            public uint dwChannelIndex;
            public WCDMA.Pdu.Type ePDU;
            public WCDMA.DemodMode.Type eDemodulationMode;
            public ushort wRepetitionDelayIn100ms;
            public ushort wPrimarySCFrom0To511;
            public ushort wScId;
        }
        public uint dwCountOfRequests;
        public WCDMA.SDemodRequests.SDemodRequest* pDemodRequests;
    }
    public unsafe struct SDemodulationSettings
    {
        public int lEcToIoThresholdInDB100;
        public uint dwMaxNodeBHoldTimeInSec;
        public uint dwFrontEndSelectionMask;
        public WCDMA.SDemodRequests sStartMeasurementRequests;
    }
    public unsafe struct SSettings
    {
        public uint dwReceiverIndex;
        public TimeBaseSynchronisationMode.Type eTimeBaseSynchronisationMode;
        public SResultBufferDepth ResultBufferDepth;
        public WCDMA.SChannelSettings ChannelSettings;
        public WCDMA.SDemodulationSettings DemodulationSettings;
    }
    public unsafe struct SMeasResult
    {
        public unsafe struct SExtendedSC
        {
            public ushort wSC;
            public ushort wIndicator;
        }
        public unsafe struct SDemodResult
        {
            public unsafe struct SSFN_Info
            {
                public uint dwSystemFrameNumber;
                public uint dwRadioFrameNumber;
                public uint dwTimeOfFirstSegInMs;
                public uint dwTimeOfLastSegInMs;
            }
            public WCDMA.SMeasResult.SExtendedSC ExtendedSC;
            public WCDMA.Pdu.Type ePDU;
            public uint dwBitCount;
            public byte* pbBitStream;
            public WCDMA.SMeasResult.SDemodResult.SSFN_Info SFN_Info;
        }
        public unsafe struct SPSyncCir
        {
            public short* sCodePowerInDBm100;
        }
        public unsafe struct SCPichCir
        {
            public unsafe struct SBchCellIdentification
            {
                public uint dwCI;
                public ushort wMCC;
                public ushort wMNC;
                public ushort wLAC;
            }
            public unsafe struct SPeakInfo
            {
                public unsafe struct SSCHPowerValues
                {
                    public short sInbandPowerInDBm100;
                    public short sPSCHPowerInDBm100;
                    public short sSSCHPowerInDBm100;
                }
                public uint dwTimeDelayInCirSamples;
                public short sPeakPowerInDBm100;
                public WCDMA.SMeasResult.SCPichCir.SPeakInfo.SSCHPowerValues* pSCHPowerValues;
                public short* psDopplerShiftInHz;
            }
            public unsafe struct SMaxPeak
            {
                public WCDMA.SMeasResult.SCPichCir.SPeakInfo* pMaxPeakInfo;
                public double dFrameToaOffsetToPpsInSec;
                public uint dwRadioFrameNumber;
            }
            public WCDMA.SMeasResult.SExtendedSC ExtendedSC;
            public WCDMA.SMeasResult.SCPichCir.SBchCellIdentification* pBchCellIdentification;
            public uint dwTimeDelayInCirSamples;
            public uint dwCountOfCodePowerValues;
            public short* psCodePowerInDBm100;
            public short sInbandPowerInDBm100;
            public short sRSCPInDBm100;
            public short sISCPInDBm100;
            public ushort wRmsDelaySpreadInChip100;
            public bool bExceededDriftLimit;
            public float fAverageTimeDriftInPpm;
            public float fStdDevTimeDriftInPpm;
            public uint dwCountOfPeaks;
            public WCDMA.SMeasResult.SCPichCir.SPeakInfo* ListOfPeaks;
            public WCDMA.SMeasResult.SCPichCir.SMaxPeak* pMaxPeak;
        }
        public STSMxAttenuation* pTSMxAttenuation;
        public STimeBaseSynchronisation* pTimeBaseSynchronisation;
        public uint dwChannelIndex;
        public uint dwPcTimeStampInMs;
        public ulong u64DeviceTimeInNs;
        public WCDMA.SMeasResult.SDemodResult* pDemodResult;
        public short* psAverageInbandPowerInDBm100;
        public WCDMA.SMeasResult.SPSyncCir* pPSyncCir;
        public uint dwCountOfCPichCirs;
        public WCDMA.SMeasResult.SCPichCir* ListOfCPichCirs;
        public uint dwCountOfMeasurementRates;
        public SMeasurementRate* ListMeasurementRates;
    }
    public unsafe struct SL3DecoderRequest
    {
        public WCDMA.Pdu.Type ePDU;
        public uint dwBitCount;
        public byte* pbBitStream;
    }
    public unsafe struct SL3DecoderResult
    {
        public WCDMA.Pdu.Type ePDU;
        public uint dwStringLength;
        public sbyte* pcPduText;
    }

    /// <summary>The WCDMA result listener.</summary>
    public struct CViComWcdmaInterfaceDataProcessor
    {
        /// <summary>(ushort dwScannerDataId)</summary>
        public nint m_CB_RegisterScannerId;
        public nint m_CB_RemoveScannerId;
        /// <summary>(SMeasResult* pData)</summary>
        public nint m_CB_OnScannerDataMeasured;
    }

    public unsafe struct CViComWcdmaInterface
    {
        internal nint m_hImpl;
        private WcdmaScanner Impl { get { return NativeObject.Get<WcdmaScanner>(m_hImpl); } }

        public CViComBasicInterface* GetBasicInterface(CViComError* pError) { return (CViComBasicInterface*)Impl.Session.GetBasicInterface(pError); }
        public void GetChannelCountLimits(uint* pMinimum, uint* pMaximum, uint* pDefault, CViComError* pError) { *pMinimum = 1; *pMaximum = WcdmaScanner.MaxChannels; *pDefault = 1; Impl.Session.Check(pError); }
        public void GetDemodThresholdLimits(int* pMinimum, int* pMaximum, int* pDefault, CViComError* pError) { *pMinimum = -3000; *pMaximum = 0; *pDefault = -1500; Impl.Session.Check(pError); }
        public void GetMeasRateLimits(uint* pMinimum, uint* pMaximum, uint* pDefault, CViComError* pError) { *pMinimum = 1; *pMaximum = 50000; *pDefault = 10000; Impl.Session.Check(pError); }
        public void SetConfiguration(SChannelSettings* pChannelSettings, SDemodulationSettings* pDemodulationSettings, CViComError* pError) { Impl.SetConfiguration(pChannelSettings, pDemodulationSettings, pError); }
        public uint AddChannel(double dChannelFrequencyInHz, CViComError* pError) { return Impl.AddChannel(dChannelFrequencyInHz, pError); }
        public void ModifyChannel(SChannelState* pState, CViComError* pError) { Impl.ModifyChannel(pState, pError); }
        public void GetChannelState(uint dwChannelIndex, SChannelState* pState, CViComError* pError) { Impl.GetChannelState(dwChannelIndex, pState, pError); }
        public void IssueDemodRequests(SDemodRequests* pRequests, CViComError* pError) { Impl.IssueDemodRequests(pRequests, pError); }
        /// <summary>The tables stay valid until the next GetSettings.</summary>
        public void GetSettings(SSettings* pSettings, CViComError* pError) { Impl.GetSettings(pSettings, pError); }
        /// <summary>The oldest result; valid until the next GetResult.</summary>
        public SMeasResult* GetResult(uint dwTimeOutInMs, CViComError* pError) { return (SMeasResult*)Impl.GetResult(dwTimeOutInMs, pError); }
        /// <summary>The text stays valid until the next call.</summary>
        public void RetrieveTextForPDU(SL3DecoderRequest* pRequest, uint dwTimeOutInMs, SL3DecoderResult* pResult, CViComError* pError) { Impl.RetrieveTextForPDU(pRequest, pResult, pError); }
        public void RegisterResultDataListener(CViComWcdmaInterfaceDataProcessor* pListener, CViComError* pError) { Impl.RegisterResultDataListener(pListener, pError); }
        public void UnregisterResultDataListener(CViComWcdmaInterfaceDataProcessor* pListener, CViComError* pError) { Impl.UnregisterResultDataListener(pListener, pError); }
    }

    /// <summary>The WCDMA loader of each family.</summary>
    public unsafe struct ICViComTsmxLoaderWcdma
    {
        internal nint m_hImpl;

        public static ICViComTsmxLoaderWcdma* CreateTsmx() { return Create(Family.Tsmx); }
        public static ICViComTsmxLoaderWcdma* CreateTsmw() { return Create(Family.Tsmw); }
        public static ICViComTsmxLoaderWcdma* CreateTsme() { return Create(Family.Tsme); }

        private static ICViComTsmxLoaderWcdma* Create(Family family)
        {
            return (ICViComTsmxLoaderWcdma*)Session.Create(family, s => new WcdmaScanner(s), t => (nint)NativeObject.Create(t));
        }

        public CViComWcdmaInterface* GetInterface(CViComError* pError) { return (CViComWcdmaInterface*)NativeObject.Get<Session>(m_hImpl).GetInterface(pError); }
    }

    /// <summary>The scanner's WCDMA measurement.</summary>
    internal sealed unsafe class WcdmaScanner : TechnologyScanner
    {
        public const uint MaxChannels = 32;
        private SChannelSettings m_channel;
        private SDemodulationSettings m_demod;
        private readonly List<double> m_frequencies = new List<double>();
        private readonly List<bool> m_enabled = new List<bool>();
        private readonly List<SDemodRequests.SDemodRequest> m_startRequests = new List<SDemodRequests.SDemodRequest>();
        private readonly List<L3Codec.Pending> m_pending = new List<L3Codec.Pending>();
        private readonly Arena m_settingsMemory = new Arena();
        private readonly Arena m_textMemory = new Arena();
        private int m_next;
        private uint m_count;
        private double m_startSec = -1;

        public WcdmaScanner(Session session) : base(session)
        {
            m_channel.dwFrontEndSelectionMask = 1;
            m_demod.dwMaxNodeBHoldTimeInSec = 300;
            m_demod.dwFrontEndSelectionMask = 1;
        }

        public new Session Session { get { return base.Session; } }
        public override Technology.Type Technology { get { return ViCom.Technology.Type.WCDMA; } }
        public override uint InterfaceNotFoundCode { get { return 10001; } }

        private static bool Fail(CViComError* pError, uint code, string text)
        {
            NativeObject.SetError(pError, code, text);
            return false;
        }

        private bool CheckFrequency(double hz, CViComError* pError)
        {
            SConnectedReceiverTable.SReceiver.SRange* band = Session.SelectedReceiver->ListOfFrequencyBands;
            if (hz < Math.Max(band->minimum, 400e6) || hz > band->maximum)
                return Fail(pError, 10002, "frequency " + hz + " Hz out of range " + Math.Max(band->minimum, 400e6) + ".." + band->maximum + " Hz");
            return true;
        }

        private bool CheckRequest(SDemodRequests.SDemodRequest* r, uint channels, CViComError* pError)
        {
            if (r->dwChannelIndex >= channels)
                return Fail(pError, 10009, "channel index " + r->dwChannelIndex + " out of range (count " + channels + ")");
            if (r->ePDU == Pdu.Type.UNDEFINED || r->ePDU == Pdu.Type.UNKNOWN || !Enum.IsDefined(typeof(Pdu.Type), r->ePDU))
                return Fail(pError, 10010, "PDU " + r->ePDU + " can't be demodulated");
            if (r->eDemodulationMode == DemodMode.Type.REPETITION && r->wRepetitionDelayIn100ms == 0)
                return Fail(pError, 10015, "repetition without a delay");
            return true;
        }

        public void SetConfiguration(SChannelSettings* c, SDemodulationSettings* d, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                if (c->dwCount == 0 || c->dwCount > MaxChannels)
                {
                    Fail(pError, 10003, "frequency count " + c->dwCount + " out of range 1.." + MaxChannels);
                    return;
                }
                for (uint i = 0; i < c->dwCount; i++)
                    if (!CheckFrequency(c->pTableOfFrequencySetting[i].dCenterFrequencyInHz, pError))
                        return;
                if (c->eMeasurementMode != MeasurementMode.Type.HIGH_SPEED && c->eMeasurementMode != MeasurementMode.Type.HIGH_DYNAMIC)
                {
                    Fail(pError, 10006, "unknown measurement mode " + c->eMeasurementMode);
                    return;
                }
                if (c->dwMeasRatePer1000Sec > 50000)
                {
                    Fail(pError, 10007, "measurement rate " + c->dwMeasRatePer1000Sec + " per 1000 s out of range 0..50000");
                    return;
                }
                if (d->lEcToIoThresholdInDB100 < -3000 || d->lEcToIoThresholdInDB100 > 0)
                {
                    Fail(pError, 10008, "Ec/Io threshold " + d->lEcToIoThresholdInDB100 + " dB/100 out of range -3000..0");
                    return;
                }
                if (d->dwMaxNodeBHoldTimeInSec < 15)
                {
                    Fail(pError, 10024, "node B hold time " + d->dwMaxNodeBHoldTimeInSec + " s is less than 15 s");
                    return;
                }
                for (uint i = 0; i < d->sStartMeasurementRequests.dwCountOfRequests; i++)
                    if (!CheckRequest(&d->sStartMeasurementRequests.pDemodRequests[i], c->dwCount, pError))
                        return;
                m_frequencies.Clear();
                m_enabled.Clear();
                for (uint i = 0; i < c->dwCount; i++)
                {
                    m_frequencies.Add(c->pTableOfFrequencySetting[i].dCenterFrequencyInHz);
                    m_enabled.Add(true);
                }
                m_startRequests.Clear();
                for (uint i = 0; i < d->sStartMeasurementRequests.dwCountOfRequests; i++)
                    m_startRequests.Add(d->sStartMeasurementRequests.pDemodRequests[i]);
                m_channel = *c;
                m_channel.pTableOfFrequencySetting = null;
                m_demod = *d;
                m_demod.sStartMeasurementRequests = new SDemodRequests();
            }
        }

        public uint AddChannel(double hz, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError) || !CheckFrequency(hz, pError))
                    return 0;
                if (m_frequencies.Count >= MaxChannels)
                {
                    Fail(pError, 10003, "already " + MaxChannels + " channels");
                    return 0;
                }
                m_frequencies.Add(hz);
                m_enabled.Add(true);
                return (uint)m_frequencies.Count - 1;
            }
        }

        public void ModifyChannel(SChannelState* pState, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                if (pState->dwChannelIndex >= m_frequencies.Count)
                    Fail(pError, 10009, "channel index " + pState->dwChannelIndex + " out of range (count " + m_frequencies.Count + ")");
                else
                    m_enabled[(int)pState->dwChannelIndex] = pState->bIsEnabled;
            }
        }

        public void GetChannelState(uint index, SChannelState* pState, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                if (index >= m_frequencies.Count)
                {
                    Fail(pError, 10009, "channel index " + index + " out of range (count " + m_frequencies.Count + ")");
                    return;
                }
                pState->dwChannelIndex = index;
                pState->bIsEnabled = m_enabled[(int)index];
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
            m_pending.Add(new L3Codec.Pending(r->dwChannelIndex, (int)r->ePDU, r->eDemodulationMode == DemodMode.Type.REPETITION ? r->wRepetitionDelayIn100ms * 100 : 0, r->wPrimarySCFrom0To511));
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
                    s->ChannelSettings.pTableOfFrequencySetting[i].dCenterFrequencyInHz = m_frequencies[i];
                s->DemodulationSettings = m_demod;
                s->DemodulationSettings.sStartMeasurementRequests.dwCountOfRequests = (uint)m_startRequests.Count;
                s->DemodulationSettings.sStartMeasurementRequests.pDemodRequests = (SDemodRequests.SDemodRequest*)m_settingsMemory.Alloc(m_startRequests.Count * sizeof(SDemodRequests.SDemodRequest));
                for (int i = 0; i < m_startRequests.Count; i++)
                    s->DemodulationSettings.sStartMeasurementRequests.pDemodRequests[i] = m_startRequests[i];
            }
        }

        public void RetrieveTextForPDU(SL3DecoderRequest* pRequest, SL3DecoderResult* pResult, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                m_textMemory.FreeAll();
                string text = L3Codec.Decode(pRequest->pbBitStream, pRequest->dwBitCount, (int)pRequest->ePDU, pRequest->ePDU.ToString(), "MCC", "MNC", "LAC", "CI", pError, 10014, 10011);
                if (text == null)
                    return;
                pResult->ePDU = pRequest->ePDU;
                pResult->dwStringLength = (uint)text.Length;
                pResult->pcPduText = m_textMemory.String(text);
            }
        }

        public override bool Prepare(List<KeyValuePair<SMessage.MessageType.Type, string>> messages, CViComError* pError)
        {
            if (m_frequencies.Count == 0)
                return Fail(pError, 10022, "no frequency table set");
            SDemodRequests.SDemodRequest[] start = m_startRequests.ToArray();
            fixed (SDemodRequests.SDemodRequest* p = start)
                for (int i = 0; i < start.Length; i++)
                    Add(&p[i]);
            m_count = 0;
            m_startSec = -1;
            messages.Add(new KeyValuePair<SMessage.MessageType.Type, string>(SMessage.MessageType.Type.INFO,
                "WCDMA " + m_channel.eMeasurementMode + ": " + m_frequencies.Count + " channels, a result every " + CycleTimeMs + " ms"));
            return true;
        }

        /// <summary>One channel per cycle; the rate (default 10 per second) is shared by the channels.</summary>
        public override int CycleTimeMs
        {
            get { return (int)Math.Max(5, 1000000.0 / (m_channel.dwMeasRatePer1000Sec == 0 ? 10000 : m_channel.dwMeasRatePer1000Sec)); }
        }

        /// <summary>The cells near frequency: the emitters 3 to 5 MHz wide within 2.5 MHz.</summary>
        internal static List<Emitter> Cells(double hz, double minBw, double maxBw, double within)
        {
            List<Emitter> cells = new List<Emitter>();
            lock (Scanner.Emitters)
                foreach (Emitter e in Scanner.Emitters)
                    if (e.dBandwidthInHz >= minBw && e.dBandwidthInHz <= maxBw && Math.Abs(e.dCenterFrequencyInHz - hz) < within)
                        cells.Add(e);
            return cells;
        }

        /// <summary>A cell's scrambling code, from its frequency.</summary>
        internal static ushort Code(Emitter e, int modulo)
        {
            return (ushort)((long)(e.dCenterFrequencyInHz / 1e3) % modulo);
        }

        public override void* Measure(ulong u64DeviceTimeIn40ns, uint dwPcTimeStampInMs)
        {
            int channel = -1;
            for (int k = 0; k < m_frequencies.Count && channel < 0; k++, m_next++)
                if (m_enabled[(m_next) % m_frequencies.Count])
                    channel = m_next % m_frequencies.Count;
            if (channel < 0)
                return null;
            double hz = m_frequencies[channel];
            double nf = m_channel.eMeasurementMode == MeasurementMode.Type.HIGH_DYNAMIC ? 10 : 7;
            // The power and the cells are computed from the emitters listed in StandIn.Scanner,
            // not received from the air. The in-band power comes from the emitters within 3.84
            // MHz, with a noise figure of 10 in high-dynamic mode and 7 in high-speed mode.
            // Emitters 3 to 5 MHz wide and within 2.5 MHz of the channel frequency count as cells.
            // A cell is dropped when its RSCP is more than 24 dB below the in-band power.
            double inband = Scanner.PowerInBand(hz, 3.84e6, nf);
            double sec = u64DeviceTimeIn40ns * 40e-9;
            if (m_startSec < 0)
                m_startSec = sec;
            m_count++;
            Arena a = new Arena();
            SMeasResult* r = (SMeasResult*)a.Alloc(sizeof(SMeasResult));
            r->dwChannelIndex = (uint)channel;
            r->dwPcTimeStampInMs = dwPcTimeStampInMs;
            r->u64DeviceTimeInNs = u64DeviceTimeIn40ns * 40;
            r->psAverageInbandPowerInDBm100 = (short*)a.Alloc(sizeof(short));
            *r->psAverageInbandPowerInDBm100 = (short)Math.Round(inband * 100);
            List<Emitter> cells = Cells(hz, 3e6, 5e6, 2.5e6);
            List<ushort> codes = new List<ushort>();
            r->ListOfCPichCirs = (SMeasResult.SCPichCir*)a.Alloc(Math.Max(1, cells.Count) * sizeof(SMeasResult.SCPichCir));
            foreach (Emitter e in cells)
            {
                double overlap = Math.Max(0, 3.84e6 - Math.Abs(e.dCenterFrequencyInHz - hz)) / 3.84e6;
                double rscp = e.dPowerInDBm - 10 + 10 * Math.Log10(Math.Max(overlap, 1e-3)) + (Session.Random.NextDouble() - 0.5);
                if (rscp - inband < -24)
                    continue;
                SMeasResult.SCPichCir* c = &r->ListOfCPichCirs[r->dwCountOfCPichCirs++];
                // Unlike a real scanner, which detects scrambling codes in the signal, the code
                // here is the emitter's centre frequency in kHz modulo 512, so emitters with the
                // same kHz value get the same code. The delay is derived from that code in the
                // same way, and each cell is given exactly one peak.
                c->ExtendedSC.wSC = Code(e, 512);
                codes.Add(c->ExtendedSC.wSC);
                c->dwTimeDelayInCirSamples = (uint)(Code(e, 512) * 7 % 4096);
                c->sInbandPowerInDBm100 = (short)Math.Round(inband * 100);
                c->sRSCPInDBm100 = (short)Math.Round(rscp * 100);
                c->sISCPInDBm100 = (short)Math.Round((inband - 3) * 100);
                c->wRmsDelaySpreadInChip100 = 50;
                c->dwCountOfPeaks = 1;
                c->ListOfPeaks = (SMeasResult.SCPichCir.SPeakInfo*)a.Alloc(sizeof(SMeasResult.SCPichCir.SPeakInfo));
                c->ListOfPeaks->dwTimeDelayInCirSamples = c->dwTimeDelayInCirSamples;
                c->ListOfPeaks->sPeakPowerInDBm100 = c->sRSCPInDBm100;
                c->pMaxPeak = (SMeasResult.SCPichCir.SMaxPeak*)a.Alloc(sizeof(SMeasResult.SCPichCir.SMaxPeak));
                c->pMaxPeak->pMaxPeakInfo = c->ListOfPeaks;
                c->pMaxPeak->dwRadioFrameNumber = (uint)(sec * 100) % 4096;
                if (rscp - inband >= m_demod.lEcToIoThresholdInDB100 / 100.0)
                {
                    c->pBchCellIdentification = (SMeasResult.SCPichCir.SBchCellIdentification*)a.Alloc(sizeof(SMeasResult.SCPichCir.SBchCellIdentification));
                    // The cell identity is not demodulated from the broadcast channel.
                    // L3Codec.Identity derives it from the frequency, with MCC always 262,
                    // whenever the cell's RSCP relative to the in-band power reaches the
                    // configured Ec/Io threshold.
                    L3Codec.Identity(e, &c->pBchCellIdentification->wMCC, &c->pBchCellIdentification->wMNC, &c->pBchCellIdentification->wLAC, &c->pBchCellIdentification->dwCI);
                }
            }
            L3Codec.Pending due = L3Codec.Due(m_pending, (uint)channel, codes, dwPcTimeStampInMs);
            if (due != null)
            {
                Emitter cell = cells.Find(e => Code(e, 512) == due.Code || due.Code == 0 && codes.Contains(Code(e, 512)));
                r->pDemodResult = (SMeasResult.SDemodResult*)a.Alloc(sizeof(SMeasResult.SDemodResult));
                r->pDemodResult->ExtendedSC.wSC = Code(cell, 512);
                r->pDemodResult->ePDU = (Pdu.Type)due.Pdu;
                r->pDemodResult->pbBitStream = L3Codec.Encode(a, due.Pdu, cell, &r->pDemodResult->dwBitCount);
                r->pDemodResult->SFN_Info.dwSystemFrameNumber = (uint)(sec * 100) % 4096;
                r->pDemodResult->SFN_Info.dwTimeOfFirstSegInMs = dwPcTimeStampInMs - 20;
                r->pDemodResult->SFN_Info.dwTimeOfLastSegInMs = dwPcTimeStampInMs;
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

        /// <summary>Device time, channel, then per cell its scrambling code and RSCP (little-endian).</summary>
        public override byte[] RawBytes(void* pResult)
        {
            SMeasResult* r = (SMeasResult*)pResult;
            byte[] b = new byte[12 + 4 * r->dwCountOfCPichCirs];
            BitConverter.GetBytes(r->u64DeviceTimeInNs).CopyTo(b, 0);
            BitConverter.GetBytes(r->dwChannelIndex).CopyTo(b, 8);
            for (int i = 0; i < r->dwCountOfCPichCirs; i++)
            {
                BitConverter.GetBytes(r->ListOfCPichCirs[i].ExtendedSC.wSC).CopyTo(b, 12 + 4 * i);
                BitConverter.GetBytes(r->ListOfCPichCirs[i].sRSCPInDBm100).CopyTo(b, 14 + 4 * i);
            }
            return b;
        }
    }
}

namespace VelreFen.ViCom.StandIn
{
    /// <summary>Native memory of one result (or one table), freed together.</summary>
    internal sealed unsafe class Arena
    {
        private static readonly Dictionary<IntPtr, Arena> s_kept = new Dictionary<IntPtr, Arena>();
        private readonly List<IntPtr> m_blocks = new List<IntPtr>();

        public void* Alloc(int size)
        {
            void* p = NativeObject.Alloc(Math.Max(1, size));
            m_blocks.Add((IntPtr)p);
            return p;
        }

        public sbyte* String(string s)
        {
            sbyte* p = NativeObject.String(s);
            m_blocks.Add((IntPtr)p);
            return p;
        }

        /// <summary>The measurement rate over all results since the start, count results in all.</summary>
        public SMeasurementRate* TotalRate(uint count, double startSec, double endSec)
        {
            SMeasurementRate* rate = (SMeasurementRate*)Alloc(sizeof(SMeasurementRate));
            rate->eMeasRateType = SMeasurementRate.MeasRateType.Type.TOTAL;
            rate->dwCountOfMeasurements = count;
            rate->dStartTimeInSec = startSec;
            rate->dEndTimeInSec = endSec;
            rate->dwMeasRateInMilliHz = endSec > startSec ? (uint)((count - 1) * 1000 / (endSec - startSec)) : 0;
            return rate;
        }

        public void FreeAll()
        {
            foreach (IntPtr p in m_blocks)
                NativeObject.Free((void*)p);
            m_blocks.Clear();
        }

        /// <summary>Keeps the arena until Free(root).</summary>
        public void* Keep(void* root)
        {
            lock (s_kept)
                s_kept[(IntPtr)root] = this;
            return root;
        }

        public static void Free(void* root)
        {
            Arena a;
            lock (s_kept)
            {
                if (!s_kept.TryGetValue((IntPtr)root, out a))
                    return;
                s_kept.Remove((IntPtr)root);
            }
            a.FreeAll();
        }
    }

    /// <summary>
    /// The stand-in's L3 coder: a demodulated PDU carries the PDU number (8 bits), then the cell's
    /// identity, four fields of 16, 16, 16 and 32 bits, most significant bit first.
    /// </summary>
    internal static unsafe class L3Codec
    {
        /// <summary>A demodulation request waiting for its cell.</summary>
        internal sealed class Pending
        {
            public readonly uint Channel;
            public readonly int Pdu;
            /// <summary>Zero: once.</summary>
            public readonly int RepeatMs;
            /// <summary>Zero: any cell.</summary>
            public readonly uint Code;
            public uint DueAtMs;

            public Pending(uint channel, int pdu, int repeatMs, uint code)
            {
                Channel = channel;
                Pdu = pdu;
                RepeatMs = repeatMs;
                Code = code;
            }
        }

        /// <summary>The first request due on channel for one of the cells, rescheduled or dropped.</summary>
        public static Pending Due(List<Pending> pending, uint channel, List<ushort> codes, uint nowMs)
        {
            Pending p = pending.Find(x => x.Channel == channel && (x.Code == 0 && codes.Count > 0 || codes.Contains((ushort)x.Code)) && (int)(nowMs - x.DueAtMs) >= 0);
            if (p == null)
                return null;
            if (p.RepeatMs == 0)
                pending.Remove(p);
            else
                p.DueAtMs = nowMs + (uint)p.RepeatMs;
            return p;
        }

        /// <summary>The identity a cell broadcasts, from its frequency.</summary>
        public static void Identity(Emitter e, ushort* mcc, ushort* mnc, ushort* area, uint* cell)
        {
            long k = (long)(e.dCenterFrequencyInHz / 1e3);
            *mcc = 262;
            *mnc = (ushort)(1 + k % 3);
            *area = (ushort)(1000 + k % 9000);
            *cell = (uint)(k % 268435456);
        }

        public static byte* Encode(Arena a, int pdu, Emitter e, uint* pdwBitCount)
        {
            ushort mcc, mnc, area;
            uint cell;
            Identity(e, &mcc, &mnc, &area, &cell);
            byte* b = (byte*)a.Alloc(11);
            b[0] = (byte)pdu;
            b[1] = (byte)(mcc >> 8); b[2] = (byte)mcc;
            b[3] = (byte)(mnc >> 8); b[4] = (byte)mnc;
            b[5] = (byte)(area >> 8); b[6] = (byte)area;
            b[7] = (byte)(cell >> 24); b[8] = (byte)(cell >> 16); b[9] = (byte)(cell >> 8); b[10] = (byte)cell;
            *pdwBitCount = 88;
            return b;
        }

        /// <summary>The text of a bit stream, or null with the error set (empty stream, or not a stream of that PDU).</summary>
        public static string Decode(byte* bits, uint bitCount, int pdu, string pduName, string mcc, string mnc, string area, string cell, CViComError* pError, uint emptyCode, uint errorCode)
        {
            if (bits == null || bitCount == 0)
            {
                NativeObject.SetError(pError, emptyCode, "the PDU is empty");
                return null;
            }
            if (bitCount != 88 || bits[0] != (byte)pdu)
            {
                NativeObject.SetError(pError, errorCode, "no " + pduName + " in the " + bitCount + " bits");
                return null;
            }
            StringBuilder sb = new StringBuilder(pduName);
            sb.Append(": ").Append(mcc).Append('=').Append(bits[1] << 8 | bits[2]);
            sb.Append(' ').Append(mnc).Append('=').Append(bits[3] << 8 | bits[4]);
            sb.Append(' ').Append(area).Append('=').Append(bits[5] << 8 | bits[6]);
            sb.Append(' ').Append(cell).Append('=').Append((uint)bits[7] << 24 | (uint)bits[8] << 16 | (uint)bits[9] << 8 | bits[10]);
            return sb.ToString();
        }
    }
}
