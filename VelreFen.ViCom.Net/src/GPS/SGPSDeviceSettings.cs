/*
 * Groups GPS device options: message format, reset mode, GNSS mode, platform model and nested dead
 * reckoning settings.
 */
namespace VelreFen.ViCom.Net.GPS
{
    public class SGPSDeviceSettings
    {
        public GPSMessageFormat.Type enGPSMessageFormat;

        public ResetMode.Type enResetMode;

        public SDeadReckoningSettings deadReckoningSettings;

        public GnssMode.Type enGnssMode;

        public DynamicPlatformModel.Type enDynamicPlatformModel;

        public SGPSDeviceSettings()
        {
            // The nested settings object is created here, so it is never null after construction.
            // UBLOX is chosen explicitly, while NONE, GPS and PORTABLE match their zero defaults.
            this.deadReckoningSettings = new SDeadReckoningSettings();
            this.enGPSMessageFormat = GPSMessageFormat.Type.VICOM_GPS_FORMAT_UBLOX;
            this.enResetMode = ResetMode.Type.NONE;
            this.enGnssMode = GnssMode.Type.GPS;
            this.enDynamicPlatformModel = DynamicPlatformModel.Type.PORTABLE;
        }
    }
}
