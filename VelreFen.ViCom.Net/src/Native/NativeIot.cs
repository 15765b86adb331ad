namespace VelreFen.ViCom.Net
{
  /// <summary>
  /// The wrapper's native IOT loader (TSMX, TSMW and TSME): it holds the vendor's IOT loader.
  /// </summary>
  internal unsafe struct NativeIotLoader
  {
    public VelreFen.ViCom.IOT.ICViComTsmeLoaderIot* m_pLoader;
  }
}
