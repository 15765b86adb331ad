using System;
// Class which marshals function calls of ICViComCWInterface from managed to unmanaged

namespace VelreFen.ViCom.Net.CW
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// Managed front end for the native CW interface. Disposing it disposes the CW listener handle.
  /// </summary>
  public partial class CViComCWInterface: ICViComCWInterface
  {
    // This is the native interface that every managed class will use to interface to the native interface class unless optimized otherwise
    unsafe private VelreFen.ViCom.CW.CViComCWInterface* m_nativeIf;

    // The type converter instance, which is necessary because it represents the metadata knowledge.
    private DataConverterCViComCWInterfaceData m_converter;

    private readonly VelreFen.ViCom.Net.CwListenerHandle listenerConverter;

    private void DestroyInstance()
    {
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    virtual protected void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
        }
        finally
        {
          // listenerConverter must be non-null here, because no null check is made.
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
