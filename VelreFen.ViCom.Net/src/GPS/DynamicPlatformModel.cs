/*
 * Nested enum of platform models. PORTABLE is value zero and so the default.
 */
namespace VelreFen.ViCom.Net.GPS
{
    public class DynamicPlatformModel
    {
        public enum Type
        {
            PORTABLE,
            STATIONARY,
            PEDESTRIAN,
            AUTOMOTIVE,
            NAVAL,
            AIRBORNE_1G,
            AIRBORNE_2G,
            AIRBORNE_4G
        }
    }
}
