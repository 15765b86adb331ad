/*
 * Message format enum; BOTH is 3, the bitwise OR of NMEA and UBLOX.
 */
namespace VelreFen.ViCom.Net.GPS
{
    public class GPSMessageFormat
    {
        public enum Type
        {
            VICOM_GPS_FORMAT_UNKNOWN = 0,
            VICOM_GPS_FORMAT_NMEA = 1,
            VICOM_GPS_FORMAT_UBLOX = 2,
            VICOM_GPS_FORMAT_BOTH = 3
        }
    }
}
