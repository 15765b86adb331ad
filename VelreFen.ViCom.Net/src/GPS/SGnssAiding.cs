/*
 * Carries almanac and ephemeris data per satellite as two lists. Each record stores word arrays
 * together with their element counts.
 */
using System.Collections.Generic;

namespace VelreFen.ViCom.Net.GPS
{
    public class SGnssAiding
    {
        public List<SAlmanac> ListOfAlmanacPerSatellite;

        public List<SEphemeris> ListOfEphemerisPerSatellite;

        public SGnssAiding()
        {
            // Both lists start empty, never null. The count fields are set separately from their
            // arrays, and nothing here keeps them in step.
            this.ListOfAlmanacPerSatellite = new List<SAlmanac>();
            this.ListOfEphemerisPerSatellite = new List<SEphemeris>();
        }

        public class SAlmanac
        {
            public byte bSatId;

            public uint dwWeekNumber;

            public uint dwCountOfAlmanacElements;

            public uint[] pAlmanac;
        }

        public class SEphemeris
        {
            public byte bSatId;

            public uint dwHandover;

            public uint dwCountOfSubFrame1Elements;

            public uint[] pSubFrame1;

            public uint dwCountOfSubFrame2Elements;

            public uint[] pSubFrame2;

            public uint dwCountOfSubFrame3Elements;

            public uint[] pSubFrame3;
        }
    }
}
