/*
 * Decodes an LTE all-channels scan: a double start, a float span, a 16-bit count N and N float
 * values. The two-argument constructor leaves every field at its default, so ToString then prints
 * only the start, span and N.
 */
using System;
using System.Text;

namespace ELVINIX.Frames
{
    public class LTEAllChannelFrame : FrameBase
    {
        public double Start;
        public float Span = 0.0f;
        public Int16 N = 0;
        public float[] AllChannelArray;

        public LTEAllChannelFrame(int DriverId, int MeasurementId, byte[] Data) : base(DriverId, MeasurementId, Data)
		{
			try
			{
				Start = rdr.ReadDouble();
				Span = rdr.ReadSingle();
				N = rdr.ReadInt16();
				AllChannelArray = new float[(int) N];
				for (int i = 0; i < N; i++)
				{
					AllChannelArray[i] = rdr.ReadSingle();
				}
			}
			catch(Exception)
			{
			}
		}

        public LTEAllChannelFrame(int driverId, int measurementId)
            : base(driverId, measurementId)
        {
        }
        
        #region IFRAME Members
		
		public override FramesType FrameType
		{
			get{return FramesType.FRAME_LTE_ALL_CHANNELS; }
		}

		#endregion

		/// <summary>
		/// The output is start, span, N and then the values, each preceded by ", "; for N = 2 with
		/// values -90 and -95, it ends in ", 2, -90, -95".
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder(100);

			sb.Append(Start);
			sb.Append(", ").Append(Span);
			sb.Append(", ").Append(N);

			for (int i = 0; i < N; i++)
			{
				sb.Append(", ").Append(AllChannelArray[i]);
			}
			
			return sb.ToString();
		}
    }//end LTEAllCHannelFrame
}//end namespace ELVINIX.Frames
