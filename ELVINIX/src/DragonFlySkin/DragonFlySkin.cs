/*
 * Keeps a table of FireFly Device objects keyed by driver id and passes per-driver commands on to
 * them. It also has static helpers that list serial ports from the registry, the SerialPort class
 * or WMI, and static events that carry status, frame, parameter and GPS notifications to
 * subscribers. An instance needs initialize with the matching authorization value before addDriver
 * will store anything. Only addDriver fills the table, so every other per-driver call finds
 * nothing until then. A model 66 driver attaches to an existing Device on the same port and is
 * stored as a null entry, which the forwarders skip. Most forwarders log an error and return for
 * unknown ids, but open throws, and the event subscriber lists are static and shared by all
 * instances.
 */
namespace ELVINIX.DragonFlySkin {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO.Ports;
    using Microsoft.Win32;
    using System.Management;

    using ELVINIX.Common;
    using ELVINIX.FireFly;

    /// <summary>
    /// Manages operation of FireFly drivers.
    /// </summary>
    public class DragonFlySkin : IDragonflySkin {
        #region Private Members
        /// <summary>
        /// initialize sets _authorized only when the passed double equals this value exactly. A
        /// value that differs in any bit, or a NaN, leaves the flag false.
        /// </summary>
        private const double AuthorizationCode = 7.983523483E+103;
        /// <summary>
        /// Only addDriver checks this flag. Nothing ever clears it, so a later initialize with a
        /// wrong value logs an error but keeps an earlier authorization in place.
        /// </summary>
        private bool _authorized = false;

        /// <summary>
        /// Static, so it is shared by every instance and by the static port helpers below.
        /// </summary>
        static Logger Log = Logger.GetLogger(typeof(DragonFlySkin));

        /// <summary>
        /// Maps a boxed int driverId to a Device, or to null for a model 66 entry that only marks
        /// GPS on another device's port. Only addDriver adds entries, and deleteDriver,
        /// deleteDriversOnPort and deleteAll remove them. The capacity of 5 is an initial size, not
        /// a limit.
        /// </summary>
        private readonly Hashtable _deviceTable = new Hashtable(5);
        #endregion

        #region Utility Methods
        /// <summary>
        /// Fills ports with the names SerialPort reports and trims each COM name in place. Nothing
        /// is printed or logged here. GetCOMPorts uses it as its fallback when the registry read
        /// fails.
        /// </summary>
        public static void PrintComPortsFromSerialPort(out string[] ports) {
            ports = SerialPort.GetPortNames();

            // strip off any trailing garbage.

            for (int i = 0; i < ports.Length; i++) {
                string p = ports[i];

                // Scanning starts at index 3, after the "COM" prefix. It keeps only the digits that
                // follow, so "COM12x" becomes "COM12"; other names (such as "/dev/ttyS0") stay whole.
                if (!p.StartsWith("COM")) {
                    continue;
                }
                // A name that is just "COM", or one like "COMx", has no digit after the prefix, so
                // j stays 3 and the stored name becomes "COM".
                int j = 3;
                for (; j < p.Length; j++) {
                    if (!Char.IsDigit(p[j])) {
                        break;
                    }
                }
                // This writes back into the array SerialPort returned, so the caller's out array
                // holds the trimmed names.
                ports[i] = p.Substring(0, j);
            }
        }

        /// <summary>
        /// A utility class for querying the available COM ports on the platform.
        /// </summary>
        /// <param name="ports">An array of strings received a list of of available ports.</param>
        /// <returns>TRUE on success, FALSE otherwise</returns>
        public static bool GetCOMPorts(out string[] ports) {
            // Any failure in this block sends control to the fallback below. A missing key makes
            // OpenSubKey return null and the next call on it throw. A value whose data isn't a
            // string fails the cast.
            try {
                RegistryKey r = Registry.LocalMachine;
                r = r.OpenSubKey("HARDWARE");
                r = r.OpenSubKey("DEVICEMAP");
                r = r.OpenSubKey("SERIALCOMM");

                // Under SERIALCOMM the value names identify devices and each value's data is the
                // port name. The loop below therefore copies the data, not the names.
                string[] a = r.GetValueNames();
                // There is one slot per registry value, filled in the order GetValueNames returns
                // them.
                ports = new string[a.Length];

                for (int i = 0; i < a.Length; i++) {
                    ports[i] = (string)r.GetValue(a[i]);
                }
            }
            catch (Exception ex) {
                // Logs the exception and then fills ports from SerialPort, so the out parameter is
                // assigned on this path too.
                Log.Error("SuperDuperFly\\FireFly\\Device.cs::PrintComPortsFromRegistry()): Unable to read registry: " + ex.ToString());
                PrintComPortsFromSerialPort(out ports);
            }

            // Reached after both the registry path and the fallback path, so callers get true even
            // when the registry could not be read.
            return true;
        }

