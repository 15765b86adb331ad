namespace VelreFen.ViCom.Net
{
  /// <summary>
  /// The native CW listener, slots in the order of VelreFen.ViCom.CW.CViComCWInterfaceDataProcessor.
  /// </summary>
  internal struct NativeCwListener
  {
    public nint m_CB_RegisterScannerId;
    public nint m_CB_RemoveScannerId;
    public nint m_CB_OnScannerDataMeasured;
  }

  /// <summary>
  /// A CwDataProcessor's native peer: the native CW listener it is bound to.
  /// </summary>
  public struct NativeCwInterface
  {
  }
}
