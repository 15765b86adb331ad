/*
 * Three GNSS mode choices; GPS is zero and the default.
 */
namespace VelreFen.ViCom.Net.GPS
{
    public class GnssMode
    {
        public enum Type
        {
            GPS,
            GPS_GLONASS_GALILEO,
            GPS_BEIDOU
        }
    }
}
