namespace VelreFen.ViCom.Net
{
  /// <summary>
  /// The native loader the RFSCAN loader holds: the vendor's RFSCAN loader, passed as it.
  /// </summary>
  internal struct NativeLoader
  {
  }

  /// <summary>
  /// A ScannerResultProcessor2's native peer: the native RFSCAN listener it is bound to.
  /// </summary>
  public struct NativeResultDataProcessor
  {
  }
}