        /// <summary>
        /// A utility class for querying the available COM ports connected to a FTDI USB driver.
        /// </summary>
        /// <param name="ports">An array of strings received a list of of available ports.</param>
        /// <returns>TRUE on success, FALSE otherwise</returns>
        public static bool GetFTDIPorts(out string[] ports) {

            // Collects matching port names in the order WMI returns the objects.
            ArrayList list = new ArrayList();

            try {
                // Queries the MSSerial_PortName class in the root\WMI namespace of the local
                // machine; "\\." names the local host.
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("\\\\.\\root\\WMI", "SELECT * FROM MSSerial_PortName");

                foreach (ManagementObject quary_object in searcher.Get()) {

                    object o = quary_object["InstanceName"];

                    // Only instances whose InstanceName starts with FTDIBUS\ are kept. A null
                    // InstanceName or PortName is skipped rather than cast.
                    if (o != null && ((string)o).StartsWith("FTDIBUS\\")) {
                        o = quary_object["PortName"];
                        if (o != null) {
                            list.Add((string)o);
                        }
                    }
                }
                // When nothing matched, the method still returns true with an empty array. The
                // return value separates a WMI failure from success, not "some FTDI ports" from
                // "none".
                ports = new string[list.Count];
                if (list.Count > 0) {
                    list.CopyTo(ports);
                    return true;
                }
                ports = new string[0];
                return true;
            }
            catch (Exception ex) {
                // On any exception the caller gets an empty array and false, so ports is never
                // left null.
                Log.Error("SuperDuperFly\\FireFly\\Device.cs::GetFTDIPorts()): Error reading serial port data in WMI.\\r\\n" + ex.ToString());
                ports = new string[0];
                return false;
            }
        }

        #endregion

        #region IDragonFlySkin Methods
        /// <summary>
        /// The two directories are only logged and are not stored by this method. Call initialize
        /// before addDriver, or every add is refused.
        /// </summary>
        public void initialize(string firmwareDirectory, string measurementDirectory, double authorization) {
            Log.Info("initialize: Firmware: " + firmwareDirectory + ", Measurement: " + measurementDirectory);
            if (authorization == AuthorizationCode) _authorized = true;
            else Log.Error("initialize: Invalid authorization code.");
        }

        public void probe(string port, int searchFlags, ref object deviceList, ref object settingList) {
            throw new NotImplementedException("probe method not implemented.");
        }

        /// <summary>
        /// Removes every driver as deleteDriver does; the devices are not closed.
        /// </summary>
        public void deleteAll() {
            Log.Info("deleteAll");
            // Drops Device and model 66 null entries alike. The authorization flag survives, so
            // drivers can be added again without another initialize.
            _deviceTable.Clear();
        }

