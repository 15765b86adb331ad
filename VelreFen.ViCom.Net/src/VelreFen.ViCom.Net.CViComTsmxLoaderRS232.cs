using System;
using System.Runtime.ExceptionServices;

// The RS232 loader the first commit lacked (RS232 had an interface that nothing could create), made
// as the other loaders are, for the family its error codes name (TSMx).
namespace VelreFen.ViCom.Net
{
  public partial class CViComTsmxLoaderRS232 : CViComLoaderHelper
  {
    private unsafe VelreFen.ViCom.RS232.ICViComTsmxLoaderRS232* m_loader;

    private readonly CViComReceiverListenerConverter listenerConverter;

    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose(Boolean disposing)
    {
      if (disposing)
      {
        // The loader goes before the listener converter, so the loader is released while its
        // listener still exists.
        try
        {
          ReleaseNativeLoader();
        }
        finally
        {
          try
          {
            base.Dispose(true);
          }
          finally
          {
            ((IDisposable)listenerConverter).Dispose();
          }
        }
      }
      else
        base.Dispose(false);
    }
  }
}
