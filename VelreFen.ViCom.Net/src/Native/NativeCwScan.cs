namespace VelreFen.ViCom.Net
{
  /// <summary>
  /// The native CWScan listener, slots in the order of VelreFen.ViCom.CWScan.CViComCWScanInterfaceDataProcessor.
  /// </summary>
  internal struct CViComClientMessageListenerWinNative
  {
    public nint m_CB_RegisterScannerId;
    public nint m_CB_RemoveScannerId;
    public nint m_CB_OnScannerDataMeasured;
  }

  /// <summary>
  /// A ScannerDataListener's native peer: the native CWScan listener it is bound to.
  /// </summary>
  public struct CViComResultDataProcessorWinNative
  {
  }
}
