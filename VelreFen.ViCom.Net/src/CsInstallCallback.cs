/*
 * Adapts callbacks that carry the ViCom enum types and 8-bit string pointers into calls on a
 * managed CViComReceiverListener. Install stores the listener and wraps the three private handlers
 * in delegate fields. Each handler turns its pointer into a String, maps the enum value case by
 * case to the same-named member of this namespace's listener enums, and forwards the call. Install
 * must run before any handler is invoked, because every handler dereferences the stored listener.
 */
using System;
using VelreFen.ViCom.FastACD;

namespace VelreFen.ViCom.Net
{
    public partial class CsInstallCallback
    {
        /// <summary>
        /// The delegate signatures take the sbyte pointer, so the handler can read the message as a
        /// zero-terminated string.
        /// </summary>
        private unsafe delegate void DelegateOnConnectProgress(Single progressInPct, sbyte* message);
        private unsafe delegate void DelegateOnError(VelreFen.ViCom.CViComReceiverListener.Error.Type error, sbyte* errorMessage);
        private unsafe delegate void DelegateOnWarning(VelreFen.ViCom.CViComReceiverListener.Warning.Type warning, sbyte* warningMessage);

        unsafe private void OnConnectProgress(Single progressInPct, sbyte* message)
        {
            // new String(sbyte*) reads bytes up to the first zero byte, and a null pointer gives
            // an empty string rather than an exception.
            String r_str = new String(message);
            // Throws NullReferenceException if Install has not set the listener yet.
            callbackListener.OnConnectProgress(progressInPct, r_str);
        }

        unsafe private void OnWarning(VelreFen.ViCom.CViComReceiverListener.Warning.Type warning, sbyte* warningMessage)
        {
            CViComReceiverListener.Warning.Type m_warning;

            // Maps by name rather than by cast, so each known warning reaches the listener as its
            // matching member even if the numeric values differ between the two enums.
            switch (warning)
            {
                case VelreFen.ViCom.CViComReceiverListener.Warning.Type.DspLimitReached:
                    m_warning = CViComReceiverListener.Warning.Type.DspLimitReached;
                    break;
                case VelreFen.ViCom.CViComReceiverListener.Warning.Type.BadThroughput:
                    m_warning = CViComReceiverListener.Warning.Type.BadThroughput;
                    break;
                case VelreFen.ViCom.CViComReceiverListener.Warning.Type.SelfAlignmentDataMissing:
                    m_warning = CViComReceiverListener.Warning.Type.SelfAlignmentDataMissing;
                    break;
                case VelreFen.ViCom.CViComReceiverListener.Warning.Type.FirmwareOutdated:
                    m_warning = CViComReceiverListener.Warning.Type.FirmwareOutdated;
                    break;
                case VelreFen.ViCom.CViComReceiverListener.Warning.Type.RfLevelHigh:
                    m_warning = CViComReceiverListener.Warning.Type.RfLevelHigh;
                    break;
                // Any value outside the five named warnings, for example a raw 7, is reported as
                // BadThroughput.
                default:
                    m_warning = CViComReceiverListener.Warning.Type.BadThroughput;
                    break;
            }
            
            String r_str = new String(warningMessage);
            callbackListener.OnWarning(m_warning, r_str);
        }

        unsafe private void OnError(VelreFen.ViCom.CViComReceiverListener.Error.Type error, sbyte* errorMessage)
        {
            CViComReceiverListener.Error.Type m_error;

            // Uses the same name-by-name mapping as for warnings, covering the five error kinds.
            switch (error)
            {
                case VelreFen.ViCom.CViComReceiverListener.Error.Type.LicenseError:
                    m_error = CViComReceiverListener.Error.Type.LicenseError;
                    break;
                case VelreFen.ViCom.CViComReceiverListener.Error.Type.ConnectionLost:
                    m_error = CViComReceiverListener.Error.Type.ConnectionLost;
                    break;
                case VelreFen.ViCom.CViComReceiverListener.Error.Type.CableSyncFailure:
                    m_error = CViComReceiverListener.Error.Type.CableSyncFailure;
                    break;
                case VelreFen.ViCom.CViComReceiverListener.Error.Type.RfOverflow:
                    m_error = CViComReceiverListener.Error.Type.RfOverflow;
                    break;
                case VelreFen.ViCom.CViComReceiverListener.Error.Type.InsufficientMtuSize:
                    m_error = CViComReceiverListener.Error.Type.InsufficientMtuSize;
                    break;
                // Unknown error values are reported as ConnectionLost, so the listener always
                // receives a member it knows.
                default:
                    m_error = CViComReceiverListener.Error.Type.ConnectionLost;
                    break;
            }
    
            String r_str = new String(errorMessage);
            callbackListener.OnError(m_error, r_str);
        }

