/*
 * Decodes a WCDMA perch scan: float Io, the Ec-to-Eb and Io-to-Eb values, a 16-bit count N and N
 * float samples, read in that order. The two Eb values are stored as read and are not applied to
 * the samples; a failed read is swallowed.
 */
using System;

namespace ELVINIX.Frames
{
	public class WcdmaPerchScanFrame : FrameBase
	{
		public float Io = 0.0f;
		public float WcdmaEcToEb = 0.0f;
		public float WcdmaIoToEb = 0.0f;
		public Int16 N = 0;
        public float[] PerchScan;
		
		public WcdmaPerchScanFrame(int DriverId, int MeasurementId, byte[] Data) : base(DriverId, MeasurementId, Data)
		{
			try
			{
				Io = rdr.ReadSingle();
				WcdmaEcToEb = rdr.ReadSingle();
				WcdmaIoToEb = rdr.ReadSingle();
				N = rdr.ReadInt16();
				
				PerchScan = new float[(int) N];
				for (int i = 0; i < N; i++)
				{
					PerchScan[i] = rdr.ReadSingle();
				}
			}
			catch(Exception)
			{
			}
		}

		#region IFRAME Members

		public override FramesType FrameType
		{
			get	{ return FramesType.FRAME_WCDMA_PERCH_SCAN;	}
		}

		#endregion
		
	}//end WcdmaPerchScanFrame class
}//end ELVINIX.Frames namespace
