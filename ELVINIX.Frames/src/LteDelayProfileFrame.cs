/*
 * Builds an LTE delay profile from a list of 32-bit words rather than a byte payload. Each word
 * becomes one float power, read in sequence through a WordConverter, and N is the word count.
 * Channel is never set here, so it stays 0 in ToString.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ELVINIX.Common;

namespace ELVINIX.Frames
{
    public class LteDelayProfileFrame : FrameBase
    {
        public Int16 N = 0;
        public double Channel = 0.0f;
        public List<float> Power;

        public LteDelayProfileFrame(int driverId, int measurementId, List<UInt32> data)
            : base(driverId, measurementId)
        {
            // The count is cast to Int16, so a list longer than 32767 words does not fit in N.
            N = (Int16)data.Count;
            Power = new List<float>(N);
            WordConverter f = new WordConverter(data);
            for (int i = 0; i < N; i++)
                Power.Add(f.getFloat());
        }

        #region IFRAME Members
        public override FramesType FrameType
        {
            get { return FramesType.FRAME_LTE_DELAY_PROFILE; }
        }
        #endregion

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(200);

            sb.Append(Channel);
            sb.Append(", ").Append(N);

            for (int i = 0; i < N; i++)
            {
                sb.Append(", ").Append(Power[i]);
            }

            return sb.ToString();
        }
    }
}
