// Stand-in for the vendor's native ViCom layer, WIMAX technology (namespace VelreFen.ViCom.WIMAX):
// its types as the wrapper reaches them (see Core.cs for how they are built), its loader and
// interface objects, and the scanner's WIMAX measurement: the base stations on the air
// (StandIn.Scanner.Emitters as wide as a channel's nominal bandwidth) with their preambles, CIRs and
// CINR, the frame prefix, and demodulated MAC messages (coded by WCDMA.cs's L3Codec), which
// RetrieveTextForPDU decodes to text and, for DL-MAP, DCD and UCD, to their structures. Own code,
// written from the wrapper's callers.
using System;
using System.Collections.Generic;
using VelreFen.ViCom.StandIn;

namespace VelreFen.ViCom.WIMAX
{
    /// <summary>
    /// The interop structs mirror the native layouts, while the interface struct and loader reach a
    /// WimaxScanner through its handle. SetConfiguration checks the whole channel table, CINR
    /// threshold and start requests before copying any of them, so a rejected call leaves the
    /// earlier settings in place; IssueDemodRequests and Prepare then turn requests into pending
    /// L3Codec entries, and a CHANNEL_RESET request drops that channel's entries. Prepare must
    /// succeed before Measure, which takes the channels in turn and would divide by a zero channel
    /// count otherwise. Measure takes the cell list from the WCDMA scanner's helper and computes
    /// each cell's CINR against the rest of the in-band power or the noise floor, whichever is
    /// larger. A cell whose CINR clears the threshold brings a frame prefix and can receive a due
    /// demodulation; each result lives in its own Arena until FreeResult, whereas GetSettings
    /// tables and decoded texts each last until the next call of the same kind.
    /// </summary>
    public unsafe struct SFrequencySetting
    {
        public unsafe struct BandWidth
        {
            public enum Type { MHZ_3_5 = 3500000, MHZ_5 = 5000000, MHZ_7 = 7000000, MHZ_8_75 = 8750000, MHZ_10 = 10000000, }
        }
        public unsafe struct FftSize
        {
            public enum Type { BIN_128 = 128, BIN_512 = 512, BIN_1024 = 1024, BIN_2048 = 2048, ALL = 3712, }
        }
        public unsafe struct CpRatio
        {
            public enum Type { RATIO_1_BY_4 = 4, RATIO_1_BY_8 = 8, RATIO_1_BY_16 = 16, RATIO_1_BY_32 = 32, RATIO_1_BY_ALL = 60, }
        }
        public unsafe struct FrameRate
        {
            public enum Type { HZ_50 = 50, HZ_80 = 80, HZ_100 = 100, HZ_125 = 125, HZ_200 = 200, HZ_250 = 250, HZ_400 = 400, HZ_500 = 500, }
        }
        public double dFreqInHz;
        public uint dwNomBandWidthInHz;
        public uint dwFftSizeMask;
        public uint dwCpRatioMask;
        public uint dwFrameRateRangeMinInHz;
        public uint dwFrameRateRangeMaxInHz;
        public byte bGpsPpsSync;
        public byte bUseForRecSync;
        public double dFrameDelayToPpsInSec;
        public uint dwSyncTrialsPer1000Sec;
        public uint dwTraceMeasPer1000Sec;
    }
    public unsafe struct SChannelSettings
    {
        public uint dwCount;
        public uint dwFrontEndSelectionMask;
        public WIMAX.SFrequencySetting* pTableOfFrequencySetting;
    }
    public unsafe struct Pdu
    {
        public enum Type { UCD = 0, DCD = 1, DL_MAP = 2, UL_MAP = 3, RNG_RSP = 5, REG_RSP = 7, MOB_NBR_ADV = 53, MOB_BSHO_REQ = 56, MOB_BSHO_RSP = 58, MOB_PAG_ADV = 61, UNKNOWN = (-1), }
    }
    public unsafe struct DemodMode
    {
        public enum Type { ONCE = 0, ON_CMD = 1, REPETITION = 2, BTS = 3, CHANNEL_RESET = 6, }
    }
    public unsafe struct SDemodRequests
    {
        public unsafe struct SDemodRequest
        {
            public uint dwChannelIndex;
            public WIMAX.Pdu.Type ePDU;
            public WIMAX.DemodMode.Type eDemodulationMode;
            public uint dwRepetitionTimeOutInMs;
            public uint dwBtsId;
        }
        public uint dwCountOfRequests;
        public WIMAX.SDemodRequests.SDemodRequest* pDemodRequests;
    }
    public unsafe struct SDemodulationSettings
    {
        public short sCINRThresholdInDB100;
        public uint dwFrontEndSelectionMask;
        public WIMAX.SDemodRequests sStartMeasurementRequests;
    }
    public unsafe struct SSettings
    {
        public uint dwReceiverIndex;
        public SResultBufferDepth ResultBufferDepth;
        public WIMAX.SChannelSettings ChannelSettings;
        public WIMAX.SDemodulationSettings DemodulationSettings;
    }
    public unsafe struct SMeasResult
    {
        public unsafe struct SSegmentMeas
        {
            public byte bPreambleIndex;
            public byte bSegment;
            public byte bIdCell;
            public uint dwCirIndex;
        }
        public unsafe struct SCir
        {
            public unsafe struct SPowerDelayProfile
            {
                public unsafe struct SPowerDelayProfileValues
                {
                    public uint dwCountOfValues;
                    public short* psValuesInDBm100;
                }
                public float fInbandPowerInDBm;
                public float fAggregatePowerInDBm;
                public double dCINR;
                public float fNoiseFloorInDBm;
                public float fSamplingTimeInSec;
                public WIMAX.SMeasResult.SCir.SPowerDelayProfile.SPowerDelayProfileValues PowerDelayProfileValues;
            }
            public unsafe struct SPeak
            {
                public float fInbandPowerInDBm;
                public float fPeakPowerInDBm;
                public short sDopplerInHz;
                public float fDelayInSec;
            }
            public uint dwPcTimeStampInMs;
            public ulong u64DeviceTimeInNs;
            public WIMAX.SMeasResult.SCir.SPowerDelayProfile* pPowerDelayProfile;
            public uint dwCountOfPeaks;
            public WIMAX.SMeasResult.SCir.SPeak* ListOfPeaks;
        }
        public unsafe struct SDlfp
        {
            public byte bSubchannelGroups;
            public byte bRepetitionCoding;
            public byte bDlmapCoding;
            public byte bDlmapLength;
        }
        public unsafe struct SDemodResult
        {
            public uint dwChannelIndex;
            public uint dwTimeStampInMs;
            public uint dwBtsId;
            public byte bPreambleIndex;
            public byte bSegment;
            public uint dwCountOfBaseStationID;
            public byte* barBaseStationID;
            public byte bSectorID;
            public uint dwOperatorID;
            public WIMAX.Pdu.Type ePDU;
            public uint dwFlags;
            public uint dwBitCount;
            public byte* pbBitStream;
            public ulong u64ArrivalTimeInNs;
        }
        public uint dwChannelIndex;
        public uint dwPcTimeStampInMs;
        public double dCenterFreqInHz;
        public uint dwNomBandwidthInHz;
        public uint dwFftSize;
        public uint dwCpRatio;
        public uint dwFrameRateInHz;
        public uint dwCountOfSegmentMeas;
        public WIMAX.SMeasResult.SSegmentMeas* ListOfSegmentMeas;
        public uint dwCountOfCirs;
        public WIMAX.SMeasResult.SCir* ListOfCirs;
        public WIMAX.SMeasResult.SDlfp* pDlfp;
        public WIMAX.SMeasResult.SDemodResult* pDemodResult;
        public uint dwCountOfMeasurementRates;
        public SMeasurementRate* ListMeasurementRates;
    }
    public unsafe struct SL3DecoderRequest
    {
        public WIMAX.Pdu.Type ePDU;
        public uint dwFlags;
        public uint dwBitCount;
        public byte* pbBitStream;
    }
    public unsafe struct SL3DecoderResult
    {
        public unsafe struct STlv
        {
            public unsafe struct SDownlinkBurstProfile
            {
                public byte bDIUC;
                public WIMAX.SL3DecoderResult.STlv* pTlv;
            }
            public unsafe struct SUplinkBurstProfile
            {
                public byte bUIUC;
                public WIMAX.SL3DecoderResult.STlv* pTlv;
            }
            public byte bType;
            public sbyte* szType;
            public uint dwLength;
            public byte* pValue;
            public sbyte* szValue;
        }
        public unsafe struct SDlmap
        {
            public unsafe struct SDlmapIE
            {
                public unsafe struct SIEBurstProfile
                {
                    public byte bSymbolOffset;
                    public byte bSubchannelOffset;
                    public byte bBoosting;
                    public byte bNoOfDLSymbols;
                    public byte bNoOfSubchannels;
                    public byte bRepetitionCoding;
                }
                public unsafe struct UIE
                {
                    public WIMAX.SL3DecoderResult.SDlmap.SDlmapIE.SIEBurstProfile burst;
                }
                public byte bDIUC;
                public WIMAX.SL3DecoderResult.SDlmap.SDlmapIE.UIE uIE;
            }
            public uint dwCountOfBaseStationID;
            public byte* barBaseStationID;
            public byte bSectorID;
            public uint dwOperatorID;
            public byte bFrameDuration;
            public uint dwFrameNumber;
            public byte bDCDCount;
            public byte bNoOfDLSymbols;
            public byte bNoOfIEs;
            public uint dwCountOfDlmapIEs;
            public WIMAX.SL3DecoderResult.SDlmap.SDlmapIE* ListOfDlmapIEs;
        }
        public unsafe struct SUlmap
        {
            public unsafe struct SUlmapIE
            {
                public unsafe struct SIERanging
                {
                    public byte bSymbolOffset;
                    public byte bSubchannelOffset;
                    public byte bNoOfULSymbols;
                    public byte bNoOfSubchannels;
                    public byte bRangingMethod;
                    public byte bDedicatedRangingIndicator;
                }
                public unsafe struct UIE
                {
                    public WIMAX.SL3DecoderResult.SUlmap.SUlmapIE.SIERanging ranging;
                }
                public byte bUIUC;
                public WIMAX.SL3DecoderResult.SUlmap.SUlmapIE.UIE uIE;
            }
            public byte bUCDCount;
            public uint dwAllocationStartTime;
            public byte bNoOfULSymbols;
            public uint dwCountOfUlmapIEs;
            public WIMAX.SL3DecoderResult.SUlmap.SUlmapIE* ListOfUlmapIEs;
        }
        public unsafe struct SDcd
        {
            public byte bConfigurationChangeCount;
            public uint dwCountOfTlvs;
            public WIMAX.SL3DecoderResult.STlv* ListOfTlvs;
        }
        public unsafe struct SUcd
        {
            public byte bConfigurationChangeCount;
            public byte bRangingBackoffStart;
            public byte bRangingBackoffEnd;
            public byte bRequestBackoffStart;
            public byte bRequestBackoffEnd;
            public uint dwCountOfTlvs;
            public WIMAX.SL3DecoderResult.STlv* ListOfTlvs;
        }
        public unsafe struct SRngRsp
        {
            public uint dwCountOfTlvs;
            public WIMAX.SL3DecoderResult.STlv* ListOfTlvs;
        }
        public unsafe struct SRegRsp
        {
            public byte bResponse;
            public uint dwCountOfTlvs;
            public WIMAX.SL3DecoderResult.STlv* ListOfTlvs;
        }
        public unsafe struct SMobNbrAdv
        {
            public unsafe struct SNeighbor
            {
                public byte bLength;
                public byte bPhyProfileID;
                public byte bFAIndex;
                public byte bBsEirp;
                public uint dwNeighborBSID;
                public byte bPreambleIndex;
                public byte bHOProcessOptimization;
                public byte bSchedulingServiceSupported;
                public byte bDCDConfigurationChangeCount;
                public byte bUCDConfigurationChangeCount;
                public uint dwCountOfTlvs;
                public WIMAX.SL3DecoderResult.STlv* ListOfTlvs;
            }
            public byte bSkipBitmap;
            public uint dwOperatorID;
            public byte bConfigurationChangeCount;
            public byte bFragmentationIndex;
            public byte bTotalFragmentation;
            public byte bNNeighbors;
            public uint dwCountOfNeighbors;
            public WIMAX.SL3DecoderResult.SMobNbrAdv.SNeighbor* ListOfNeighbors;
        }
        public unsafe struct SRecommended
        {
            public uint dwCountOfNeighborBSID;
            public byte* barNeighborBSID;
            public byte bPreambleOrSubchannelIndex;
        }
        public unsafe struct SCID
        {
            public ushort wID;
        }
        public unsafe struct SSAID
        {
            public ushort wID;
        }
        public unsafe struct SNewBS
        {
            public uint dwCountOfNeighborBSID;
            public byte* barNeighborBSID;
            public byte bTempBSID;
        }
        public unsafe struct SCurrentBS
        {
            public byte bTempBSID;
        }
        public unsafe struct UBSHO
        {
            public unsafe struct SMode0
            {
                public uint dwCountOfRecommended;
                public WIMAX.SL3DecoderResult.SRecommended* ListOfRecommended;
            }
            public unsafe struct SMode1
            {
                public byte bTempBSID;
                public uint dwCountOfCIDs;
                public WIMAX.SL3DecoderResult.SCID* ListOfCIDs;
                public uint dwCountOfSAIDs;
                public WIMAX.SL3DecoderResult.SSAID* ListOfSAIDs;
            }
            public unsafe struct SMode2
            {
                public byte bTempBSID;
            }
            public unsafe struct SMode3
            {
                public uint dwCountOfNewBSs;
                public WIMAX.SL3DecoderResult.SNewBS* ListOfNewBSs;
                public uint dwCountOfCurrentBSs;
                public WIMAX.SL3DecoderResult.SCurrentBS* ListOfCurrentBSs;
                public uint dwCountOfCIDs;
                public WIMAX.SL3DecoderResult.SCID* ListOfCIDs;
                public uint dwCountOfSAIDs;
                public WIMAX.SL3DecoderResult.SSAID* ListOfSAIDs;
            }
            public unsafe struct SMode4
            {
                public uint dwCountOfNewBSs;
                public WIMAX.SL3DecoderResult.SNewBS* ListOfNewBSs;
                public uint dwCountOfCurrentBSs;
                public WIMAX.SL3DecoderResult.SCurrentBS* ListOfCurrentBSs;
            }
            public unsafe struct SMode5
            {
                public uint dwCountOfCIDs;
                public WIMAX.SL3DecoderResult.SCID* ListOfCIDs;
                public uint dwCountOfSAIDs;
                public WIMAX.SL3DecoderResult.SSAID* ListOfSAIDs;
                public uint dwCountOfNewBSs;
                public WIMAX.SL3DecoderResult.SNewBS* ListOfNewBSs;
                public uint dwCountOfCurrentBSs;
                public WIMAX.SL3DecoderResult.SCurrentBS* ListOfCurrentBSs;
            }
            public unsafe struct SMode6
            {
                public uint dwCountOfNewBSs;
                public WIMAX.SL3DecoderResult.SNewBS* ListOfNewBSs;
                public uint dwCountOfCIDs;
                public WIMAX.SL3DecoderResult.SCID* ListOfCIDs;
                public uint dwCountOfSAIDs;
                public WIMAX.SL3DecoderResult.SSAID* ListOfSAIDs;
                public uint dwCountOfCurrentBSs;
                public WIMAX.SL3DecoderResult.SCurrentBS* ListOfCurrentBSs;
            }
            public WIMAX.SL3DecoderResult.UBSHO.SMode0 mode0;
            public WIMAX.SL3DecoderResult.UBSHO.SMode1 mode1;
            public WIMAX.SL3DecoderResult.UBSHO.SMode2 mode2;
            public WIMAX.SL3DecoderResult.UBSHO.SMode3 mode3;
            public WIMAX.SL3DecoderResult.UBSHO.SMode4 mode4;
            public WIMAX.SL3DecoderResult.UBSHO.SMode5 mode5;
            public WIMAX.SL3DecoderResult.UBSHO.SMode6 mode6;
        }
        public unsafe struct SMobBsho
        {
            public byte bMode;
            public WIMAX.SL3DecoderResult.UBSHO uBsho;
            public uint dwCountOfTlvs;
            public WIMAX.SL3DecoderResult.STlv* ListOfTlvs;
        }
        public unsafe struct SMobPagAdv
        {
            public unsafe struct SPagingGroupID
            {
                public ushort wID;
            }
            public unsafe struct SMsMac
            {
                public uint dwMacHash;
                public byte bActionCode;
            }
            public uint dwCountOfPagingGroupIDs;
            public WIMAX.SL3DecoderResult.SMobPagAdv.SPagingGroupID* ListOfPagingGroupIDs;
            public uint dwCountOfMsMacs;
            public WIMAX.SL3DecoderResult.SMobPagAdv.SMsMac* ListOfMsMacs;
            public uint dwCountOfTlvs;
            public WIMAX.SL3DecoderResult.STlv* ListOfTlvs;
        }
        public WIMAX.Pdu.Type ePDU;
        public uint dwStringLength;
        public sbyte* pcPduText;
        public WIMAX.SL3DecoderResult.SDlmap* pDlmap;
        public WIMAX.SL3DecoderResult.SUlmap* pUlmap;
        public WIMAX.SL3DecoderResult.SDcd* pDcd;
        public WIMAX.SL3DecoderResult.SUcd* pUcd;
        public WIMAX.SL3DecoderResult.SRngRsp* pRngRsp;
        public WIMAX.SL3DecoderResult.SRegRsp* pRegRsp;
        public WIMAX.SL3DecoderResult.SMobNbrAdv* pMobNbrAdv;
        public WIMAX.SL3DecoderResult.SMobBsho* pMobBshoReq;
        public WIMAX.SL3DecoderResult.SMobBsho* pMobBshoRsp;
        public WIMAX.SL3DecoderResult.SMobPagAdv* pMobPagAdv;
    }

