/*
 * Decodes GSM adjacent-channel interference for two channels, A then B. Each is read as a double
 * channel followed by five floats: the lower-neighbour, own and upper-neighbour powers, then the
 * two ratios.
 */
using System;

namespace ELVINIX.Frames
{
	public class GsmAdjChanInterferenceFrame : FrameBase
	{
	
		/// <summary>
		/// These are fields of a struct type, so the constructor's member assignments change the
		/// stored values in place. If they were properties, each access would return a copy and
		/// those member assignments would not compile.
		/// </summary>
		public GsmAdjInterference AdjChannelA = new GsmAdjInterference();
		public GsmAdjInterference AdjChannelB = new GsmAdjInterference();

		public struct GsmAdjInterference
		{
			public double Channel;
			public float ChannelMinus1Power;
			public float ChannelPower;
			public float ChannelPlus1Power;
			public float RatioMinus1;
			public float RatioPlus1;
		}

		public GsmAdjChanInterferenceFrame(int DriverId, int MeasurementId, byte[] Data) : base(DriverId, MeasurementId, Data)
		{
			try
			{
				AdjChannelA.Channel = rdr.ReadDouble();
				AdjChannelA.ChannelMinus1Power = rdr.ReadSingle();
				AdjChannelA.ChannelPower = rdr.ReadSingle();
				AdjChannelA.ChannelPlus1Power = rdr.ReadSingle();
				AdjChannelA.RatioMinus1 = rdr.ReadSingle();
				AdjChannelA.RatioPlus1 = rdr.ReadSingle();
				AdjChannelB.Channel = rdr.ReadDouble();
				AdjChannelB.ChannelMinus1Power = rdr.ReadSingle();
				AdjChannelB.ChannelPower = rdr.ReadSingle();
				AdjChannelB.ChannelPlus1Power = rdr.ReadSingle();
				AdjChannelB.RatioMinus1 = rdr.ReadSingle();
				AdjChannelB.RatioPlus1 = rdr.ReadSingle();
			}
			catch(Exception){}
		}

		#region IFRAME Members

		public override FramesType FrameType
		{
			get { return FramesType.FRAME_GSM_ADJ_CHAN_INTERF; }
		}

		#endregion
		
	}//end class GsmAdjChanInterferenceFrame
}//end namespace ELVINIX.Frames
