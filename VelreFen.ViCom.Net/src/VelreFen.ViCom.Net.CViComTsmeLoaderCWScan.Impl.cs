/*
 * Keeps one native CWScan loader from the factory's CreateTsme call behind the managed loader
 * overrides. Every override except GetInterface casts m_loader to CViComLoader* and delegates to
 * the shared CViComLoaderCalls helpers. GetInterface calls the native loader directly, with the
 * error converter scoped around that one call. ReleaseNativeLoader releases the loader and clears
 * m_loader.
 */
using System;
using System.Runtime.InteropServices;

namespace VelreFen.ViCom.Net
{
  public partial class CViComTsmeLoaderCWScan
  {
    public unsafe CViComTsmeLoaderCWScan()
    {
      listenerConverter = new CViComReceiverListenerConverter();
      m_loader = VelreFen.ViCom.CWScan.ICViComTsmxLoaderCWScan.CreateTsme();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override unsafe Boolean Connect(String pcIpAddress, ref CViComError error, CViComReceiverListener listener)
    {
      // U1 marshals the Boolean return as one byte. Unlike the void overload below, this one also
      // passes the caller's error by reference.
      return CViComLoaderCalls.Connect((VelreFen.ViCom.CViComLoader*)m_loader, pcIpAddress, ref error, listener, listenerConverter);
    }

    public override unsafe void Connect(String pcIpAddress, CViComReceiverListener listener)
    {
      CViComLoaderCalls.Connect((VelreFen.ViCom.CViComLoader*)m_loader, pcIpAddress, listener, listenerConverter);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override unsafe Boolean Disconnect()
    {
      return CViComLoaderCalls.Disconnect((VelreFen.ViCom.CViComLoader*)m_loader);
    }

    public override unsafe void SetSettings(SReceiverSettings settings)
    {
      CViComLoaderCalls.SetSettings((VelreFen.ViCom.CViComLoader*)m_loader, settings);
    }

    public override unsafe CViComBasicInterface GetBasicInterface()
    {
      return CViComLoaderCalls.GetBasicInterface((VelreFen.ViCom.CViComLoader*)m_loader);
    }

    /// <summary>
    /// A new CWScan.CViComCWScanInterface over the loader's native interface; throws before Connect.
    /// </summary>
    public override unsafe Object GetInterface()
    {
      VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
      VelreFen.ViCom.CWScan.CViComCWScanInterface* nativeIf;
      using (new CViComErrorConverter(&nativeError))
      {
        nativeIf = m_loader->GetInterface(&nativeError);
      }
      return new CWScan.CViComCWScanInterface(nativeIf);
    }

    private unsafe void ReleaseNativeLoader()
    {
      CViComLoaderCalls.Release((VelreFen.ViCom.CViComLoader*)m_loader);
      // After Release the field is set to null, so no member is left holding the released loader's
      // address.
      m_loader = null;
    }
  }
}
