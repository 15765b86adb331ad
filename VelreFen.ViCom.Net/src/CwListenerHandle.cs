using System;

namespace VelreFen.ViCom.Net
{
  using System.Runtime.InteropServices;
  using VelreFen.ViCom;

  internal partial class CwListenerHandle : IDisposable
  {
    // The native interface. Inside these delegate a STL byte array is created, which need to be deleted
    private unsafe NativeCwListener* m_ptrNativeListener;

    public unsafe CwListenerHandle()
    {
      m_ptrNativeListener = (NativeCwListener*)(IntPtr)0;
    }

    virtual protected void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(UnmanagedType.U1)] bool disposing)
    {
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
