namespace VelreFen.ViCom.Net
{
  /// <summary>
  /// The native CDMA listener, slots in the order of VelreFen.ViCom.CDMA.CViComCdmaInterfaceDataProcessor.
  /// </summary>
  internal struct NativeCdmaListener
  {
    public nint m_CB_RegisterScannerId;
    public nint m_CB_RemoveScannerId;
    public nint m_CB_OnScannerDataMeasured;
  }

  /// <summary>
  /// A CdmaDataProcessor's native peer: the native CDMA listener it is bound to.
  /// </summary>
  public struct NativeCdmaInterface
  {
  }
}
