/*
 * Abstract base for managed WiMAX data consumers. It keeps a native processor pointer that callers
 * set and read back, and each subclass must handle every converted measurement result.
 */
using VelreFen.ViCom;
using VelreFen.ViCom.WIMAX;

namespace VelreFen.ViCom.Net
{
    public abstract class WimaxDataProcessor : CViComDataProcessor
    {
        public unsafe NativeDataProcessor2* getNativeInterface()
        {
            return m_nativeIf;
        }

        public unsafe void setResultDataProcessor(NativeDataProcessor2* nativeIf)
        {
            this.m_nativeIf = nativeIf;
        }


		public abstract void OnScannerDataMeasured(VelreFen.ViCom.Net.WIMAX.SMeasResult pData);

        /// <summary>
        /// Null until setResultDataProcessor assigns it.
        /// </summary>
        private unsafe NativeDataProcessor2* m_nativeIf;
    }
}
