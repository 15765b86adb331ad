/*
 * Satellite systems as single-bit values 1 to 64. UNKNOWN is 65, sharing bits with GPS and QZSS.
 */
namespace VelreFen.ViCom.Net.GPS
{
    public class Gnss
    {
        public enum Type
        {
            GPS = 1,
            GLONASS = 2,
            GALILEO = 4,
            BEIDOU = 8,
            SBAS = 16,
            IMES = 32,
            QZSS = 64,
            UNKNOWN = 65
        }
    }
}
