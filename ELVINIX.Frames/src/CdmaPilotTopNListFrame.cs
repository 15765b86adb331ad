/*
 * Decodes a CDMA top-N pilot list whose frame type is chosen by the caller. An Io value and a
 * 16-bit count N are followed by N records of PN, Ec/Io and delay, and the constructor derives an
 * Ec column from each record. ToString emits Io, N and then the four columns for each record.
 */
#define SHOWFILTER
using System;
using System.Text;

namespace ELVINIX.Frames
{
    /// <summary>
    /// Summary description for CdmaPilotTopNListFrame.
    /// </summary>
    public class CdmaPilotTopNListFrame : FrameBase
    {
		/// <summary>
		/// Set by both constructors and returned by FrameType, so one class can serve more than one
		/// frame type.
		/// </summary>
		readonly FramesType frameType;

		public float Io = 0.0f;
		public Int16 N = 0;
		public int[] Pn;
		public float[] EcIo;
		public float[] Delay;
		public float[] Ec;
		
		public CdmaPilotTopNListFrame(int DriverId, int MeasurementId, byte[] Data, FramesType frameType) : base(DriverId, MeasurementId, Data)
		{
			try
			{
				this.frameType = frameType;
				Io = rdr.ReadSingle();
				N = rdr.ReadInt16();
				Pn = new int[(int) N];
				EcIo = new float[(int) N];
				Delay = new float[(int) N];
				Ec = new float[(int) N];
				for (int i = 0; i < N; i++)
				{
					Pn[i] = rdr.ReadInt16();
					float tmpEcIo = rdr.ReadSingle();
					EcIo[i] = tmpEcIo;
					Delay[i] = rdr.ReadSingle();
					// Ec is Ec/Io plus Io, added in the same units; for example, an Ec/Io of -12
					// with an Io of -80 gives -92.
					Ec[i] = tmpEcIo + Io;
				}
			}
			catch(Exception){
			}
		}

		public CdmaPilotTopNListFrame(int DriverId, int MeasurementId, FramesType frameType): base(DriverId, MeasurementId)
		{
			this.frameType = frameType;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder(200);

			sb.Append(Io);
			sb.Append(", ").Append(N);

			for (int i = 0; i < N; i++)
			{
				sb.Append(", ").Append(Pn[i]);
				sb.Append(", ").Append(EcIo[i]);
				sb.Append(", ").Append(Delay[i]);
				sb.Append(", ").Append(Ec[i]);
			}

			return sb.ToString();
		}

		#region IFRAME Members

		public override FramesType FrameType
		{
			get
			{
				return frameType;
			}
		}

		#endregion
	
	}
}//end ELVINIX.Frames namespace
