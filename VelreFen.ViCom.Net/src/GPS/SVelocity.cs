/*
 * Ground speed, 2D heading and 3D speed values.
 */
namespace VelreFen.ViCom.Net.GPS
{
    public class SVelocity
    {
        public double dGroundSpeedInMPerS;

        public double d2DHeadingInDegree;

        public double d3DSpeedInMPerS;
    }
}
