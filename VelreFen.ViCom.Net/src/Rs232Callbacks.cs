/*
 * Passes native RS232 callbacks on to a managed Rs232DataProcessor. Install saves the listener and
 * builds three delegates: two forward scanner id registration and removal, and one handles
 * measured data through OnScannerDataMeasured. Because the delegates are held in fields, they
 * remain reachable as long as this object does.
 */
using VelreFen.Tools;
using VelreFen.ViCom.RS232;

namespace VelreFen.ViCom.Net
{
    public partial class Rs232Callbacks
    {
		#region DelegateConstruction
        private Rs232DataProcessor callbackListener;

        public unsafe void Install(Rs232DataProcessor listener)
        {
            this.callbackListener = listener;
        	m_delegate1 = new DelegateRegisterScannerId(RegisterScannerId);
            m_delegate2 = new DelegateRemoveScannerId(RemoveScannerId);
            m_delegate3 = new DelegateOnScannerDataMeasured(OnScannerDataMeasured);
        }

        /// <summary>
        /// Call Install before any callback arrives; otherwise callbackListener is null and this
        /// throws NullReferenceException.
        /// </summary>
        private void RegisterScannerId(ushort dwScannerDataId)
        {
            callbackListener.RegisterScannerId(dwScannerDataId);
        }

        private void RemoveScannerId(ushort dwScannerDataId)
        {
            callbackListener.RemoveScannerId(dwScannerDataId);
        }

        private delegate void DelegateRegisterScannerId(ushort dwScannerDataId);
        private DelegateRegisterScannerId m_delegate1;
        private delegate void DelegateRemoveScannerId(ushort dwScannerDataId);
        private DelegateRemoveScannerId m_delegate2;
        /// <summary>
        /// Carries a native measurement pointer, unlike the two id delegates, which carry a ushort.
        /// </summary>
        private unsafe delegate void DelegateOnScannerDataMeasured(SMeasResult* pData);
        private DelegateOnScannerDataMeasured m_delegate3;

		#endregion

    }
}
