using System;




namespace VelreFen.ViCom.Net.GSM
{
  /// <summary>
  /// Managed copy of a layer-3 decode result, filled from the native structure by the converter.
  /// </summary>
  public class SL3DecoderResult
  {
    /// <summary>
    ///  type of decoded PDU(s)
    /// </summary>
    public Pdu.Type ePDU;

    /// <summary>
    ///  size of string (must match size of TSMW)
    /// </summary>
    public uint dwStringLength;

    /// <summary>
    ///  decoded PDU(s)
    /// </summary>
    public string pcPduText;

    /// <summary>
    /// constructor
    /// </summary>
    public SL3DecoderResult()
    {
      // Starts as an empty string rather than null, so readers of a default result need no null
      // check.
      pcPduText = string.Empty;
    }
  }
}
