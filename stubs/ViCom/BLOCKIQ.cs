// Stand-in for the vendor's native ViCom layer, BLOCKIQ technology (namespace VelreFen.ViCom.BLOCKIQ):
// its types as the wrapper reaches them (see Core.cs for how they are built), its TSME loader and
// interface objects, and the scanner's IQ block measurement, which samples the air
// (StandIn.Scanner.Emitters) around the configured center frequency at the configured rate and
// format. Own code, written from the wrapper's callers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using VelreFen.ViCom.StandIn;

namespace VelreFen.ViCom.BLOCKIQ
{
    public struct SResultBufferDepth
    {
        public uint dwValue;
    }

    public struct SChannelSettings
    {
        public enum DataFormat_e { DATA_8_BIT = 8, DATA_12_BIT = 12, DATA_16_BIT = 16, DATA_20_BIT = 20 }
        public uint dwFrontEndSelectionMask;
        public double dCenterFrequencyInHz;
        public uint dwSampleRateInHz;
        public uint dwBandwidthInHz;
        public DataFormat_e eDataFormat;
        public uint dwNofSamplesPerBlock;
        public uint dwMeasRatePer1000Sec;
    }

    public struct SSettings
    {
        public uint dwReceiverIndex;
        public SResultBufferDepth ResultBufferDepth;
        public SChannelSettings ChannelSettings;
    }

    public struct SComplex
    {
        public float fRe;
        public float fIm;
    }

    public struct SComplexLong
    {
        public int lRe;
        public int lIm;
    }

    public unsafe struct SMeasResult
    {
        public unsafe struct SFilterResponse
        {
            public double dFrequencySpacingInHz;
            public bool bIsPeriodic;
            public uint dwCountOfSamples;
            public SComplexLong* pTransferFunction;
        }

        public unsafe struct SIqData
        {
            public ulong u64DeviceTimeInNs;
            public bool bOverflow;
            public double dActualSamplingRateInHz;
            public double dIqGainInDB;
            public uint dwCountOfSamples;
            public SComplex* pIqSamples;
        }

        public uint dwPcTimeStampInMs;
        public SFilterResponse* pFilterResponse;
        public SIqData* pIqData;
        public uint dwCountOfMeasurementRates;
        public SMeasurementRate* pListMeasurementRates;
    }

    /// <summary>The BLOCKIQ result listener.</summary>
    public struct CViComBlockIqInterfaceDataProcessor
    {
        /// <summary>(ushort dwScannerDataId)</summary>
        public nint m_CB_RegisterScannerId;
        public nint m_CB_RemoveScannerId;
        /// <summary>(SMeasResult* pData)</summary>
        public nint m_CB_OnScannerDataMeasured;
    }

    public unsafe struct CViComBlockIqInterface
    {
        internal nint m_hImpl;
        private BlockIqScanner Impl { get { return NativeObject.Get<BlockIqScanner>(m_hImpl); } }

        public CViComBasicInterface* GetBasicInterface(CViComError* pError) { return (CViComBasicInterface*)Impl.Basic(pError); }
        public void GetMeasRateLimits(SRange<uint>* pLimits, CViComError* pError) { Impl.Limits(pLimits, 1, 1000000, 1000, pError); }
        public void GetSampleRateLimits(SRange<uint>* pLimits, CViComError* pError) { Impl.Limits(pLimits, BlockIqScanner.MinRate, BlockIqScanner.MaxRate, 23000000, pError); }
        public void GetBandwidthLimits(SRange<uint>* pLimits, CViComError* pError) { Impl.Limits(pLimits, BlockIqScanner.MinRate, BlockIqScanner.MaxBandwidth, 20000000, pError); }
        public void SetConfiguration(SChannelSettings* pSettings, CViComError* pError) { Impl.SetConfiguration(pSettings, pError); }
        public void GetSettings(SSettings* pSettings, CViComError* pError) { Impl.GetSettings(pSettings, pError); }
        /// <summary>The oldest result; valid until the next GetResult.</summary>
        public SMeasResult* GetResult(uint dwTimeOutInMs, CViComError* pError) { return (SMeasResult*)Impl.GetResult(dwTimeOutInMs, pError); }
        public void RegisterResultDataListener(CViComBlockIqInterfaceDataProcessor* pListener, CViComError* pError) { Impl.RegisterResultDataListener(pListener, pError); }
        public void UnregisterResultDataListener(CViComBlockIqInterfaceDataProcessor* pListener, CViComError* pError) { Impl.UnregisterResultDataListener(pListener, pError); }
    }

