/*
 * Gives managed hosts a bridge with a fixed native layout. Each method pins the struct with fixed
 * and hands its address to a Module1 Bridge* function, which finds its objects by reading GCHandle
 * values stored as ints at fixed offsets. The constructor fills the slots in order: the private
 * table object, then a new DragonFlySkin through SetSkin, then the event receiver. Dispose unhooks
 * the receiver from the skin's setFrame event and frees the slots in the reverse order. The
 * remaining types are the values that cross the bridge: the callback holder, measurement codes,
 * the parameter variant and the record layouts with their byte offsets.
 */
using System;
using System.Runtime.InteropServices;
using DragonFlySkin = ELVINIX.DragonFlySkin.DragonFlySkin;

namespace SoltaRo
{
    /// <summary>
    /// The native class whose member functions are Module1's Bridge* functions: four 32-bit slots
    /// holding the handle of the private driver and measurement tables, the handle of the skin, the
    /// handle of the event receiver and the BridgeIsActive call counter. The event receiver keeps
    /// the bridge's address, so a host keeps the bridge at one place (native memory) from
    /// construction to Dispose.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct SuperDuperFlySkinBridge : IDisposable
    {
        /// <summary>
        /// The order and width of these four fields fix their offsets at 0, 4, 8 and 12. Bridge*
        /// functions read _private as *(int*)t and _skin as *((int*)t + 1), so reordering or
        /// widening any slot makes them read the wrong handle.
        /// </summary>
        private bc _private;
        private bd _skin;
        private be _receiver;
        private int _calls;

        /// <summary>
        /// A parameterless struct constructor runs only for new SuperDuperFlySkinBridge().
        /// default(SuperDuperFlySkinBridge) or a zeroed block of memory leaves every slot 0 and
        /// allocates no handle.
        /// </summary>
        public SuperDuperFlySkinBridge()
        {
            _calls = 0;
            // fixed takes the slot's address, which is handed to AllocBridgeHandle together with
            // the object the handle is to keep.
            fixed (bc* p = &_private)
            {
                Module1.AllocBridgeHandle(p, new SuperDuperFlySkinBridge_Private());
            }
            fixed (bd* p = &_skin)
            {
                // SetSkin receives AllocSkinHandle's return value along with the new
                // DragonFlySkin, so the slot's handle is allocated before the skin is stored.
                Module1.SetSkin(Module1.AllocSkinHandle(p), new DragonFlySkin());
            }
            fixed (be* p = &_receiver)
            {
                // The receiver comes last and is given only its slot, with no object from here.
                Module1.AllocReceiverHandle(p);
            }
        }

        /// <summary>
        /// The destructor: takes the current event receiver off the skin's static setFrame event
        /// (it holds this bridge's address) and frees the three handles.
        /// </summary>
        public void Dispose()
        {
            // The receiver is unhooked before its handle is freed. Otherwise the static setFrame
            // event would keep the receiver reachable and go on calling it with the address of a
            // bridge that has been torn down.
            fixed (be* p = &_receiver)
            {
                EventReceiver receiver = Module1.GetReceiver(p);
                // A receiver slot that yields no object is skipped, and its handle is still freed
                // below.
                if (receiver != null)
                {
                    DragonFlySkin.setFrame -= receiver.setFrame;
                }
                Module1.FreeReceiverHandle(p);
            }
            // The skin and private slots are freed after the receiver, the reverse of the
            // constructor's order.
            fixed (bd* p = &_skin)
            {
                Module1.FreeSkinHandle(p);
            }
            fixed (bc* p = &_private)
            {
                Module1.FreeBridgeHandle(p);
            }
        }

        /// <summary>
        /// Like every method here, this pins the struct with fixed and passes its address. Copying
        /// the struct copies the four ints, so two copies share the same GCHandles, and Dispose on
        /// one leaves the other reading freed handles.
        /// </summary>
        public void Initialize()
        {
            fixed (SuperDuperFlySkinBridge* t = &this) Module1.BridgeInitialize(t);
        }

        /// <summary>
        /// The returned id is the driverId that Open, Close, RemoveDriver and AddMeasurement take.
        /// </summary>
        public int AddDriver(sbyte* port, int model)
        {
            fixed (SuperDuperFlySkinBridge* t = &this) return Module1.BridgeAddDriver(t, port, model);
        }

        public void Open(int driverId)
        {
            fixed (SuperDuperFlySkinBridge* t = &this) Module1.BridgeOpen(t, driverId);
        }

        public void RemoveDriver(int driverId)
        {
            fixed (SuperDuperFlySkinBridge* t = &this) Module1.BridgeRemoveDriver(t, driverId);
        }

        public void Close(int driverId)
        {
            fixed (SuperDuperFlySkinBridge* t = &this) Module1.BridgeClose(t, driverId);
        }

        /// <summary>
        /// measurementType is passed on as the enum's number. The returned id is the measurementId
        /// that the later measurement methods take.
        /// </summary>
        public int AddMeasurement(int driverId, Measurements measurementType)
        {
            fixed (SuperDuperFlySkinBridge* t = &this) return Module1.BridgeAddMeasurement(t, driverId, measurementType);
        }

        public void DeleteMeasurement(int measurementId)
        {
            fixed (SuperDuperFlySkinBridge* t = &this) Module1.BridgeDeleteMeasurement(t, measurementId);
        }

        public void ChangeMeasurement(int measurementId, int frameMask)
        {
            fixed (SuperDuperFlySkinBridge* t = &this) Module1.BridgeChangeMeasurement(t, measurementId, frameMask);
        }

        /// <summary>
        /// value points to a variant whose type decides, in BridgeSetParameter, whether the int or
        /// the double at offset 8 is sent.
        /// </summary>
        public void SetParameter(int measurementId, int parameterType, int index, SuperDuperFlySkinVariant* value)
        {
            fixed (SuperDuperFlySkinBridge* t = &this) Module1.BridgeSetParameter(t, measurementId, parameterType, index, value);
        }

        public void StartMeasurement(int measurementId)
        {
            fixed (SuperDuperFlySkinBridge* t = &this) Module1.BridgeStartMeasurement(t, measurementId);
        }

        public void StopMeasurement(int measurementId)
        {
            fixed (SuperDuperFlySkinBridge* t = &this) Module1.BridgeStopMeasurement(t, measurementId);
        }

        public void SingleSweepMeasurement(int measurementId)
        {
            fixed (SuperDuperFlySkinBridge* t = &this) Module1.BridgeSingleSweepMeasurement(t, measurementId);
        }

        public void OnEvent(DataEvent* dataEvent)
        {
            fixed (SuperDuperFlySkinBridge* t = &this) Module1.BridgeOnEvent(t, dataEvent);
        }

        public void GetSummary(sbyte* summary)
        {
            fixed (SuperDuperFlySkinBridge* t = &this) Module1.BridgeGetSummary(t, summary);
        }

        public int GetSequenceNumber(int measurementId, int frameType)
        {
            fixed (SuperDuperFlySkinBridge* t = &this) return Module1.BridgeGetSequenceNumber(t, measurementId, frameType);
        }

        public bool IsActive(int measurementId)
        {
            fixed (SuperDuperFlySkinBridge* t = &this) return Module1.BridgeIsActive(t, measurementId);
        }
    }

