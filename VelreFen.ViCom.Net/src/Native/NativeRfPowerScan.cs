namespace VelreFen.ViCom.Net
{
  /// <summary>
  /// The native RFPOWERSCAN listener, slots in the order of VelreFen.ViCom.RFPOWERSCAN.CViComRFPowerScanInterfaceDataProcessor.
  /// </summary>
  internal struct NativeRfPowerScanListener
  {
    public nint m_CB_RegisterScannerId;
    public nint m_CB_RemoveScannerId;
    public nint m_CB_OnScannerDataMeasured;
  }
}
