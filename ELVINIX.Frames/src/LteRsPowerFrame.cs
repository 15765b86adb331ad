/*
 * Holds LTE reference-signal powers for a frame type chosen by the caller. The constructor only
 * creates an empty list with room for 100 entries, and callers add to the public LtePowerList.
 * ToString prints the frame type and then each power with three decimals.
 */
using System.Collections.Generic;
using System.Text;

namespace ELVINIX.Frames
{
    public class LteRsPowerFrame : FrameBase
    {
        private readonly FramesType _frameType;

        public List<float> LtePowerList;

        public LteRsPowerFrame(int DriverId, int MeasurementId, FramesType frameType)
            : base(DriverId, MeasurementId)
        {
            _frameType = frameType;
            LtePowerList = new List<float>(100);
        }

        #region IFRAME Members
        public override FramesType FrameType
        {
            get
            {
                return _frameType;
            }
        }
        #endregion

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(200);

            sb.Append(_frameType + ", ");

            foreach (float power in LtePowerList)
                sb.Append(", ").Append(power.ToString("0.000"));
            return sb.ToString();
        }
    }
}
