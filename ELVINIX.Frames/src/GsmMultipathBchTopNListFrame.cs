/*
 * Decodes a list of GSM channels, each with a carrier-to-interference value, a multipath count,
 * and 24 power and 24 delay samples, and serves whatever frame type the caller passes in
 * frameType. After a 16-bit channel count, each channel takes 206 bytes: an 8-byte double, a
 * 4-byte float, a 2-byte count and 48 floats. The samples of all channels go into two flat arrays,
 * 24 per channel, in channel order.
 */
using System;
using System.Text;
using System.Collections;

namespace ELVINIX.Frames
{
    public class GsmMultipathBchTopNListFrame : FrameBase
    {
        private readonly FramesType _frameType;
        public short NumChannel;
        public double[] Channel;
        public float[] C2I;
        public int[] NumMultipath;
        public float[] MultiPathPower;
        public float[] MultiPathDelay;

        public GsmMultipathBchTopNListFrame( int DriverId, int MeasurementId, byte[] Data, FramesType frameType)
: base(DriverId, MeasurementId, Data)
        {
            _frameType = frameType;

            try
            {
                this.NumChannel = rdr.ReadInt16();

                this.Channel = new double[NumChannel];
                this.C2I = new float[NumChannel];
                // NumMultipath is read as a 16-bit value and widened to int.
                this.NumMultipath =new int[NumChannel];

                // These lists grow across all channels, so with 3 channels each ends up holding 72
                // floats, and channel 2's samples sit at indices 48 to 71.
                ArrayList alPower = new ArrayList();
                ArrayList alDelay = new ArrayList();

                for (int i = 0; i < NumChannel; i++)
                {
                    this.Channel[i] = rdr.ReadDouble();
                    this.C2I[i] = rdr.ReadSingle();
                    this.NumMultipath[i] = rdr.ReadInt16();

                    // Exactly 24 power samples are read for each channel, whatever NumMultipath
                    // says, and all 24 power values come before the 24 delays.
                    for (int j = 0; j < 24; j++)
                    {
                        alPower.Add(rdr.ReadSingle());
                    }
                    for (int j = 0; j < 24; j++)
                    {
                        alDelay.Add(rdr.ReadSingle());
                    }
                }

                this.MultiPathPower = (float[])alPower.ToArray(typeof(float));
                this.MultiPathDelay = (float[])alDelay.ToArray(typeof(float));
            }
            catch (Exception)
            {
                // A record cut short leaves the power and delay arrays unmade, so no channel is
                // kept.
                this.NumChannel = 0;
            }
        }

        /// <summary>
        /// Leaves every array null and NumChannel at 0, so ToString writes just "0".
        /// </summary>
        public GsmMultipathBchTopNListFrame(int DriverId, int MeasurementId, FramesType frameType)
            : base(DriverId, MeasurementId)
        {
            _frameType = frameType;
        }

        /// <summary>
        /// For each channel, this writes the first power and delay of that channel, at index i*24
        /// of the flat arrays.
        /// </summary>
        public override string ToString()
        {
            StringBuilder  frameStr = new StringBuilder();
            // The count leads the text with no comma in front of it.
            frameStr.Append(this.NumChannel);

            for (int i = 0; i < NumChannel; i++)
            {
                frameStr.Append(",");
                frameStr.Append(this.Channel[i]);
                frameStr.Append(",");
                frameStr.Append(this.C2I[i]);
                frameStr.Append(",");
                frameStr.Append(this.NumMultipath[i]);
                frameStr.Append(",");
                frameStr.Append(this.MultiPathPower[i * 24]);
                frameStr.Append(",");
                frameStr.Append(this.MultiPathDelay[i * 24]);
            }

            return frameStr.ToString();
        }

        public override FramesType FrameType
        {
            get { return _frameType; }
        }
    }
}
