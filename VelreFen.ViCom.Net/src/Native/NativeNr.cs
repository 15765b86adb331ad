namespace VelreFen.ViCom.Net
{
  /// <summary>
  /// A ScannerResultProcessor's (NR) native peer: the native NR listener (NativeListener) it is
  /// bound to.
  /// </summary>
  public struct NativeDataProcessorInterface
  {
  }

  /// <summary>
  /// The wrapper's native NR loader: it holds the vendor's TSME NR loader.
  /// </summary>
  internal unsafe struct NativeNrLoader
  {
    public VelreFen.ViCom.NR.ICViComTsmeLoaderNr* m_pLoader;
  }
}
