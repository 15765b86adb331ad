namespace ELVINIX.Common.Complex
{
	/// <summary>A double precision complex number, as ComplexMath uses it.</summary>
	public struct Complex
	{
		/// <summary>Real part.</summary>
		public double Re;

		/// <summary>Imaginary part.</summary>
		public double Im;
	}

	/// <summary>A single precision complex number, as ComplexMath uses it.</summary>
	public struct ComplexF
	{
		/// <summary>Real part.</summary>
		public float Re;

		/// <summary>Imaginary part.</summary>
		public float Im;
	}
}
