/*
 * Turns a device-family name and a technology name into one timed measurement session. Run parses
 * the family, then for the technology chooses the interface type, a printer type, a fixed
 * configuration action and delegates for registering and unregistering the printer, and hands them
 * all to Run<T, P>. That method connects a loader, configures the interface, registers the
 * printer, measures for RunMs, stops, prints the counters, unregisters and disconnects. The loader
 * is disposed on every exit. Exit codes are 0 on success, 1 for a failed or refused session and 2
 * for bad names.
 */
using System;
using System.Linq;
using System.Threading;
using VelreFen.ViCom.Net;
using Acd = VelreFen.ViCom.Net.ACD;
using BlockIq = VelreFen.ViCom.Net.BLOCKIQ;
using Cdma = VelreFen.ViCom.Net.CDMA;
using Cw = VelreFen.ViCom.Net.CW;
using CwScan = VelreFen.ViCom.Net.CWScan;
using FastAcd = VelreFen.ViCom.Net.FastACD;
using Gps = VelreFen.ViCom.Net.GPS;
using Gsm = VelreFen.ViCom.Net.GSM;
using Iot = VelreFen.ViCom.Net.IOT;
using Lte = VelreFen.ViCom.Net.LTE;
using Nr = VelreFen.ViCom.Net.NR;
using RfPowerScan = VelreFen.ViCom.Net.RFPOWERSCAN;
using RfScan = VelreFen.ViCom.Net.RFSCAN;
using Rs232 = VelreFen.ViCom.Net.RS232;
using Wcdma = VelreFen.ViCom.Net.WCDMA;
using Wimax = VelreFen.ViCom.Net.WIMAX;

namespace Host
{
    /// <summary>
    /// `Host vicom &lt;DeviceType&gt; &lt;technology&gt; &lt;address&gt;`: a .NET host's part. Drives a scanner of the
    /// family through CViComLoader&lt;T&gt; (127.0.0.1: the ViCom stand-in), configures the technology
    /// with a small fixed setting and prints the receiver's progress, the start messages and each
    /// result for a few seconds.
    /// </summary>
    static class ViCom
    {
        /// <summary>
        /// Measurement window in milliseconds between StartMeasurement and StopMeasurement.
        /// </summary>
        const int RunMs = 3000;

        /// <summary>
        /// Multi-line result texts are folded onto one console line: "a", CR LF, "b" prints as "a |
        /// b". Only CR LF pairs are replaced, and a bare line feed stays.
        /// </summary>
        static void Print(string technology, object result)
        {
            Console.WriteLine("result " + technology + ": " + result.ToString().Replace("\r\n", " | "));
        }

        /// <summary>
        /// Passed to Connect as a new instance for each session. Its overrides print progress,
        /// warnings and errors as they are reported.
        /// </summary>
        class Receiver : CViComReceiverListener
        {
            public override void OnConnectProgress(float progressInPct, string message) { Console.WriteLine("connect " + progressInPct + "%: " + message); }
            public override void OnWarning(Warning.Type warning, string warningMessage) { Console.WriteLine("warning " + warning + ": " + warningMessage); }
            public override void OnError(Error.Type error, string errorMessage) { Console.WriteLine("error " + error + ": " + errorMessage); }
        }

