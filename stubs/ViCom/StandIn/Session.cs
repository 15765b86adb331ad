// Stand-in for the vendor's ViCom layer: one loader's connection to the scanner (connect, receiver
// table, the basic interface's state, the measurement thread) and the base of each technology's
// measurement. Own code, written from the wrapper's callers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Xml;

namespace VelreFen.ViCom.StandIn
{
    /// <summary>The scanner families, as the loaders name them.</summary>
    public enum Family { Tsmx, TsmxPps2, Tsmw, Tsme }

    /// <summary>A result listener as every technology's vendor listener lays it out.</summary>
    internal struct ResultListenerSlots
    {
        public nint m_CB_RegisterScannerId;
        public nint m_CB_RemoveScannerId;
        public nint m_CB_OnScannerDataMeasured;
    }

    /// <summary>
    /// One technology's measurement on a session: a new technology derives from it, gives its native
    /// interface and produces its native results from the settings it was given.
    /// </summary>
    internal abstract unsafe class TechnologyScanner
    {
        protected readonly Session Session;
        private ResultListenerSlots* m_listener;
        private readonly Queue<IntPtr> m_results = new Queue<IntPtr>();
        private void* m_taken;
        private uint m_thrashed;

        protected TechnologyScanner(Session session) { Session = session; }

        public abstract Technology.Type Technology { get; }
        /// <summary>The code GetInterface reports before Connect.</summary>
        public abstract uint InterfaceNotFoundCode { get; }
        /// <summary>Checks the settings at StartMeasurement, adding its messages; false stops the start.</summary>
        public abstract bool Prepare(List<KeyValuePair<SMessage.MessageType.Type, string>> messages, CViComError* pError);
        /// <summary>Milliseconds until the next result.</summary>
        public abstract int CycleTimeMs { get; }
        /// <summary>A new native result, or null when none is due.</summary>
        public abstract void* Measure(ulong u64DeviceTimeIn40ns, uint dwPcTimeStampInMs);
        public abstract void FreeResult(void* pResult);
        /// <summary>The bytes the raw data listener receives for a result.</summary>
        public abstract byte[] RawBytes(void* pResult);

        public void RegisterResultDataListener(void* pListener, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (pListener == null) { NativeObject.SetError(pError, ErrorCodes.LISTENER_IS_NULL, "listener is null"); return; }
                if (m_listener != null) { NativeObject.SetError(pError, ErrorCodes.LISTENER_IS_ALREADY_REGISTERED, "a listener is already registered"); return; }
                m_listener = (ResultListenerSlots*)pListener;
                if (Session.ScannerId != 0)
                    Call(m_listener->m_CB_RegisterScannerId, Session.ScannerId);
                NativeObject.SetError(pError, 0, "");
            }
        }

