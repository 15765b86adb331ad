/*
 * Decodes a CDMA top-N pilot list with multipath data, for a frame type chosen by the caller.
 * After Io and a 16-bit count N, each of the N records holds PN, peak and aggregate Ec/Io, delay,
 * delay spread and aggregate-minus-peak. From these the constructor derives a peak Ec (peak Ec/Io
 * plus Io) and two SINR values per record.
 */
#define SHOWFILTER
using System;
using System.Text;

namespace ELVINIX.Frames
{
	public class CdmaPilotTopNListMultipathFrame : FrameBase
	{
		readonly FramesType frameType;

        public float Io = 0.0f;
        public Int16 N = 0;
        public int[] Pn;
        public float[] PeakEcIo;
        public float[] AggrEcIo;
        public float[] Delay;
        public float[] DelaySpread;
        public float[] AggrMinusPeak;
        public float[] PeakEc;
        public float[] SINR;
        public float[] AggrSINR;
		
		public CdmaPilotTopNListMultipathFrame(int DriverId, int MeasurementId, byte[] Data, FramesType frameType) : base(DriverId, MeasurementId, Data)
		{
			this.frameType = frameType;
			try
			{
				Io = rdr.ReadSingle();
				N = rdr.ReadInt16();
				
				Pn = new int[(int) N];
				PeakEcIo = new float[(int) N];
				AggrEcIo = new float[(int) N];
				Delay = new float[(int) N];
				DelaySpread = new float[(int) N];
				AggrMinusPeak = new float[(int) N];
				PeakEc = new float[(int) N];
				SINR = new float[(int) N];
				AggrSINR = new float[(int) N];
				
				for (int i = 0; i < N; i++)
				{
					Pn[i] = rdr.ReadInt16();
					float peakEcIo = rdr.ReadSingle();
					PeakEcIo[i] = peakEcIo;
					float aggrEcIo = rdr.ReadSingle();
					AggrEcIo[i] = aggrEcIo;
					Delay[i] = rdr.ReadSingle();
					DelaySpread[i] = rdr.ReadSingle();
					AggrMinusPeak[i] = rdr.ReadSingle();
					PeakEc[i] = peakEcIo + Io;
					//calc sinr
					double good = System.Math.Pow(10.0, peakEcIo / 10.0F);
					// The SINR turns Ec/Io from dB into a linear ratio g = 10^(x/10), then takes
					// 10*log10(g/(1-g)); for -10 dB, g = 0.1, and 0.1/0.9 gives about -9.54 dB.
					double bad = 10 * System.Math.Log10((good / (1.0F - good)));
					// Results above 15 are capped at 15. An Ec/Io of exactly 0 dB gives g = 1, and
					// the division by zero yields positive infinity, which this cap turns into 15.
					if (bad > 15.0F)
						SINR[i] = 15.0F;
					else
						SINR[i] = (float)bad;

					// The aggregate SINR repeats the same conversion and cap, using the aggregate
					// Ec/Io.
					good = System.Math.Pow(10.0, aggrEcIo / 10.0F);
					bad = 10 * System.Math.Log10((good / (1.0F - good)));
					if (bad > 15.0F)
						AggrSINR[i] = 15.0F;
					else
						AggrSINR[i] = (float)bad;				
				}
			}
			catch(Exception)
			{
			}
		}

		public CdmaPilotTopNListMultipathFrame(int DriverId, int MeasurementId, FramesType frameType) : base(DriverId, MeasurementId)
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
				sb.Append(", ").Append(PeakEcIo[i]);
				sb.Append(", ").Append(AggrEcIo[i]);
				sb.Append(", ").Append(Delay[i]);
				sb.Append(", ").Append(DelaySpread[i]);
				sb.Append(", ").Append(AggrMinusPeak[i]);
				sb.Append(", ").Append(PeakEc[i]);
				sb.Append(", ").Append(SINR[i]);
				sb.Append(", ").Append(AggrSINR[i]);
			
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
		
	}//end class CdmaPilotTopNListMultipathFrame
}//end namespace ELVINIX.Frames
