/*
 * Holds one scanner measurement result: a PC time stamp, an overflow flag, a spectrum block, a
 * marker block and two lists of rate records. The constructor creates both blocks and both lists
 * empty, so a new result can be filled in without null checks, but the blocks' arrays stay null
 * until they are set. ToString builds a text dump with each value on its own line beginning with
 * CRLF and skips any member that is null. The nested result classes give the same dump for their
 * own fields.
 */
namespace VelreFen.ViCom.Net.RFPOWERSCAN
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    
    /**************************************************************************************
    CLASS
        SMeasResult

    DESCRIPTION
        See ICViComDataProcessor::OnScannerDataMeasured
    **************************************************************************************/
    public class SMeasResult
    {
        public SMeasResult()
        {
            // The new blocks have dwCount 0, so ToString never indexes their still-null arrays.
            pSpectrumResult = new SSpectrumResult();
            pMarkerResult = new SMarkerResult();
            ListMeasurementRates = new List<SMeasurementRate>();
            ListOfReportingRates = new List<SMeasurementRate>();
        }
        public uint dwPcTimeStampInMs;
        public byte bOverflow;
        public SSpectrumResult pSpectrumResult;
        public SMarkerResult pMarkerResult;
        public List<SMeasurementRate> ListMeasurementRates;
        public List<SMeasurementRate> ListOfReportingRates;
    
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("\r\n");
            // The output starts with a line break, so the first line of a dump is empty.
            sb.Append("dwPcTimeStampInMs: " + dwPcTimeStampInMs);
            sb.Append("\r\n");
            sb.Append("bOverflow: " + bOverflow);
            
            if (pSpectrumResult != null)
            {
                sb.Append("\r\n");
                sb.Append("pSpectrumResult->dwCount: " + pSpectrumResult.dwCount);
                uint i;
                // The loop trusts dwCount, not the array length, so the array must hold at least
                // dwCount entries. For example, dwCount 2 with values -50 and -61.5 adds the lines
                // "pSpectrumResult->pfSpectrumValuesInDBm[0]: -50" and "...[1]: -61.5".
                for (i = 0; i < pSpectrumResult.dwCount; i++)
                {
                    sb.Append("\r\n");
                    // Concatenating a float formats it with the current culture, so the decimal
                    // separator can be a comma on some systems.
                    sb.Append("pSpectrumResult->pfSpectrumValuesInDBm[" + i + "]: " + pSpectrumResult.pfSpectrumValuesInDBm[i]);
                }
            }

            if (pMarkerResult != null)
            {
                sb.Append("\r\n");
                sb.Append("pMarkerResult->dwCount: " + pMarkerResult.dwCount);
                sb.Append("\r\n");
                // The marker frequency is printed even when dwCount is 0 and no marker values
                // follow.
                sb.Append("pMarkerResult->dMarkerFrequencyInHz: " + pMarkerResult.dMarkerFrequencyInHz);

                uint i;
                for (i = 0; i < pMarkerResult.dwCount; i++)
                {
                    sb.Append("\r\n");
                    sb.Append("pMarkerResult->pfMarkerValuesInDBm[" + i + "]: " + pMarkerResult.pfMarkerValuesInDBm[i]);
                }
            }
            
            if (ListMeasurementRates != null)
            {
                int j = 0;
                // Each entry adds five lines, all prefixed with its index, and an empty list adds
                // nothing.
                for (j = 0; j < ListMeasurementRates.Count; j++)
                {
                    sb.Append("\r\n");
                    string strMeasRateType = ListMeasurementRates[j].eMeasRateType.ToString();
                    sb.Append("ListMeasurementRates[" + j + "]->eMeasRateType: " + strMeasRateType);
                    sb.Append("\r\n");
                    sb.Append("ListMeasurementRates[" + j + "]->dwCountOfMeasurements: " + ListMeasurementRates[j].dwCountOfMeasurements);
                    sb.Append("\r\n");
                    sb.Append("ListMeasurementRates[" + j + "]->dStartTimeInSec: " + ListMeasurementRates[j].dStartTimeInSec);
                    sb.Append("\r\n");
                    sb.Append("ListMeasurementRates[" + j + "]->dEndTimeInSec: " + ListMeasurementRates[j].dEndTimeInSec);
                    sb.Append("\r\n");
                    sb.Append("ListMeasurementRates[" + j + "]->dwMeasRateInMilliHz: " + ListMeasurementRates[j].dwMeasRateInMilliHz);
                }
            }

            if (ListOfReportingRates != null)
            {
                int k = 0;
                // Uses the same five-line layout as the measurement rates but with the
                // ListOfReportingRates prefix, so the two lists stay apart in the dump.
                for (k = 0; k < ListOfReportingRates.Count; k++)
                {
                    sb.Append("\r\n");
                    string strMeasRateType = ListOfReportingRates[k].eMeasRateType.ToString();
                    sb.Append("ListOfReportingRates[" + k + "]->eMeasRateType: " + strMeasRateType);
                    sb.Append("\r\n");
                    sb.Append("ListOfReportingRates[" + k + "]->dwCountOfMeasurements: " + ListOfReportingRates[k].dwCountOfMeasurements);
                    sb.Append("\r\n");
                    sb.Append("ListOfReportingRates[" + k + "]->dStartTimeInSec: " + ListOfReportingRates[k].dStartTimeInSec);
                    sb.Append("\r\n");
                    sb.Append("ListOfReportingRates[" + k + "]->dEndTimeInSec: " + ListOfReportingRates[k].dEndTimeInSec);
                    sb.Append("\r\n");
                    sb.Append("ListOfReportingRates[" + k + "]->dwMeasRateInMilliHz: " + ListOfReportingRates[k].dwMeasRateInMilliHz);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// dwCount and the array are set separately, and ToString relies on dwCount.
        /// </summary>
        public class SSpectrumResult
        {
            public uint dwCount;
            // Array of dwCount powers in dBm
            public float[] pfSpectrumValuesInDBm;

            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("\r\n");
                sb.Append("dwCount: " + dwCount);
                uint i;
                // With dwCount 0 the array is never read, so a null array is printed without
                // error.
                for (i = 0; i < dwCount; i++)
                {
                    sb.Append("\r\n");
                    sb.Append("pfSpectrumValuesInDBm[" + i + "]: " + pfSpectrumValuesInDBm[i]);
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Holds the marker frequency and its dwCount power values. The frequency is printed
        /// whatever dwCount is.
        /// </summary>
        public class SMarkerResult
        {
            public uint dwCount;
            public double dMarkerFrequencyInHz;
            // Array of dwCount powers in dBm. Valid only if dwCount is positive.
            public float[] pfMarkerValuesInDBm;

            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("\r\n");
                sb.Append("dwCount: " + dwCount);
                sb.Append("\r\n");
                sb.Append("dMarkerFrequencyInHz: " + dMarkerFrequencyInHz);

                uint i;
                // Indexes by dwCount, so the array must hold at least dwCount entries when dwCount
                // is positive.
                for (i = 0; i < dwCount; i++)
                {
                    sb.Append("\r\n");
                    sb.Append("pfMarkerValuesInDBm[" + i + "]: " + pfMarkerValuesInDBm[i]);
                }

                return sb.ToString();
            }
        }
    }
}
