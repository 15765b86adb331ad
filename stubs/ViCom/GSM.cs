// Stand-in for the vendor's native ViCom layer, GSM technology (namespace VelreFen.ViCom.GSM): its
// types as the wrapper reaches them (see Core.cs for how they are built), its loader and interface
// objects, and the scanner's GSM measurement: a scan over the frequencies measures each channel's
// power, and on the cells of the air (StandIn.Scanner.Emitters 150 to 300 kHz wide) the SCH with its
// BSIC, the carrier to interference ratio, spectrum and channel power as the measurement details
// ask, failed trials, cell identities and the demodulated system information (coded by WCDMA.cs's
// L3Codec). Own code, written from the wrapper's callers.
using System;
using System.Collections.Generic;
using VelreFen.ViCom.StandIn;

namespace VelreFen.ViCom.GSM
{
    public unsafe struct SFrequencySetting
    {
        public double dCenterFrequencyInHz;
    }
    public unsafe struct SChannelSettings
    {
        public uint dwFrontEndSelectionMask;
        public uint dwCount;
        public uint dwMeasRatePer1000Sec;
        public GSM.SFrequencySetting* pTableOfFrequencySetting;
        public float fMaxDetectableDriftInPpm;
        public byte bMaxNofScanners;
    }
    public unsafe struct Pdu
    {
        public enum Type { SITYPE_1 = 25, SITYPE_2 = 26, SITYPE_2_BIS = 2, SITYPE_2_N = 69, SITYPE_2_QUATER = 7, SITYPE_2_TER = 3, SITYPE_3 = 27, SITYPE_4 = 28, SITYPE_7 = 31, SITYPE_8 = 24, SITYPE_9 = 4, SITYPE_13_ALT = 68, SITYPE_13 = 0, SITYPE_15 = 67, SITYPE_16 = 61, SITYPE_17 = 62, SITYPE_18 = 64, SITYPE_19 = 65, SITYPE_20 = 66, SITYPE_21 = 70, SITYPE_22 = 71, UNKNOWN = -1 }
    }
    public unsafe struct DemodMode
    {
        public enum Type { ONCE = 0, ON_CMD = 1, REPETITION = 2, BTS = 3, BTS_FORCE = 4, BTS_RESET = 5, CHANNEL_RESET = 6, BTS_OLD = 7, BTS_OLD_FORCE = 8 }
    }
    public unsafe struct SDemodRequests
    {
        public unsafe struct SDemodRequest
        {
            public uint dwChannelIndex;
            public GSM.Pdu.Type ePDU;
            public GSM.DemodMode.Type eDemodulationMode;
            public ushort wRepetitionDelayIn100ms;
            public uint dwSCHIndicator;
        }
        public uint dwCountOfRequests;
        public GSM.SDemodRequests.SDemodRequest* pDemodRequests;
    }
    public unsafe struct SDemodulationSettings
    {
        public int lTotalPowerOffsetInDB10;
        public uint dwFrontEndSelectionMask;
        public GSM.SDemodRequests sStartMeasurementRequests;
    }
    public unsafe struct SSpectrumSpec
    {
        public unsafe struct FreqDetector
        {
            public enum Type { PEAK = 1, INVALID = 2 }
        }
        public unsafe struct TimeDetector
        {
            public enum Type { RMS = 0, PEAK = 1, INVALID = 2 }
        }
        public ushort wCountOfPowerValuesPerChannel;
        public ushort wCollectionTimeIn100us;
        public GSM.SSpectrumSpec.FreqDetector.Type eFreqDetector;
        public GSM.SSpectrumSpec.TimeDetector.Type eTimeDetector;
    }
    public unsafe struct SChannelPowerSpec
    {
        public ushort wRMSLengthIn40ns;
        public ushort wCountOfResultsPerGSMTimeSlot;
    }
    public unsafe struct SChannelMeasSpec
    {
        public uint dwFrequencyIndex;
        public bool bMEAS_SCH;
        public bool bMEAS_CARRIER_TO_INTERFERENCE;
        public bool bMEAS_DB_REMOVAL;
        public bool bMEAS_DB_POWER;
        public bool bMEAS_TSC;
        public bool bMEAS_CHANNEL_POWER;
        public bool bMEAS_SPECTRUM;
        public bool bMEAS_REPORT_FAILED_TRIALS;
    }
    public unsafe struct SMeasurementDetails
    {
        public GSM.SSpectrumSpec SpectrumSpec;
        public GSM.SChannelPowerSpec ChannelPowerSpec;
        public uint dwCount;
        public GSM.SChannelMeasSpec* pTableOfChannelMeasSpec;
    }
    public unsafe struct SSettings
    {
        public uint dwReceiverIndex;
        public TimeBaseSynchronisationMode.Type eTimeBaseSynchronisationMode;
        public SResultBufferDepth ResultBufferDepth;
        public GSM.SChannelSettings ChannelSettings;
        public GSM.SMeasurementDetails MeasurementDetails;
        public GSM.SDemodulationSettings DemodulationSettings;
    }
    public unsafe struct SMeasResult
    {
        public unsafe struct SPowerResult
        {
            public enum etMeasType { MEASTYPE_POWINVALID = 0, MEASTYPE_POWCH = 1, MEASTYPE_POWSCH = 4, MEASTYPE_CARRIER_TO_INTERFERENCE = 6 }
            public enum etMeasMode { MEASMODE_INVALID = 0, MEASMODE_ETS = 1, MEASMODE_DEMOD = 2, MEASMODE_ACTIVESET1 = 3, MEASMODE_ACTIVESET2 = 4, MEASMODE_FAILED_TRIALS = 6, MEASMODE_CARRIER_TO_INTERFERENCE = 7 }
            public double dTimeOfSlotInSec;
            public uint dwFrequencyIndex;
            public GSM.SMeasResult.SPowerResult.etMeasType eMeasType;
            public GSM.SMeasResult.SPowerResult.etMeasMode eMeasMode;
            public short sPowerInDBm100;
            public uint dwIndicatorOfSCHInfo;
            public byte bTotalPowerOffsetInDB10;
            public short* psCarrierToInterferenceInDB100;
        }
        public unsafe struct SSCHInfoResult
        {
            public double dTimeOfSlotInSec;
            public uint dwFrequencyIndex;
            public uint dwIndicatorOfSCHInfo;
            public uint dwIndicatorOfFirstSCHInfo;
            public ushort wBSIC;
            public uint dwGSMFrameNumber;
            public uint dwIndicatorOfCellIdent;
        }
        public unsafe struct SCellIdentResult
        {
            public double dTimeOfSlotInSec;
            public uint dwFrequencyIndex;
            public uint dwIndicator;
            public ushort wCI;
            public ushort wLAC;
            public ushort wMCC;
            public ushort wMNC;
        }
        public unsafe struct SDemodResult
        {
            public enum etDemodStatus { DEMOD_STATUS_SUCCESS = 0, DEMOD_STATUS_TIME_OUT = 1, DEMOD_STATUS_CANCELLED = 2, DEMOD_STATUS_INVALID = 3 }
            public enum etBcchType { BCCHTYPE_NORMAL = 0, BCCHTYPE_EXTENDED = 1, BCCHTYPE_INVALID = 2, }
            public uint dwFrequencyIndex;
            public uint dwIndicatorOfSCHInfo;
            public GSM.SMeasResult.SDemodResult.etDemodStatus eDemodStatus;
            public GSM.SMeasResult.SDemodResult.etBcchType eBcchType;
            public ushort wBCCHAccumulationCount;
            public uint dwFrameNumber;
            public GSM.Pdu.Type ePDU;
            public uint dwBitCount;
            public byte* pbBitStream;
        }
        public unsafe struct SSpectrumResult
        {
            public ushort wSubSpectrumCount;
            public ushort wCountOfPowerValuesPerChannel;
            public ushort wCountOfPowerValuesPerSubSpec;
            public ushort wCountOfFFTsPerSubSpectrum;
            public ushort wCountOfFFTsInLastSubSpectrum;
            public ushort wTimeBetweenFFTsIn100ns;
            public ushort wResolutionBandwidthInHz;
            public GSM.SSpectrumSpec.FreqDetector.Type eFreqDetector;
            public GSM.SSpectrumSpec.TimeDetector.Type eTimeDetector;
            public short sMinPowerValueInDBm100;
            public double dTimeOfFirstFFTInSec;
            public uint dwCountOfBytes;
            public byte* pbBuffer;
        }
        public unsafe struct SChannelPowerResult
        {
            public uint dwCountOfChannels;
            public uint dwCountOfResultsPerChannel;
            public ushort wCountOfResultsPerGSMTimeSlot;
            public ushort wRMSLengthIn40ns;
            public short sMinPowerInDBm100;
            public double dStartTimeInSec;
            public uint dwCountOfBytes;
            public byte* pbBuffer;
        }
        public unsafe struct STimeSlotPowerClusterResult
        {
            public enum etTimeSlotType { TS_POWER_SLOT_TYPE_DB = 0, TS_POWER_SLOT_TYPE_TSC = 1, TS_POWER_SLOT_TYPE_INVALID = 3 }
            public unsafe struct STimeSlotPowerValuesResult
            {
                public byte bPower;
                public byte bOffsetToTotalPowerInDB10;
                public sbyte scTimeShiftIn100ns;
                public byte bSlotDistanceFromPrevTimeSlot;
            }
            public uint dwFrequencyIndex;
            public GSM.SMeasResult.STimeSlotPowerClusterResult.etTimeSlotType eTimeSlotType;
            public byte bTsc;
            public double dTimeOfFirstSlotInSec;
            public short sMinPowerInDBm100;
            public ushort wPowerRangeInDB100;
            public uint dwCountOfTimeSlotPowerValuesResult;
            public GSM.SMeasResult.STimeSlotPowerClusterResult.STimeSlotPowerValuesResult* ListTimeSlotPowerValuesResult;
            public byte bEstimatedSlotAlignment;
            public byte bEstimatedSlotAlignmentWeak;
        }
        public unsafe struct SDriftResult
        {
            public uint dwFrequencyIndex;
            public double dTimeOfMeasurementInSec;
            public uint dwIndicatorOfSCHInfo;
            public float fDriftInPpm;
            public float fDriftErrorInPpm;
            public bool bDriftIsOutOfSpec;
        }
        public uint dwPcTimeStampInMs;
        public ulong u64DeviceTimeInNs;
        public STSMxAttenuation* pTSMxAttenuation;
        public STimeBaseSynchronisation* pTimeBaseSynchronisation;
        public uint dwCountOfPowerResults;
        public GSM.SMeasResult.SPowerResult* ListPowerResults;
        public uint dwCountOfSCHInfoResults;
        public GSM.SMeasResult.SSCHInfoResult* ListSCHInfoResults;
        public uint dwCountOfCellIdentResults;
        public GSM.SMeasResult.SCellIdentResult* ListCellIdentResults;
        public uint* pdwScanCount;
        public bool bLastOfScan;
        public uint dwCountOfMeasurementRates;
        public SMeasurementRate* ListMeasurementRates;
        public GSM.SMeasResult.SDemodResult* pDemodResult;
        public uint dwCountOfPowerResultsOfFailedTrials;
        public GSM.SMeasResult.SPowerResult* ListPowerResultsOfFailedTrials;
        public uint dwCountOfExecutedMeasSpec;
        public GSM.SChannelMeasSpec* ListExecutedMeasSpec;
        public GSM.SMeasResult.SSpectrumResult* pSpectrumResult;
        public GSM.SMeasResult.SChannelPowerResult* pChannelPowerResult;
        public uint dwCountOfTimeSlotPowerClusterResult;
        public GSM.SMeasResult.STimeSlotPowerClusterResult* ListTimeSlotPowerClusterResult;
        public uint dwCountOfDriftResult;
        public GSM.SMeasResult.SDriftResult* ListDriftResult;
    }
    public unsafe struct SL3DecoderRequest
    {
        public uint dwBitCount;
        public byte* pbBitStream;
    }
    public unsafe struct SL3DecoderResult
    {
        public GSM.Pdu.Type ePDU;
        public uint dwStringLength;
        public sbyte* pcPduText;
    }

