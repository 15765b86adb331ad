namespace VelreFen.ViCom.Net.GSM
{
  /// <summary>
  /// Managed form of a layer-3 decode request; the bit count and the length of the bit stream are
  /// kept separately and are not checked against each other here.
  /// </summary>
  public class SL3DecoderRequest
  {
    /// <summary>
    ///  bit count of bit stream (must match bit stream size of TSMW)
    /// </summary>
    public uint dwBitCount;

    /// <summary>
    ///  bit stream (must not contain TSMW headers)
    /// </summary>
    public byte[] pbBitStream;

    /// <summary>
    /// constructor
    /// </summary>
    public SL3DecoderRequest()
    {
      // A fresh request holds no data, so the stream must be set before it is passed on.
      dwBitCount = 0;
      pbBitStream = null;
    }
  }
}
