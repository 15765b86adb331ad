/*
 * Per-satellite entry holding the system type, ID and signal quality.
 */
namespace VelreFen.ViCom.Net.GPS
{
    public class SSatInfo
    {
        public Gnss.Type enGnssType;

        public byte bSatID;

        public byte bSignalQuality;
    }
}
