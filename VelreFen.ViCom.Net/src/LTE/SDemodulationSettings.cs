namespace VelreFen.ViCom.Net.LTE
{
	/// <summary>
	/// Specifies the demodulation settings.
	/// </summary>
    public class SDemodulationSettings
    {
		/// <summary>
		/// In hundredths of a dB: 250 is 2.5 dB and 4000 is 40 dB. The default 0 is below this
		/// range.
		/// </summary>
		public short sSINRThresholdDB100;							        //Range: 40 dB (4000)...2.5 dB (250) very reliable measurements
                                                                    // 40dB is very optimistic specification, and, in usual cases, will not be achievable
                                                                    // 2.5 dB - very reliable measurements or measurements, with good time and bandwidth synchronisation
		public uint dwFrontEndSelectionMask;						//Mask to select operating Logic Modules.
		/// <summary>
		/// Starts empty, with a count of 0 and no request array.
		/// </summary>
		public SDemodRequests sStartMeasurementRequests;			//Request for the physical layer demodulator.

		/// <summary>
		/// Define demodulation settings.
		/// </summary>
		public SDemodulationSettings()
		{
			sStartMeasurementRequests = new SDemodRequests();
			sSINRThresholdDB100 = 0;
			dwFrontEndSelectionMask = 1;
		}
    }
}