    /// <summary>The WIMAX result listener.</summary>
    public struct CViComWimaxInterfaceDataProcessor
    {
        /// <summary>(ushort dwScannerDataId)</summary>
        public nint m_CB_RegisterScannerId;
        public nint m_CB_RemoveScannerId;
        /// <summary>(SMeasResult* pData)</summary>
        public nint m_CB_OnScannerDataMeasured;
    }

    public unsafe struct CViComWimaxInterface
    {
        internal nint m_hImpl;
        private WimaxScanner Impl { get { return NativeObject.Get<WimaxScanner>(m_hImpl); } }

        public CViComBasicInterface* GetBasicInterface(CViComError* pError) { return (CViComBasicInterface*)Impl.Session.GetBasicInterface(pError); }
        public void GetChannelCountLimits(uint* pMinimum, uint* pMaximum, uint* pDefault, CViComError* pError) { *pMinimum = 1; *pMaximum = WimaxScanner.MaxChannels; *pDefault = 1; Impl.Session.Check(pError); }
        public void GetMeasRateLimits(uint* pMinimum, uint* pMaximum, uint* pDefault, CViComError* pError) { *pMinimum = 0; *pMaximum = 100000; *pDefault = 1000; Impl.Session.Check(pError); }
        /// <summary>Limits of the CINR threshold in dB/100.</summary>
        public void GetDemodThresholdLimits(int* pMinimum, int* pMaximum, int* pDefault, CViComError* pError) { *pMinimum = -1000; *pMaximum = 3000; *pDefault = 0; Impl.Session.Check(pError); }
        public void SetConfiguration(SChannelSettings* pChannelSettings, SDemodulationSettings* pDemodulationSettings, CViComError* pError) { Impl.SetConfiguration(pChannelSettings, pDemodulationSettings, pError); }
        public void IssueDemodRequests(SDemodRequests* pRequests, CViComError* pError) { Impl.IssueDemodRequests(pRequests, pError); }
        /// <summary>The tables stay valid until the next GetSettings.</summary>
        public void GetSettings(SSettings* pSettings, CViComError* pError) { Impl.GetSettings(pSettings, pError); }
        /// <summary>The oldest result; valid until the next GetResult.</summary>
        public SMeasResult* GetResult(uint dwTimeOutInMs, CViComError* pError) { return (SMeasResult*)Impl.GetResult(dwTimeOutInMs, pError); }
        /// <summary>The text and structures stay valid until the next call.</summary>
        public void RetrieveTextForPDU(SL3DecoderRequest* pRequest, uint dwTimeOutInMs, SL3DecoderResult* pResult, CViComError* pError) { Impl.RetrieveTextForPDU(pRequest, pResult, pError); }
        public void RegisterResultDataListener(CViComWimaxInterfaceDataProcessor* pListener, CViComError* pError) { Impl.RegisterResultDataListener(pListener, pError); }
        public void UnregisterResultDataListener(CViComWimaxInterfaceDataProcessor* pListener, CViComError* pError) { Impl.UnregisterResultDataListener(pListener, pError); }
    }

