using System;

using VelreFen.Tools.Misc;

namespace VelreFen.ViCom.Net.IOT
{
	/// <summary>
	/// Text decoded from a PDU by the layer 3 decoder.
	/// </summary>
	public class SL3DecoderResult
    {
        public SL3DecoderResult()
        {
            // Starts as an empty string, so a result that was never filled still gives non-null
            // text.
            pcPduText = String.Empty;
        }
        /// <summary>
        // Physical downlink procotol data unit type
        /// </summary>
        public Pdu.Type ePDU;
        /// <summary>
        // Size of C++ character buffer
        /// </summary>
        public UInt32 dwStringLength;
        /// <summary>
        // C++ character buffer containing PDU information (zero terminated)
        /// </summary>
        public String pcPduText;
	}
}
