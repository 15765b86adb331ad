/*
 * Decodes a spectrum sweep of Start, Span, the count N and N float samples, laid out in 14 + 4N
 * bytes, so 401 points take 1618 bytes.
 */
namespace ELVINIX.Frames
{
    public class SpectrumFrame : FrameBase
    {
        public double Start;        // 8 bytes
        public float Span;             // 4 bytes
        public short N;         //2 bytes
        public float[] SpectrumArray;  // N * 4 bytes

        public SpectrumFrame(int DriverId, int MeasurementId, byte[] Data) 
            : base(DriverId, MeasurementId, Data)
        {
            try
            {
                this.Start = rdr.ReadDouble();
                this.Span = rdr.ReadSingle();
                this.N = rdr.ReadInt16();
                // A negative N makes this allocation throw, which leaves SpectrumArray null; a
                // payload cut short keeps zeros in the unread slots.
                this.SpectrumArray = new float[N];
                for (int i = 0; i < N; i++)
                {
                    this.SpectrumArray[i] = rdr.ReadSingle();
                }
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Leaves SpectrumArray null and N at 0.
        /// </summary>
        public SpectrumFrame(int DriverId, int MeasurementId) : base(DriverId, MeasurementId) { }
        public override FramesType FrameType
        {
            get { return FramesType.FRAME_SPECTRUM; }
        }
    }
}
