/*
 * Holds the IoT channel list as a count plus an array of per-frequency settings.
 */
namespace VelreFen.ViCom.Net.IOT
{
    public class SChannelSettings
    {
        public uint dwCount;
        public SFrequencySetting[] pTableOfFrequencySetting;

        public SChannelSettings()
        {
            dwCount = 0;
            pTableOfFrequencySetting = null;
        }
    }
}
