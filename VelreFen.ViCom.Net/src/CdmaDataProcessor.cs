/*
 * Abstract receiver of CDMA scanner results: subclasses implement OnScannerDataMeasured, and
 * getNativeInterface returns the pointer stored by setResultDataProcessor.
 */
namespace VelreFen.ViCom.Net
{
  using VelreFen.ViCom;

  public abstract class CdmaDataProcessor : CViComDataProcessor
  {
    private unsafe NativeCdmaInterface* m_nativeIf;

    public abstract void OnScannerDataMeasured(VelreFen.ViCom.Net.CDMA.SMeasResult pData);

    public unsafe NativeCdmaInterface* getNativeInterface()
    {
      return m_nativeIf;
    }

    public unsafe void setResultDataProcessor(NativeCdmaInterface* nativeIf)
    {
      m_nativeIf = nativeIf;
    }
  }
}
