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
            /// Reference signal measurements for one transmit antenna port mask.
            /// </summary>
            public class SReferenceSignal
            {
                /// <summary>
                /// Each field goes on its own line preceded by CRLF, and the antenna mask is
                /// printed as a decimal byte, not as bits.
                /// </summary>
                public override String ToString()
                {
                    StringBuilder sConverter = new StringBuilder();

                    sConverter.Append("\r\n");
                    sConverter.Append("bTxAntennaMask: " + bTxAntennaMask);
                    sConverter.Append("\r\n");
                    sConverter.Append("fNrsrpInDBm: " + fNrsrpInDBm);
                    sConverter.Append("\r\n");
                    sConverter.Append("fNrsrqInDB: " + fNrsrqInDB);
                    sConverter.Append("\r\n");
                    sConverter.Append("fNrsRssiInDBm: " + fNrsRssiInDBm);
                    sConverter.Append("\r\n");
                    sConverter.Append("fNrsCinrInDB: " + fNrsCinrInDB);                                        
                    return sConverter.ToString();
                }
                /// <summary>
                // BTS transmit antenna port mask (MIMO Matrix, bit l set: logical BTS antenna port l is used, l=0..7)
                /// </summary>
                public Byte bTxAntennaMask;
                /// <summary>
                // narrow band reference signal power in dBm is measured in the reference signal OFDM symbols of one slot (symbols 0 and n return n=0)
                // (normal cyclic prefix) at the center of allocated carriers and averaged with the number of contributions.
                // For MIMO measurements the power is separately measured for each transmit antenna and the measured average value returned as array.
                // The measurement bandwidth depends on the last signalled parameters related to measurement channel bandwidth and dedicated measurement bandwidth.
                // If not shorten contributions from first and second OFDM symbols of one slot are added. For FDD estimated power for transmit antennas 2 and 3
                // may include contributions from transmit antenna 0.
                // fNrsrpInDBm = -1000 means value can´t be calculated
                /// </summary>
                public float fNrsrpInDBm;
                /// <summary>
                // mean narrow band reference signal quality N*FRSRP/GUARD_asaRSSI of each of tranmit antennas in dB is calculated as the ratio of fNrsrpInDBm and the GUARD_asaRSSI measurement.
                // GUARD_asaRSSI measurement is described below.
                // The measurement bandwidth depends on the last signalled parameters related to measurement channel bandwidth and dedicated measurement bandwidth.
                // fNrsrqInDB = -1000 means value can´t be calculated
                /// </summary>
                public float fNrsrqInDB;
                /// <summary>
                // Received signal strength indicator in dBm are long term narrow unmodulated carrier measurements located at the center of OFDM bandwidth
                // in GUARD_symbols or OFDM data symbols. GUARD_symbols do not contain any traffic intermediate contributions of adjacent BTS number fNbsToMeasure
                // are filtered away. OFDM data symbols used are not the primary sychronisation signal and secondary synchronisation signal symbols. REFERENCE Signal
                // measurements and UE measurements are removed from the OFDM data symbols as far as that is possible.
                // If it is required contributions from multiple OFDM symbols are added. Depending on relative location of sychronisation signal
                // and dedicated measurement bandwidth first and last carrier measurement may include FDD contribution from adjacent frequency channel and directivity clipping.
                // The long term averaging is more suitable for tracking purposes than synchronised RSSI.
                // fNrsRssiInDBm = -1000 means value can´t be calculated
                /// </summary>
                public float fNrsRssiInDBm;
                /// <summary>
                // mean narrow band reference symbol carrier/noise+interference power ratio (CINR) resolved sectorized in dB,
                // CINR is calculated as the ratio of fNrsrpInDBm and the standard deviation of the measurement samples of fNrsRssiInDBm .
                // (GUARD_asaRSSI). GUARD_symbols do not contain any traffic intermediate contributions of adjacent BTS numbers fNbsToMeasure are filtered away.
                // OFDM data symbols used are not the primary synchronisation signal and secondary synchronisation signal symbols.
                // REFERENCE Signal measurements and UE measurements are removed from the OFDM data symbols as far as that is possible.
                // If it is required contributions from multiple OFDM symbols are added.
                // Depending on relative location of sychronisation signal and dedicated measurement bandwidth first and last carrier measurement may include FDD contribution from adjacent frequency channel and directivity clipping.
                // fNrsCinrInDB = -1000 means value can´t be calculated
                /// </summary>
                public float fNrsCinrInDB;
            }
        }
    }
}
