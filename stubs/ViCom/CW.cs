// Stand-in for the vendor's native ViCom layer, CW technology (namespace VelreFen.ViCom.CW): its
// types as the wrapper reaches them (see Core.cs for how they are built), its loader and interface
// objects, and the scanner's CW measurement, which computes each frequency's power from the
// settings and the air (StandIn.Scanner.Emitters). Own code, written from the wrapper's callers.
using System;
using System.Collections.Generic;
using VelreFen.ViCom.StandIn;

namespace VelreFen.ViCom.CW
{
    public enum etMeasType { MT_SingleChannel = 0, MT_MultiChannel = 1 }
    public enum etDetector { TD_PEAK = 1, TD_AVERAGE = 2, TD_RMS = 4 }
    public enum etAttenuationSwitchMode { AS_AUTO = 0, AS_FIX = 1 }

    public struct STSMxAttenuation
    {
        public struct AttMode
        {
            public enum Type
            {
                PA_ON_RF0_IF0 = 0, PA_OFF_RF0_IF0 = 1, PA_OFF_RF0_IF10 = 2, PA_OFF_RF0_IF15 = 3,
                TSMXH_PA_ON_RF0_IF0 = 10, TSMXH_PA_OFF_RF0_IF0 = 11, TSMXH_PA_OFF_RF10_IF0 = 12, TSMXH_PA_OFF_RF20_IF0 = 13,
                TSMXH_PA_OFF_RF30_IF0 = 14, TSMXH_PA_OFF_RF30_IF10 = 15, TSMXH_PA_OFF_RF30_IF15 = 16,
            }
        }
    }

    public struct SFrequencySetting
    {
        public double dCenterFrequencyInMHz;
        public double dBandwidthInHz;
        public STSMxAttenuation.AttMode.Type eMinAttenuation;
        public uint dwMeastimeIn_us;
    }

    public unsafe struct SChannelSettings
    {
        public const int dwMaxCount = 512;
        public uint dwCount;
        private fixed double m_table[dwMaxCount * 3];
        /// <summary>The inline table of dwMaxCount frequency settings.</summary>
        public SFrequencySetting* TableOfFrequencySetting
        {
            get { fixed (double* p = m_table) return (SFrequencySetting*)p; }
        }
    }

    public struct STriggerSettings
    {
        public enum etTriggerMode { TM_FREE_RUN = 0, TM_EXTERNAL = 1 }
        public etTriggerMode eTriggerMode;
        public double dTriggerFactor;
    }

    public struct SSettings
    {
        public uint dwReceiverIndex;
        public SResultBufferDepth ResultBufferDepth;
        public TimeBaseSynchronisationMode.Type eTimeBaseSynchronisationMode;
        public etMeasType eMeasType;
        public SChannelSettings ChannelSettings;
        public etAttenuationSwitchMode eAttenuationSwitchMode;
        public etDetector eDetector;
        public STriggerSettings TriggerSettings;
    }

    public unsafe struct SMeasResult
    {
        public unsafe struct SPowerResult
        {
            public ushort wFrequencyIndex;
            public ulong u64DeviceTimeIn40ns;
            public short sPowerInDBm100;
            public STSMxAttenuation.AttMode.Type eAttMode;
            public bool bAdcOverflow;
            public SPowerResult* pNext;
        }
        public uint dwPcTimeStampInMs;
        public ulong u64DeviceTimeIn40ns;
        public uint dwCountOfPowerResults;
        /// <summary>The first of dwCountOfPowerResults results linked through pNext.</summary>
        public SPowerResult* ListOfPowerResults;
    }

    /// <summary>The CW result listener.</summary>
    public struct CViComCWInterfaceDataProcessor
    {
        /// <summary>(ushort dwScannerDataId)</summary>
        public nint m_CB_RegisterScannerId;
        public nint m_CB_RemoveScannerId;
        /// <summary>(SMeasResult* pData)</summary>
        public nint m_CB_OnScannerDataMeasured;
    }

    public unsafe struct CViComCWInterface
    {
        internal nint m_hImpl;
        private CwScanner Impl { get { return NativeObject.Get<CwScanner>(m_hImpl); } }

