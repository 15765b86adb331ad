namespace VelreFen.ViCom.Net
{
  /// <summary>
  /// The native TSME loader the BLOCKIQ loader holds: the vendor's BLOCKIQ loader, passed as it.
  /// </summary>
  internal struct NativeTsmeLoader
  {
  }
}
