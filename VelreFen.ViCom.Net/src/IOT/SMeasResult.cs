/*
 * Holds one IOT measurement result: the channel index, PC and device timestamps, measurement-rate
 * totals, per-cell signal blocks, and one demodulation result. The constructor starts every
 * collection empty and creates a demodulation result, so a new object can be printed straight
 * away. ToString writes a flat text dump in a fixed order: header fields, rates, each signal
 * block, then the demodulation result. Every line starts with CRLF, and nested entries carry paths
 * such as "ListOfSignals[1]->ListOfReferenceSignals[0]->fNrsrpInDBm". The nested blocks are
 * formatted inline instead of through their own ToString overrides.
 */
using System;
using System.Collections.Generic;
using System.Text;

using VelreFen.Tools.Misc;

using VelreFen.ViCom.Net;
using VelreFen.ViCom.Net.IOT;

namespace VelreFen.ViCom.Net.IOT
{
    public partial class SMeasResult
    {
        /// <summary>
        /// A new SDemodResult has dwBitCount 0 and a null pbBitStream, so the bit-stream loop in
        /// ToString does not run on a fresh object.
        /// </summary>
        public SMeasResult()
        {
            ListMeasurementRatesTotal = new List<SMeasurementRate>();            
            ListOfSignals = new List<SSignals>();
            pDemodResult = new SDemodResult();
        }