        // one printing result listener per technology's processor base
        class CwPrinter : CwDataProcessor { public override void RegisterScannerId(ushort id) { } public override void RemoveScannerId(ushort id) { } public override void OnScannerDataMeasured(Cw.SMeasResult r) { Print("CW", r); } }
        /// <summary>
        /// The printers differ only in their base type, which fixes the SMeasResult type that
        /// OnScannerDataMeasured takes. The empty RegisterScannerId and RemoveScannerId bodies keep
        /// no scanner ids, so every result is printed whichever scanner sent it.
        /// </summary>
        class CwScanPrinter : ScannerDataListener { public override void RegisterScannerId(ushort id) { } public override void RemoveScannerId(ushort id) { } public override void OnScannerDataMeasured(CwScan.SMeasResult r) { Print("CWScan", r); } }
        class RfScanPrinter : ScannerResultProcessor2 { public override void RegisterScannerId(ushort id) { } public override void RemoveScannerId(ushort id) { } public override void OnScannerDataMeasured(RfScan.SMeasResult r) { Print("RFSCAN", r); } }
        class RfPowerScanPrinter : ScannerDataProcessor5 { public override void RegisterScannerId(ushort id) { } public override void RemoveScannerId(ushort id) { } public override void OnScannerDataMeasured(RfPowerScan.SMeasResult r) { Print("RFPOWERSCAN", r); } }
        class BlockIqPrinter : ScannerResultListener { public override void RegisterScannerId(ushort id) { } public override void RemoveScannerId(ushort id) { } public override void OnScannerDataMeasured(BlockIq.SMeasResult r) { Print("BLOCKIQ", r); } }
        class GpsPrinter : ScannerDataProcessor3 { public override void RegisterScannerId(ushort id) { } public override void RemoveScannerId(ushort id) { } public override void OnScannerDataMeasured(Gps.SMeasResult r) { Print("GPS", r); } }
        class Rs232Printer : Rs232DataProcessor { public override void RegisterScannerId(ushort id) { } public override void RemoveScannerId(ushort id) { } public override void OnScannerDataMeasured(Rs232.SMeasResult r) { Print("RS232", r); } }
        class GsmPrinter : ResultDataProcessor { public override void RegisterScannerId(ushort id) { } public override void RemoveScannerId(ushort id) { } public override void OnScannerDataMeasured(Gsm.SMeasResult r) { Print("GSM", r); } }
        class WcdmaPrinter : ScannerDataProcessor6 { public override void RegisterScannerId(ushort id) { } public override void RemoveScannerId(ushort id) { } public override void OnScannerDataMeasured(Wcdma.SMeasResult r) { Print("WCDMA", r); } }
        class CdmaPrinter : CdmaDataProcessor { public override void RegisterScannerId(ushort id) { } public override void RemoveScannerId(ushort id) { } public override void OnScannerDataMeasured(Cdma.SMeasResult r) { Print("CDMA", r); } }
        /// <summary>
        /// WimaxListenerHolder.Convert takes such a processor: it installs a WimaxCallbacks for it
        /// and binds those delegates into one native listener. The callbacks then hand each
        /// converted native result to this override. A second processor converted while a listener
        /// is held gets the first one's listener, whose callbacks still reach the first processor.
        /// </summary>
        class WimaxPrinter : WimaxDataProcessor { public override void RegisterScannerId(ushort id) { } public override void RemoveScannerId(ushort id) { } public override void OnScannerDataMeasured(Wimax.SMeasResult r) { Print("WIMAX", r); } }
        class LtePrinter : ScannerDataProcessor { public override void RegisterScannerId(ushort id) { } public override void RemoveScannerId(ushort id) { } public override void OnScannerDataMeasured(Lte.SMeasResult r) { Print("LTE", r); } }
        class NrPrinter : ScannerResultProcessor { public override void RegisterScannerId(ushort id) { } public override void RemoveScannerId(ushort id) { } public override void OnScannerDataMeasured(Nr.SMeasResult r) { Print("NR", r); } }
        class IotPrinter : ScannerDataProcessor2 { public override void RegisterScannerId(ushort id) { } public override void RemoveScannerId(ushort id) { } public override void OnScannerDataMeasured(Iot.SMeasResult r) { Print("IOT", r); } }
        class AcdPrinter : ScannerDataProcessor4 { public override void RegisterScannerId(ushort id) { } public override void RemoveScannerId(ushort id) { } public override void OnScannerDataMeasured(Acd.SMeasResult r) { Print("ACD", r); } }
        class FastAcdPrinter : FastAcdDataProcessor { public override void RegisterScannerId(ushort id) { } public override void RemoveScannerId(ushort id) { } public override void OnScannerDataMeasured(FastAcd.SMeasResult r) { Print("FastACD", r); } }

