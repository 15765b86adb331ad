// Stand-in for the vendor's native ViCom layer, FastACD technology (namespace
// VelreFen.ViCom.FastACD): its types as the wrapper reaches them (see Core.cs), its loader and
// interface objects, and the scanner's fast band scan: the LTE, NR and IOT cells on the air
// (StandIn.Cells) in the configured bands become detected channels with their band and channel
// numbers, from which it suggests LTE, NR and IOT settings, and which it measures for the LTE, NR
// and IOT listeners. Own code, written from the wrapper's callers.
using System;
using System.Collections.Generic;
using VelreFen.ViCom.StandIn;

namespace VelreFen.ViCom.FastACD
{
    public unsafe struct SMeasResult
    {
        public unsafe struct SChannel
        {
            public struct NetworkOperator
            {
                public ushort mcc;
                public ushort mnc;
            }
            public enum Direction { UNKNOWN = 0, DOWNLINK, UPLINK, TDD }
            public const int MAX_NOF_POSSIBLE_BANDS_AND_CHANNELS = 8;
            public uint chanResultTimeStampInMs;
            public Technology.Type technology;
            public ulong frequencyInHz;
            /// <summary>Null when not known.</summary>
            public uint* pBandwidthInHz;
            public bool bandwidthConfirmed;
            /// <summary>Null when not known.</summary>
            public float* pRssiInDBm;
            public Direction channelDirection;
            public uint countOfNetworkOperators;
            public NetworkOperator* networkOperators;
            public bool bandConfirmed;
            /// <summary>The band ids and channel numbers, countOfBandsAndChannels of each.</summary>
            public uint countOfBandsAndChannels;
            public fixed uint bandId[MAX_NOF_POSSIBLE_BANDS_AND_CHANNELS];
            public fixed uint channelNumber[MAX_NOF_POSSIBLE_BANDS_AND_CHANNELS];
        }
        public enum MeasurementStatus { DETECTION = 0, MONITORING }
        public uint acdResultTimeStampInMs;
        public MeasurementStatus measurementStatus;
        public uint countOfChannels;
        public SChannel* channels;
    }

    /// <summary>The FastACD result listener.</summary>
    public struct ViComFastACDInterfaceDataProcessor
    {
        public nint m_CB_RegisterScannerId;
        public nint m_CB_RemoveScannerId;
        /// <summary>(SMeasResult* pData)</summary>
        public nint m_CB_OnScannerDataMeasured;
    }

    public unsafe struct ViComFastACDInterface
    {
        internal nint m_hImpl;
        private FastAcdScanner Impl { get { return NativeObject.Get<FastAcdScanner>(m_hImpl); } }