    /// <summary>The GSM result listener.</summary>
    public struct IResultDataProcessor
    {
        /// <summary>(ushort dwScannerDataId)</summary>
        public nint m_CB_RegisterScannerId;
        public nint m_CB_RemoveScannerId;
        /// <summary>(SMeasResult* pData)</summary>
        public nint m_CB_OnScannerDataMeasured;
    }

    public unsafe struct CViComGsmInterface
    {
        internal nint m_hImpl;
        private GsmScanner Impl { get { return NativeObject.Get<GsmScanner>(m_hImpl); } }

        public CViComBasicInterface* GetBasicInterface(CViComError* pError) { return (CViComBasicInterface*)Impl.Session.GetBasicInterface(pError); }
        public void GetChannelCountLimits(uint* pMinimum, uint* pMaximum, uint* pDefault, CViComError* pError) { *pMinimum = 1; *pMaximum = GsmScanner.MaxChannels; *pDefault = 1; Impl.Session.Check(pError); }
        /// <summary>Limits of the total power offset in dB/10.</summary>
        public void GetDemodThresholdLimits(int* pMinimum, int* pMaximum, int* pDefault, CViComError* pError) { *pMinimum = -200; *pMaximum = 0; *pDefault = 0; Impl.Session.Check(pError); }
        public void GetMeasRateLimits(uint* pMinimum, uint* pMaximum, uint* pDefault, CViComError* pError) { *pMinimum = 1; *pMaximum = 50000; *pDefault = 10000; Impl.Session.Check(pError); }
        public void SetConfiguration(SChannelSettings* pChannelSettings, SDemodulationSettings* pDemodulationSettings, SMeasurementDetails* pMeasurementDetails, CViComError* pError) { Impl.SetConfiguration(pChannelSettings, pDemodulationSettings, pMeasurementDetails, pError); }
        public void IssueDemodRequests(SDemodRequests* pRequests, CViComError* pError) { Impl.IssueDemodRequests(pRequests, pError); }
        /// <summary>The tables stay valid until the next GetSettings.</summary>
        public void GetSettings(SSettings* pSettings, CViComError* pError) { Impl.GetSettings(pSettings, pError); }
        /// <summary>The oldest result; valid until the next GetResult.</summary>
        public SMeasResult* GetResult(uint dwTimeOutInMs, CViComError* pError) { return (SMeasResult*)Impl.GetResult(dwTimeOutInMs, pError); }
        /// <summary>The PDU is read from the bit stream; the text stays valid until the next call.</summary>
        public void RetrieveTextForPDU(SL3DecoderRequest* pRequest, uint dwTimeOutInMs, SL3DecoderResult* pResult, CViComError* pError) { Impl.RetrieveTextForPDU(pRequest, pResult, pError); }
        public void RegisterResultDataListener(IResultDataProcessor* pListener, CViComError* pError) { Impl.RegisterResultDataListener(pListener, pError); }
        public void UnregisterResultDataListener(IResultDataProcessor* pListener, CViComError* pError) { Impl.UnregisterResultDataListener(pListener, pError); }
    }

