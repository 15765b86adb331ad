/*
 * Reads a single float distance from the payload; if the read fails, the exception is swallowed
 * and Distance stays 0.
 */
using System;

namespace ELVINIX.Frames
{
	public class DistanceFrame : FrameBase
	{
		public readonly float Distance = 0.0f;
		
		public DistanceFrame(int DriverId, int MeasurementId, byte[] Data) : base(DriverId, MeasurementId, Data)
		{
			try
			{
				Distance = rdr.ReadSingle();
			}
			catch(Exception)
			{
			}
		}

		#region IFRAME Members

		public override FramesType FrameType
		{
			get
			{
				return FramesType.FRAME_DISTANCE;
			}
		}

		#endregion
		
	}//end class DistanceFrame
}//end ELVINIX.Frames namespace