    /// <summary>
    /// How the host receives each record: callback is a native cdecl function
    /// void (DataEvent* self, Frame* record) the bridge calls for each record. The record lives
    /// only for the call. (A function-pointer-typed field would abort Mono, hence void*.)
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct DataEvent
    {
        public void* callback;
    }

    /// <summary>
    /// The skin's measurement type codes.
    /// </summary>
    public enum Measurements
    {
        /// <summary>
        /// The codes are sparse, not a run. An int cast to Measurements is not checked, so an
        /// unnamed code still reaches BridgeAddMeasurement.
        /// </summary>
        Spectrum = 30,
        Cdma = 41,
        GsmBch = 350,
        ChannelPower = 1024,
        Umts = 4301,
        Lte = 9000,
        LteTdd = 9001,
        Iq = 31400,
        Test = 31401
    }

    /// <summary>
    /// A parameter value: type 0 holds an int at offset 8, any other type a double there.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct SuperDuperFlySkinVariant
    {
        /// <summary>
        /// type sits at 0 and the value at 8, so the double is 8-byte aligned and the struct is 16
        /// bytes. intValue and doubleValue share offset 8, so writing one overwrites the other: on
        /// a little-endian machine, intValue read after storing 1.0 gives that double's low four
        /// bytes, which are 0.
        /// </summary>
        [FieldOffset(0)] public int type;
        [FieldOffset(8)] public int intValue;
        [FieldOffset(8)] public double doubleValue;
    }

    #region records, with the layouts EventReceiver's Load* converters write
    [StructLayout(LayoutKind.Sequential)]
    public struct Frame
    {
        /// <summary>
        /// Frame is 8 bytes, an int-sized enum followed by deviceId. Each record below starts with
        /// it at offset 0, so a Frame* to a record also points at the record's start.
        /// </summary>
        public Type type;
        public int deviceId;

        public enum Type { Gps = 0, ReceiverStatus = 1, Result = 2 }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ResultFrame
    {
        /// <summary>
        /// The layout adds up to 24 bytes: Frame at 0-7, technology at 8, measurementId at 12,
        /// sequenceNumber at 16 and subType at 20. UmtsCarrier places its first own field at 24 to
        /// match.
        /// </summary>
        public Frame frame;
        public Type technology;
        public int measurementId;
        public int sequenceNumber;
        /// <summary>0 for a timestamp, 1 for a carrier.</summary>
        public int subType;

