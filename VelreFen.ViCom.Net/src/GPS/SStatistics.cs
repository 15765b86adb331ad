/*
 * Fix quality figures: float accuracy and DOP values, the fix type and a used satellite count.
 * enPositionFix starts as NONE.
 */
namespace VelreFen.ViCom.Net.GPS
{
    public class SStatistics
    {
        public float fhDOP;

        public float fvDOP;

        public float fpDOP;

        public float f2DPositionAccuracyEstimate;

        public float f3DPositionAccuracyEstimate;

        public float f3DSpeedAccuracyEstimate;

        public PositionFix.Type enPositionFix;

        public byte bUsedSatellites;
    }
}
