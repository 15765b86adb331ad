/*
 * Connects native raw-data callbacks to a managed listener. CViComRawDataProcessor is the abstract
 * listener that receives scanner id registration and removal, plus raw byte blocks tagged by
 * RawDataInfo.Type, and it stores a native processor pointer handed in through
 * setRawDataProcessor. CsInstallCallbackRawDataProcessor keeps a listener and builds delegates
 * whose id handlers forward to it. CViComRawDataProcessorListenerConverter holds a native listener
 * pointer whose callback slots Clear zeroes.
 */
using System;
using VelreFen.ViCom;

namespace VelreFen.ViCom.Net
{
    /// <summary>
    /// Listener-Interface fuer Measurement-Ergebnisse, wird vom Namespace CTS bzw. TSxxx implementiert.
    /// </summary>
    public abstract class CViComRawDataProcessor : CViComDataProcessor
    {
        public class RawDataInfo
        {
            public enum Type
            {
                Begin = 0,
                Data = 1,
                CellIdent = 2,
            }
        }

        // Virtual methods from ViCom interface
        public abstract void OnScannerDataMeasured(byte[] pRawData, RawDataInfo.Type rawDataInfo);

        /// <summary>
        /// Returns null until setRawDataProcessor has stored a pointer.
        /// </summary>
        unsafe public VelreFen.ViCom.CViComRawDataProcessor* getNativeInterface()
        {
            return m_nativeIf;
        }

        unsafe public void setRawDataProcessor(VelreFen.ViCom.CViComRawDataProcessor* nativeIf)
        {
            m_nativeIf = nativeIf;
        }

        // Member
        unsafe private VelreFen.ViCom.CViComRawDataProcessor* m_nativeIf;
    }

    public partial class CsInstallCallbackRawDataProcessor
    {
        private delegate void DelegateRegisterScannerId(UInt16 dwScannerDataId);
        private delegate void DelegateRemoveScannerId(UInt16 dwScannerDataId);
        /// <summary>
        /// Takes a raw pointer and a length, unlike the byte array that the abstract listener
        /// method receives.
        /// </summary>
        unsafe private delegate void DelegateOnScannerDataMeasured(Byte* pRawData, UInt32 dwLength, CViComRawDataProcessor.RawDataInfo.Type rawDataInfo);

        CViComRawDataProcessor callbackListener;
        /// <summary>
        /// Keeping the delegates in fields keeps them reachable for as long as this object is.
        /// </summary>
        DelegateRegisterScannerId m_delegate1;
        DelegateRemoveScannerId m_delegate2;
        DelegateOnScannerDataMeasured m_delegate3;

        /// <summary>
        /// Must run before any forwarding method, since those dereference callbackListener; a null
        /// listener is stored as is and makes later forwards throw NullReferenceException.
        /// </summary>
        public unsafe void Install(CViComRawDataProcessor listener)
        {
            callbackListener = listener;

            m_delegate1 = new DelegateRegisterScannerId(RegisterScannerId);
            m_delegate2 = new DelegateRemoveScannerId(RemoveScannerId);
            m_delegate3 = new DelegateOnScannerDataMeasured(OnScannerDataMeasured);
        }

        private void RegisterScannerId(ushort dwScannerDataId)
        {
            callbackListener.RegisterScannerId(dwScannerDataId);
        }
        private void RemoveScannerId(ushort dwScannerDataId)
        {
            callbackListener.RemoveScannerId(dwScannerDataId);
        }
    }

    /// <summary>
    /// Ableitung einer C#-Klasse aus der C++-Klasse CViComRawDataProcessorListener und vermittelt alle ViCom-Aufrufe
    /// an den Implementierenden weiter.
    /// </summary>
    unsafe partial class CViComRawDataProcessorListenerConverter : IDisposable
    {
        unsafe public CViComRawDataProcessorListenerConverter()
        {
            m_ptrNativeListener = null;
        }

        unsafe public void Clear()
        {
            if (m_ptrNativeListener != null)
            {
                NativeCsharpViComRawDataProcessor* rdp = m_ptrNativeListener;
                // The register slot alone decides whether the slots are cleared; when it is
                // already zero the other three are left as they are, but the pointer is still
                // dropped.
                if (rdp->m_CB_RegisterScannerId != 0)
                {
                    rdp->m_CB_RegisterScannerId = 0;
                    rdp->m_CB_RemoveScannerId = 0;
                    rdp->m_CB_OnScannerDataMeasured = 0;
                    rdp->m_CB_OnPolledControlEvent = 0;
                }
                // Once the pointer is null, further calls to Clear do nothing.
                m_ptrNativeListener = null;
            }
        }

        #region private Member
        unsafe private NativeCsharpViComRawDataProcessor* m_ptrNativeListener;
        #endregion

        #region interface IDisposable member
        /// <summary>
        /// Must not be called. This class is only needed internally.
        /// </summary>
        protected virtual void Dispose(bool bExceptionThrowAllowed)
        {
            // Dispose(false) leaves the native listener untouched.
            if (bExceptionThrowAllowed)
            {
                ReleaseNativeListener();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    };
}
