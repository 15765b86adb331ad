/*
 * Drives one device measurement through a Packeter, keeping its settings in a Hashtable and
 * turning IQ packets into a capture file. Start, stop, delete, sweep and frame-mask calls go
 * straight to the Packeter under the measurement id, with _started guarding their order.
 * setParameter stores each value, then either sends it or, for schedule keys, recomputes a time,
 * pulse or GPS-distance trigger. GPS mode takes velocity from DragonFlySkin frames and runs a
 * thread that calls singleSweep by distance travelled. handlePacket needs an open packet, then
 * data packets, then a close, and raises a status frame after each.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using ELVINIX.Common;
using ELVINIX.FireFly;
using ELVINIX.Frames;
using ELVINIX.DragonFlySkin;
using BitConverter = ELVINIX.Common.BitConverter;

namespace ELVINIX.Measurements
{
    internal abstract class MeasBase
    {
        protected static readonly Logger Logger = Logger.GetLogger(typeof(MeasBase));

        internal enum MeasurementTypes
        {
            SPECTRUM = 30,
            CDMA = 41,
            GSM_BCH = 350,
            UMTS = 4301,
            CHANNEL_POWER = 1024,
            LTE = 9000,
            LTE_TDD = 9001,
            IQ = 31400,
            TEST = 31401
        }

        // For converting generic floats and words.
        [StructLayout(LayoutKind.Explicit)]
        protected struct DataConvert
        {
            /// <summary>
            /// Both fields sit at offset 0, so writing one reinterprets the same four bytes as the
            /// other: float32Value = 1.0f reads back as dataValue 0x3F800000.
            /// </summary>
            [FieldOffset(0)]
            internal uint dataValue;

            [FieldOffset(0)]
            internal float float32Value;
        }

        /// <summary>
        /// FILE_NAME and COMMENT are read back from MeasurementData by handlePacket and
        /// writeHeader, so they must be stored through setParameter before the capture opens.
        /// </summary>
        protected enum IqParameterTypes
        {
            CENTER_FREQUENCY = 13,
            BW = 95,
            CAPTURE_LENGTH = 31400,
            FILE_NAME = 31401,
            COMMENT = 31402,
            GAIN = 31403,
        }

        // These are keys in the MeasurementData table.
        private const int MEASUREMENT_DISTANCE_KEY = 803;
        private const int PULSE_CAL_COUNT_KEY = 814;
        private const int PULSE_CAL_DISTANCE_KEY = 815;
        private const int MEASURE_DISTANCE_BY_PULSE_KEY = 812;
        /// <summary>
        /// PULSE_COUNT_KEY is not one of the stored-only schedule keys; calculateScheduleParameters
        /// overwrites it on the device at each recalculation.
        /// </summary>
        private const int PULSE_COUNT_KEY = 699;
        private const int TIME_PERIOD_KEY = 43;
        private const int MEASURE_BY_TIME_KEY = 804;
        private const int GAIN_STATE_KEY = 8186;
        private const int AMP_STEP_KEY = 8187;

        /// <summary>
        /// Created by the 0xD packet, written by 0xE and closed by 0xF; it stays null until the
        /// first capture opens.
        /// </summary>
        private BinaryWriter _writer;
        /// <summary>
        /// Set from the capture header; it sizes the data frame and is the divisor of the progress
        /// ratio.
        /// </summary>
        private ulong _numSamples;
        private int _sampleCount;
        /// <summary>
        /// Makes writeData emit the frame tag and sizes once per capture, before the first data
        /// words; each 0xD packet sets it again.
        /// </summary>
        private bool _firstPacket = true;
        /// <summary>
        /// Follows the caller's start and stop calls; the distance thread reads it on exit to
        /// decide whether to restart continuous measurement.
        /// </summary>
        private bool _started;
        private readonly Packeter _packeter;    
        
        private Thread _measByDistThread;
        /// <summary>
        /// The only stop signal for the distance thread, which checks it once per pass, so the
        /// thread ends within about one 200 ms pass of it being cleared.
        /// </summary>
        private bool _continueMeasByDistance;
        /// <summary>
        /// Written by the GPS frame handler and read by the distance thread as metres per second of
        /// travel.
        /// </summary>
        private double _velocity;

        protected int MeasurementId = -1;
        
        protected Hashtable MeasurementData = new Hashtable(5);

        /// <summary>
        /// Static, so every instance shares one position; writeHeader copies the current values
        /// into each capture file.
        /// </summary>
        protected static double Latitude;
        protected static double Longitude;

        /// <summary>
        /// The schedule keys are preset so the completeness check in calculateScheduleParameters
        /// passes once any of them is set; distances and the period start as doubles and the flags
        /// and counts as ints.
        /// </summary>
        protected MeasBase(int measurementId, Packeter packeter)
        {
            MeasurementId = measurementId;
            _packeter = packeter;
            
            MeasurementData.Add(MEASUREMENT_DISTANCE_KEY, 0.0);
            MeasurementData.Add(PULSE_CAL_COUNT_KEY, 0);
            MeasurementData.Add(PULSE_CAL_DISTANCE_KEY, 0.0);
            MeasurementData.Add(MEASURE_DISTANCE_BY_PULSE_KEY, 0);
            MeasurementData.Add(PULSE_COUNT_KEY, 0);
            MeasurementData.Add(TIME_PERIOD_KEY, 0.0);
            MeasurementData.Add(MEASURE_BY_TIME_KEY, 0);
            MeasurementData.Add(GAIN_STATE_KEY, 0);
            MeasurementData.Add(AMP_STEP_KEY, 0);
        }

        internal void startMeasurement()
        {
            // A second start without a stop is logged and ignored, so the Packeter sees one start
            // per run.
            if (_started)
            {
                Logger.Error("StartMeasurement: " + MeasurementId + " already started!");
                return;
            }
            _packeter.startMeasurement(MeasurementId);
            _started = true;
        }

        internal void singleSweep()
        {
            _packeter.singleSweep(MeasurementId);
        }

        internal void stopMeasurement()
        {
            if (!_started)
            {
                Logger.Error("StopMeasurement: " + MeasurementId + " already stopped!");
                return;
            }

            _packeter.stopMeasurement(MeasurementId);
            _started = false;
        }

        internal void deleteMeasurement()
        {
            // A running measurement is not deleted; stopMeasurement has to come first.
            if (_started)
            {
                Logger.Error("DeleteMeasurement: " + MeasurementId + " running!");
                return;
            }
            _packeter.deleteMeasurement(MeasurementId);
        }

        internal int FrameMask = -1;

        internal void setFrameMask(int frameMask)
        {
            // Kept locally as well as sent, so the current mask can be read without asking the
            // device.
            FrameMask = frameMask;
            _packeter.setFrameMask(MeasurementId, frameMask);
        }

        /// <summary>
        /// Every value is stored before any type checks, so a string such as a file name or comment
        /// stays available to the IQ writer even though the dispatch below only logs it as an
        /// invalid type.
        /// </summary>
        internal virtual void setParameter(int parameterType, int index, object value)
        {
            // Save values.
            if (MeasurementData.ContainsKey(parameterType))
            {
                MeasurementData[parameterType] = value;
            }
            else
            {
                MeasurementData.Add(parameterType, value);
            }

            // Schedule keys are only stored; the device receives the derived time period and pulse
            // count instead.
            if (parameterType == MEASUREMENT_DISTANCE_KEY ||
                parameterType == PULSE_CAL_COUNT_KEY ||
                parameterType == PULSE_CAL_DISTANCE_KEY ||
                parameterType == MEASURE_DISTANCE_BY_PULSE_KEY ||
                parameterType == MEASURE_BY_TIME_KEY ||
                parameterType == TIME_PERIOD_KEY)
            {
                calculateScheduleParameters();
                return;
            }            

            // Combine amp steps with  gain stage
            if (parameterType == GAIN_STATE_KEY)
            {                
                // The gain value must be a boxed int or this cast throws InvalidCastException; the
                // stored amp step is ORed in, so gain 0x10 with amp step 0x3 sends 0x13 while the
                // table keeps 0x10.
                int gainStep = (int) value;
                int ampStep = 0;
                if (MeasurementData.ContainsKey(AMP_STEP_KEY))
                {
                    ampStep = (int)MeasurementData[AMP_STEP_KEY];
                }
                gainStep |= ampStep;
                value = gainStep;                 
            }

            // Send the rest to the frame 
            if (value is float)
            {
                _packeter.sendParameter((uint)parameterType, (float)value, (uint)MeasurementId, (uint)index);
            }
            else if (value is double)
            {
                _packeter.sendParameter((uint)parameterType, (double)value, (uint)MeasurementId, (uint)index);
            }
            else if (value is int)
            {
                _packeter.sendParameter((uint)parameterType, (int)value, (uint)MeasurementId, (uint)index);
            }
            else if (value is double[])
            {
                // Array values go out without the index; only scalars carry it.
                _packeter.sendParameter((uint)parameterType, (double[])value, (uint)MeasurementId);
            }
            else if (value is int[])
            {
                _packeter.sendParameter((uint)parameterType, (int[])value, (uint)MeasurementId);
            }
            else
            {
                Logger.Error("SetParameter: Invalid parameter type: " + value.GetType());
            }
        }

        /// <summary>
        /// Chooses one trigger mode, time first, then pulses, then GPS distance, and sends the
        /// matching time period and pulse count; every path that is not GPS detaches the frame
        /// handler and clears the thread flag so a running distance thread winds down.
        /// </summary>
        private void calculateScheduleParameters()
        {
            // If we do not have all the data needed to calculate then we are done.
            if (!MeasurementData.ContainsKey(MEASUREMENT_DISTANCE_KEY) ||
                    !MeasurementData.ContainsKey(PULSE_CAL_COUNT_KEY) ||
                    !MeasurementData.ContainsKey(PULSE_CAL_DISTANCE_KEY) ||
                    !MeasurementData.ContainsKey(MEASURE_DISTANCE_BY_PULSE_KEY) ||
                    (!MeasurementData.ContainsKey(TIME_PERIOD_KEY) ||
                    !MeasurementData.ContainsKey(MEASURE_BY_TIME_KEY)))
            {
                return;
            }

            // Values may arrive as bool, int or double, so the helpers normalise them instead of
            // casting directly.
            double distance = getDouble(MeasurementData[MEASUREMENT_DISTANCE_KEY]);
            int numPulses = getInt(MeasurementData[PULSE_CAL_COUNT_KEY]);
            double calDistance = getDouble(MeasurementData[PULSE_CAL_DISTANCE_KEY]);
            bool measByPulse = getBool(MeasurementData[MEASURE_DISTANCE_BY_PULSE_KEY]);
            double time = getDouble(MeasurementData[TIME_PERIOD_KEY]);
            bool measByTime = getBool(MeasurementData[MEASURE_BY_TIME_KEY]);

            // Distance or time
            if (measByTime)
            {
                // Time mode sends the period and zero pulses, so the device triggers by time
                // alone.
                _packeter.sendParameter(
                    (uint)TIME_PERIOD_KEY,
                    time,
                    (uint)MeasurementId,
                    0);

                _packeter.sendParameter(
                    (uint)PULSE_COUNT_KEY,
                    0,
                    (uint)MeasurementId,
                    0);

                // Ends any GPS distance thread, as in the other modes.
                DragonFlySkin.DragonFlySkin.setFrame -= dragonFlySkinSetFrame;
                _continueMeasByDistance = false;
            }
            else
            {
                if (measByPulse)
                {
                    // Using pulses
                    _packeter.sendParameter(
                     (uint)TIME_PERIOD_KEY,
                     0.0,
                     (uint)MeasurementId,
                     0);

                    // The distance times the pulses per meter, rounded once: 100 pulses over 30 m
                    // and 10 m give 33 pulses. A calibration distance of 0 gives 0 pulses.
                    int calCounts = 0;
                    if (calDistance > 0)
                    {  
                        calCounts =  (int)Math.Round(distance * numPulses / calDistance);
                    }

                    _packeter.sendParameter(
                     (uint)PULSE_COUNT_KEY,
                     calCounts,
                     (uint)MeasurementId,
                     0);

                    DragonFlySkin.DragonFlySkin.setFrame -= dragonFlySkinSetFrame;
                    _continueMeasByDistance = false;
                }
                else
                {
                    // Using distance
                    _packeter.sendParameter(
                 (uint)PULSE_COUNT_KEY,
                 0,
                 (uint)MeasurementId,
                 0);

                    // GPS mode: the device gets no time or pulse trigger; the thread below calls
                    // singleSweep itself. One handler and one thread, which reads the distance
                    // each pass, however often the schedule is set.
                    if (distance > 0)
                    {
                        Logger.Debug("Measure by GPS distance.");
                        _packeter.sendParameter(
                              (uint)TIME_PERIOD_KEY,
                              0.0,
                              (uint)MeasurementId,
                              0);
                        DragonFlySkin.DragonFlySkin.setFrame -= dragonFlySkinSetFrame;
                        DragonFlySkin.DragonFlySkin.setFrame += dragonFlySkinSetFrame;
                        _continueMeasByDistance = true;
                        // A live thread is kept and reads the new distance on its next pass; only
                        // a missing or finished thread is replaced.
                        if (_measByDistThread == null || !_measByDistThread.IsAlive)
                        {
                            _measByDistThread = new Thread(measByDistance);
                            _measByDistThread.Start();
                        }
                    }
                    else
                    {
                        // A distance of zero or less turns off both triggers, so no automatic
                        // sweep happens in this mode.
                        _packeter.sendParameter(
                              (uint)TIME_PERIOD_KEY,
                              0.0,
                              (uint)MeasurementId,
                              0);

                        DragonFlySkin.DragonFlySkin.setFrame -= dragonFlySkinSetFrame;
                        _continueMeasByDistance = false;
                    }
                }
            }
        }

        /// <summary>
        /// Nonzero ints and doubles are true; null, strings and any other type give false.
        /// </summary>
        private static bool getBool(object value)
        {
            if (value is bool)
            {
                return (bool)value;
            }
            if (value is int)
            {
                if ((int)value != 0)
                {
                    return true;
                }

                return false;
            }

            if (value is double)
            {
                if ((double)value != 0)
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Doubles are truncated toward zero, so 3.9 gives 3 and -3.9 gives -3; null and other
        /// types give 0.
        /// </summary>
        private static int getInt(object value)
        {
            if (value is bool)
            {
                if ((bool)value == false)
                {
                    return 1;
                }

                return 0;
            }
            if (value is int)
            {
                return (int)value;
            }
            if (value is double)
            {
                return (int)Math.Truncate((double)value);
            }
            return 0;
        }

        /// <summary>
        /// Ints widen to double; null and unrecognised types give 0.0.
        /// </summary>
        private static double getDouble(object value)
        {
            if (value is bool)
            {
                if ((bool)value == false)
                {
                    return 1.0;
                }

                return 0.0;
            }
            if (value is int)
            {
                return (int)value;
            }
            if (value is double)
            {
                return (double)value;
            }
            return 0.0;
        }

        /// <summary>
        /// Thread body: adds up the distance travelled from GPS velocity every 200 ms and sweeps
        /// once it passes the set distance, or after 120 s in any case. When the loop ends it
        /// restarts continuous measurement, if the measurement is started.
        /// </summary>
        private void measByDistance()
        {
            // Wait for modifications
            BoolSem boolSem = new BoolSem();
            boolSem.clear();

            // Check for distance travelled or 120 sec timeout
            DateTime now = DateTime.Now;           
            // Without a distance key the thread returns at once, skipping the restart at the end.
            if (!MeasurementData.ContainsKey(MEASUREMENT_DISTANCE_KEY))
            {
                return;
            }

            _velocity = 0.0;
            double dxPast = 0.0;
            DateTime timeLast = DateTime.Now;

            while (_continueMeasByDistance)
            {
                // Find dx
                TimeSpan dt = DateTime.Now - now;
                now = DateTime.Now;
                // At a velocity of 10 a 200 ms pass adds about 2 m, so a 50 m distance sweeps
                // after about 26 passes, since the test below is strictly greater than.
                dxPast += (_velocity * (dt.TotalMilliseconds / 1000.0)); // Meters

                // Sweep if necessary
                double distance = getDouble(MeasurementData[MEASUREMENT_DISTANCE_KEY]);
                // The 120 s timer restarts after each sweep, so even without movement a sweep
                // happens every two minutes.
                if (dxPast > distance || (DateTime.Now - timeLast).TotalMilliseconds > 120 * 1000)
                {
                    singleSweep();
                    dxPast = 0.0;
                    timeLast = DateTime.Now;
                }     
      
                // Sleep 200 ms
                boolSem.clear();
                boolSem.wait(200);
            }

            // Returns the device to continuous measurement once distance mode ends, but only if
            // the caller has not stopped it.
            if (_started)
            {
                _packeter.startMeasurement(MeasurementId);
            }
        }

        /// <summary>
        /// Runs for every frame raised through DragonFlySkin.setFrame while subscribed, from any
        /// driver or measurement; only GPS frames change _velocity, and a frame that is not a
        /// FrameBase throws InvalidCastException.
        /// </summary>
        private void dragonFlySkinSetFrame(int driverId, int measurementId, int frameType, object frame)
        {
            FrameBase framebase = (FrameBase)frame;
            if (framebase.FrameType == FrameBase.FramesType.FRAME_GPS)
            {
                Logger.Debug("Got GPS frame.");
                GpsFrame gpsFrame = (GpsFrame)frame;
                _velocity = gpsFrame.Velocity;
            }
        }

        /// <summary>
        /// Handle an incoming packet.
        /// </summary>
        /// <param name="driverId">The driverId.</param>
        /// <param name="packet">The packet.</param>
        /// <returns>An empty frame list.</returns>
        internal virtual List<FrameBase> handlePacket(int driverId, Packet packet)
        {
            // The low four bits of Arg give the packet type and the rest the measurement id: Arg
            // 0x2D gives type 0xD and id 2.
            int packetType = (int)packet.Arg & 0xF;
            int measId = (int)packet.Arg >> 4;
            Logger.Debug("IQ.handlePacket: Driver: " + driverId + " Meas Id: " + measId + " Type: " + packetType);           

            // Unknown packet types still send this frame with its default not-started state and
            // zero progress.
            IqStatusFrame frame = new IqStatusFrame(driverId, measId);
            frame.State = IqStatusFrame.IqState.STATE_NOT_STARTED;
            frame.Progress = 0.0f;

            switch (packetType)
            {
                case 0xD:

                    // Open file.
                    string path = null;                    
                    if (MeasurementData.ContainsKey((int)IqParameterTypes.FILE_NAME))
                    {
                        path = (string) MeasurementData[(int)IqParameterTypes.FILE_NAME];
                    }
                    else
                    {
                        // No file name, so pick one for a test assembly case
                        DateTime now = DateTime.Now;
                        // Fields are not zero-padded, so minute 5 appears as "5".
                        string time = now.Year + "_" + now.Month + "_" + now.Day + "_" + now.Hour + "_" + now.Minute + "_" + now.Second;                       
                        path = @"C:\capture_" + time + ".bin";
                    }
                    // FileMode.Create replaces any existing file at this path.
                    var fs = new System.IO.FileStream(path, System.IO.FileMode.Create);
                    _writer = new BinaryWriter(fs, Encoding.ASCII);
                    Logger.Info("IQ File opened: " + path);

                    // Write header.
                    writeHeader(_writer, packet);

                    _firstPacket = true;
                    frame.State = IqStatusFrame.IqState.STATE_STARTED;
                    _sampleCount = 0;
                    break;
                case 0xE:

                    // Append data.
                    writeData(_writer, packet, _firstPacket);
                    _firstPacket = false;
                    frame.State = IqStatusFrame.IqState.STATE_TRANSFER;
                    // Progress is taken before the count grows, so with 8192 samples successive
                    // packets report 0, 0.25, 0.5 and 0.75.
                    frame.Progress = _sampleCount / (float)_numSamples;
                    _sampleCount += 2048;                  
                    break;
                case 0xF:
                    // Closing the BinaryWriter also closes its FileStream.
                    _writer.Close();

                    Logger.Info("IQ closed.");

                    frame.State = IqStatusFrame.IqState.STATE_COMPLETE;
                    frame.Progress = 0.0f;
                    break;
                default:
                    Logger.Error("Unknown result type: " + packetType + " for measId: " + measId);
                    break;
            }

            // Send iq status frame
            DragonFlySkin.DragonFlySkin.onSetFrame(driverId, measId, (int)frame.FrameType, frame);

            // Results leave through onSetFrame, so the returned list is always empty.
            return new List<FrameBase>(1);
        }

        private void writeData(BinaryWriter writer, Packet packet, bool firstPacket)
        {
            BitConverter converter = new BitConverter(false);
            if (firstPacket)
            {
                // Write frame.
                byte[] frameId = new byte[] {0xAD, 0x00, 0x92, 0xCE};
                // With 1000 samples this writes 4012 for the frame length and 4000 for the data
                // byte count.
                ulong numBytesInData = (_numSamples * 4) + 12; // * 4 (word), + 12 header offsets.
                ulong numSamples = (_numSamples * 4); // 4 bytes per word
                writer.Write(frameId);
                writer.Write(converter.GetBytes(numBytesInData));
                writer.Write(converter.GetBytes(1));
                writer.Write(converter.GetBytes(numSamples));
            }

            // Each packet word is written as its own converted value, in packet order.
            foreach (uint word in packet.Data)
            {
                writer.Write(converter.GetBytes(word));
            }
        }

        /// <summary>
        /// Reads capture settings from the front of the open packet in a fixed order (center, bw,
        /// obw, sample count, gain, SNR, receiver gain) that has to match the packet layout, then
        /// writes the file header blocks.
        /// </summary>
        private void writeHeader(BinaryWriter writer, Packet packet)
        {
            // Create word converter from data and pull values off the top.
            WordConverter wordConverter = new WordConverter(packet.Data);

            double center;
            double bw;
            double obw;
            center = wordConverter.getDouble();
            bw = wordConverter.getFloat();
            obw = wordConverter.getFloat();
            // Kept in a field because writeData and the progress ratio need it for the rest of the
            // capture.
            _numSamples = (ulong) wordConverter.getInt();
            int gain = wordConverter.getInt();
            float snr = wordConverter.getFloat() + 13.0103f;  // Convert to SNR from SNR+NoiseBW and account for BW^3 fix in DSP.
            float rx_gain = wordConverter.getFloat();

            // Create converter for file output.
            BitConverter converter = new BitConverter(false);

            // Write header frames.
            byte[] irisFlag = new byte[] {0xAD, 0xF8, 0x18, 0x8F};
            byte[] fileFormat = new byte[] { 0x08, 0x9D, 0xC0, 0xDA };
            writer.Write(irisFlag);
            writer.Write(fileFormat);

            // Announces the fixed 128-character description that follows.
            byte[] dataLength = converter.GetBytes((ulong)128);
            writer.Write(dataLength);           
            StringBuilder description = new StringBuilder(128);
            // The gain prints as eight hex digits, so gain 19 gives 0x00000013.
            description.Append("K2 IQ snapshot, Gain State: ").Append("0x").Append(gain.ToString("X8"));
            // Padding to 128 keeps CopyTo from throwing on a short string; text beyond 128
            // characters is cut off.
            while (description.Length < 128)
            {
                description.Append(" ");
            }
            char[] d = new char[128];
            description.CopyTo(0,d,0,128);
            // The writer is ASCII, one byte per char, so the field stays 128 bytes; a non-ASCII
            // char is written as '?'.
            writer.Write(d); 

            byte[] headerBlock = new byte[] {0xCC, 0x14, 0xBB, 0x9B};
            writer.Write(headerBlock);
            writer.Write(converter.GetBytes((ulong)240)); // sizeof header
            writer.Write(converter.GetBytes(center));
            // bw and obw arrive as floats but are held in doubles, so they go through the double
            // overload.
            writer.Write(converter.GetBytes(bw));
            writer.Write(converter.GetBytes(obw));
            writer.Write(converter.GetBytes(rx_gain));
            writer.Write(converter.GetBytes(snr));            
            writer.Write(converter.GetBytes(Latitude));
            writer.Write(converter.GetBytes(Longitude));
            // An int literal goes straight to BinaryWriter, which writes a little-endian Int32
            // without the converter.
            writer.Write(0); // Heading
            writer.Write(0); // Detector
            // Each string is 16 characters, so with the ASCII writer each takes 16 bytes.
            writer.Write("Receiver Model  ".ToCharArray());
            writer.Write("1234567890123456".ToCharArray());
            // The builder holds exactly 128 characters after the first padding, so this empties it
            // for the comment field.
            description.Remove(0, 128);
            if (MeasurementData.ContainsKey((int)IqParameterTypes.COMMENT))
            {
                description.Append((string)MeasurementData[(int)IqParameterTypes.COMMENT]);
            }
            else
            {
                // Used when no COMMENT parameter has been stored.
                description.Append("Automatic IQ capture from Measurement : " + MeasurementId);
            }

            while (description.Length < 128)
            {
                description.Append(" ");
            }
            description.CopyTo(0,d,0,128);
            writer.Write(d);
            // Days since 30 December 1899 with the time as a fraction: noon on 1 January 1900
            // gives 2.5.
            DateTime start = new DateTime(1899, 12, 30);
            double julianDate = (DateTime.Now - start).TotalDays;
            writer.Write(converter.GetBytes(julianDate));
            // The sample count is written again here, followed by a zero 64-bit value.
            writer.Write(converter.GetBytes(_numSamples));
            writer.Write(converter.GetBytes((ulong)0));                       
        }
    }
}
