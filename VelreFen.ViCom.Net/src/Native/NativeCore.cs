using System;
using System.Runtime.InteropServices;

// The wrapper's own native half (the C++ side of the C++/CLI wrapper), written as C# structs.
//
// Conventions every technology follows:
// - Native memory the wrapper hands over is taken with NativeHeap.Alloc and given back with
//   NativeHeap.Free, both on the HGlobal heap (so Marshal.StringToHGlobalAnsi memory is freed by
//   NativeHeap.Free too). The vendor layer keeps what it hands out (results stay valid until the
//   listener call returns or until the next GetResult).
// - A native listener is a struct of function-pointer slots m_CB_<Callback> (nint), in the order
//   of the vendor's listener of that technology, so a pointer to it is passed as a pointer to the
//   vendor's listener (a C++ derived-to-base conversion). Its holder (Convert/Release) allocates it,
//   lets the binder's Install keep the delegates and fills the slots with
//   Marshal.GetFunctionPointerForDelegate of those delegates; the vendor layer calls the slots. One
//   listener per interface at a time; Release zeroes and frees it after the vendor let it go.
// - Each interface member converts in (Convert2Cpp into locals), calls the vendor object with a
//   VelreFen.ViCom.CViComError* last, checks the error through
//   "using (new CViComErrorConverter(&nativeError))" (it throws CViComError), cleans up (CleanUp,
//   in a finally) and converts out (Convert2M).
// - Loaders: the members every loader shares go through CViComLoaderCalls on the vendor's common
//   loader (VelreFen.ViCom.CViComLoader*); a loader adds its constructor, GetInterface and release.
// A technology joins with: its vendor types, loader and interface structs and its measurement (a
// TechnologyScanner) in stubs/ViCom/<TECH>.cs (see CW.cs; a loader struct's Create names its
// Family); its listener and processor-peer structs in Native/Native<Tech>.cs here (see
// NativeCw.cs); and each partial class's missing half in <File>.Impl.cs beside its file.
namespace VelreFen.ViCom.Net
{
  /// <summary>
  /// The one allocator/free pair for native memory the wrapper hands to the vendor layer.
  /// </summary>
  public static unsafe class NativeHeap
  {
    /// <summary>
    /// Zeroed memory of size bytes.
    /// </summary>
    public static void* Alloc(int size)
    {
      byte* p = (byte*)Marshal.AllocHGlobal(size);
      for (int i = 0; i < size; i++)
        p[i] = 0;
      return p;
    }

    public static void Free(void* p)
    {
      if (p != null)
        Marshal.FreeHGlobal((IntPtr)p);
    }
  }

  /// <summary>
  /// The WCDMA converter's name for NativeHeap.Free.
  /// </summary>
  public static unsafe class CVcIfcMarshalling
  {
    public static void ViComFree(void* p)
    {
      NativeHeap.Free(p);
    }
  }

  /// <summary>
  /// The LTE converter's name for NativeHeap.Free.
  /// </summary>
  public static unsafe class DotNetToCpp
  {
    public static void CleanUp(void* p)
    {
      NativeHeap.Free(p);
    }
  }

  /// <summary>
  /// The native receiver listener, slots in the order of VelreFen.ViCom.CViComReceiverListener.
  /// </summary>
  internal struct NativeReceiverListenerImpl
  {
    public nint m_CB_OnConnectProgress;
    public nint m_CB_OnWarning;
    public nint m_CB_OnError;
  }

  /// <summary>
  /// The native raw data listener, slots in the order of VelreFen.ViCom.CViComRawDataProcessor.
  /// </summary>
  internal struct NativeCsharpViComRawDataProcessor
  {
    public nint m_CB_RegisterScannerId;
    public nint m_CB_RemoveScannerId;
    public nint m_CB_OnScannerDataMeasured;
    public nint m_CB_OnPolledControlEvent;
  }

  /// <summary>
  /// A native result listener under a placeholder name several technologies share (NativeListener:
  /// LTE, BLOCKIQ, RFSCAN; NativeListener2: IOT, GPS): slots in the order of the vendor's result
  /// listeners, which all lay them out alike.
  /// </summary>
  internal struct NativeListener
  {
    public nint m_CB_RegisterScannerId;
    public nint m_CB_RemoveScannerId;
    public nint m_CB_OnScannerDataMeasured;
  }

  internal struct NativeListener2
  {
    public nint m_CB_RegisterScannerId;
    public nint m_CB_RemoveScannerId;
    public nint m_CB_OnScannerDataMeasured;
  }

  /// <summary>
  /// A processor's native peer (the native listener it is bound to) under a placeholder name
  /// several technologies share (NativeInterface: GPS, BLOCKIQ; NativeScannerInterface: IOT,
  /// RFPOWERSCAN).
  /// </summary>
  public struct NativeInterface
  {
  }

  public struct NativeScannerInterface
  {
  }

  /// <summary>
  /// The messages of a measurement start as a linked list of the vendor's messages.
  /// </summary>
  public unsafe struct CsMessageList
  {
    public struct SLinkedObject
    {
      public VelreFen.ViCom.SMessage csMessage;
      public SLinkedObject* pNextElement;
    }

    public SLinkedObject* pFirstElement;
    public uint dwCountOfElements;
  }
}
namespace VelreFen.ViCom.Net.NR
{
  public partial class DataConverterCViComNrInterfaceData
  {
    /// <summary>
    /// The NR converter's name for NativeHeap.Free.
    /// </summary>
    unsafe private static void NRFreeMem(IntPtr p)
    {
      NativeHeap.Free((void*)p);
    }
  }
}
