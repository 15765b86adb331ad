using System;
// Class which marshals function calls of ICViComCdmaInterface from managed to unmanaged

namespace VelreFen.ViCom.Net.CDMA
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// Managed front end for the native CDMA interface. Disposing it disposes the listener handle.
  /// </summary>
  public partial class CViComCdmaInterface : ICViComCdmaInterface
  {
    // This is the native interface that every managed class will use to interface to the native interface class unless optimized otherwise
    unsafe private VelreFen.ViCom.CDMA.CViComCdmaInterface* m_nativeIf;

    // The type converter instance, which is necessary because it represents the metadata knowledge.
    private DataConverterCViComCdmaInterfaceData m_converter;

    private readonly VelreFen.ViCom.Net.CdmaListenerHandle listenerConverter;

    private void DestroyInstance()
    {
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    virtual protected void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        // The dispose step is placed in a finally block so it still runs if the try section
        // throws.
        try
        {
        }
        finally
        {
          // listenerConverter is readonly and is disposed here without a null check, so it must
          // always be assigned.
          listenerConverter.Dispose();
        }
      }
    }
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
