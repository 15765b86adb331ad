/*
 * Wraps a native WIMAX loader from ICViComTsmwLoaderWimax.CreateTsme. The constructor allocates a
 * NativeWimaxLoader block on NativeHeap and stores the loader in its m_pLoader, which every later
 * call reads. Connection, settings and basic-interface calls go through CViComLoaderCalls with the
 * loader cast to CViComLoader. GetInterface wraps the WIMAX interface, and ReleaseNativeLoader
 * releases the loader, then frees the block.
 */
using System;
using System.Runtime.InteropServices;

namespace VelreFen.ViCom.Net
{
  public unsafe partial class CViComTsmeLoaderWimax
  {
    public CViComTsmeLoaderWimax()
    {
      listenerConverter = new CViComReceiverListenerConverter();
      m_loader = (NativeWimaxLoader*)NativeHeap.Alloc(sizeof(NativeWimaxLoader));
      // The TSMW wrapper uses CreateTsmw on the same factory type.
      m_loader->m_pLoader = VelreFen.ViCom.WIMAX.ICViComTsmwLoaderWimax.CreateTsme();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override Boolean Connect(String pcIpAddress, ref CViComError error, CViComReceiverListener listener)
    {
      return CViComLoaderCalls.Connect((VelreFen.ViCom.CViComLoader*)m_loader->m_pLoader, pcIpAddress, ref error, listener, listenerConverter);
    }

    public override void Connect(String pcIpAddress, CViComReceiverListener listener)
    {
      CViComLoaderCalls.Connect((VelreFen.ViCom.CViComLoader*)m_loader->m_pLoader, pcIpAddress, listener, listenerConverter);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override Boolean Disconnect()
    {
      return CViComLoaderCalls.Disconnect((VelreFen.ViCom.CViComLoader*)m_loader->m_pLoader);
    }

    public override void SetSettings(SReceiverSettings settings)
    {
      CViComLoaderCalls.SetSettings((VelreFen.ViCom.CViComLoader*)m_loader->m_pLoader, settings);
    }

    public override CViComBasicInterface GetBasicInterface()
    {
      return CViComLoaderCalls.GetBasicInterface((VelreFen.ViCom.CViComLoader*)m_loader->m_pLoader);
    }

    /// <summary>
    /// A new WIMAX.CViComWimaxInterface over the loader's native WIMAX interface; throws before Connect.
    /// </summary>
    public override Object GetInterface()
    {
      VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
      VelreFen.ViCom.WIMAX.CViComWimaxInterface* nativeIf;
      using (new CViComErrorConverter(&nativeError))
      {
        nativeIf = m_loader->m_pLoader->GetInterface(&nativeError);
      }
      // Each call returns a new managed wrapper over the pointer the native loader gave.
      return new WIMAX.CViComWimaxInterface(nativeIf);
    }

    private void ReleaseNativeLoader()
    {
      // After the first call m_loader is null, so later calls skip both steps. The loader is
      // released before the block holding m_pLoader is freed.
      if (m_loader != null)
      {
        CViComLoaderCalls.Release((VelreFen.ViCom.CViComLoader*)m_loader->m_pLoader);
        NativeHeap.Free(m_loader);
        m_loader = null;
      }
    }
  }
}
