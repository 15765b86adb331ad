/*
 * Holds the signals measured for one cell: primary sync, secondary sync and reference signal
 * lists, plus the cell's identity and frame timing. ToString flattens everything into a text dump,
 * one field per line. Each list entry's fields are written inline with an index prefix. The
 * entries' own ToString overrides are not called.
 */
using System;
using System.Text;
using System.Collections.Generic;

using VelreFen.Tools.Misc;

namespace VelreFen.ViCom.Net.IOT
{
	public partial class SMeasResult
    {
        public partial class SSignals
        {
            /// <summary>
            /// Starts every list empty, not null. A freshly built instance therefore prints only
            /// the four scalar fields.
            /// </summary>
            public SSignals()
            {
                ListOfPrimarySyncSignals = new List<SSyncSignal>();
                ListOfSecondarySyncSignals = new List<SSyncSignal>();
                ListOfReferenceSignals = new List<SReferenceSignal>();
            }

            /// <summary>
            /// Each field is written as a CRLF followed by "name: value", so the result begins with
            /// a line break and has no trailing one. For example, one primary sync signal adds
            /// three lines, each prefixed "ListOfPrimarySyncSignals[0]-&gt;".
            /// </summary>
            public override String ToString()
            {
                StringBuilder sConverter = new StringBuilder();

                // The null checks cover lists that were replaced with null after construction. A
                // null list adds no lines, and neither does an empty one.
                if (ListOfPrimarySyncSignals != null)
                {
                    for (int i = 0; i < ListOfPrimarySyncSignals.Count; ++i)
                    {
                        {
                            sConverter.Append("\r\n");
                            sConverter.Append("ListOfPrimarySyncSignals[" + i + "]->fNsssPowerInDBm: " + ListOfPrimarySyncSignals[i].fNsssPowerInDBm);
                            sConverter.Append("\r\n");
                            sConverter.Append("ListOfPrimarySyncSignals[" + i + "]->fNrssiInDBm: " + ListOfPrimarySyncSignals[i].fNrssiInDBm);
                            sConverter.Append("\r\n");
                            sConverter.Append("ListOfPrimarySyncSignals[" + i + "]->fNsssCinrInDB: " + ListOfPrimarySyncSignals[i].fNsssCinrInDB);
                        }
                    }
                }
                
                if (ListOfSecondarySyncSignals != null)
                {
                    for (int i = 0; i < ListOfSecondarySyncSignals.Count; ++i)
                    {
                        {
                            sConverter.Append("\r\n");
                            sConverter.Append("ListOfSecondarySyncSignals[" + i + "]->fNsssPowerInDBm: " + ListOfSecondarySyncSignals[i].fNsssPowerInDBm);
                            sConverter.Append("\r\n");
                            sConverter.Append("ListOfSecondarySyncSignals[" + i + "]->fNrssiInDBm: " + ListOfSecondarySyncSignals[i].fNrssiInDBm);
                            sConverter.Append("\r\n");
                            sConverter.Append("ListOfSecondarySyncSignals[" + i + "]->fNsssCinrInDB: " + ListOfSecondarySyncSignals[i].fNsssCinrInDB);
                        }
                    }
                }
                
                // Reference signals print five fields each, including the antenna mask, against
                // three fields for each sync signal. The order is fixed: primary, secondary,
                // reference, then scalars.
                if (ListOfReferenceSignals != null)
                {
                    for (int i = 0; i < ListOfReferenceSignals.Count; ++i)
                    {
                        {
                            sConverter.Append("\r\n");
                            sConverter.Append("ListOfReferenceSignals[" + i + "]->bTxAntennaMask: " + ListOfReferenceSignals[i].bTxAntennaMask);
                            sConverter.Append("\r\n");
                            sConverter.Append("ListOfReferenceSignals[" + i + "]->fNrsrpInDBm: " + ListOfReferenceSignals[i].fNrsrpInDBm);
                            sConverter.Append("\r\n");
                            sConverter.Append("ListOfReferenceSignals[" + i + "]->fNrsrqInDB: " + ListOfReferenceSignals[i].fNrsrqInDB);
                            sConverter.Append("\r\n");
                            sConverter.Append("ListOfReferenceSignals[" + i + "]->fNrsRssiInDBm: " + ListOfReferenceSignals[i].fNrsRssiInDBm);
                            sConverter.Append("\r\n");
                            sConverter.Append("ListOfReferenceSignals[" + i + "]->fNrsCinrInDB: " + ListOfReferenceSignals[i].fNrsCinrInDB);
                        }
                    }
                }
                
                // The scalar fields are printed after all the lists and are always present,
                // whatever the lists hold.
                sConverter.Append("\r\n");
                sConverter.Append("dwScannerBtsIdent: " + dwScannerBtsIdent);
                sConverter.Append("\r\n");
                sConverter.Append("wPhysicalCellId: " + wPhysicalCellId);
                sConverter.Append("\r\n");
                sConverter.Append("dFrameToaOffsetToPpsInSec: " + dFrameToaOffsetToPpsInSec);
                sConverter.Append("\r\n");
                sConverter.Append("dFrameArrivalOffsetToBlockInS: " + dFrameArrivalOffsetToBlockInS);
                return sConverter.ToString();
            }

            /// <summary>
            /// These lists are public and can be reassigned, which is why ToString checks each one
            /// for null before looping.
            /// </summary>
            public List<SSyncSignal> ListOfPrimarySyncSignals;
            public List<SSyncSignal> ListOfSecondarySyncSignals;
            public List<SReferenceSignal> ListOfReferenceSignals;
            public UInt32 dwScannerBtsIdent;
            public UInt16 wPhysicalCellId;
            public Double dFrameToaOffsetToPpsInSec;
            public Double dFrameArrivalOffsetToBlockInS;
        }
    }
}
