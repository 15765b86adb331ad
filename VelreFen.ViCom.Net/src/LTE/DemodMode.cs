namespace VelreFen.ViCom.Net.LTE
{
	/// <summary>
	/// The demodulation mode describes the periodicity of the measurement.
	/// </summary>
	public class DemodMode
	{
		/// <summary>
		/// Value 6 follows 3 with nothing in between; keep these numbers as they are.
		/// </summary>
		public enum Type
		{
			/// <summary>
			/// demodulation or measurement on demand
			/// </summary>
			ONCE				= 0,

		   /// <summary>
			/// measurement is performed ones and stopped (demodulation only).
		   /// </summary>
			ON_CMD				= 1, 

			/// <summary>
			/// measurement repetition until stop command.
			/// </summary>
			REPETITION			= 2, 

			/// <summary>
			/// measurement related to the frame timing of an eNodeB.
			/// </summary>
			BTS					= 3, 

			/// <summary>
			/// demodulation restart.
			/// </summary>
			CHANNEL_RESET		= 6	 
		}
	}
}
