/*
 * ScannerDataProcessor3 is an abstract receiver of measurement results that also keeps a raw
 * native-interface pointer, stored and read back through a setter and getter pair.
 * ListenerConverter holds a native listener pointer, starting at null, and releases it through
 * ReleaseNativeListener when disposed.
 */
using VelreFen.ViCom.Net.GPS;

using System;


namespace VelreFen.ViCom.Net
{
    public abstract class ScannerDataProcessor3 : CViComDataProcessor
    {
        public abstract void OnScannerDataMeasured(SMeasResult pData);

        /// <summary>
        /// Stored exactly as given; nothing in this class frees it.
        /// </summary>
        private unsafe NativeInterface* m_nativeIf;

        public unsafe void setResultDataProcessor(NativeInterface* nativeIf)
        {
            m_nativeIf = nativeIf;
        }

        public unsafe NativeInterface* getNativeInterface()
        {
            return m_nativeIf;
        }
    }

    partial class ListenerConverter : IDisposable
    {
        private unsafe NativeListener2* m_ptrNativeListener;

        public unsafe ListenerConverter()
        {
            m_ptrNativeListener = null;
        }

        protected virtual void Dispose(bool disposing)
        {
            // When disposing is false, nothing is released here.
            if (disposing)
            {
                this.ReleaseNativeListener();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
