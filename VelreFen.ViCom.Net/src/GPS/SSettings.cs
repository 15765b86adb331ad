/*
 * Top-level GPS settings: a receiver index, a result buffer depth and device settings. The
 * constructor creates both nested objects, so neither is null.
 */
namespace VelreFen.ViCom.Net.GPS
{
    public class SSettings
    {
        public uint dwReceiverIndex;

        public SResultBufferDepth ResultBufferDepth;

        public SGPSDeviceSettings GpsDeviceSettings;

        public SSettings()
        {
            this.ResultBufferDepth = new SResultBufferDepth();
            this.GpsDeviceSettings = new SGPSDeviceSettings();
        }
    }
}
