/*
 * Combines the receiver index, result buffer depth, channel settings and demodulation settings
 * into one IoT configuration object.
 */
namespace VelreFen.ViCom.Net.IOT
{
    public class SSettings
    {
        public uint dwReceiverIndex;
        public SResultBufferDepth ResultBufferDepth;
        public SChannelSettings ChannelSettings;
        public SDemodulationSettings DemodulationSettings;

        /// <summary>
        /// The nested objects are created up front, so callers can set their fields without null
        /// checks. The frequency table inside ChannelSettings still starts as null.
        /// </summary>
        public SSettings()
        {
            ResultBufferDepth = new SResultBufferDepth();
            ChannelSettings = new SChannelSettings();
            DemodulationSettings = new SDemodulationSettings();
        }
    }
}
