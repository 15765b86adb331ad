/*
 * Holds a native GSM interface pointer, a data converter and a listener holder; Dispose(true)
 * disposes the listener holder and suppresses finalization, while Dispose(false) does nothing.
 */
using System;
using System.Runtime.ExceptionServices;
using VelreFen.ViCom.Net.GSM;

namespace VelreFen.ViCom.Net.GSM
{
  public partial class CViComGsmInterface : ICViComGsmInterface
  {
    private unsafe VelreFen.ViCom.GSM.CViComGsmInterface* m_nativeIf;

    private DataConverterCViComGsmInterfaceData m_converter;

    private readonly GsmListenerHolder listenerConverter;

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(Boolean disposing)
    {
      if (disposing)
      {
        ((IDisposable)listenerConverter).Dispose();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