        /// <summary>
        /// Only entry point that fills the table. A model 66 id attaches to an existing Device on
        /// the same port, and any other model creates a new Device on a port that has none yet.
        /// </summary>
        public void addDriver(string name, int model, string port, short loopPosition, int driverId) {
            Log.Info("addDriver: name: " + name + ", model: " + model + ", port: " + port + ", loopPosition: " + loopPosition + ", driveriD: " + driverId);
            // A refused add stores nothing, so later calls with this driverId log "not added", and
            // open throws.
            if (!_authorized) {
                Log.Error("addDriver: Not authorized!");
                return;
            }
            // Model 66 gets no Device of its own. The first Device found on the same port gets
            // gpsEnabled set, and driverId is stored with a null value so it counts as added.
            // Example: addDriver("a",1,"COM3",0,10) then addDriver("g",66,"COM3",0,11) leaves
            // 10→Device and 11→null.
            if (model == 66) {
                foreach (Device d in _deviceTable.Values) {
                    if (d != null && d.port == port) {
                        d.gpsEnabled = true;
                        Log.Info("addDriver: GPS Id: " + driverId + " enabled for device Id: " + d.deviceId);
                        // Hashtable.Add throws ArgumentException if driverId is already a key. The
                        // return right after it is needed because the table changes while its
                        // Values are being enumerated, and moving the loop on would throw
                        // InvalidOperationException.
                        _deviceTable.Add(driverId, null);
                        return;
                    }
                }
                // With no Device on that port nothing is stored and the driverId stays unknown.
                Log.Warn("addDriver: Device on port: " + port + " not found.");
            }
            else {
                // Allows one Device per port: a second non-66 driver on a port that already holds
                // a Device is refused with a log, not an exception. Null entries are skipped, so a
                // model 66 entry never blocks a port.
                foreach (Device d in _deviceTable.Values) {
                    if (d != null && d.port == port) {
                        Log.Error("addDriver: Device: " + d.deviceId + " already on that port!");
                        return;
                    }
                }

                // The port goes to the constructor, but this method never calls open. A driverId
                // already in the table makes the Add below throw ArgumentException.
                Device dev = new FireFly.Device(driverId, port);
                _deviceTable.Add(driverId, dev);
            }
        }

        /// <summary>
        /// Removes only the table entry and doesn't call close, so close(driverId) has to come
        /// first if the device should be closed. Deleting a Device's id leaves any model 66 null
        /// entry for its port in place. Deleting a model 66 id leaves the Device's gpsEnabled flag
        /// set.
        /// </summary>
        public void deleteDriver(int driverId) {
            Log.Info("deleteDriver: driverId: " + driverId);
            if (_deviceTable.ContainsKey(driverId)) {
                _deviceTable.Remove(driverId);
            }
            else {
                Log.Error("deleteDriver: driverId: " + driverId + " not added.");
            }
        }

