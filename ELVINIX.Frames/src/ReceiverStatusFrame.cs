/*
 * Holds receiver and GPS status, either decoded from a 29-byte payload or built as a pseudo frame.
 * Mode tells which: 1 after a full decode, 2 for a pseudo frame, and 0 when the payload ran short.
 * Both constructors pass MeasurementId as the driver id as well.
 */
namespace ELVINIX.Frames
{
    public class ReceiverStatusFrame : FrameBase
    {

        public sbyte GpsAntennaStatus;
        public sbyte FrequencyLock;
        public sbyte OscLock;
        public float Temperature;

        public sbyte GpsFix;
        public float GpsPdop;
        public float GpsHdop;
        public float GpsVdop;
        public float GpsTdop;
        public sbyte GpsSatellites;


        public int DeviceId;
        public int Mode;
        public int Dac;
        public int GainState;
        public float PercentComplete;


        public ReceiverStatusFrame(int MeasurementId, byte[] Data) : base (MeasurementId, MeasurementId, Data)
        {
            try
            {
                this.DeviceId = MeasurementId;  // Binary version is not empowered to read this
                this.GpsAntennaStatus = rdr.ReadSByte();
                this.FrequencyLock = rdr.ReadSByte();

                this.OscLock = rdr.ReadSByte();
                this.Temperature = rdr.ReadSingle();
                this.GpsFix = rdr.ReadSByte();
                this.GpsPdop = rdr.ReadSingle();
                this.GpsHdop = rdr.ReadSingle();
                this.GpsVdop = rdr.ReadSingle();
                this.GpsTdop = rdr.ReadSingle();
                this.GpsSatellites = rdr.ReadSByte();
                this.PercentComplete = rdr.ReadSingle();

                // Mode is set only after the last read succeeds, so a truncated payload leaves it
                // at 0 while the earlier fields are filled.
                Mode = 1;
            }
            catch (System.Exception)
            {
            }
        }

        // Creates a pseudo frame
        public ReceiverStatusFrame(int MeasurementId)
            : base(MeasurementId, MeasurementId)
        {
            // Only FrequencyLock and Mode are set here, and every other field stays 0; neither
            // constructor sets Dac or GainState.
            this.FrequencyLock = -1;
            Mode = 2;
        }

        // Override class specific properties
        public override FramesType FrameType { get { return FramesType.FRAME_RECEIVER_STATUS; } }
    }
}
