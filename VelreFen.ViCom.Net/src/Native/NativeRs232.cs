namespace VelreFen.ViCom.Net
{
  /// <summary>
  /// The native RS232 listener, slots in the order of VelreFen.ViCom.RS232.CViComRS232InterfaceDataProcessor.
  /// </summary>
  internal struct NativeRs232Listener
  {
    public nint m_CB_RegisterScannerId;
    public nint m_CB_RemoveScannerId;
    public nint m_CB_OnScannerDataMeasured;
  }

  /// <summary>
  /// An Rs232DataProcessor's native peer: the native RS232 listener it is bound to.
  /// </summary>
  public struct NativeRs232Interface
  {
  }
}
