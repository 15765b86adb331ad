// Stand-in for the vendor's native ViCom layer, IOT technology (namespace VelreFen.ViCom.IOT): its
// types as the wrapper reaches them (see Core.cs), its loader and interface objects, and the
// scanner's NB-IoT measurement: the IOT cells on the air (StandIn.Cells) at each configured
// frequency with their sync and reference signals, and demodulated PDUs. Own code, written from
// the wrapper's callers.
using System;
using System.Collections.Generic;
using VelreFen.ViCom.StandIn;

namespace VelreFen.ViCom.IOT
{
    public unsafe partial struct DemodMode
    {
        public enum Type { ONCE = 0, ON_CMD = 1, REPETITION = 2, BTS = 3, CHANNEL_RESET = 6 }
    }
    public unsafe partial struct Pdu
    {
        public enum Type { UNDEFINED = 0, MIB = 30, SIB1 = 31, SIB2 = 32, SIB3 = 33, SIB4 = 34, SIB5 = 35, SIB14 = 44, SIB15 = 45, SIB16 = 46, SIB20 = 50, SIB22 = 52, UNKNOWN = -1 }
    }
    public unsafe partial struct SChannelSettings
    {
        public uint dwCount;
        public global::VelreFen.ViCom.IOT.SFrequencySetting* pTableOfFrequencySetting;
    }
    public unsafe partial struct SChannelState
    {
        public uint dwChannelIndex;
        public bool bIsEnabled;
        public double dAvgBlockCountInHz;
    }
    public unsafe partial struct SDemodRequests
    {
        public unsafe partial struct SDemodRequest
        {
            public uint dwChannelIndex;
            public global::VelreFen.ViCom.IOT.Pdu.Type ePDU;
            public global::VelreFen.ViCom.IOT.DemodMode.Type eDemodulationMode;
            public ushort wRepetitionTimeOutInMs;
            public uint dwBtsId;
        }
        public uint dwCountOfRequests;
        public global::VelreFen.ViCom.IOT.SDemodRequests.SDemodRequest* pDemodRequests;
    }
    public unsafe partial struct SDemodulationSettings
    {
        public short sSINRThresholdDB100;
        public uint dwFrontEndSelectionMask;
        public global::VelreFen.ViCom.IOT.SDemodRequests sStartMeasurementRequests;
    }
    public unsafe partial struct SFrequencySetting
    {
        public unsafe partial struct OperationMode
        {
            public enum Type { IN_BAND = 1, GUARD_BAND = 2, STAND_ALONE = 3 }
        }
        public double dCenterFrequencyInHz;
        public uint dwAvgBlockCountPer1000Sec;
        public global::VelreFen.ViCom.IOT.SFrequencySetting.OperationMode.Type enOperationMode;
        public uint dwFrontEndSelectionMask;
        public byte bStopMeasAfterFirstBts;
    }
    public unsafe partial struct SL3DecoderRequest
    {
        public global::VelreFen.ViCom.IOT.Pdu.Type ePDU;
        public uint dwBitCount;
        public byte* pbBitStream;
    }
    public unsafe partial struct SL3DecoderResult
    {
        public global::VelreFen.ViCom.IOT.Pdu.Type ePDU;
        public uint dwStringLength;
        public sbyte* pcPduText;
    }
    public unsafe partial struct SMeasResult
    {
        public unsafe partial struct SDemodResult
        {
            public uint dwBtsId;
            public uint dwFirstBtsId;
            public uint dwStartTimeInMs;
            public uint dwStopTimeInMs;
            public global::VelreFen.ViCom.IOT.Pdu.Type ePDU;
            public uint dwBitCount;
            public byte* pbBitStream;
            public ushort wPhysicalCellId;
            public byte* pbActiveAntennaMask;
            public byte bOperationMode;
        }
        public unsafe partial struct SSignals
        {
            public unsafe partial struct SReferenceSignal
            {
                public byte bTxAntennaMask;
                public float fNrsrpInDBm;
                public float fNrsrqInDB;
                public float fNrsRssiInDBm;
                public float fNrsCinrInDB;
            }
            public unsafe partial struct SSyncSignal
            {
                public float fNsssPowerInDBm;
                public float fNrssiInDBm;
                public float fNsssCinrInDB;
            }
            public uint dwCountOfPrimarySyncSignals;
            public global::VelreFen.ViCom.IOT.SMeasResult.SSignals.SSyncSignal* ListOfPrimarySyncSignals;
            public uint dwCountOfSecondarySyncSignals;
            public global::VelreFen.ViCom.IOT.SMeasResult.SSignals.SSyncSignal* ListOfSecondarySyncSignals;
            public uint dwCountOfReferenceSignals;
            public global::VelreFen.ViCom.IOT.SMeasResult.SSignals.SReferenceSignal* ListOfReferenceSignals;
            public uint dwScannerBtsIdent;
            public ushort wPhysicalCellId;
            public double dFrameToaOffsetToPpsInSec;
            public double dFrameArrivalOffsetToBlockInS;
        }
        public uint dwChannelIndex;
        public uint dwPcTimeStampInMs;
        public ulong u64DeviceTimeInNs;
        public uint dwCountOfMeasurementRatesTotal;
        public global::VelreFen.ViCom.SMeasurementRate* ListMeasurementRatesTotal;
        public uint dwCountOfSignals;
        public global::VelreFen.ViCom.IOT.SMeasResult.SSignals* ListOfSignals;
        public global::VelreFen.ViCom.IOT.SMeasResult.SDemodResult* pDemodResult;
    }
    public unsafe partial struct SSettings
    {
        public uint dwReceiverIndex;
        public global::VelreFen.ViCom.SResultBufferDepth ResultBufferDepth;
        public global::VelreFen.ViCom.IOT.SChannelSettings ChannelSettings;
        public global::VelreFen.ViCom.IOT.SDemodulationSettings DemodulationSettings;
    }

