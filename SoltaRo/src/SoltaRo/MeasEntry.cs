using AnalysisDLL;

namespace SoltaRo
{
    internal class MeasEntry
    {
        public int driverId;
        public Measurements measurementType;
        public int sequenceNumber;
        public int prevFrameType;

        public MeasEntry(int inDriverId, Measurements inMeasurementType)
        {
            driverId = inDriverId;
            measurementType = inMeasurementType;
            sequenceNumber = 0;
            prevFrameType = -1; // No frames sent yet
        }

        /// <summary>
        /// Starts a new sequence number whenever the frame type does not rise above the previous
        /// one. Types 0,1,2,0,1 give 0,0,0,1,1.
        /// </summary>
        public int getSequenceNumber(int frameType)
        {
            // The initial -1 keeps the very first frame at number 0.
            if (frameType <= prevFrameType)
            {
                sequenceNumber++;
            }
            prevFrameType = frameType;
            return sequenceNumber;
        }
    }
}
