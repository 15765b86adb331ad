namespace VelreFen.ViCom.Net.RFSCAN
{
    /**************************************************************************************
    CLASS
        SChannelFilter

    DESCRIPTION
        Input parameter to SViComRFPowerScanInterface::SetChannelFilter
    NOTE
        Note that the default of this parameter is defined by DEFAULTS not by member initialization.
    **************************************************************************************/
    public class SChannelFilter
    {
        /// <summary>
        /// Valid spacing is 1 kHz to 10 MHz, with 2 to 3000 interpolating points.
        /// </summary>
        static readonly public uint dwMinFrequencySpacingInHz = 1000;
        static readonly public uint dwMaxFrequencySpacingInHz = 10000000;
        static readonly public uint dwMinCountOfInterpolatingPoints = 2;
        static readonly public uint dwMaxCountOfInterpolatingPoints = 3000;
        /// <summary>
        /// Valid power scaling values run from 0 to 2.
        /// </summary>
        static readonly public uint dwMinPowerScaling = 0;
        static readonly public uint dwMaxPowerScaling = 2; // range 0...2
        /// <summary>
        /// Valid channel bandwidth is 100 kHz to 100 MHz.
        /// </summary>
        static readonly public uint dwMinBandwidthInHz = 100000;
        static readonly public uint dwMaxBandwidthInHz = 100000000;

        /// <summary>
        /// Members are left at type defaults, so fPositiveLobePowerScaling is null until the caller
        /// sets it.
        /// </summary>
        public SChannelFilter()
        {
        }

        public ushort wFilterTag;
        public double dFrequencySpacingInHz;
        public uint dwCountOfInterpolatingPoints;
        public float[] fPositiveLobePowerScaling;
    }
}
