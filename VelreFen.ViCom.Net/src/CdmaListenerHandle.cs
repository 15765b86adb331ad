using System;

namespace VelreFen.ViCom.Net
{
  using System.Runtime.InteropServices;
  using VelreFen.ViCom;

  internal partial class CdmaListenerHandle : IDisposable
  {
    // The native interface. Inside these delegate a STL byte array is created, which need to be deleted
    private unsafe NativeCdmaListener* m_ptrNativeListener;

    /// <summary>
    /// The listener starts as a null pointer, so releasing it before anything is created must
    /// handle a null value.
    /// </summary>
    public unsafe CdmaListenerHandle()
    {
      m_ptrNativeListener = (NativeCdmaListener*)(IntPtr)0;
    }

    virtual protected void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(UnmanagedType.U1)] bool disposing)
    {
      // The native listener is released only on explicit Dispose. There is no finalizer, so a
      // handle that is never disposed keeps its native listener.
      if (disposing)
        ReleaseNativeListener();
    }
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
