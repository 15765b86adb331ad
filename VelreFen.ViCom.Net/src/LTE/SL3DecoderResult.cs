/*
 * Managed decoder result with a PDU type, a string length and the text, which starts as an empty
 * string rather than null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VelreFen.ViCom.Net.LTE;

namespace VelreFen.ViCom.Net.LTE
{
    public class SL3DecoderResult
    {
        public SL3DecoderResult()
        {
            pcPduText = String.Empty;
        }

        public Pdu.Type ePDU;

        public uint dwStringLength;

        public String pcPduText;
    }
}
