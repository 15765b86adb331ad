/*
 * Wraps the GPS receiver as a measurement: a background thread probes the serial line for a u-blox
 * receiver and falls back to Trimble TSIP settings, leaving the chosen driver in GpsDevice.
 * handlePacket passes each raw packet to that driver and forwards any GPS fix to the packet layer
 * and the display. For u-blox, initUblox negotiates 115200 baud, enables the navigation messages
 * and starts aiding, which closeGps stops.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ELVINIX.DragonFlySkin;
using ELVINIX.Common;
using ELVINIX.FireFly;
using ELVINIX.Frames;

namespace ELVINIX.Measurements
{
    internal class Gps : MeasBase
    {
        #region GpsSerialSettings enum
        /// <summary>
        /// Raw values for the Packeter serial setters; several names share 0 and 1 because each
        /// setter takes its own meaning.
        /// </summary>
        private enum GpsSerialSettings
        {
            PARITY_NONE = 0,
            PARITY_ODD = 1,
            FLOWCONTROL_NONE = 0,
            FLOWCONTROL_HARDWARE = 1,
            LOW_BAUDRATE = 9600,
            HIGH_BAUDRATE = 115200
        };
        #endregion

        #region Data Members

        private static readonly Logger log = Logger.GetLogger(typeof(Gps));
        /// <summary>
        /// Assigned by the initialization thread and read by handlePacket; stays null until probing
        /// starts.
        /// </summary>
        internal IGpsDevice GpsDevice;
        private readonly Packeter _packeter;
        private readonly int _measurementId;
        #endregion

        internal Gps(int measurementId, Packeter packeter) : base(measurementId, packeter)
        {
            _measurementId = measurementId;
            _packeter = packeter;
            // Probing runs on its own thread so the constructor returns at once; packets before
            // GpsDevice is set are dropped.
            var gpsThread = new Thread(initializeGps) { Priority = ThreadPriority.AboveNormal };
            gpsThread.Start();
        }

        /// <summary>
        /// Stops the aiding of a uBlox receiver.
        /// </summary>
        internal void closeGps()
        {
            if (GpsDevice is GpsUBlox)
            {
                var gpsubx = (GpsUBlox)GpsDevice;
                gpsubx.stopAiding();
            }
        }

        /// <summary>
        /// Tries u-blox first; if that fails, Trimble settings are applied, and initTrimble always
        /// reports success.
        /// </summary>
        private void initializeGps()
        {
            Thread.CurrentThread.Name = "initializeGps";

            // See if we get back a packet with the low rate.
            try
            {
                // Assigned before initUblox so packets arriving during the probe are decoded by
                // it, which is what PacketFound waits on.
                GpsDevice = new GpsUBlox(_packeter, _measurementId);
                if (initUblox())
                {
                    log.Info("initializeGps: uBlox GPS Found.");
                    return;
                }

                GpsDevice = new GpsTsip(_measurementId);
                if (initTrimble())
                {
                    log.Info("initializeGps: Trimble GPS Found.");
                    return;
                }

                log.Error("initializeGps: No GPS Found!");
            }
            catch(Exception ex)
            {
                MeasBase.Logger.Error("initializeGps failure: " + ex.Message);
            }
        }

        #region overridden methods
        /// <summary>
        /// Returns the driver's decoded frames unchanged, or null while no device is set.
        /// </summary>
        internal override List<FrameBase> handlePacket(int driverId, Packet packet)
        {
            if (GpsDevice == null)
            {
                return null;
            }

            var packetByteList = new List<uint>(packet.Data.Count);
            packetByteList.AddRange(packet.Data);

            var stuff = GpsDevice.decodeData(packetByteList);

            GpsFrame pgps = null;
            if (stuff != null)
            {
                Latitude = GpsDevice.latitude();
                Longitude = GpsDevice.longitude();
                foreach (var f in stuff)
                {
                    if (f is GpsFrame)
                    {
                        pgps = (GpsFrame)f;
                        // Years before 1900 are replaced with 1900-01-01 before the time is passed
                        // on.
                        if (pgps.GpsTime.Year < 1900)
                        {
                            pgps.GpsTime = new DateTime(1900, 1, 1);
                        }

                        // Runs for each GpsFrame in the batch, while only the last one is given to
                        // the display below.
                        _packeter.sendOnePpsTime(GpsDevice.timeStamp(), pgps.GpsTime);
                        _packeter.sendDriverParameter(1000u, (float)pgps.Velocity);
                    }
                }
            }

            if (pgps != null)
            {
                DragonFlySkin.DragonFlySkin.onSetGpsFix(pgps.GpsTime, pgps.Lat, pgps.Lon, (float)pgps.Altitude,
                                  (float)pgps.Velocity, pgps.Type, pgps.Heading, pgps.SatellitesVisible, pgps.SatellitesTracked);
            }

            return stuff;
        }
        #endregion

        /// <summary>
        /// Returns true when a u-blox answers at 9600 or 115200 baud; the receiver is then left
        /// configured and aiding has started.
        /// </summary>
        private bool initUblox()
        {
            log.Debug("initUblox: Begin.");

            var ubx = (GpsUBlox)GpsDevice;

            // The host port must be stopped before its settings change, and started again
            // afterwards.
            _packeter.gpsStop();
            _packeter.setGpsParity((int)GpsSerialSettings.PARITY_NONE);
            _packeter.setGpsFlowControl((int)GpsSerialSettings.FLOWCONTROL_NONE);
            _packeter.setGpsBaudRate((int)GpsSerialSettings.LOW_BAUDRATE);
            _packeter.gpsStart();

            // Configure the uBlox port for the low rate.
            log.Debug("initUblox: Configure ublox for low baudrate.");
            // Tells the receiver to use 9600 baud, in case it was left at another rate.
            GpsUBlox.PacketCfgPrt pktCfgPrt = new GpsUBlox.PacketCfgPrt(1, 0x08C0, (int)GpsSerialSettings.LOW_BAUDRATE, 1, 1);
            _packeter.sendGpsCommand(pktCfgPrt.byteCommand());

            Thread.Sleep(1000);

            // Ask for a position every second.
            log.Debug("initUblox: Ask for NAV_POSLLG every on second.");
            GpsUBlox.PacketCfgMsg pktMsg = new GpsUBlox.PacketCfgMsg(GpsUBlox.ClassIds.NAV, (byte)GpsUBlox.NavMessageIds.POSLLH, 1);
            _packeter.sendGpsCommand(pktMsg.byteCommand());

            // A packet within 2 s shows a u-blox is talking at 9600 baud.
            bool rc = ubx.PacketFound.wait(2000);

            if (rc)
            {
                log.Info("initUblox: Found uBlox at low rate.");
                log.Debug("initUblox: Set GPS for High rate.");
                pktCfgPrt = new GpsUBlox.PacketCfgPrt(1, 0x08C0, (int)GpsSerialSettings.HIGH_BAUDRATE, 1, 1);
                _packeter.sendGpsCommand(pktCfgPrt.byteCommand());
                
                Thread.Sleep(1000);

                log.Debug("initUblox: Set receiver for High rate.");
                _packeter.gpsStop();

                // Cleared so the signal from the low-rate probe does not count as an answer at the
                // new rate.
                ubx.PacketFound.clear();

                // Set the rate on the receiver.
                _packeter.setGpsBaudRate((int)GpsSerialSettings.HIGH_BAUDRATE);
                _packeter.gpsStart();

                log.Debug("initUblox: Wait for good packet.");
                // The result is only logged; configuration below continues either way.
                rc = ubx.PacketFound.wait(10000);
                log.Info(rc ? "initUblox(): Found ublox at High Rate." : "initUblox(): uBlox NOT found at High Rate.");
            }
            else
            {
                // The receiver may already be at 115200, so the message request is repeated at
                // that rate before giving up.
                log.Info("initUblox: uBlox NOT found at low rate.");
                _packeter.gpsStop();
                _packeter.setGpsBaudRate((int)GpsSerialSettings.HIGH_BAUDRATE);
                _packeter.gpsStart();
                _packeter.sendGpsCommand(pktMsg.byteCommand());
                rc = ubx.PacketFound.wait(5000);
                if (!rc)
                {
                    log.Warn("Ublox gps not found.");
                    return false;
                }
            }

            // Enables the other navigation, monitor and receiver messages, each at rate 1.
            pktMsg = new GpsUBlox.PacketCfgMsg(GpsUBlox.ClassIds.NAV, (byte)GpsUBlox.NavMessageIds.STATUS, 1);
            _packeter.sendGpsCommand(pktMsg.byteCommand());

            pktMsg = new GpsUBlox.PacketCfgMsg(GpsUBlox.ClassIds.NAV, (byte)GpsUBlox.NavMessageIds.DOP, 1);
            _packeter.sendGpsCommand(pktMsg.byteCommand());

            pktMsg = new GpsUBlox.PacketCfgMsg(GpsUBlox.ClassIds.NAV, (byte)GpsUBlox.NavMessageIds.SOL, 1);
            _packeter.sendGpsCommand(pktMsg.byteCommand());

            pktMsg = new GpsUBlox.PacketCfgMsg(GpsUBlox.ClassIds.NAV, (byte)GpsUBlox.NavMessageIds.VELNED, 1);
            _packeter.sendGpsCommand(pktMsg.byteCommand());

            pktMsg = new GpsUBlox.PacketCfgMsg(GpsUBlox.ClassIds.NAV, (byte)GpsUBlox.NavMessageIds.SVINFO, 1);
            _packeter.sendGpsCommand(pktMsg.byteCommand());

            pktMsg = new GpsUBlox.PacketCfgMsg(GpsUBlox.ClassIds.MON, (byte)GpsUBlox.MonMessageIds.HW, 1);
            _packeter.sendGpsCommand(pktMsg.byteCommand());

            pktMsg = new GpsUBlox.PacketCfgMsg(GpsUBlox.ClassIds.RXM, (byte)GpsUBlox.RxmMessageIds.SVSI, 1);
            _packeter.sendGpsCommand(pktMsg.byteCommand());

            // Send aiding data
            ubx.startAiding();

            log.Info("initUblox: Ublox configured.");

            return true;
        }

        /// <summary>
        /// Sets odd parity, hardware flow control and 9600 baud, then requests TSIP output; nothing
        /// checks for an answer.
        /// </summary>
        private bool initTrimble()
        {
            _packeter.gpsStop();
            _packeter.setGpsParity((int)GpsSerialSettings.PARITY_ODD);
            _packeter.setGpsFlowControl((int)GpsSerialSettings.FLOWCONTROL_HARDWARE);
            _packeter.setGpsBaudRate((int)GpsSerialSettings.LOW_BAUDRATE);
            _packeter.gpsStart();
            Thread.Sleep(500);

            // set TSIP output message
            _packeter.sendGpsCommand(GpsTsip.PacketIoOptions.byteCommand());

            return true;
        }
    }
}
