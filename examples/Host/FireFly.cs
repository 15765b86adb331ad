/*
 * Runs one fixed session against the receiver on the given port through a bridge held in unmanaged
 * memory. Console printers are attached to static frame and GPS-fix events, and a record callback
 * is placed in a DataEvent block. A driver is then added and opened, and a UMTS and a spectrum
 * measurement are added, configured, run together for five seconds and torn down in reverse order.
 * The finally block frees everything and detaches the handlers even after a throw.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using ELVINIX.Frames;
using SoltaRo;
using DragonFlySkin = ELVINIX.DragonFlySkin.DragonFlySkin;

namespace Host
{
    /// <summary>
    /// `Host firefly &lt;port&gt;`: the native host's part. Drives the FireFly driver through the SoltaRo
    /// bridge against the receiver at &lt;port&gt; (127.0.0.1: the FireFly stand-in), printing the records
    /// the bridge delivers, the frames the driver raises and its GPS fixes.
    /// </summary>
    static unsafe class FireFly
    {
        /// <summary>
        /// Cdecl must match how the native side calls the pointer made from this delegate.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void RecordCallback(DataEvent* self, Frame* record);

        /// <summary>
        /// A pointer from Marshal.GetFunctionPointerForDelegate does not keep its delegate alive;
        /// the static field keeps the delegate reachable for the whole process, so the pointer
        /// given to native code stays callable.
        /// </summary>
        static readonly RecordCallback _printRecord = PrintRecord;

        internal static int Run(string port)
        {
            DragonFlySkin.SetFrameDelegate printFrame = (driverId, measurementId, frameType, frame) =>
                Console.WriteLine("frame  driver " + driverId + " meas " + measurementId + " "
                                  + (FrameBase.FramesType)frameType + ": " + frame);
            DragonFlySkin.SetGpsFixDelegate printFix = (time, lat, lon, alt, velocity, type, heading, visible, tracked) =>
                Console.WriteLine("fix    " + time.ToString("u") + " lat " + lat + " lon " + lon + " alt " + alt
                                  + " speed " + velocity + " heading " + heading + " type " + type
                                  + " satellites " + tracked + "/" + visible);
            // These are static events, so the finally block removes both handlers; otherwise they
            // would stay attached after Run returns, and each later run would print twice.
            DragonFlySkin.setFrame += printFrame;
            DragonFlySkin.setGpsFix += printFix;

            // The bridge and the DataEvent live in native memory, as a native host keeps them.
            var bridge = (SuperDuperFlySkinBridge*)Marshal.AllocHGlobal(sizeof(SuperDuperFlySkinBridge));
            var dataEvent = (DataEvent*)Marshal.AllocHGlobal(sizeof(DataEvent));
            dataEvent->callback = (void*)Marshal.GetFunctionPointerForDelegate(_printRecord);
            *bridge = new SuperDuperFlySkinBridge();
            int result = 0;
            try
            {
                // The event block is handed over first, so the record callback is in place before
                // Initialize and AddDriver.
                bridge->OnEvent(dataEvent);
                bridge->Initialize();
                int driverId;
                // The port becomes a NUL-terminated ASCII buffer, so "COM3" is five bytes ending
                // in 0, and any non-ASCII character turns into '?'. The buffer is pinned only
                // inside this block, so the pointer is valid just for the AddDriver call.
                fixed (byte* p = Encoding.ASCII.GetBytes(port + "\0"))
                {
                    driverId = bridge->AddDriver((sbyte*)p, 1);
                }
                Console.WriteLine("driver " + driverId + " on " + port);
                bridge->Open(driverId);
                Console.WriteLine("opened");

                int umts = bridge->AddMeasurement(driverId, Measurements.Umts);
                int spectrum = bridge->AddMeasurement(driverId, Measurements.Spectrum);
                Console.WriteLine("measurements: UMTS " + umts + ", spectrum " + spectrum);
                // Parameter ids are taken as given. SetDouble and SetInt pick the variant kind, so
                // the tracking switch goes through the integer setter.
                SetDouble(bridge, umts, 13, 2112.4e6);      // center frequency
                SetInt(bridge, umts, 249, 1);               // carrier tracking
                SetDouble(bridge, spectrum, 13, 2140.0e6);  // center frequency
                SetDouble(bridge, spectrum, 14, 5.0e6);     // span

                bridge->StartMeasurement(umts);
                bridge->StartMeasurement(spectrum);
                // This thread is blocked while both measurements run, so records, frames and fixes
                // printed meanwhile arrive through the callback and the event handlers.
                Thread.Sleep(5000);
                bridge->StopMeasurement(umts);
                bridge->StopMeasurement(spectrum);
                bridge->DeleteMeasurement(umts);
                bridge->DeleteMeasurement(spectrum);
                bridge->Close(driverId);
                bridge->RemoveDriver(driverId);
                Console.WriteLine("closed");
            }
            catch (Exception e)
            {
                // An exception skips the remaining teardown calls above. Only its message is
                // printed, and the result becomes 1.
                Console.Error.WriteLine("firefly: " + e.Message);
                result = 1;
            }
            finally
            {
                // Dispose runs before FreeHGlobal because it works on the bridge's memory, which
                // FreeHGlobal hands back.
                bridge->Dispose();
                Marshal.FreeHGlobal((IntPtr)bridge);
                Marshal.FreeHGlobal((IntPtr)dataEvent);
                DragonFlySkin.setFrame -= printFrame;
                DragonFlySkin.setGpsFix -= printFix;
            }
            return result;
        }

        static void SetInt(SuperDuperFlySkinBridge* bridge, int measurementId, int parameterType, int value)
        {
            var variant = new SuperDuperFlySkinVariant { type = 0, intValue = value };
            bridge->SetParameter(measurementId, parameterType, 0, &variant);
        }

        static void SetDouble(SuperDuperFlySkinBridge* bridge, int measurementId, int parameterType, double value)
        {
            var variant = new SuperDuperFlySkinVariant { type = 1, doubleValue = value };
            bridge->SetParameter(measurementId, parameterType, 0, &variant);
        }

        static void PrintRecord(DataEvent* self, Frame* record)
        {
            // record->type picks which struct the same pointer is read as, so each struct's
            // leading fields must line up with Frame's.
            switch (record->type)
            {
                case Frame.Type.Gps:
                    Gps* gps = (Gps*)record;
                    // gpsTime goes through DateTime.FromFileTimeUtc, so it is read as a Windows
                    // file time in 100-nanosecond ticks, UTC. The "u" format prints it in the
                    // sortable universal pattern ending in Z.
                    Console.WriteLine("record GPS device " + gps->frame.deviceId + " "
                                      + DateTime.FromFileTimeUtc(gps->gpsTime).ToString("u") + " lat " + gps->lat
                                      + " lon " + gps->lon + " speed " + gps->velocity + " satellites "
                                      + gps->satellitesTracked + "/" + gps->satellitesVisible);
                    break;
                case Frame.Type.ReceiverStatus:
                    ReceiverStatus* status = (ReceiverStatus*)record;
                    Console.WriteLine("record receiver status device " + status->deviceId + " temperature "
                                      + status->temperature + " frequency lock " + status->frequencyLock + " GPS fix "
                                      + status->gpsFix + " mode " + status->mode + " dac " + status->dac + " gain "
                                      + status->gainState);
                    break;
                default:
                    // Any other type is read as a result frame. subType 1 selects the carrier
                    // layout and every other value selects the timestamp layout: subType 1 appends
                    // carrier, error and state, while subType 0 appends the time.
                    ResultFrame* header = (ResultFrame*)record;
                    string text = "record " + header->technology + (header->subType == 1 ? " carrier" : " timestamp")
                                  + " device " + header->frame.deviceId + " meas " + header->measurementId
                                  + " sequence " + header->sequenceNumber;
                    if (header->subType == 1)
                    {
                        UmtsCarrier* carrier = (UmtsCarrier*)record;
                        text += " carrier " + carrier->carrier + " error " + carrier->carrierError + " state "
                                + carrier->carrierFrequencyState;
                    }
                    else
                    {
                        text += " time " + ((UmtsTimeStamp*)record)->timeStamp;
                    }
                    Console.WriteLine(text);
                    break;
            }
        }
    }
}
