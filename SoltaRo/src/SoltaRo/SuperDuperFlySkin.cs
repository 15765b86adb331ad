using System;
using System.Xml.XPath;

namespace SoltaRo
{
    partial class EventReceiver
    {
        /**
     * Constructor for an instance of EventReceiver that is contained within
     * a SuperDuperFlySkinBridge.
     *
     * @param inBridge    Pointer to the SuperDuperFlySkinBridge that contains this EventReceiver
     * @param dataEvent   A DataEvent function object that links Native Code to managed code
     *
     */
        unsafe SuperDuperFlySkinBridge* _bridge;
        unsafe DataEvent* _dataEvent;
    public unsafe EventReceiver(SuperDuperFlySkinBridge* inBridge, DataEvent* dataEvent)
    {
        _bridge = inBridge;
        _dataEvent = dataEvent;
    }
    };

    class DriverEntry : IDisposable
{
	// Class to keep a list of active sensor drivers.

    public unsafe DflyLicense.Model *model;
    public unsafe DriverEntry()
    {
        this.model = null;
    }

    private unsafe void ReleaseModel()
    {
        Module1.ur((Obj*)model);
    }
    /// <summary>
    /// The native model is released only when disposing is true, so a call with false leaves it
    /// untouched.
    /// </summary>
    protected virtual unsafe void Dispose(bool disposing) 
    {
        if (disposing)
        {
            Module1.ur((Obj*) model);
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
};

    class MeasEntry
    {
    // Class to keep a list of active sensor measurements.
    public int driverId;
    public unsafe DflyLicense.Model *model;
    public Measurements measurementType;
    public int sequenceNumber;
    public int prevFrameType;
    public MeasEntry(int inDriverId, Measurements inMeasurementType) 
    {
        driverId = inDriverId;
        measurementType = inMeasurementType;
        sequenceNumber = 0;
        // -1 lies below any non-negative frame type, so the first frame keeps sequence number 0.
        prevFrameType = -1;
    }
    /// <summary>
    /// Starts a new sequence number whenever the frame type does not rise above the previous one,
    /// so a run of increasing frame types shares one number. With prevFrameType starting at -1,
    /// frame types 0,1,2,0,1 give sequence numbers 0,0,0,1,1, and a repeated type such as 2,2 also
    /// bumps the number.
    /// </summary>
    public int getSequenceNumber(int frameType)
    {
        if (frameType <= prevFrameType)
        {
            this.sequenceNumber = this.sequenceNumber + 1;
        }
        prevFrameType = frameType;

        return this.sequenceNumber;
    }
    };

    class SuperDuperFlySkinBridge_Private
    {
        //Max number of drivers
        public static int MaxDrivers;
        //max number of measurements
        public static int MaxMeasurements;
        //Driver registrar, containing all known drivers.max size = MaxDrivers
        public DriverEntry[] drivers;
        public int driverArraySize = 100;

        //Measurementregistrar, containing all known measurements. max size = MaxMeasurements
        public MeasEntry[] measurements;
        public int measArraySize = 500;

        public SuperDuperFlySkinBridge_Private()
        {
            // Array lengths come from the instance fields, not from MaxDrivers and
            // MaxMeasurements, though both currently hold the same values.
            this.drivers = new DriverEntry[driverArraySize];
            this.measurements = new MeasEntry[measArraySize];
        }
        static SuperDuperFlySkinBridge_Private()
        {
            MaxMeasurements = 500;
            MaxDrivers = 100;
        }
    }
}