    /// <summary>The WIMAX loader of the TSMW and TSME families.</summary>
    public unsafe struct ICViComTsmwLoaderWimax
    {
        internal nint m_hImpl;

        public static ICViComTsmwLoaderWimax* CreateTsmw() { return Create(Family.Tsmw); }
        public static ICViComTsmwLoaderWimax* CreateTsme() { return Create(Family.Tsme); }

        private static ICViComTsmwLoaderWimax* Create(Family family)
        {
            return (ICViComTsmwLoaderWimax*)Session.Create(family, s => new WimaxScanner(s), t => (nint)NativeObject.Create(t));
        }

        public CViComWimaxInterface* GetInterface(CViComError* pError) { return (CViComWimaxInterface*)NativeObject.Get<Session>(m_hImpl).GetInterface(pError); }
    }

    /// <summary>The scanner's WIMAX measurement.</summary>
    internal sealed unsafe class WimaxScanner : TechnologyScanner
    {
        public const uint MaxChannels = 16;
        private SChannelSettings m_channel;
        private SDemodulationSettings m_demod;
        private readonly List<SFrequencySetting> m_frequencies = new List<SFrequencySetting>();
        private readonly List<SDemodRequests.SDemodRequest> m_startRequests = new List<SDemodRequests.SDemodRequest>();
        private readonly List<L3Codec.Pending> m_pending = new List<L3Codec.Pending>();
        private readonly Arena m_settingsMemory = new Arena();
        private readonly Arena m_textMemory = new Arena();
        private int m_next;
        private uint m_count;
        private double m_startSec = -1;

