/*
 * Decodes a list of channel powers for a frame type chosen by the caller. A 16-bit count N is
 * followed by N pairs of a double frequency and a float power, stored at the same index in the
 * parallel Frequency and Power arrays.
 */
using System;

namespace ELVINIX.Frames
{
	public class ChannelPowerFrame : FrameBase
	{
		public Int16 N = 0;
        public double[] Frequency;
        public float[] Power;


		private readonly FramesType _frameType;
        public ChannelPowerFrame(int driverId, int measurementId, byte[] data, FramesType frameType)
            : base(driverId, measurementId, data)
        {
            _frameType = frameType;
            // A failed read is swallowed. Entries after the failure stay zero, and a negative N
            // leaves both arrays null.
            try
            {
                N = rdr.ReadInt16();
                Frequency = new double[(int)N];
                Power = new float[(int)N];
                for (int i = 0; i < N; i++)
                {
                    Frequency[i] = rdr.ReadDouble();
                    Power[i] = rdr.ReadSingle();
                }
            }
            catch (Exception)
            {
            }
        }

		public ChannelPowerFrame(int driverId, int measurementId, FramesType frameType)
			: base(driverId, measurementId)
		{
			_frameType = frameType;
		}

		#region IFRAME Members

		public override FramesType FrameType
		{
			get { return _frameType; }
		}

		#endregion
	}//end class ChannelPowerFrame
}//end ELVINIX.Frames namespace
