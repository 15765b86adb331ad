// Stand-in for the vendor's native ViCom layer, RS232 technology (namespace VelreFen.ViCom.RS232): its
// types as the wrapper reaches them (see Core.cs for how they are built), its TSMx loader and
// interface objects, and the scanner's serial port with a loop-back plug: the characters sent come
// back as received data at the pace of the baud rate (10 bits a character), with an overrun error
// when more arrive than the receive buffer holds. Own code, written from the wrapper's callers.
using System;
using System.Collections.Generic;
using VelreFen.ViCom.StandIn;

namespace VelreFen.ViCom.RS232
{
    public enum etBAUDRATE
    {
        BAUDRATE_4800 = 4800, BAUDRATE_9600 = 9600, BAUDRATE_14400 = 14400, BAUDRATE_19200 = 19200,
        BAUDRATE_38400 = 38400, BAUDRATE_57600 = 57600, BAUDRATE_115200 = 115200,
    }

    public enum etSILENT_MODE { SILENTMODE_LEAVE_UNCHANGED = 0, SILENTMODE_SWITCH_OFF = 2, SILENTMODE_SWITCH_ON = 4 }

    public unsafe struct SCharacterBuffer
    {
        public uint dwCharCount;
        public sbyte* pcCharacters;
    }

    public struct SSettings
    {
        public uint dwReceiverIndex;
        public SResultBufferDepth ResultBufferDepth;
        public etBAUDRATE eBaudRate;
        public etSILENT_MODE eSilentMode;
    }

    public unsafe struct SMeasResult
    {
        public struct SHardwareErros
        {
            public bool bFrameError;
            public bool bOverrunError;
        }

        public SHardwareErros* pHardwareErros;
        /// <summary>The received characters, zero-terminated.</summary>
        public SCharacterBuffer* pReceiveData;
    }

    /// <summary>The RS232 result listener.</summary>
    public struct CViComRS232InterfaceDataProcessor
    {
        /// <summary>(ushort dwScannerDataId)</summary>
        public nint m_CB_RegisterScannerId;
        public nint m_CB_RemoveScannerId;
        /// <summary>(SMeasResult* pData)</summary>
        public nint m_CB_OnScannerDataMeasured;
    }

    public unsafe struct CViComRS232Interface
    {
        internal nint m_hImpl;
        private Rs232Scanner Impl { get { return NativeObject.Get<Rs232Scanner>(m_hImpl); } }

        public CViComBasicInterface* GetBasicInterface(CViComError* pError) { return (CViComBasicInterface*)Impl.Basic(pError); }
        public void SetBaudRate(etBAUDRATE eBaudrate, CViComError* pError) { Impl.SetBaudRate(eBaudrate, pError); }
        public void SetSilentMode(etSILENT_MODE eSilentMode, CViComError* pError) { Impl.SetSilentMode(eSilentMode, pError); }
        public void GetSettings(SSettings* pSettings, CViComError* pError) { Impl.GetSettings(pSettings, pError); }
        /// <summary>The oldest result; valid until the next GetResult.</summary>
        public SMeasResult* GetResult(uint dwTimeOutInMs, CViComError* pError) { return (SMeasResult*)Impl.GetResult(dwTimeOutInMs, pError); }
        public void SendData(SCharacterBuffer* pTxData, CViComError* pError) { Impl.SendData(pTxData, pError); }
        public void RegisterResultDataListener(CViComRS232InterfaceDataProcessor* pListener, CViComError* pError) { Impl.RegisterResultDataListener(pListener, pError); }
        public void UnregisterResultDataListener(CViComRS232InterfaceDataProcessor* pListener, CViComError* pError) { Impl.UnregisterResultDataListener(pListener, pError); }
    }

    /// <summary>The RS232 loader of the TSMx family.</summary>
    public unsafe struct ICViComTsmxLoaderRS232
    {
        internal nint m_hImpl;

        public static ICViComTsmxLoaderRS232* Create()
        {
            return (ICViComTsmxLoaderRS232*)Session.Create(Family.Tsmx, s => new Rs232Scanner(s), t => (nint)NativeObject.Create(t));
        }

        public CViComRS232Interface* GetInterface(CViComError* pError) { return (CViComRS232Interface*)NativeObject.Get<Session>(m_hImpl).GetInterface(pError); }
    }

    /// <summary>The scanner's serial port with its loop-back plug.</summary>
    internal sealed unsafe class Rs232Scanner : TechnologyScanner
    {
        private const uint RS232_INTERFACE_NOT_FOUND = 14001, RS232_BAUD_RATE = 14006, RS232_SILENT_MODE = 14007, RS232_DATABUFFER = 14008, RS232_DATABUFFER_SIZE = 14009;
        public const int ReceiveBufferSize = 4096;
        private const uint MaxTxCharCount = 0x00010000;
        private SSettings m_settings;
        /// <summary>Characters on the line, not yet received.</summary>
        private readonly Queue<sbyte> m_line = new Queue<sbyte>();
        private bool m_overrun;
        private double m_credit;

