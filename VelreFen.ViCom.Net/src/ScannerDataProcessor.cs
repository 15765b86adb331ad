/*
 * Links managed code to native result delivery. ScannerDataProcessor keeps a raw
 * NativeDataProcessor pointer behind get and set accessors and requires subclasses to handle each
 * SMeasResult. NativeListenerHandle holds a native listener pointer that starts as null.
 */
namespace VelreFen.ViCom.Net
{
    using System;
    using System.Runtime.InteropServices;
    using System.Diagnostics.CodeAnalysis;
    using VelreFen.ViCom.Net.LTE;
    public unsafe abstract class ScannerDataProcessor
            : CViComDataProcessor

    {
        private NativeDataProcessor* m_nativeIf;

        public abstract void OnScannerDataMeasured(VelreFen.ViCom.Net.LTE.SMeasResult pData);
        public NativeDataProcessor* getNativeInterface()
        {
            return this.m_nativeIf;
        }

        /// <summary>
        /// Overwrites the stored pointer without releasing the previous one.
        /// </summary>
        public void setResultDataProcessor(NativeDataProcessor* nativeIf)
        {
            this.m_nativeIf = nativeIf;
            return;
        }
    }


    internal unsafe partial class NativeListenerHandle
           : IDisposable
    {

        private NativeListener* m_ptrNativeListener;

        public NativeListenerHandle()
        {
            this.m_ptrNativeListener = null;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Dispose(false) leaves the listener alone; only the disposing path calls
            // DestroyNativeListener.
            if (disposing)
            {
                this.DestroyNativeListener();
            }
            return;
        }


        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            return;
        }
    }
}
