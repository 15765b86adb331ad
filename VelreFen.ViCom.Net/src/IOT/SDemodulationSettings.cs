/*
 * Groups the IoT demodulation settings: a threshold, a front-end mask, and the requests sent at
 * measurement start.
 */
namespace VelreFen.ViCom.Net.IOT
{
    public class SDemodulationSettings
    {
        public short sSINRThresholdDB100;
        public uint dwFrontEndSelectionMask;
        public SDemodRequests sStartMeasurementRequests;

        public SDemodulationSettings()
        {
            sStartMeasurementRequests = new SDemodRequests();
            sSINRThresholdDB100 = 0;
            // The default mask of 1 sets only bit 0.
            dwFrontEndSelectionMask = 1;
        }
    }
}
