/*
 * Decodes an iDEN all-channels scan: a double start, a float span, a 16-bit count N and N float
 * values, read in that order. A failed read is swallowed and leaves later values at zero, or the
 * array null.
 */
using System;

namespace ELVINIX.Frames
{
	public class IdenAllChannelsFrame : FrameBase
	{
		public double Start;
		public float Span = 0.0f;
		public Int16 N = 0;
		public float[] AllChannels;
		
		public IdenAllChannelsFrame(int DriverId, int MeasurementId, byte[] Data) : base(DriverId, MeasurementId, Data)
		{
			try
			{
				Start = rdr.ReadDouble();
				Span = rdr.ReadSingle();
				N = rdr.ReadInt16();
				AllChannels = new float[(int) N];
				for (int i = 0; i < N; i++)
				{
					AllChannels[i] = rdr.ReadSingle();
				}
			}
			catch(Exception)
			{
			}
		}

		#region IFRAME Members

		public override FramesType FrameType
		{
			get{return FramesType.FRAME_IDEN_ALL_CHANNELS;}
		}

		#endregion

	}//end IdenAllChannelsFrame class
}//end ELVINIX.Frames namespace
