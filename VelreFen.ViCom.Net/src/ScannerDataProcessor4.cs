/*
 * Abstract receiver of converted ACD measurement results that also keeps a kn pointer, which its
 * setter stores and its getter returns unchanged.
 */
using VelreFen.ViCom.Net.ACD;

namespace VelreFen.ViCom.Net
{
    public abstract class ScannerDataProcessor4 : CViComDataProcessor
    {
        public abstract void OnScannerDataMeasured(SMeasResult pData);
        unsafe private kn* m_nativeIf;
        unsafe public kn* getNativeInterface()
        {
            return m_nativeIf;
        }
        unsafe public void setResultDataProcessor(kn* nativeIf)
        {
            m_nativeIf = nativeIf;
        }
    }
}
