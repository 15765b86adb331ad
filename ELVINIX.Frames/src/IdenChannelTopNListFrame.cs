/*
 * Decodes an iDEN channel top-N list for a frame type chosen by the caller. A 16-bit count N is
 * followed by records of a double channel, a float power, a 16-bit DCC widened to int, a float
 * channel type and a float SqeDe.
 */
using System;

namespace ELVINIX.Frames
{   /// <summary>
    /// Summary description for IDENChannelTopNFrame.
    /// </summary>
    public class IdenChannelTopNListFrame : FrameBase
    {
        readonly FramesType frameType;

        public Int16 N = 0;
        public double[] Channel;
        public float[] Power;
        public int[] Dcc;
        public float[] ChannelType;
        public float[] SqeDe;

        public IdenChannelTopNListFrame(int DriverId, int MeasurementId, byte[] Data, FramesType frameType)
            : base(DriverId, MeasurementId, Data)
        {
            this.frameType = frameType;
            try
            {
                N = rdr.ReadInt16();
                Channel = new double[(int)N];
                Power = new float[(int)N];
                Dcc = new int[(int)N];
                ChannelType = new float[(int)N];
                SqeDe = new float[(int)N];
                // Each record's five values are read together in this order, so the five arrays
                // share index i for one record. A failed read ends the loop and is swallowed,
                // leaving later indexes at zero.
                for (int i = 0; i < N; i++)
                {
                    Channel[i] = rdr.ReadDouble();
                    Power[i] = rdr.ReadSingle();
                    Dcc[i] = rdr.ReadInt16();
                    ChannelType[i] = rdr.ReadSingle();
                    SqeDe[i] = rdr.ReadSingle();
                }
            }
            catch (Exception)
            {
            }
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

    }//end class IdenChannelTopNListFrame
}//end namespace ELVINIX.Frames
