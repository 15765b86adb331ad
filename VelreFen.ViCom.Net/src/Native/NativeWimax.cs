namespace VelreFen.ViCom.Net
{
  /// <summary>
  /// The native WIMAX listener, slots in the order of VelreFen.ViCom.WIMAX.CViComWimaxInterfaceDataProcessor.
  /// </summary>
  internal struct NativeWimaxListener
  {
    public nint m_CB_RegisterScannerId;
    public nint m_CB_RemoveScannerId;
    public nint m_CB_OnScannerDataMeasured;
  }

  /// <summary>
  /// A WimaxDataProcessor's native peer: the native WIMAX listener it is bound to.
  /// </summary>
  public struct NativeDataProcessor2
  {
  }

  /// <summary>
  /// The native half of the WIMAX loaders of both families: it holds the vendor's loader.
  /// </summary>
  internal unsafe struct NativeWimaxLoader
  {
    public VelreFen.ViCom.WIMAX.ICViComTsmwLoaderWimax* m_pLoader;
  }
}
