/*
 * Abstract data processor whose subclasses handle measured GSM results in OnScannerDataMeasured;
 * it stores a native result processor pointer that setResultDataProcessor sets and
 * getNativeInterface returns unchanged.
 */
using VelreFen.ViCom.Net.GSM;

namespace VelreFen.ViCom.Net
{
  public abstract unsafe class ResultDataProcessor : CViComDataProcessor
  {
    private VelreFen.ViCom.GSM.IResultDataProcessor* m_nativeIf;

    public abstract void OnScannerDataMeasured(VelreFen.ViCom.Net.GSM.SMeasResult pData);

    public VelreFen.ViCom.GSM.IResultDataProcessor* getNativeInterface()
    {
      return m_nativeIf;
    }

    public void setResultDataProcessor(VelreFen.ViCom.GSM.IResultDataProcessor* nativeIf)
    {
      m_nativeIf = nativeIf;
    }
  }
}
