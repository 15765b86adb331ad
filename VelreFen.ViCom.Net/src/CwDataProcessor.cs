/*
 * Abstract receiver of CW scanner results: subclasses implement OnScannerDataMeasured, and
 * getNativeInterface returns the pointer stored by setResultDataProcessor.
 */
namespace VelreFen.ViCom.Net
{
  using VelreFen.ViCom;

  public abstract class CwDataProcessor : CViComDataProcessor
  {
    private unsafe NativeCwInterface* m_nativeIf;

    public abstract void OnScannerDataMeasured(VelreFen.ViCom.Net.CW.SMeasResult pData);

    public unsafe NativeCwInterface* getNativeInterface()
    {
      return m_nativeIf;
    }

    public unsafe void setResultDataProcessor(NativeCwInterface* nativeIf)
    {
      m_nativeIf = nativeIf;
    }
  }
}
