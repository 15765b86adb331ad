/*
 * Managed WCDMA layer-3 decoder request and result types. The request starts with no bit stream,
 * and the result text starts empty, not null.
 */
namespace VelreFen.ViCom.Net.WCDMA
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
namespace VelreFen.ViCom.Net.WCDMA
{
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
