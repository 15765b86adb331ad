namespace VelreFen.ViCom.Net
{
  /// <summary>
  /// The native GSM listener, slots in the order of VelreFen.ViCom.GSM.IResultDataProcessor (a
  /// ResultDataProcessor's native peer is this listener, seen as that vendor listener).
  /// </summary>
  internal struct ViComDataListenerCallbackConv
  {
    public nint m_CB_RegisterScannerId;
    public nint m_CB_RemoveScannerId;
    public nint m_CB_OnScannerDataMeasured;
  }
}