        internal static int Run(string deviceType, string technology, string address)
        {
            DeviceType family;
            // The match is case-insensitive. TryParse also accepts a numeric string, even one that
            // matches no member, so only text that is neither a member name nor a number reaches
            // the error below.
            if (!Enum.TryParse(deviceType, true, out family))
            {
                Console.Error.WriteLine("unknown DeviceType " + deviceType + " (" + string.Join(", ", Enum.GetNames(typeof(DeviceType))) + ")");
                return 2;
            }
            // Upper-casing makes the match case-insensitive: "FastACD" becomes "FASTACD" and
            // "CWScan" becomes "CWSCAN", the labels the cases use.
            switch (technology.ToUpperInvariant())
            {
                case "CW":
                    // T is only constrained to class, so Run<T, P> cannot call the interface's own
                    // methods. Each case therefore supplies lambdas that call SetConfiguration and
                    // the typed RegisterResultDataListener and UnregisterResultDataListener on the
                    // concrete interface, with the printer type named as P.
                    return Run<Cw.ICViComCWInterface, CwPrinter>(family, address, t =>
                    {
                        // Two frequencies, and dwCount 2 matches the array's length. They are
                        // written in MHz, as the field name says, while the CWScan case below
                        // writes them in Hz. Each one carries a 200000 Hz bandwidth and a 100000
                        // µs measure time.
                        Cw.SChannelSettings c = new Cw.SChannelSettings { dwCount = 2, TableOfFrequencySetting = new[] { 935.2, 1842.6 }.Select(f => new Cw.SFrequencySetting { dCenterFrequencyInMHz = f, dBandwidthInHz = 200000, dwMeastimeIn_us = 100000 }).ToArray() };
                        t.SetConfiguration(c);
                    }, (t, p) => t.RegisterResultDataListener(p), (t, p) => t.UnregisterResultDataListener(p), new CwPrinter());
                case "CWSCAN":
                    return Run<CwScan.ICViComCWScanInterface, CwScanPrinter>(family, address, t =>
                    {
                        // Read by its name, 2000 per 1000 s is two measurements a second; the same
                        // rate recurs in most cases below.
                        CwScan.SChannelSettings c = new CwScan.SChannelSettings { dwMeasRatePer1000Sec = 2000, dwCount = 2 };
                        c.pTableOfFrequencySetting = new[] { 935.2e6, 2140e6 }.Select(f => new CwScan.SFrequencySetting { dCenterFrequencyInHz = f, dwBandwidthInHz = 200000 }).ToArray();
                        t.SetConfiguration(c);
                    }, (t, p) => t.RegisterResultDataListener(p), (t, p) => t.UnregisterResultDataListener(p), new CwScanPrinter());
                case "RFSCAN":
                    return Run<RfScan.ICViComRFScanInterface, RfScanPrinter>(family, address, t =>
                    {
                        // The sweep covers 930 to 940 MHz. The spectrum display requested below
                        // takes the 934 to 936 MHz part of it, split into 20 lines.
                        t.SetRfSweepFrequencySpan(new RfScan.SRfSweepRange { dMinFrequencyInHz = 930e6, dMaxFrequencyInHz = 940e6 });
                        t.SetRfSweepRate(new RfScan.SRfSweepRate { dwMaxCountOfRfSweepsPer1000Sec = 2000, dwRfSweepCollectionCount = 10 });
                        // SPECTRUM_DISPLAY selects which member of FreqPostProcess applies, and
                        // only the SpectrumDisplay fields are filled to match.
                        RfScan.SSpecificParameters r = new RfScan.SSpecificParameters { eFreqPostProcess = RfScan.SSpecificParameters.etFreqPostProcess.SPECTRUM_DISPLAY, bUseRequestForMarker = true };
                        r.FreqPostProcess.SpectrumDisplay.dMinFrequencyInHz = 934e6;
                        r.FreqPostProcess.SpectrumDisplay.dMaxFrequencyInHz = 936e6;
                        r.FreqPostProcess.SpectrumDisplay.dwCountOfDisplayLines = 20;
                        r.PowerValueFormatSpec.wMaxPowerInteger = 300;
                        r.PowerValueFormatSpec.fMinPowerValueInDBm = -130;
                        r.PowerValueFormatSpec.fPowerResolutionInDB = 0.5f;
                        t.RequestDerivedResult(r);
                    }, (t, p) => t.RegisterResultDataListener(p), (t, p) => t.UnregisterResultDataListener(p), new RfScanPrinter());
                case "RFPOWERSCAN":
                    return Run<RfPowerScan.ICViComRFPowerScanInterface, RfPowerScanPrinter>(family, address, t =>
                    {
                        RfPowerScan.SSweepSettings s = new RfPowerScan.SSweepSettings { dStartFrequencyInHz = 930e6, dStopFrequencyInHz = 940e6 };
                        s.sFrequencyDetector.dwCountOfLines = 20;
                        // The marker switch is an integer here, where the RFSCAN case sets a bool.
                        s.sMarker.bUseMarker = 1;
                        t.SetConfiguration(s);
                    }, (t, p) => t.RegisterResultDataListener(p), (t, p) => t.UnregisterResultDataListener(p), new RfPowerScanPrinter());
                case "BLOCKIQ":
                    // A 1.25 MHz sample rate over a 1 MHz bandwidth around 935.1 MHz, delivered in
                    // blocks of 16 samples.
                    return Run<BlockIq.ICViComBlockIqInterface, BlockIqPrinter>(family, address, t =>
                        t.SetConfiguration(new BlockIq.SChannelSettings { dCenterFrequencyInHz = 935.1e6, dwBandwidthInHz = 1000000, dwSampleRateInHz = 1250000, dwNofSamplesPerBlock = 16 }),
                        (t, p) => t.RegisterResultDataListener(p), (t, p) => t.UnregisterResultDataListener(p), new BlockIqPrinter());
                case "GPS":
                    return Run<Gps.ICViComGpsInterface, GpsPrinter>(family, address, t =>
                        t.SetConfiguration(new Gps.SGPSDeviceSettings { enGPSMessageFormat = Gps.GPSMessageFormat.Type.VICOM_GPS_FORMAT_NMEA }),
                        (t, p) => t.RegisterResultDataListener(p), (t, p) => t.UnregisterResultDataListener(p), new GpsPrinter());
                case "RS232":
                    // The baud rate is set before any data is sent. The text is 13 characters
                    // including its closing CR LF, which matches dwCharCount.
                    return Run<Rs232.ICViComRS232Interface, Rs232Printer>(family, address, t =>
                    {
                        t.SetBaudRate(Rs232.etBAUDRATE.BAUDRATE_9600);
                        t.SendData(new Rs232.SCharacterBuffer { dwCharCount = 13, pcCharacters = "Hello, TSMx\r\n" });
                    }, (t, p) => t.RegisterResultDataListener(p), (t, p) => t.UnregisterResultDataListener(p), new Rs232Printer());
                case "GSM":
                    // dwCount 1 matches the one-entry frequency table. The demodulation and
                    // measurement-detail settings are passed as default-constructed values.
                    return Run<Gsm.ICViComGsmInterface, GsmPrinter>(family, address, t =>
                        t.SetConfiguration(new Gsm.SChannelSettings { dwCount = 1, dwMeasRatePer1000Sec = 2000, pTableOfFrequencySetting = new[] { new Gsm.SFrequencySetting { dCenterFrequencyInHz = 935.2e6 } } },
                            new Gsm.SDemodulationSettings(), new Gsm.SMeasurementDetails()),
                        (t, p) => t.RegisterResultDataListener(p), (t, p) => t.UnregisterResultDataListener(p), new GsmPrinter());
                case "WCDMA":
                    return Run<Wcdma.ICViComWcdmaInterface, WcdmaPrinter>(family, address, t =>
                        t.SetConfiguration(new Wcdma.SChannelSettings { dwCount = 1, dwMeasRatePer1000Sec = 2000, pTableOfFrequencySetting = new[] { new Wcdma.SFrequencySetting { dCenterFrequencyInHz = 2140e6 } } },
                            new Wcdma.SDemodulationSettings()),
                        (t, p) => t.RegisterResultDataListener(p), (t, p) => t.UnregisterResultDataListener(p), new WcdmaPrinter());
                case "CDMA":
                    // Besides the channel and demodulation settings, the CDMA configuration takes
                    // a sync-channel mode, here ONCE, and default EV-DO and velocity settings.
                    return Run<Cdma.ICViComCdmaInterface, CdmaPrinter>(family, address, t =>
                        t.SetConfiguration(new Cdma.SChannelSettings { dwCount = 1, dwMeasRatePer1000Sec = 2000, pTableOfFrequencySetting = new[] { new Cdma.SFrequencySetting { dCenterFrequencyInHz = 881.52e6 } } },
                            new Cdma.SDemodulationSettings(), Cdma.SyncChannelDemodulationMode.Type.ONCE, new Cdma.SEvdoControlSettings(), new Cdma.SMaxVelocity()),
                        (t, p) => t.RegisterResultDataListener(p), (t, p) => t.UnregisterResultDataListener(p), new CdmaPrinter());
                case "WIMAX":
                    // The rate sits in each frequency entry as sync trials, not in the channel
                    // settings as it does for GSM and WCDMA.
                    return Run<Wimax.ICViComWimaxInterface, WimaxPrinter>(family, address, t =>
                        t.SetConfiguration(new Wimax.SChannelSettings { dwCount = 1, pTableOfFrequencySetting = new[] { new Wimax.SFrequencySetting { dFreqInHz = 3500e6, dwSyncTrialsPer1000Sec = 2000 } } },
                            new Wimax.SDemodulationSettings()),
                        (t, p) => t.RegisterResultDataListener(p), (t, p) => t.UnregisterResultDataListener(p), new WimaxPrinter());
                case "LTE":
                    return Run<Lte.ICViComLteInterface, LtePrinter>(family, address, t =>
                    {
                        Lte.SChannelSettings c = new Lte.SChannelSettings { dwCount = 1, pTableOfFrequencySetting = new[] { new Lte.SFrequencySetting { dCenterFrequencyInHz = 1815e6 } } };
                        // Assigning through the array index changes the element stored in the
                        // array, whether SFrequencySetting is a struct or a class, so the rate
                        // reaches SetConfiguration. The NR case below sets its SSB fields the same
                        // way.
                        c.pTableOfFrequencySetting[0].dwAvgBlockCountPer1000Sec = 2000;
                        t.SetConfiguration(c, new Lte.SDemodulationSettings());
                    }, (t, p) => t.RegisterResultDataListener(p), (t, p) => t.UnregisterResultDataListener(p), new LtePrinter());
                case "NR":
                    return Run<Nr.ICViComNrInterface, NrPrinter>(family, address, t =>
                    {
                        Nr.SChannelSettings c = new Nr.SChannelSettings { dwCount = 1, pTableOfFrequencySetting = new[] { new Nr.SFrequencySetting { dSSRefFrequencyInHz = 3650.4e6, dwMeasRatePer1000Sec = 2000 } } };
                        // SSB pattern case C with TDD frame structure, for the 3650.4 MHz
                        // reference frequency.
                        c.pTableOfFrequencySetting[0].cellDefiningSSB.enSSBPattern = Nr.SSBPattern.Type.CASE_C;
                        c.pTableOfFrequencySetting[0].cellDefiningSSB.enFrameStructureType = Nr.SFrequencySetting.CellDefiningSSB.FrameStructureType.Type.TDD;
                        t.SetConfiguration(c, new Nr.SDemodulationSettings());
                    }, (t, p) => t.RegisterResultDataListener(p), (t, p) => t.UnregisterResultDataListener(p), new NrPrinter());
                case "IOT":
                    // One stand-alone frequency at 800.1 MHz.
                    return Run<Iot.ICViComIotInterface, IotPrinter>(family, address, t =>
                        t.SetConfiguration(new Iot.SChannelSettings { dwCount = 1, pTableOfFrequencySetting = new[] { new Iot.SFrequencySetting { dCenterFrequencyInHz = 800.1e6, enOperationMode = Iot.SFrequencySetting.OperationMode.Type.STAND_ALONE, dwAvgBlockCountPer1000Sec = 2000 } } },
                            new Iot.SDemodulationSettings()),
                        (t, p) => t.RegisterResultDataListener(p), (t, p) => t.UnregisterResultDataListener(p), new IotPrinter());
                case "ACD":
                    return Run<Acd.ICViComAcdInterface, AcdPrinter>(family, address, t =>
                    {
                        // LTE band 3
                        Acd.STechnologySettings lte = new Acd.STechnologySettings { enTechnology = Technology.Type.LTE, u64BandIdMask1 = 1UL << 2 };
                        // 1UL << 2 is 4, which sets only bit 2 of the first band mask, the bit the
                        // comment above names band 3. The FASTACD case passes band 3 as a plain
                        // number instead.
                        t.SetConfiguration(new Acd.SAcdSettings { dwCount = 1, paTechnologies = new[] { lte }, enMeasurementMode = Acd.SAcdSettings.MeasurementMode.Type.SMART, dwNumberOfTrialsPerChannel = 2, dwMinimumDetectedBwInHz = 100000 });
                    }, (t, p) => t.RegisterResultDataListener(p), (t, p) => t.UnregisterResultDataListener(p), new AcdPrinter());
                case "FASTACD":
                    // This interface is configured by adding a band rather than through
                    // SetConfiguration.
                    return Run<FastAcd.IViComFastACDInterface, FastAcdPrinter>(family, address, t => t.AddBand(Technology.Type.LTE, 3),
                        (t, p) => t.RegisterResultDataListener(p), (t, p) => t.UnregisterResultDataListener(p), new FastAcdPrinter());
                default:
                    // The list shows mixed case, but any casing matches after upper-casing.
                    Console.Error.WriteLine("unknown technology " + technology + " (CW, CWScan, RFSCAN, RFPOWERSCAN, BLOCKIQ, GPS, RS232, GSM, WCDMA, CDMA, WIMAX, LTE, NR, IOT, ACD, FastACD)");
                    return 2;
            }
        }