        /// <summary>
        /// Unlike the other forwarders, an unknown driverId throws InvalidOperationException after
        /// logging. A model 66 id is known but maps to null, so the call does nothing and raises no
        /// error.
        /// </summary>
        public void open(int driverId) {
            Log.Info("open: driverId: " + driverId);
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    dev.open();
                }
            }
            else {
                string txt = "open: driverId: " + driverId + " not added.";
                Log.Error(txt);
                throw new InvalidOperationException(txt);
            }
        }

        /// <summary>
        /// Unlike open, this writes no Info log, and an unknown id is only logged, not thrown.
        /// </summary>
        public void close(int driverId) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    dev.close();
                }
            }
            else {
                Log.Error("close: driverId: " + driverId + " not added.");
            }
        }

        public void addMeasurement(int driverId, int measurementType, int measurementId, string name) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                // A GPS driverId maps to a null entry and is ignored here, as in every forwarder
                // below.
                if (dev != null) {
                    // The name argument is not passed on to the Device.
                    dev.addMeasurement(measurementType, measurementId);
                }
            }
            else {
                Log.Error("addMeasurement: driverId: " + driverId + " not added.");
            }


        }

        public void deleteMeasurement(int driverId, int measurementId) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    // An unknown id is logged and a null entry is skipped, as in addMeasurement.
                    dev.deleteMeasurement(measurementId);
                }
            }
            else {
                Log.Error("deleteMeasurement: driverId: " + driverId + " not added.");
            }
        }

        public void startMeasurement(int driverId, int measurementId) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    dev.startMeasurement(measurementId);
                }
            }
            else {
                Log.Error("startMeasurement: driverId: " + driverId + " not added.");
            }
        }

        public void stopMeasurement(int driverId, int measurementId) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    dev.stopMeasurement(measurementId);
                }
            }
            else {
                Log.Error("stopMeasurement: driverId: " + driverId + " not added.");
            }
        }

        public void setFrameMask(int driverId, int measurementId, int frameMask) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    dev.setFrameMask(measurementId, frameMask);
                }
            }
            else {
                Log.Error("setFrameMask: driverId: " + driverId + " not added.");
            }
        }

        public void getFrameMask(int driverId, int measurementId, ref int frameMask) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    // frameMask is assigned only when a Device exists. For an unknown or model 66
                    // id the caller's value comes back unchanged.
                    frameMask = dev.getFrameMask(measurementId);
                }
            }
            else {
                Log.Error("getFrameMask: driverId: " + driverId + " not added.");
            }
        }

        public void setParameter(int driverId, int measurementId, int parameterType, int index, object value) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    // Targets one measurement on the Device. setDriverParameter below carries no
                    // measurementId.
                    dev.setParameter(measurementId, parameterType, index, value);
                }
            }
            else {
                Log.Error("setParameter: driverId: " + driverId + " not added.");
            }
        }

        public void setDriverParameter(int driverId, int parameterType, int index, object value) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    // parameterType, index and value are passed on unchanged.
                    dev.setDriverParameter(parameterType, index, value);
                }
            }
            else {
                Log.Error("setDriverParameter: driverId: " + driverId + " not added.");
            }
        }

        public void getMeasurementWeight(int driverId, int measurementType, ref float weight) {
            if (_deviceTable.ContainsKey(driverId)) {
                Log.Warn("getMeasurementWeight: measurementType: " + measurementType + " always returns .01");
                weight = 0.01f;
            }
            else {
                Log.Error("getMeasurementWeight: driverId: " + driverId + " not added.");
            }
        }

        public void getParameterLimits(int driverId, int measurementType, int parameterType, int index, ref object defaultValue, ref object minimumValue, ref object maximumValue) {
            if (_deviceTable.ContainsKey(driverId)) {
                Log.Warn("getParameterLimits: measurementType: " + measurementType + ", parameterType: " + parameterType);
                // A warning is logged on every call before the Device fills the three ref values.
                // For a model 66 id they come back as the caller passed them.
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    dev.getParameterLimits(measurementType, parameterType, index, ref defaultValue, ref minimumValue, ref maximumValue);
                }
            }
            else {
                Log.Error("getParameterLimits: driverId: " + driverId + " not added.");
            }
        }

        public void getConstant(int driverId, int parameterType, int index, ref int field1, ref object field2, ref object field3, ref object field4) {
            if (_deviceTable.ContainsKey(driverId)) {
                Log.Warn("getConstant: not implemented.");
            }
            else {
                Log.Error("getConstant: driverId: " + driverId + " not added.");
            }
        }

        public void getMeasurementSupported(int driverId, int measurementType, ref int supported) {
            if (_deviceTable.ContainsKey(driverId)) {
                Log.Warn("getMeasurementSupported: not implemented.");
            }
            else {
                Log.Error("getMeasurementSupported: driverId: " + driverId + " not added.");
            }
        }

        public void getSupportedFrameMask(int driverId, int measurementType, ref int supportedMask) {
            if (_deviceTable.ContainsKey(driverId)) {
                Log.Warn("getSupportedFrameMask: not implemented.");
            }
            else {
                Log.Error("getSupportedFrameMask: driverId: " + driverId + " not added.");
            }
        }

        public void updateFirmware(int driverId, string firmwareDirectory) {
            if (_deviceTable.ContainsKey(driverId)) {
                Log.Warn("updateFirmware: not implemented.");
                return;
            }
            else {
                Log.Error("updateFirmware: driverId: " + driverId + " not added.");
            }
        }

        public void singleSweepMeasurement(int driverId, int measurementId) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    // The Device method called here is singleSweep, not a method named like this
                    // one.
                    dev.singleSweep(measurementId);
                }
            }
            else {
                Log.Error("singleSweepMeasurement: driverId: " + driverId + " not added.");
            }
        }

        /// <summary>
        /// Removes, as deleteDriver does, each device kept on that port.
        /// </summary>
        public void deleteDriversOnPort(string port) {
            Log.Info("deleteDriversOnPort: port: " + port);
            // Keys are copied into a new ArrayList first because deleteDriver removes entries, and
            // changing a Hashtable while enumerating its own Keys would make the loop throw. Null
            // model 66 entries fail the check and stay, even those added for this port.
            foreach (int driverId in new ArrayList(_deviceTable.Keys)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null && dev.port == port) {
                    deleteDriver(driverId);
                }
            }
        }

        public void getDriverStatus(int driverId, ref int driverStatus) {
            Log.Warn("getDriverStatus: not implemented.");
        }

        public void getLicenseSummary(ref string summary) {
            Log.Warn("getLicenseSummary: not implented.");
        }

        public void boot(int driverId) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    // The call is forwarded only for a real Device; an unknown id is logged.
                    dev.boot();
                }
            }
            else {
                Log.Error("boot: driverId: " + driverId + " not added.");
            }
        }

        public void setStatusLed(int driverId, int on) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    // The on value is passed through as an int without being checked here.
                    dev.setStatusLed(on);
                }
            }
            else {
                Log.Error("setStatusLed: driverId: " + driverId + " not added.");
            }
        }

        public void setTempLed(int driverId, int on) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    dev.setTempLed(on);
                }
            }
            else {
                Log.Error("setTempLed: driverId: " + driverId + " not added.");
            }
        }

        public void setFeBits(int driverId, int bits) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    // bits goes to the Device unchanged, as it does in setDac and setPll below.
                    dev.setFeBits(bits);
                }
            }
            else {
                Log.Error("setFeBits: driverId: " + driverId + " not added.");
            }
        }

        public void setDac(int driverId, int bits) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    dev.setDac(bits);
                }
            }
            else {
                Log.Error("setDac: driverId: " + driverId + " not added.");
            }
        }

        public void setPll(int driverId, int bits) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    dev.setPll(bits);
                }
            }
            else {
                Log.Error("setPll: driverId: " + driverId + " not added.");
            }
        }

        public void readEeProm(int driverId, int address, int numBytes) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    // Returns void, so any data the Device reads does not come back through this
                    // call.
                    dev.readEeProm(address, numBytes);
                }
            }
            else {
                Log.Error("readEeProm: driverId: " + driverId + " not added.");
            }
        }

        public void writeEeProm(int driverId, int address, int numBytes, byte[] data) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    // address, numBytes and data are forwarded as given.
                    dev.writeEeProm(address, numBytes, data);
                }
            }
            else {
                Log.Error("writeEeProm: driverId: " + driverId + " not added.");
            }
        }

        public void sendTiger(int driverId, ushort[] data) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    // The ushort array is passed by reference to the Device, not copied here.
                    dev.sendTiger(data);
                }
            }
            else {
                Log.Error("sendTiger: driverId: " + driverId + " not added.");
            }
        }

        public bool ack(int driverId) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                // Returns false for a model 66 id or when the Device's ack returns false. The &&
                // skips dev.ack() when dev is null.
                return dev != null && dev.ack();
            }
            else {
                Log.Error("ack: driverId: " + driverId + " not added.");
                return false;
            }

        }

        public void stackReport(int driverId) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    dev.stackReport();
                }
            }
            else {
                Log.Error("stackReport: driverId: " + driverId + " not added.");
            }
        }

        public void setFlashPeriod(int driverId, float flashPeriod) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    dev.setFlashPeriod(flashPeriod);
                }
                // Same outcome as the other forwarders, with an early return taking the place of
                // else.
                return;
            }
            Log.Error("setFlashPeriod: driverId: " + driverId + " not added.");
        }

        public bool pgmDacValue(int driverId, int dac, float temperature) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                // Returns false for an unknown id, a model 66 id, or when the Device reports
                // false.
                return dev != null && dev.pgmDacValue(dac, temperature);
            }
            Log.Error("pgmDacValue: driverId: " + driverId + " not added.");
            return false;
        }

        public string getSerialNumber(int driverId) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    return dev.getSerialNumber();
                }
            }
            // A model 66 id skips the inner return and reaches this "not added" log too, so it
            // gets an empty string back, just as an unknown id does.
            Log.Error("getSerialNumber: driverId: " + driverId + " not added.");
            return "";
        }

        public string getModel(int driverId) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    // Same fall-through as getSerialNumber: a model 66 id also logs "not added"
                    // and returns an empty string.
                    return dev.getModel();
                }
            }
            Log.Error("getModel: driverId: " + driverId + " not added.");
            return "";
        }

        public string getOption(int driverId) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    // Same fall-through as getSerialNumber for model 66 and unknown ids.
                    return dev.getOption();
                }
            }
            Log.Error("getOption: driverId: " + driverId + " not added.");
            return "";
        }

        public void sendDriverParameters(int driverId) {
            if (_deviceTable.ContainsKey(driverId)) {
                Device dev = (Device)_deviceTable[driverId];
                if (dev != null) {
                    // The Device method called is sendDeviceParameters.
                    dev.sendDeviceParameters();
                }
            }
            else {
                Log.Error("sendDriverParameters: driverId: " + driverId + " not added.");
            }
        }
        #endregion

        #region Callback Delegates
        /// <summary>
        /// Each notification follows one pattern. A delegate type, a static field with the combined
        /// subscribers, and a static event whose add and remove use Delegate.Combine and
        /// Delegate.Remove. An internal on… method invokes the field when it isn't null.
        /// Subscribers are shared by all instances, and an exception from one stops the later ones
        /// and reaches the raiser.
        /// </summary>
        public delegate void StatusDelegate(string text);
        static StatusDelegate _callbackStatus;
        public static event StatusDelegate status {
            // Removing a handler that was never added leaves the list unchanged, and removing the
            // last one sets the field back to null.
            add { _callbackStatus = (StatusDelegate)Delegate.Combine(_callbackStatus, value); }
            remove { _callbackStatus = (StatusDelegate)Delegate.Remove(_callbackStatus, value); }
        }
        /// <summary>
        /// Internal, so only code in this assembly can raise it. With no subscribers the call does
        /// nothing.
        /// </summary>
        internal static void onStatus(string text) {
            if (_callbackStatus != null)
                _callbackStatus(text);
        }

        /// <summary>
        /// result is passed by ref through each subscriber in turn, so each sees what the previous
        /// one wrote and the raiser reads the last value. Example: 0 goes in, handler A sets 1,
        /// handler B sets 2, and the raiser reads 2.
        /// </summary>
        public delegate void MessageBoxDelegate(string text, int type, ref int result);
        static MessageBoxDelegate _callbackMessageBox;
        public static event MessageBoxDelegate messageBox {
            add { _callbackMessageBox = (MessageBoxDelegate)Delegate.Combine(_callbackMessageBox, value); }
            remove { _callbackMessageBox = (MessageBoxDelegate)Delegate.Remove(_callbackMessageBox, value); }
        }
        /// <summary>
        /// With no subscribers, result comes back exactly as the raiser passed it.
        /// </summary>
        internal static void onMessageBox(string text, int type, ref int result) {
            if (_callbackMessageBox != null)
                _callbackMessageBox(text, type, ref result);
        }

        public delegate void MessageDelegate(string text);
        static MessageDelegate _callbackMessage;
        public static event MessageDelegate message {
            add { _callbackMessage = (MessageDelegate)Delegate.Combine(_callbackMessage, value); }
            remove { _callbackMessage = (MessageDelegate)Delegate.Remove(_callbackMessage, value); }
        }
        /// <summary>
        /// The text goes to each subscriber in the order they were added.
        /// </summary>
        internal static void onMessage(string text) {
            if (_callbackMessage != null)
                _callbackMessage(text);
        }

        public delegate void BusyDelegate();
        static BusyDelegate _callbackBusy;
        public static event BusyDelegate busy {
            add { _callbackBusy = (BusyDelegate)Delegate.Combine(_callbackBusy, value); }
            remove { _callbackBusy = (BusyDelegate)Delegate.Remove(_callbackBusy, value); }
        }
        /// <summary>
        /// No arguments; subscribers only learn that it was raised. The same holds for onReady
        /// below.
        /// </summary>
        internal static void onBusy() {
            if (_callbackBusy != null)
                _callbackBusy();
        }

        public delegate void ReadyDelegate();
        static ReadyDelegate _callbackReady;
        public static event ReadyDelegate ready {
            add { _callbackReady = (ReadyDelegate)Delegate.Combine(_callbackReady, value); }
            remove { _callbackReady = (ReadyDelegate)Delegate.Remove(_callbackReady, value); }
        }
        internal static void onReady() {
            if (_callbackReady != null)
                _callbackReady();
        }

        /// <summary>
        /// The frame is passed as an object; subscribers have to know from frameType what it holds.
        /// </summary>
        public delegate void SetFrameDelegate(int driverId, int measurementId, int frameType, object frame);
        static SetFrameDelegate _callbackSetFrame;
        public static event SetFrameDelegate setFrame {
            add { _callbackSetFrame = (SetFrameDelegate)Delegate.Combine(_callbackSetFrame, value); }
            remove { _callbackSetFrame = (SetFrameDelegate)Delegate.Remove(_callbackSetFrame, value); }
        }
        /// <summary>
        /// Runs the subscribers on the raiser's thread before returning.
        /// </summary>
        internal static void onSetFrame(int driverId, int measurementId, int frameType, object frame) {
            if (_callbackSetFrame != null)
                _callbackSetFrame(driverId, measurementId, frameType, frame);
        }

        public delegate void ScheduleOkDelegate(int driverId);
        static ScheduleOkDelegate _callbackScheduleOk;
        public static event ScheduleOkDelegate scheduleOk {
            add { _callbackScheduleOk = (ScheduleOkDelegate)Delegate.Combine(_callbackScheduleOk, value); }
            remove { _callbackScheduleOk = (ScheduleOkDelegate)Delegate.Remove(_callbackScheduleOk, value); }
        }
        /// <summary>
        /// Only the driverId is carried, as for scheduleOverrun and driverAborted below.
        /// </summary>
        internal static void onScheduleOk(int driverId) {
            if (_callbackScheduleOk != null)
                _callbackScheduleOk(driverId);
        }

        public delegate void ScheduleOverrunDelegate(int driverId);
        static ScheduleOverrunDelegate _callbackScheduleOverrun;
        public static event ScheduleOverrunDelegate scheduleOverrun {
            add { _callbackScheduleOverrun = (ScheduleOverrunDelegate)Delegate.Combine(_callbackScheduleOverrun, value); }
            remove { _callbackScheduleOverrun = (ScheduleOverrunDelegate)Delegate.Remove(_callbackScheduleOverrun, value); }
        }
        internal static void onScheduleOverrun(int driverId) {
            if (_callbackScheduleOverrun != null)
                _callbackScheduleOverrun(driverId);
        }

        public delegate void ParameterValueDelegate(int driverId, int measurementId, int parameterType, int index, object value);
        static ParameterValueDelegate _callbackParameterValue;
        public static event ParameterValueDelegate parameterValue {
            add { _callbackParameterValue = (ParameterValueDelegate)Delegate.Combine(_callbackParameterValue, value); }
            remove { _callbackParameterValue = (ParameterValueDelegate)Delegate.Remove(_callbackParameterValue, value); }
        }
        /// <summary>
        /// value is passed as given to each subscriber, with no conversion by parameterType.
        /// </summary>
        internal static void onParameterValue(int driverId, int measurementId, int parameterType, int index, object value) {
            if (_callbackParameterValue != null)
                _callbackParameterValue(driverId, measurementId, parameterType, index, value);
        }

        public delegate void DriverAbortedDelegate(int driverId);
        static DriverAbortedDelegate _callbackDriverAborted;
        public static event DriverAbortedDelegate driverAborted {
            add { _callbackDriverAborted = (DriverAbortedDelegate)Delegate.Combine(_callbackDriverAborted, value); }
            remove { _callbackDriverAborted = (DriverAbortedDelegate)Delegate.Remove(_callbackDriverAborted, value); }
        }
        /// <summary>
        /// Does not touch _deviceTable, so the driverId stays in the table after this is raised.
        /// </summary>
        internal static void onDriverAborted(int driverId) {
            if (_callbackDriverAborted != null)
                _callbackDriverAborted(driverId);
        }

        /// <summary>
        /// Carries a whole GPS fix as separate arguments in this order. A subscriber with the same
        /// signature receives them unchanged.
        /// </summary>
        public delegate void SetGpsFixDelegate(DateTime gpsTime, double lat, double lon, float altitude, float velocity, int type, double heading, int satellitesVisible, int satellitesTracked);
        static SetGpsFixDelegate _callbackSetGpsFix;
        public static event SetGpsFixDelegate setGpsFix {
            add { _callbackSetGpsFix = (SetGpsFixDelegate)Delegate.Combine(_callbackSetGpsFix, value); }
            remove { _callbackSetGpsFix = (SetGpsFixDelegate)Delegate.Remove(_callbackSetGpsFix, value); }
        }
        /// <summary>
        /// Static and internal like the other raisers; with no subscribers the fix is dropped.
        /// </summary>
        internal static void onSetGpsFix(DateTime gpsTime, double lat, double lon, float altitude, float velocity, int type, double heading, int satellitesVisible, int satellitesTracked) {
            if (_callbackSetGpsFix != null)
                _callbackSetGpsFix(gpsTime, lat, lon, altitude, velocity, type, heading, satellitesVisible, satellitesTracked);
        }
        #endregion
    }
}
