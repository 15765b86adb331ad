/*
 * Bridges native ViCom callbacks to managed handlers. Registering a LowLevelErrorHandler wraps it
 * in a forwarder and publishes that forwarder's native interface pointer in a global, replacing
 * any earlier pointer. Message tracing uses one static tracer slot: Set stores the handler, and
 * OnMessage converts the native text and passes it to that handler.
 */
using System;

namespace VelreFen
{
namespace ViCom
{
#region LowLevelErrorHandler

public interface LowLevelErrorHandler
{
    void OnLowLevelError(String text, String caption, uint nType);
}

public partial class LowLevelErrorHandlerForwarder : System.IDisposable
{
    public unsafe NativeLowLevelErrorHandlerInterface* getNativeInterface()
    {
        return m_nativeIf;
    }

    protected virtual void Dispose(System.Boolean bManagedDispose)
    {
        // Only explicit disposal destroys the native interface; with bManagedDispose false nothing
        // is released here.
        if (bManagedDispose)
            DestroyNativeInterface();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private unsafe NativeLowLevelErrorHandlerInterface* m_nativeIf;
}



public class LowLevelErrorHandlerRegistry : System.IDisposable
{
    public LowLevelErrorHandlerRegistry()
    { m_impl = new LowLevelErrorHandlerRegistryImpl(); }


    public void Register(LowLevelErrorHandler handler)
    {
        m_impl.Register(handler);
    }

    protected virtual void Dispose(System.Boolean bManagedDispose)
    {
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private LowLevelErrorHandlerRegistryImpl m_impl;
}

internal class LowLevelErrorHandlerRegistryImpl : System.IDisposable
{
    public LowLevelErrorHandlerRegistryImpl() { }

    public unsafe void Register(LowLevelErrorHandler handler)
    {
        // Free old forwarder first
        ViComNativeGlobals.g_lowLevelErrHandlerForwarder = null;

        // The field keeps the new forwarder referenced after Register returns, next to the global
        // pointer to its native interface, and each call replaces both.
        m_eventForwarder = new VelreFen.ViCom.LowLevelErrorHandlerForwarder(handler);
        ViComNativeGlobals.g_lowLevelErrHandlerForwarder = m_eventForwarder.getNativeInterface();
    }

    protected virtual void Dispose(System.Boolean bManagedDispose)
    {
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private LowLevelErrorHandlerForwarder m_eventForwarder;
}

#endregion // LowLevelErrorHandler


#region ViComMessageTracer

public interface ViComMessageTracer
{
    void OnMessage(String text);
}

public class ViComMessageTracerRegistry
{
    public ViComMessageTracerRegistry() { }
}



public partial class ViComMessageTracerHandler
{
    public static void Set(ViComMessageTracer handler)
    {
        // One handler serves the whole process: a later Set replaces it, and Set(null) stops
        // forwarding.
        m_messageTracer = handler;
    }

    public static unsafe void OnMessage(sbyte* lpszText)
    {
        // The text is read as a null-terminated byte string and is converted even when no tracer
        // is set.
        String text = new String(lpszText);
        // Reading the field once into a local means a concurrent Set(null) between the check and
        // the call cannot cause a NullReferenceException.
        ViComMessageTracer tracer = m_messageTracer;
        if (tracer != null)
            tracer.OnMessage(text);
    }

    private static ViComMessageTracer m_messageTracer;
}

#endregion // ViComMessageTracer


}
}
