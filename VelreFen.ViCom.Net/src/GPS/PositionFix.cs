/*
 * Position fix kinds. NONE is zero, so an unset field reads as NONE.
 */
namespace VelreFen.ViCom.Net.GPS
{
    public class PositionFix
    {
        public enum Type
        {
            NONE,
            FIX_2D,
            FIX_3D,
            TIME_ONLY,
            GPS_AND_DR,
            DR_ONLY,
            UNKNOWN
        }
    }
}
