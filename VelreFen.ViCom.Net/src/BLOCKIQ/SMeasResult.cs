/*
 * Holds one block-IQ measurement result in managed form: a PC timestamp, a filter response with
 * its transfer function, an I/Q data block with its samples and a list of measurement rates. Each
 * type prints itself as text, one labelled value per line, with each line led by "\r\n". The outer
 * ToString does not call the nested ToString methods. It repeats their fields with a path prefix
 * such as "pIqData->", so a change to a nested printout must be made in both places.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace VelreFen.ViCom.Net.BLOCKIQ
{
	/// <summary>
	/// Fields are public and set by other code; nothing here checks that a sample count matches the
	/// array it describes.
	/// </summary>
	public class SMeasResult
    {
        public uint dwPcTimeStampInMs;
        public SFilterResponse pFilterResponse;
        public SIqData pIqData;
        public List<SMeasurementRate> ListMeasurementRates;

        /// <summary>
        /// Holds a transfer function array plus its spacing, periodic flag and sample count; the
        /// printers read the count, not the array length.
        /// </summary>
        public class SFilterResponse
        {
            public double dFrequencySpacingInHz;
            public bool bIsPeriodic;
            public uint dwCountOfSamples;
            public SComplexLong[] pTransferFunction;

            /// <summary>
            /// Output starts with a line break, then the three header values, then two lines per
            /// entry. With a count of 2 this gives 3 + 4 = 7 lines: the header, then the real and
            /// imaginary parts of entries 0 and 1.
            /// </summary>
            public override string ToString()
            {
                StringBuilder bld = new StringBuilder();

                bld.Append("\r\n");
                bld.Append("dFrequencySpacingInHz: " + dFrequencySpacingInHz);
                bld.Append("\r\n");
                bld.Append("bIsPeriodic: " + bIsPeriodic);
                bld.Append("\r\n");
                bld.Append("dwCountOfSamples: " + dwCountOfSamples);
                // Every entry up to the count is printed. The array must hold at least that many
                // elements or indexing throws.
                for (uint i = 0; i < dwCountOfSamples; i++)
                {
                    bld.Append("\r\n");
                    bld.Append("pTransferFunction[" + i + "]->lRe: " + pTransferFunction[i].lRe);
                    bld.Append("\r\n");
                    bld.Append("pTransferFunction[" + i + "]->lIm: " + pTransferFunction[i].lIm);
                }

                return bld.ToString();
            }
        }
        /// <summary>
        /// Holds an I/Q block with device time, overflow flag, actual rate, gain and samples. As in
        /// the filter response, dwCountOfSamples, not the length of pIqSamples, decides how many
        /// samples are printed.
        /// </summary>
        public class SIqData
        {
            public ulong u64DeviceTimeInNs;
            public bool bOverflow;
            public double dActualSamplingRateInHz;
            public double dIqGainInDB;
            public uint dwCountOfSamples;
            public SComplex[] pIqSamples;

            /// <summary>
            /// Prints the I/Q block header and every sample, one value per line.
            /// </summary>
            public override string ToString()
            {
                StringBuilder bld = new StringBuilder();

                bld.Append("\r\n");
                bld.Append("u64DeviceTimeInNs: " + u64DeviceTimeInNs);
                bld.Append("\r\n");
                bld.Append("bOverflow: " + bOverflow);
                bld.Append("\r\n");
                bld.Append("dActualSamplingRateInHz: " + dActualSamplingRateInHz);
                bld.Append("\r\n");
                bld.Append("dIqGainInDB: " + dIqGainInDB);
                bld.Append("\r\n");
                bld.Append("dwCountOfSamples: " + dwCountOfSamples);
                // Every entry up to the count, as in the filter response. A null pIqSamples with
                // a nonzero count throws here.
                for (uint i = 0; i < dwCountOfSamples; i++)
                {
                    bld.Append("\r\n");
                    bld.Append("pIqSamples[" + i + "]->fRe: " + pIqSamples[i].fRe);
                    bld.Append("\r\n");
                    bld.Append("pIqSamples[" + i + "]->fIm: " + pIqSamples[i].fIm);
                }

                return bld.ToString();
            }
        }

        /// <summary>
        /// Every nested reference starts as an empty object, so a new result prints its headers
        /// with counts of zero and no rate lines. The arrays themselves stay null, which causes no
        /// error only while the counts are zero.
        /// </summary>
        public SMeasResult()
        {
            pFilterResponse = new SFilterResponse();
            pIqData = new SIqData();
            ListMeasurementRates = new List<SMeasurementRate>();
        }
        /// <summary>
        /// Prints the timestamp, then each section whose object is not null, with every field
        /// prefixed by its path, as in "pIqData-&gt;pIqSamples[3]-&gt;fIm: ". A section set to null
        /// is skipped whole rather than throwing.
        /// </summary>
        public override string ToString()
        {
            StringBuilder bld = new StringBuilder();

            bld.Append("\r\n");
            bld.Append("dwPcTimeStampInMs: " + dwPcTimeStampInMs);
            if (this.pFilterResponse != null)
            {
                bld.Append("\r\n");
                bld.Append("pFilterResponse->dFrequencySpacingInHz: " + this.pFilterResponse.dFrequencySpacingInHz);
                bld.Append("\r\n");
                bld.Append("pFilterResponse->bIsPeriodic: " + this.pFilterResponse.bIsPeriodic);
                bld.Append("\r\n");
                bld.Append("pFilterResponse->dwCountOfSamples: " + this.pFilterResponse.dwCountOfSamples);
                // The count field, not the array length, bounds the loop, so a count larger than
                // the array length throws.
                for (uint i = 0; i < this.pFilterResponse.dwCountOfSamples; i++)
                {
                    bld.Append("\r\n");
                    bld.Append("pFilterResponse->pTransferFunction[" + i + "]->lRe: " + this.pFilterResponse.pTransferFunction[i].lRe);
                    bld.Append("\r\n");
                    bld.Append("pFilterResponse->pTransferFunction[" + i + "]->lIm: " + this.pFilterResponse.pTransferFunction[i].lIm);
                }
            }
            if (this.pIqData != null)
            {
                bld.Append("\r\n");
                bld.Append("pIqData->u64DeviceTimeInNs: " + this.pIqData.u64DeviceTimeInNs);
                bld.Append("\r\n");
                bld.Append("pIqData->bOverflow: " + this.pIqData.bOverflow);
                bld.Append("\r\n");
                bld.Append("pIqData->dActualSamplingRateInHz: " + this.pIqData.dActualSamplingRateInHz);
                bld.Append("\r\n");
                bld.Append("pIqData->dIqGainInDB: " + this.pIqData.dIqGainInDB);
                bld.Append("\r\n");
                bld.Append("pIqData->dwCountOfSamples: " + this.pIqData.dwCountOfSamples);
                // Uses the same count-bound loop as the filter response; a null sample array with
                // a nonzero count throws here.
                for (uint i = 0; i < this.pIqData.dwCountOfSamples; i++)
                {
                    bld.Append("\r\n");
                    bld.Append("pIqData->pIqSamples[" + i + "]->fRe: " + this.pIqData.pIqSamples[i].fRe);
                    bld.Append("\r\n");
                    bld.Append("pIqData->pIqSamples[" + i + "]->fIm: " + this.pIqData.pIqSamples[i].fIm);
                }
            }
            // Every rate entry is printed, like the sample arrays.
            if (this.ListMeasurementRates != null)
            {
                // Each rate prints five lines, in list order, labelled by its list position.
                for (int i = 0; i < this.ListMeasurementRates.Count; i++)
                {
                    bld.Append("\r\n");
                    bld.Append("ListMeasurementRates[" + i + "]->eMeasRateType: " + this.ListMeasurementRates[i].eMeasRateType);
                    bld.Append("\r\n");
                    bld.Append("ListMeasurementRates[" + i + "]->dwCountOfMeasurements: " + this.ListMeasurementRates[i].dwCountOfMeasurements);
                    bld.Append("\r\n");
                    bld.Append("ListMeasurementRates[" + i + "]->dStartTimeInSec: " + this.ListMeasurementRates[i].dStartTimeInSec);
                    bld.Append("\r\n");
                    bld.Append("ListMeasurementRates[" + i + "]->dEndTimeInSec: " + this.ListMeasurementRates[i].dEndTimeInSec);
                    bld.Append("\r\n");
                    bld.Append("ListMeasurementRates[" + i + "]->dwMeasRateInMilliHz: " + this.ListMeasurementRates[i].dwMeasRateInMilliHz);
                }
            }

            return bld.ToString();
        }
    }
}
