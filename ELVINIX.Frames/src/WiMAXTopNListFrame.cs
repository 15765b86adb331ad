/*
 * Decodes a WiMAX top-N list for a frame type chosen by the caller. A 16-bit count N is followed
 * by records of a double channel, float power mean, standard deviation and delay, a 32-bit
 * preamble index, and float preamble RSSI and CINR.
 */
#define SHOWFILTER
using System;

namespace ELVINIX.Frames
{
	public class WiMAXTopNListFrame : FrameBase
	{
		readonly FramesType frameType;

		public Int16 N = 0;
		public double[] Channel;
		public float[] ChannelPowerMean;
		public float[] ChannelPowerStdDev;
		public float[] Delay;
		public int[] PreambleIndex;
		public float[] PreambleRSSI;
		public float[] PreambleCINR;

		public WiMAXTopNListFrame(int DriverId, int MeasurementId, byte[] Data, FramesType frameType) : base(DriverId, MeasurementId, Data)
		{
			this.frameType = frameType;
			try
			{
				N = rdr.ReadInt16();
			
				Channel = new double[(int) N];
				ChannelPowerMean = new float[(int) N];
				ChannelPowerStdDev = new float[(int) N];
				Delay = new float[(int) N];
				PreambleIndex = new int[(int) N];
				PreambleRSSI = new float[(int) N];
				PreambleCINR = new float[(int) N];
				// All seven values of a record share index i across the arrays. A failed read is
				// swallowed, so the records after it stay zero while N keeps the full count.
				for (int i = 0; i < N; i++)
				{
					Channel[i] = rdr.ReadDouble();	
					ChannelPowerMean[i] = rdr.ReadSingle();
					ChannelPowerStdDev[i] = rdr.ReadSingle();
					Delay[i] = rdr.ReadSingle();
					PreambleIndex[i] = rdr.ReadInt32();	
					PreambleRSSI[i] = rdr.ReadSingle();
					PreambleCINR[i] = rdr.ReadSingle();
				}
			}
			catch(Exception)
			{
			}
		}

		#region IFRAME Members

		public override FramesType FrameType
		{
			get { return frameType; }
		}

		#endregion
		
	}//end class WiMAXTopNListFrame
}//end namespace ELVINIX.Frames
