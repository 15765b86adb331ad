/*
 * Nested enum for antenna power: OFF, ON or UNKNOWN.
 */
namespace VelreFen.ViCom.Net.GPS
{
    public class AntennaPowerState
    {
        public enum Type
        {
            OFF,
            ON,
            UNKNOWN
        }
    }
}
