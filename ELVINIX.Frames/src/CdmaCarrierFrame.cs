/*
 * Parses a CDMA carrier reading from a 14-byte payload in a fixed order: one byte each for OnePps
 * and CarrierFrequencyState, a 4-byte float error, then an 8-byte double carrier.
 */
namespace ELVINIX.Frames
{
    public class CdmaCarrierFrame :FrameBase
    {
        public byte OnePps;
        public byte CarrierFrequencyState;
        public float CarrierError;
        public double Carrier;

        public CdmaCarrierFrame(int DriverId, int MeasurementId, byte[] Data)
            : base(DriverId, MeasurementId, Data)
        {
            // If the payload ends early, the exception is swallowed and any unread fields keep
            // their zero defaults.
            try
            {
                this.OnePps = rdr.ReadByte();
                this.CarrierFrequencyState = rdr.ReadByte();
                this.CarrierError = rdr.ReadSingle();
                this.Carrier = rdr.ReadDouble();
            }
            catch (System.Exception)
            {
            }
        }

        public CdmaCarrierFrame(int DriverId, int MeasurementId)
            : base(DriverId, MeasurementId)
        {
        }

        public override FramesType FrameType { get { return FramesType.FRAME_CDMA_CARRIER; } }
    }
}