        public CViComBasicInterface* GetBasicInterface(CViComError* pError) { return Impl.GetBasicInterface(pError); }
        public void SetMeasurementType(etMeasType eMeasType, CViComError* pError) { Impl.Set(pError, s => s->eMeasType = eMeasType); }
        public void SetConfiguration(SChannelSettings* pSettings, CViComError* pError) { SChannelSettings c = *pSettings; Impl.Set(pError, s => s->ChannelSettings = c); }
        public void SetAttenuationSwitchMode(etAttenuationSwitchMode eMode, CViComError* pError) { Impl.Set(pError, s => s->eAttenuationSwitchMode = eMode); }
        public void SetDetector(etDetector eDetector, CViComError* pError) { Impl.Set(pError, s => s->eDetector = eDetector); }
        public void SetTrigger(STriggerSettings* pTrigger, CViComError* pError) { STriggerSettings t = *pTrigger; Impl.Set(pError, s => s->TriggerSettings = t); }
        public void GetSettings(SSettings* pSettings, CViComError* pError) { Impl.GetSettings(pSettings, pError); }
        /// <summary>The oldest result; valid until the next GetResult.</summary>
        public SMeasResult* GetResult(uint dwTimeOutInMs, CViComError* pError) { return (SMeasResult*)Impl.GetResult(dwTimeOutInMs, pError); }
        public void RegisterResultDataListener(CViComCWInterfaceDataProcessor* pListener, CViComError* pError) { Impl.RegisterResultDataListener(pListener, pError); }
        public void UnregisterResultDataListener(CViComCWInterfaceDataProcessor* pListener, CViComError* pError) { Impl.UnregisterResultDataListener(pListener, pError); }
    }

    public unsafe struct ICViComTsmxLoaderCW
    {
        internal nint m_hImpl;

        public static ICViComTsmxLoaderCW* Create()
        {
            return (ICViComTsmxLoaderCW*)Session.Create(Family.Tsmx, s => new CwScanner(s), t => (nint)NativeObject.Create(t));
        }

        public CViComCWInterface* GetInterface(CViComError* pError) { return (CViComCWInterface*)NativeObject.Get<Session>(m_hImpl).GetInterface(pError); }
    }

    /// <summary>The scanner's CW measurement.</summary>
    internal sealed unsafe class CwScanner : TechnologyScanner
    {
        private SSettings m_settings;

        public CwScanner(Session session) : base(session)
        {
            m_settings.ResultBufferDepth.dwValue = 1024;
            m_settings.eMeasType = etMeasType.MT_SingleChannel;
            m_settings.eDetector = etDetector.TD_RMS;
            m_settings.TriggerSettings.dTriggerFactor = 1;
        }

        public override Technology.Type Technology { get { return ViCom.Technology.Type.CW; } }
        public override uint InterfaceNotFoundCode { get { return 13001; } }

        public CViComBasicInterface* GetBasicInterface(CViComError* pError) { return (CViComBasicInterface*)Session.GetBasicInterface(pError); }

        public delegate void Change(SSettings* pSettings);