        public Rs232Scanner(Session session) : base(session)
        {
            m_settings.eBaudRate = etBAUDRATE.BAUDRATE_9600;
            m_settings.eSilentMode = etSILENT_MODE.SILENTMODE_SWITCH_OFF;
        }

        public override Technology.Type Technology { get { return ViCom.Technology.Type.RS232; } }
        public override uint InterfaceNotFoundCode { get { return RS232_INTERFACE_NOT_FOUND; } }

        public void* Basic(CViComError* pError) { return Session.GetBasicInterface(pError); }

        public void SetBaudRate(etBAUDRATE eBaudrate, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                if (!Enum.IsDefined(typeof(etBAUDRATE), eBaudrate))
                    StandInCodes.Fail(pError, RS232_BAUD_RATE, "baud rate " + (int)eBaudrate + " not supported");
                else
                    m_settings.eBaudRate = eBaudrate;
            }
        }

        public void SetSilentMode(etSILENT_MODE eSilentMode, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                if (!Enum.IsDefined(typeof(etSILENT_MODE), eSilentMode))
                    StandInCodes.Fail(pError, RS232_SILENT_MODE, "unknown silent mode " + (int)eSilentMode);
                else if (eSilentMode != etSILENT_MODE.SILENTMODE_LEAVE_UNCHANGED)
                    m_settings.eSilentMode = eSilentMode;
            }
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
            }
        }

        /// <summary>In silent mode the transmitter stays off, so nothing reaches the line.</summary>
        public void SendData(SCharacterBuffer* p, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                if (p->pcCharacters == null)
                    StandInCodes.Fail(pError, RS232_DATABUFFER, "no characters");
                else if (p->dwCharCount == 0 || p->dwCharCount > MaxTxCharCount)
                    StandInCodes.Fail(pError, RS232_DATABUFFER_SIZE, "character count " + p->dwCharCount + " out of range 1.." + MaxTxCharCount);
                else if (m_settings.eSilentMode != etSILENT_MODE.SILENTMODE_SWITCH_ON)
                {
                    for (uint i = 0; i < p->dwCharCount; i++)
                    {
                        // what the receive buffer can't hold is lost
                        if (m_line.Count < ReceiveBufferSize)
                            m_line.Enqueue(p->pcCharacters[i]);
                        else
                            m_overrun = true;
                    }
                }
            }
        }

        public override bool Prepare(List<KeyValuePair<SMessage.MessageType.Type, string>> messages, CViComError* pError)
        {
            messages.Add(new KeyValuePair<SMessage.MessageType.Type, string>(SMessage.MessageType.Type.INFO,
                "RS232 at " + (int)m_settings.eBaudRate + " baud, " + m_settings.eSilentMode));
            m_credit = 0;
            return true;
        }

        public override int CycleTimeMs { get { return 50; } }

        /// <summary>The characters that arrived during the cycle; no result while the line is quiet.</summary>
        public override void* Measure(ulong u64DeviceTimeIn40ns, uint dwPcTimeStampInMs)
        {
            m_credit += (int)m_settings.eBaudRate / 10.0 * CycleTimeMs / 1000;
            int n = (int)Math.Min(m_credit, m_line.Count);
            if (n == 0 && !m_overrun)
                return null;
            m_credit -= n;
            SMeasResult* r = (SMeasResult*)NativeObject.Alloc(sizeof(SMeasResult) + sizeof(SMeasResult.SHardwareErros) + sizeof(SCharacterBuffer) + n + 1);
            r->pHardwareErros = (SMeasResult.SHardwareErros*)(r + 1);
            r->pReceiveData = (SCharacterBuffer*)(r->pHardwareErros + 1);
            r->pReceiveData->pcCharacters = (sbyte*)(r->pReceiveData + 1);
            r->pReceiveData->dwCharCount = (uint)n;
            for (int i = 0; i < n; i++)
                r->pReceiveData->pcCharacters[i] = m_line.Dequeue();
            r->pHardwareErros->bOverrunError = m_overrun;
            m_overrun = false;
            return r;
        }

        public override void FreeResult(void* pResult)
        {
            NativeObject.Free(pResult);
        }

        /// <summary>The received characters.</summary>
        public override byte[] RawBytes(void* pResult)
        {
            SCharacterBuffer* d = ((SMeasResult*)pResult)->pReceiveData;
            byte[] b = new byte[d->dwCharCount];
            for (int i = 0; i < b.Length; i++)
                b[i] = (byte)d->pcCharacters[i];
            return b;
        }
    }
}
