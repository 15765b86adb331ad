/*
 * Decodes a GSM top-N list with BSIC for a frame type chosen by the caller. A 16-bit count N is
 * followed by N records of a double channel, a float power, a 16-bit BSIC widened to int, and a
 * float BER, stored index by index in four parallel arrays. ToString writes N and then each
 * record's four values, comma-separated.
 */
#define SHOWFILTER
using System;
using System.Text;

namespace ELVINIX.Frames
{
	public class GsmTopNListBsicFrame : FrameBase
	{
		readonly FramesType frameType;

		public Int16 N = 0;
		public double[] Channel;
		public float[] Power;
		public int[] Bsic;
		public float[] Ber;
		
		public GsmTopNListBsicFrame(int DriverId, int MeasurementId, byte[] Data, FramesType frameType) : base(DriverId, MeasurementId, Data)
		{
			this.frameType = frameType;
			try
			{
				N = rdr.ReadInt16();
				
				Channel = new double[(int) N];
				Power = new float[(int) N];
				Bsic = new int[(int) N];
				Ber = new float[(int) N];
				// A read failure partway through is swallowed, so every record from that point on
				// keeps zero in each column while N still reports the full count.
				for (int i = 0; i < N; i++)
				{
					Channel[i] = rdr.ReadDouble();
					Power[i]    = rdr.ReadSingle();
					Bsic[i]   = rdr.ReadInt16();
					Ber[i]      = rdr.ReadSingle();
		
				}
			}
			catch(Exception)
			{
			}
		}

		public GsmTopNListBsicFrame(int DriverId, int MeasurementId, FramesType frameType) : base(DriverId, MeasurementId)
		{
			this.frameType = frameType;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(N);
			for (int i = 0; i < N; i++)
			{
				sb.Append(",");
				sb.Append(Channel[i]);
				sb.Append(",");
				sb.Append(Power[i]);
				sb.Append(",");
				sb.Append(Bsic[i]);
				sb.Append(",");
				sb.Append(Ber[i]);
			}
			return sb.ToString();
		}
			

		#region IFRAME Members

		public override FramesType FrameType
		{
			get { 
				return frameType;
			}
		}

		#endregion
		
	}//end class GsmTopNListBsicFrame
}//end namespace ELVINIX.Frames
