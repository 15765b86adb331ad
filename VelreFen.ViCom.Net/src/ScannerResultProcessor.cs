/*
 * Abstract base for handlers of NR scanner measurement results. Subclasses implement
 * OnScannerDataMeasured. The native data processor pointer is null until setResultDataProcessor
 * stores it.
 */
namespace VelreFen.ViCom.Net
{
    public abstract class ScannerResultProcessor : CViComDataProcessor
    {
        private unsafe NativeDataProcessorInterface* m_nativeIf;

        public abstract void OnScannerDataMeasured(VelreFen.ViCom.Net.NR.SMeasResult pData);

        public unsafe NativeDataProcessorInterface* getNativeInterface()
        {
            return m_nativeIf;
        }

        public unsafe void setResultDataProcessor(NativeDataProcessorInterface* nativeIf)
        {
            m_nativeIf = nativeIf;
        }
    }
}