        /// <summary>
        /// These technology numbers are not the Measurements codes: Lte is 1 here but 9000 there.
        /// </summary>
        public enum Type { Lte = 1, Gsm = 2, Umts = 4, Cdma = 5 }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ReceiverStatus
    {
        public Frame frame;
        public int gpsAntennaStatus;
        public int frequencyLock;
        public int oscLock;
        public float temperature;
        public int gpsFix;
        public float gpsPdop;
        public float gpsHdop;
        public float gpsVdop;
        public float gpsTdop;
        public int gpsSatellites;
        /// <summary>
        /// This deviceId is a separate field at its own later offset, apart from the one inside
        /// frame.
        /// </summary>
        public int deviceId;
        public int mode;
        public int dac;
        public int gainState;
        public float percentComplete;
    }

    /// <summary>
    /// The explicit offsets leave padding. type at 48 is followed by four unused bytes before
    /// heading at 56, and deviceId at 72 by four before percentComplete at 80, whose 8 bytes end at
    /// the declared size of 88.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 88)]
    public struct Gps
    {
        [FieldOffset(0)] public Frame frame;
        /// <summary>A Windows file time.</summary>
        [FieldOffset(8)] public long gpsTime;
        [FieldOffset(16)] public double lat;
        [FieldOffset(24)] public double lon;
        [FieldOffset(32)] public double altitude;
        [FieldOffset(40)] public double velocity;
        [FieldOffset(48)] public int type;
        [FieldOffset(56)] public double heading;
        [FieldOffset(64)] public int satellitesVisible;
        [FieldOffset(68)] public int satellitesTracked;
        [FieldOffset(72)] public int deviceId;
        [FieldOffset(80)] public double percentComplete;
    }

    /// <summary>
    /// Each time-stamp record is the 24-byte ResultFrame followed by one float at 24, 28 bytes in
    /// all. The four differ only in type name, and their ResultFrame carries subType 0.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct LteTimeStamp { public ResultFrame result; public float timeStamp; }

    [StructLayout(LayoutKind.Sequential)]
    public struct GsmTimeStamp { public ResultFrame result; public float timeStamp; }

    [StructLayout(LayoutKind.Sequential)]
    public struct UmtsTimeStamp { public ResultFrame result; public float timeStamp; }

    [StructLayout(LayoutKind.Sequential)]
    public struct CdmaTimeStamp { public ResultFrame result; public float timeStamp; }

    /// <summary>
    /// ResultFrame fills bytes 0-23, carrierFrequencyState and carrierError take 24 and 28, and the
    /// 8-byte carrier at 32 ends at 40. Its ResultFrame carries subType 1.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 40)]
    public struct UmtsCarrier
    {
        [FieldOffset(0)] public ResultFrame result;
        [FieldOffset(24)] public int carrierFrequencyState;
        [FieldOffset(28)] public float carrierError;
        [FieldOffset(32)] public double carrier;
    }

    // Records EventReceiver names but has no converter for: opaque.
    internal struct Spectrum { }
    internal struct ChannelPowerData { }
    internal struct LteAll { }
    internal struct LteTopNList { }
    internal struct LteMibSib { }
    internal struct GsmAll { }
    internal struct GsmTopNList { }
    internal struct GsmTopNListBsic { }
    internal struct UmtsPrimaryScan { }
    internal struct UmtsScTopN { }
    internal struct UmtsScList { }
    internal struct UmtsZoomed { }
    internal struct UmtsMpath { }
    internal struct CdmaTopNList { }
    #endregion
}

internal partial class Module1
{
    /// <summary>
    /// The bridge's second int is the _skin slot. Converting it to IntPtr and then GCHandle
    /// recovers the handle, whose Target is the DragonFlySkin the constructor stored.
    /// </summary>
    internal unsafe static void BridgeOpen(SoltaRo.SuperDuperFlySkinBridge* t, int driverId)
    {
        ((DragonFlySkin)((GCHandle)(IntPtr)(*((int*)t + 1))).Target).open(driverId);
    }

    internal unsafe static void BridgeSetParameter(SoltaRo.SuperDuperFlySkinBridge* t, int measurementId, int parameterType, int index, SoltaRo.SuperDuperFlySkinVariant* value)
    {
        // The first int is the _private slot, whose object holds the measurement table. The call
        // goes through only for an entry found there, and it uses that entry's driverId rather
        // than one from the caller.
        SoltaRo.MeasEntry measEntry = ((SoltaRo.SuperDuperFlySkinBridge_Private)((GCHandle)(IntPtr)(*(int*)t)).Target).measurements[measurementId];
        if (measEntry != null)
        {
            // The value is boxed as int or double to fit setParameter's object argument. By the
            // variant's layout, type 0 with intValue 5 gives a boxed int 5, and any other type
            // gives the double at the same offset.
            object setValue = VariantIsInt(value) ? (object)VariantToInt(value) : (object)VariantToDouble(value);
            ((DragonFlySkin)((GCHandle)(IntPtr)(*((int*)t + 1))).Target).setParameter(measEntry.driverId, measurementId,
                parameterType, index, setValue);
        }
    }
}
