/*
 * Abstract base for managed RS232 data consumers. It stores a native interface pointer that
 * callers set and read back, and each subclass must handle every converted measurement result.
 */
using VelreFen.ViCom;
using VelreFen.ViCom.RS232;
using VelreFen.ViCom;

namespace VelreFen.ViCom.Net
{
    public abstract class Rs232DataProcessor : CViComDataProcessor
    {
        public unsafe NativeRs232Interface* getNativeInterface()
        {
            return m_nativeIf;
        }

        public unsafe void setResultDataProcessor(NativeRs232Interface* nativeIf)
        {
            this.m_nativeIf = nativeIf;
        }


		public abstract void OnScannerDataMeasured(VelreFen.ViCom.Net.RS232.SMeasResult pData);

        /// <summary>
        /// Null until setResultDataProcessor stores a pointer.
        /// </summary>
        private unsafe NativeRs232Interface* m_nativeIf;
    }
}
