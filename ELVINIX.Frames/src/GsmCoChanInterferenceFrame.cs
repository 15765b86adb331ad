/*
 * Decodes a GSM co-channel interference record from a fixed 82-byte payload: a double channel, two
 * status bytes, four power floats, two 16-bit BSIC values, then 13 float SymbolSpread samples. The
 * fields follow the payload's order, so reordering any read shifts every later value.
 */
namespace ELVINIX.Frames
{
    public class GsmCoChanInterferenceFrame : FrameBase
    {
        public double Channel;
        public byte ErrorCode;
        public byte CoChanMask;
        public float CoChanTotalPower;
        public float CoChanPrimaryPower;
        public float CoChanFading;
        public float PrimaryToInterferer;
        public short PrimaryBsic;
        public short SecondaryBsic;
        public float[] SymbolSpread;

        public GsmCoChanInterferenceFrame(int DriverId, int MeasurementId, byte[] Data)
            : base(DriverId, MeasurementId, Data)
        {
            // On a short payload the exception is swallowed: SymbolSpread stays null if the data
            // ends before it, or keeps zeros in its unread slots.
            try
            {
                this.Channel = rdr.ReadDouble();
                this.ErrorCode = rdr.ReadByte();
                this.CoChanMask = rdr.ReadByte();
                this.CoChanTotalPower = rdr.ReadSingle();
                this.CoChanPrimaryPower = rdr.ReadSingle();
                this.CoChanFading = rdr.ReadSingle();
                this.PrimaryToInterferer = rdr.ReadSingle();
                this.PrimaryBsic = rdr.ReadInt16();
                this.SecondaryBsic = rdr.ReadInt16();
                // The 13-sample length is fixed here and is not read from the payload.
                this.SymbolSpread = new float[13];
                for (int i = 0; i < 13; i++)
                {
                    this.SymbolSpread[i] = rdr.ReadSingle();
                }
            }
            catch (System.Exception)
            {
            }
        }

        // Override class specific properties
        public override FramesType FrameType
        {
            get { return FramesType.FRAME_GSM_CO_CHAN_INTERF; }
        }
    }
}