        /// <summary>
        /// Returns the same mapping that OnError applies inline, with ConnectionLost for any
        /// unlisted value.
        /// </summary>
        private CViComReceiverListener.Error.Type Convert(VelreFen.ViCom.CViComReceiverListener.Error.Type error)
        {
            switch (error)
            {
                case VelreFen.ViCom.CViComReceiverListener.Error.Type.LicenseError:
                    return CViComReceiverListener.Error.Type.LicenseError;
                case VelreFen.ViCom.CViComReceiverListener.Error.Type.ConnectionLost:
                    return CViComReceiverListener.Error.Type.ConnectionLost;
                case VelreFen.ViCom.CViComReceiverListener.Error.Type.CableSyncFailure:
                    return CViComReceiverListener.Error.Type.CableSyncFailure;
                case VelreFen.ViCom.CViComReceiverListener.Error.Type.RfOverflow:
                    return CViComReceiverListener.Error.Type.RfOverflow;
                case VelreFen.ViCom.CViComReceiverListener.Error.Type.InsufficientMtuSize:
                    return CViComReceiverListener.Error.Type.InsufficientMtuSize;
                default:
                    return CViComReceiverListener.Error.Type.ConnectionLost;
            }
        }

        /// <summary>
        /// Warning counterpart of the error conversion; unlisted values become BadThroughput,
        /// matching OnWarning.
        /// </summary>
        private CViComReceiverListener.Warning.Type Convert(VelreFen.ViCom.CViComReceiverListener.Warning.Type warning)
        {
            switch (warning)
            {
                case VelreFen.ViCom.CViComReceiverListener.Warning.Type.DspLimitReached:
                    return CViComReceiverListener.Warning.Type.DspLimitReached;
                case VelreFen.ViCom.CViComReceiverListener.Warning.Type.BadThroughput:
                    return CViComReceiverListener.Warning.Type.BadThroughput;
                case VelreFen.ViCom.CViComReceiverListener.Warning.Type.SelfAlignmentDataMissing:
                    return CViComReceiverListener.Warning.Type.SelfAlignmentDataMissing;
                case VelreFen.ViCom.CViComReceiverListener.Warning.Type.FirmwareOutdated:
                    return CViComReceiverListener.Warning.Type.FirmwareOutdated;
                case VelreFen.ViCom.CViComReceiverListener.Warning.Type.RfLevelHigh:
                    return CViComReceiverListener.Warning.Type.RfLevelHigh;
                default:
                    return CViComReceiverListener.Warning.Type.BadThroughput;
            }
        }

        /// <summary>
        /// Each call replaces any earlier listener and creates fresh delegates bound to this
        /// instance, so the handlers reach whichever listener was installed last.
        /// </summary>
        unsafe public void Install(CViComReceiverListener listener)
        {
            callbackListener = listener;
            m_OnConnectProgress = new DelegateOnConnectProgress(this.OnConnectProgress);
            m_OnWarning = new DelegateOnWarning(this.OnWarning);
            m_OnError = new DelegateOnError(this.OnError);
        }

        /// <summary>
        /// Class variables.
        /// </summary>
        private CViComReceiverListener callbackListener;
        /// <summary>
        /// The delegates stay reachable for as long as this object does because they are held in
        /// fields, so a function pointer made from one stays valid for that time.
        /// </summary>
        private DelegateOnConnectProgress m_OnConnectProgress;
        private DelegateOnWarning m_OnWarning;
        private DelegateOnError m_OnError;
    }
}
