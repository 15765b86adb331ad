/*
 * Turns text messages decoded from device packets into status updates, schedule frames and events.
 * handlePacket decodes first, because the switch reads the MessageType that the decoder sets while
 * decoding, and then splits the leading-space-trimmed text on single spaces. One
 * ReceiverStatusFrame accumulates frequency lock, DAC, temperature and gain across calls, and it
 * is returned only after temperature or AGC messages. Stop and data-request messages raise static
 * events, and unmatched types go to DragonFlySkin.onMessage.
 */
using System;
using System.Collections.Generic;
using ELVINIX.FireFly;
using ELVINIX.Frames;

namespace ELVINIX.Measurements
{
    internal class Message : MeasBase
    {
        private readonly MessageDecoder _messageDecoder = new MessageDecoder();
        private readonly ReceiverStatusFrame _statusFrame = new ReceiverStatusFrame(99);
        /// <summary>
        /// The same list is cleared at the start of every handlePacket call, so a caller holding a
        /// returned list sees its contents replaced by the next packet.
        /// </summary>
        private readonly List<FrameBase> _returnFrames = new List<FrameBase>(5);
        /// <summary>
        /// Because this field is static, the last frequency-lock message handled by any Message
        /// instance decides what getPpsStatus returns.
        /// </summary>
        private static int _ppsStatus;

        /// <summary>
        /// Starting above 20 makes the first PPS message log the column header. The count then
        /// restarts at 0, so the header repeats every 22 PPS messages (counts 0 through 21).
        /// </summary>
        private int _messageCount = 50;

        internal Message(int measurementId, Packeter packeter) : base(measurementId, packeter)
        {
        }

        internal override List<FrameBase> handlePacket(int driverId, Packet packet)
        {
            _returnFrames.Clear();

            string message = _messageDecoder.decodeMessage(packet);

            // Tokens are counted from the first non-space character, but runs of inner spaces
            // still yield empty tokens that shift the indexes used below.
            string trimmed = message.TrimStart(' ');
            string[] splits = trimmed.Split(' ');

            switch (_messageDecoder.MessageType)
            {
                case MessageDecoder.MessageTypes.FREQ_LOCK:
                    // The untrimmed text is matched as a whole: "2" gives lock 0 with PPS status
                    // 1, and any text other than "0", "1" or "2" gives lock -1 with PPS status 0.
                    switch (message)
                    {
                        case "0":
                        case "1":
                            // locked to Gps
                            _statusFrame.FrequencyLock = 1;
                            _ppsStatus = 0;
                            break;
                        case "2":
                            _statusFrame.FrequencyLock = 0;
                            _ppsStatus = 1;
                            break;
                        default:
                            _statusFrame.FrequencyLock = -1;
                            _ppsStatus = 0;
                            break;
                    }
                    return _returnFrames;

                case MessageDecoder.MessageTypes.PPS_STATUS:
                    // Pulse St Timer FErr Drops PErr FTarg DAC
                    // 0 504 0 0 0 0 0 0
                    // [0 :1000008 -2.4252 13 -1820 -1525 9500 32752]
                    Logger.Debug(message);

                    if (_messageCount++ > 20)
                    {
                        Logger.Debug(" Pulse St     Timer      FErr Drops    PErr   FTarg   DAC");
                        _messageCount = 0;
                    }

                    try
                    {
                        // The DAC is the last token; if it does not parse as an integer, the error
                        // is logged and -1 is stored instead.
                        _statusFrame.Dac = int.Parse(splits[splits.Length - 1]);
                    }
                    catch (Exception e)
                    {
                        Logger.Error("Dac Value invalid: " + splits[splits.Length - 1] + ", " + e.Message);
                        _statusFrame.Dac = -1;
                    }

                    return _returnFrames;
                case MessageDecoder.MessageTypes.TEMP_MESSAGE:
                    // Unlike the DAC, a temperature that fails to parse is not caught here, so the
                    // exception leaves handlePacket.
                    _statusFrame.Temperature = float.Parse(message);
                    _statusFrame.DeviceId = driverId;

                    _returnFrames.Add(_statusFrame);
                    return _returnFrames;

                case MessageDecoder.MessageTypes.AGC_INFO:
                    // Token 4 loses its first two characters before being read as hex, so "0x1F"
                    // gives gain state 31.
                    _statusFrame.GainState = Int32.Parse(splits[4].Remove(0, 2), System.Globalization.NumberStyles.HexNumber);
                    Logger.Info(message);

                    _statusFrame.DeviceId = driverId;

                    _returnFrames.Add(_statusFrame);
                    return _returnFrames;

                case MessageDecoder.MessageTypes.STACK_INFO:
                case MessageDecoder.MessageTypes.UMTS_STATS_LAG:
                case MessageDecoder.MessageTypes.UMTS_STATS_GROUP:
                case MessageDecoder.MessageTypes.MEAS_SIZE:
                    Logger.Info(message);
                    return _returnFrames;
                // *.2.0 SCHED 2145 0 False
                case ELVINIX.FireFly.MessageDecoder.MessageTypes.SCHED:
                    Logger.Info(message);
                    int schedNum = int.Parse(splits[1]);
                    // Token 1 is the schedule number; only the exact text "True" in token 3 gives
                    // 1, and anything else, including "true", gives 0.
                    sbyte bWithTime = (sbyte)(splits[3] == "True" ? 1 : 0);
                    _returnFrames.Add(new ReceiverScheduleFrame(driverId, schedNum, bWithTime));

                    return _returnFrames;


                case ELVINIX.FireFly.MessageDecoder.MessageTypes.K2_ERROR:
                    Logger.Error(message);
                    return _returnFrames;

                case ELVINIX.FireFly.MessageDecoder.MessageTypes.MEASUREMENT_STATUS:
                    Logger.Info(message);
                    // Token 1 carries the id handed to measureStopped subscribers.
                    int id = int.Parse(splits[1]);

                    onMeasureStop(id);

                    return _returnFrames;

                case ELVINIX.FireFly.MessageDecoder.MessageTypes.SEND_DATA:
                    Logger.Info(message);
                    int measId = int.Parse(splits[1]);
                    int numSamples = int.Parse(splits[3]);

                    onDataRequest(measId, numSamples);

                    return _returnFrames;
                default:
                    DragonFlySkin.DragonFlySkin.onMessage(message);
                    return _returnFrames;
            }
        }

        public static int getPpsStatus()
        {
            return _ppsStatus;
        }

        #region MeasurementStop

        internal delegate void MeasureStopHandler(object sender, int id);

        /// <summary>
        /// Both events are static, so a handler subscribed once hears from every Message instance,
        /// with the raising instance as sender. With no subscribers, the message is only logged.
        /// </summary>
        static internal event MeasureStopHandler measureStopped;
        internal void onMeasureStop(int measurementId)
        {
            if (measureStopped != null)
            {
                measureStopped(this, measurementId);
            }
        }
        #endregion

        #region DataRequest

        internal delegate void DataRequestHandler(object sender, int id, int samples);

        static internal event DataRequestHandler dataRequest;
        internal void onDataRequest(int measurementId, int samples)
        {
            if (dataRequest != null)
            {
                dataRequest(this, measurementId, samples);
            }
        }
        #endregion
    }
}
