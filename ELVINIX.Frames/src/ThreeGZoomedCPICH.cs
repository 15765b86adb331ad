/*
 * Decodes a zoomed 3G CPICH trace: float Io, start and span, a 16-bit count N and N float samples,
 * read in that order. The two-argument constructor leaves every field at its default with CPICH
 * null, and a failed read is swallowed.
 */
using System;

namespace ELVINIX.Frames
{
	public class ThreeGZoomedCPICH : FrameBase
	{
		public float IO = 0.0f;
        public float Start = 0.0f;
        public float Span = 0.0f;
		public Int16 N = 0;
		public float[] CPICH; 

		public ThreeGZoomedCPICH(int DriverId, int MeasurementId, byte[] Data) : base(DriverId, MeasurementId, Data)
		{
			try
			{
				IO = rdr.ReadSingle();
                Start = rdr.ReadSingle();
                Span = rdr.ReadSingle();
				N = rdr.ReadInt16();
				
				CPICH = new float[(int) N];
				for (int i = 0; i < N; i++)
				{
					CPICH[i] = rdr.ReadSingle();
				}
			}
			catch(Exception){}
		}

		public ThreeGZoomedCPICH(int DriverId, int MeasurementId) : base(DriverId, MeasurementId)
		{
		}

		#region IFRAME Members

		public override FramesType FrameType
		{
			get{return FramesType.FRAME_3G_ZOOMED_CPICH;}
		}

		#endregion
		
	}//end class ThreeGZoomedCPICH
}//end namespace ELVINIX.Frames