    /// <summary>The BLOCKIQ loader of the TSME family.</summary>
    public unsafe struct ICViComTsmeLoaderBlockIq
    {
        internal nint m_hImpl;

        public static ICViComTsmeLoaderBlockIq* Create()
        {
            return (ICViComTsmeLoaderBlockIq*)Session.Create(Family.Tsme, s => new BlockIqScanner(s), t => (nint)NativeObject.Create(t));
        }

        public CViComBlockIqInterface* GetInterface(CViComError* pError) { return (CViComBlockIqInterface*)NativeObject.Get<Session>(m_hImpl).GetInterface(pError); }
    }

    /// <summary>The scanner's IQ block measurement.</summary>
    internal sealed unsafe class BlockIqScanner : TechnologyScanner
    {
        public const uint MinRate = 1000, MaxRate = 40000000, MaxBandwidth = 20000000, MaxSamples = 10000000;
        private const int FilterPoints = 64;
        private SChannelSettings m_settings;
        private bool m_configured;
        private Stopwatch m_since;
        private uint m_count;

        public BlockIqScanner(Session session) : base(session)
        {
            m_settings.dwFrontEndSelectionMask = 1;
            m_settings.dwBandwidthInHz = 20000000;
            m_settings.dwSampleRateInHz = 23000000;
            m_settings.eDataFormat = SChannelSettings.DataFormat_e.DATA_16_BIT;
            m_settings.dwNofSamplesPerBlock = 1000;
            m_settings.dwMeasRatePer1000Sec = 1000;
        }

