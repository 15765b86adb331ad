namespace VelreFen.ViCom.Net
{
  /// <summary>
  /// The native ACD listener, slots in the order of VelreFen.ViCom.ACD.CViComAcdInterfaceDataProcessor.
  /// </summary>
  internal struct NativeAcdListener
  {
    public nint m_CB_RegisterScannerId;
    public nint m_CB_RemoveScannerId;
    public nint m_CB_OnScannerDataMeasured;
  }

  /// <summary>
  /// A ScannerDataProcessor4's (ACD) native peer: the native ACD listener it is bound to.
  /// </summary>
  public struct kn
  {
  }
}