        /// <summary>
        /// The three header fields are always printed first. Every later block is skipped when its
        /// reference is null, and adds nothing when its list is empty.
        /// </summary>
        public override String ToString()
        {            
            StringBuilder sConverter = new StringBuilder();

            sConverter.Append("\r\n");
            sConverter.Append("dwChannelIndex: " + dwChannelIndex);
            sConverter.Append("\r\n");
            sConverter.Append("dwPcTimeStampInMs: " + dwPcTimeStampInMs);
            sConverter.Append("\r\n");
            sConverter.Append("u64DeviceTimeInNs: " + u64DeviceTimeInNs);
            // Each rate entry adds five lines, all prefixed with "ListMeasurementRatesTotal[i]->".
            if (ListMeasurementRatesTotal != null)
            {

                for (int i = 0; i < ListMeasurementRatesTotal.Count; ++i)
                {
                    {
                        sConverter.Append("\r\n");
                        // The cast makes the concatenation print the enum member's name for
                        // defined values, and the bare number for any other value.
                        sConverter.Append("ListMeasurementRatesTotal[" + i + "]->eMeasRateType: " + (SMeasurementRate.MeasRateType.Type)ListMeasurementRatesTotal[i].eMeasRateType);
                        sConverter.Append("\r\n");
                        sConverter.Append("ListMeasurementRatesTotal[" + i + "]->dwCountOfMeasurements: " + ListMeasurementRatesTotal[i].dwCountOfMeasurements);
                        sConverter.Append("\r\n");
                        sConverter.Append("ListMeasurementRatesTotal[" + i + "]->dStartTimeInSec: " + ListMeasurementRatesTotal[i].dStartTimeInSec);
                        sConverter.Append("\r\n");
                        sConverter.Append("ListMeasurementRatesTotal[" + i + "]->dEndTimeInSec: " + ListMeasurementRatesTotal[i].dEndTimeInSec);
                        sConverter.Append("\r\n");
                        sConverter.Append("ListMeasurementRatesTotal[" + i + "]->dwMeasRateInMilliHz: " + ListMeasurementRatesTotal[i].dwMeasRateInMilliHz);
                    }
                }
            }

            if (ListOfSignals != null)
            {

                // The outer index i selects the signal block and the inner index j the entry
                // within it. Each block writes its primary, secondary and reference lists first,
                // then its four scalar fields. A block with null inner lists still prints its
                // scalars.
                for (int i = 0; i < ListOfSignals.Count; ++i)
                {

                    if (ListOfSignals[i].ListOfPrimarySyncSignals  != null)
		            {

                        for (int j = 0; j < ListOfSignals[i].ListOfPrimarySyncSignals.Count; ++j)
                        {
                            {
                                sConverter.Append("\r\n");

                                sConverter.Append("ListOfSignals[" + i + "]->ListOfPrimarySyncSignals[" + j + "]->fNsssPowerInDBm: " + ListOfSignals[i].ListOfPrimarySyncSignals[j].fNsssPowerInDBm);
                                sConverter.Append("\r\n");
                                sConverter.Append("ListOfSignals[" + i + "]->ListOfPrimarySyncSignals[" + j + "]->fNrssiInDBm: " + ListOfSignals[i].ListOfPrimarySyncSignals[j].fNrssiInDBm);
                                sConverter.Append("\r\n");
                                sConverter.Append("ListOfSignals[" + i + "]->ListOfPrimarySyncSignals[" + j + "]->fNsssCinrInDB: " + ListOfSignals[i].ListOfPrimarySyncSignals[j].fNsssCinrInDB);
                            }
			            }
		            }

                    if (ListOfSignals[i].ListOfSecondarySyncSignals != null)
		            {

		                for (int j = 0; j < ListOfSignals[i].ListOfSecondarySyncSignals.Count; ++j)
                        {
                            {
                                sConverter.Append("\r\n");
                                sConverter.Append("ListOfSignals[" + i + "]->ListOfSecondarySyncSignals[" + j + "]->fNsssPowerInDBm: " + ListOfSignals[i].ListOfSecondarySyncSignals[j].fNsssPowerInDBm);
                                sConverter.Append("\r\n");
                                sConverter.Append("ListOfSignals[" + i + "]->ListOfSecondarySyncSignals[" + j + "]->fNrssiInDBm: " + ListOfSignals[i].ListOfSecondarySyncSignals[j].fNrssiInDBm);
                                sConverter.Append("\r\n");
                                sConverter.Append("ListOfSignals[" + i + "]->ListOfSecondarySyncSignals[" + j + "]->fNsssCinrInDB: " + ListOfSignals[i].ListOfSecondarySyncSignals[j].fNsssCinrInDB);                                
                            }
	                    }
                    }

                    if (ListOfSignals[i].ListOfReferenceSignals != null)
		            {

		                for (int j = 0; j < ListOfSignals[i].ListOfReferenceSignals.Count; ++j)
                        {
                            {
                                sConverter.Append("\r\n");
                                sConverter.Append("ListOfSignals[" + i + "]->ListOfReferenceSignals[" + j + "]->bTxAntennaMask: " + ListOfSignals[i].ListOfReferenceSignals[j].bTxAntennaMask);
                                sConverter.Append("\r\n");
                                sConverter.Append("ListOfSignals[" + i + "]->ListOfReferenceSignals[" + j + "]->fNrsrpInDBm: " + ListOfSignals[i].ListOfReferenceSignals[j].fNrsrpInDBm);
                                sConverter.Append("\r\n");
                                sConverter.Append("ListOfSignals[" + i + "]->ListOfReferenceSignals[" + j + "]->fNrsrqInDB: " + ListOfSignals[i].ListOfReferenceSignals[j].fNrsrqInDB);
                                sConverter.Append("\r\n");
                                sConverter.Append("ListOfSignals[" + i + "]->ListOfReferenceSignals[" + j + "]->fNrsRssiInDBm: " + ListOfSignals[i].ListOfReferenceSignals[j].fNrsRssiInDBm);
                                sConverter.Append("\r\n");
                                sConverter.Append("ListOfSignals[" + i + "]->ListOfReferenceSignals[" + j + "]->fNrsCinrInDB: " + ListOfSignals[i].ListOfReferenceSignals[j].fNrsCinrInDB);                                
                            }
	                    }
                    }

                    // The scalar fields come after the block's lists, matching the order used by
                    // SSignals.ToString.
                    sConverter.Append("\r\n");
                    sConverter.Append("ListOfSignals[" + i + "]->dwScannerBtsIdent: " + ListOfSignals[i].dwScannerBtsIdent);
                    sConverter.Append("\r\n");
                    sConverter.Append("ListOfSignals[" + i + "]->wPhysicalCellId: " + ListOfSignals[i].wPhysicalCellId);
                    sConverter.Append("\r\n");
                    sConverter.Append("ListOfSignals[" + i + "]->dFrameToaOffsetToPpsInSec: " + ListOfSignals[i].dFrameToaOffsetToPpsInSec);
                    sConverter.Append("\r\n");
                    sConverter.Append("ListOfSignals[" + i + "]->dFrameArrivalOffsetToBlockInS: " + ListOfSignals[i].dFrameArrivalOffsetToBlockInS);
                }
            }            

            // pDemodResult can be set to null by callers. When it is, the whole demodulation
            // block, including the bit stream, is left out.
            if (pDemodResult != null)
            {
                sConverter.Append("\r\n");                             
                sConverter.Append("pDemodResult->dwBtsId: " + pDemodResult.dwBtsId);
                sConverter.Append("\r\n");
                sConverter.Append("pDemodResult->dwFirstBtsId: " + pDemodResult.dwFirstBtsId);
                sConverter.Append("\r\n");
                sConverter.Append("pDemodResult->dwStartTimeInMs: " + pDemodResult.dwStartTimeInMs);
                sConverter.Append("\r\n");
                sConverter.Append("pDemodResult->dwStopTimeInMs: " + pDemodResult.dwStopTimeInMs);
                sConverter.Append("\r\n");
                sConverter.Append("pDemodResult->ePDU: " + (Pdu.Type)pDemodResult.ePDU);
                sConverter.Append("\r\n");
                sConverter.Append("pDemodResult->dwBitCount: " + pDemodResult.dwBitCount);

                // The loop bound is the payload bit count rounded up to whole bytes. Adding 7 and
                // masking the low three bits rounds up to a multiple of 8, and the shift by 3
                // divides by 8. For example, 13 bits gives 20, then 16, then 2 bytes, and 0 bits
                // gives 0 bytes. pbBitStream must hold at least that many bytes, or indexing it
                // throws.
                for (uint i = 0; i < ((pDemodResult.dwBitCount + 7) & 0xFFFFFFF8) >> 3; ++i)
                {
                    {
                        sConverter.Append("\r\n");
                        sConverter.Append("pDemodResult->pbBitStream[" + i + "]: " + pDemodResult.pbBitStream[i]);
                    }
                }

                sConverter.Append("\r\n");
                sConverter.Append("pDemodResult->wPhysicalCellId: " + pDemodResult.wPhysicalCellId);
                sConverter.Append("\r\n");
                // The mask is a nullable byte, so an undefined mask prints as nothing after the
                // label.
                sConverter.Append("pDemodResult->pbActiveAntennaMask: " + pDemodResult.pbActiveAntennaMask);
                sConverter.Append("\r\n");
                sConverter.Append("pDemodResult->bOperationMode: " + pDemodResult.bOperationMode);
            }
            
            // The result has a leading CRLF and no trailing one, like the dumps of the nested
            // types.
            return sConverter.ToString();
        }

        public UInt32 dwChannelIndex;
        public UInt32 dwPcTimeStampInMs;
        public UInt64 u64DeviceTimeInNs;
        /// <summary>
        /// Public and reassignable, so ToString null-checks this list and ListOfSignals before
        /// looping over them.
        /// </summary>
        public List<SMeasurementRate> ListMeasurementRatesTotal;
        public List<SSignals> ListOfSignals;
        public SDemodResult pDemodResult;
    }
}
