using VelreFen.ViCom.Net.RFSCAN;

namespace VelreFen.ViCom.Net
{
    /// <summary>
    /// Implements current SViComDataProcessor.
    /// </summary>
    public abstract class ScannerResultProcessor2 : CViComDataProcessor
    {
        
        /// <summary>
        /// Raw pointer to the native processor. It is only stored and returned here, and this class
        /// never frees it.
        /// </summary>
        private unsafe NativeResultDataProcessor* m_nativeIf;

        /// <summary>
        /// Implement this callback method to process scanner results. 
        /// </summary>
        public abstract void OnScannerDataMeasured(VelreFen.ViCom.Net.RFSCAN.SMeasResult pData);
        
        /// <summary/>
        public unsafe NativeResultDataProcessor* getNativeInterface()
        {
            // Returns whatever pointer was last set, which may be null.
            return m_nativeIf;
        }
        
        /// <summary/>
        public unsafe void setResultDataProcessor(NativeResultDataProcessor* nativeIf)
        {
            // Replaces the stored pointer without releasing the previous one. Ownership stays with
            // the caller.
            m_nativeIf = nativeIf;
        }        
    }   
}