    /// <summary>The GSM loader of each family.</summary>
    public unsafe struct ICViComTsmxLoaderGsm
    {
        internal nint m_hImpl;

        public static ICViComTsmxLoaderGsm* CreateTsmx() { return Create(Family.Tsmx); }
        public static ICViComTsmxLoaderGsm* CreateTsmw() { return Create(Family.Tsmw); }
        public static ICViComTsmxLoaderGsm* CreateTsme() { return Create(Family.Tsme); }

        private static ICViComTsmxLoaderGsm* Create(Family family)
        {
            return (ICViComTsmxLoaderGsm*)Session.Create(family, s => new GsmScanner(s), t => (nint)NativeObject.Create(t));
        }

        public CViComGsmInterface* GetInterface(CViComError* pError) { return (CViComGsmInterface*)NativeObject.Get<Session>(m_hImpl).GetInterface(pError); }
    }

    /// <summary>The scanner's GSM measurement.</summary>
    internal sealed unsafe class GsmScanner : TechnologyScanner
    {
        public const uint MaxChannels = 128;
        private SChannelSettings m_channel;
        private SDemodulationSettings m_demod;
        private SMeasurementDetails m_details;
        private readonly List<double> m_frequencies = new List<double>();
        private readonly List<SChannelMeasSpec> m_specs = new List<SChannelMeasSpec>();
        private readonly List<SDemodRequests.SDemodRequest> m_startRequests = new List<SDemodRequests.SDemodRequest>();
        private readonly List<L3Codec.Pending> m_pending = new List<L3Codec.Pending>();
        private readonly HashSet<uint> m_identified = new HashSet<uint>();
        private readonly Arena m_settingsMemory = new Arena();
        private readonly Arena m_textMemory = new Arena();
        private uint m_scans;
        private double m_startSec = -1;

