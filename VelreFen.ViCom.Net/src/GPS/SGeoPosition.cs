/*
 * Holds a UTC date and time split into parts, and a geographic position with time values. All
 * numeric position and time fields start at INVALID_VALUE, a marker that readers compare against.
 */
namespace VelreFen.ViCom.Net.GPS
{
    public class DateTimeUtc
    {
        public ushort year;

        public ushort month;

        public ushort day;

        public ushort hour;

        public ushort minute;

        public double second;

        public long secondsSinceEpoch;
    }

    public class SGeoPosition
    {
        public static readonly int INVALID_VALUE = -99999;

        public double dLatitude;

        public double dLongitude;

        public double dAltitude;

        public double dTime;

        public double dGnssTime;

        public double iLeapSeconds;

        public bool bTimeValid;

        public DateTimeUtc dateAndTimeInUtc;

        /// <summary>
        /// The nested date object is created with every field zero. bTimeValid starts false,
        /// separately from the numeric markers.
        /// </summary>
        public SGeoPosition()
        {
            this.dateAndTimeInUtc = new DateTimeUtc();
            this.dLongitude = INVALID_VALUE;
            this.dLatitude = INVALID_VALUE;
            this.dAltitude = INVALID_VALUE;
            this.dTime = INVALID_VALUE;
            this.dGnssTime = INVALID_VALUE;
            this.iLeapSeconds = INVALID_VALUE;
            this.bTimeValid = false;
        }
    }
}
