namespace VelreFen.ViCom.Net
{
  /// <summary>
  /// The native FastACD listener, slots in the order of VelreFen.ViCom.FastACD.ViComFastACDInterfaceDataProcessor.
  /// </summary>
  internal struct NativeListenerStruct
  {
    public nint m_CB_RegisterScannerId;
    public nint m_CB_RemoveScannerId;
    public nint m_CB_OnScannerDataMeasured;
  }

  /// <summary>
  /// A FastAcdDataProcessor's native peer: the native FastACD listener it is bound to.
  /// </summary>
  public struct NativeFastAcdInterface
  {
  }

  /// <summary>
  /// The wrapper's native FastACD loader (TSMW and TSME): it holds the vendor's FastACD loader.
  /// </summary>
  internal unsafe struct NativeFastAcdLoader
  {
    public VelreFen.ViCom.FastACD.ICViComTsmxLoaderFastACD* m_pLoader;
  }
}
