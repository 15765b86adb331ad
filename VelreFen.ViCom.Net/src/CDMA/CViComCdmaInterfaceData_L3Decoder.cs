/*
 * Managed holders for an L3 decoder request, a PDU spec with a bit stream and its bit count, and
 * for its result, a PDU type and text that starts empty.
 */
using System;

namespace VelreFen.ViCom.Net.CDMA
{
  public class SL3DecoderRequest
  {
    public SPduSpec PduSpec;

    public uint dwBitCount;

    public byte[] pbBitStream;

    public SL3DecoderRequest()
    {
      PduSpec = new SPduSpec();
      dwBitCount = 0;
      pbBitStream = null;
    }
  }

  public class SL3DecoderResult
  {
    public Pdu.Type ePDU;

    public uint dwStringLength;

    public string pcPduText;

    public SL3DecoderResult()
    {
      pcPduText = string.Empty;
    }
  }
}
