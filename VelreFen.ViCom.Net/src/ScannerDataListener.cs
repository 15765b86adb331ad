namespace VelreFen.ViCom.Net
{
    /// <summary>
    /// Purpose:
    /// This abstract class provides methode interface for data distribution.
    /// Usage:
    /// Derive from this class to implement distribution of measurement results.
    /// </summary>
    public abstract class ScannerDataListener : CViComDataProcessor
    {
        /// <summary>
        /// This raw native pointer is only stored and handed out here. This class never allocates
        /// or frees it, so its lifetime belongs to whoever calls setResultDataProcessor.
        /// </summary>
        private unsafe CViComResultDataProcessorWinNative* m_nativeIf;

        /// <summary>
        /// This methode is called when a scanner measurement result is available.
        /// Overwrite this methode to process the result.</summary>
        /// <param name="pData"> Scanner measurement result </param>
        public abstract void OnScannerDataMeasured(VelreFen.ViCom.Net.CWScan.SMeasResult pData);

        /// <summary>
        /// Returns a pointer to the native interface to use for registration callback functions.
        /// </summary>
        public unsafe CViComResultDataProcessorWinNative* getNativeInterface()
        {
            // This returns null until setResultDataProcessor has been called.
            return m_nativeIf;
        }

        /// <summary>
        /// Sets the pointer to the native interface
        /// </summary>
        /// <param name="nativeIf">Pointer to native interface </param>
        public unsafe void setResultDataProcessor(CViComResultDataProcessorWinNative* nativeIf)
        {
            m_nativeIf = nativeIf;
        }

    }
}
