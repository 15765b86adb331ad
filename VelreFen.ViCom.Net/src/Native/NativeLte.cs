namespace VelreFen.ViCom.Net
{
  /// <summary>
  /// A ScannerDataProcessor's (LTE) native peer: the native LTE listener (NativeListener) it is
  /// bound to.
  /// </summary>
  public struct NativeDataProcessor
  {
  }
}
