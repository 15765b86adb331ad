namespace ELVINIX.Common.Complex
{
	/// <summary>Specifies what type of Fourier transformation to perfom.</summary>
	/// <remarks>Fourier transformations (FFT) either transform data fromt the time domain to the
	/// frequency domain (forward) or from the frequency domain to the time domain (backward).</remarks>
	public enum FourierDirection
	{
		/// <summary>Perform a forward transformation, (ie from time domain to frequency domain.).</summary>
		Forward = 1,

		/// <summary>Perform a reverse transformation, (ie from frequency domain to time domain.).</summary>
		Backward = -1
	}
}
