using ELVINIX.Schema;

namespace SoltaRo
{
    internal class SuperDuperFlySkinBridge_Private
    {
        public DriverEntry[] drivers;
        /// <summary>
        /// Matches MaxDrivers and MaxMeasurements; the arrays have a fixed length and do not grow
        /// after construction.
        /// </summary>
        public int driverArraySize = 100;

        public MeasEntry[] measurements;
        public int measArraySize = 500;

        public static int MaxMeasurements;
        public static int MaxDrivers;

        public SuperDuperFlySkinBridge_Private()
        {
            drivers = new DriverEntry[driverArraySize];
            measurements = new MeasEntry[measArraySize];
        }

        static SuperDuperFlySkinBridge_Private()
        {
            MaxMeasurements = 500;
            MaxDrivers = 100;
        }
    }
}
