/*
 * Wraps one native RFSCAN loader. The constructor creates it and a listener converter, and
 * m_loader holds the created pointer itself, with no NativeHeap block. The pointer is cast to
 * CViComLoader for the CViComLoaderCalls forwarding methods and to ICViComTsmxLoaderRFScan for
 * GetInterface, which wraps the RFSCAN interface. CleanUp releases the loader and sets m_loader to
 * null.
 */
using System;
using System.Runtime.InteropServices;

namespace VelreFen.ViCom.Net
{
  public partial class CViComTsmxLoaderRFScan
  {
    public unsafe CViComTsmxLoaderRFScan()
    {
      listenerConverter = new CViComReceiverListenerConverter();
      // The pointer is stored as Create returns it; the methods below reinterpret this one pointer
      // as whichever native type they call.
      m_loader = (NativeLoader*)VelreFen.ViCom.RFSCAN.ICViComTsmxLoaderRFScan.Create();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override unsafe Boolean Connect(String pcIpAddress, ref CViComError error, CViComReceiverListener listener)
    {
      // Both Connect overloads pass the converter made in the constructor.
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
    /// A new RFSCAN.CViComRFScanInterface over the loader's native interface; throws before Connect.
    /// </summary>
    public override unsafe Object GetInterface()
    {
      VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
      VelreFen.ViCom.RFSCAN.CViComRFScanInterface* nativeIf;
      using (new CViComErrorConverter(&nativeError))
      {
        nativeIf = ((VelreFen.ViCom.RFSCAN.ICViComTsmxLoaderRFScan*)m_loader)->GetInterface(&nativeError);
      }
      return new RFSCAN.CViComRFScanInterface(nativeIf);
    }

    private unsafe void CleanUp()
    {
      // Release needs the pointer, so it runs before m_loader is nulled.
      CViComLoaderCalls.Release((VelreFen.ViCom.CViComLoader*)m_loader);
      m_loader = null;
    }
  }
}
