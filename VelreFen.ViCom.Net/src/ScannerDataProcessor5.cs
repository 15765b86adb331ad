/*
 * Abstract base for processors that receive RF power scan results. Subclasses implement
 * OnScannerDataMeasured, and the native scanner interface pointer is stored and read back through
 * the accessor pair.
 */
namespace VelreFen.ViCom.Net
{
    public abstract class ScannerDataProcessor5 : CViComDataProcessor
    {
        private unsafe NativeScannerInterface* m_nativeIf;

        public abstract void OnScannerDataMeasured(VelreFen.ViCom.Net.RFPOWERSCAN.SMeasResult pData);

        public unsafe NativeScannerInterface* getNativeInterface()
        {
            return m_nativeIf;
        }

        /// <summary>
        /// Stores the pointer as given and replaces any earlier one. A null pointer is accepted.
        /// </summary>
        public unsafe void setResultDataProcessor(NativeScannerInterface* nativeIf)
        {
            m_nativeIf = nativeIf;
        }
    }
}
