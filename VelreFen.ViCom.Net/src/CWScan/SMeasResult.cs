using System;
using System.Collections.Generic;
using System.Text;

namespace VelreFen.ViCom.Net.CWScan
{
    /// <summary>
    /// Scanner measurement processed result     
    /// </summary>	
    public class SMeasResult
    {
        /// <summary>
        /// Timestamp, represents the milliseconds since the system was started
        /// </summary>
        public UInt32 dwPcTimeStampInMs;

        /// <summary>
        /// List of measured channels
        /// </summary>
        public List<SChannel> ListOfChannels;

        /// <summary>
        /// List of measurement rates
        /// </summary>
        public List<SMeasurementRate> ListMeasurementRates;

        /// <summary>
        /// The constructor.
        /// </summary>
        public SMeasResult()
        {
            // Both lists start empty rather than null, so callers can read Count at once. ToString
            // still checks for null because the fields are public and can be set to null.
            ListOfChannels = new List<SMeasResult.SChannel>();
            ListMeasurementRates = new List<SMeasurementRate>();
        }

        /// <summary>
        /// Returns a string representation of the given object instance.
        /// </summary>
        /// <returns>Dump of the object as string</returns>
        public override String ToString()
        {
            int i;
            StringBuilder szDump = new StringBuilder();

            szDump.Append("\r\n");
            szDump.Append("dwPcTimeStampInMs: " + dwPcTimeStampInMs);

            // The null check runs on a local copy, but the loop body still indexes ListOfChannels
            // directly. Reassigning the field while the dump is running would make those two
            // disagree.
            List<SChannel> l0 = ListOfChannels;
            if (l0 != null)
            {
                // An empty list adds nothing to the dump, so the output is then only the timestamp
                // line.
                for (i = 0; i < l0.Count; i++)
                {
                    szDump.Append("\r\n");
                    szDump.Append("ListOfChannels[" + i + "]->" + "dwChannelIndex: " + ListOfChannels[i].dwChannelIndex);
                    szDump.Append("\r\n");
                    szDump.Append("ListOfChannels[" + i + "]->" + "fPowerInDBm: " + ListOfChannels[i].fPowerInDBm);
                    szDump.Append("\r\n");
                    szDump.Append("ListOfChannels[" + i + "]->" + "bOverflow: " + ListOfChannels[i].bOverflow);
                }
            }

            // This follows the same pattern as the channel dump. The rates come after the
            // channels, each with five lines of "\r\n" plus a field.
            List<SMeasurementRate> l1 = ListMeasurementRates;
            if (l1 != null)
            {
                for (i = 0; i < l1.Count; i++)
                {
                    szDump.Append("\r\n");
                    szDump.Append("ListMeasurementRates[" + i + "]->" + "eMeasRateType: " + ListMeasurementRates[i].eMeasRateType);
                    szDump.Append("\r\n");
                    szDump.Append("ListMeasurementRates[" + i + "]->" + "dwCountOfMeasurements: " + ListMeasurementRates[i].dwCountOfMeasurements);
                    szDump.Append("\r\n");
                    szDump.Append("ListMeasurementRates[" + i + "]->" + "dStartTimeInSec: " + ListMeasurementRates[i].dStartTimeInSec);
                    szDump.Append("\r\n");
                    szDump.Append("ListMeasurementRates[" + i + "]->" + "dEndTimeInSec: " + ListMeasurementRates[i].dEndTimeInSec);
                    szDump.Append("\r\n");
                    szDump.Append("ListMeasurementRates[" + i + "]->" + "dwMeasRateInMilliHz: " + ListMeasurementRates[i].dwMeasRateInMilliHz);
                }
            }

            return szDump.ToString();
        }

        /// <summary>
        /// This is one measured channel. dwChannelIndex is its position among the configured
        /// channels, starting at 0.
        /// </summary>
        public class SChannel
        {
            /// <summary>
            /// Channel index (0..n) 
            /// </summary>
            public UInt32 dwChannelIndex;

            /// <summary>
            /// Power in dBm in Resultion Bandwith configured for measurement
            /// </summary>
            public float fPowerInDBm;

            /// <summary>
            /// True if the receiver was overloaded.
            /// </summary>
            public bool bOverflow;
            /// <summary>
            /// Returns a string representation of the given object instance.
            /// </summary>
            /// <returns>Dump of the object as string</returns>
            public override String ToString()
            {
                StringBuilder szDump = new StringBuilder();

                szDump.Append("\r\n");
                szDump.Append("dwChannelIndex: " + dwChannelIndex);
                szDump.Append("\r\n");
                szDump.Append("fPowerInDBm: " + fPowerInDBm);
                szDump.Append("\r\n");
                szDump.Append("bOverflow: " + bOverflow);

                return szDump.ToString();
            }
        }
    }
}
