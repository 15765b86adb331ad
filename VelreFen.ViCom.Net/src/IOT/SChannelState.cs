/*
 * Holds the state of one IoT channel: its index, whether it is enabled, and an average rate.
 */
namespace VelreFen.ViCom.Net.IOT
{
    public class SChannelState
    {
        public uint dwChannelIndex;
        public bool bIsEnabled;
        public double dAvgBlockCountInHz;

        public SChannelState()
        {
            // The index starts at the invalid marker rather than 0, so an unset channel is not
            // mistaken for channel 0.
            dwChannelIndex = SDefs.INVALID_DWORD_VALUE;
            bIsEnabled = false;
            dAvgBlockCountInHz = 0.0;
        }
    }
}