        public GsmScanner(Session session) : base(session)
        {
            m_channel.dwFrontEndSelectionMask = 1;
            m_channel.bMaxNofScanners = 1;
            m_demod.dwFrontEndSelectionMask = 1;
            m_details.SpectrumSpec.wCountOfPowerValuesPerChannel = 50;
            m_details.SpectrumSpec.wCollectionTimeIn100us = 50;
            m_details.SpectrumSpec.eFreqDetector = SSpectrumSpec.FreqDetector.Type.PEAK;
            m_details.ChannelPowerSpec.wRMSLengthIn40ns = 900;
            m_details.ChannelPowerSpec.wCountOfResultsPerGSMTimeSlot = 16;
        }

        public new Session Session { get { return base.Session; } }
        public override Technology.Type Technology { get { return ViCom.Technology.Type.GSM; } }
        public override uint InterfaceNotFoundCode { get { return 12001; } }

        private static bool Fail(CViComError* pError, uint code, string text)
        {
            NativeObject.SetError(pError, code, text);
            return false;
        }

        private static bool CheckRequest(SDemodRequests.SDemodRequest* r, uint channels, CViComError* pError)
        {
            if (r->dwChannelIndex >= channels)
                return Fail(pError, 12026, "channel index " + r->dwChannelIndex + " out of range (count " + channels + ")");
            if (r->ePDU == Pdu.Type.UNKNOWN || !Enum.IsDefined(typeof(Pdu.Type), r->ePDU))
                return Fail(pError, 12030, "system information type " + r->ePDU + " can't be demodulated");
            if (r->eDemodulationMode < DemodMode.Type.ONCE || r->eDemodulationMode > DemodMode.Type.BTS_OLD_FORCE)
                return Fail(pError, 12031, "unknown demodulation mode " + r->eDemodulationMode);
            if (r->wRepetitionDelayIn100ms > 36000 || r->eDemodulationMode == DemodMode.Type.REPETITION && r->wRepetitionDelayIn100ms == 0)
                return Fail(pError, 12029, "repetition delay " + r->wRepetitionDelayIn100ms + " x 100 ms out of range 1..36000");
            return true;
        }

