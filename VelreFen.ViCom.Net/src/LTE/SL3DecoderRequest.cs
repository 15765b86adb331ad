/*
 * Managed decoder request carrying a PDU type, a bit count and the bit stream bytes, which default
 * to UNDEFINED, zero and null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VelreFen.ViCom.Net.LTE;

namespace VelreFen.ViCom.Net.LTE
{
    public class SL3DecoderRequest
    {
        public SL3DecoderRequest()
        {
            ePDU = Pdu.Type.UNDEFINED;
            dwBitCount = 0;
            pbBitStream = null;
        }

        public Pdu.Type ePDU;

        public uint dwBitCount;

        public byte[] pbBitStream;
    }
}
