/*
 * Holds a decoded NR PDU as text together with its kind and length.
 */
using System;

namespace VelreFen.ViCom.Net.NR
{
    public class SL3DecoderResult
    {
        public Pdu.Type ePDU;
        public uint dwStringLength;
        public string pcPduText;

        public SL3DecoderResult()
        {
            pcPduText = String.Empty;
        }
    }
}
