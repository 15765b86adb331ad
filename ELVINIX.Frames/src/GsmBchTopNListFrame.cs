/*
 * Decodes a GSM BCH top-N list for a frame type chosen by the caller. A 16-bit count N is followed
 * by N records, each a double channel and a float power, held at the same index in Channel and
 * Power.
 */
using System;
using System.Text;

namespace ELVINIX.Frames
{
	public class GsmBchTopNListFrame : FrameBase
	{
		readonly FramesType frameType;

		public Int16 N = 0;
		public double[] Channel;
		public float[] Power;
		
		public GsmBchTopNListFrame(int DriverId, int MeasurementId, byte[] Data, FramesType frameType) : base(DriverId, MeasurementId, Data)
		{
			this.frameType = frameType;
			try
			{
				N = rdr.ReadInt16();
				// The arrays are allocated Power first, but each record is read channel first, so
				// the read order in the loop is the one that must match the payload.
				Power = new float[(int) N];
				Channel = new double[(int) N];
				for (int i = 0; i < N; i++)
				{
					Channel[i] = rdr.ReadDouble();
					Power[i]    = rdr.ReadSingle();
				}
			}
			catch(Exception)
			{
			}
		}

		public GsmBchTopNListFrame(int DriverId, int MeasurementId, FramesType frameType) : base(DriverId, MeasurementId)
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
		
	}//end class GsmBchTopNListFrame
}//end namespace ELVINIX.Frames
