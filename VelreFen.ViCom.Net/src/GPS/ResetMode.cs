/*
 * Reset mode enum; NONE is zero and the default.
 */
namespace VelreFen.ViCom.Net.GPS
{
    public class ResetMode
    {
        public enum Type
        {
            NONE,
            HOTSTART,
            WARMSTART,
            COLDSTART
        }
    }
}