        private static bool CheckDetails(SMeasurementDetails* m, uint channels, CViComError* pError)
        {
            if (m->dwCount > channels)
                return Fail(pError, 12009, "measurement details count " + m->dwCount + " out of range 0.." + channels);
            HashSet<uint> seen = new HashSet<uint>();
            for (uint i = 0; i < m->dwCount; i++)
            {
                SChannelMeasSpec* s = &m->pTableOfChannelMeasSpec[i];
                if (s->dwFrequencyIndex >= channels)
                    return Fail(pError, 12011, "frequency index " + s->dwFrequencyIndex + " out of range (count " + channels + ")");
                if (!seen.Add(s->dwFrequencyIndex))
                    return Fail(pError, 12012, "frequency index " + s->dwFrequencyIndex + " occurs twice");
                if (s->bMEAS_CARRIER_TO_INTERFERENCE && !s->bMEAS_SCH)
                    return Fail(pError, 12038, "C/I on frequency index " + s->dwFrequencyIndex + " requires the SCH measurement");
            }
            if (m->SpectrumSpec.wCountOfPowerValuesPerChannel < 1 || m->SpectrumSpec.wCountOfPowerValuesPerChannel > 100)
                return Fail(pError, 12013, "power values per channel " + m->SpectrumSpec.wCountOfPowerValuesPerChannel + " out of range 1..100");
            if (m->SpectrumSpec.wCollectionTimeIn100us > 520)
                return Fail(pError, 12014, "collection time " + m->SpectrumSpec.wCollectionTimeIn100us + " x 100 us out of range 0..520");
            if (m->SpectrumSpec.eFreqDetector != SSpectrumSpec.FreqDetector.Type.PEAK)
                return Fail(pError, 12015, "frequency detector " + m->SpectrumSpec.eFreqDetector + " invalid");
            if (m->SpectrumSpec.eTimeDetector != SSpectrumSpec.TimeDetector.Type.RMS && m->SpectrumSpec.eTimeDetector != SSpectrumSpec.TimeDetector.Type.PEAK)
                return Fail(pError, 12016, "time detector " + m->SpectrumSpec.eTimeDetector + " invalid");
            if (m->ChannelPowerSpec.wRMSLengthIn40ns < 160 || m->ChannelPowerSpec.wRMSLengthIn40ns > 14425)
                return Fail(pError, 12017, "RMS length " + m->ChannelPowerSpec.wRMSLengthIn40ns + " x 40 ns out of range 160..14425");
            if (m->ChannelPowerSpec.wCountOfResultsPerGSMTimeSlot < 1 || m->ChannelPowerSpec.wCountOfResultsPerGSMTimeSlot > 50)
                return Fail(pError, 12018, "results per time slot " + m->ChannelPowerSpec.wCountOfResultsPerGSMTimeSlot + " out of range 1..50");
            return true;
        }

        public void SetConfiguration(SChannelSettings* c, SDemodulationSettings* d, SMeasurementDetails* m, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                if (c->dwCount == 0 || c->dwCount > MaxChannels)
                {
                    Fail(pError, 12003, "frequency count " + c->dwCount + " out of range 1.." + MaxChannels);
                    return;
                }
                for (uint i = 0; i < c->dwCount; i++)
                {
                    double hz = c->pTableOfFrequencySetting[i].dCenterFrequencyInHz;
                    if (hz < 400e6 || hz > 2e9)
                    {
                        Fail(pError, 12002, "frequency " + hz + " Hz out of range 400 MHz..2 GHz");
                        return;
                    }
                    if (i > 0 && hz <= c->pTableOfFrequencySetting[i - 1].dCenterFrequencyInHz)
                    {
                        Fail(pError, 12008, "frequency " + i + " not in ascending order");
                        return;
                    }
                }
                if (c->dwMeasRatePer1000Sec > 50000)
                {
                    Fail(pError, 12007, "measurement rate " + c->dwMeasRatePer1000Sec + " per 1000 s out of range 0..50000");
                    return;
                }
                if (d->lTotalPowerOffsetInDB10 < -200 || d->lTotalPowerOffsetInDB10 > 0)
                {
                    Fail(pError, 12023, "total power offset " + d->lTotalPowerOffsetInDB10 + " dB/10 out of range -200..0");
                    return;
                }
                if (!CheckDetails(m, c->dwCount, pError))
                    return;
                for (uint i = 0; i < d->sStartMeasurementRequests.dwCountOfRequests; i++)
                    if (!CheckRequest(&d->sStartMeasurementRequests.pDemodRequests[i], c->dwCount, pError))
                        return;
                m_frequencies.Clear();
                for (uint i = 0; i < c->dwCount; i++)
                    m_frequencies.Add(c->pTableOfFrequencySetting[i].dCenterFrequencyInHz);
                m_specs.Clear();
                for (uint i = 0; i < m->dwCount; i++)
                    m_specs.Add(m->pTableOfChannelMeasSpec[i]);
                m_startRequests.Clear();
                for (uint i = 0; i < d->sStartMeasurementRequests.dwCountOfRequests; i++)
                    m_startRequests.Add(d->sStartMeasurementRequests.pDemodRequests[i]);
                m_channel = *c;
                m_channel.pTableOfFrequencySetting = null;
                m_demod = *d;
                m_demod.sStartMeasurementRequests = new SDemodRequests();
                m_details = *m;
                m_details.pTableOfChannelMeasSpec = null;
            }
        }

