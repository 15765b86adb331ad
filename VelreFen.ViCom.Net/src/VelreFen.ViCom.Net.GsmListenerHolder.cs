/*
 * Owns a native listener pointer that starts null; Dispose(true) calls ReleaseNativeListener and
 * suppresses finalization, while Dispose(false) releases nothing.
 */
using System;
using VelreFen.ViCom.Net.GSM;

namespace VelreFen.ViCom.Net
{
  internal unsafe partial class GsmListenerHolder : IDisposable
  {
    private ViComDataListenerCallbackConv* m_ptrNativeListener;

    public unsafe GsmListenerHolder()
    {
      m_ptrNativeListener = null;
    }

    protected virtual void Dispose(Boolean disposing)
    {
      if (disposing)
        ReleaseNativeListener();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