    /// <summary>The IOT result listener.</summary>
    public struct CViComIotInterfaceDataProcessor
    {
        public nint m_CB_RegisterScannerId;
        public nint m_CB_RemoveScannerId;
        /// <summary>(SMeasResult* pData)</summary>
        public nint m_CB_OnScannerDataMeasured;
    }

    public unsafe struct CViComIotInterface
    {
        internal nint m_hImpl;
        private IotScanner Impl { get { return NativeObject.Get<IotScanner>(m_hImpl); } }

        public CViComBasicInterface* GetBasicInterface(CViComError* pError) { return (CViComBasicInterface*)Impl.Session0.GetBasicInterface(pError); }
        public void GetChannelCountLimits(SRange<uint>* pLimits, CViComError* pError) { Impl.Limits(pLimits, 1, IotScanner.MaxChannels, 1, pError); }
        public void GetDemodThresholdLimits(SRange<short>* pLimits, CViComError* pError) { Impl.Limits(pLimits, -2000, 4000, 0, pError); }
        public void GetMeasRateLimits(SRange<double>* pLimits, CViComError* pError) { Impl.Limits(pLimits, 0.1, 100, 10, pError); }
        public void SetConfiguration(SChannelSettings* pChannelSettings, SDemodulationSettings* pDemodulationSettings, CViComError* pError) { Impl.SetConfiguration(pChannelSettings, pDemodulationSettings, pError); }
        public uint AddChannel(double dChannelFrequencyInHz, SFrequencySetting.OperationMode.Type eOperationMode, CViComError* pError) { return Impl.AddChannel(dChannelFrequencyInHz, 0, (int)eOperationMode, pError); }
        public void ModifyChannel(SChannelState* pChannelState, CViComError* pError) { Impl.ModifyChannel(pChannelState->dwChannelIndex, pChannelState->bIsEnabled, pError); }
        public void GetChannelState(uint dwChannelIndex, SChannelState* pChannelState, CViComError* pError) { Impl.GetChannelState(dwChannelIndex, pChannelState, pError); }
        public void IssueDemodRequests(SDemodRequests* pRequests, CViComError* pError) { Impl.IssueDemodRequests(pRequests, pError); }
        public void GetSettings(SSettings* pSettings, CViComError* pError) { Impl.GetSettings(pSettings, pError); }
        public SMeasResult* GetResult(uint dwTimeOutInMs, CViComError* pError) { return (SMeasResult*)Impl.GetResult(dwTimeOutInMs, pError); }
        /// <summary>The text of a demodulated PDU; valid until the next call.</summary>
        public SL3DecoderResult* RetrieveTextForPDU(SL3DecoderRequest* pRequest, uint dwTimeOutInMs, CViComError* pError) { return Impl.RetrieveTextForPDU(pRequest, pError); }
        public void RegisterResultDataListener(CViComIotInterfaceDataProcessor* pListener, CViComError* pError) { Impl.RegisterResultDataListener(pListener, pError); }
        public void UnregisterResultDataListener(CViComIotInterfaceDataProcessor* pListener, CViComError* pError) { Impl.UnregisterResultDataListener(pListener, pError); }
    }

