/*
 * Decodes a CDMA all-pilots measurement from the frame's payload. The constructor reads an Io
 * value, a 16-bit count N and then N float samples through the base class's rdr, in that order.
 * ToString writes them back out comma-separated in the same order.
 */
#define SHOWFILTER
using System;
using System.Text;
namespace ELVINIX.Frames
{   /// <summary>
	/// Summary description for CdmaAllPilotsFrame.
	/// </summary>
	public class CdmaAllPilotsFrame : FrameBase
	{
		public float Io = 0.0f;
		public Int16 N = 0;
        public float[] AllPilotsTrace;
		
		public CdmaAllPilotsFrame(int DriverId, int MeasurementId, byte[] Data) : base(DriverId, MeasurementId, Data)
		{
			try
			{
				Io = rdr.ReadSingle();
				N = rdr.ReadInt16();
				
				// A negative N makes this allocation throw. The catch swallows it and
				// AllPilotsTrace stays null, and ToString's loop then does not run because N is
				// below 1.
				AllPilotsTrace = new float[(int) N];
				for (int i = 0; i < N; i++)
				{
					AllPilotsTrace[i] = rdr.ReadSingle();
				}
			}
			catch(Exception)
			{
			}
		}

		public CdmaAllPilotsFrame(int DriverId, int MeasurementId) : base(DriverId, MeasurementId)
		{
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder(200);

			sb.Append(Io);
			sb.Append(", ").Append(N);

			for (int i = 0; i < N; i++)
			{
				sb.Append(", ").Append(AllPilotsTrace[i]);
			}

			return sb.ToString();
		}

		#region IFRAME Members

		public override FramesType FrameType
		{
			get { return FramesType.FRAME_CDMA_ALL_PILOTS; }
		}

		#endregion
		
	}//end class CdmaAllPilotsFrame
}//end namespace ELVINIX.Frames
