/*
 * Writes function pointers for the connect-progress, warning and error delegates into a native
 * receiver listener; those delegates must stay referenced for as long as native code may call
 * through the pointers.
 */
using System;
using System.Runtime.InteropServices;

namespace VelreFen.ViCom.Net
{
    public partial class CsInstallCallback
    {
        /// <summary>
        /// Fills the native listener's slots with the delegates Install created.
        /// </summary>
        unsafe internal void Bind(NativeReceiverListenerImpl* nativeListener)
        {
            nativeListener->m_CB_OnConnectProgress = Marshal.GetFunctionPointerForDelegate(m_OnConnectProgress);
            nativeListener->m_CB_OnWarning = Marshal.GetFunctionPointerForDelegate(m_OnWarning);
            nativeListener->m_CB_OnError = Marshal.GetFunctionPointerForDelegate(m_OnError);
        }
    }
}
