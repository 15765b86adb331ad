/*
 * The test exercises the V6 GPS interface end to end. It connects, configures dead reckoning and
 * both message formats, queues a UBX poll, an NMEA query and an aiding request, then collects
 * results through a listener and by polling GetResult before reading the settings back. The queued
 * requests go out before StartMeasurement, so their answers and the aiding data are expected in
 * the first result and absent from the second.
 */
using System;
using System.Linq;
using System.Text;
using VelreFen.ViCom.Net.GPS;
using Xunit;

namespace VelreFen.ViCom.Net.Tests
{
    /// <summary>V6 GPS against the stand-in: position, time, satellites, messages and aiding.</summary>
    public class GpsTests
    {
        /// <summary>
        /// This adapter forwards the processor's register, remove and data callbacks into R, which
        /// the test then waits on and reads.
        /// </summary>
        class Recorder : ScannerDataProcessor3
        {
            public readonly Recorder<SMeasResult> R = new Recorder<SMeasResult>();
            public override void RegisterScannerId(ushort id) { R.Register(id); }
            public override void RemoveScannerId(ushort id) { R.Remove(id); }
            public override void OnScannerDataMeasured(SMeasResult pData) { R.Add(pData); }
        }

        static SGPSMessage Message(GPSMessageFormat.Type format, byte[] text)
        {
            // The length is taken from the array, so dwMessageLength always matches the text
            // passed in.
            return new SGPSMessage { enMessageFormat = format, dwMessageLength = (uint)text.Length, pbMessageText = text };
        }

        [Fact]
        public void V6_PositionSatellitesMessagesAndAidingThroughListenerAndGetResultAndSettingsReadBack()
        {
            using (CViComLoader<GPS.ICViComGpsInterface> loader = new CViComLoader<GPS.ICViComGpsInterface>(DeviceType.Tsmw))
            {
                loader.Connect(Cw.Address, null);
                ICViComGpsInterface gps = loader.GetInterface();
                ICViComBasicInterface basic = gps.GetBasicInterface();
                byte[] nmeaQuery = Encoding.ASCII.GetBytes("$EIGPQ,RMC*3A\r\n");
                SGPSDeviceSettings settings = new SGPSDeviceSettings { enGPSMessageFormat = GPSMessageFormat.Type.VICOM_GPS_FORMAT_BOTH, enGnssMode = GnssMode.Type.GPS_GLONASS_GALILEO };
                // Both this state and the BOTH message format are checked again through
                // GetSettings at the end.
                settings.deadReckoningSettings.enState = SDeadReckoningSettings.State.Type.ENABLED;
                gps.SetConfiguration(settings);
                // a UBX poll of NAV-POSLLH (checksum 03 0A) and an NMEA query
                gps.SendMessage(Message(GPSMessageFormat.Type.VICOM_GPS_FORMAT_UBLOX, new byte[] { 0xB5, 0x62, 0x01, 0x02, 0x00, 0x00, 0x03, 0x0A }));
                gps.SendMessage(Message(GPSMessageFormat.Type.VICOM_GPS_FORMAT_NMEA, nmeaQuery));
                gps.RequestAidingData();

                Recorder recorder = new Recorder();
                gps.RegisterResultDataListener(recorder);
                basic.StartMeasurement();
                // Two listener results are needed: the first carries the answers and aiding, and
                // the second shows that neither repeats.
                recorder.R.Wait(2, 5000);
                SMeasResult polled = gps.GetResult(2000);
                basic.StopMeasurement();
                // The measurement has to report stopped within 2000 ms before the listener is
                // removed.
                Assert.True(basic.HasMeasurementStopped(2000));
                gps.UnregisterResultDataListener(recorder);

                SMeasResult first = recorder.R.Results[0];
                // the answers first: ACK-ACK for class 01 id 02, then the RMC sentence; then the result's own GGA and NAV-POSLLH
                Assert.Equal(new byte[] { 0xB5, 0x62, 0x05, 0x01, 0x02, 0x00, 0x01, 0x02 }, first.ListOfMessages[0].pbMessageText.Take(8).ToArray());
                Assert.StartsWith("$GPRMC,", Encoding.ASCII.GetString(first.ListOfMessages[1].pbMessageText));
                Assert.StartsWith("$GPGGA,", Encoding.ASCII.GetString(first.ListOfMessages[2].pbMessageText));
                Assert.Equal(GPSMessageFormat.Type.VICOM_GPS_FORMAT_UBLOX, first.ListOfMessages[3].enMessageFormat);
                // The second result holds only its own two messages, because the answers to the
                // queued requests came once.
                Assert.Equal(2, recorder.R.Results[1].ListOfMessages.Count);
                Assert.InRange(first.sPosition.dLatitude, 48.13, 48.14);
                Assert.InRange(first.sPosition.dLongitude, 11.57, 11.58);
                Assert.True(first.sPosition.bTimeValid);
                // The result's UTC year is compared with the current year, not with a fixed date.
                Assert.Equal((ushort)DateTime.UtcNow.Year, first.sPosition.dateAndTimeInUtc.year);
                Assert.Equal(16, first.ListOfSatInfo.Count);
                Assert.Contains(first.ListOfSatInfo, s => s.enGnssType == Gnss.Type.GALILEO);
                Assert.Equal(PositionFix.Type.GPS_AND_DR, first.sStatistics.enPositionFix);
                Assert.Equal(10.0, first.sVelocity.dGroundSpeedInMPerS);
                Assert.Equal(SDeadReckoningInfo.State.Type.USED, first.sDeadReckoningInfo.enDeadReckoningState);
                // The second sensor reports no fault state, which is null rather than a value,
                // while still giving a calibration state.
                Assert.Null(first.sDeadReckoningInfo.ListOfSensorData[1].penFaultState);
                Assert.Equal(SDeadReckoningInfo.SSensorData.CalibrationState.Type.FINE_CALIBRATION, first.sDeadReckoningInfo.ListOfSensorData[1].penSensorCalibrationState);
                // aiding comes once, with the result after the request
                Assert.Equal(8, first.sGnssAiding.ListOfEphemerisPerSatellite.Count);
                // The first ephemeris carries a 10-element third subframe, and the first almanac
                // entry has 8 elements.
                Assert.Equal(10, first.sGnssAiding.ListOfEphemerisPerSatellite[0].pSubFrame3.Length);
                Assert.Equal(8, first.sGnssAiding.ListOfAlmanacPerSatellite[0].pAlmanac.Length);
                Assert.Empty(recorder.R.Results[1].sGnssAiding.ListOfAlmanacPerSatellite);
                // The polled result carries the same PC timestamp as the first listener result, so
                // GetResult returned that same measurement.
                Assert.Equal(first.dwPcTimeStampInMs, polled.dwPcTimeStampInMs);

                SSettings read = gps.GetSettings();
                Assert.Equal(GPSMessageFormat.Type.VICOM_GPS_FORMAT_BOTH, read.GpsDeviceSettings.enGPSMessageFormat);
                Assert.Equal(SDeadReckoningSettings.State.Type.ENABLED, read.GpsDeviceSettings.deadReckoningSettings.enState);
            }
        }
    }
}
