/*
 * Keeps one native CW loader behind the managed loader overrides; unlike the TSME and TSMW
 * loaders, its factory Create takes no receiver type. Connect, Disconnect, SetSettings and
 * GetBasicInterface cast m_loader to CViComLoader* and forward to CViComLoaderCalls. GetInterface
 * calls the native loader directly under a CViComErrorConverter and wraps its CW interface
 * pointer. ReleaseNativeLoader clears m_loader.
 */
using System;
using System.Runtime.InteropServices;

namespace VelreFen.ViCom.Net
{
  public partial class CViComTsmxLoaderCW
  {
    public unsafe CViComTsmxLoaderCW()
    {
      // Both Connect overloads pass this converter, with the listener, to the helper.
      listenerConverter = new CViComReceiverListenerConverter();
      m_loader = VelreFen.ViCom.CW.ICViComTsmxLoaderCW.Create();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override unsafe Boolean Connect(String pcIpAddress, ref CViComError error, CViComReceiverListener listener)
    {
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
    /// A new CW.CViComCWInterface over the loader's native CW interface; throws before Connect.
    /// </summary>
    public override unsafe Object GetInterface()
    {
      VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
      VelreFen.ViCom.CW.CViComCWInterface* nativeIf;
      // The converter is built over &nativeError, the same address the native call receives, and
      // is disposed once the block closes.
      using (new CViComErrorConverter(&nativeError))
      {
        nativeIf = m_loader->GetInterface(&nativeError);
      }
      return new CW.CViComCWInterface(nativeIf);
    }

    private unsafe void ReleaseNativeLoader()
    {
      CViComLoaderCalls.Release((VelreFen.ViCom.CViComLoader*)m_loader);
      m_loader = null;
    }
  }
}
