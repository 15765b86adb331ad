using System;
using System.Runtime.InteropServices;

namespace VelreFen
{
namespace ViCom
{

public partial class LowLevelErrorHandlerForwarder
{
    private unsafe delegate void DelegateOnLowLevelError(sbyte* text, sbyte* caption, uint nType);

    private readonly LowLevelErrorHandler m_handler;
    /// <summary>
    /// Kept reachable while the native interface holds its function pointer.
    /// </summary>
    private readonly DelegateOnLowLevelError m_delegate;
    /// <summary>
    /// Keeps this forwarder (and so its delegate) alive while its native interface exists, as the
    /// native half's gcroot did: the registry lets go of a forwarder without disposing it.
    /// </summary>
    private GCHandle m_gcroot;

    public unsafe LowLevelErrorHandlerForwarder(LowLevelErrorHandler handler)
    {
        m_handler = handler;
        m_delegate = new DelegateOnLowLevelError(OnLowLevelError);
        m_nativeIf = (NativeLowLevelErrorHandlerInterface*)VelreFen.ViCom.Net.NativeHeap.Alloc(sizeof(NativeLowLevelErrorHandlerInterface));
        m_nativeIf->m_CB_OnLowLevelError = Marshal.GetFunctionPointerForDelegate(m_delegate);
        m_gcroot = GCHandle.Alloc(this);
    }

    private unsafe void OnLowLevelError(sbyte* text, sbyte* caption, uint nType)
    {
        m_handler.OnLowLevelError(new String(text), new String(caption), nType);
    }

    /// <summary>
    /// Leaves the native global first, so the native layer no longer calls the freed interface.
    /// </summary>
    private unsafe void DestroyNativeInterface()
    {
        if (m_nativeIf != null)
        {
            if (ViComNativeGlobals.g_lowLevelErrHandlerForwarder == m_nativeIf)
                ViComNativeGlobals.g_lowLevelErrHandlerForwarder = null;
            VelreFen.ViCom.Net.NativeHeap.Free(m_nativeIf);
            m_nativeIf = null;
        }
        if (m_gcroot.IsAllocated)
            m_gcroot.Free();
    }
}

public partial class ViComMessageTracerHandler
{
    private unsafe delegate void DelegateOnMessage(sbyte* lpszText);

    /// <summary>
    /// Kept reachable for the life of the process, because the native global holds its pointer.
    /// </summary>
    private static readonly DelegateOnMessage s_onMessage;

    /// <summary>
    /// Hands OnMessage to the native layer the first time the handler is used.
    /// </summary>
    static unsafe ViComMessageTracerHandler()
    {
        s_onMessage = new DelegateOnMessage(OnMessage);
        ViComNativeGlobals.g_messageTracer = Marshal.GetFunctionPointerForDelegate(s_onMessage);
    }
}

}
}
