/*
 * Holds a native ACD loader pointer. Dispose(true) releases the native loader, then the base, then
 * the listener converter; nested finally blocks make the later steps run even if an earlier one
 * throws, and Dispose(false) only calls the base.
 */
using System;
using System.Runtime.ExceptionServices;

namespace VelreFen.ViCom.Net
{
  public partial class CViComTsmeLoaderAcd : CViComLoaderHelper
  {
    private unsafe VelreFen.ViCom.ACD.ICViComTsmwLoaderAcd* m_loader;

    private readonly CViComReceiverListenerConverter listenerConverter;

    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose(Boolean disposing)
    {
      if (disposing)
      {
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
