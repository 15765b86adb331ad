using System;
using System.Text;

using VelreFen.ViCom.Net.IOT;
using VelreFen.Tools.Misc;

namespace VelreFen.ViCom.Net.IOT
{
    public partial class SMeasResult
    {
        public partial class SSignals
		{
            /// <summary>
            /// Power, RSSI and CINR of one synchronisation signal measurement. Any field equal to
            /// -1000 means that value is missing and must not be averaged or compared like a real
            /// reading.
            /// </summary>
            public class SSyncSignal
            {
                /// <summary>
                /// Each of the three values goes on its own line preceded by CRLF. The -1000 marker
                /// is printed as a plain number.
                /// </summary>
                public override String ToString()
                {
                    StringBuilder sConverter = new StringBuilder();

                    sConverter.Append("\r\n");
                    sConverter.Append("fNsssPowerInDBm: " + fNsssPowerInDBm);
                    sConverter.Append("\r\n");
                    sConverter.Append("fNrssiInDBm: " + fNrssiInDBm);
                    sConverter.Append("\r\n");
                    sConverter.Append("fNsssCinrInDB: " + fNsssCinrInDB);                                       
                    return sConverter.ToString();
                }
                /// <summary>
                // Narrow band synchronisation signal power measured in dBm,
                // the measurement bandwidth depends on the last signalled parameters related to measurement channel bandwidth,
                // dedicated measurement bandwidth, measurement directivity, selectivity,
                // and results reported (sectorized measurements, MIMO receiving antenna processing, ...)
                // fNsssPowerInDBm = -1000 means value can´t be calculated
                /// </summary>
                public float fNsssPowerInDBm;
                /// <summary>
                // Received signal strength indicator in dBm, the measurement bandwidth depends on the last signalled parameters related to measurement
                // channel bandwidth, dedicated measurement bandwidth, measurement directivity, selectivity, and results reported (sectorized measurements, MIMO receiving antenna processing, ...). Wideband power envelope measurement in OFDM symbols related to the synchronisation signals.
                // If synchronisation signal transmission and reception is not shorten than the OFDM symbol length contributions from multiple OFDM symbols are added.
                // For FDD depending on relative location of sychronisation signal and dedicated measurement bandwidth may include contribution from adjacent frequency
                // fNrssiInDBm = -1000 means value can´t be calculated
                /// </summary>
                public float fNrssiInDBm;
                /// <summary>
                // Narrow band synchronisation signal carrier/noise+interference power ratio
                // some additional remarks the FRSRP-measurement are given above.
                // fNsssCinrInDB = -1000 means value can´t be calculated
                /// </summary>
                public float fNsssCinrInDB;
            }
        }
    }
}