        public override Technology.Type Technology { get { return ViCom.Technology.Type.BLOCKIQ; } }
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
                if (!Session.Check(pError))
                    return;
                SConnectedReceiverTable.SReceiver* rx = Session.SelectedReceiver;
                if (p->dwFrontEndSelectionMask == 0 || (p->dwFrontEndSelectionMask & ~rx->dwAvailableFrontEndMask) != 0)
                    StandInCodes.Fail(pError, StandInCodes.FRONTEND_OUT_OF_RANGE, "front end mask 0x" + p->dwFrontEndSelectionMask.ToString("X") + " not within 0x" + rx->dwAvailableFrontEndMask.ToString("X"));
                else if (p->dCenterFrequencyInHz < rx->ListOfFrequencyBands[0].minimum || p->dCenterFrequencyInHz > rx->ListOfFrequencyBands[0].maximum)
                    StandInCodes.Fail(pError, 3, "center frequency " + p->dCenterFrequencyInHz + " Hz out of range");
                else if (p->dwSampleRateInHz < MinRate || p->dwSampleRateInHz > MaxRate)
                    StandInCodes.Fail(pError, 8, "sample rate " + p->dwSampleRateInHz + " Hz out of range " + MinRate + ".." + MaxRate);
                else if (p->dwBandwidthInHz < MinRate || p->dwBandwidthInHz > MaxBandwidth || p->dwBandwidthInHz > p->dwSampleRateInHz)
                    StandInCodes.Fail(pError, 5, "bandwidth " + p->dwBandwidthInHz + " Hz out of range " + MinRate + ".." + Math.Min(MaxBandwidth, p->dwSampleRateInHz));
                else if (!Enum.IsDefined(typeof(SChannelSettings.DataFormat_e), p->eDataFormat))
                    StandInCodes.Fail(pError, 6, "unknown data format " + p->eDataFormat);
                else if (p->dwNofSamplesPerBlock < 1 || p->dwNofSamplesPerBlock > MaxSamples)
                    StandInCodes.Fail(pError, 9, "sample count " + p->dwNofSamplesPerBlock + " out of range 1.." + MaxSamples);
                else if (p->dwMeasRatePer1000Sec < 1 || p->dwMeasRatePer1000Sec > 1000000)
                    StandInCodes.Fail(pError, 7, "measurement rate " + p->dwMeasRatePer1000Sec + " per 1000 s out of range 1..1000000");
                else
                {
                    m_settings = *p;
                    m_configured = true;
                }
            }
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
            if (!m_configured)
                return StandInCodes.Fail(pError, 2, "no channel configured");
            messages.Add(new KeyValuePair<SMessage.MessageType.Type, string>(SMessage.MessageType.Type.INFO,
                "IQ blocks of " + m_settings.dwNofSamplesPerBlock + " samples at " + m_settings.dwSampleRateInHz + " Hz, one every " + CycleTimeMs + " ms"));
            m_since = Stopwatch.StartNew();
            m_count = 0;
            return true;
        }

        public override int CycleTimeMs { get { return (int)Math.Max(5, 1000000.0 / Math.Max(1, m_settings.dwMeasRatePer1000Sec)); } }

        public override void* Measure(ulong u64DeviceTimeIn40ns, uint dwPcTimeStampInMs)
        {
            uint n = m_settings.dwNofSamplesPerBlock;
            int size = sizeof(SMeasResult) + sizeof(SMeasResult.SFilterResponse) + sizeof(SMeasResult.SIqData) + sizeof(SMeasurementRate)
                + FilterPoints * sizeof(SComplexLong) + (int)n * sizeof(SComplex);
            SMeasResult* r = (SMeasResult*)NativeObject.Alloc(size);
            SMeasResult.SFilterResponse* f = (SMeasResult.SFilterResponse*)(r + 1);
            SMeasResult.SIqData* iq = (SMeasResult.SIqData*)(f + 1);
            SMeasurementRate* rate = (SMeasurementRate*)(iq + 1);
            SComplexLong* tf = (SComplexLong*)(rate + 1);
            SComplex* samples = (SComplex*)(tf + FilterPoints);
            r->dwPcTimeStampInMs = dwPcTimeStampInMs;
            r->pFilterResponse = f;
            r->pIqData = iq;

            // the channel filter: flat inside the bandwidth, falling off outside, over the sample rate
            double rateHz = m_settings.dwSampleRateInHz, bw = m_settings.dwBandwidthInHz;
            f->dFrequencySpacingInHz = rateHz / FilterPoints;
            f->bIsPeriodic = true;
            f->dwCountOfSamples = FilterPoints;
            f->pTransferFunction = tf;
            for (int k = 0; k < FilterPoints; k++)
            {
                double offset = (k - FilterPoints / 2) * f->dFrequencySpacingInHz;
                double excess = Math.Max(0, Math.Abs(offset) - bw / 2) / Math.Max(1, (rateHz - bw) / 2);
                tf[k].lRe = (int)Math.Round(32767 * Math.Pow(10, -3 * excess * excess));
            }

            // the samples: each emitter inside the bandwidth as a tone at its offset, plus noise
            double fullScaleDBm = -10;
            int bits = (int)m_settings.eDataFormat;
            double fullScale = (1 << (bits - 1)) - 1;
            double noiseMw = Math.Pow(10, (-174.0 + 7 + 10 * Math.Log10(bw)) / 10);
            double time0 = u64DeviceTimeIn40ns * 40e-9;
            List<KeyValuePair<double, double>> tones = new List<KeyValuePair<double, double>>();
            double totalMw = noiseMw;
            lock (Scanner.Emitters)
                foreach (Emitter e in Scanner.Emitters)
                    if (Math.Abs(e.dCenterFrequencyInHz - m_settings.dCenterFrequencyInHz) < bw / 2)
                    {
                        double mw = Math.Pow(10, e.dPowerInDBm / 10);
                        tones.Add(new KeyValuePair<double, double>(e.dCenterFrequencyInHz - m_settings.dCenterFrequencyInHz, mw));
                        totalMw += mw;
                    }
            double scale = fullScale / Math.Sqrt(Math.Pow(10, fullScaleDBm / 10));
            bool overflow = false;
            for (uint i = 0; i < n; i++)
            {
                double t = time0 + i / rateHz, re = 0, im = 0;
                foreach (KeyValuePair<double, double> tone in tones)
                {
                    double a = Math.Sqrt(tone.Value), ph = 2 * Math.PI * tone.Key * t;
                    re += a * Math.Cos(ph);
                    im += a * Math.Sin(ph);
                }
                double sigma = Math.Sqrt(noiseMw / 2);
                re = (re + sigma * Gauss()) * scale;
                im = (im + sigma * Gauss()) * scale;
                if (Math.Abs(re) > fullScale || Math.Abs(im) > fullScale)
                    overflow = true;
                samples[i].fRe = (float)Math.Round(Math.Max(-fullScale, Math.Min(fullScale, re)));
                samples[i].fIm = (float)Math.Round(Math.Max(-fullScale, Math.Min(fullScale, im)));
            }
            iq->u64DeviceTimeInNs = u64DeviceTimeIn40ns * 40;
            iq->bOverflow = overflow;
            iq->dActualSamplingRateInHz = rateHz;
            // the gain that turns sample units back into the level at the antenna: dBm = 20 log10(|s|) + gain
            iq->dIqGainInDB = -20 * Math.Log10(scale);
            iq->dwCountOfSamples = n;
            iq->pIqSamples = samples;
            if (overflow)
                Session.WarnOnce(CViComReceiverListener.Warning.Type.RfLevelHigh, "IQ samples clipped at " + m_settings.dCenterFrequencyInHz + " Hz (" + 10 * Math.Log10(totalMw) + " dBm in the band)");

            m_count++;
            double now = m_since.Elapsed.TotalSeconds;
            r->dwCountOfMeasurementRates = 1;
            r->pListMeasurementRates = rate;
            rate->eMeasRateType = SMeasurementRate.MeasRateType.Type.TOTAL;
            rate->dwCountOfMeasurements = m_count;
            rate->dEndTimeInSec = now;
            rate->dwMeasRateInMilliHz = (uint)(m_count * 1000 / Math.Max(now, 1e-3));
            return r;
        }

        private double Gauss()
        {
            double u1 = 1.0 - Session.Random.NextDouble(), u2 = Session.Random.NextDouble();
            return Math.Sqrt(-2 * Math.Log(u1)) * Math.Cos(2 * Math.PI * u2);
        }

        public override void FreeResult(void* pResult)
        {
            NativeObject.Free(pResult);
        }

        /// <summary>The samples as 16-bit I/Q pairs (little-endian).</summary>
        public override byte[] RawBytes(void* pResult)
        {
            SMeasResult.SIqData* iq = ((SMeasResult*)pResult)->pIqData;
            byte[] b = new byte[4 * iq->dwCountOfSamples];
            for (int i = 0; i < iq->dwCountOfSamples; i++)
            {
                BitConverter.GetBytes((short)Math.Max(short.MinValue, Math.Min(short.MaxValue, iq->pIqSamples[i].fRe))).CopyTo(b, 4 * i);
                BitConverter.GetBytes((short)Math.Max(short.MinValue, Math.Min(short.MaxValue, iq->pIqSamples[i].fIm))).CopyTo(b, 4 * i + 2);
            }
            return b;
        }
    }
}
