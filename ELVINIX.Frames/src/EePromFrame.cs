/*
 * Frame tagged as an EEPROM read, whose Data array stays null until a caller assigns it.
 */
namespace ELVINIX.Frames
{
    public class EePromFrame : FrameBase
    {
        public byte[] Data;

        public EePromFrame(int DriverId, int MeasurementId) : base(DriverId, MeasurementId) { }
        public override FramesType FrameType
        {
            get { return FramesType.FRAME_EEPROM_READ; }
        }
    }
}