        public WimaxScanner(Session session) : base(session)
        {
            m_channel.dwFrontEndSelectionMask = 1;
            m_demod.dwFrontEndSelectionMask = 1;
        }

        public new Session Session { get { return base.Session; } }
        public override Technology.Type Technology { get { return ViCom.Technology.Type.WIMAX; } }
        public override uint InterfaceNotFoundCode { get { return 18001; } }

        private static bool Fail(CViComError* pError, uint code, string text)
        {
            NativeObject.SetError(pError, code, text);
            return false;
        }

        private static bool CheckRequest(SDemodRequests.SDemodRequest* r, uint channels, CViComError* pError)
        {
            if (r->dwChannelIndex >= channels)
                return Fail(pError, 18014, "channel index " + r->dwChannelIndex + " out of range (count " + channels + ")");
            if (r->ePDU == Pdu.Type.UNKNOWN || !Enum.IsDefined(typeof(Pdu.Type), r->ePDU))
                return Fail(pError, 18015, "PDU " + r->ePDU + " can't be demodulated");
            if (!Enum.IsDefined(typeof(DemodMode.Type), r->eDemodulationMode) || r->eDemodulationMode == DemodMode.Type.REPETITION && r->dwRepetitionTimeOutInMs == 0)
                return Fail(pError, 18013, "demodulation mode " + r->eDemodulationMode + " with repetition time " + r->dwRepetitionTimeOutInMs + " ms");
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
                    Fail(pError, 18003, "frequency count " + c->dwCount + " out of range 1.." + MaxChannels);
                    return;
                }
                if (c->dwFrontEndSelectionMask == 0 || (c->dwFrontEndSelectionMask & ~Session.SelectedReceiver->dwAvailableFrontEndMask) != 0)
                {
                    Fail(pError, 18004, "front end mask " + c->dwFrontEndSelectionMask + " not within " + Session.SelectedReceiver->dwAvailableFrontEndMask);
                    return;
                }
                for (uint i = 0; i < c->dwCount; i++)
                {
                    SFrequencySetting* f = &c->pTableOfFrequencySetting[i];
                    if (f->dFreqInHz < 2e9 || f->dFreqInHz > 6e9)
                    {
                        Fail(pError, 18005, "frequency " + f->dFreqInHz + " Hz out of range 2..6 GHz");
                        return;
                    }
                    if (f->dwNomBandWidthInHz < 1250000 || f->dwNomBandWidthInHz > 20000000 || f->dwFrameRateRangeMinInHz > f->dwFrameRateRangeMaxInHz || f->dwFftSizeMask == 0 || f->dwCpRatioMask == 0)
                    {
                        Fail(pError, 18006, "nominal bandwidth " + f->dwNomBandWidthInHz + " Hz, FFT sizes, CP ratios or frame rates of frequency " + i + " invalid");
                        return;
                    }
                    if (f->dwTraceMeasPer1000Sec > 100000)
                    {
                        Fail(pError, 18007, "trace measurements " + f->dwTraceMeasPer1000Sec + " per 1000 s out of range 0..100000");
                        return;
                    }
                }
                if (d->sCINRThresholdInDB100 < -1000 || d->sCINRThresholdInDB100 > 3000)
                {
                    Fail(pError, 18012, "CINR threshold " + d->sCINRThresholdInDB100 + " dB/100 out of range -1000..3000");
                    return;
                }
                for (uint i = 0; i < d->sStartMeasurementRequests.dwCountOfRequests; i++)
                    if (!CheckRequest(&d->sStartMeasurementRequests.pDemodRequests[i], c->dwCount, pError))
                        return;
                m_frequencies.Clear();
                for (uint i = 0; i < c->dwCount; i++)
                    m_frequencies.Add(c->pTableOfFrequencySetting[i]);
                m_startRequests.Clear();
                for (uint i = 0; i < d->sStartMeasurementRequests.dwCountOfRequests; i++)
                    m_startRequests.Add(d->sStartMeasurementRequests.pDemodRequests[i]);
                m_channel = *c;
                m_channel.pTableOfFrequencySetting = null;
                m_demod = *d;
                m_demod.sStartMeasurementRequests = new SDemodRequests();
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
            if (r->eDemodulationMode == DemodMode.Type.CHANNEL_RESET)
            {
                uint channel = r->dwChannelIndex;
                m_pending.RemoveAll(p => p.Channel == channel);
                return;
            }
            m_pending.Add(new L3Codec.Pending(r->dwChannelIndex, (int)r->ePDU, r->eDemodulationMode == DemodMode.Type.REPETITION ? (int)r->dwRepetitionTimeOutInMs : 0, r->dwBtsId));
        }