        public CViComBasicInterface* GetBasicInterface(CViComError* pError) { return (CViComBasicInterface*)Impl.Session0.GetBasicInterface(pError); }
        public void SelectFrontEnd(uint dwFrontEnd, CViComError* pError) { Impl.SelectFrontEnd(dwFrontEnd, pError); }
        public void AddBand(Technology.Type eTechnology, uint dwBand, CViComError* pError) { Impl.AddBand(eTechnology, dwBand, pError); }
        /// <summary>A band of the range; dwBand 0 takes the next custom band id. Returns the band id.</summary>
        public uint AddCustomFrequencyBand(Technology.Type eTechnology, double dStartFrequencyInHz, double dStopFrequencyInHz, uint dwBand, CViComError* pError) { return Impl.AddCustomFrequencyBand(eTechnology, dStartFrequencyInHz, dStopFrequencyInHz, dwBand, pError); }
        public void RemoveBand(Technology.Type eTechnology, uint dwBand, CViComError* pError) { Impl.RemoveBand(eTechnology, dwBand, pError); }
        public void ResetConfiguration(CViComError* pError) { Impl.ResetConfiguration(pError); }
        /// <summary>Suggested settings for a detected channel; valid until the next call.</summary>
        public LTE.SFrequencySetting* GetLteSettingsFrom(double dFrequencyInHz, CViComError* pError) { return Impl.GetLteSettingsFrom(dFrequencyInHz, pError); }
        public IOT.SFrequencySetting* GetIotSettingsFrom(double dFrequencyInHz, CViComError* pError) { return Impl.GetIotSettingsFrom(dFrequencyInHz, pError); }
        public NR.SFrequencySetting* GetNrSettingsFrom(double dFrequencyInHz, CViComError* pError) { return Impl.GetNrSettingsFrom(dFrequencyInHz, pError); }
        public void RegisterResultDataListener(IOT.CViComIotInterfaceDataProcessor* pListener, CViComError* pError) { Impl.Iot.RegisterResultDataListener(pListener, pError); }
        public void RegisterResultDataListener(NR.CViComNrInterfaceDataProcessor* pListener, CViComError* pError) { Impl.Nr.RegisterResultDataListener(pListener, pError); }
        public void RegisterResultDataListener(LTE.CViComLteInterfaceDataProcessor* pListener, CViComError* pError) { Impl.Lte.RegisterResultDataListener(pListener, pError); }
        public void RegisterResultDataListener(ViComFastACDInterfaceDataProcessor* pListener, CViComError* pError) { Impl.RegisterResultDataListener(pListener, pError); }
        public void UnregisterResultDataListener(IOT.CViComIotInterfaceDataProcessor* pListener, CViComError* pError) { Impl.Iot.UnregisterResultDataListener(pListener, pError); }
        public void UnregisterResultDataListener(NR.CViComNrInterfaceDataProcessor* pListener, CViComError* pError) { Impl.Nr.UnregisterResultDataListener(pListener, pError); }
        public void UnregisterResultDataListener(LTE.CViComLteInterfaceDataProcessor* pListener, CViComError* pError) { Impl.Lte.UnregisterResultDataListener(pListener, pError); }
        public void UnregisterResultDataListener(ViComFastACDInterfaceDataProcessor* pListener, CViComError* pError) { Impl.UnregisterResultDataListener(pListener, pError); }
    }

    /// <summary>The FastACD loader of the TSMW and TSME families.</summary>
    public unsafe struct ICViComTsmxLoaderFastACD
    {
        internal nint m_hImpl;

        /// <summary>A loader for the receiver family eReceiver (TSMW or TSME).</summary>
        public static ICViComTsmxLoaderFastACD* Create(Receiver.Type eReceiver)
        {
            return (ICViComTsmxLoaderFastACD*)Session.Create(eReceiver == Receiver.Type.TSMW ? Family.Tsmw : Family.Tsme, s => new FastAcdScanner(s), t => (nint)NativeObject.Create(t));
        }

        public ViComFastACDInterface* GetInterface(CViComError* pError) { return (ViComFastACDInterface*)NativeObject.Get<Session>(m_hImpl).GetInterface(pError); }
    }

    /// <summary>
    /// The scanner's fast band scan. Each scan reports the cells of the configured bands as
    /// channels (DETECTION on the first scan after a start or a change, MONITORING after), then
    /// measures the detected channels for the LTE, NR and IOT listeners.
    /// </summary>
    internal sealed unsafe class FastAcdScanner : TechnologyScanner
    {
        private sealed class Band
        {
            public Technology.Type eTechnology;
            public uint dwBand;
            public double dLoHz, dHiHz;
        }

        private sealed class Detected
        {
            public Cell cell;
            public uint dwBand;
        }

        private const uint FirstCustomBand = 1000;
        private readonly List<Band> m_bands = new List<Band>();
        private readonly List<Detected> m_detected = new List<Detected>();
        private uint m_frontEnd = 1;
        private uint m_nextCustom = FirstCustomBand;
        private bool m_monitoring;
        private void* m_suggested;
        internal readonly LTE.LteScanner Lte;
        internal readonly NR.NrScanner Nr;
        internal readonly IOT.IotScanner Iot;

        public FastAcdScanner(Session session) : base(session)
        {
            Lte = new LTE.LteScanner(session);
            Nr = new NR.NrScanner(session);
            Iot = new IOT.IotScanner(session);
        }

