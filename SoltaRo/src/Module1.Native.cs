// STAND-IN: the bridge's native half. Module1's lines use the names of a native support library
// (string, log, mutex, error, hash table, list, ref-counted object, licence) and of the C++ runtime's
// start-up code, whose code lived outside these files. They are declared here in the plainest form
// that compiles: opaque structs, a GCHandle slot for each gcroot, and the missing Module1 members as
// fields and externs like its own. Nothing calls this plumbing; an extern called would throw.
#pragma warning disable CS8981

using System.Runtime.CompilerServices;
using System.Security;

#region native support library
/// <summary>
/// These empty structs have no fields. In the code shown they appear only as pointer targets, such
/// as the Err.Data* that md takes.
/// </summary>
internal struct Str { }
internal struct Log { }
/// <summary>
/// Nesting gives qualified names like Mutex.Lock and HashTable.Iterator, so each inner type is
/// named through its outer one.
/// </summary>
internal struct Mutex { internal struct Lock { } }
internal struct Err { internal struct Data { } internal struct Print { } }
internal struct HashTable { internal struct Entry { } internal struct Iterator { } }
internal struct DLinkNode { }
internal struct DLinkList { }
internal struct Obj { }
internal struct q { }
internal struct r { }
internal struct s { }
internal struct wstr { }
internal struct ProductOption { }
internal struct Expiration { }

namespace SoltaRo
{
    /// <summary>
    /// Declaring these inside SoltaRo lets code in that namespace name them without a qualifier.
    /// </summary>
    internal struct MeasLic { }
    internal struct DflyLicense { internal struct Model { } internal struct Private { } }
}
#endregion

#region gcroot slots: one 32-bit GCHandle each
/// <summary>
/// The one int holds the GCHandle's 32-bit value, so each slot is four bytes. BridgeOpen reads the
/// bd slot with *((int*)t + 1) and turns it back with (GCHandle)(IntPtr), which works only while
/// these slots stay one int wide and in the bridge's field order.
/// </summary>
internal struct bc { private int handle; }
internal struct bd { private int handle; }
internal struct be { private int handle; }
internal struct bu { private int handle; }
#endregion

#region C++ runtime start-up
namespace b
{
    internal struct Progress { internal enum State { NotStarted, Started, Finished } }
    /// <summary>
    /// Holds one bu slot, so a LanguageSupport is laid out as a single GCHandle-sized int.
    /// </summary>
    internal struct LanguageSupport { private bu ErrorMessage; }
    internal class ThisModule { }
}

/// <summary>
/// With no explicit numbers, the values run 0, 1 and 2 in the order written.
/// </summary>
internal enum __enative_startup_state { __uninitialized, __initializing, __initialized }

internal struct _EXCEPTION_POINTERS { }

internal partial class Module1
{
    /// <summary>
    /// FixedAddressValueType keeps each of these statics at one address for the life of the
    /// process, so a pointer to it stays valid.
    /// </summary>
    [FixedAddressValueType]
    internal static bool la;
    [FixedAddressValueType]
    internal static bool lb;
    [FixedAddressValueType]
    internal static bool lc;
    [FixedAddressValueType]
    internal static int ld;
    [FixedAddressValueType]
    internal static bool ll;
    [FixedAddressValueType]
    internal static uint lp;
    /// <summary>
    /// delegate*&lt;void&gt;* is a pointer to a parameterless function pointer, so these fields can
    /// address a run of such pointers.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* lq;
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* lr;
    [FixedAddressValueType]
    internal static uint __native_dllmain_reason;
    [FixedAddressValueType]
    internal static uint __native_vcclrit_reason;
    [FixedAddressValueType]
    internal static __enative_startup_state __native_startup_state;

    /// <summary>
    /// Unmanaged marks the body as native code rather than IL, PreserveSig keeps the signature as
    /// written, and SuppressUnmanagedCodeSecurity skips the security stack walk on each call.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static void* md(Err.Data* p0, uint p1);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public extern static bool sb();
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public extern static bool sc();
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public extern static void sf();
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static void st(b.LanguageSupport* p0);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public extern static void sw();
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public extern static void tj(object p0);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public extern static object tk();
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public extern static void tl();
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public extern static void _app_exit_callback();
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public extern static void _exit_callback();
}
#endregion
