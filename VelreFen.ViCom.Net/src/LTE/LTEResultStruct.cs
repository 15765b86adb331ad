namespace VelreFen.ViCom.Net.LTE
{
	/// <summary>
	/// Specifies the confidence interval for ratio calculations.
	/// </summary>
    public class S_LTE_RATIO_CONFIDENCE_INTERVALL
    {
        /// <summary>
        /// Tenths of a dB below and above the ratio. As a byte, a deviation is at most 25.5 dB.
        /// </summary>
        public byte bDeviationToLowerRatioInDB10;
        public byte bDeviationToHigherRatioInDB10;
    }

	/// <summary>
	/// Specifies the reference signal received power value for requested settings.
	/// </summary>
    public class S_LTE_RS_CINR_VALUE
    {
        /// <summary>
        /// Hundredths of a unit: -9000 is -90 dBm.
        /// </summary>
        public short sLinAverageREpowerInDBm100;
        public short sRsCinrInDB100;
        public S_LTE_RATIO_CONFIDENCE_INTERVALL ConfidenceInterval68PercentOfsRsCinrInDB100;
        public S_LTE_RATIO_CONFIDENCE_INTERVALL ConfidenceInterval95PercentOfsRsCinrInDB100;

		/// <summary>
		/// Define the reference signal received power value.
		/// </summary>
        public S_LTE_RS_CINR_VALUE()
		{
			// The 68% and 95% intervals are separate instances, so changing one never changes the
			// other.
			ConfidenceInterval68PercentOfsRsCinrInDB100 = new S_LTE_RATIO_CONFIDENCE_INTERVALL();
			ConfidenceInterval95PercentOfsRsCinrInDB100 = new S_LTE_RATIO_CONFIDENCE_INTERVALL();
		}
    }

	/// <summary>
	/// Complex value contains the real and imaginary parts.
	/// </summary>
    public class S_LTE_COMPLEX_VALUE
    {
        /// <summary>
        /// One complex sample, real plus imaginary part, in single precision.
        /// </summary>
        public float fReal;
        public float fImag;
    }
}
