/*
 * Nested enum for antenna condition, from INIT through UNKNOWN.
 */
namespace VelreFen.ViCom.Net.GPS
{
    public class AntennaState
    {
        public enum Type
        {
            INIT,
            SHORT,
            OPEN,
            OK,
            UNKNOWN
        }
    }
}
