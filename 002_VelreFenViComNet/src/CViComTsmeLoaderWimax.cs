namespace VelreFen.ViCom.Net
{
  public partial class CViComTsmeLoaderWimax : CViComLoaderHelper
  {
    unsafe private ub *m_loader;
    private readonly CViComReceiverListenerConverter listenerConverter;
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute()]
    protected override void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
    {
      if (A_0)
      {
        try
        {
          {
            chu();
          }
        }
        finally
        {
          try
          {
            base.Dispose(true);
          }
          finally
          {
            listenerConverter.Dispose();
          }
        }
      }
      else
        base.Dispose(false);
    }
  }
}