        /// <summary>Applies a change to a copy, checks it, and keeps it when valid.</summary>
        public void Set(CViComError* pError, Change change)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                SSettings s = m_settings;
                change(&s);
                if (Validate(&s, pError))
                    m_settings = s;
            }
        }

        private bool Validate(SSettings* s, CViComError* pError)
        {
            bool single = s->eMeasType == etMeasType.MT_SingleChannel;
            uint maxCount = single ? 128u : 512u;
            double maxMHz = Session.SelectedReceiver->eReceiver == Receiver.Type.TSML_CW ? 6000 : 3000;
            double minBw = single ? 200000 : 12500;
            if (s->eMeasType != etMeasType.MT_SingleChannel && s->eMeasType != etMeasType.MT_MultiChannel)
                return Fail(pError, 13006, "unknown measurement type " + s->eMeasType);
            if (s->ChannelSettings.dwCount > maxCount)
                return Fail(pError, 13007, "frequency count " + s->ChannelSettings.dwCount + " out of range 1.." + maxCount);
            SFrequencySetting* t = s->ChannelSettings.TableOfFrequencySetting;
            for (uint i = 0; i < s->ChannelSettings.dwCount; i++)
            {
                if (t[i].dCenterFrequencyInMHz < 80 || t[i].dCenterFrequencyInMHz > maxMHz)
                    return Fail(pError, 13008, "frequency " + i + " (" + t[i].dCenterFrequencyInMHz + " MHz) out of range 80.." + maxMHz + " MHz");
                if (i > 0 && t[i].dCenterFrequencyInMHz <= t[i - 1].dCenterFrequencyInMHz)
                    return Fail(pError, 13009, "frequency " + i + " not in ascending order");
                if (t[i].dBandwidthInHz < minBw || t[i].dBandwidthInHz > 4000000)
                    return Fail(pError, 13010, "bandwidth " + t[i].dBandwidthInHz + " Hz out of range " + minBw + "..4000000 Hz");
                if (AttenuationIndex(t[i].eMinAttenuation) < 0)
                    return Fail(pError, 13011, "unknown attenuation mode " + t[i].eMinAttenuation);
                if (t[i].dwMeastimeIn_us < 100 || t[i].dwMeastimeIn_us > 1000000)
                    return Fail(pError, 13012, "measurement time " + t[i].dwMeastimeIn_us + " us out of range 100..1000000 us");
            }
            if (s->eAttenuationSwitchMode != etAttenuationSwitchMode.AS_AUTO && s->eAttenuationSwitchMode != etAttenuationSwitchMode.AS_FIX)
                return Fail(pError, 13013, "unknown attenuation switch mode " + s->eAttenuationSwitchMode);
            if (s->eDetector != etDetector.TD_PEAK && s->eDetector != etDetector.TD_AVERAGE && s->eDetector != etDetector.TD_RMS)
                return Fail(pError, 13014, "unknown detector " + s->eDetector);
            if (s->TriggerSettings.eTriggerMode != STriggerSettings.etTriggerMode.TM_FREE_RUN && s->TriggerSettings.eTriggerMode != STriggerSettings.etTriggerMode.TM_EXTERNAL)
                return Fail(pError, 13015, "unknown trigger mode " + s->TriggerSettings.eTriggerMode);
            if (s->TriggerSettings.dTriggerFactor < 1)
                return Fail(pError, 13016, "trigger factor " + s->TriggerSettings.dTriggerFactor + " is less than 1");
            return true;
        }

        private static bool Fail(CViComError* pError, uint code, string text)
        {
            NativeObject.SetError(pError, code, text);
            return false;
        }

        public void GetSettings(SSettings* pSettings, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                *pSettings = m_settings;
                pSettings->dwReceiverIndex = 0;
                pSettings->ResultBufferDepth.dwValue = Session.ResultBufferDepth;
                pSettings->eTimeBaseSynchronisationMode = Session.TimeBaseMode;
            }
        }

        public override bool Prepare(List<KeyValuePair<SMessage.MessageType.Type, string>> messages, CViComError* pError)
        {
            if (m_settings.ChannelSettings.dwCount == 0)
                return Fail(pError, 13007, "no frequency configured");
            if (m_settings.TriggerSettings.eTriggerMode == STriggerSettings.etTriggerMode.TM_EXTERNAL && !Session.HasPort(STSMPort.Mode.Type.TRIGGER_IN))
                messages.Add(new KeyValuePair<SMessage.MessageType.Type, string>(SMessage.MessageType.Type.WARNING, "external trigger without a trigger input: no scan will be triggered"));
            messages.Add(new KeyValuePair<SMessage.MessageType.Type, string>(SMessage.MessageType.Type.INFO,
                "CW " + m_settings.eMeasType + ": " + m_settings.ChannelSettings.dwCount + " frequencies, one scan every " + CycleTimeMs + " ms"));
            return true;
        }

        /// <summary>A scan takes the sum of the measurement times (single channel) or the longest (multi channel), times the trigger factor.</summary>
        public override int CycleTimeMs
        {
            get
            {
                SFrequencySetting* t = m_settings.ChannelSettings.TableOfFrequencySetting;
                double us = 0;
                for (uint i = 0; i < m_settings.ChannelSettings.dwCount; i++)
                    us = m_settings.eMeasType == etMeasType.MT_SingleChannel ? us + t[i].dwMeastimeIn_us : Math.Max(us, t[i].dwMeastimeIn_us);
                return (int)Math.Max(5, us / 1000 * Math.Max(1, m_settings.TriggerSettings.dTriggerFactor));
            }
        }

        private static readonly STSMxAttenuation.AttMode.Type[] s_modes =
        {
            STSMxAttenuation.AttMode.Type.PA_ON_RF0_IF0, STSMxAttenuation.AttMode.Type.PA_OFF_RF0_IF0,
            STSMxAttenuation.AttMode.Type.PA_OFF_RF0_IF10, STSMxAttenuation.AttMode.Type.PA_OFF_RF0_IF15,
            STSMxAttenuation.AttMode.Type.TSMXH_PA_ON_RF0_IF0, STSMxAttenuation.AttMode.Type.TSMXH_PA_OFF_RF0_IF0,
            STSMxAttenuation.AttMode.Type.TSMXH_PA_OFF_RF10_IF0, STSMxAttenuation.AttMode.Type.TSMXH_PA_OFF_RF20_IF0,
            STSMxAttenuation.AttMode.Type.TSMXH_PA_OFF_RF30_IF0, STSMxAttenuation.AttMode.Type.TSMXH_PA_OFF_RF30_IF10,
            STSMxAttenuation.AttMode.Type.TSMXH_PA_OFF_RF30_IF15,
        };
        // per mode: noise figure and the level at which the A/D converter overflows, in dB(m)
        private static readonly double[] s_noiseFigure = { 7, 17, 27, 32, 7, 17, 27, 37, 47, 57, 62 };
        private static readonly double[] s_overflow = { -25, -10, 0, 5, -25, -10, 0, 10, 20, 30, 35 };

        private static int AttenuationIndex(STSMxAttenuation.AttMode.Type mode)
        {
            return Array.IndexOf(s_modes, mode);
        }

        public override void* Measure(ulong u64DeviceTimeIn40ns, uint dwPcTimeStampInMs)
        {
            if (m_settings.TriggerSettings.eTriggerMode == STriggerSettings.etTriggerMode.TM_EXTERNAL && !Session.HasPort(STSMPort.Mode.Type.TRIGGER_IN))
                return null;
            uint count = m_settings.ChannelSettings.dwCount;
            SMeasResult* r = (SMeasResult*)NativeObject.Alloc(sizeof(SMeasResult) + (int)count * sizeof(SMeasResult.SPowerResult));
            SMeasResult.SPowerResult* list = (SMeasResult.SPowerResult*)(r + 1);
            r->dwPcTimeStampInMs = dwPcTimeStampInMs;
            r->u64DeviceTimeIn40ns = u64DeviceTimeIn40ns;
            r->dwCountOfPowerResults = count;
            r->ListOfPowerResults = count > 0 ? list : null;
            SFrequencySetting* t = m_settings.ChannelSettings.TableOfFrequencySetting;
            for (uint i = 0; i < count; i++)
            {
                int mode = AttenuationIndex(t[i].eMinAttenuation);
                // Power, attenuation switching and overflow come from the simulated emitters,
                // fixed per-mode noise-figure and overflow tables, and pseudo-random spread. A
                // real receiver measures what reaches its RF input, so these levels and flags say
                // nothing about how the real layer picks modes or reports levels.
                double input = Scanner.PowerInBand(t[i].dCenterFrequencyInMHz * 1e6, t[i].dBandwidthInHz, 0);
                // automatic switching takes more attenuation (within the same receiver range) until the A/D converter copes
                int last = mode < 4 ? 3 : 10;
                while (m_settings.eAttenuationSwitchMode == etAttenuationSwitchMode.AS_AUTO && input > s_overflow[mode] && mode < last)
                    mode++;
                double power = Scanner.PowerInBand(t[i].dCenterFrequencyInMHz * 1e6, t[i].dBandwidthInHz, s_noiseFigure[mode]);
                // the spread of a reading shrinks with the measurement time
                double spread = 3.0 / Math.Sqrt(t[i].dwMeastimeIn_us / 100.0);
                power += (Session.Random.NextDouble() - 0.5) * spread;
                if (m_settings.eDetector == etDetector.TD_PEAK) power += 3.0 + spread;
                else if (m_settings.eDetector == etDetector.TD_AVERAGE) power -= 1.0;
                list[i].wFrequencyIndex = (ushort)i;
                list[i].u64DeviceTimeIn40ns = u64DeviceTimeIn40ns;
                list[i].sPowerInDBm100 = (short)Math.Max(short.MinValue + 1, Math.Min(short.MaxValue, Math.Round(power * 100)));
                list[i].eAttMode = s_modes[mode];
                list[i].bAdcOverflow = input > s_overflow[mode];
                list[i].pNext = i + 1 < count ? &list[i + 1] : null;
                if (list[i].bAdcOverflow)
                    Session.WarnOnce(CViComReceiverListener.Warning.Type.RfLevelHigh, "A/D converter overflow at " + t[i].dCenterFrequencyInMHz + " MHz with " + s_modes[mode]);
            }
            return r;
        }

        public override void FreeResult(void* pResult)
        {
            NativeObject.Free(pResult);
        }

        /// <summary>Device time, then per frequency its index and power (little-endian).</summary>
        public override byte[] RawBytes(void* pResult)
        {
            SMeasResult* r = (SMeasResult*)pResult;
            byte[] b = new byte[8 + 4 * r->dwCountOfPowerResults];
            BitConverter.GetBytes(r->u64DeviceTimeIn40ns).CopyTo(b, 0);
            SMeasResult.SPowerResult* p = r->ListOfPowerResults;
            for (int i = 0; p != null; i++, p = p->pNext)
            {
                BitConverter.GetBytes(p->wFrequencyIndex).CopyTo(b, 8 + 4 * i);
                BitConverter.GetBytes(p->sPowerInDBm100).CopyTo(b, 10 + 4 * i);
            }
            return b;
        }
    }
}
