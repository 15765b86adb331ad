/*
 * Declares COM interop contracts for a receiver-control component: IDragonflySkin is its command
 * interface with DispIds, and IDragonflySkinEvents and IGpsSkinEvents are IUnknown-based callback
 * interfaces. IReceiverDriver is a plain managed interface that repeats most commands and every
 * event method with .NET types, plus extra hardware-level calls. IGpsDevice, in a second
 * namespace, turns raw 32-bit words into decoded frames and exposes the latest fix values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ELVINIX.DragonFlySkin
{
    /// <summary>
    /// ComImport with this Guid binds the type to the COM interface with that IID, so the Guid,
    /// member signatures and DispIds must match the component's type library exactly.
    /// </summary>
    [ComImport, Guid("E53A51D5-EA41-4CA6-84EE-8DA334FDCE15"), TypeLibType((short)0x1040)]
    public interface IDragonflySkin
    {
        /// <summary>
        /// Each DispId is the member ID used for late-bound IDispatch calls, and BStr marshals each
        /// managed string as a COM BSTR.
        /// </summary>
        [DispId(1)]
        void initialize([MarshalAs(UnmanagedType.BStr)] string firmwareDirectory, [MarshalAs(UnmanagedType.BStr)] string measurementDirectory, double authorization);

        /// <summary>
        /// UnmanagedType.Struct on an object marshals it as a VARIANT, so the callee can fill
        /// deviceList and settingList with any VARIANT content; the caller gets plain objects back
        /// and must cast them itself.
        /// </summary>
        [DispId(2)]
        void probe([MarshalAs(UnmanagedType.BStr)] string port, int searchFlags, [MarshalAs(UnmanagedType.Struct)] ref object deviceList, [MarshalAs(UnmanagedType.Struct)] ref object settingList);

        [DispId(3)]
        void deleteAll();

        [DispId(4)]
        void addDriver([MarshalAs(UnmanagedType.BStr)] string name, int model, [MarshalAs(UnmanagedType.BStr)] string port, short loopPosition, int driverId);

        [DispId(5)]
        void deleteDriver(int driverId);

        [DispId(6)]
        void open(int driverId);

        [DispId(7)]
        void close(int driverId);

        [DispId(8)]
        void addMeasurement(int driverId, int measurementType, int measurementId, [MarshalAs(UnmanagedType.BStr)] string name);

        [DispId(9)]
        void deleteMeasurement(int driverId, int measurementId);

        [DispId(10)]
        void startMeasurement(int driverId, int measurementId);

        [DispId(11)]
        void stopMeasurement(int driverId, int measurementId);

        [DispId(12)]
        void setFrameMask(int driverId, int measurementId, int frameMask);

        /// <summary>
        /// The ref int carries the frame mask back from the component, so the caller reads the
        /// result from the argument rather than a return value.
        /// </summary>
        [DispId(13)]
        void getFrameMask(int driverId, int measurementId, ref int frameMask);

        /// <summary>
        /// Passing value as a VARIANT lets one method accept parameters of different types, chosen
        /// by parameterType and index.
        /// </summary>
        [DispId(14)]
        void setParameter(int driverId, int measurementId, int parameterType, int index, [MarshalAs(UnmanagedType.Struct)] object value);

        [DispId(15)]
        void setDriverParameter(int driverId, int parameterType, int index, [MarshalAs(UnmanagedType.Struct)] object value);

        /// <summary>
        /// From here the DispIds are written in hex, but they continue the sequence: 0x10 is 16,
        /// and DispId(20) below equals 0x14, so the IDs run without gaps from 1 to 0x19, which is
        /// 25.
        /// </summary>
        [DispId(0x10)]
        void getMeasurementWeight(int driverId, int measurementType, ref float weight);

        /// <summary>
        /// The three limits come back as VARIANTs, so their numeric type is not fixed by this
        /// signature.
        /// </summary>
        [DispId(0x11)]
        void getParameterLimits(int driverId, int measurementType, int parameterType, int index, [MarshalAs(UnmanagedType.Struct)] ref object defaultValue, [MarshalAs(UnmanagedType.Struct)] ref object minimumValue, [MarshalAs(UnmanagedType.Struct)] ref object maximumValue);

        [DispId(0x12)]
        void getConstant(int driverId, int parameterType, int index, ref int field1, [MarshalAs(UnmanagedType.Struct)] ref object field2, [MarshalAs(UnmanagedType.Struct)] ref object field3, [MarshalAs(UnmanagedType.Struct)] ref object field4);

        [DispId(0x13)]
        void getMeasurementSupported(int driverId, int measurementType, ref int supported);

        [DispId(20)]
        void getSupportedFrameMask(int driverId, int measurementType, ref int supportedMask);

        [DispId(0x15)]
        void updateFirmware(int driverId, [MarshalAs(UnmanagedType.BStr)] string firmwareDirectory);

        [DispId(0x16)]
        void singleSweepMeasurement(int driverId, int measurementId);

        [DispId(0x17)]
        void deleteDriversOnPort([MarshalAs(UnmanagedType.BStr)] string port);

        [DispId(0x18)]
        void getDriverStatus(int driverId, ref int driverStatus);

        /// <summary>
        /// With ref and BStr, the component can hand a new string back through summary.
        /// </summary>
        [DispId(0x19)]
        void getLicenseSummary([MarshalAs(UnmanagedType.BStr)] ref string summary);
    }
    /// <summary>
    /// InterfaceIsIUnknown makes this a vtable interface with no DispIds, so the declaration order
    /// decides which slot each method binds to, and reordering or inserting methods would break the
    /// binding.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("9F3B61DF-3A23-4EE2-883E-846157A9502C")]
    public interface IDragonflySkinEvents
    {
        void status([MarshalAs(UnmanagedType.BStr)] string text);

        /// <summary>
        /// The handler writes its answer into result, which passes it back to the component.
        /// </summary>
        void messageBox([MarshalAs(UnmanagedType.BStr)] string text, int type, ref int result);

        void message([MarshalAs(UnmanagedType.BStr)] string text);

        void busy();

        void ready();

        void setFrame(int driverId, int measurementId, int frameType, [MarshalAs(UnmanagedType.Struct)] object frame);

        void scheduleOk(int driverId);

        void scheduleOverrun(int driverId);

        void parameterValue(int driverId, int measurementId, int parameterType, int index, [MarshalAs(UnmanagedType.Struct)] object value);

        void driverAborted(int driverId);

        /// <summary>
        /// Same signature as IGpsSkinEvents.setGpsFix below.
        /// </summary>
        void setGpsFix(DateTime gpsTime, double lat, double lon, float altitude, float velocity, int type, double heading, int satellitesVisible, int satellitesTracked);
    }

    /// <summary>
    /// A separate vtable callback interface that carries only the GPS fix event.
    /// </summary>
    [ComImport, Guid("08B1BF03-74E1-4E9A-9074-25B66E4B2512"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IGpsSkinEvents
    {
        void setGpsFix(DateTime gpsTime, double lat, double lon, float altitude, float velocity, int type, double heading, int satellitesVisible, int satellitesTracked);
    }
    /// <summary>
    /// A managed interface with no COM attributes; several members differ from IDragonflySkin, for
    /// example Port is an int and ReceiverModel is a string where the COM methods take a BSTR port
    /// and an int model.
    /// </summary>
    public interface IReceiverDriver
    {
        string GetLicenseSummary();
        /// <summary>
        /// MeasurementType is a string here but an int in the COM getMeasurementWeight, and the
        /// weight comes back as a double return value, not a ref float.
        /// </summary>
        double GetMeasurementWeight(int DriverId, string MeasurementType);
        bool StartMeasurement(int DriverId, int MeasurementId);
        bool SingleSweepMeasurement(int DriverId, int MeasurementId);
        bool StopMeasurement(int DriverId, int MeasurementId);
        bool Probe(int Port, string ReceiverModel, out string[] Devices);
        /// <summary>
        /// The overload without a DriverId still returns an int, while the next one takes the ID as
        /// an argument.
        /// </summary>
        int AddDriver(string Description, string ReceiverModel, int Port, int LoopPosition);
        int AddDriver(string Description, string ReceiverModel, int Port, int LoopPosition, int DriverId);
        bool OpenDriver(int DriverId);
        bool CloseDriver(int DriverId);
        void getDriverStatus(int DriverId, ref int Status);
        bool DeleteDriver(int DriverId);
        /// <summary>
        /// Likewise, this overload returns an int, and the next one takes a caller-given
        /// MeasurementKey and returns nothing.
        /// </summary>
        int AddMeasurement(int DriverId, int MeasurementType, string Description);
        void AddMeasurement(int DriverId, int MeasurementType, string Description, int MeasurementKey);
        bool DeleteMeasurement(int DriverId, int MeasurementKey);
        void SetMeasurementParameter(int DriverId, int MeasurementId, int ParameterId, int Index, object Value);
        /// <summary>
        /// The limits are typed out doubles here, unlike the VARIANT ref arguments of the COM
        /// getParameterLimits.
        /// </summary>
        bool GetParameterLimits(int DriverId, int MeasurementType, int ParameterId, int Index, out double DefaultValue, out double MinimumValue, out double MaximumValue);
        bool GetSupportedFrameMask(int DriverId, int MeasurementType, ref int FrameMask);
        bool SetFrameMask(int DriverId, int MeasurementId, int FrameMask);
        bool GetFrameMask(int DriverId, int MeasurementId, ref int FrameMask);
        bool SetDriverParameter(int DriverId, int ParameterType, int Index, object Value);
        /// <summary>
        /// From Boot through SendDriverParameters, the members have no counterpart in
        /// IDragonflySkin.
        /// </summary>
        bool Boot(int DriverId);
        void SetStatusLed(int DriverId, int on);
        void SetTempLed(int DriverId, int on);
        void SetFeBits(int driverId, int bits);
        void SetDac(int driverId, int bits);
        void SetPll(int driverId, int bits);
        void ReadEeProm(int driverId, int address, int numBytes);
        void WriteEeProm(int driverId, int address, int numBytes, byte[] data);
        bool Ack(int DriverId);
        bool stackReport(int DriverId);
        void SetFlashPeriod(int DriverId, float FlashPeriod);
        bool PgmDacValue(int DriverId, int Dac, float Temperature);
        string GetSerialNumber(int DriverId);
        void SendTiger(int driverId, ushort[] data);
        string GetModel(int DriverId);
        string GetOption(int DriverId);
        void SendDriverParameters(int DriverId);
        // Events
        void busy();                                                // Generic status
        /// <summary>
        /// These event members copy the IDragonflySkinEvents names and parameters, with plain
        /// managed strings instead of BSTR marshalling.
        /// </summary>
        void ready();                                               // Generic status
        void driverAborted(int driverId);
        void message(string text);
        void messageBox(string text, int type, ref int result);
        void parameterValue(int driverId, int measurementId, int parameterType,
                            int index, object value);
        void scheduleOk(int driverId);
        void scheduleOverrun(int driverId);
        void status(string text);
        void setFrame(int driverId, int measurementId, int frameType, object frame);
        void setGpsFix(System.DateTime gpsTime, double lat, double lon, float altitude,
                            float velocity, int type, double heading,
                            int satellitesVisible, int satellitesTracked);
    }
}

namespace ELVINIX.FireFly
{
    /*
      * Interface to objects that can receive and decode GPS data
      */
    public interface IGpsDevice
    {
        /// <summary>
        /// Takes raw 32-bit words and returns the decoded frames as a list of FrameBase objects.
        /// </summary>
        List<ELVINIX.Frames.FrameBase> decodeData(List<uint> data);
        /*
         * Methods below are only if full decode is needed
         */
        int antennaStatus();
        /// <summary>
        /// The fix values are read through methods rather than properties, so an implementer must
        /// add each one as a method.
        /// </summary>
        int fix();
        float pdop();
        float hdop();
        float vdop();
        float tdop();
        double latitude();
        double longitude();
        int satellites();
        uint timeStamp();
        float percentComplete();


    }

}
