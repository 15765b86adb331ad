/*
 * Serves sample words from a fixed binary file in answer to data requests. The constructor parses
 * the file's big-endian header sections for center frequency, sampling rate, gain, start time
 * stamp and sample count, which leaves the reader at the first sample. It then subscribes to data
 * requests and starts a background send thread. Each request stores its sample count and sets an
 * event. The thread wakes, rewinds the file when too few samples remain, and sends a header and
 * then the samples in chunks through the Packeter. The event handler writes the request count and
 * the send thread reads it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Threading;

using ELVINIX.Common;
using ELVINIX.DragonFlySkin;
using ELVINIX.Measurements;

namespace ELVINIX.FireFly
{
    internal class CollectDataSource
    {
        /// <summary>
        /// Every field sits at offset 0, so bytes written into data0 to data7 are read back through
        /// the typed fields as the same bits. data0 is the lowest-addressed byte, which is the
        /// least significant one on a little-endian host.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]            
        private struct EightBytes            
        {                
            [FieldOffset(0)]                
            internal byte data0;                
            [FieldOffset(1)]                
            internal byte data1;                
            [FieldOffset(2)]                
            internal byte data2;                
            [FieldOffset(3)]                
            internal byte data3;                
            [FieldOffset(4)]                
            internal byte data4;                
            [FieldOffset(5)]                
            internal byte data5;                
            [FieldOffset(6)]                
            internal byte data6;                
            [FieldOffset(7)]                
            internal byte data7;                
            
            [FieldOffset(0)]                
            internal readonly double doubleValue;                
            
            [FieldOffset(0)]                
            internal readonly float floatValue;                
            
            [FieldOffset(0)]                
            readonly int intValue;                
            
            [FieldOffset(0)]                
            internal readonly uint uintValue;                
            
            [FieldOffset(0)]              
            readonly long longValue;                
            
            [FieldOffset(0)]
            internal readonly ulong ulongValue;

            [FieldOffset(0)]
            internal readonly short shortValue;
        }

        protected static readonly Logger Log = Logger.GetLogger(typeof(CollectDataSource));
        // c:\temp on Windows; where paths have no drive letters, the system's temp folder.
        static readonly string DATA_PATH = Path.DirectorySeparatorChar == '\\' ? @"c:\temp\cdmaData1932_5.bin"
                                               : Path.Combine(Path.GetTempPath(), "cdmaData1932_5.bin");

        /// <summary>
        /// Left just past the last sample sent; openIqData replaces it and leaves it at the start
        /// of the data section.
        /// </summary>
        private BinaryReader _reader;
        private double _centerFrequency;
        private double _samplingRate;
        private double _hardwareGain;
        /// <summary>
        /// _timeStamp is the snapshot's time stamp; _runningTimeStamp is what each data header
        /// carries, and every rewind resets it to _timeStamp.
        /// </summary>
        private float _timeStamp;
        private float _runningTimeStamp;
        /// <summary>
        /// _sampleSize is the number of 4-byte words in the data section. _samplesLeft counts down
        /// by each request's size: 1000 words and requests of 400 leave 600, then 200.
        /// </summary>
        private int _sampleSize;
        private int _samplesLeft;
        public string FileDescStr;
 
        private readonly Packeter _packeter;
        private readonly Thread _sendDataThread;
        /// <summary>
        /// Set by each data request on the packet thread and taken by the send thread; an event,
        /// since a mutex owned by one thread can't be released by another.
        /// </summary>
        private readonly AutoResetEvent _sendDataMutex = new AutoResetEvent(false);
        private bool _sendDataRun = true;
        /// <summary>
        /// Written by messageDataRequest and read by the send thread once the event fires, so the
        /// last request before the thread wakes decides the count.
        /// </summary>
        private int _requestedSamples = 0;

        internal CollectDataSource(Packeter packeter)
        {
            // A missing file returns before the data-request subscription, so this instance never
            // answers requests.
            if (!File.Exists(DATA_PATH))
                return;
            _packeter = packeter;
            // The header is parsed before subscribing, so the first request already finds the
            // frequency, rate and sample count set.
            openIqData();
            //handle data request messages
            Message.dataRequest += new Message.DataRequestHandler(messageDataRequest);
            _sendDataThread = new Thread(sendData);
            // In the background: the thread and the static event keep this object alive, so the
            // finalizer that stops the thread never runs and a foreground thread kept the host alive.
            _sendDataThread.IsBackground = true;
            _sendDataThread.Start();
        }
        /// <summary>False when the file was missing: there is no thread and nothing to answer with.</summary>
        internal bool HasFile { get { return _packeter != null; } }

        /// <summary>
        /// Clearing the flag lets sendData leave its loop within one 1-second wait, after which
        /// Join returns.
        /// </summary>
        ~CollectDataSource()
        {
            _sendDataRun = false;
            if (_sendDataThread != null)
                _sendDataThread.Join();
        }

        private void sendData()
        {
            //wait to be signaled, exit every second to see if killed
            while (_sendDataRun)
            {
                // A successful WaitOne also resets the event, so each Set leads to at most one
                // send.
                if (_sendDataMutex.WaitOne(1000))
                {
                    //send only requested amount
                    //start at beginning if not enough samples left
                    if (_samplesLeft < _requestedSamples)
                    {
                        //reopen the file
                        openIqData();
                        // openIqData reparses the header and leaves the reader at the first
                        // sample, so the count and time stamp are reset to match. With 200 left
                        // and a request of 400, the count restarts at 1000 and drops to 600.
                        _samplesLeft = _sampleSize;
                        _runningTimeStamp = _timeStamp;
                    }
                    _packeter.sendDataHeader(_centerFrequency, _samplingRate,
                                                _hardwareGain, _runningTimeStamp);
                    int samples = _requestedSamples;
                    // Chunk indexes start at 0 for each request. For example, 2500 samples go out
                    // as 1024, 1024 and 452 words at indexes 0, 1 and 2.
                    List<uint> mem = new List<uint>(1024);
                    uint index = 0;
                    while (samples > 0)
                    {
                        mem.Clear();
                        //send up to 1k sample at a time
                        int max = samples > 1024 ? 1024 : samples;
                        for (int ii = 0; ii < max; ii++)
                            mem.Add(getuInt(_reader));
                        _packeter.sendData(index++, mem);
                        samples -= max;
                    }
                    // An empty list follows the last chunk at the next index, which is 3 in the
                    // 2500 example. A request of 0 sends only this empty list, at index 0.
                    mem.Clear();
                    _packeter.sendData(index, mem);
                    // Counted down, so the file is reopened before a request would read past its end.
                    _samplesLeft -= _requestedSamples;
                }
            }
        }

        /// <summary>
        /// Reopens the file and walks its sections until the data section, an unknown id or the end
        /// of the stream. Description and snapshot sections may come in any order, and later ones
        /// overwrite earlier values.
        /// </summary>
        private void openIqData()

        {
            // Read only, so the replay sources of several devices can share the file.
            FileStream fs = new FileStream(DATA_PATH, FileMode.Open, FileAccess.Read, FileShare.Read);
            // The new stream is opened before the old reader is closed, so a failure to open
            // throws while the current reader is still in place.
            if (_reader != null)
            {
                _reader.Close();
                _reader = null;
            }
            _reader = new BinaryReader(fs);

            // The first word must equal this fixed value; otherwise the reader is closed and no
            // section or sample count is read.
            if (getuInt(_reader) != 0xADF8188F )
            {
                _reader.Close();
                return;
            }

            bool endOfFile = false;
            while (!endOfFile)
            {
                try
                {
                    uint sectionId = getuInt(_reader);

                    switch (sectionId)
                    {
                        case (0x089DC0DA):
                            processFileDescription(_reader);
                            break;
                        case (0xCC14BB9B):
                            processSnapshotInfo(_reader);
                            break;
                        case (0xAD0092CE):
                            // The data section ends parsing so that the reader stays at its first
                            // sample for sendData.
                            processData(_reader);
                            endOfFile = true;
                            break;
                        default:
                            Log.Error("Invalid section Id: " + sectionId.ToString("X"));
                            endOfFile = true;
                            break;
                    }
                }
                catch (EndOfStreamException)
                {
                    // A file that ends mid-section stops parsing and keeps whatever fields were
                    // read before that point.
                    endOfFile = true;
                }

            }

        }

        /// <summary>
        /// Two requests before the thread wakes leave a single set event and the later count.
        /// </summary>
        private void messageDataRequest(object sender, int id, int samples)
        {
            _requestedSamples = samples;
            _sendDataMutex.Set();
        }

        /// <summary>
        /// Reads an 8-byte big-endian length, then that many chars, and keeps the text before the
        /// first NUL: ABC followed by two NULs becomes ABC.
        /// </summary>
        private void processFileDescription(BinaryReader rdr)
        {
            int length = (int)getuLong(rdr);
            FileDescStr = new string(rdr.ReadChars(length));
            int nullIndex = FileDescStr.IndexOf('\0');
            if (nullIndex >= 0)
            {
                FileDescStr = FileDescStr.Remove(nullIndex);
            }
        }

        /// <summary>
        /// count totals the bytes of the fixed fields: three doubles, two floats, two doubles, two
        /// uints and 16, 16 and 128 chars, 216 in all. A structSize above that means one more
        /// double and two ulongs follow, and they are read so that the next section id lines up.
        /// </summary>
        private void processSnapshotInfo(BinaryReader rdr)
        {
            int count = 0;
            int structSize = (int)getuLong(rdr);
            _centerFrequency = getDouble(rdr, ref count);
            getDouble(rdr, ref count);
            _samplingRate = getDouble(rdr, ref count);
            _timeStamp = getFloat(rdr, ref count);
            _runningTimeStamp = _timeStamp;
            _hardwareGain = getFloat(rdr, ref count);
            getDouble(rdr, ref count);
            getDouble(rdr, ref count);
            getuInt(rdr, ref count);
            getuInt(rdr, ref count);
            string snapName = new string(rdr.ReadChars(16));
            count += 16;
            int nullIndex = snapName.IndexOf('\0');
            if (nullIndex >= 0)
            {
                snapName = snapName.Remove(nullIndex);
            }
            string obsId = new string(rdr.ReadChars(16));
            count += 16;
            nullIndex = obsId.IndexOf('\0');
            if (nullIndex >= 0)
            {
                obsId = obsId.Remove(nullIndex);
            }
            string sonde = new string(rdr.ReadChars(128));
            count += 128;
            nullIndex = sonde.IndexOf('\0');
            if (nullIndex >= 0)
            {
                sonde = sonde.Remove(nullIndex);
            }
            if (structSize > count)
            {
                getDouble(rdr, ref count);
                getuLong(rdr, ref count);
                getuLong(rdr, ref count);
            }
        }

        /// <summary>
        /// Skips an 8-byte value, then handles only data type 1, whose 8-byte size is in bytes. The
        /// cast applies before the division, so 4096 bytes give 1024 samples. Any other type leaves
        /// the sample count as it was.
        /// </summary>
        private void processData(BinaryReader rdr)
        {
            getuLong(rdr);
            uint dataType = getuInt(rdr);
            switch (dataType)
            {
                case 1:
                    {
                        ulong dataSize = getuLong(rdr);
                        _sampleSize = (int)dataSize / 4;
                        _samplesLeft = _sampleSize;
                    }
                    break;
                default:
                    Log.Error("Unknown data format: " + dataType);
                    break;
            }
        }

        /// <summary>
        /// Overload for callers that don't keep a byte count.
        /// </summary>
        private static uint getuInt(BinaryReader rdr)
        {
            int count = 0;
            return getuInt(rdr, ref count);
        }
        /// <summary>
        /// Bytes go in from data3 down to data0, so the first byte read is the most significant on
        /// a little-endian host: 12 34 56 78 gives 0x12345678.
        /// </summary>
        private static uint getuInt(BinaryReader rdr, ref int count)
        {
            EightBytes eb = new EightBytes();
            eb.data3 = rdr.ReadByte();
            eb.data2 = rdr.ReadByte();
            eb.data1 = rdr.ReadByte();
            eb.data0 = rdr.ReadByte();
            count += 4;
            return eb.uintValue;
        }

        private static ulong getuLong(BinaryReader rdr)
        {
            int count = 0;
            return getuLong(rdr, ref count);
        }
        /// <summary>
        /// The same big-endian order over eight bytes; count grows by 8.
        /// </summary>
        private static ulong getuLong(BinaryReader rdr, ref int count)
        {
            EightBytes eb = new EightBytes();
            eb.data7 = rdr.ReadByte();
            eb.data6 = rdr.ReadByte();
            eb.data5 = rdr.ReadByte();
            eb.data4 = rdr.ReadByte();
            eb.data3 = rdr.ReadByte();
            eb.data2 = rdr.ReadByte();
            eb.data1 = rdr.ReadByte();
            eb.data0 = rdr.ReadByte();
            count += 8;
            return eb.ulongValue;
        }

        /// <summary>
        /// Eight big-endian bytes read back as an IEEE double through the shared overlay.
        /// </summary>
        private static double getDouble(BinaryReader rdr, ref int count)
        {
            EightBytes eb = new EightBytes();
            eb.data7 = rdr.ReadByte();
            eb.data6 = rdr.ReadByte();
            eb.data5 = rdr.ReadByte();
            eb.data4 = rdr.ReadByte();
            eb.data3 = rdr.ReadByte();
            eb.data2 = rdr.ReadByte();
            eb.data1 = rdr.ReadByte();
            eb.data0 = rdr.ReadByte();
            count += 8;
            return eb.doubleValue;
        }

        /// <summary>
        /// Four big-endian bytes read back as a float; the fresh struct keeps the upper four bytes
        /// zero.
        /// </summary>
        private static float getFloat(BinaryReader rdr, ref int count)
        {
            EightBytes eb = new EightBytes();
            eb.data3 = rdr.ReadByte();
            eb.data2 = rdr.ReadByte();
            eb.data1 = rdr.ReadByte();
            eb.data0 = rdr.ReadByte();
            count += 4;
            return eb.floatValue;
        }

        private static short getShort(BinaryReader rdr)
        {
            int count = 0;
            return getShort(rdr, ref count);
        }
        /// <summary>
        /// Two big-endian bytes; the short overlays data0 and data1.
        /// </summary>
        private static short getShort(BinaryReader rdr, ref int count)
        {
            EightBytes eb = new EightBytes();
            eb.data1 = rdr.ReadByte();
            eb.data0 = rdr.ReadByte();
            count += 2;
            return eb.shortValue;
        }
    }
}
