/*
 * Decodes a 13-byte 3G carrier payload made of a state byte, a float error and a double carrier,
 * read in that order. ToString joins the three as "state,error,carrier" with no spaces.
 */
using System;

namespace ELVINIX.Frames
{
    public class ThreeGCarrierFrame :FrameBase
    {
        public byte CarrierFrequencyState;
        public float CarrierError;
        public double Carrier;

        public ThreeGCarrierFrame(int DriverId, int MeasurementId, byte[] Data)
            : base(DriverId, MeasurementId, Data)
        {
            // A short payload's exception is swallowed, leaving any unread fields at 0.
            try
            {
                this.CarrierFrequencyState = rdr.ReadByte();
                this.CarrierError = rdr.ReadSingle();
                this.Carrier = rdr.ReadDouble();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Creates an empty frame whose fields all stay 0.
        /// </summary>
        public ThreeGCarrierFrame(int DriverId, int MeasurementId)
            : base(DriverId, MeasurementId)
        {
        }

        public override FramesType FrameType { get { return FramesType.FRAME_3G_CARRIER; } }

        public override String ToString()
        {
            return (CarrierFrequencyState + "," + CarrierError + "," + Carrier);
        }
    }
}
