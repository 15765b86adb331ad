/*
 * Frames, sends and receives word packets with a device over a serial port or a TCP connection,
 * with 16-bit sequence numbers, acknowledgements and retries, plus helpers that build each
 * command's payload. On the read side, processData pulls packets through receive and readPacket,
 * which unframe the byte stream and check its CRC, answer ack requests and consume incoming acks,
 * then queue everything else for getPackets to hand to the device. On the write side, each helper
 * builds a word list and calls sendCommand; send stamps a sequence and reSend frames, escapes and
 * writes the packet, recording it as pending. checkAcknowledgements rewrites unacked packets about
 * once a second, and waitForAcknowledgements lets callers block until theirs is acked. openPort
 * must run before sends can proceed, since reSend waits on a gate that startThreads opens and
 * closePort shuts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using ELVINIX.Common;
using ELVINIX.DragonFlySkin;
using ELVINIX.Exceptions;

namespace ELVINIX.FireFly
{
internal class Packeter
{
    private static readonly Logger logger = Logger.GetLogger(typeof (Packeter));

    #region Constructors.

    /// <summary>
    /// The queue wrapper built here is the only way the reader and consumer threads touch
    /// _packetQueue. _portSem starts clear, so any send made before openPort waits in reSend. The
    /// measureStopped subscription feeds the per-measurement semaphores that stopMeasurement waits
    /// on.
    /// </summary>
    public Packeter(Device device)
    {
        _device = device;
        _syncedPacketQueue = Queue.Synchronized(_packetQueue);
        _ackWait.set();
        _portSem.clear();

        Measurements.Message.measureStopped += messageMeasureStopped;
    }

    /// <summary>
    /// Stops the threads and closes the stream only if a serial port or TCP client is still held.
    /// </summary>
    ~Packeter()
    {
        if (_port != null || _client != null)
            closePort();
    }

    #endregion

    #region Port access - switches between serial port and network port

    public bool openPort(string portName)
    {
        // Names starting with "COM" take the serial path; any other string is taken as a host for
        // the TCP path. A null name throws NullReferenceException here.
        bool result = (portName.StartsWith("COM")) ? openSerialPort(portName) : openNetworkPort(portName);

        // One replay source per packeter: a source made on each open answered every data request
        // again after a reopen. A source made while the file was missing never answers, so a
        // reopen after the file is put in place makes it again.
        if (result && (dataSource == null || !dataSource.HasFile))
            dataSource = new CollectDataSource(this);

        return result;
    }

    private bool openNetworkPort(string ipAddress)
    {
        // Network devices are reached on fixed TCP port 17000. The reader, consumer and ack
        // threads start as for serial ports; the read timeout lets closePort stop the reader.
        try
        {
            _client = new TcpClient(ipAddress, 17000);
        }
        catch (Exception e)
        {
            // _client is reset so receive and the finalizer treat the connection as absent.
            logger.Error("Exception when connecting to " + ipAddress + ": " + e.Message);
            _client = null;
            return false;
        }
        _client.ReceiveTimeout = 1000;
        _baseStream = _client.GetStream();
        return startThreads();
    }

    /// <summary>
    /// Returns false without touching the open port if one is already held. On an open error the
    /// half-made port is disposed and _port left null, so a later call can try again.
    /// </summary>
    private bool openSerialPort(string portName)
    {
        if (_port != null)
            return false;

        // 921600 baud, no parity, 8 data bits, one stop bit.
        _port = new SerialPort(portName, 921600, Parity.None, 8, StopBits.One);

        try
        {
            _port.Open ();
            _baseStream = _port.BaseStream;
            logger.Info("Port: " + portName + " open.");
        }
        catch (Exception e)
        {
            logger.Error("Exception when opening port: " + e.Message);
            _port.Dispose();
            _port = null;
            return false;
        }
        // The one-second timeout makes a blocked read in getPortByte throw, so the reader thread
        // regains control. Bytes left in both driver buffers are dropped before the threads start.
        _port.ReadTimeout = 1000;
        _port.DiscardInBuffer();
        _port.DiscardOutBuffer();
        _port.Handshake = Handshake.None;
        _port.Encoding = Encoding.UTF8;           //Handle all 256 bytes.
        logger.Info("Read Buffer Size: " + _port.ReadBufferSize);
        logger.Info("DSR Value: " + _port.DsrHolding);
        logger.Info("CTS Value: " + _port.CtsHolding);
        logger.Info("DTR Value: " + _port.DtrEnable);
        // Line errors are only logged; reading carries on.
        _port.ErrorReceived += portErrorReceived;
        // RTS flow control is switched on only after the line states above have been logged with
        // handshaking off.
        _port.Handshake = Handshake.RequestToSend;
        _port.DtrEnable = true;       //Temporary fix for USB<->USB
        return startThreads();
    }

    /// <summary>
    /// Each continue flag is set before its thread starts, so the loop does not exit on its first
    /// check, and _queueNotFullSem is set so the reader does not begin blocked. After the send gate
    /// opens, _sequenceReset makes the first received packet set the read sequence, acks pending
    /// from a previous connection are dropped and write numbering restarts at 0.
    /// </summary>
    private bool startThreads()
    {
        _processDataThread = new Thread(processData);
        _continueProcessing = true;
        _queueNotFullSem.set();
        _processDataThread.Start();
        _firePackets = new Thread(getPackets);
        _continueFireing = true;
        _firePackets.Start();
        _checkAcknowledgementsThread = new Thread(checkAcknowledgements);
        _continueCheckingAcks = true;
        _checkAcknowledgementsThread.Priority = ThreadPriority.AboveNormal;
        _checkAcknowledgementsThread.Start();
        _portSem.set();
        _sequenceReset = true;
        _pendingAcknowledgements.Clear();
        _writeSequence = 0;             
        return true;
    }

    /// <summary>
    /// Stops the threads in pipeline order: the reader first, which sees its flag only between
    /// packets; then the consumer, woken through _queueNotEmptySem because it may be waiting on an
    /// empty queue; then the ack checker, which sleeps up to a second per pass. The stream is
    /// closed only after all three have joined, and _portSem is cleared last so later sends wait
    /// for the next open.
    /// </summary>
    public void closePort()
    {
        if (_processDataThread != null)
        {
            _continueProcessing = false;
            _processDataThread.Join();
            _continueFireing = false;
            _queueNotEmptySem.set();
            _firePackets.Join();
            _continueCheckingAcks = false;
            _checkAcknowledgementsThread.Join();
        }

        try
        {
            // A close failure is only logged, so the port and client below are still released.
            _baseStream.Close();
        }
        catch (Exception e)
        {
            logger.Warn("Close of baseStream exception: " + e.Message);
        }

        if (_port != null)
        {
            _port.Close();
            _port.Dispose();
            _port = null;
        }

        if (_client != null)
        {
            _client.Close();
            _client = null;
        }

        _portSem.clear();
    }

    private static void portErrorReceived(object sender, SerialErrorReceivedEventArgs e)
    {
        logger.Error("SerialPort ErrorReceived: " + e.EventType);
    }

    /// <summary>
    /// Ignores the exception's text and shows a fixed message through DragonFlySkin.onMessage.
    /// </summary>
    internal static void onPortClosed(PortClosedException e)
    {
        DragonFlySkin.DragonFlySkin.onMessage("Port Closed");
    }
    #endregion

    #region Read section.

    #region Constants, Fields and Properties.

    public delegate void PacketHandler(object sender, Packet packet);
    public delegate void PortClosedHandler(PortClosedException e);
    /// <summary>
    /// Frame start, frame end and escape marker words. Both ends compare them with a sliding
    /// four-byte window of the stream, so they are found at any byte offset, not only on word
    /// boundaries.
    /// </summary>
    private const uint START_VALUE = 0x45534302;
    private const uint END_VALUE = 0x4553430D;
    private const uint ESC_VALUE = 0x4553431B;

    /// <summary>
    /// Destination IDs carried in bits 16 to 27 of the control word as packet.Arg; every command
    /// goes to one of them.
    /// </summary>
    private const uint GPS_PORT = 0xF01;
    private const uint MEASUREMENT_PORT = 0xF04;
    private const uint DRIVER_PORT = 0xF05;
    private const uint BOARD_PORT = 0xF06;

    /// <summary>
    /// Driver parameter that sendDriverParameter logs and then drops without sending.
    /// </summary>
    private const uint LICENSE_FILE_PARAMETER = 638;

    /// <summary>
    /// readPacket's states: hunting for START, collecting data words, reading the checksum word
    /// after END, and done.
    /// </summary>
    private enum ParseState
    {
        START,
        DATA,
        CHECKSUM,
        COMPLETE,
    };

    /// <summary>
    /// processData waits once more than 50 packets are queued, well under the initial capacity of
    /// 100.
    /// </summary>
    private readonly Queue _packetQueue = new Queue(100);
    /// <summary>
    /// _queueNotEmptySem wakes getPacket after an enqueue or on close; _queueNotFullSem releases
    /// processData after a dequeue.
    /// </summary>
    private readonly BoolSem _queueNotEmptySem = new BoolSem();
    private readonly BoolSem _queueNotFullSem = new BoolSem();
    private bool _continueProcessing = true;
    private bool _continueFireing = true;
    private TcpClient _client;
    private DateTime _lastTime = DateTime.Now;
    private SerialPort _port;
    private Stream _baseStream;
    private readonly byte[] _readBuffer = new byte[4096];
    /// <summary>
    /// Maps each sent Packet awaiting an ack to the DateTime of its last write. Locking its
    /// SyncRoot also serializes sequence stamping and writes in send and checkAcknowledgements.
    /// </summary>
    private readonly Hashtable _pendingAcknowledgements = new Hashtable(30);
    /// <summary>
    /// Set on every received ack and by the ack checker when nothing is pending;
    /// waitForAcknowledgements clears it and waits on it.
    /// </summary>
    private readonly BoolSem _ackWait = new BoolSem();
    /// <summary>
    /// While true, the next received packet's sequence is taken as the new base instead of being
    /// checked.
    /// </summary>
    private bool _sequenceReset = true;
    /// <summary>
    /// Both counters grow without a mask; only their low 16 bits are ever compared or stamped into
    /// packets.
    /// </summary>
    private uint _readSequence;
    private uint _writeSequence;
    private readonly Queue _syncedPacketQueue;
    private Thread _processDataThread;
    private Thread _firePackets;
    private bool _continueCheckingAcks = true;
    /// <summary>
    /// Counters for countFrameRate, reset every logging period.
    /// </summary>
    private int _frameCounter;
    private int _charCounter;
    private Thread _checkAcknowledgementsThread;
    private readonly Crc32 _readCrc = new Crc32();
    private readonly Device _device;
    /// <summary>
    /// _serialByteIndex is the next unread position in _readBuffer and _bytesRead the count from
    /// the last read; _bytesRead 0 tells readPacket the read failed or timed out.
    /// </summary>
    private int _serialByteIndex;
    private int _bytesRead;
    /// <summary>
    /// Send gate: startThreads sets it, the constructor and closePort clear it.
    /// </summary>
    private readonly BoolSem _portSem = new BoolSem();
    /// <summary>
    /// One stop semaphore per measurement ID, created on first stopMeasurement and reused
    /// afterwards.
    /// </summary>
    private readonly Dictionary<int, BoolSem> _stopList = new Dictionary<int, BoolSem>(32);
    private CollectDataSource dataSource;

    #endregion Fields.

    #region Methods.

    /// <summary>
    /// Runs on whichever thread raises measureStopped; IDs that stopMeasurement never registered
    /// are ignored.
    /// </summary>
    private void messageMeasureStopped(object sender, int id)
    {
        if (_stopList.ContainsKey(id))
        {
            _stopList[id].set();
        }
    }

    /// <summary>
    /// Reader loop. A null from receive, meaning no open port or a failed or timed-out read, leads
    /// to a 500 ms pause before the next try. PortClosedException ends the loop and is rethrown on
    /// this thread; any other exception ends the loop after logging, so reading stops until the
    /// port is reopened.
    /// </summary>
    private void processData()
    {
        while (_continueProcessing)
        {
            try
            {
                Packet packet = receive();
                if (packet != null)
                {
                    // Cleared before the count check, so a dequeue that lands after the check
                    // still sets it and the wait below returns.
                    _queueNotFullSem.clear();
                    // Back-pressure: with more than 50 packets queued the reader stops reading the
                    // stream until getPacket takes one.
                    if (_syncedPacketQueue.Count > 50)
                    {
                        logger.Warn("Packet queue full.");
                        _queueNotFullSem.wait();
                    }
                    _syncedPacketQueue.Enqueue(packet);
                    _queueNotEmptySem.set();
                }
                else
                {
                    Thread.Sleep(500);
                }
            }
            catch(PortClosedException e)
            {
                _continueProcessing = false;
                logger.Error("Port Error caused processData failure " + e.Message);
                throw;
            }
            catch (Exception e)
            {
                _continueProcessing = false;
                logger.Error("processData failure: " + e.Message);
            }
        }
    }

    /// <summary>
    /// Calls to this are removed unless DEBUG is defined. Every ten seconds or more it logs packet
    /// and bit rates, counting 4 bytes per word and 10 bits per byte: 500 packets totalling 20000
    /// words over 10 s log 50.0 Packets/Second and 80,000 Bits/Second.
    /// </summary>
    [Conditional("DEBUG")]
    private void countFrameRate(int wordCount)
    {
        _frameCounter++;
        _charCounter += wordCount * 4;
        DateTime currentTime = DateTime.Now;
        double deltaSeconds = currentTime.Subtract(_lastTime).TotalSeconds;
        if (deltaSeconds >= 10.0)
        {
            logger.Info("Packeter: " + (_frameCounter/deltaSeconds).ToString("N1")
                        + " Packets/Second " +
                        (_charCounter*10.0/deltaSeconds).ToString("N0") + " Bits/Second");
            _frameCounter = 0;
            _charCounter = 0;
            _lastTime = currentTime;
        }
    }

    /// <summary>
    /// Consumer loop. Packets are handled on this thread one at a time, so a slow handlePacket
    /// fills the queue and stalls the reader through the back-pressure in processData. A null from
    /// getPacket means closePort asked it to stop.
    /// </summary>
    private void getPackets()
    {
        while (_continueFireing)
        {
            Packet packet = getPacket();
            if (packet == null)
                return;
            _device.handlePacket(packet);
        }
    }

    private Packet getPacket()
    {
        //See if packets are available, if _continueFiring has changed, return.
        while (_syncedPacketQueue.Count == 0)
        {
            // _continueFireing is checked after every wake because closePort sets this semaphore
            // only to release the thread. The clear comes before the count is checked again, so an
            // enqueue racing with it is either seen in the count or sets the semaphore anew.
            _queueNotEmptySem.wait();
            if (!_continueFireing)
                return null;
            _queueNotEmptySem.clear();
        }

        Packet packet = (Packet) _syncedPacketQueue.Dequeue();
        // Releases the reader if it is waiting on a full queue.
        _queueNotFullSem.set();
        return packet;
    }

    /// <summary>
    /// Unframes one packet and returns its words, control word first, once the CRC over them
    /// matches the word after END. Bytes enter the window from the top, so it holds the last four
    /// bytes with the newest as its high byte, matching the low-byte-first order SendBuffer.addWord
    /// writes. Framing errors are logged and parsing restarts; a failed or timed-out read returns
    /// an empty list and drops any partial frame.
    /// </summary>
    private List<uint> readPacket()
    {
        List<uint> buffer = new List<uint>(513);
        ParseState state = ParseState.START;
        uint word = 0;
        int size = 0;
        // Starting at 5 means no escape window is open; an ESC word sets it to 0, and the next
        // four bytes, indexes 1 to 4, are taken as data even if they look like a marker.
        int escapeIndex = 5;

        while (state != ParseState.COMPLETE)
        {
            uint readByte = getPortByte();
            // _bytesRead of 0 means getPortByte failed or timed out.
            if (_bytesRead == 0)
                return new List<uint>(1);
            word = (word >> 8) | (readByte << 24);
            escapeIndex += 1;
            switch (state)
            {
                case ParseState.START:
                    if (escapeIndex < 5)
                    {
                        // Inside an escape window while hunting, the window is zeroed on each byte
                        // so escaped bytes cannot combine into a START.
                        word = 0;
                    }
                    else if (word == ESC_VALUE)
                    {
                        escapeIndex = 0;    //open window
                    }
                    else if (word == START_VALUE)
                    {
                        state = ParseState.DATA;
                        size = 0;
                    }
                    break;

                case ParseState.DATA:
                    // size counts bytes of the current word; on the fourth the window holds a
                    // whole word and it is stored below.
                    if (escapeIndex < 5)
                    {
                        size += 1;
                    }
                    else if (word == START_VALUE)
                    {
                        logger.Error("Found start before end");
                        buffer.Clear();
                        size = 0;
                    }
                    else if (word == ESC_VALUE)
                    {
                        logger.Info("Found ESC in data, starting escape window");
                        escapeIndex = 0;
                        size = 0;
                    }
                    else if (word == END_VALUE)
                    {
                        // A word-aligned END leaves size at 3, counted by its own first three
                        // bytes; anything less means END did not start on a word boundary, so the
                        // frame is dropped. Example: two data words then END count 1,2,3,4
                        // (stored), 1,2,3,4 (stored), 1,2,3, and END matches with size 3.
                        if (size < 3)
                        {
                            logger.Error("Found end with left over data.");
                            buffer.Clear();
                            state = ParseState.START;                  
                        }
                        else
                            state = ParseState.CHECKSUM;
                        size = 0;
                    }
                    else
                    {
                        size += 1;
                    }

                    if (size == 4)
                    {
                        buffer.Add(word);
                        size = 0;
                    }

                    break;
                case ParseState.CHECKSUM:
                    // The checksum must be the four bytes after END. A marker here restarts: START
                    // goes straight to DATA because it opens a new frame, END goes back to
                    // hunting.
                    if (escapeIndex < 5)
                    {
                        size += 1;
                    }
                    else if (word == START_VALUE)
                    {
                        logger.Error("Found un-escaped start when looking for checksum");
                        buffer.Clear();
                        size = 0;
                        state = ParseState.DATA;
                    }
                    else if (word == ESC_VALUE)
                    {
                        logger.Error("Found ESC looking for checksum, starting escape window");
                        escapeIndex = 0;
                        size = 0;
                    }
                    else if (word == END_VALUE)
                    {
                        logger.Error("Found end when looking for checksum, starting over");
                        state = ParseState.START;
                        buffer.Clear();
                        size = 0;
                    }
                    else
                    {
                        size += 1;
                    }
                 
                    if (size == 4)
                    {
                        // The CRC covers every stored word including the control word, and a frame
                        // with no words is rejected even if the values agree.
                        uint checkSum = _readCrc.ComputeChecksum(buffer);
                        if (word == checkSum && buffer.Count > 0)
                        {
                            size = 0;
                            state = ParseState.COMPLETE;
                        }
                        else
                        {
                            logger.Error("Receive: Invalid checksum or no header, Received: " + word.ToString("X8")
                                         + ", Calculated: " + checkSum.ToString("X8") + " Count: " + buffer.Count);
                            state = ParseState.START;
                            buffer.Clear();
                            size = 0;
                        }
                    }
                    break;
            }
        }
        return buffer;
    }

    /// <summary>
    /// Serves bytes from _readBuffer and, once it is used up, refills it with up to 4096 bytes and
    /// calls itself to return the first new one. Any read exception, including the one-second
    /// timeout, is logged and reported as _bytesRead 0 with a 0 byte.
    /// </summary>
    private uint getPortByte()
    {
        if (_serialByteIndex < _bytesRead)
            return _readBuffer[_serialByteIndex++];
        try
        {
            _bytesRead = _baseStream.Read(_readBuffer, 0, 4096);
            _serialByteIndex = 0;
        }
        catch (Exception e)
        {
            logger.Error("Serial port exception: " + e.Message);
            _bytesRead = 0;
            return 0;
        }
        return getPortByte();
    }

    /// <summary>
    /// Returns null without reading when neither a serial port nor a TCP client is open, or when
    /// readPacket yields no words. The control word holds the sequence in bits 0 to 15, Arg in bits
    /// 16 to 27, the ack request in bit 31 and the ack flag in bit 30. Example: 0x8F040012 gives
    /// sequence 0x12, Arg 0xF04, AckMe true and not an ack.
    /// </summary>
    private Packet receive()
    {
        //if the port is closed, return.
        if ((_port == null || !_port.IsOpen) && (_client == null || !_client.Connected))
            return null;

        Packet packet = new Packet();
        try
        {
            List<uint> bytes = readPacket();

            if (bytes.Count <= 0)
                return null;

            uint firstWord = bytes[0];
            packet.Sequence = firstWord & 0xFFFF;
            packet.Arg = (firstWord >> 16) & 0xFFF;
            packet.AckMe = (firstWord & 0x80000000) != 0;
            bool isAck = (firstWord & 0x40000000) != 0;

            // The expected sequence is one more than the last, compared in 16 bits, so 0 follows
            // 0xFFFF. A mismatch is logged and makes the next packet the new base; the packet
            // itself is still delivered.
            if (_sequenceReset)
            {
                _readSequence = packet.Sequence;
                _sequenceReset = false;
            }
            else if (((_readSequence += 1) & 0xFFFF) != packet.Sequence)
            {
                logger.Error("Out of sequence packet, expected: " + _readSequence + " got: " + packet.Sequence);
                _sequenceReset = true;
            }

            // Answered before the packet type is checked, so an ack that asks for an ack is
            // answered too.
            if (packet.AckMe)
                sendAcknowledgement(packet.Sequence);

            // Data holds only the words after the control word.
            bytes.RemoveAt(0);
            packet.Data = bytes;

            if (!isAck)
                return packet;

            // An ack carries the acknowledged sequence as its first data word; every pending
            // packet with that sequence is removed and waiters are woken. Acks are never queued:
            // receive calls itself to read the next packet instead.
            uint sn = packet.Data[0];
            removePendingPacket(sn);
            _ackWait.set();
            return receive();
        }
        catch(PortClosedException e)
        {
            throw new PortClosedException("Error reading packet " + e.Message);
        }
    }

    #endregion Read section.

    #region Ack section

    /// <summary>
    /// Every second, under the table lock, each pending packet whose last write is over 1000 ms old
    /// is removed and written again by reSend. Because it still asks for an ack, reSend puts it
    /// back with a fresh time and its old sequence, so a command is retried about once a second
    /// until acked or until waitForAcknowledgements gives up on it. The lock taken again inside
    /// reSend is re-entered by the same thread. A write failure stops this thread.
    /// </summary>
    private void checkAcknowledgements()
    {
        while (_continueCheckingAcks)
        {
            lock (_pendingAcknowledgements.SyncRoot)
            {
                if (_pendingAcknowledgements.Count == 0)
                {
                    _ackWait.set();
                }
                else
                {
                    //Time out failed sends.
                    Packet[] packets = new Packet[_pendingAcknowledgements.Count];
                    // The keys are copied first because entries are removed inside the loop.
                    _pendingAcknowledgements.Keys.CopyTo(packets, 0);
                    for (int index = packets.Length; index > 0; index--)
                    {
                        if (!_continueCheckingAcks)
                            break;
                        Packet packet = packets[index - 1];
                        DateTime time = (DateTime) _pendingAcknowledgements[packet];
                        if ((DateTime.Now - time).TotalMilliseconds > 1000)
                        {
                            _pendingAcknowledgements.Remove(packet);
                            try
                            {
                                reSend(packet);
                                logger.Error("Packet not acked: " + packet);
                            }
                            catch (Exception e)
                            {
                                _continueCheckingAcks = false;
                                logger.Error("CheckAck write failure: " + e.Message);
                                break;
                            }
                        }
                    }
                }
            }
            Thread.Sleep(1000);
        }
    }

    //if timeout is <= 0, no time out.
    public bool waitForAcknowledgements(Packet packet, int timeOut)
    {
        // Returns true as soon as the packet is no longer pending, at once if it was already
        // acked. With a positive timeout, a miss removes every pending packet with its sequence,
        // which also ends its retries, and returns false. With a timeout of 0 or less it waits
        // until acked, however many retries that takes.
        DateTime startTime = DateTime.Now;
        // Cleared before the first check, so only a set made after entry counts as a wake.
        _ackWait.clear();
        while (_pendingAcknowledgements.Contains(packet))
        {
            if (timeOut > 0)
            {
                // _ackWait is set by every received ack and by the idle ack checker, so a wake
                // only means the pending table should be checked again.
                // The time elapsed since entry is taken off the original timeout on each pass.
                // Example: timeout 1000, a wake at 300 ms leaves 700 ms for the next wait.
                int remaining = timeOut - (int) ((DateTime.Now - startTime).TotalMilliseconds);
                if (remaining <= 0 || !_ackWait.wait(remaining))
                {
                    removePendingPacket(packet.Sequence);
                    return false;
                }
            }
            else
            {
                _ackWait.wait();
            }
            _ackWait.clear();
        }
        return true;
    }

    /// <summary>
    /// Matches by sequence number, not by object, so every pending packet stamped with that
    /// sequence is removed.
    /// </summary>
    private void removePendingPacket(uint sequenceNumber)
    {
        lock (_pendingAcknowledgements.SyncRoot)
        {
            Packet[] packets = new Packet[_pendingAcknowledgements.Count];
            _pendingAcknowledgements.Keys.CopyTo(packets, 0);
            foreach (Packet packet in packets)
            {
                if (sequenceNumber == packet.Sequence)
                    _pendingAcknowledgements.Remove(packet);
            }
        }
    }

    /// <summary>
    /// Acks go through send, so each takes the next write sequence number, and with AckMe false
    /// they never enter the pending table. The acknowledged sequence is the only data word.
    /// </summary>
    private void sendAcknowledgement(uint sequenceNumber)
    {
        Packet packet = new Packet {Ack = true, Arg = 0, AckMe = false};
        List<uint> bytes = new List<uint> {sequenceNumber};
        packet.Data = bytes;
        send(packet);
    }
    #endregion Ack section

    #region Write Section
    /// <summary>
    /// Stamps the next 16-bit write sequence and writes under the table lock, so sequence order
    /// matches write order across threads. Example: _writeSequence 65536 stamps 0.
    /// </summary>
    private void send(Packet packet)
    {
        lock (_pendingAcknowledgements.SyncRoot)
        {
            packet.Sequence = _writeSequence++ & 0xFFFF;
            reSend(packet);
        }
    }

    /// <summary>
    /// Frames and writes a packet without changing its sequence, so retries reuse the original
    /// number. The wait on _portSem makes it block while no port is open. Frame layout: START,
    /// optional ESC, control word, escaped data, END, optional ESC, checksum; only the control word
    /// and data go into the CRC.
    /// </summary>
    private void reSend(Packet packet)
    {
        _portSem.wait();
        // Sized for START, ESC, control word, END, ESC, checksum and the data with an ESC for
        // each of its words at most; a fixed 512 bytes overran on long SEND_DATA, tiger or
        // EEPROM packets.
        SendBuffer buffer = new SendBuffer(24 + 8 * (packet.Data == null ? 0 : packet.Data.Count));

        //add header
        buffer.addWord(START_VALUE, false);

        //Calculate destination - memory address is the sequence number.
        uint ctrl = packet.Sequence;
        // Mirrors receive's decoding. Arg is shifted without a mask, so it has to fit in 12 bits
        // to stay out of bits 28 and up.
        ctrl |= packet.Arg << 16;
        ctrl |= (uint)(packet.AckMe ? 0x80000000 : 0);
        ctrl |= (uint)(packet.Ack ? 0x40000000 : 0);

        // A control word equal to a marker would be read as one, so an ESC word goes first and the
        // receiver takes the next four bytes as data.
        switch (ctrl)
        {
            case START_VALUE:
            case END_VALUE:
            case ESC_VALUE:
                buffer.addWord(ESC_VALUE, false);
                logger.Debug("Added escape for header.");
                break;
        }

        buffer.addWord(ctrl, true);

        //put data.
        if (packet.Data != null)
            buffer.addWords(packet.Data);

        //put header
        buffer.addWord(END_VALUE, false); //Always escape start and end and Escape
        // The checksum is only known after the data, and gets the same ESC treatment as the
        // control word.
        if ((buffer.checkSum == START_VALUE) || (buffer.checkSum == END_VALUE) || (buffer.checkSum == ESC_VALUE))
            buffer.addWord(ESC_VALUE, false); //Always escape start and end and Escape
        buffer.addWord(buffer.checkSum, false);

        // Recorded before the write, so an ack that arrives while Write is still returning finds
        // its entry.
        if (packet.AckMe)
        {
            lock (_pendingAcknowledgements.SyncRoot)
            {
                _pendingAcknowledgements.Add(packet, DateTime.Now);
            }
        }
        //send buffer
        _baseStream.Write(buffer.buffer, 0, buffer.Count);
    }

    /// <summary>
    /// Byte buffer for one outgoing frame, with its own CRC over the words added to it. The size
    /// passed in must cover the whole frame, as the array never grows.
    /// </summary>
    private class SendBuffer
    {
        internal SendBuffer(int size)
        {
            _sendBuffer = new byte[size];
        }

        /// <summary>
        /// Writes low byte first: 0x11223344 goes out as 44 33 22 11.
        /// </summary>
        internal void addWord(uint word, bool addToChecksum)
        {
            for (int index = 0; index < 4; index++)
                _sendBuffer[_bufferIndex++] = (byte) (word >> (8*index));

            if (addToChecksum)
                _writeCrc.Add(word);
        }

        /// <summary>
        /// Writes data words byte by byte while sliding the same four-byte window the reader uses,
        /// so a marker is caught even when it straddles two words. On a match, four escape bytes
        /// are written ahead of the byte that completed it. Every fourth byte the window holds the
        /// whole word just written, and that word goes into the CRC; escape bytes never do.
        /// </summary>
        internal void addWords(IList words)
        {
            _byteIndex = 0;
            uint lastWriteData = 0;
            byte currentByte = 0;

            while (true)
            {
                //Pull out bytes and add
                if (getByte(words, ref currentByte))
                    break;

                lastWriteData = (lastWriteData >> 8) | (((uint) currentByte) << 24);

                switch (lastWriteData)
                {
                    case START_VALUE:
                    case END_VALUE:
                    case ESC_VALUE:
                        _sendBuffer[_bufferIndex++] = (byte) 'E';
                        _sendBuffer[_bufferIndex++] = (byte) 'S';
                        _sendBuffer[_bufferIndex++] = (byte) 'C';
                        _sendBuffer[_bufferIndex++] = (byte) 0x1b;
                        break;
                }

                _sendBuffer[_bufferIndex++] = currentByte;

                if ((_byteIndex%4) == 0)
                    _writeCrc.Add(lastWriteData);
            }
        }

        /// <summary>
        /// Returns true once every word is used, else false with the next byte, low byte first.
        /// Items must be boxed uints, as a List&lt;uint&gt; gives; other boxed types fail the cast.
        /// </summary>
        private bool getByte(IList words, ref byte byteData)
        {
            int wordIndex = _byteIndex/4;
            if (wordIndex < words.Count)
            {
                byteData = (byte) (((uint) words[wordIndex])
                                   >> ((_byteIndex++%4)*8));
                return false;
            }
            return true;
        }

        internal uint checkSum
        {
            get { return _writeCrc.Crc; }
        }

        internal int Count
        {
            get { return _bufferIndex; }
        }

        internal byte[] buffer
        {
            get { return _sendBuffer; }
        }
        private readonly byte[] _sendBuffer;
        private int _bufferIndex;
        private int _byteIndex;
        private readonly Crc32 _writeCrc = new Crc32();
    }

    /// <summary>
    /// NO_WAIT still puts the packet in the pending table, so it is retried until acked; only the
    /// caller does not block.
    /// </summary>
    public enum WaitFlag
    {
        WAIT, NO_WAIT
    };

    /// <summary>
    /// Every command asks for an ack. Returns true at once with NO_WAIT, otherwise
    /// waitForAcknowledgements' result, where a timeOut of 0 waits until acked.
    /// </summary>
    private bool sendCommand(List<uint> data, uint destination, WaitFlag wait, int timeOut=0)
    {
        Packet packet = new Packet();
        packet.Arg = destination;
        packet.AckMe = true;
        packet.Ack = false;
        packet.Data = data;
        send(packet);
        if (wait == WaitFlag.WAIT)
        {
            return waitForAcknowledgements(packet, timeOut);
        }
        return true;
    }
    #endregion Write Section

    #region FireFly specific routines
    /// <summary>
    /// Type tag sent just before a measurement parameter's value.
    /// </summary>
    private enum ParameterTypes
    {
        INTEGER = 0, FLOAT32, FLOAT64
    };

    /// <summary>
    /// Payload is the command, the parameter ID, then the value's raw bits: one word for float, int
    /// or bool (as 1 or 0), two for double. Any other value must be a boxed uint; other types throw
    /// InvalidCastException when unboxed. The license parameter is logged and then dropped.
    /// </summary>
    internal void sendDriverParameter(uint parameterId, object dataValue)
    {
        logger.Debug("sendDriverParameter: Id: " + parameterId + " value: " + dataValue);
        List<uint> bytes = new List<uint>(4);
        if (parameterId == LICENSE_FILE_PARAMETER)
            return;
        bytes.Add((uint)Commands.SET_DRIVER_PARAMETER);
        bytes.Add(parameterId);
        //Now determine the type of data
        EightBytes floatbytes = new EightBytes();
        EightBytes doublebytes = new EightBytes();
        EightBytes intbytes = new EightBytes();

        if (dataValue is float)
        {
            floatbytes.word1 = 0;
            floatbytes.floatValue = (float)dataValue;
            bytes.Add(floatbytes.word1);
        }
        else if (dataValue is double)
        {
            doublebytes.word1 = 0;
            doublebytes.word2 = 0;
            doublebytes.doubleValue = (double)dataValue;
            bytes.Add(doublebytes.word1);
            bytes.Add(doublebytes.word2);
        }
        else if (dataValue is bool)
        {
            bytes.Add(((bool)dataValue) ? (uint)1 : 0);
        }
        else if (dataValue is int)
        {
            intbytes.word1 = 0;
            intbytes.intValue = (int)dataValue;
            bytes.Add(intbytes.word1);
        }
        else
        {
            bytes.Add((uint)dataValue);
        }

        //Send it.
        sendCommand(bytes, DRIVER_PORT, WaitFlag.NO_WAIT);
    }

    /// <summary>
    /// Measurement commands put the measurement ID first and the command second, unlike driver and
    /// board commands. This overload sends ID, command, parameter, index, the FLOAT64 tag and the
    /// double's two words.
    /// </summary>
    internal void sendParameter(uint parameterId, double dataValue, uint measurementId, uint index)
    {
        logger.Debug("sendParameter: " + measurementId + " Id: " + parameterId + " value: " + dataValue);
        EightBytes doublebytes = new EightBytes();
        doublebytes.word1 = 0;
        doublebytes.word2 = 0;
        List<uint> bytes = new List<uint>(5);
        bytes.Add(measurementId);
        bytes.Add((uint)Commands.SET_MEASUREMENT_PARAMETER);
        bytes.Add(parameterId);
        bytes.Add(index);
        bytes.Add((uint)ParameterTypes.FLOAT64);
        doublebytes.doubleValue = dataValue;
        bytes.Add(doublebytes.word1);
        bytes.Add(doublebytes.word2);
        //Send it.
        sendCommand(bytes, MEASUREMENT_PORT, WaitFlag.NO_WAIT);
    }

    /// <summary>
    /// Same layout with the FLOAT32 tag and one word of raw float bits, so 1.0f goes as 0x3F800000.
    /// </summary>
    internal void sendParameter(uint parameterId, float dataValue, uint measurementId, uint index)
    {
        logger.Debug("sendParameter: " + measurementId + " Id: " + parameterId + " value: " + dataValue);
        EightBytes bytes = new EightBytes();
        bytes.word1 = 0;
        List<uint> data = new List<uint>(5);
        data.Add(measurementId);
        data.Add((uint)Commands.SET_MEASUREMENT_PARAMETER);
        data.Add(parameterId);
        data.Add(index);
        data.Add((uint)ParameterTypes.FLOAT32);
        bytes.floatValue = dataValue;
        data.Add(bytes.word1);
        //Send it.
        sendCommand(data, MEASUREMENT_PORT, WaitFlag.NO_WAIT);
    }

    /// <summary>
    /// Same layout with the INTEGER tag; a negative int keeps its two's-complement bits, so -1 goes
    /// as 0xFFFFFFFF.
    /// </summary>
    internal void sendParameter(uint parameterId, int dataValue, uint measurementId, uint index)
    {
        logger.Debug("sendParameter: " + measurementId + " Id: " + parameterId + " value: " + dataValue);
        EightBytes bytes = new EightBytes();
        bytes.word1 = 0;
        List<uint> data = new List<uint>(5);
        data.Add(measurementId);
        data.Add((uint)Commands.SET_MEASUREMENT_PARAMETER);
        data.Add(parameterId);
        data.Add(index);
        data.Add((uint)ParameterTypes.INTEGER);
        bytes.intValue = dataValue;
        data.Add(bytes.word1);
        //Send it.
        sendCommand(data, MEASUREMENT_PORT, WaitFlag.NO_WAIT);
    }

    /// <summary>
    /// Sends one command per element, with the index counting up from 0, none waiting for its ack;
    /// an empty array sends nothing.
    /// </summary>
    internal void sendParameter(uint parameterId, double[] dataValue, uint measurementId)
    {
        logger.Debug("sendParameter: " + measurementId + " Id: " + parameterId + " double[]");
        EightBytes doublebytes = new EightBytes();
        doublebytes.word1 = 0;
        doublebytes.word2 = 0;
        uint index = 0;
        foreach (double value in dataValue)
        {
            List<uint> bytes = new List<uint>(11) {
                         measurementId,
                         (uint)Commands.SET_MEASUREMENT_PARAMETER,
                         parameterId,
                         index++,
                         (uint)ParameterTypes.FLOAT64};
            doublebytes.doubleValue = value;
            bytes.Add(doublebytes.word1);
            bytes.Add(doublebytes.word2);
            //Send it.
            sendCommand(bytes, MEASUREMENT_PORT, WaitFlag.NO_WAIT);
        }
    }

    /// <summary>
    /// As the double[] overload, with the INTEGER tag and one word per value.
    /// </summary>
    internal void sendParameter(uint parameterId, int[] dataValue, uint measurementId)
    {
        logger.Debug("sendParameter: " + measurementId + " Id: " + parameterId + " int[]");
        EightBytes bytes = new EightBytes();
        bytes.word1 = 0;
        List<uint> data = new List<uint>(11);
        uint index = 0;
        foreach (int value in dataValue)
        {
            data.Clear();
            data.Add(measurementId);
            data.Add((uint)Commands.SET_MEASUREMENT_PARAMETER);
            data.Add(parameterId);
            data.Add(index++);
            data.Add((uint) ParameterTypes.INTEGER);
            bytes.intValue = value;
            data.Add(bytes.word1);
            //Send it.
            sendCommand(data, MEASUREMENT_PORT, WaitFlag.NO_WAIT);
        }
    }

    /// <summary>
    /// The measurement lifecycle commands wait for their ack with no timeout, so each blocks until
    /// the device acks it.
    /// </summary>
    internal void createMeasurement(int measurementType, int measurementId)
    {
        logger.Debug("createMeasurement: " + measurementId + " Type: " + measurementType);
        List<uint> bytes = new List<uint>(3);
        bytes.Add((uint)measurementId);
        bytes.Add((uint)Commands.CREATE_MEASUREMENT);
        bytes.Add((uint)measurementType);
        sendCommand(bytes, MEASUREMENT_PORT, WaitFlag.WAIT);
    }

    internal void deleteMeasurement(int measurementId)
    {
        logger.Debug("deleteMeasurement: " + measurementId);
        List<uint> bytes = new List<uint>(2);
        bytes.Add((uint)measurementId);
        bytes.Add((uint)Commands.DESTROY_MEASUREMENT);
        sendCommand(bytes, MEASUREMENT_PORT, WaitFlag.WAIT);
    }

    internal void startMeasurement(int measurementId)
    {
        logger.Debug("startMeasurement: " + measurementId);
        //Send it.
        List<uint> bytes = new List<uint>(2);
        bytes.Add((uint)measurementId);
        bytes.Add((uint)Commands.START_MEASUREMENT);
        sendCommand(bytes, MEASUREMENT_PORT, WaitFlag.WAIT);
    }

    internal void singleSweep(int measurementId)
    {
        logger.Debug("singleSweep: " + measurementId);
        //Send it.
        List<uint> bytes = new List<uint>(2);
        bytes.Add((uint)measurementId);
        bytes.Add((uint)Commands.SINGLE_STEP_MEASUREMENT);
        sendCommand(bytes, MEASUREMENT_PORT, WaitFlag.WAIT);        
    }

    internal void pause(int measurementId)
    {
        logger.Debug("pause: " + measurementId);
        //Send it.
        List<uint> bytes = new List<uint>(2);
        bytes.Add((uint)measurementId);
        bytes.Add((uint)Commands.PAUSE_MEASUREMENT);
        sendCommand(bytes, MEASUREMENT_PORT, WaitFlag.WAIT);        
    }

    internal void stopAll()
    {
        logger.Debug("stopAll");
        List<uint> bytes = new List<uint>(1);
        bytes.Add((uint)Commands.STOP_ALL);
        sendCommand(bytes, BOARD_PORT, WaitFlag.WAIT);        
    }

    internal void stopMeasurement(int measurementId)
    {

        logger.Debug("stopMeasturement: " + measurementId);
        BoolSem stopSem;
        // The semaphore is kept per measurement ID and reused; messageMeasureStopped sets it when
        // the stop message arrives. It is cleared before the stop command goes out, so a stop
        // message that comes before the ack is kept. The wait gives up after 30 s.
        if (_stopList.ContainsKey(measurementId))
        {
            stopSem = _stopList[measurementId];
        }
        else
        {
            stopSem = new BoolSem();
            _stopList.Add(measurementId,stopSem);
        }
        stopSem.clear();
        List<uint> bytes = new List<uint>(2);
        bytes.Add((uint)measurementId);
        bytes.Add((uint)Commands.STOP_MEASUREMENT);
        sendCommand(bytes, MEASUREMENT_PORT, WaitFlag.WAIT);
        stopSem.wait(30000);
    }

    internal void setFrameMask(int measurementId, int frameMask)
    {
        logger.Debug("setFrameMask: MeasId: " + measurementId + " Mask: " + frameMask);
        List<uint> bytes = new List<uint>(3);
        bytes.Add((uint)measurementId);
        bytes.Add((uint)Commands.SET_FRAME_MASK);
        bytes.Add((uint)frameMask);
        sendCommand(bytes, MEASUREMENT_PORT, WaitFlag.WAIT);
    }

    /// <summary>
    /// GPS, driver and board commands put the command word first, then any arguments.
    /// </summary>
    internal void setGpsBaudRate(int baudrate)
    {
        logger.Info("Send GPS Baud Rate");
        List<uint> bytes = new List<uint>(2);
        bytes.Add((uint)Commands.SET_GPS_BAUD_RATE);
        bytes.Add((uint)baudrate);
        sendCommand(bytes, GPS_PORT, WaitFlag.WAIT);
    }

    internal void setGpsParity(int parity)
    {
        logger.Info("Send GPS Parity");
        List<uint> bytes = new List<uint>(2);
        bytes.Add((uint)Commands.SET_GPS_PARITY);
        bytes.Add((uint)parity);
        sendCommand(bytes, GPS_PORT, WaitFlag.WAIT);
    }

    internal void setGpsFlowControl(int flowControl)
    {
        logger.Info("Send GPS Flow Control");
        List<uint> bytes = new List<uint>(2);
        bytes.Add((uint)Commands.SET_GPS_FLOWCONTROL);
        bytes.Add((uint)flowControl);
        sendCommand(bytes, GPS_PORT, WaitFlag.WAIT);
    }

    internal void gpsStop()
    {
        logger.Info("SendGpsStopCommand");
        List<uint> bytes = new List<uint>(1);
        bytes.Add((uint)Commands.SET_GPS_STOP);
        sendCommand(bytes, GPS_PORT, WaitFlag.WAIT);
    }

    internal void gpsStart()
    {
        logger.Info("SendGpsStartCommand");
        List<uint> bytes = new List<uint>(1);
        bytes.Add((uint)Commands.SET_GPS_START);
        sendCommand(bytes, GPS_PORT, WaitFlag.WAIT);
    }

    /// <summary>
    /// Packs bytes four to a word, first byte most significant, after the command and byte count. A
    /// partial last word stays right-aligned: bytes 01 02 03 04 05 give 0x01020304 and 0x00000005.
    /// A partial word whose bytes are all zero adds no word; the count word still gives the length.
    /// </summary>
    internal void sendGpsCommand(List<byte> gpsCommand)
    {
        logger.Debug("SendGpsCommand");
        List<uint> bytes = new List<uint>(((gpsCommand.Count + 3)/4) + 2) {
                     (uint) Commands.SEND_GPS_COMMAND,
                     (uint) gpsCommand.Count};
        uint currentWord = 0;
        for (int index = 0; index < gpsCommand.Count; index++)
        {
            currentWord = (currentWord << 8) | gpsCommand[index];
            if (((index + 1) % 4) == 0)
            {
                bytes.Add(currentWord);
                currentWord = 0;
            }
        }
        if (currentWord != 0)
            bytes.Add(currentWord);
        sendCommand(bytes, GPS_PORT, WaitFlag.WAIT);
    }

    /// <summary>
    /// Sends the device timestamp and the GPS time as seconds since the GPS zero time below, a
    /// double split over two words.
    /// </summary>
    internal void sendOnePpsTime(uint timeStamp, DateTime gpsTime)
    {
        logger.Debug("sendOnePpsTime: " + timeStamp.ToString("X") + " Time: " + gpsTime.ToLongTimeString());
        EightBytes bytes = new EightBytes();
        bytes.word1 = 0;
        bytes.word2 = 0;
        List<uint> data = new List<uint>(4);
        data.Add((uint) Commands.SEND_ONE_PPS_TIME);
        data.Add(timeStamp);
        DateTime stdTime = new DateTime(1980,1,6,0,0,0);        //GPS zero time.
        bytes.doubleValue = (gpsTime - stdTime).TotalSeconds;
        data.Add(bytes.word1);
        data.Add(bytes.word2);
        sendCommand(data, DRIVER_PORT, WaitFlag.NO_WAIT);
    }

    /// <summary>
    /// The period goes as the float's raw bits in one word.
    /// </summary>
    internal void setFlashPeriod(float flashPeriod)
    {
        logger.Info("Send flash period" + flashPeriod);
        EightBytes bytes = new EightBytes();
        bytes.word1 = 0;
        List<uint> data = new List<uint>(2);
        data.Add((uint)Commands.SET_FLASH_PERIOD);
        bytes.floatValue = flashPeriod;
        data.Add(bytes.word1);
        sendCommand(data, DRIVER_PORT, WaitFlag.WAIT);
    }

    /// <summary>
    /// DAC value and temperature go as one word each; EightBytes is reused, with each assignment
    /// overwriting word1 before it is read.
    /// </summary>
    internal void pgmDacValue(int dac, float temperature)
    {
        logger.Info("Program DAC Value: " + dac + " temperature: " + temperature);
        EightBytes bytes = new EightBytes();
        bytes.word1 = 0;
        List<uint> data = new List<uint>(3);
        data.Add((uint)Commands.PROGRAM_DAC_VALUE);
        bytes.intValue = dac;
        data.Add(bytes.word1);
        bytes.floatValue = temperature;
        data.Add(bytes.word1);
        sendCommand(data, BOARD_PORT, WaitFlag.WAIT);
    }

    internal void sendBootCommand()
    {
        logger.Debug("SendBootCommand");
        List<uint> bytes = new List<uint>(1);
        bytes.Add((uint)Commands.BOOT);
        sendCommand(bytes, DRIVER_PORT, WaitFlag.WAIT);
    }

    /// <summary>
    /// Four doubles at two words each follow the command, nine words in all.
    /// </summary>
    internal void sendDataHeader(double centerFrequency, double sampleRate, double hardwareGain, double timeStamp)
    {
        EightBytes doublebytes = new EightBytes();
        doublebytes.word1 = 0;
        doublebytes.word2 = 0;
        logger.Debug("SendDataHeader");
        List<uint> bytes = new List<uint>(9);
        bytes.Add((uint)Commands.SEND_DATA_HEADER);
        doublebytes.doubleValue = centerFrequency;
        bytes.Add(doublebytes.word1);
        bytes.Add(doublebytes.word2);
        doublebytes.doubleValue = sampleRate;
        bytes.Add(doublebytes.word1);
        bytes.Add(doublebytes.word2);
        doublebytes.doubleValue = hardwareGain;
        bytes.Add(doublebytes.word1);
        bytes.Add(doublebytes.word2);
        doublebytes.doubleValue = timeStamp;
        bytes.Add(doublebytes.word1);
        bytes.Add(doublebytes.word2);
        sendCommand(bytes, DRIVER_PORT, WaitFlag.WAIT);
    }

    /// <summary>
    /// Copies the caller's list before prepending the command and block number, so the caller's
    /// list is left unchanged.
    /// </summary>
    internal void sendData(uint block, List<uint> data)
    {
        logger.Debug("SendData");
        List<uint> bytes = new List<uint>(data);
        bytes.Insert(0,(uint)Commands.SEND_DATA);
        bytes.Insert(1,block);
        sendCommand(bytes, DRIVER_PORT, WaitFlag.WAIT);
    }

    internal void sendSetStatusLedCommand(int on)
    {
        logger.Debug("sendSetStatusLedCommand");
        List<uint> bytes = new List<uint>(2);
        bytes.Add((uint)Commands.SET_STATUS_LED);
        bytes.Add((uint)on);
        sendCommand(bytes, BOARD_PORT, WaitFlag.WAIT);
    }

    internal void sendSetTempLedCommand(int on)
    {
        logger.Debug("sendSetTempLedCommand");
        List<uint> bytes = new List<uint>(2);
        bytes.Add((uint)Commands.SET_TEMP_LED);
        bytes.Add((uint)on);
        sendCommand(bytes, BOARD_PORT, WaitFlag.WAIT);
    }

    internal void setFeBits(int bits)
    {
        logger.Debug("setFeBits");
        List<uint> bytes = new List<uint>(2);
        bytes.Add((uint)Commands.SET_FE_BITS);
        bytes.Add((uint)bits);
        sendCommand(bytes, BOARD_PORT, WaitFlag.WAIT);
    }

    internal void setDac(int bits)
    {
        logger.Debug("setDac");
        List<uint> bytes = new List<uint>(2);
        bytes.Add((uint)Commands.SET_DAC_VALUE);
        bytes.Add((uint)bits);
        sendCommand(bytes, BOARD_PORT, WaitFlag.WAIT);
    }

    internal void setPll(int bits)
    {
        logger.Debug("setPll");
        List<uint> bytes = new List<uint>(2);
        bytes.Add((uint)Commands.SET_PLL_BITS);
        bytes.Add((uint)bits);
        sendCommand(bytes, BOARD_PORT, WaitFlag.WAIT);
    }

    internal void readEeProm(int address, int numBytes)
    {
        logger.Debug("readEeProm");
        List<uint> bytes = new List<uint>(3);
        bytes.Add((uint)Commands.READ_EE_PROM);
        bytes.Add((uint)address);
        bytes.Add((uint)numBytes);
        sendCommand(bytes, BOARD_PORT, WaitFlag.WAIT);
    }

    /// <summary>
    /// Packs bytes four to a word, first byte most significant and left-aligned, unlike
    /// sendGpsCommand: AA BB CC DD EE give 0xAABBCCDD and 0xEE000000. numBytes must not exceed
    /// data.Length or indexing throws.
    /// </summary>
    internal void writeEeProm(int address, int numBytes, byte[] data)
    {
        logger.Debug("writeEeProm");
        List<uint> bytes = new List<uint>(3 + (numBytes+3)/4);
        bytes.Add((uint)Commands.WRITE_EE_PROM);
        bytes.Add((uint)address);
        bytes.Add((uint)numBytes);
        int index = 0;
        uint current = 0;
        while (index < numBytes)
        {
            current |= ((uint) data[index]) << (8*(3 - (index%4)));
            if ((index%4) == 3)
            {
                bytes.Add(current);
                current = 0;
            }
            index += 1;
        }
        if ((index % 4) != 0)
            bytes.Add(current);
        sendCommand(bytes, BOARD_PORT, WaitFlag.WAIT);
    }

    /// <summary>
    /// Each ushort is zero-extended into its own word after the command and the element count.
    /// </summary>
    internal void sendTiger(ushort[] data)
    {
        logger.Debug("sendTiger");
        List<uint> bytes = new List<uint>(2 + data.Length);
        bytes.Add((uint)Commands.SEND_TIGER);
        bytes.Add((uint)data.Length);
        foreach (ushort word in data)
        {
            bytes.Add((uint)word);
        }
        sendCommand(bytes, BOARD_PORT, WaitFlag.WAIT);
    }

    /// <summary>
    /// Returns waitForAcknowledgements' result; a positive timeOut bounds the wait, 0 waits until
    /// acked.
    /// </summary>
    internal bool sendAckCommand(int timeOut=0)
    {
        logger.Debug("SendAckCommand");
        List<uint> bytes = new List<uint>(1);
        bytes.Add((uint)Commands.ACK);
        return sendCommand(bytes, BOARD_PORT, WaitFlag.WAIT, timeOut);
    }

    internal bool sendStackReportCommand(int timeOut=0)
    {
        logger.Debug("SendStackReportCommand");
        List<uint> bytes = new List<uint>(1);
        bytes.Add((uint)Commands.STACK_REPORT);
        return sendCommand(bytes, BOARD_PORT, WaitFlag.WAIT, timeOut);
    }

    /// <summary>
    /// Returns only whether the request was acked; the requested value is not returned here.
    /// </summary>
    internal bool getSerialNumber()
    {
        logger.Debug("getSerialNumber");
        List<uint> bytes = new List<uint>(1);
        bytes.Add((uint)Commands.GET_SERIAL_NUMBER);
        return sendCommand(bytes, BOARD_PORT,WaitFlag.WAIT);
    }

    internal bool getModel()
    {
        logger.Debug("getModel");
        List<uint> bytes = new List<uint>(1);
        bytes.Add((uint)Commands.GET_MODEL);
        return sendCommand(bytes, BOARD_PORT,WaitFlag.WAIT);
    }

    internal bool getOption()
    {
        logger.Debug("getOption");
        List<uint> bytes = new List<uint>(1);
        bytes.Add((uint)Commands.GET_OPTION);
        return sendCommand(bytes, BOARD_PORT,WaitFlag.WAIT);
    }

    internal bool getDateCode()
    {
        logger.Debug("getDateCode");
        List<uint> bytes = new List<uint>(1);
        bytes.Add((uint)Commands.GET_DATE_CODE);
        return sendCommand(bytes, BOARD_PORT,WaitFlag.WAIT);
    }
    
    /// <summary>
    /// Command codes, sent as a data word: first for driver, board and GPS commands, second after
    /// the measurement ID for measurement commands. Renumbering one changes what the device
    /// receives.
    /// </summary>
    public enum Commands
    {
    CREATE_MEASUREMENT = 0,
    START_MEASUREMENT = 1,
    STOP_MEASUREMENT = 2,
    SET_MEASUREMENT_PARAMETER = 3,
    PAUSE_MEASUREMENT = 4,
    SINGLE_STEP_MEASUREMENT = 5,
    DESTROY_MEASUREMENT = 6,
    STOP_ALL = 7,
    SET_FRAME_MASK = 8,
    SET_GPS_BAUD_RATE = 9,
    SET_GPS_PARITY = 10,
    SET_GPS_FLOWCONTROL = 11,
    SET_GPS_START = 12,
    SET_GPS_STOP = 13,
    SEND_GPS_COMMAND = 14,
    SET_DRIVER_PARAMETER = 15,
    BOOT = 16,
    ACK = 17,
    SEND_ONE_PPS_TIME = 18,
    SET_FLASH_PERIOD = 19,
    PROGRAM_DAC_VALUE = 20,
    GET_SERIAL_NUMBER = 21,
    GET_DATE_CODE = 22,
    STACK_REPORT = 23,
    GET_MODEL = 24,
    GET_OPTION = 25,
    SET_FE_BITS = 50,
    SET_STATUS_LED = 51,
    SET_TEMP_LED = 52,
    READ_EE_PROM = 53,
    WRITE_EE_PROM = 54,
    SET_DAC_VALUE = 55,
    SET_PLL_BITS = 56,
    SEND_TIGER = 57,
    SEND_DATA_HEADER = 58,
    SEND_DATA = 59,
};

    /// <summary>
    /// Reply codes in word 0 of board replies: the device answers with the code of the request.
    /// Init and SetPgmDacComplete answer no request.
    /// </summary>
    public enum QueryEnum
    {
    Ack = Commands.ACK,
    PgmDac = Commands.PROGRAM_DAC_VALUE,
    GetSerialNumber = Commands.GET_SERIAL_NUMBER,
    GetDateCode = Commands.GET_DATE_CODE,
    GetModel = Commands.GET_MODEL,
    GetOption = Commands.GET_OPTION,
    Init = 100,
    SetPgmDacComplete = 101,
};

    /// <summary>
    /// Values are the EEPROM command codes, as QueryEnum reuses board command codes.
    /// </summary>
    public enum EepromQueryEnum
    {
    Read = Commands.READ_EE_PROM,
    Write = Commands.WRITE_EE_PROM,
};
    #endregion
    #endregion

    /// <summary>
    /// Overlays a double, float, int and two uints on the same eight bytes to take a value's raw
    /// bits without conversion: word1 is the four bytes at offset 0, word2 the next four. Writing
    /// floatValue or intValue replaces only word1.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    private struct EightBytes
    {
        [FieldOffset(0)]
        internal double doubleValue;
        [FieldOffset(0)]
        internal float floatValue;
        [FieldOffset(0)]
        internal int intValue;
        [FieldOffset(0)]
        internal uint word1;
        [FieldOffset(4)]
        internal uint word2;
    }
}
}
