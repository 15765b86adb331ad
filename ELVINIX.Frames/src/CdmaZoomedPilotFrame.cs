/*
 * Decodes a zoomed CDMA pilot trace. The constructor reads Io, a start and a span (each as a
 * 32-bit integer widened to long), a 16-bit count N, and then N float samples.
 */
using System;
using System.Text;

namespace ELVINIX.Frames
{
	public class CdmaZoomedPilotFrame : FrameBase
	{
		public float Io = 0.0f;
		public long Start = 0;
        public long Span = 0;
		public Int16 N = 0;
		public float[] ZoomedPilotsTrace;
		
		public CdmaZoomedPilotFrame(int DriverId, int MeasurementId, byte[] Data) : base(DriverId, MeasurementId, Data)
		{
			try
			{
				Io = rdr.ReadSingle();
				Start = rdr.ReadInt32();
				Span = rdr.ReadInt32();
				N = rdr.ReadInt16();
				
				ZoomedPilotsTrace = new float[(int) N];
				for (int i = 0; i < N; i++)
				{
					ZoomedPilotsTrace[i] = rdr.ReadSingle();
				}
			}
			catch(Exception)
			{
			}
		}

		public CdmaZoomedPilotFrame(int DriverId, int MeasurementId) : base(DriverId, MeasurementId)
		{
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder(200);

			sb.Append(Io);
			// The text order is Io, N, Start, Span, which differs from the read order Io, Start,
			// Span, N, so code that parses this string must not assume the payload layout.
			sb.Append(", ").Append(N);
			sb.Append(", ").Append(Start);
			sb.Append(", ").Append(Span);

			for (int i = 0; i < N; i++)
			{
				sb.Append(", ").Append(ZoomedPilotsTrace[i]);
			}
			return sb.ToString();
		}

		#region IFRAME Members

		public override FramesType FrameType
		{
			get
			{
				return FramesType.FRAME_CDMA_ZOOMED_PILOTS;
			}
		}

		#endregion
		
	}//end CdmaZoomedPilotFrame class
}//end namespace ELVINIX.Frames