        public void UnregisterResultDataListener(void* pListener, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (pListener == null || pListener != m_listener) { NativeObject.SetError(pError, ErrorCodes.LISTENER_IS_NOT_REGISTERED, "listener is not registered"); return; }
                if (Session.ScannerId != 0)
                    Call(m_listener->m_CB_RemoveScannerId, Session.ScannerId);
                m_listener = null;
                NativeObject.SetError(pError, 0, "");
            }
        }

        internal virtual void OnStart(ushort scannerId)
        {
            if (m_listener != null)
                Call(m_listener->m_CB_RegisterScannerId, scannerId);
        }

        internal virtual void OnStop(ushort scannerId)
        {
            if (m_listener != null)
                Call(m_listener->m_CB_RemoveScannerId, scannerId);
        }

        /// <summary>Hands a new result to the listener, then queues it for GetResult (oldest thrashed past the depth).</summary>
        internal void Deliver(void* pResult)
        {
            if (m_listener != null)
                ((delegate* unmanaged[Stdcall]<void*, void>)m_listener->m_CB_OnScannerDataMeasured)(pResult);
            m_results.Enqueue((IntPtr)pResult);
            TrimTo(Session.ResultBufferDepth);
            System.Threading.Monitor.PulseAll(Session.Sync);
        }

        internal void TrimTo(uint depth)
        {
            while (m_results.Count > depth)
            {
                FreeResult((void*)m_results.Dequeue());
                m_thrashed++;
            }
        }

        internal uint BufferedCount { get { return (uint)m_results.Count; } }
        internal uint ThrashedCount { get { return m_thrashed; } }

        /// <summary>The oldest queued result; it stays valid until the next GetResult.</summary>
        public void* GetResult(uint dwTimeOutInMs, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return null;
                if (m_taken != null) { FreeResult(m_taken); m_taken = null; }
                Stopwatch sw = Stopwatch.StartNew();
                while (m_results.Count == 0)
                {
                    int left = (int)dwTimeOutInMs - (int)sw.ElapsedMilliseconds;
                    if (left <= 0 || !System.Threading.Monitor.Wait(Session.Sync, left) && m_results.Count == 0)
                    {
                        NativeObject.SetError(pError, ErrorCodes.TIME_OUT, "no result within " + dwTimeOutInMs + " ms");
                        return null;
                    }
                }
                m_taken = (void*)m_results.Dequeue();
                NativeObject.SetError(pError, 0, "");
                return m_taken;
            }
        }

        internal virtual void FreeAll()
        {
            TrimTo(0);
            if (m_taken != null) { FreeResult(m_taken); m_taken = null; }
        }

        internal static void Call(nint slot, ushort scannerId)
        {
            if (slot != 0)
                ((delegate* unmanaged[Stdcall]<ushort, void>)slot)(scannerId);
        }
    }

    /// <summary>A loader and its connection to the scanner; the basic interface's calls land here.</summary>
    public sealed unsafe class Session
    {
        internal readonly object Sync = new object();
        private static readonly List<Session> s_connected = new List<Session>();
        private static int s_nextScannerId;

        private readonly Family m_family;
        private readonly TechnologyScanner m_tech;
        private readonly void* m_loader;
        private readonly void* m_basic;
        private readonly void* m_techIf;
        private readonly Stopwatch m_clock = Stopwatch.StartNew();
        private readonly Random m_random;
        private CViComReceiverListener* m_listener;
        private CViComRawDataProcessor* m_rawListener;
        private bool m_connected;
        private string m_address;
        private readonly List<IntPtr> m_owned = new List<IntPtr>();
        private SConnectedReceiverTable m_table;
        private sbyte* m_versionText;

        // the basic interface's state
        private uint m_selectedReceiver;
        private STSMPort m_port;
        internal uint ResultBufferDepth = 1024;
        internal TimeBaseSynchronisationMode.Type TimeBaseMode = TimeBaseSynchronisationMode.Type.INTERNAL;
        internal SPreSelection.Type PreSelection = SPreSelection.Type.AUTO;
        internal float AgcTimeConstantInMs = 30e3f;
        internal string TransducerFile;
        private SMessage* m_messages;
        private uint m_messageCount;
        private Thread m_thread;
        private volatile bool m_stopRequested;
        private readonly ManualResetEvent m_stopped = new ManualResetEvent(true);
        private bool m_warned;
        internal ushort ScannerId;

        private Session(Family family, Func<Session, TechnologyScanner> technology, Func<TechnologyScanner, nint> createInterface)
        {
            m_family = family;
            m_tech = technology(this);
            m_random = new Random((int)family * 31 + (int)m_tech.Technology);
            m_loader = NativeObject.Create(this);
            m_basic = NativeObject.Create(this);
            m_techIf = (void*)createInterface(m_tech);
        }

        /// <summary>A new native loader of this family and technology (its struct's Create calls this).</summary>
        internal static void* Create(Family family, Func<Session, TechnologyScanner> technology, Func<TechnologyScanner, nint> createInterface)
        {
            return new Session(family, technology, createInterface).m_loader;
        }

        internal static void Release(void* pLoader)
        {
            if (pLoader == null)
                return;
            Session s = NativeObject.Get<Session>(*(nint*)pLoader);
            s.Disconnect(null);
            s.m_tech.FreeAll();
            foreach (IntPtr p in s.m_owned)
                NativeObject.Free((void*)p);
            NativeObject.Destroy(s.m_techIf);
            NativeObject.Destroy(s.m_basic);
            NativeObject.Destroy(s.m_loader);
        }

        internal static Session[] ConnectedSessions()
        {
            lock (s_connected)
                return s_connected.ToArray();
        }

        internal Family Family { get { return m_family; } }
        internal Random Random { get { return m_random; } }
        internal SConnectedReceiverTable.SReceiver* SelectedReceiver { get { return &m_table.Receivers[m_selectedReceiver]; } }
        internal bool HasPort(STSMPort.Mode.Type mode) { return m_port.eMode == mode; }

        /// <summary>False, with NO_DEVICE, while not connected.</summary>
        internal bool Check(CViComError* pError)
        {
            if (m_connected)
            {
                NativeObject.SetError(pError, 0, "");
                return true;
            }
            NativeObject.SetError(pError, ErrorCodes.NO_DEVICE, "not connected");
            return false;
        }

        internal void* GetInterface(CViComError* pError)
        {
            if (!m_connected)
            {
                NativeObject.SetError(pError, m_tech.InterfaceNotFoundCode, m_tech.Technology + " interface not found: not connected");
                return null;
            }
            NativeObject.SetError(pError, 0, "");
            return m_techIf;
        }

        private sbyte* Own(string s)
        {
            sbyte* p = NativeObject.String(s);
            m_owned.Add((IntPtr)p);
            return p;
        }

        private void* OwnAlloc(int size)
        {
            void* p = NativeObject.Alloc(size);
            m_owned.Add((IntPtr)p);
            return p;
        }

        private void Progress(float pct, string text)
        {
            if (m_listener == null || m_listener->m_CB_OnConnectProgress == 0)
                return;
            sbyte* t = NativeObject.String(text);
            try { ((delegate* unmanaged[Stdcall]<float, sbyte*, void>)m_listener->m_CB_OnConnectProgress)(pct, t); }
            finally { NativeObject.Free(t); }
        }

        internal void Warn(CViComReceiverListener.Warning.Type warning, string text)
        {
            if (m_listener == null || m_listener->m_CB_OnWarning == 0)
                return;
            sbyte* t = NativeObject.String(text);
            try { ((delegate* unmanaged[Stdcall]<CViComReceiverListener.Warning.Type, sbyte*, void>)m_listener->m_CB_OnWarning)(warning, t); }
            finally { NativeObject.Free(t); }
        }

        /// <summary>A warning the measurement raises, once per start.</summary>
        internal void WarnOnce(CViComReceiverListener.Warning.Type warning, string text)
        {
            if (m_warned)
                return;
            m_warned = true;
            Warn(warning, text);
        }

        private void Error(CViComReceiverListener.Error.Type error, string text)
        {
            if (m_listener == null || m_listener->m_CB_OnError == 0)
                return;
            sbyte* t = NativeObject.String(text);
            try { ((delegate* unmanaged[Stdcall]<CViComReceiverListener.Error.Type, sbyte*, void>)m_listener->m_CB_OnError)(error, t); }
            finally { NativeObject.Free(t); }
        }

        // ---- loader

        internal bool Connect(sbyte* pcIpAddress, CViComReceiverListener* pListener, CViComError* pError)
        {
            string address = pcIpAddress == null ? "" : new string(pcIpAddress);
            if (m_connected)
            {
                NativeObject.SetError(pError, ErrorCodes.INTERFACE_ALREADY_LOADED, "already connected to " + m_address);
                return false;
            }
            m_listener = pListener;
            Scanner.Trace("connect " + m_family + "/" + m_tech.Technology + " to " + address);
            Progress(0f, "connecting to " + address);
            if (!string.Equals(address.Trim(), Scanner.Address, StringComparison.OrdinalIgnoreCase))
            {
                string text = "connect failed: no scanner answers at " + address;
                Error(CViComReceiverListener.Error.Type.ConnectionLost, text);
                NativeObject.SetError(pError, ErrorCodes.CONNECT_FAILED, text);
                m_listener = null;
                return false;
            }
            m_address = address;
            BuildReceiverTable();
            Progress(50f, "receiver found: " + m_table.Receivers[0].eReceiver + " #" + m_table.Receivers[0].dwSerialNumber);
            m_connected = true;
            lock (s_connected)
                s_connected.Add(this);
            Progress(100f, "connected");
            NativeObject.SetError(pError, 0, "");
            return true;
        }

        internal bool Disconnect(CViComError* pError)
        {
            NativeObject.SetError(pError, 0, "");
            if (!m_connected)
                return false;
            Stop();
            m_stopped.WaitOne();
            m_connected = false;
            lock (s_connected)
                s_connected.Remove(this);
            Scanner.Trace("disconnect " + m_family + "/" + m_tech.Technology + " from " + m_address);
            m_listener = null;
            return true;
        }

        internal void LoseConnection()
        {
            string text = "connection to " + m_address + " lost";
            Error(CViComReceiverListener.Error.Type.ConnectionLost, text);
            Scanner.LowLevelError(text, "ViCom", 0x10);
            Disconnect(null);
        }

        internal void SetSettings(SReceiverSettings* pSettings, CViComError* pError)
        {
            AgcTimeConstantInMs = pSettings->fAgcTimeConstantInMs;
            NativeObject.SetError(pError, 0, "");
        }

        internal void* GetBasicInterface(CViComError* pError)
        {
            return Check(pError) ? m_basic : null;
        }

        private void BuildReceiverTable()
        {
            if (m_table.Receivers != null)
                return;
            uint hash = 2166136261;
            foreach (char c in Scanner.Address)
                hash = (hash ^ c) * 16777619;
            SConnectedReceiverTable.SReceiver* r = (SConnectedReceiverTable.SReceiver*)OwnAlloc(sizeof(SConnectedReceiverTable.SReceiver));
            System.Net.IPAddress ip;
            if (System.Net.IPAddress.TryParse(Scanner.Address, out ip))
            {
                byte[] b = ip.GetAddressBytes();
                for (int i = 0; i < b.Length; i++)
                    r->bIpAddress[i] = b[i];
                r->bIpVersion = (byte)(b.Length == 16 ? 6 : 4);
            }
            else
                r->bIpVersion = 4;
            r->dwSerialNumber = 100000 + hash % 900000;
            r->pcMaterialNumber = Own("4900.0000." + (r->dwSerialNumber % 100).ToString("00"));
            r->dwSoftwareVersion = 0x00100300;
            r->dwHardwareVersion = 3;
            double minHz = 80e6, maxHz = 6e9;
            switch (m_family)
            {
                case Family.Tsmx:
                    r->eReceiver = Receiver.Type.TSML_CW;
                    r->dwAvailableMeasurementMask = 1 | 2 | 4 | 8 | 16 | 0x20 | 64;
                    r->dwAvailableFrontEndMask = 1;
                    break;
                case Family.TsmxPps2:
                    r->eReceiver = Receiver.Type.TSMX_PPS2;
                    r->dwAvailableMeasurementMask = 524288 | 4194304;
                    r->dwAvailableFrontEndMask = 0;
                    break;
                case Family.Tsmw:
                    r->eReceiver = Receiver.Type.TSMW;
                    r->dwAvailableMeasurementMask = 1 | 2 | 4 | 8 | 16 | 0x20 | 512 | 4096 | 131072 | 524288 | 67108864 | 134217728;
                    r->dwAvailableFrontEndMask = 3;
                    minHz = 30e6;
                    break;
                default:
                    r->eReceiver = Receiver.Type.TSME;
                    r->dwAvailableMeasurementMask = 1 | 2 | 4 | 8 | 16 | 0x20 | 512 | 4096 | 524288 | 1048576 | 67108864 | 536870912 | 1073741824 | 4294967296;
                    r->dwAvailableFrontEndMask = 1;
                    minHz = 9e3;
                    SConnectedReceiverTable.SReceiver.STsmeDcInfo* dc = (SConnectedReceiverTable.SReceiver.STsmeDcInfo*)OwnAlloc(sizeof(SConnectedReceiverTable.SReceiver.STsmeDcInfo));
                    dc->dwSerialNumber = r->dwSerialNumber + 1;
                    dc->pcConfigurationComment = Own("no downconverter");
                    r->pTsmeDcInfo = dc;
                    break;
            }
            r->dwModelNumber = (uint)r->eReceiver;
            r->dwCountOfFrequencyBands = 1;
            r->ListOfFrequencyBands = (SConnectedReceiverTable.SReceiver.SRange*)OwnAlloc(sizeof(SConnectedReceiverTable.SReceiver.SRange));
            r->ListOfFrequencyBands[0].minimum = minHz;
            r->ListOfFrequencyBands[0].maximum = maxHz;
            r->ListOfFrequencyBands[0].defaultValue = minHz;
            r->dwCountOfTemperatures = 2;
            r->ListOfTemperatures = (SConnectedReceiverTable.SReceiver.STemperature*)OwnAlloc(2 * sizeof(SConnectedReceiverTable.SReceiver.STemperature));
            r->ListOfTemperatures[0].eType = SConnectedReceiverTable.SReceiver.STemperature.TemperatureType.Type.ANALYZER;
            r->ListOfTemperatures[1].eType = SConnectedReceiverTable.SReceiver.STemperature.TemperatureType.Type.CONTROLLER;
            r->dwCountOfDeviceOptions = 1;
            r->ListOfDeviceOptions = (SConnectedReceiverTable.SReceiver.SDeviceOption*)OwnAlloc(sizeof(SConnectedReceiverTable.SReceiver.SDeviceOption));
            SConnectedReceiverTable.SReceiver.SDeviceOption* o = r->ListOfDeviceOptions;
            o->boActiveOption = true;
            o->pcOptionType = Own(m_tech.Technology.ToString());
            o->pcOptionMaterialNo = Own("4900.1000." + (int)m_tech.Technology);
            o->pcActivationType = Own("permanent");
            o->pcValidFrom = Own("");
            o->pcValidTo = Own("");
            o->pcInvalidityReason = Own("");
            o->pcTimeToExpiration = Own("");
            r->CalibrationInfo.dwCalibrationDateT1970InSec = (uint)((DateTime.UtcNow.Date - new DateTime(1970, 1, 1)).TotalSeconds);
            r->CalibrationInfo.dwVersion = 1;
            r->bHasGpsAntenna = m_family != Family.Tsmx;
            m_table.dwCountOfReceivers = 1;
            m_table.Receivers = r;
        }

        // ---- basic interface

        internal void GetVersionInfo(SVersionInfo* pInfo, CViComError* pError)
        {
            if (!Check(pError))
                return;
            pInfo->dwVersionMajor = 16;
            pInfo->dwVersionMinor = 30;
            pInfo->dwBasicInterfaceVersion = 5;
            pInfo->dwApplicationInterfaceVersion = 3;
            pInfo->dwVersionBuild = m_table.Receivers[0].dwSoftwareVersion & 0xFFFF;
        }

        internal sbyte* GetVersionInfoText(CViComError* pError)
        {
            if (!Check(pError))
                return null;
            if (m_versionText == null)
                m_versionText = Own("ViCom 16.30 build " + (m_table.Receivers[0].dwSoftwareVersion & 0xFFFF) + ", " + m_table.Receivers[0].eReceiver + " #" + m_table.Receivers[0].dwSerialNumber);
            return m_versionText;
        }

        internal void GetConnectedReceivers(SConnectedReceiverTable* pTable, CViComError* pError)
        {
            if (!Check(pError))
                return;
            // the temperatures are read now
            for (uint i = 0; i < m_table.dwCountOfReceivers; i++)
            {
                double t = 35 + m_clock.Elapsed.TotalMinutes / 2;
                m_table.Receivers[i].ListOfTemperatures[0].sTemperatureInDegreeC = (short)Math.Min(t, 60);
                m_table.Receivers[i].ListOfTemperatures[1].sTemperatureInDegreeC = (short)Math.Min(t - 4, 55);
            }
            *pTable = m_table;
        }

        internal void SelectReceiver(uint index, CViComError* pError)
        {
            if (!Check(pError))
                return;
            if (index >= m_table.dwCountOfReceivers)
                NativeObject.SetError(pError, ErrorCodes.RECEIVER_INDEX_OUT_OF_RANGE, "receiver index " + index + " out of range (count " + m_table.dwCountOfReceivers + ")");
            else
                m_selectedReceiver = index;
        }

        internal uint GetSelectedReceiverIndex(CViComError* pError)
        {
            Check(pError);
            return m_selectedReceiver;
        }

        internal void Identify(CViComError* pError)
        {
            if (Check(pError))
                Scanner.Trace("identify: " + m_table.Receivers[m_selectedReceiver].eReceiver + " #" + m_table.Receivers[m_selectedReceiver].dwSerialNumber + " blinks");
        }

        internal void LoadTransducerFile(sbyte* pcPath, CViComError* pError)
        {
            if (!Check(pError))
                return;
            if (pcPath == null)
            {
                TransducerFile = null;
                return;
            }
            string path = new string(pcPath);
            if (!File.Exists(path))
            {
                NativeObject.SetError(pError, ErrorCodes.TRANSDUCER_FILE_NOT_FOUND, "transducer file not found: " + path);
                return;
            }
            try { new XmlDocument().Load(path); }
            catch (XmlException e)
            {
                NativeObject.SetError(pError, ErrorCodes.TRANSDUCER_FILE_INVALID_XML, "transducer file is no valid XML: " + e.Message);
                return;
            }
            TransducerFile = path;
        }

        internal void SetPortConfiguration(STSMPort* pPort, CViComError* pError)
        {
            if (!Check(pError))
                return;
            if (m_family != Family.Tsmw)
                NativeObject.SetError(pError, ErrorCodes.FUNCTION_NOT_SUPPORTED_BY_DEVICE, "ports are a TSMW function");
            else
                m_port = *pPort;
        }

        internal void GetPortConfiguration(STSMPort* pPort, CViComError* pError)
        {
            if (Check(pError))
                *pPort = m_port;
        }

        internal void SetResultBufferDepth(SResultBufferDepth* pDepth, CViComError* pError)
        {
            if (!Check(pError))
                return;
            if (pDepth->dwValue < 1 || pDepth->dwValue > 1024)
            {
                NativeObject.SetError(pError, ErrorCodes.RESULT_BUFFER_DEPTH_OUT_OF_RANGE, "result buffer depth " + pDepth->dwValue + " out of range 1..1024");
                return;
            }
            lock (Sync)
            {
                ResultBufferDepth = pDepth->dwValue;
                m_tech.TrimTo(ResultBufferDepth);
            }
        }

        internal void SetTimebaseSynchronisationMode(TimeBaseSynchronisationMode.Type eMode, CViComError* pError)
        {
            if (Check(pError))
                TimeBaseMode = eMode;
        }

        internal void SetPreSelection(SPreSelection.Type ePreSelection, CViComError* pError)
        {
            if (!Check(pError))
                return;
            if (m_family != Family.Tsmw && m_family != Family.Tsme)
                NativeObject.SetError(pError, ErrorCodes.FUNCTION_NOT_SUPPORTED_BY_DEVICE, "no preselection on " + m_table.Receivers[0].eReceiver);
            else
                PreSelection = ePreSelection;
        }

        internal void StartMeasurement(CViComError* pError)
        {
            if (!Check(pError))
                return;
            lock (Sync)
            {
                if (m_thread != null)
                {
                    NativeObject.SetError(pError, ErrorCodes.STATE_MEASUREMENT, "measurement already started");
                    return;
                }
                List<KeyValuePair<SMessage.MessageType.Type, string>> messages = new List<KeyValuePair<SMessage.MessageType.Type, string>>();
                if ((TimeBaseMode == TimeBaseSynchronisationMode.Type.PPS || TimeBaseMode == TimeBaseSynchronisationMode.Type.PPS_WATCHED_BY_GSM) && !HasPort(STSMPort.Mode.Type.PPS_IN) && !m_table.Receivers[0].bHasGpsAntenna)
                    messages.Add(new KeyValuePair<SMessage.MessageType.Type, string>(SMessage.MessageType.Type.WARNING, "time base " + TimeBaseMode + " without a PPS input: running on the internal time base"));
                bool ok = m_tech.Prepare(messages, pError);
                SetMessages(messages);
                if (!ok)
                    return;
                m_stopRequested = false;
                m_warned = false;
                m_stopped.Reset();
                ScannerId = (ushort)(Interlocked.Increment(ref s_nextScannerId) % 0xFFFF + 1);
                m_thread = new Thread(Run) { IsBackground = true, Name = "ViCom stand-in " + m_tech.Technology };
                m_thread.Start();
            }
            Scanner.Trace("measurement started: " + m_tech.Technology + ", scanner id " + ScannerId);
        }

        private void SetMessages(List<KeyValuePair<SMessage.MessageType.Type, string>> messages)
        {
            if (m_messages != null)
            {
                for (uint i = 0; i < m_messageCount; i++)
                    NativeObject.Free(m_messages[i].pcszMessageText);
                NativeObject.Free(m_messages);
            }
            m_messageCount = (uint)messages.Count;
            m_messages = (SMessage*)NativeObject.Alloc(Math.Max(1, messages.Count) * sizeof(SMessage));
            for (int i = 0; i < messages.Count; i++)
            {
                m_messages[i].eMessageType = messages[i].Key;
                m_messages[i].pcszMessageText = NativeObject.String(messages[i].Value);
            }
        }

        internal bool IsMeasurementStarted(CViComError* pError)
        {
            return Check(pError) && m_thread != null && !m_stopRequested;
        }

        internal SMessage* GetMessagesDuringStartMeasurement(uint* pdwCount, CViComError* pError)
        {
            *pdwCount = 0;
            if (!Check(pError))
                return null;
            *pdwCount = m_messageCount;
            return m_messages;
        }

        internal void GetResultCounters(SResultCounters* pCounters, CViComError* pError)
        {
            if (!Check(pError))
                return;
            lock (Sync)
            {
                pCounters->dwCountOfBufferedResults = m_tech.BufferedCount;
                pCounters->dwCountOfThrashedResults = m_tech.ThrashedCount;
            }
        }

        internal void StopMeasurement(CViComError* pError)
        {
            if (!Check(pError))
                return;
            if (m_thread == null || m_stopRequested)
                NativeObject.SetError(pError, ErrorCodes.STATE_IDLE, "no measurement running");
            else
                Stop();
        }

        private void Stop()
        {
            m_stopRequested = true;
        }

        internal bool HasMeasurementStopped(uint dwTimeOutInMs, CViComError* pError)
        {
            return Check(pError) && m_stopped.WaitOne((int)Math.Min(dwTimeOutInMs, int.MaxValue));
        }

        internal void RegisterRawDataListener(CViComRawDataProcessor* pListener, CViComError* pError)
        {
            if (!Check(pError))
                return;
            lock (Sync)
            {
                if (pListener == null) NativeObject.SetError(pError, ErrorCodes.LISTENER_IS_NULL, "listener is null");
                else if (m_rawListener != null) NativeObject.SetError(pError, ErrorCodes.LISTENER_IS_ALREADY_REGISTERED, "a raw data listener is already registered");
                else m_rawListener = pListener;
            }
        }

        internal void UnregisterRawDataListener(CViComRawDataProcessor* pListener, CViComError* pError)
        {
            if (!Check(pError))
                return;
            lock (Sync)
            {
                if (pListener == null || pListener != m_rawListener) NativeObject.SetError(pError, ErrorCodes.LISTENER_IS_NOT_REGISTERED, "raw data listener is not registered");
                else m_rawListener = null;
            }
        }

        private void Raw(byte[] data, int info)
        {
            if (m_rawListener == null || m_rawListener->m_CB_OnScannerDataMeasured == 0)
                return;
            fixed (byte* p = data)
                ((delegate* unmanaged[Stdcall]<byte*, uint, int, void>)m_rawListener->m_CB_OnScannerDataMeasured)(p, (uint)data.Length, info);
        }

        /// <summary>The measurement thread: a result each cycle until stopped.</summary>
        private void Run()
        {
            lock (Sync)
            {
                m_tech.OnStart(ScannerId);
                if (m_rawListener != null)
                {
                    TechnologyScanner.Call(m_rawListener->m_CB_RegisterScannerId, ScannerId);
                    Raw(new byte[] { (byte)m_tech.Technology, (byte)(ScannerId >> 8), (byte)ScannerId, (byte)m_family }, 0);
                }
            }
            while (!m_stopRequested)
            {
                Thread.Sleep(Math.Max(1, m_tech.CycleTimeMs));
                if (m_stopRequested)
                    break;
                lock (Sync)
                {
                    ulong deviceTime = (ulong)(m_clock.Elapsed.Ticks / 400);
                    void* result = m_tech.Measure(deviceTime, (uint)Environment.TickCount);
                    if (result == null)
                        continue;
                    m_tech.Deliver(result);
                    if (m_rawListener != null)
                        Raw(m_tech.RawBytes(result), 1);
                }
            }
            lock (Sync)
            {
                m_tech.OnStop(ScannerId);
                if (m_rawListener != null)
                    TechnologyScanner.Call(m_rawListener->m_CB_RemoveScannerId, ScannerId);
                ScannerId = 0;
                m_thread = null;
                m_stopped.Set();
            }
            Scanner.Trace("measurement stopped: " + m_tech.Technology);
        }
    }
}
