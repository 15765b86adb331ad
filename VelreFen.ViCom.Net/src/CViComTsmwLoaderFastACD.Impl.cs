/*
 * Wraps a native FastACD loader created for the TSMW receiver type. The constructor allocates a
 * NativeFastAcdLoader block on NativeHeap, and the loader from ICViComTsmxLoaderFastACD.Create
 * goes into its m_pLoader. The other methods read that field each time, sending connection and
 * settings calls to CViComLoaderCalls and wrapping the FastACD interface in GetInterface.
 * ResetLoader reverses the construction.
 */
using System;
using System.Runtime.InteropServices;

namespace VelreFen.ViCom.Net
{
  public partial class CViComTsmwLoaderFastACD
  {
    public unsafe CViComTsmwLoaderFastACD()
    {
      listenerConverter = new CViComReceiverListenerConverter();
      m_loader = (NativeFastAcdLoader*)NativeHeap.Alloc(sizeof(NativeFastAcdLoader));
      // This is the same factory as the TSME wrapper; Receiver.Type.TSMW is the only difference.
      m_loader->m_pLoader = VelreFen.ViCom.FastACD.ICViComTsmxLoaderFastACD.Create(VelreFen.ViCom.Receiver.Type.TSMW);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override unsafe Boolean Connect(String pcIpAddress, ref CViComError error, CViComReceiverListener listener)
    {
      // Both Connect overloads share the converter made in the constructor.
      return CViComLoaderCalls.Connect((VelreFen.ViCom.CViComLoader*)m_loader->m_pLoader, pcIpAddress, ref error, listener, listenerConverter);
    }

    public override unsafe void Connect(String pcIpAddress, CViComReceiverListener listener)
    {
      CViComLoaderCalls.Connect((VelreFen.ViCom.CViComLoader*)m_loader->m_pLoader, pcIpAddress, listener, listenerConverter);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override unsafe Boolean Disconnect()
    {
      return CViComLoaderCalls.Disconnect((VelreFen.ViCom.CViComLoader*)m_loader->m_pLoader);
    }

    public override unsafe void SetSettings(SReceiverSettings settings)
    {
      CViComLoaderCalls.SetSettings((VelreFen.ViCom.CViComLoader*)m_loader->m_pLoader, settings);
    }

    public override unsafe CViComBasicInterface GetBasicInterface()
    {
      return CViComLoaderCalls.GetBasicInterface((VelreFen.ViCom.CViComLoader*)m_loader->m_pLoader);
    }

    /// <summary>
    /// A new FastACD.ViComFastACDInterface over the loader's native interface; throws before Connect.
    /// </summary>
    public override unsafe Object GetInterface()
    {
      VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
      VelreFen.ViCom.FastACD.ViComFastACDInterface* nativeIf;
      using (new CViComErrorConverter(&nativeError))
      {
        // This call goes through the typed m_pLoader rather than the CViComLoader cast.
        nativeIf = m_loader->m_pLoader->GetInterface(&nativeError);
      }
      return new FastACD.ViComFastACDInterface(nativeIf);
    }

    private unsafe void ResetLoader()
    {
      // A second call sees m_loader null and does nothing. Release must precede Free, since it
      // reads m_pLoader from the block.
      if (m_loader != null)
      {
        CViComLoaderCalls.Release((VelreFen.ViCom.CViComLoader*)m_loader->m_pLoader);
        NativeHeap.Free(m_loader);
        m_loader = null;
      }
    }
  }
}
