// Stand-in for the vendor's native ViCom layer, NR technology (namespace VelreFen.ViCom.NR): its
// types as the wrapper reaches them (see Core.cs), its loader and interface objects, and the
// scanner's NR measurement: the SSB beams of the NR cells on the air (StandIn.Cells) at each
// configured SSB frequency, and demodulated PDUs. Own code, written from the wrapper's callers.
using System;
using System.Collections.Generic;
using VelreFen.ViCom.StandIn;

namespace VelreFen.ViCom.NR
{
    public unsafe partial struct SChannelState
    {
        public uint dwChannelIndex;
        public bool bIsEnabled;
        public double dMeasRateInHz;
    }
    public unsafe partial struct SChannelSettings
    {
        public unsafe partial struct SRsCinrChannelModel
        {
            public uint dwDelaySpreadInNs;
            public uint dwSpeedInKmPerHour;
        }
        public unsafe partial struct STaeSettings
        {
            public uint dwChannelIndex;
            public bool bIsEnabled;
            public float fGpsCableLengthInM;
            public float fRfCableLengthInM;
            public float fLosDistanceInM;
            public ushort wPhysicalCellId;
            public uint dwAltitudeAboveSeaLevelInM;
            public ushort wSsbIndex;
        }
        public uint dwCount;
        public global::VelreFen.ViCom.NR.SFrequencySetting* pTableOfFrequencySetting;
        public global::VelreFen.ViCom.NR.SChannelSettings.SRsCinrChannelModel RsCinrChannelModel;
        public global::VelreFen.ViCom.NR.SChannelSettings.STaeSettings TaeSettings;
    }
    public unsafe partial struct Pdu
    {
        public enum Type { UNDEFINED = 0, MIB = 20, SIB1 = 21, SIB2 = 22, SIB3 = 23, SIB4 = 24, SIB5 = 25, SIB6 = 26, SIB7 = 27, SIB8 = 28, SIB9 = 29, SIB10 = 30, SIB11 = 31, SIB12 = 32, SIB13 = 33, SIB14 = 34, SIBPOS = 39, SI = 51, UNKNOWN = -1 }
    }
    public unsafe partial struct DemodMode
    {
        public enum Type { ONCE = 0, ON_CMD = 1, REPETITION = 2, BTS = 3, ONCE_PER_BEAM = 4, REPETITION_PER_BEAM = 5, CHANNEL_RESET = 6 }
    }
    public unsafe partial struct SDemodRequests
    {
        public unsafe partial struct SDemodRequest
        {
            public uint dwChannelIndex;
            public global::VelreFen.ViCom.NR.Pdu.Type Pdu;
            public global::VelreFen.ViCom.NR.DemodMode.Type eDemodulationMode;
            public ushort wRepetitionTimeOutInMs;
            public uint BtsId;
        }
        public uint dwCountOfRequests;
        public global::VelreFen.ViCom.NR.SDemodRequests.SDemodRequest* pDemodRequests;
    }
    public unsafe partial struct SDemodulationSettings
    {
        public short sSINRThresholdDB100;
        public uint dwFrontEndSelectionMask;
        public global::VelreFen.ViCom.NR.SDemodRequests sStartMeasurementRequests;
    }
    public unsafe partial struct SSettings
    {
        public uint dwReceiverIndex;
        public global::VelreFen.ViCom.SResultBufferDepth ResultBufferDepth;
        public global::VelreFen.ViCom.NR.SChannelSettings ChannelSettings;
        public global::VelreFen.ViCom.NR.SDemodulationSettings DemodulationSettings;
    }
    public unsafe partial struct SFrequencySetting
    {
        public unsafe partial struct CellDefiningSSB
        {
            public unsafe partial struct AdvancedSettings
            {
                public unsafe partial struct SSBMapping
                {
                    public enum Type { BELOW_3_GHZ = 1, ABOVE_3_GHZ = 2, AUTO = 3 }
                }
                public unsafe partial struct SfnRepetitionPeriod
                {
                    public enum Type { FRAME_COUNT_3GPP = 0, FRAME_COUNT_1 = 1, FRAME_COUNT_2 = 2, FRAME_COUNT_4 = 4, FRAME_COUNT_8 = 8, FRAME_COUNT_16 = 16, FRAME_COUNT_32 = 32, FRAME_COUNT_64 = 64, FRAME_COUNT_128 = 128, FRAME_COUNT_256 = 256, FRAME_COUNT_512 = 512, FRAME_COUNT_1024 = 1024 }
                }
                public global::VelreFen.ViCom.NR.SFrequencySetting.CellDefiningSSB.AdvancedSettings.SSBMapping.Type enSSBMapping;
                public byte bSychronizedNetwork;
                public byte bPSStoSSS0dBPowerRatio;
                public byte bPSStoSSS3dBPowerRatio;
                public global::VelreFen.ViCom.NR.SFrequencySetting.CellDefiningSSB.AdvancedSettings.SfnRepetitionPeriod.Type enSfnRepetitionPeriod;
                public uint dwSyncRatePer1000Sec;
                public uint dwTraceRatePer1000Sec;
                public byte bHighEfficiencyMode;
            }
            public unsafe partial struct FrameStructureType
            {
                public enum Type { FDD = 1, TDD = 2 }
            }
            public global::VelreFen.ViCom.NR.SSBPattern.Type enSSBPattern;
            public byte bSSBPeriodicityMask;
            public global::VelreFen.ViCom.NR.SFrequencySetting.CellDefiningSSB.FrameStructureType.Type enFrameStructureType;
            public global::VelreFen.ViCom.NR.SFrequencySetting.CellDefiningSSB.AdvancedSettings advancedSettings;
        }
        public uint dwFrontEndSelectionMask;
        public uint dwMeasRatePer1000Sec;
        public double dSSRefFrequencyInHz;
        public global::VelreFen.ViCom.NR.SFrequencySetting.CellDefiningSSB cellDefiningSSB;
    }
    public unsafe partial struct SL3DecoderRequest
    {
        public global::VelreFen.ViCom.NR.Pdu.Type ePDU;
        public uint dwBitCount;
        public byte* pbBitStream;
    }
    public unsafe partial struct SL3DecoderResult
    {
        public global::VelreFen.ViCom.NR.Pdu.Type ePDU;
        public uint dwStringLength;
        public sbyte* pcPduText;
    }
    public unsafe partial struct SMeasResult
    {
        public unsafe partial struct Signals
        {
            public unsafe partial struct Beam
            {
                public unsafe partial struct PSync
                {
                    public double dDeviceTimeInS;
                    public float fPssRsrpInDBm;
                    public float fPssRsrqInDB;
                    public float fPssSinrInDB;
                }
                public unsafe partial struct SSync
                {
                    public double dDeviceTimeInS;
                    public float fSssRsrpInDBm;
                    public float fSssRsrqInDB;
                    public float fSssSinrInDB;
                    public float fSssEvmInDB;
                }
                public unsafe partial struct Pbch
                {
                    public unsafe partial struct Mib
                    {
                        public uint dwRawPbchBits;
                        public byte bSystemFrameNumber;
                        public byte bSubCarrierSpacingCommon;
                        public byte bSsbSubcarrierOffset;
                        public byte bDmrsTypeAPosition;
                        public byte bPdcchConfigSib1;
                        public byte bCellBarred;
                        public byte bIntraFreqReselection;
                    }
                    public double dDeviceTimeInS;
                    public float fPbchRsrpInDBm;
                    public float fPbchRsrqInDB;
                    public float fPbchSinrInDB;
                    public global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.Pbch.Mib* pMib;
                }
                public unsafe partial struct DmRs
                {
                    public double dDeviceTimeInS;
                    public float fDmRsRsrpInDBm;
                    public float fDmRsRsrqInDB;
                    public float fDmRsSinrInDB;
                }
                public unsafe partial struct SssPbch
                {
                    public double dDeviceTimeInS;
                    public float fSssPbchRsrpInDBm;
                    public float fSssPbchRsrqInDB;
                    public float fSssPbchSinrInDB;
                }
                public unsafe partial struct Ssb
                {
                    public double dDeviceTimeInS;
                    public float fSsbRsrpInDBm;
                    public float fSsbRsrqInDB;
                    public float fSsbSinrInDB;
                }
                public unsafe partial struct SCir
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
                        public global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.SCir.SPowerDelayProfile.SPowerDelayProfileValues PowerDelayProfileValues;
                    }
                    public unsafe partial struct SPeak
                    {
                        public float fInbandPowerInDBm;
                        public float fPeakPowerInDBm;
                        public float fDelayInSec;
                    }
                    public uint dwPcTimeStampInMs;
                    public ulong u64DeviceTimeInNs;
                    public global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.SCir.SPowerDelayProfile* pPowerDelayProfile;
                    public uint dwCountOfPeaks;
                    public global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.SCir.SPeak* ListOfPeaks;
                    public double dFrameToaOffsetToPpsInSec;
                    public double dFrameArrivalOffsetToBlockInS;
                }
                public unsafe partial struct Tae
                {
                    public unsafe partial struct Result
                    {
                        public unsafe partial struct Mode
                        {
                            public enum Type { RECENT = 1, LAST_MINUTE = 2, ALL = 3 }
                        }
                        public global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.Tae.Result.Mode.Type eMode;
                        public uint dwCountOfUsedSSB;
                        public uint dwCountOfUsedFrames;
                        public uint dwSfn;
                        public float fRefTimeErrorInNs;
                        public float fUtcFrameTimeInS;
                        public float fUtcTimeOffsetInS;
                        public double dAvgUtcTimeOffsetInNs;
                        public float fSigmaUtcTimeOffsetInNs;
                        public double dAvgSsbFrequencyInHz;
                        public float fSigmaSsbFrequencyInHz;
                        public float fAvgRelativeTimeDriftInPpm;
                        public float fAvgRelativeFreqErrorInPpm;
                    }
                    public uint dwPreconditionStatusMask;
                    public bool bArePreconditionsOk;
                    public uint dwCountOfResults;
                    public global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.Tae.Result* ListOfResults;
                }
                public uint dwScannerBtsIdent;
                public ushort wSsbIndex;
                public ushort wSsbIndexMod8;
                public float fSsbRssiInDBm;
                public uint dwCountOfPSync;
                public global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.PSync* ListOfPSync;
                public uint dwCountOfSSync;
                public global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.SSync* ListOfSSync;
                public uint dwCountOfPbch;
                public global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.Pbch* ListOfPbch;
                public uint dwCountOfDmRs;
                public global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.DmRs* ListOfDmRs;
                public uint dwCountOfSssPbch;
                public global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.SssPbch* ListOfSssPbch;
                public uint dwCountOfSsb;
                public global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.Ssb* ListOfSsb;
                public global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.SCir* pCir;
                public global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam.Tae* pTae;
            }
            public ushort wPhysicalCellId;
            public global::VelreFen.ViCom.NR.SSBPattern.Type enSSBPattern;
            public uint dwCountOfBeams;
            public global::VelreFen.ViCom.NR.SMeasResult.Signals.Beam* ListOfBeams;
        }
        public unsafe partial struct SDemodResult
        {
            public enum OperationMode { NONSTANDALONE = 0, STANDALONE = 1, UNDEFINED = 2 }
            public uint dwBtsId;
            public uint dwFirstBtsId;
            public uint dwStartTimeInMs;
            public uint dwStopTimeInMs;
            public global::VelreFen.ViCom.NR.Pdu.Type ePDU;
            public uint dwBitCount;
            public byte* pbBitStream;
            public ushort wPhysicalCellId;
            public byte bSsbIndex;
            public byte* pbKSsb;
            public global::VelreFen.ViCom.NR.SMeasResult.SDemodResult.OperationMode enOperationMode;
        }
        public uint dwChannelIndex;
        public uint dwPcTimeStampInMs;
        public uint dwCountOfSignals;
        public global::VelreFen.ViCom.NR.SMeasResult.Signals* ListOfSignals;
        public uint dwCountOfMeasurementRates;
        public global::VelreFen.ViCom.SMeasurementRate* ListMeasurementRates;
        public global::VelreFen.ViCom.NR.SMeasResult.SDemodResult* pDemodResult;
    }
    public unsafe partial struct SSBPattern
    {
        public enum Type { CASE_A = 1, CASE_B = 2, CASE_C = 3, CASE_D = 4, CASE_E = 5 }
    }

    /// <summary>The NR result listener.</summary>
    public struct CViComNrInterfaceDataProcessor
    {
        public nint m_CB_RegisterScannerId;
        public nint m_CB_RemoveScannerId;
        /// <summary>(SMeasResult* pData)</summary>
        public nint m_CB_OnScannerDataMeasured;
    }

    public unsafe struct CViComNrInterface
    {
        internal nint m_hImpl;
        private NrScanner Impl { get { return NativeObject.Get<NrScanner>(m_hImpl); } }

        public CViComBasicInterface* GetBasicInterface(CViComError* pError) { return (CViComBasicInterface*)Impl.Session0.GetBasicInterface(pError); }
        public void GetChannelCountLimits(SRange<uint>* pLimits, CViComError* pError) { Impl.Limits(pLimits, 1, NrScanner.MaxChannels, 1, pError); }
        public void GetDemodThresholdLimits(SRange<short>* pLimits, CViComError* pError) { Impl.Limits(pLimits, -2000, 4000, 0, pError); }
        public void GetMeasRateLimits(SRange<double>* pLimits, CViComError* pError) { Impl.Limits(pLimits, 0.1, 100, 10, pError); }
        public void SetConfiguration(SChannelSettings* pChannelSettings, SDemodulationSettings* pDemodulationSettings, CViComError* pError) { Impl.SetConfiguration(pChannelSettings, pDemodulationSettings, pError); }
        public uint AddChannel(double dChannelFrequencyInHz, SFrequencySetting.CellDefiningSSB.FrameStructureType.Type eFrameStructure, SSBPattern.Type ePattern, CViComError* pError) { return Impl.AddChannel(dChannelFrequencyInHz, (int)eFrameStructure, (int)ePattern, pError); }
        public void ModifyChannel(SChannelState* pChannelState, CViComError* pError) { Impl.ModifyChannel(pChannelState->dwChannelIndex, pChannelState->bIsEnabled, pError); }
        public void GetChannelState(uint dwChannelIndex, SChannelState* pChannelState, CViComError* pError) { Impl.GetChannelState(dwChannelIndex, pChannelState, pError); }
        public void IssueDemodRequests(SDemodRequests* pRequests, CViComError* pError) { Impl.IssueDemodRequests(pRequests, pError); }
        public void GetSettings(SSettings* pSettings, CViComError* pError) { Impl.GetSettings(pSettings, pError); }
        public SMeasResult* GetResult(uint dwTimeOutInMs, CViComError* pError) { return (SMeasResult*)Impl.GetResult(dwTimeOutInMs, pError); }
        /// <summary>The text of a demodulated PDU; valid until the next call.</summary>
        public SL3DecoderResult* RetrieveTextForPDU(SL3DecoderRequest* pRequest, uint dwTimeOutInMs, CViComError* pError) { return Impl.RetrieveTextForPDU(pRequest, pError); }
        public void RegisterResultDataListener(CViComNrInterfaceDataProcessor* pListener, CViComError* pError) { Impl.RegisterResultDataListener(pListener, pError); }
        public void UnregisterResultDataListener(CViComNrInterfaceDataProcessor* pListener, CViComError* pError) { Impl.UnregisterResultDataListener(pListener, pError); }
    }

    /// <summary>The NR loader of the TSME family.</summary>
    public unsafe struct ICViComTsmeLoaderNr
    {
        internal nint m_hImpl;

        public static ICViComTsmeLoaderNr* Create()
        {
            return (ICViComTsmeLoaderNr*)Session.Create(Family.Tsme, s => new NrScanner(s), t => (nint)NativeObject.Create(t));
        }

        public CViComNrInterface* GetInterface(CViComError* pError) { return (CViComNrInterface*)NativeObject.Get<Session>(m_hImpl).GetInterface(pError); }
    }

    /// <summary>
    /// The scanner's NR measurement: per configured SSB frequency the NR cells there, each with its
    /// SSB beams (the beam of index k 3 dB below the one before), SS-RSRP/RSRQ/SINR from the cell's
    /// power and the others on the carrier, and demodulated PDUs of the strongest decodable cell.
    /// </summary>
    internal sealed unsafe class NrScanner : CellScanner
    {
        public const uint MaxChannels = 12;
        private const int Beams = 4;
        private SFrequencySetting[] m_freqs = new SFrequencySetting[0];
        private SChannelSettings m_channelSettings;
        private SDemodulationSettings m_demodSettings;

        public NrScanner(Session session) : base(session) { }

        public override Technology.Type Technology { get { return ViCom.Technology.Type.NR; } }
        protected override Technology.Type CellTechnology { get { return ViCom.Technology.Type.NR; } }
        protected override uint ChannelIndexCode { get { return 26014; } }
        protected override uint PduCode { get { return 26015; } }
        protected override uint DemodModeCode { get { return 26013; } }
        protected override uint L3ErrorCode { get { return 26016; } }
        protected override uint L3UnknownCode { get { return 26017; } }
        protected override uint L3EmptyCode { get { return 26019; } }
        protected override uint TableNotSetCode { get { return 26025; } }
        protected override int Mib { get { return (int)Pdu.Type.MIB; } }
        protected override int LastPdu { get { return (int)Pdu.Type.SIB14; } }
        protected override bool ModeOk(int mode) { return mode >= 0 && mode <= 6; }

        protected override bool FrequencyOk(double hz, CViComError* pError)
        {
            SConnectedReceiverTable.SReceiver.SRange* band = Session.SelectedReceiver->ListOfFrequencyBands;
            return hz >= Math.Max(band->minimum, 400e6) && hz <= band->maximum
                || Fail(pError, 26004, "SSB frequency " + hz + " Hz out of range " + Math.Max(band->minimum, 400e6) + ".." + band->maximum + " Hz");
        }

        protected override bool ChannelKindOk(int frameStructure, int mode, CViComError* pError)
        {
            if (frameStructure != (int)SFrequencySetting.CellDefiningSSB.FrameStructureType.Type.FDD && frameStructure != (int)SFrequencySetting.CellDefiningSSB.FrameStructureType.Type.TDD)
                return Fail(pError, 26028, "unknown frame structure type " + frameStructure);
            return mode >= (int)SSBPattern.Type.CASE_A && mode <= (int)SSBPattern.Type.CASE_E || Fail(pError, 26006, "unknown SSB pattern " + mode);
        }

        public void SetConfiguration(SChannelSettings* c, SDemodulationSettings* d, CViComError* pError)
        {
            Locked(pError, () =>
            {
                if (c->dwCount < 1 || c->dwCount > MaxChannels || c->pTableOfFrequencySetting == null)
                    return Fail(pError, 26003, "frequency count " + c->dwCount + " out of range 1.." + MaxChannels);
                for (uint i = 0; i < c->dwCount; i++)
                {
                    SFrequencySetting* f = &c->pTableOfFrequencySetting[i];
                    if (!FrequencyOk(f->dSSRefFrequencyInHz, pError))
                        return false;
                    if (f->cellDefiningSSB.enFrameStructureType != SFrequencySetting.CellDefiningSSB.FrameStructureType.Type.FDD && f->cellDefiningSSB.enFrameStructureType != SFrequencySetting.CellDefiningSSB.FrameStructureType.Type.TDD)
                        return Fail(pError, 26028, "unknown frame structure type " + f->cellDefiningSSB.enFrameStructureType);
                    if (f->cellDefiningSSB.enSSBPattern < SSBPattern.Type.CASE_A || f->cellDefiningSSB.enSSBPattern > SSBPattern.Type.CASE_E)
                        return Fail(pError, 26006, "unknown SSB pattern " + f->cellDefiningSSB.enSSBPattern);
                    if (f->dwMeasRatePer1000Sec != 0 && (f->dwMeasRatePer1000Sec < 100 || f->dwMeasRatePer1000Sec > 100000))
                        return Fail(pError, 26027, "measurement rate " + f->dwMeasRatePer1000Sec + " out of range 100..100000 per 1000 s (0: the default)");
                }
                if (d->sSINRThresholdDB100 < -2000 || d->sSINRThresholdDB100 > 4000)
                    return Fail(pError, 26012, "SINR threshold " + d->sSINRThresholdDB100 + " out of range -2000..4000 dB/100");
                SFrequencySetting[] freqs = new SFrequencySetting[c->dwCount];
                List<Channel> old = new List<Channel>(Channels);
                Channels.Clear();
                for (uint i = 0; i < c->dwCount; i++)
                {
                    freqs[i] = c->pTableOfFrequencySetting[i];
                    Channels.Add(new Channel { dFrequencyInHz = freqs[i].dSSRefFrequencyInHz, iFrameStructure = (int)freqs[i].cellDefiningSSB.enFrameStructureType, iMode = (int)freqs[i].cellDefiningSSB.enSSBPattern, dRateInHz = (freqs[i].dwMeasRatePer1000Sec == 0 ? 10000 : freqs[i].dwMeasRatePer1000Sec) / 1000.0 });
                }
                if (!AddRequests(Convert(&d->sStartMeasurementRequests), true, pError))
                {
                    Channels.Clear();
                    Channels.AddRange(old);
                    return false;
                }
                m_freqs = freqs;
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
                list.Add(new Request { dwChannelIndex = q->dwChannelIndex, iPdu = (int)q->Pdu, iMode = (int)q->eDemodulationMode, dwBtsId = q->BtsId, wRepetitionTimeOutInMs = q->wRepetitionTimeOutInMs });
            }
            return list;
        }

        public void IssueDemodRequests(SDemodRequests* r, CViComError* pError)
        {
            Locked(pError, () => Configured ? AddRequests(Convert(r), false, pError) : Fail(pError, 26026, "no demodulation settings set"));
        }

        public void GetChannelState(uint index, SChannelState* s, CViComError* pError)
        {
            Channel c;
            if (!GetChannel(index, out c, pError))
                return;
            s->dwChannelIndex = index;
            s->bIsEnabled = c.bIsEnabled;
            s->dMeasRateInHz = c.bIsEnabled ? c.dRateInHz : 0;
        }

        public void GetSettings(SSettings* s, CViComError* pError)
        {
            Locked(pError, () =>
            {
                FreeSettingsBlocks();
                s->dwReceiverIndex = Session.GetSelectedReceiverIndex(null);
                s->ResultBufferDepth.dwValue = Session.ResultBufferDepth;
                s->ChannelSettings = m_channelSettings;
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
                    q[i].Pdu = (Pdu.Type)start[i].iPdu;
                    q[i].eDemodulationMode = (DemodMode.Type)start[i].iMode;
                    q[i].wRepetitionTimeOutInMs = start[i].wRepetitionTimeOutInMs;
                    q[i].BtsId = start[i].dwBtsId;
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
                return Fail(pError, 26025, "no frequency table set");
            messages.Add(new KeyValuePair<SMessage.MessageType.Type, string>(SMessage.MessageType.Type.INFO, "NR: " + Channels.Count + " channels, one result every " + CycleTimeMs + " ms"));
            return true;
        }

        public override void* Measure(ulong u64DeviceTimeIn40ns, uint dwPcTimeStampInMs)
        {
            int ch = NextChannel();
            if (ch < 0)
                return null;
            Channel channel = Channels[ch];
            List<Cell> cells = Cells.At(ViCom.Technology.Type.NR, channel.dFrequencyInHz, 1e6);
            cells.Sort((a, b) => b.dPowerInDBm.CompareTo(a.dPowerInDBm));
            BeginResult();
            SMeasResult* r = New<SMeasResult>(1);
            r->dwChannelIndex = (uint)ch;
            r->dwPcTimeStampInMs = dwPcTimeStampInMs;
            r->dwCountOfSignals = (uint)cells.Count;
            r->ListOfSignals = cells.Count == 0 ? null : New<SMeasResult.Signals>(cells.Count);
            double deviceTimeInS = u64DeviceTimeIn40ns * 40e-9;
            double totalMw = 0;
            foreach (Cell c in cells)
                totalMw += Math.Pow(10, c.dPowerInDBm / 10);
            Cell demodCell = null;
            for (int i = 0; i < cells.Count; i++)
            {
                Cell c = cells[i];
                // one SSB resource element of 30 kHz within the cell's bandwidth
                double perRe = c.dPowerInDBm - 10 * Math.Log10(c.dBandwidthInHz / 30e3);
                double noiseRe = -174 + 7 + 10 * Math.Log10(30e3);
                double others = 10 * Math.Log10(Math.Max(1e-30, totalMw - Math.Pow(10, c.dPowerInDBm / 10)) + 1e-30) - 10 * Math.Log10(c.dBandwidthInHz / 30e3);
                double rssi = 10 * Math.Log10(totalMw + Math.Pow(10, (noiseRe + 10 * Math.Log10(c.dBandwidthInHz / 30e3)) / 10));
                SMeasResult.Signals* s = &r->ListOfSignals[i];
                s->wPhysicalCellId = c.wPhysicalCellId;
                s->enSSBPattern = (SSBPattern.Type)channel.iMode;
                s->dwCountOfBeams = Beams;
                s->ListOfBeams = New<SMeasResult.Signals.Beam>(Beams);
                for (int k = 0; k < Beams; k++)
                {
                    SMeasResult.Signals.Beam* b = &s->ListOfBeams[k];
                    double rsrp = perRe - 3 * k + (Session.Random.NextDouble() - 0.5) * 0.5;
                    double sinr = rsrp - 10 * Math.Log10(Math.Pow(10, noiseRe / 10) + Math.Pow(10, others / 10));
                    double rsrq = rsrp - (rssi - 10 * Math.Log10(c.dBandwidthInHz / 30e3 / 12)) ;
                    b->dwScannerBtsIdent = BtsIdent(c) * 100 + (uint)k;
                    b->wSsbIndex = (ushort)k;
                    b->wSsbIndexMod8 = (ushort)(k % 8);
                    b->fSsbRssiInDBm = (float)(rsrp + 10 * Math.Log10(240));
                    b->dwCountOfSsb = 1;
                    b->ListOfSsb = New<SMeasResult.Signals.Beam.Ssb>(1);
                    b->ListOfSsb->dDeviceTimeInS = deviceTimeInS;
                    b->ListOfSsb->fSsbRsrpInDBm = (float)rsrp;
                    b->ListOfSsb->fSsbRsrqInDB = (float)rsrq;
                    b->ListOfSsb->fSsbSinrInDB = (float)sinr;
                    b->dwCountOfPSync = 1;
                    b->ListOfPSync = New<SMeasResult.Signals.Beam.PSync>(1);
                    b->ListOfPSync->dDeviceTimeInS = deviceTimeInS;
                    b->ListOfPSync->fPssRsrpInDBm = (float)rsrp;
                    b->ListOfPSync->fPssRsrqInDB = (float)rsrq;
                    b->ListOfPSync->fPssSinrInDB = (float)sinr;
                    if (k == 0 && demodCell == null && sinr * 100 >= SinrThresholdDB100)
                        demodCell = c;
                }
            }
            r->dwCountOfMeasurementRates = 1;
            r->ListMeasurementRates = New<SMeasurementRate>(1);
            r->ListMeasurementRates->eMeasRateType = SMeasurementRate.MeasRateType.Type.TOTAL;
            r->ListMeasurementRates->dwMeasRateInMilliHz = (uint)(channel.dRateInHz * 1000);
            Request q = demodCell == null ? null : DueRequest((uint)ch, dwPcTimeStampInMs);
            if (q != null)
            {
                byte[] bits = BitStream(q.iPdu, demodCell, dwPcTimeStampInMs);
                SMeasResult.SDemodResult* d = New<SMeasResult.SDemodResult>(1);
                d->dwBtsId = BtsIdent(demodCell) * 100;
                d->dwFirstBtsId = d->dwBtsId;
                d->dwStartTimeInMs = dwPcTimeStampInMs;
                d->dwStopTimeInMs = dwPcTimeStampInMs;
                d->ePDU = (Pdu.Type)q.iPdu;
                d->dwBitCount = (uint)bits.Length * 8;
                d->pbBitStream = NewBytes(bits);
                d->wPhysicalCellId = demodCell.wPhysicalCellId;
                d->enOperationMode = SMeasResult.SDemodResult.OperationMode.STANDALONE;
                r->pDemodResult = d;
            }
            return EndResult(r);
        }

        /// <summary>Channel index, then per cell its PCI and strongest SS-RSRP in dBm/100 (little-endian).</summary>
        public override byte[] RawBytes(void* pResult)
        {
            SMeasResult* r = (SMeasResult*)pResult;
            byte[] b = new byte[4 + 4 * r->dwCountOfSignals];
            BitConverter.GetBytes(r->dwChannelIndex).CopyTo(b, 0);
            for (int i = 0; i < r->dwCountOfSignals; i++)
            {
                BitConverter.GetBytes(r->ListOfSignals[i].wPhysicalCellId).CopyTo(b, 4 + 4 * i);
                BitConverter.GetBytes((short)Math.Round(r->ListOfSignals[i].ListOfBeams[0].ListOfSsb->fSsbRsrpInDBm * 100)).CopyTo(b, 6 + 4 * i);
            }
            return b;
        }
    }
}
