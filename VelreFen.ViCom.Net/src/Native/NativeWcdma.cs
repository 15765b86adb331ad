namespace VelreFen.ViCom.Net
{
  /// <summary>
  /// The native WCDMA listener, slots in the order of VelreFen.ViCom.WCDMA.CViComWcdmaInterfaceDataProcessor.
  /// </summary>
  internal struct NativeWcdmaListener
  {
    public nint m_CB_RegisterScannerId;
    public nint m_CB_RemoveScannerId;
    public nint m_CB_OnScannerDataMeasured;
  }

  /// <summary>
  /// A ScannerDataProcessor6's native peer: the native WCDMA listener it is bound to.
  /// </summary>
  public struct tm
  {
  }

  /// <summary>
  /// The native half of the WCDMA loaders of every family: it holds the vendor's loader.
  /// </summary>
  internal unsafe struct NativeWcdmaLoader
  {
    public VelreFen.ViCom.WCDMA.ICViComTsmxLoaderWcdma* m_pLoader;
  }
}