        internal Session Session0 { get { return Session; } }
        public override Technology.Type Technology { get { return ViCom.Technology.Type.FastACD; } }
        public override uint InterfaceNotFoundCode { get { return 29002; } }

        private static bool Fail(CViComError* pError, uint code, string text)
        {
            NativeObject.SetError(pError, code, text);
            return false;
        }

        private bool Change(CViComError* pError, Func<bool> change)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return false;
                if (!change())
                    return false;
                m_monitoring = false;
                return true;
            }
        }

        private static bool TechnologyOk(Technology.Type t, CViComError* pError)
        {
            return t == ViCom.Technology.Type.LTE || t == ViCom.Technology.Type.NR || t == ViCom.Technology.Type.IOT
                || Fail(pError, 29003, "technology " + t + " is not scanned by the FastACD (LTE, NR, IOT)");
        }

        public void SelectFrontEnd(uint frontEnd, CViComError* pError)
        {
            Change(pError, () =>
            {
                if (frontEnd == 0 || (frontEnd & ~Session.SelectedReceiver->dwAvailableFrontEndMask) != 0)
                    return Fail(pError, 29004, "front end selection 0x" + frontEnd.ToString("X") + " not available");
                m_frontEnd = frontEnd;
                return true;
            });
        }

        public void AddBand(Technology.Type t, uint band, CViComError* pError)
        {
            Change(pError, () =>
            {
                double lo, hi;
                if (!TechnologyOk(t, pError))
                    return false;
                if (!Cell.BandRange(band, out lo, out hi))
                    return Fail(pError, 29004, "unknown " + t + " band " + band);
                if (m_bands.Exists(b => b.eTechnology == t && b.dwBand == band))
                    return Fail(pError, 29004, t + " band " + band + " already added");
                m_bands.Add(new Band { eTechnology = t, dwBand = band, dLoHz = lo, dHiHz = hi });
                return true;
            });
        }

        public uint AddCustomFrequencyBand(Technology.Type t, double startHz, double stopHz, uint band, CViComError* pError)
        {
            uint id = 0;
            Change(pError, () =>
            {
                SConnectedReceiverTable.SReceiver.SRange* range = Session.SelectedReceiver->ListOfFrequencyBands;
                if (!TechnologyOk(t, pError))
                    return false;
                if (startHz >= stopHz || startHz < range->minimum || stopHz > range->maximum)
                    return Fail(pError, 29005, "custom band " + startHz + ".." + stopHz + " Hz out of range " + range->minimum + ".." + range->maximum + " Hz");
                id = band != 0 ? band : m_nextCustom++;
                uint taken = id;
                if (m_bands.Exists(b => b.eTechnology == t && b.dwBand == taken))
                    return Fail(pError, 29004, t + " band " + id + " already added");
                m_bands.Add(new Band { eTechnology = t, dwBand = id, dLoHz = startHz, dHiHz = stopHz });
                return true;
            });
            return id;
        }

        public void RemoveBand(Technology.Type t, uint band, CViComError* pError)
        {
            Change(pError, () => m_bands.RemoveAll(b => b.eTechnology == t && b.dwBand == band) > 0 || Fail(pError, 29004, t + " band " + band + " was not added"));
        }

        public void ResetConfiguration(CViComError* pError)
        {
            Change(pError, () =>
            {
                m_bands.Clear();
                m_detected.Clear();
                m_nextCustom = FirstCustomBand;
                return true;
            });
        }

        /// <summary>The detected cell of a technology at a frequency (within 100 kHz), or null with the error set.</summary>
        private Detected Find(Technology.Type t, double hz, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return null;
                Detected d = m_detected.Find(x => x.cell.eTechnology == t && Math.Abs(x.cell.dCenterFrequencyInHz - hz) <= 100e3);
                if (d == null)
                    Fail(pError, 29005, "no " + t + " channel detected at " + hz + " Hz");
                return d;
            }
        }

        private T* Suggested<T>() where T : unmanaged
        {
            NativeObject.Free(m_suggested);
            m_suggested = NativeObject.Alloc(sizeof(T));
            return (T*)m_suggested;
        }

        public LTE.SFrequencySetting* GetLteSettingsFrom(double hz, CViComError* pError)
        {
            Detected d = Find(ViCom.Technology.Type.LTE, hz, pError);
            if (d == null)
                return null;
            LTE.SFrequencySetting* f = Suggested<LTE.SFrequencySetting>();
            f->dwFrontEndSelectionMask = m_frontEnd;
            f->dCenterFrequencyInHz = d.cell.dCenterFrequencyInHz;
            f->dwSymbolsPerSlotMask = 6;
            f->enFrameStructureType = d.dwBand >= 33 && d.dwBand <= 53 ? LTE.FrameStructureType.Type.TDD : LTE.FrameStructureType.Type.FDD;
            f->dwAvgBlockCountPer1000Sec = 10000;
            f->enBandwidthCtrlMode = LTE.SFrequencySetting.BandwidthCtrlMode.Type.BW_KNOWN;
            f->wNumberOfResourceBlocks = (ushort)Math.Round(d.cell.dBandwidthInHz * 0.9 / 180e3);
            f->enSSyncToPSyncRatioType = LTE.SFrequencySetting.SSyncToPSyncRatioType.Type.RatioRange;
            f->enDssMode = LTE.SFrequencySetting.DssMode.Type.DISABLED;
            return f;
        }

        public IOT.SFrequencySetting* GetIotSettingsFrom(double hz, CViComError* pError)
        {
            Detected d = Find(ViCom.Technology.Type.IOT, hz, pError);
            if (d == null)
                return null;
            IOT.SFrequencySetting* f = Suggested<IOT.SFrequencySetting>();
            f->dCenterFrequencyInHz = d.cell.dCenterFrequencyInHz;
            f->dwAvgBlockCountPer1000Sec = 10000;
            // inside an LTE carrier it is in-band, else stand-alone
            bool inLte = Cells.In(ViCom.Technology.Type.LTE, 0, double.MaxValue).Exists(c => Math.Abs(c.dCenterFrequencyInHz - d.cell.dCenterFrequencyInHz) < c.dBandwidthInHz / 2);
            f->enOperationMode = inLte ? IOT.SFrequencySetting.OperationMode.Type.IN_BAND : IOT.SFrequencySetting.OperationMode.Type.STAND_ALONE;
            f->dwFrontEndSelectionMask = m_frontEnd;
            return f;
        }

        public NR.SFrequencySetting* GetNrSettingsFrom(double hz, CViComError* pError)
        {
            Detected d = Find(ViCom.Technology.Type.NR, hz, pError);
            if (d == null)
                return null;
            NR.SFrequencySetting* f = Suggested<NR.SFrequencySetting>();
            f->dwFrontEndSelectionMask = m_frontEnd;
            f->dwMeasRatePer1000Sec = 10000;
            f->dSSRefFrequencyInHz = d.cell.dCenterFrequencyInHz;
            // above 3 GHz 30 kHz subcarriers (case C, TDD), below 15 kHz (case A, FDD)
            bool high = d.cell.dCenterFrequencyInHz > 3e9;
            f->cellDefiningSSB.enSSBPattern = high ? NR.SSBPattern.Type.CASE_C : NR.SSBPattern.Type.CASE_A;
            f->cellDefiningSSB.enFrameStructureType = high ? NR.SFrequencySetting.CellDefiningSSB.FrameStructureType.Type.TDD : NR.SFrequencySetting.CellDefiningSSB.FrameStructureType.Type.FDD;
            f->cellDefiningSSB.bSSBPeriodicityMask = 4;
            f->cellDefiningSSB.advancedSettings.enSSBMapping = high ? NR.SFrequencySetting.CellDefiningSSB.AdvancedSettings.SSBMapping.Type.ABOVE_3_GHZ : NR.SFrequencySetting.CellDefiningSSB.AdvancedSettings.SSBMapping.Type.BELOW_3_GHZ;
            f->cellDefiningSSB.advancedSettings.bPSStoSSS0dBPowerRatio = 1;
            f->cellDefiningSSB.advancedSettings.bPSStoSSS3dBPowerRatio = 1;
            return f;
        }

        public override bool Prepare(List<KeyValuePair<SMessage.MessageType.Type, string>> messages, CViComError* pError)
        {
            if (m_bands.Count == 0)
                return Fail(pError, 29004, "no band added");
            m_monitoring = false;
            messages.Add(new KeyValuePair<SMessage.MessageType.Type, string>(SMessage.MessageType.Type.INFO, "FastACD: " + m_bands.Count + " bands, one scan every " + CycleTimeMs + " ms"));
            return true;
        }

        /// <summary>A scan takes 20 ms per band.</summary>
        public override int CycleTimeMs { get { return Math.Max(20, 20 * m_bands.Count); } }

        internal override void OnStart(ushort scannerId)
        {
            base.OnStart(scannerId);
            Lte.OnStart(scannerId);
            Nr.OnStart(scannerId);
            Iot.OnStart(scannerId);
        }

        internal override void OnStop(ushort scannerId)
        {
            Iot.OnStop(scannerId);
            Nr.OnStop(scannerId);
            Lte.OnStop(scannerId);
            base.OnStop(scannerId);
        }

        internal override void FreeAll()
        {
            base.FreeAll();
            Lte.FreeAll();
            Nr.FreeAll();
            Iot.FreeAll();
            NativeObject.Free(m_suggested);
            m_suggested = null;
        }

        /// <summary>The channel number of a downlink frequency in a band (EARFCN; NR-ARFCN for NR).</summary>
        private static uint ChannelNumber(Technology.Type t, uint band, double hz)
        {
            if (t == ViCom.Technology.Type.NR)
                return hz < 3e9 ? (uint)Math.Round(hz / 5e3) : 600000 + (uint)Math.Round((hz - 3e9) / 15e3);
            double lo, hi;
            Cell.BandRange(band, out lo, out hi);
            // Only bands 1, 3, 7, 8 and 20 get their downlink EARFCN offset here. Any other LTE
            // band counts from 0, unlike 3GPP, where each band has its own offset.
            uint offset = band == 1 ? 0u : band == 3 ? 1200u : band == 7 ? 2750u : band == 8 ? 3450u : band == 20 ? 6150u : 0u;
            return offset + (uint)Math.Round((hz - lo) / 100e3);
        }

        public override void* Measure(ulong u64DeviceTimeIn40ns, uint dwPcTimeStampInMs)
        {
            m_detected.Clear();
            foreach (Band b in m_bands)
                foreach (Cell c in Cells.In(b.eTechnology, b.dLoHz, b.dHiHz))
                    if (!m_detected.Exists(d => d.cell == c))
                        m_detected.Add(new Detected { cell = c, dwBand = b.dwBand });
            int n = m_detected.Count;
            int one = sizeof(SMeasResult.SChannel) + 8 + sizeof(SMeasResult.SChannel.NetworkOperator);
            SMeasResult* r = (SMeasResult*)NativeObject.Alloc(sizeof(SMeasResult) + n * one);
            r->acdResultTimeStampInMs = dwPcTimeStampInMs;
            r->measurementStatus = m_monitoring ? SMeasResult.MeasurementStatus.MONITORING : SMeasResult.MeasurementStatus.DETECTION;
            r->countOfChannels = (uint)n;
            SMeasResult.SChannel* ch = (SMeasResult.SChannel*)(r + 1);
            r->channels = n > 0 ? ch : null;
            byte* extra = (byte*)(ch + n);
            for (int i = 0; i < n; i++, extra += one - sizeof(SMeasResult.SChannel))
            {
                Cell c = m_detected[i].cell;
                ch[i].chanResultTimeStampInMs = dwPcTimeStampInMs;
                ch[i].technology = c.eTechnology;
                ch[i].frequencyInHz = (ulong)c.dCenterFrequencyInHz;
                ch[i].pBandwidthInHz = (uint*)extra;
                *ch[i].pBandwidthInHz = (uint)c.dBandwidthInHz;
                ch[i].bandwidthConfirmed = true;
                ch[i].pRssiInDBm = (float*)(extra + 4);
                *ch[i].pRssiInDBm = (float)(10 * Math.Log10(Math.Pow(10, c.dPowerInDBm / 10) + Math.Pow(10, Scanner.PowerInBand(c.dCenterFrequencyInHz, c.dBandwidthInHz, 7) / 10)));
                ch[i].channelDirection = Cell.BandOf(c.dCenterFrequencyInHz) == 78 ? SMeasResult.SChannel.Direction.TDD : SMeasResult.SChannel.Direction.DOWNLINK;
                ch[i].countOfNetworkOperators = 1;
                ch[i].networkOperators = (SMeasResult.SChannel.NetworkOperator*)(extra + 8);
                ch[i].networkOperators->mcc = c.wMCC;
                ch[i].networkOperators->mnc = c.wMNC;
                ushort band = Cell.BandOf(c.dCenterFrequencyInHz);
                ch[i].bandConfirmed = band != 0;
                ch[i].countOfBandsAndChannels = band != 0 ? 1u : 0u;
                if (band != 0)
                {
                    ch[i].bandId[0] = band;
                    ch[i].channelNumber[0] = ChannelNumber(c.eTechnology, band, c.dCenterFrequencyInHz);
                }
            }
            m_monitoring = true;
            MeasureDetected(ViCom.Technology.Type.LTE, Lte, u64DeviceTimeIn40ns, dwPcTimeStampInMs);
            MeasureDetected(ViCom.Technology.Type.NR, Nr, u64DeviceTimeIn40ns, dwPcTimeStampInMs);
            MeasureDetected(ViCom.Technology.Type.IOT, Iot, u64DeviceTimeIn40ns, dwPcTimeStampInMs);
            return r;
        }

        /// <summary>One result of a technology's detected channels (in turn) for its listener.</summary>
        private void MeasureDetected(Technology.Type t, CellScanner scanner, ulong u64DeviceTimeIn40ns, uint dwPcTimeStampInMs)
        {
            List<CellScanner.Channel> channels = new List<CellScanner.Channel>();
            foreach (Detected d in m_detected)
                if (d.cell.eTechnology == t && !channels.Exists(c => c.dFrequencyInHz == d.cell.dCenterFrequencyInHz))
                    channels.Add(new CellScanner.Channel
                    {
                        dFrequencyInHz = d.cell.dCenterFrequencyInHz,
                        dRateInHz = 1000.0 / CycleTimeMs,
                        iFrameStructure = t == ViCom.Technology.Type.NR && d.cell.dCenterFrequencyInHz > 3e9 ? 2 : 1,
                        iMode = t == ViCom.Technology.Type.NR ? (d.cell.dCenterFrequencyInHz > 3e9 ? 3 : 1) : t == ViCom.Technology.Type.IOT ? 3 : 0,
                    });
            if (channels.Count == 0)
                return;
            scanner.Follow(channels);
            void* result = scanner.Measure(u64DeviceTimeIn40ns, dwPcTimeStampInMs);
            if (result == null)
                return;
            scanner.Deliver(result);
            // the technology's results go to its listener only
            scanner.TrimTo(0);
        }

        public override void FreeResult(void* pResult)
        {
            NativeObject.Free(pResult);
        }

        /// <summary>Per channel its technology and frequency in kHz (little-endian).</summary>
        public override byte[] RawBytes(void* pResult)
        {
            SMeasResult* r = (SMeasResult*)pResult;
            byte[] b = new byte[5 * r->countOfChannels];
            for (int i = 0; i < r->countOfChannels; i++)
            {
                b[5 * i] = (byte)r->channels[i].technology;
                BitConverter.GetBytes((uint)(r->channels[i].frequencyInHz / 1000)).CopyTo(b, 5 * i + 1);
            }
            return b;
        }
    }
}