    /// <summary>The IOT loader (a TSME function; loaders of the other families exist too).</summary>
    public unsafe struct ICViComTsmeLoaderIot
    {
        internal nint m_hImpl;

        /// <summary>A loader for the receiver family eReceiver.</summary>
        public static ICViComTsmeLoaderIot* Create(Receiver.Type eReceiver)
        {
            Family family = eReceiver == Receiver.Type.TSMW ? Family.Tsmw : eReceiver == Receiver.Type.TSME || eReceiver == Receiver.Type.TSME6 ? Family.Tsme : Family.Tsmx;
            return (ICViComTsmeLoaderIot*)Session.Create(family, s => new IotScanner(s), t => (nint)NativeObject.Create(t));
        }

        public CViComIotInterface* GetInterface(CViComError* pError) { return (CViComIotInterface*)NativeObject.Get<Session>(m_hImpl).GetInterface(pError); }
    }

    /// <summary>
    /// The scanner's IOT measurement: per configured channel the NB-IoT cells there with NPSS,
    /// NSSS and NRS powers and quality from the cell's power and the others on the carrier, and
    /// demodulated PDUs of the strongest decodable cell.
    /// </summary>
    internal sealed unsafe class IotScanner : CellScanner
    {
        public const uint MaxChannels = 12;
        private SFrequencySetting[] m_freqs = new SFrequencySetting[0];
        private SDemodulationSettings m_demodSettings;

        public IotScanner(Session session) : base(session) { }

        public override Technology.Type Technology { get { return ViCom.Technology.Type.IOT; } }
        protected override Technology.Type CellTechnology { get { return ViCom.Technology.Type.IOT; } }
        protected override uint ChannelIndexCode { get { return 23010; } }
        protected override uint PduCode { get { return 23011; } }
        protected override uint DemodModeCode { get { return 23009; } }
        protected override uint L3ErrorCode { get { return 23012; } }
        protected override uint L3UnknownCode { get { return 23013; } }
        protected override uint L3EmptyCode { get { return 23015; } }
        protected override uint TableNotSetCode { get { return 23002; } }
        protected override int Mib { get { return (int)Pdu.Type.MIB; } }
        protected override int LastPdu { get { return (int)Pdu.Type.SIB5; } }

        protected override bool FrequencyOk(double hz, CViComError* pError)
        {
            SConnectedReceiverTable.SReceiver.SRange* band = Session.SelectedReceiver->ListOfFrequencyBands;
            return hz >= Math.Max(band->minimum, 400e6) && hz <= band->maximum
                || Fail(pError, 23005, "frequency " + hz + " Hz out of range " + Math.Max(band->minimum, 400e6) + ".." + band->maximum + " Hz");
        }

        protected override bool ChannelKindOk(int frameStructure, int mode, CViComError* pError)
        {
            return mode >= (int)SFrequencySetting.OperationMode.Type.IN_BAND && mode <= (int)SFrequencySetting.OperationMode.Type.STAND_ALONE
                || Fail(pError, 23004, "unknown operation mode " + mode);
        }