        public void GetSettings(SSettings* s, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                m_settingsMemory.FreeAll();
                s->dwReceiverIndex = 0;
                s->ResultBufferDepth.dwValue = Session.ResultBufferDepth;
                s->ChannelSettings = m_channel;
                s->ChannelSettings.dwCount = (uint)m_frequencies.Count;
                s->ChannelSettings.pTableOfFrequencySetting = (SFrequencySetting*)m_settingsMemory.Alloc(m_frequencies.Count * sizeof(SFrequencySetting));
                for (int i = 0; i < m_frequencies.Count; i++)
                    s->ChannelSettings.pTableOfFrequencySetting[i] = m_frequencies[i];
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
                byte* b = pRequest->pbBitStream;
                string text = L3Codec.Decode(b, pRequest->dwBitCount, (int)pRequest->ePDU, pRequest->ePDU.ToString(), "OPERATOR", "NAP", "SECTOR", "BSID", pError, 18019, 18016);
                if (text == null)
                    return;
                *pResult = new SL3DecoderResult();
                pResult->ePDU = pRequest->ePDU;
                pResult->dwStringLength = (uint)text.Length;
                pResult->pcPduText = m_textMemory.String(text);
                uint operatorId = (uint)(b[1] << 16 | b[2] << 8 | b[4]);
                switch (pRequest->ePDU)
                {
                    case Pdu.Type.DL_MAP:
                        SL3DecoderResult.SDlmap* m = pResult->pDlmap = (SL3DecoderResult.SDlmap*)m_textMemory.Alloc(sizeof(SL3DecoderResult.SDlmap));
                        m->dwCountOfBaseStationID = 6;
                        m->barBaseStationID = (byte*)m_textMemory.Alloc(6);
                        for (int i = 0; i < 6; i++)
                            m->barBaseStationID[i] = b[5 + i];
                        m->bSectorID = (byte)((b[5] << 8 | b[6]) % 3);
                        m->dwOperatorID = operatorId;
                        m->bFrameDuration = 4;
                        m->bNoOfDLSymbols = 29;
                        m->bNoOfIEs = 1;
                        m->dwCountOfDlmapIEs = 1;
                        m->ListOfDlmapIEs = (SL3DecoderResult.SDlmap.SDlmapIE*)m_textMemory.Alloc(sizeof(SL3DecoderResult.SDlmap.SDlmapIE));
                        m->ListOfDlmapIEs->bDIUC = 1;
                        m->ListOfDlmapIEs->uIE.burst.bNoOfDLSymbols = 28;
                        m->ListOfDlmapIEs->uIE.burst.bNoOfSubchannels = 30;
                        break;
                    case Pdu.Type.DCD:
                        SL3DecoderResult.SDcd* dcd = pResult->pDcd = (SL3DecoderResult.SDcd*)m_textMemory.Alloc(sizeof(SL3DecoderResult.SDcd));
                        dcd->dwCountOfTlvs = 1;
                        dcd->ListOfTlvs = OperatorTlv(operatorId);
                        break;
                    case Pdu.Type.UCD:
                        SL3DecoderResult.SUcd* ucd = pResult->pUcd = (SL3DecoderResult.SUcd*)m_textMemory.Alloc(sizeof(SL3DecoderResult.SUcd));
                        ucd->dwCountOfTlvs = 1;
                        ucd->ListOfTlvs = OperatorTlv(operatorId);
                        break;
                }
            }
        }

        /// <summary>A TLV naming the operator.</summary>
        private SL3DecoderResult.STlv* OperatorTlv(uint operatorId)
        {
            SL3DecoderResult.STlv* t = (SL3DecoderResult.STlv*)m_textMemory.Alloc(sizeof(SL3DecoderResult.STlv));
            t->bType = 1;
            t->szType = m_textMemory.String("OPERATOR_ID");
            t->dwLength = 3;
            t->pValue = (byte*)m_textMemory.Alloc(3);
            t->pValue[0] = (byte)(operatorId >> 16);
            t->pValue[1] = (byte)(operatorId >> 8);
            t->pValue[2] = (byte)operatorId;
            t->szValue = m_textMemory.String(operatorId.ToString("X6"));
            return t;
        }

        public override bool Prepare(List<KeyValuePair<SMessage.MessageType.Type, string>> messages, CViComError* pError)
        {
            if (m_frequencies.Count == 0)
                return Fail(pError, 18025, "no frequency table set");
            SDemodRequests.SDemodRequest[] start = m_startRequests.ToArray();
            fixed (SDemodRequests.SDemodRequest* p = start)
                for (int i = 0; i < start.Length; i++)
                    Add(&p[i]);
            m_count = 0;
            m_startSec = -1;
            messages.Add(new KeyValuePair<SMessage.MessageType.Type, string>(SMessage.MessageType.Type.INFO,
                "WIMAX: " + m_frequencies.Count + " channels, a result every " + CycleTimeMs + " ms"));
            return true;
        }

        /// <summary>One channel per cycle, at the sum of the channels' sync trial rates.</summary>
        public override int CycleTimeMs
        {
            get
            {
                double rate = 0;
                foreach (SFrequencySetting f in m_frequencies)
                    rate += f.dwSyncTrialsPer1000Sec;
                return (int)Math.Max(5, Math.Min(1000, 1000000.0 / Math.Max(1, rate)));
            }
        }

        /// <summary>The FFT size of a bandwidth.</summary>
        private static uint Fft(uint bandwidthInHz)
        {
            return bandwidthInHz <= 1250000 ? 128u : bandwidthInHz <= 5000000 ? 512u : bandwidthInHz <= 10000000 ? 1024u : 2048u;
        }

        public override void* Measure(ulong u64DeviceTimeIn40ns, uint dwPcTimeStampInMs)
        {
            int channel = m_next++ % m_frequencies.Count;
            SFrequencySetting f = m_frequencies[channel];
            double sec = u64DeviceTimeIn40ns * 40e-9;
            if (m_startSec < 0)
                m_startSec = sec;
            m_count++;
            double bw = f.dwNomBandWidthInHz;
            double inband = Scanner.PowerInBand(f.dFreqInHz, bw, 7);
            double noise = -174 + 7 + 10 * Math.Log10(bw);
            Arena a = new Arena();
            SMeasResult* r = (SMeasResult*)a.Alloc(sizeof(SMeasResult));
            r->dwChannelIndex = (uint)channel;
            r->dwPcTimeStampInMs = dwPcTimeStampInMs;
            r->dCenterFreqInHz = f.dFreqInHz;
            r->dwNomBandwidthInHz = f.dwNomBandWidthInHz;
            List<Emitter> cells = WCDMA.WcdmaScanner.Cells(f.dFreqInHz, bw * 0.9, bw * 1.1, bw / 4);
            // a base station is found with the FFT size, CP ratio 1/8 and 200 Hz frames it uses, if the settings allow them
            uint fft = Fft(f.dwNomBandWidthInHz);
            if ((f.dwFftSizeMask & fft) == 0 || (f.dwCpRatioMask & 8) == 0 || f.dwFrameRateRangeMinInHz > 200 || f.dwFrameRateRangeMaxInHz < 200)
                cells.Clear();
            if (cells.Count > 0)
            {
                r->dwFftSize = fft;
                r->dwCpRatio = 8;
                r->dwFrameRateInHz = 200;
            }
            r->ListOfSegmentMeas = (SMeasResult.SSegmentMeas*)a.Alloc(Math.Max(1, cells.Count) * sizeof(SMeasResult.SSegmentMeas));
            r->ListOfCirs = (SMeasResult.SCir*)a.Alloc(Math.Max(1, cells.Count) * sizeof(SMeasResult.SCir));
            List<ushort> codes = new List<ushort>();
            foreach (Emitter e in cells)
            {
                double cinr = e.dPowerInDBm - 10 * Math.Log10(Math.Max(Math.Pow(10, inband / 10) - Math.Pow(10, e.dPowerInDBm / 10), Math.Pow(10, noise / 10)));
                byte preamble = (byte)WCDMA.WcdmaScanner.Code(e, 114);
                SMeasResult.SSegmentMeas* s = &r->ListOfSegmentMeas[r->dwCountOfSegmentMeas];
                s->bPreambleIndex = preamble;
                s->bSegment = (byte)(preamble % 3);
                s->bIdCell = (byte)(preamble % 32);
                s->dwCirIndex = r->dwCountOfCirs;
                r->dwCountOfSegmentMeas++;
                SMeasResult.SCir* c = &r->ListOfCirs[r->dwCountOfCirs++];
                c->dwPcTimeStampInMs = dwPcTimeStampInMs;
                c->u64DeviceTimeInNs = u64DeviceTimeIn40ns * 40;
                SMeasResult.SCir.SPowerDelayProfile* pdp = c->pPowerDelayProfile = (SMeasResult.SCir.SPowerDelayProfile*)a.Alloc(sizeof(SMeasResult.SCir.SPowerDelayProfile));
                pdp->fInbandPowerInDBm = (float)inband;
                pdp->fAggregatePowerInDBm = (float)e.dPowerInDBm;
                pdp->dCINR = cinr + (Session.Random.NextDouble() - 0.5) * 0.2;
                pdp->fNoiseFloorInDBm = (float)noise;
                pdp->fSamplingTimeInSec = (float)(1 / (bw * 8 / 7));
                if (f.dwTraceMeasPer1000Sec > 0)
                {
                    pdp->PowerDelayProfileValues.dwCountOfValues = 64;
                    pdp->PowerDelayProfileValues.psValuesInDBm100 = (short*)a.Alloc(64 * sizeof(short));
                    for (int i = 0; i < 64; i++)
                        pdp->PowerDelayProfileValues.psValuesInDBm100[i] = (short)Math.Round((i == 0 ? e.dPowerInDBm : noise) * 100);
                }
                c->dwCountOfPeaks = 1;
                c->ListOfPeaks = (SMeasResult.SCir.SPeak*)a.Alloc(sizeof(SMeasResult.SCir.SPeak));
                c->ListOfPeaks->fInbandPowerInDBm = (float)inband;
                c->ListOfPeaks->fPeakPowerInDBm = (float)e.dPowerInDBm;
                if (pdp->dCINR * 100 >= m_demod.sCINRThresholdInDB100)
                    codes.Add(preamble);
            }
            if (codes.Count > 0)
            {
                r->pDlfp = (SMeasResult.SDlfp*)a.Alloc(sizeof(SMeasResult.SDlfp));
                r->pDlfp->bSubchannelGroups = 0x3F;
                r->pDlfp->bRepetitionCoding = 2;
                r->pDlfp->bDlmapLength = 11;
            }
            L3Codec.Pending due = L3Codec.Due(m_pending, (uint)channel, codes, dwPcTimeStampInMs);
            if (due != null)
            {
                Emitter cell = cells.Find(e => WCDMA.WcdmaScanner.Code(e, 114) == due.Code || due.Code == 0 && codes.Contains(WCDMA.WcdmaScanner.Code(e, 114)));
                SMeasResult.SDemodResult* d = r->pDemodResult = (SMeasResult.SDemodResult*)a.Alloc(sizeof(SMeasResult.SDemodResult));
                d->dwChannelIndex = (uint)channel;
                d->dwTimeStampInMs = dwPcTimeStampInMs;
                d->bPreambleIndex = (byte)WCDMA.WcdmaScanner.Code(cell, 114);
                d->dwBtsId = d->bPreambleIndex;
                d->bSegment = (byte)(d->bPreambleIndex % 3);
                d->ePDU = (Pdu.Type)due.Pdu;
                d->pbBitStream = L3Codec.Encode(a, due.Pdu, cell, &d->dwBitCount);
                d->dwCountOfBaseStationID = 6;
                d->barBaseStationID = d->pbBitStream + 5;
                d->dwOperatorID = (uint)(d->pbBitStream[1] << 16 | d->pbBitStream[2] << 8 | d->pbBitStream[4]);
                d->bSectorID = (byte)((d->pbBitStream[5] << 8 | d->pbBitStream[6]) % 3);
                d->u64ArrivalTimeInNs = u64DeviceTimeIn40ns * 40;
            }
            r->dwCountOfMeasurementRates = 1;
            r->ListMeasurementRates = (SMeasurementRate*)a.Alloc(sizeof(SMeasurementRate));
            r->ListMeasurementRates->eMeasRateType = SMeasurementRate.MeasRateType.Type.TOTAL;
            r->ListMeasurementRates->dwCountOfMeasurements = m_count;
            r->ListMeasurementRates->dStartTimeInSec = m_startSec;
            r->ListMeasurementRates->dEndTimeInSec = sec;
            r->ListMeasurementRates->dwMeasRateInMilliHz = sec > m_startSec ? (uint)((m_count - 1) * 1000 / (sec - m_startSec)) : 0;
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

        /// <summary>Channel, then per base station its preamble index and CINR in dB/100 (little-endian).</summary>
        public override byte[] RawBytes(void* pResult)
        {
            SMeasResult* r = (SMeasResult*)pResult;
            byte[] b = new byte[4 + 4 * r->dwCountOfSegmentMeas];
            BitConverter.GetBytes(r->dwChannelIndex).CopyTo(b, 0);
            for (int i = 0; i < r->dwCountOfSegmentMeas; i++)
            {
                BitConverter.GetBytes((ushort)r->ListOfSegmentMeas[i].bPreambleIndex).CopyTo(b, 4 + 4 * i);
                BitConverter.GetBytes((short)Math.Round(r->ListOfCirs[i].pPowerDelayProfile->dCINR * 100)).CopyTo(b, 6 + 4 * i);
            }
            return b;
        }
    }
}
