/*
 * Carries an NR PDU bitstream for layer-3 decoding, with its PDU kind and bit count.
 */
using System;

namespace VelreFen.ViCom.Net.NR
{
    public class SL3DecoderRequest
    {
        public Pdu.Type ePDU;
        public uint dwBitCount;
        public byte[] pbBitStream;

        public SL3DecoderRequest()
        {
            ePDU = Pdu.Type.UNDEFINED;
            dwBitCount = 0;
            pbBitStream = null;
        }
    }
}
