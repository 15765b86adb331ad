namespace VelreFen.ViCom.Net.LTE
{
	/// <summary>
	/// Structure of all settings for LTE DL measurements
	/// </summary>
	public class SSettings
	{
		/// <summary>
		/// Not set by the constructor, so it defaults to receiver 0.
		/// </summary>
		public uint dwReceiverIndex;							//receiver index: the index of the receiver to be used for a measurement
		public SResultBufferDepth ResultBufferDepth;
		public SChannelSettings ChannelSettings;
		public SDemodulationSettings	DemodulationSettings;		//Not available in ViCom. For EpiSensor for backcompatibility.

		/// <summary>
		/// Define settings.
		/// </summary>
		public SSettings()
		{
			// All three members are allocated, so none of them is null after construction.
			ResultBufferDepth = new SResultBufferDepth();
			ChannelSettings = new SChannelSettings();
			DemodulationSettings = new SDemodulationSettings();
		}
	}
}
