/*
 * Drives one receiver over a serial port: it chooses the port, brings up the device's K2 side, and
 * routes measurement commands and incoming packets. open probes twice. k1Running talks to K1 over
 * a raw SerialPort and, given a high enough K1 version, uploads a K2 image and hands the port to
 * the Packeter. k2Running asks an already running K2 for an ack. Once either succeeds, the GPS,
 * command and message handlers join the measurements in one id-keyed table, the K2 date code is
 * read and stored driver parameters are sent. The measurement commands check that open succeeded,
 * and handlePacket finds each packet's measurement in the table and passes its frames to
 * DragonFlySkin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;
using System.Management;

using ELVINIX.Measurements;
using ELVINIX.Common;
using ELVINIX.DragonFlySkin;
using ELVINIX.Frames;
using BitConverter = System.BitConverter;

namespace ELVINIX.FireFly
{
    internal class Device
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern IntPtr GetParent(IntPtr hWnd);
        [DllImport("user32.dll")]
        private static extern IntPtr GetActiveWindow();
        /// <summary>
        /// Wraps a raw window handle as the IWin32Window owner that Form.Show accepts.
        /// </summary>
        internal class WindowWrapper : System.Windows.Forms.IWin32Window
        {
            public WindowWrapper(IntPtr hwnd) { this.Handle = hwnd; }
            public IntPtr Handle { get; private set; }
        } 
        
        private readonly Packeter _packeter;
        private readonly string _portName;
        private readonly int _deviceId = -1;
        private bool _opened;
        private ELVINIX.Measurements.Gps _gps = null;
        private ELVINIX.Measurements.Command _cmd = null;
        /// <summary>
        /// Keyed by measurement id and by the ids of the message, GPS and command handlers; the
        /// command methods and handlePacket look entries up as MeasBase.
        /// </summary>
        private readonly Hashtable _measurementList = new Hashtable(30);
        /// <summary>
        /// Driver parameters by type. The table is kept across opens and holds only the last value
        /// per type.
        /// </summary>
        private readonly Dictionary<int, object> _driverParameters = new Dictionary<int,object>(10);

        /// <summary>
        /// K1DateCode is set only when the K1 probe reads a version; K2DateCode is read on each
        /// successful open.
        /// </summary>
        public uint K1DateCode;
        public uint K2DateCode;
               
        /// <summary>
        /// Port selection happens here, before open; open then probes whichever port was chosen.
        /// </summary>
        internal Device(int deviceId, string port)
        {
            _deviceId = deviceId;            
            _packeter = new Packeter(this);   
            // use serial port if more than 1 device            
			// use serial port if there are more than one serial port
            ComPortSelect comPort = new ComPortSelect(port);
            // user32's GetActiveWindow exists only on Windows, and Mono's Show(owner) throws for an
            // owner with no window, so elsewhere the chooser is shown without an owner.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                comPort.Show(new Device.WindowWrapper(GetActiveWindow()));
            else
                comPort.Show();
            // A cancelled choice keeps the port passed in and logs that as an error.
            if (!comPort.IsCancel)
            {
                _portName = comPort.ComPort;
            }
            else
            {
                log.Error("SuperDuperFly\\FireFly\\Device.cs::Device()): Serial port: "+port+": More than one FTDI port available");
                _portName = port;
            }
        }

        internal void open()
        {
            // A second open is refused with a log entry, so close must run before reopening.
            if( _opened ) 
            {
                log.Error("open: already opened!");
                return;
            }
            int attempt = 2;
            bool isRunning = false;
            bool issueBreak = false;
            // Two passes, the first without a break and the second with one. k2Running runs only
            // when k1Running returns false, because || short-circuits.
            while (attempt-- > 0)
            {
                //see if K1 is running, set break on the last attempt only
                issueBreak = attempt == 0 ? true : false;
                if( k1Running(issueBreak) || k2Running() )
                {
                    isRunning = true;
                    break;
                }
            }

            if(isRunning)
            {
                _opened = true;
                // The handlers are created only after a probe succeeds, so _gps and _cmd stay null
                // until open has worked.
                _gps = new Gps(_deviceId, _packeter);
                _cmd = new Command(_deviceId, _packeter);
                // These ids all have 0xF00 set in bits 8 to 11, so handlePacket looks them up by
                // the full Arg value rather than Arg >> 4.
                // Set, not added: the entries of an earlier open stay in the table after close.
                _measurementList[(int)Packet.Destinations.MESSAGES] = new ELVINIX.Measurements.Message((int)Packet.Destinations.MESSAGES, _packeter);
                _measurementList[(int)Packet.Destinations.GPS] = _gps;
                _measurementList[(int)Packet.Destinations.COMMAND] = _cmd;
                // Read through the command handler, so it has to come after _cmd is created.
                K2DateCode = getDateCode();
                // Driver parameters set before or between opens reach the device here.
                sendDeviceParameters();
            }
            else // maybe running in firmware
            {
                // Neither probe answered: the failure is logged, passed to DragonFlySkin.onMessage
                // and thrown as InvalidOperationException, leaving _opened false.
                string msg = "Device: Could not open port: " + _portName;
                log.Error(msg);
                DragonFlySkin.DragonFlySkin.onMessage(msg);
				throw new InvalidOperationException (msg);
            }
        }

        /// <summary>
        /// Sends each stored driver parameter once; an empty table sends nothing.
        /// </summary>
        internal void sendDeviceParameters()
        {
            foreach (int parameterType in _driverParameters.Keys)
            {
                _packeter.sendDriverParameter((uint)parameterType, _driverParameters[parameterType]);
            }
        }

        /// <summary>
        /// Returns true only when K1 answered, its version met the threshold and loadK2 finished
        /// the upload. A port name not starting with COM is never tried, and a missing K2 image
        /// throws out of loadK2.
        /// </summary>
        private bool k1Running(bool issueBreak)
        {
            if (!_portName.StartsWith("COM"))
                return false;

            SerialPort rs2232 = new SerialPort(_portName, 921600, Parity.Odd, 8, StopBits.One);
            try
            {
                rs2232.Open();
                log.Info("Port: " + _portName + " open to see if K1 is running.");
            }
            catch (System.Exception e)
            {
                string msg = "Exception when opening port: " + _portName + " to see if K1 is running: " + e.Message;
                log.Error(msg);
                DragonFlySkin.DragonFlySkin.onMessage(msg);
                return false;
            }
            //set up the SerialPort for mode 1
            if( issueBreak )
            {
                // The break path holds the break for one second and then waits ten, so the last
                // attempt takes about eleven seconds longer.
                rs2232.BreakState = true;
                Thread.Sleep(1000);
                rs2232.BreakState = false;
                Thread.Sleep(10000);   // Wait for prompt
            }
            rs2232.ReadTimeout = 1000;
            // Earlier bytes are dropped so that the prompt search sees only replies to the request
            // written next.
            rs2232.DiscardInBuffer();
            rs2232.DiscardOutBuffer();
            rs2232.Handshake = Handshake.RequestToSend;
            rs2232.DtrEnable = true;
            byte[] prompt = { 0x00, 0x00, 0x16, 0x00 };
            rs2232.Write(prompt, 0, 4);

            //look for mode 2 prompt
            uint data = 0;
            DateTime time = DateTime.Now;
            bool found = false;
            const uint mode2Prompt = 0x5F0002;
            // Each byte enters at the top of a four-byte window, so data holds the last four bytes
            // with the newest as the most significant: 11 22 33 44 gives 0x44332211. The search
            // ends on a match, on a 1-second read timeout or after one second.
            while ((DateTime.Now - time).TotalSeconds < 1)
            {
                try
                {
                    uint tmp = (uint)rs2232.ReadByte();
                    data = (data >> 8) | ((tmp & 0xFF) << 24);
                    if (data == mode2Prompt)
                    {
                        found = true;
                        break;
                    }
                }
                catch (TimeoutException)
                {
                    break;
                }
            }
            
            //k1 was running
            if (found)
            {
                //get the K1 version
                byte[] getVersion = { 0x00, 0x00, 0x35, 0x00 };
                rs2232.Write(getVersion, 0, 4);
                const uint versionStr = 0x3F0000;
                time = DateTime.Now;
                data = 0;
                // The version reply is searched with the same window; after a match, the next four
                // bytes form the version.
                while ((DateTime.Now - time).TotalSeconds < 1)
                {
                    try
                    {
                        uint tmp = (uint)rs2232.ReadByte();
                        data = (data >> 8) | ((tmp & 0xFF) << 24);
                        if (data == versionStr)
                        {
                            //get 32-bit number little endian
                            for (int ii = 0; ii < 4; ii++)
                            {
                                tmp = (uint)rs2232.ReadByte();
                                data = (data >> 8) | ((tmp & 0xFF) << 24);
                            }
                            //store the K1 version number in the device
                            K1DateCode = data;

                            //k1 version number must be high enough to switch to K2
                            if (data >= 2011022800)
                            {
                                log.Info("K1 is running, loading K2");
                                return loadK2(rs2232);
                            }
                            else
                            {
                                // A version below the threshold ends the search; the port is
                                // closed below and false returned, so open goes on to k2Running.
                                DragonFlySkin.DragonFlySkin.onMessage("Kernel not capable of booting in mode 2.  You must probe device in mode 1 to update kernel.");
                                log.Error("Kernel not capable of booting in mode 2.  You must probe device in mode 1 to update kernel.");
                                break;
                            }
                        }
                    }
                    catch (TimeoutException)
                    {
                        break;
                    }
                }
            }
            else
            {
                // k2Running then gets its turn in the same attempt.
                log.Info("K1 appears not to be running, assuming K2 is running, using current K2 version");
                //assume mode 2 is running
            }
            rs2232.Close();
            return false;
        }

        /// <summary>
        /// Uploads the K2 image over the still-open K1 port, starts it, closes the port and reopens
        /// it through the Packeter. If neither image file exists, FileNotFoundException propagates
        /// out of open.
        /// </summary>
        private bool loadK2(SerialPort serialPort)
        {
            string fileName = getPath() + "\\Ngr_VDK.bin";
			if (!File.Exists(fileName)) {
				// look for new mode file first then old one
				fileName = getPath() + "\\K2Tester.bin";
                if (!File.Exists(fileName))
                {
                    DragonFlySkin.DragonFlySkin.onMessage("No mode 2 image available at: " + fileName);
                    log.Error("loadK2: No K2 image: " + fileName);
                    throw new FileNotFoundException("loadK2: No K2 image: " + fileName);
                }
			}

            log.Info("Loading K2 image from file: " + fileName);

            // FileShare.Read lets other readers keep the image open during the upload.
            FileStream file = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            long size = file.Length;
            
            // Each pass sends a command with the chunk's byte count in its low bits, then the
            // chunk, then a command with count/8 and the target page; page then advances by
            // count/4. A 20000-byte image goes out as 8192, 8192 and 3616 bytes, with 0x00802000
            // and 0x00900400 for a full chunk and page rising by 2048, 2048 and 904.
            byte[] mem = new byte[ 8 * 1024 ];
            uint page = 0x407E0000;

            // BitConverter writes each command word in host byte order.
            serialPort.Write(BitConverter.GetBytes(0x008E0000), 0, 4);
            serialPort.Write(BitConverter.GetBytes(0x00140000), 0, 4);

            while( size > 0 )
            {
              uint maxBytes = (uint)file.Read( mem, 0, mem.Length );
              uint cmd = 0x00800000 | maxBytes;
              serialPort.Write(BitConverter.GetBytes(cmd), 0, 4);
              serialPort.Write(BitConverter.GetBytes(0x00140000), 0, 4);
              serialPort.Write(mem, 0, (int)maxBytes );
              cmd = 0x00900000 | (maxBytes / 8);
              serialPort.Write(BitConverter.GetBytes(cmd), 0, 4);
              serialPort.Write(BitConverter.GetBytes(page), 0, 4);
              page += maxBytes / 4;
              size -= maxBytes;
            }
            file.Close();
            log.Info("K2 image loaded");
            // After the run word the K1 port is closed, so the Packeter can open the same port for
            // K2.
            uint run = 0x0061407E;
            serialPort.Write (BitConverter.GetBytes (run), 0, 4);
            serialPort.Close();
            _packeter.openPort(_portName);
            return true;
        }

        /// <summary>
        /// CodeBase is a file URI, and GetDirectoryName turns it into text starting with file:\,
        /// which Remove(0, 6) strips. The NGR firmware subfolder is used when it exists, otherwise
        /// the assembly's own folder.
        /// </summary>
        private static string getPath()
        {
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase);
            if (!String.IsNullOrEmpty(path))
            {
                path = path.Remove(0, 6);
                string receiverFWPath = path + @"\Receiver\Firmware\NGR";
                if (Directory.Exists(receiverFWPath)) 
                    return receiverFWPath;
            }
            return path;
        }

        /// <summary>
        /// When sendAckCommand(1000) succeeds, stopAll is sent and the port stays open for the
        /// device. Without an ack the port is closed, so the next probe can open it.
        /// </summary>
        private bool k2Running()
        {
            // A port that can't be opened fails this attempt instead of blocking the ack on it.
            if (!_packeter.openPort(_portName))
                return false;
            if (_packeter.sendAckCommand(1000))
            {
                _packeter.stopAll();
                return true;
            }
            else
            {
                _packeter.closePort();
                return false;
            }
        }

        /// <summary>
        /// The GPS is closed first, the boot command goes out while the port is still open, and
        /// then the port is closed. The call blocks for six seconds before the device counts as
        /// closed.
        /// </summary>
        internal void close()
        {
            if( !_opened ) 
            {
                log.Error("close: not opened!");
                return;
            }
            // _gps is set here, because open sets _opened only together with creating _gps.
            _gps.closeGps ();
            boot();
            _packeter.closePort();
            Thread.Sleep(6000);
            _opened = false;
        }

        /// <summary>
        /// Hashtable.Add throws ArgumentException for an id already in the table, including the
        /// message, GPS and command ids. An unknown type is only logged.
        /// </summary>
        internal void addMeasurement(int measurementType, int measurementId)
        {
            if( !_opened ) 
            {
                log.Error("AddMeasurement: not opened!");
                return;
            }
            switch(measurementType)
            {
                case (int)MeasBase.MeasurementTypes.SPECTRUM:
                    ELVINIX.Measurements.Spectrum spectrum = new ELVINIX.Measurements.Spectrum(measurementId, _packeter);
                    _measurementList.Add(measurementId, spectrum); 
                    break;
                case (int)MeasBase.MeasurementTypes.CHANNEL_POWER:
                    ELVINIX.Measurements.ChannelPower channelPower = new ELVINIX.Measurements.ChannelPower(measurementId, _packeter);
                    _measurementList.Add(measurementId, channelPower); 
                    break;
                case (int)MeasBase.MeasurementTypes.UMTS:
                    ELVINIX.Measurements.Umts umts = new ELVINIX.Measurements.Umts(measurementId, _packeter);
                    _measurementList.Add(measurementId, umts); 
                    break;
                case (int)MeasBase.MeasurementTypes.GSM_BCH:
                    ELVINIX.Measurements.GsmBch gsmBch = new ELVINIX.Measurements.GsmBch(measurementId, _packeter);
                    _measurementList.Add(measurementId, gsmBch); 
                    break;
                case (int)MeasBase.MeasurementTypes.CDMA:
                    ELVINIX.Measurements.Cdma cdma = new ELVINIX.Measurements.Cdma(measurementId, _packeter);
                    _measurementList.Add(measurementId, cdma); 
                    break;
                case (int)MeasBase.MeasurementTypes.LTE:
                // Both LTE types use the Lte handler.
                case (int)MeasBase.MeasurementTypes.LTE_TDD:
                    ELVINIX.Measurements.Lte lte = new ELVINIX.Measurements.Lte(measurementId, _packeter);
                    _measurementList.Add(measurementId, lte);
                    break;
                case (int)MeasBase.MeasurementTypes.IQ:
                    ELVINIX.Measurements.Iq iqData = new ELVINIX.Measurements.Iq(measurementId, _packeter);
                    _measurementList.Add(measurementId, iqData);
                    break;
                case (int)MeasBase.MeasurementTypes.TEST:
                    ELVINIX.Measurements.TestMeas testMeas = new ELVINIX.Measurements.TestMeas(measurementId, _packeter);
                    _measurementList.Add(measurementId, testMeas);
                    break;
                               
                default:
                    log.Error("addMeasurement: measurementType: " + measurementType + " not valid.");
                    break;
            }

        }

        /// <summary>
        /// The measurement's own deleteMeasurement runs before it leaves the table.
        /// </summary>
        internal void deleteMeasurement(int measurementId)
        {
            if( !_opened ) 
            {
                log.Error("DeleteMeasurement: not opened!");
                return;
            }
            if( !_measurementList.ContainsKey(measurementId)) 
            {
                log.Error("DeleteMeasurement: no measurement with Id: " + measurementId);
                return;
            }

            MeasBase aMeas = (MeasBase)_measurementList[measurementId];
            aMeas.deleteMeasurement();
               
            _measurementList.Remove(measurementId);
        }

        /// <summary>
        /// Like the other measurement commands, a missing open or an unknown id is logged and
        /// ignored rather than thrown.
        /// </summary>
        internal void startMeasurement(int measurementId)
        {
            if( !_opened ) 
            {
                log.Error("StartMeasurement: not opened!");
                return;
            }
            if( !_measurementList.ContainsKey(measurementId)) 
            {
                log.Error("StartMeasurement: no measurement with Id: " + measurementId);
                return;
            }

            MeasBase aMeas = (MeasBase)_measurementList[measurementId];
            aMeas.startMeasurement();
        }

        internal void singleSweep(int measurementId)
        {
            if (!_opened)
            {
                log.Error("SingleSweep: not opened!");
                return;
            }
            if (!_measurementList.ContainsKey(measurementId))
            {
                log.Error("SingleSweep: no measurement with Id: " + measurementId);
                return;
            }

            MeasBase aMeas = (MeasBase)_measurementList[measurementId];
            aMeas.singleSweep();
        }

        internal void stopMeasurement(int measurementId)
        {
            if( !_opened ) 
            {
                log.Error("StopMeasurement: not opened!");
                return;
            }
            if( !_measurementList.ContainsKey(measurementId)) 
            {
                log.Error("StopMeasurement: no measurement with Id: " + measurementId);
                return;
            }

            MeasBase aMeas = (MeasBase)_measurementList[measurementId];
            aMeas.stopMeasurement();
        }

        internal void setFrameMask(int measurementId, int frameMask)
        {
            if( !_opened ) 
            {
                log.Error("SetFrameMask: not opened!");
                return;
            }
            if( !_measurementList.ContainsKey(measurementId)) 
            {
                log.Error("SetFrameMask: no measurement with Id: " + measurementId);
                return;
            }
            MeasBase aMeas = (MeasBase)_measurementList[measurementId];
            aMeas.setFrameMask(frameMask);
        }

        /// <summary>
        /// Returns the mask last set by setFrameMask, -1 when none was set or on error.
        /// </summary>
        internal int getFrameMask(int measurementId)
        {
            if (!_opened)
            {
                log.Error("GetFrameMask: not opened!");
                return -1;
            }
            if (!_measurementList.ContainsKey(measurementId))
            {
                log.Error("GetFrameMask: no measurement with Id: " + measurementId);
                return -1;
            }

            return ((MeasBase)_measurementList[measurementId]).FrameMask;
        }

        /// <summary>
        /// This layer checks only open and the id; the measurement interprets parameterType, index
        /// and value.
        /// </summary>
        internal void setParameter(int measurementId, int parameterType,
                                    int index, object value)
        {
            if( !_opened ) 
            {
                log.Error("SetParameter: not opened!");
                return;
            }
            if( !_measurementList.ContainsKey(measurementId)) 
            {
                log.Error("SetParameter: no measurement with Id: " + measurementId);
                return;
            }
            MeasBase aMeas = (MeasBase)_measurementList[measurementId];
            aMeas.setParameter(parameterType, index, value);
        }

        /// <summary>
        /// Works without open and ignores index. The value is stored for the next
        /// sendDeviceParameters, not sent now.
        /// </summary>
        internal void setDriverParameter(int parameterType, int index, object value)
        {
            if (_driverParameters.ContainsKey(parameterType))
            {
                _driverParameters[parameterType] = value;
            }
            else
            {
                _driverParameters.Add(parameterType, value);
            }
        }

        /// <summary>
        /// Only types 1103 and 1104 are answered, with the K1 and K2 date codes as doubles in
        /// defaultValue. Minimum and maximum are left as passed, as is defaultValue for any other
        /// type.
        /// </summary>
        internal void getParameterLimits(int measurementType, int parameterType, int index, 
                                    ref object defaultValue,
                                    ref object minimumValue, 
                                    ref object maximumValue)
        {
            switch(parameterType)
            {
                case 1103:
                    defaultValue = (double)K1DateCode;
                    break;
                case 1104:
                    defaultValue = (double)K2DateCode;
                    break;

                default:
                    break;
            }    
        }

        /// <summary>
        /// This wrapper and the ones after it log any exception from the Packeter and return
        /// normally, so callers get no failure signal.
        /// </summary>
        internal void boot()
        {
            try
            {
                _packeter.sendBootCommand();
            }
            catch ( Exception e) { log.Error("Send boot command failed: "+e.Message); }
        }
        internal void setStatusLed(int on)
        {
            try
            {
                _packeter.sendSetStatusLedCommand(on);
            }
            catch (Exception e) { log.Error("Send setStatusLed command failed: " + e.Message); }
        }

        internal void setTempLed(int on)
        {
            try
            {
                _packeter.sendSetTempLedCommand(on);
            }
            catch (Exception e) { log.Error("Send setTempLed command failed: " + e.Message); }
        }

        internal void setFeBits(int bits)
        {
            try
            {
                _packeter.setFeBits(bits);
            }
            catch (Exception e) { log.Error("Send setFeBits command failed: " + e.Message); }
        }

        internal void setDac(int bits)
        {
            try
            {
                _packeter.setDac(bits);
            }
            catch (Exception e) { log.Error("Send setDac command failed: " + e.Message); }
        }

        internal void setPll(int bits)
        {
            try
            {
                _packeter.setPll(bits);
            }
            catch (Exception e) { log.Error("Send setPll command failed: " + e.Message); }
        }

        internal void readEeProm(int address, int numBytes)
        {
            try
            {
                _packeter.readEeProm(address, numBytes);
            }
            catch (Exception e) { log.Error("Send readEeProm command failed: " + e.Message); }
        }


        internal void writeEeProm(int address, int numBytes, byte[] data)
        {
            try
            {
                _packeter.writeEeProm(address, numBytes, data);
            }
            catch (Exception e) { log.Error("Send writeEeProm command failed: " + e.Message); }
        }

        internal void sendTiger(ushort[] data)
        {
            try
            {
                _packeter.sendTiger(data);
            }
            catch (Exception e) { log.Error("Send sendTiger command failed: " + e.Message); }
        }
        
        /// <summary>
        /// Unlike the wrappers above, these return the Packeter's result and let its exceptions
        /// through.
        /// </summary>
        internal bool ack()
        {
            return _packeter.sendAckCommand(0);      
        }

        internal bool stackReport()
        {
            return _packeter.sendStackReportCommand(0);
        }

        /// <summary>
        /// This method and the getters below go through _cmd, which exists only after a successful
        /// open.
        /// </summary>
        internal bool pgmDacValue(int dac, float temperature)
        {
            return _cmd.pgmDacValue(dac, temperature);
        }

        internal void setFlashPeriod(float flashPeriod)
        {
            _packeter.setFlashPeriod(flashPeriod);
        }

        internal string getSerialNumber()
        {
            return _cmd.getSerialNumber();
        }

        internal string getModel()
        {
            return _cmd.getModel();
        }

        internal string getOption()
        {
            return _cmd.getOption();
        }

        internal UInt32 getDateCode()
        {
            return _cmd.getDateCode();
        }

        internal bool gpsEnabled
        {
            get;
            set;
        }

        internal string port
        {
            get
            {
                return _portName;
            }
        }

        internal int deviceId
        {
            get
            {
                return _deviceId;
            }
        }


        /// <summary>
        /// Works without open and returns null for an unknown id or for an entry that isn't a
        /// MeasBase.
        /// </summary>
        internal MeasBase getMeasurement(int measurementId)
        {
            MeasBase retVal = null;
            if (_measurementList.ContainsKey(measurementId)) 
            {
                retVal = _measurementList[measurementId] as MeasBase;
            }
            return retVal;
        }

        /// <summary>
        /// If bits 8 to 11 of Arg are all set, Arg is the id itself; otherwise the id is Arg
        /// &gt;&gt; 4. Arg 0x123 gives 0x12, while 0xF05 stays 0xF05.
        /// </summary>
        internal void handlePacket(Packet packet)
        {
            int measurementId = (packet.Arg & 0xF00) == 0xF00 ? (int)packet.Arg : (int)(packet.Arg >> 4);
            // Packets for an id not in the table are dropped without a log entry.
            if (_measurementList.ContainsKey(measurementId))
            {
                MeasBase aMeas = _measurementList[measurementId] as MeasBase;
                if ( aMeas != null )
                {
                    List<FrameBase> frameList = aMeas.handlePacket(_deviceId, packet);
                    if (frameList == null || frameList.Count == 0)
                        return;

                    // Null frames are skipped; the rest go to DragonFlySkin.onSetFrame one at a
                    // time in list order.
                    foreach (FrameBase aFrame in frameList)
                    {
                        if (aFrame != null)
                        {
                            // Receiver status frames get the GPS antenna, fix, satellite, dilution
                            // and progress values filled in when a GPS device is present.
                            if (_gps != null && aFrame is ReceiverStatusFrame )
                            {
                                if (_gps.GpsDevice != null)
                                {
                                    ReceiverStatusFrame rsFrame = (ReceiverStatusFrame)aFrame;
                                    rsFrame.GpsAntennaStatus = (sbyte)_gps.GpsDevice.antennaStatus();
                                    rsFrame.GpsFix = (sbyte)_gps.GpsDevice.fix();
                                    rsFrame.GpsSatellites = (sbyte)_gps.GpsDevice.satellites();
                                    rsFrame.GpsHdop = _gps.GpsDevice.hdop();
                                    rsFrame.GpsPdop = _gps.GpsDevice.pdop();
                                    rsFrame.GpsTdop = _gps.GpsDevice.tdop();
                                    rsFrame.GpsVdop = _gps.GpsDevice.vdop();
                                    rsFrame.PercentComplete = _gps.GpsDevice.percentComplete();
                                }
                            }
                            //measurement Id may have changed, if the frame is a schedule frame
                            if (aFrame is ELVINIX.Frames.ReceiverScheduleFrame)
                            {
                                // measurementId is not reset for each frame, so a schedule frame's
                                // id also applies to the frames after it in this list.
                                measurementId = aFrame.measurementId;
                            }
                            DragonFlySkin.DragonFlySkin.onSetFrame(_deviceId, measurementId, (int)aFrame.FrameType, aFrame);
                        }
                    }
                }
                else
                {
                    log.Warn("GetPackets: Measurement: " + packet.Arg + " not found.");
                }
            }
        }

        private static readonly Logger log = Logger.GetLogger(typeof(Device));
    }
}
