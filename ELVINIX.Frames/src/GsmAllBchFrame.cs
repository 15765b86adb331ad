/*
 * Decodes a GSM all-BCH scan: a double start, a float span, a 16-bit count N and N float levels.
 * ToString writes them back in the same order, separated by commas without spaces.
 */
using System;
using System.Text;

namespace ELVINIX.Frames
{
	public class GsmAllBchFrame : FrameBase
	{
		public double Start;
		public float Span = 0.0f;
		public Int16 N = 0;
		public float[] BchArray;
		
		public GsmAllBchFrame(int DriverId, int MeasurementId, byte[] Data) : base(DriverId, MeasurementId, Data)
		{
			try
			{
				Start = rdr.ReadDouble();
				Span = rdr.ReadSingle();
				N = rdr.ReadInt16();
				// A negative N makes this throw; the catch swallows it, BchArray stays null, and
				// ToString's loop does not run because N is below 1.
				BchArray = new float[(int) N];
				for (int i = 0; i < N; i++)
				{
					BchArray[i] = rdr.ReadSingle();
				}
			}
			catch(Exception)
			{
			}
		}

		public GsmAllBchFrame(int DriverId, int MeasurementId) : base(DriverId, MeasurementId)
		{
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			
			sb.Append(Start);
			sb.Append(",");
			sb.Append(Span);
			sb.Append(",");
			sb.Append(N);
			for (int i = 0; i < N; i++)
			{
				sb.Append(",");
				sb.Append(BchArray[i].ToString());
			}
			return sb.ToString();
		}

		#region IFRAME Members

		public override FramesType FrameType
		{
			get { 
				return FramesType.FRAME_GSM_ALL_BCH;
			}
		}

		#endregion
		
	}//end class GsmAllBchFrame
}//end namespace ELVINIX.Frames