        /// <summary>
        /// Connects, configures, registers the printing listener, measures for a few seconds, and
        /// tears down in the reverse order.
        /// </summary>
        static int Run<T, P>(DeviceType family, string address, Action<T> configure, Action<T, P> register, Action<T, P> unregister, P printer) where T : class
        {
            try
            {
                // The using block disposes the loader on every way out, including the early return
                // after a failed connect and an exception caught below.
                using (CViComLoader<T> loader = new CViComLoader<T>(family))
                {
                    CViComError error;
                    // A failed connect is reported through the return value and the out error
                    // rather than an exception, and the session ends with 1.
                    if (!loader.Connect(address, out error, new Receiver()))
                    {
                        Console.WriteLine("connect failed: " + error.ErrorCode + ": " + error.ErrorString);
                        return 1;
                    }
                    // The technology interface goes to the configure, register and unregister
                    // delegates, while the basic interface drives the measurement.
                    T technology = loader.GetInterface();
                    ICViComBasicInterface basic = loader.GetBasicInterface();
                    Console.WriteLine(basic.GetVersionInfoText());
                    // Configuration and registration come before StartMeasurement, so the settings
                    // and the printer are in place when the first result is delivered.
                    configure(technology);
                    register(technology, printer);
                    basic.StartMeasurement();
                    // Messages produced while starting are read once, after StartMeasurement
                    // returns.
                    foreach (SMessage m in basic.GetMessagesDuringStartMeasurement())
                        Console.WriteLine("message " + m.eMessageType + ": " + m.pcszMessageText);
                    // This thread only waits; results reach the console through the printer
                    // meanwhile.
                    Thread.Sleep(RunMs);
                    basic.StopMeasurement();
                    // Its result is not checked, so the counters below are read whether or not it
                    // reports the measurement stopped.
                    basic.HasMeasurementStopped(5000);
                    SResultCounters counters = basic.GetResultCounters();
                    Console.WriteLine("buffered " + counters.dwCountOfBufferedResults + ", thrashed " + counters.dwCountOfThrashedResults);
                    // The printer is unregistered in the reverse order of setup, after the
                    // measurement is stopped and before Disconnect.
                    unregister(technology, printer);
                    loader.Disconnect();
                    Console.WriteLine("disconnected");
                }
                return 0;
            }
            catch (CViComError e)
            {
                // This clause has to stay ahead of the catch for Exception, because C# rejects a
                // catch clause that follows one for a base type.
                Console.WriteLine("ViCom error " + e.ErrorCode + ": " + e.ErrorString);
                return 1;
            }
            catch (Exception e)
            {
                // the loader refuses a device type or a technology the family lacks
                Console.WriteLine("refused: " + e.Message);
                // Refusals also end with 1, so the exit code alone does not tell them apart from a
                // failed connect.
                return 1;
            }
        }
    }
}
