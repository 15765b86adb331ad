using System;

using VelreFen.Tools.Misc;

namespace VelreFen.ViCom.Net.IOT
{
	/// <summary>
	/// Input to the layer 3 decoder, holding one PDU as a bit stream.
	/// </summary>
	public class SL3DecoderRequest
    {
        /// <summary>
        /// The defaults are an undefined PDU type, zero bits and no buffer.
        /// </summary>
        public SL3DecoderRequest()
        {
            ePDU = Pdu.Type.UNDEFINED;
            dwBitCount = 0;
            pbBitStream = null;
        }
        /// <summary>
        // Physical downlink procotol data unit type 
        /// </summary>
        public Pdu.Type ePDU;
        /// <summary>
        // number of available payload bits in bit stream buffer, minimum size of buffer are (number of payload bits + 7) & 0xFFFFFFF8 bits
        /// </summary>
        public UInt32 dwBitCount;
        /// <summary>
        // binary PDU logical data stream
        /// </summary>
        public Byte[] pbBitStream;
	}
}