        public void SetConfiguration(SChannelSettings* c, SDemodulationSettings* d, CViComError* pError)
        {
            Locked(pError, () =>
            {
                if (c->dwCount < 1 || c->dwCount > MaxChannels || c->pTableOfFrequencySetting == null)
                    return Fail(pError, 23001, "frequency count " + c->dwCount + " out of range 1.." + MaxChannels);
                for (uint i = 0; i < c->dwCount; i++)
                {
                    SFrequencySetting* f = &c->pTableOfFrequencySetting[i];
                    if (!FrequencyOk(f->dCenterFrequencyInHz, pError))
                        return false;
                    if (f->enOperationMode < SFrequencySetting.OperationMode.Type.IN_BAND || f->enOperationMode > SFrequencySetting.OperationMode.Type.STAND_ALONE)
                        return Fail(pError, 23004, "unknown operation mode " + f->enOperationMode);
                    if (f->dwAvgBlockCountPer1000Sec != 0 && (f->dwAvgBlockCountPer1000Sec < 100 || f->dwAvgBlockCountPer1000Sec > 100000))
                        return Fail(pError, 23006, "average block count " + f->dwAvgBlockCountPer1000Sec + " out of range 100..100000 per 1000 s (0: the default)");
                }
                if (d->sSINRThresholdDB100 < -2000 || d->sSINRThresholdDB100 > 4000)
                    return Fail(pError, 23008, "SINR threshold " + d->sSINRThresholdDB100 + " out of range -2000..4000 dB/100");
                SFrequencySetting[] freqs = new SFrequencySetting[c->dwCount];
                List<Channel> old = new List<Channel>(Channels);
                Channels.Clear();
                for (uint i = 0; i < c->dwCount; i++)
                {
                    freqs[i] = c->pTableOfFrequencySetting[i];
                    Channels.Add(new Channel { dFrequencyInHz = freqs[i].dCenterFrequencyInHz, iMode = (int)freqs[i].enOperationMode, dRateInHz = (freqs[i].dwAvgBlockCountPer1000Sec == 0 ? 10000 : freqs[i].dwAvgBlockCountPer1000Sec) / 1000.0 });
                }
                if (!AddRequests(Convert(&d->sStartMeasurementRequests), true, pError))
                {
                    Channels.Clear();
                    Channels.AddRange(old);
                    return false;
                }
                m_freqs = freqs;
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
            Locked(pError, () => Configured ? AddRequests(Convert(r), false, pError) : Fail(pError, 23022, "no demodulation settings set"));
        }

        public void GetChannelState(uint index, SChannelState* s, CViComError* pError)
        {
            Channel c;
            if (!GetChannel(index, out c, pError))
                return;
            s->dwChannelIndex = index;
            s->bIsEnabled = c.bIsEnabled;
            s->dAvgBlockCountInHz = c.bIsEnabled ? c.dRateInHz : 0;
        }

        public void GetSettings(SSettings* s, CViComError* pError)
        {
            Locked(pError, () =>
            {
                FreeSettingsBlocks();
                s->dwReceiverIndex = Session.GetSelectedReceiverIndex(null);
                s->ResultBufferDepth.dwValue = Session.ResultBufferDepth;
                s->ChannelSettings.dwCount = (uint)m_freqs.Length;
                s->ChannelSettings.pTableOfFrequencySetting = SettingsBlock<SFrequencySetting>(m_freqs.Length);
                for (int i = 0; i < m_freqs.Length; i++)
                    s->ChannelSettings.pTableOfFrequencySetting[i] = m_freqs[i];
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
                return Fail(pError, 23002, "no frequency table set");
            messages.Add(new KeyValuePair<SMessage.MessageType.Type, string>(SMessage.MessageType.Type.INFO, "IOT: " + Channels.Count + " channels, one result every " + CycleTimeMs + " ms"));
            return true;
        }

        public override void* Measure(ulong u64DeviceTimeIn40ns, uint dwPcTimeStampInMs)
        {
            int ch = NextChannel();
            if (ch < 0)
                return null;
            Channel channel = Channels[ch];
            List<Cell> cells = Cells.At(ViCom.Technology.Type.IOT, channel.dFrequencyInHz, 10e3);
            cells.Sort((a, b) => b.dPowerInDBm.CompareTo(a.dPowerInDBm));
            bool stopAfterFirst = ch < m_freqs.Length && m_freqs[ch].bStopMeasAfterFirstBts != 0;
            if (stopAfterFirst && cells.Count > 1)
                cells.RemoveRange(1, cells.Count - 1);
            BeginResult();
            SMeasResult* r = New<SMeasResult>(1);
            r->dwChannelIndex = (uint)ch;
            r->dwPcTimeStampInMs = dwPcTimeStampInMs;
            r->u64DeviceTimeInNs = u64DeviceTimeIn40ns * 40;
            r->dwCountOfSignals = (uint)cells.Count;
            r->ListOfSignals = cells.Count == 0 ? null : New<SMeasResult.SSignals>(cells.Count);
            double nrssi = BandPower(ViCom.Technology.Type.IOT, channel.dFrequencyInHz, 180e3, 7);
            double noiseRe = -174 + 7 + 10 * Math.Log10(15e3);
            Cell demodCell = null;
            for (int i = 0; i < cells.Count; i++)
            {
                Cell c = cells[i];
                double nrsrp = c.dPowerInDBm - 10 * Math.Log10(12) + (Session.Random.NextDouble() - 0.5) * 0.5;
                double others = 10 * Math.Log10(Math.Max(1e-30, Math.Pow(10, nrssi / 10) - Math.Pow(10, c.dPowerInDBm / 10))) - 10 * Math.Log10(12);
                double cinr = nrsrp - 10 * Math.Log10(Math.Pow(10, noiseRe / 10) + Math.Pow(10, others / 10));
                SMeasResult.SSignals* s = &r->ListOfSignals[i];
                s->dwScannerBtsIdent = BtsIdent(c);
                s->wPhysicalCellId = c.wPhysicalCellId;
                s->dFrameToaOffsetToPpsInSec = (c.wPhysicalCellId % 10) * 1e-6;
                s->dwCountOfReferenceSignals = 1;
                s->ListOfReferenceSignals = New<SMeasResult.SSignals.SReferenceSignal>(1);
                s->ListOfReferenceSignals->bTxAntennaMask = 1;
                s->ListOfReferenceSignals->fNrsrpInDBm = (float)nrsrp;
                s->ListOfReferenceSignals->fNrsrqInDB = (float)(nrsrp - nrssi);
                s->ListOfReferenceSignals->fNrsRssiInDBm = (float)nrssi;
                s->ListOfReferenceSignals->fNrsCinrInDB = (float)cinr;
                s->dwCountOfPrimarySyncSignals = 1;
                s->ListOfPrimarySyncSignals = New<SMeasResult.SSignals.SSyncSignal>(1);
                s->ListOfPrimarySyncSignals->fNsssPowerInDBm = (float)(nrsrp + 10 * Math.Log10(11));
                s->ListOfPrimarySyncSignals->fNrssiInDBm = (float)nrssi;
                s->ListOfPrimarySyncSignals->fNsssCinrInDB = (float)cinr;
                s->dwCountOfSecondarySyncSignals = 1;
                s->ListOfSecondarySyncSignals = New<SMeasResult.SSignals.SSyncSignal>(1);
                *s->ListOfSecondarySyncSignals = *s->ListOfPrimarySyncSignals;
                if (demodCell == null && cinr * 100 >= SinrThresholdDB100)
                    demodCell = c;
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
                d->bOperationMode = (byte)channel.iMode;
                r->pDemodResult = d;
            }
            return EndResult(r);
        }

        /// <summary>Channel index, then per cell its PCI and NRSRP in dBm/100 (little-endian).</summary>
        public override byte[] RawBytes(void* pResult)
        {
            SMeasResult* r = (SMeasResult*)pResult;
            byte[] b = new byte[4 + 4 * r->dwCountOfSignals];
            BitConverter.GetBytes(r->dwChannelIndex).CopyTo(b, 0);
            for (int i = 0; i < r->dwCountOfSignals; i++)
            {
                BitConverter.GetBytes(r->ListOfSignals[i].wPhysicalCellId).CopyTo(b, 4 + 4 * i);
                BitConverter.GetBytes((short)Math.Round(r->ListOfSignals[i].ListOfReferenceSignals->fNrsrpInDBm * 100)).CopyTo(b, 6 + 4 * i);
            }
            return b;
        }
    }
}