        public void IssueDemodRequests(SDemodRequests* pRequests, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                if (m_frequencies.Count == 0)
                {
                    Fail(pError, 12035, "demodulation requests need settings first");
                    return;
                }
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
            m_pending.Add(new L3Codec.Pending(r->dwChannelIndex, (int)r->ePDU, r->eDemodulationMode == DemodMode.Type.REPETITION ? r->wRepetitionDelayIn100ms * 100 : 0, 0));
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
                s->MeasurementDetails = m_details;
                s->MeasurementDetails.dwCount = (uint)m_specs.Count;
                s->MeasurementDetails.pTableOfChannelMeasSpec = (SChannelMeasSpec*)m_settingsMemory.Alloc(m_specs.Count * sizeof(SChannelMeasSpec));
                for (int i = 0; i < m_specs.Count; i++)
                    s->MeasurementDetails.pTableOfChannelMeasSpec[i] = m_specs[i];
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
                int pdu = pRequest->pbBitStream != null && pRequest->dwBitCount >= 8 ? pRequest->pbBitStream[0] : -1;
                if (pdu >= 0 && !Enum.IsDefined(typeof(Pdu.Type), pdu))
                {
                    Fail(pError, 12020, "unknown system information type " + pdu);
                    return;
                }
                string text = L3Codec.Decode(pRequest->pbBitStream, pRequest->dwBitCount, pdu, ((Pdu.Type)pdu).ToString(), "MCC", "MNC", "LAC", "CI", pError, 12022, 12019);
                if (text == null)
                    return;
                pResult->ePDU = (Pdu.Type)pdu;
                pResult->dwStringLength = (uint)text.Length;
                pResult->pcPduText = m_textMemory.String(text);
            }
        }

        public override bool Prepare(List<KeyValuePair<SMessage.MessageType.Type, string>> messages, CViComError* pError)
        {
            if (m_frequencies.Count == 0)
                return Fail(pError, 12039, "no frequency table set");
            SDemodRequests.SDemodRequest[] start = m_startRequests.ToArray();
            fixed (SDemodRequests.SDemodRequest* p = start)
                for (int i = 0; i < start.Length; i++)
                    Add(&p[i]);
            m_identified.Clear();
            m_scans = 0;
            m_startSec = -1;
            messages.Add(new KeyValuePair<SMessage.MessageType.Type, string>(SMessage.MessageType.Type.INFO,
                "GSM: " + m_frequencies.Count + " channels, a scan every " + CycleTimeMs + " ms"));
            return true;
        }

        /// <summary>A scan over every channel per cycle (default 10 per second).</summary>
        public override int CycleTimeMs
        {
            get { return (int)Math.Max(5, 1000000.0 / (m_channel.dwMeasRatePer1000Sec == 0 ? 10000 : m_channel.dwMeasRatePer1000Sec)); }
        }

        /// <summary>The spec of a channel: its entry of the measurement details, else the defaults (SCH and C/I).</summary>
        private SChannelMeasSpec Spec(int channel)
        {
            foreach (SChannelMeasSpec s in m_specs)
                if (s.dwFrequencyIndex == channel)
                    return s;
            SChannelMeasSpec d = new SChannelMeasSpec();
            d.dwFrequencyIndex = (uint)channel;
            d.bMEAS_SCH = true;
            d.bMEAS_CARRIER_TO_INTERFERENCE = true;
            return d;
        }

        public override void* Measure(ulong u64DeviceTimeIn40ns, uint dwPcTimeStampInMs)
        {
            double sec = u64DeviceTimeIn40ns * 40e-9;
            if (m_startSec < 0)
                m_startSec = sec;
            m_scans++;
            int n = m_frequencies.Count;
            Arena a = new Arena();
            SMeasResult* r = (SMeasResult*)a.Alloc(sizeof(SMeasResult));
            r->dwPcTimeStampInMs = dwPcTimeStampInMs;
            r->u64DeviceTimeInNs = u64DeviceTimeIn40ns * 40;
            r->pdwScanCount = (uint*)a.Alloc(sizeof(uint));
            *r->pdwScanCount = m_scans;
            r->bLastOfScan = true;
            r->ListPowerResults = (SMeasResult.SPowerResult*)a.Alloc(2 * n * sizeof(SMeasResult.SPowerResult));
            r->ListSCHInfoResults = (SMeasResult.SSCHInfoResult*)a.Alloc(n * sizeof(SMeasResult.SSCHInfoResult));
            r->ListCellIdentResults = (SMeasResult.SCellIdentResult*)a.Alloc(n * sizeof(SMeasResult.SCellIdentResult));
            r->ListPowerResultsOfFailedTrials = (SMeasResult.SPowerResult*)a.Alloc(n * sizeof(SMeasResult.SPowerResult));
            r->ListExecutedMeasSpec = (SChannelMeasSpec*)a.Alloc(n * sizeof(SChannelMeasSpec));
            uint frame = (uint)(sec / 4.615e-3) % 2715648;
            List<ushort> codes = new List<ushort>();
            for (int ch = 0; ch < n; ch++)
            {
                double hz = m_frequencies[ch];
                SChannelMeasSpec spec = Spec(ch);
                r->ListExecutedMeasSpec[r->dwCountOfExecutedMeasSpec++] = spec;
                double slot = sec + ch * 577e-6;
                double power = Scanner.PowerInBand(hz, 200e3, 7) + (Session.Random.NextDouble() - 0.5) * 0.5;
                SMeasResult.SPowerResult* p = &r->ListPowerResults[r->dwCountOfPowerResults++];
                p->dTimeOfSlotInSec = slot;
                p->dwFrequencyIndex = (uint)ch;
                p->eMeasType = SMeasResult.SPowerResult.etMeasType.MEASTYPE_POWCH;
                p->eMeasMode = SMeasResult.SPowerResult.etMeasMode.MEASMODE_ETS;
                p->sPowerInDBm100 = (short)Math.Round(power * 100);
                List<Emitter> cells = WCDMA.WcdmaScanner.Cells(hz, 150e3, 300e3, 100e3);
                Emitter cell = cells.Count > 0 ? cells[0] : null;
                // what the channel holds besides the cell: noise and interferers
                double rest = Math.Pow(10, Scanner.PowerInBand(hz, 200e3, 7) / 10) - (cell == null ? 0 : Math.Pow(10, cell.dPowerInDBm / 10));
                double noise = 10 * Math.Log10(Math.Max(rest, Math.Pow(10, (-174 + 7 + 10 * Math.Log10(200e3)) / 10)));
                bool decodable = cell != null && cell.dPowerInDBm > -105;
                if (!decodable || !spec.bMEAS_SCH)
                {
                    if (spec.bMEAS_REPORT_FAILED_TRIALS)
                    {
                        SMeasResult.SPowerResult* f = &r->ListPowerResultsOfFailedTrials[r->dwCountOfPowerResultsOfFailedTrials++];
                        *f = *p;
                        f->eMeasMode = SMeasResult.SPowerResult.etMeasMode.MEASMODE_FAILED_TRIALS;
                    }
                    continue;
                }
                ushort bsic = WCDMA.WcdmaScanner.Code(cell, 64);
                codes.Add((ushort)(ch + 1));
                SMeasResult.SSCHInfoResult* sch = &r->ListSCHInfoResults[r->dwCountOfSCHInfoResults++];
                sch->dTimeOfSlotInSec = slot;
                sch->dwFrequencyIndex = (uint)ch;
                sch->dwIndicatorOfSCHInfo = sch->dwIndicatorOfFirstSCHInfo = (uint)ch + 1;
                sch->wBSIC = bsic;
                sch->dwGSMFrameNumber = frame;
                SMeasResult.SPowerResult* ps = &r->ListPowerResults[r->dwCountOfPowerResults++];
                *ps = *p;
                ps->eMeasType = SMeasResult.SPowerResult.etMeasType.MEASTYPE_POWSCH;
                ps->eMeasMode = SMeasResult.SPowerResult.etMeasMode.MEASMODE_DEMOD;
                ps->dwIndicatorOfSCHInfo = sch->dwIndicatorOfSCHInfo;
                ps->bTotalPowerOffsetInDB10 = (byte)(-m_demod.lTotalPowerOffsetInDB10);
                if (spec.bMEAS_CARRIER_TO_INTERFERENCE)
                {
                    ps->psCarrierToInterferenceInDB100 = (short*)a.Alloc(sizeof(short));
                    *ps->psCarrierToInterferenceInDB100 = (short)Math.Round(Math.Min(300, cell.dPowerInDBm - noise) * 100);
                }
                if (m_identified.Contains((uint)ch))
                {
                    SMeasResult.SCellIdentResult* id = &r->ListCellIdentResults[r->dwCountOfCellIdentResults++];
                    uint ci;
                    L3Codec.Identity(cell, &id->wMCC, &id->wMNC, &id->wLAC, &ci);
                    id->wCI = (ushort)ci;
                    id->dTimeOfSlotInSec = slot;
                    id->dwFrequencyIndex = (uint)ch;
                    id->dwIndicator = sch->dwIndicatorOfSCHInfo;
                    sch->dwIndicatorOfCellIdent = id->dwIndicator;
                }
                if (spec.bMEAS_SPECTRUM && r->pSpectrumResult == null)
                    r->pSpectrumResult = Spectrum(a, hz, slot);
                if (spec.bMEAS_CHANNEL_POWER && r->pChannelPowerResult == null)
                    r->pChannelPowerResult = ChannelPower(a, hz, slot);
            }
            for (int ch = 0; ch < n && r->pDemodResult == null; ch++)
            {
                L3Codec.Pending due = L3Codec.Due(m_pending, (uint)ch, codes.Contains((ushort)(ch + 1)) ? new List<ushort> { (ushort)(ch + 1) } : new List<ushort>(), dwPcTimeStampInMs);
                if (due == null)
                    continue;
                Emitter cell = WCDMA.WcdmaScanner.Cells(m_frequencies[ch], 150e3, 300e3, 100e3)[0];
                SMeasResult.SDemodResult* d = r->pDemodResult = (SMeasResult.SDemodResult*)a.Alloc(sizeof(SMeasResult.SDemodResult));
                d->dwFrequencyIndex = (uint)ch;
                d->dwIndicatorOfSCHInfo = (uint)ch + 1;
                d->eDemodStatus = SMeasResult.SDemodResult.etDemodStatus.DEMOD_STATUS_SUCCESS;
                d->eBcchType = SMeasResult.SDemodResult.etBcchType.BCCHTYPE_NORMAL;
                d->wBCCHAccumulationCount = 1;
                d->dwFrameNumber = frame;
                d->ePDU = (Pdu.Type)due.Pdu;
                d->pbBitStream = L3Codec.Encode(a, due.Pdu, cell, &d->dwBitCount);
                if (due.Pdu == (int)Pdu.Type.SITYPE_3 || due.Pdu == (int)Pdu.Type.SITYPE_4)
                    m_identified.Add((uint)ch);
            }
            r->dwCountOfMeasurementRates = 1;
            r->ListMeasurementRates = a.TotalRate(m_scans, m_startSec, sec);
            return a.Keep(r);
        }

        /// <summary>Power values across the channel, in dB above the minimum.</summary>
        private SMeasResult.SSpectrumResult* Spectrum(Arena a, double hz, double slot)
        {
            SSpectrumSpec spec = m_details.SpectrumSpec;
            int count = spec.wCountOfPowerValuesPerChannel;
            SMeasResult.SSpectrumResult* s = (SMeasResult.SSpectrumResult*)a.Alloc(sizeof(SMeasResult.SSpectrumResult));
            s->wSubSpectrumCount = 1;
            s->wCountOfPowerValuesPerChannel = s->wCountOfPowerValuesPerSubSpec = (ushort)count;
            s->wCountOfFFTsPerSubSpectrum = s->wCountOfFFTsInLastSubSpectrum = (ushort)Math.Max(1, (int)spec.wCollectionTimeIn100us);
            s->wTimeBetweenFFTsIn100ns = 1000;
            s->wResolutionBandwidthInHz = (ushort)(200000 / count);
            s->eFreqDetector = spec.eFreqDetector;
            s->eTimeDetector = spec.eTimeDetector;
            s->dTimeOfFirstFFTInSec = slot;
            double[] p = new double[count];
            double min = double.MaxValue;
            for (int i = 0; i < count; i++)
            {
                p[i] = Scanner.PowerInBand(hz - 100e3 + (i + 0.5) * 200e3 / count, 200e3 / count, 7);
                min = Math.Min(min, p[i]);
            }
            s->sMinPowerValueInDBm100 = (short)Math.Round(min * 100);
            s->dwCountOfBytes = (uint)count;
            s->pbBuffer = (byte*)a.Alloc(count);
            for (int i = 0; i < count; i++)
                s->pbBuffer[i] = (byte)Math.Min(255, Math.Round(p[i] - min));
            return s;
        }

        /// <summary>RMS powers of the 8 time slots, in dB above the minimum.</summary>
        private SMeasResult.SChannelPowerResult* ChannelPower(Arena a, double hz, double slot)
        {
            SChannelPowerSpec spec = m_details.ChannelPowerSpec;
            int count = 8 * spec.wCountOfResultsPerGSMTimeSlot;
            SMeasResult.SChannelPowerResult* c = (SMeasResult.SChannelPowerResult*)a.Alloc(sizeof(SMeasResult.SChannelPowerResult));
            c->dwCountOfChannels = 1;
            c->dwCountOfResultsPerChannel = (uint)count;
            c->wCountOfResultsPerGSMTimeSlot = spec.wCountOfResultsPerGSMTimeSlot;
            c->wRMSLengthIn40ns = spec.wRMSLengthIn40ns;
            double p = Scanner.PowerInBand(hz, 200e3, 7);
            c->sMinPowerInDBm100 = (short)Math.Round((p - 3) * 100);
            c->dStartTimeInSec = slot;
            c->dwCountOfBytes = (uint)count;
            c->pbBuffer = (byte*)a.Alloc(count);
            for (int i = 0; i < count; i++)
                c->pbBuffer[i] = (byte)Math.Round(3 + (Session.Random.NextDouble() - 0.5) * 2);
            return c;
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

        /// <summary>Device time, then per power result its frequency index and power (little-endian).</summary>
        public override byte[] RawBytes(void* pResult)
        {
            SMeasResult* r = (SMeasResult*)pResult;
            byte[] b = new byte[8 + 4 * r->dwCountOfPowerResults];
            BitConverter.GetBytes(r->u64DeviceTimeInNs).CopyTo(b, 0);
            for (int i = 0; i < r->dwCountOfPowerResults; i++)
            {
                BitConverter.GetBytes((ushort)r->ListPowerResults[i].dwFrequencyIndex).CopyTo(b, 8 + 4 * i);
                BitConverter.GetBytes(r->ListPowerResults[i].sPowerInDBm100).CopyTo(b, 10 + 4 * i);
            }
            return b;
        }
    }
}
