/*
 * Holds module-wide state and small helpers that let managed code read and write native objects
 * such as Str, Err, Mutex.Lock, HashTable and DLinkList through raw offsets, plus the startup and
 * shutdown code for the module in each application domain. Every field is read or stored as an
 * int, so each layout here assumes 4-byte pointers. The Bridge methods take a native bridge struct
 * and reach a DragonFlySkin object, a private driver and measurement table, and an event receiver
 * through GCHandles stored in that struct. Initialize counts domains in ld, and DomainUnload and
 * Cleanup count them back down; only the call that brings ld to zero runs sw. A reference-counted
 * lock and the unmanaged exit-callback lists are set up by InitializeLock and the _initatexit
 * methods.
 */
#pragma warning disable CS8981

using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using DragonFlySkin = ELVINIX.DragonFlySkin.DragonFlySkin;

#region module globals
internal partial class Module1
{
    /// <summary>
    /// Once-only guard for DomainUnload: the first caller swaps it from 0 to 1 with
    /// Interlocked.Exchange, and any later caller sees 1 and skips the unload work.
    /// </summary>
    [FixedAddressValueType]
    internal static int uninitialized;
    [FixedAddressValueType]
    internal static b.Progress.State initStateA;
    [FixedAddressValueType]
    internal static bool domainFlag;
    [FixedAddressValueType]
    internal static b.Progress.State initStateB;
    /// <summary>
    /// DomainUnload does nothing while this is zero, and ResetInitialized sets it back to zero.
    /// </summary>
    [FixedAddressValueType]
    internal static int initialized;
    [FixedAddressValueType]
    internal static b.Progress.State initStateC;
    [FixedAddressValueType]
    internal static b.Progress.State initStateD;
    /// <summary>
    /// Capacity in entries of the app-domain exit list; _initatexit_app_domain sets it to 32 for
    /// its 128-byte block, which fits only when each entry is 4 bytes.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;
    /// <summary>
    /// Holds the encoded start of the app-domain exit list, as returned by _encode_pointer, so it
    /// has to be decoded before it is dereferenced.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;
    /// <summary>
    /// Set equal to the start pointer when the list is created, so begin and end being equal marks
    /// a list with no entries.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// Raw GCHandle value read by GetLockObject; SetLockObject and AddLockRef set it back to null
    /// before handing a new lock object to tj.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* lockHandle;
    /// <summary>
    /// Number of outstanding lock references: AddLockRef raises it, and RemoveLockRef or
    /// ReleaseLockRef lower it, calling tl when it reaches zero.
    /// </summary>
    [FixedAddressValueType]
    internal static int lockCount;

    /// <summary>
    /// MethodImplOptions.Unmanaged marks these declarations as having native bodies, and
    /// PreserveSig keeps each signature exactly as written, so results come back without HRESULT
    /// translation.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static void* ty(SoltaRo.MeasLic* p0, uint p1);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static Str* tz(Str* p0);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static void ua(Str* p0);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static int ub(Str* p0, sbyte* p1);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static Log* uc(Log* p0);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static void ud(Log* p0);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static Mutex* ue(Mutex* p0, sbyte* p1);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static void uf(Mutex* p0);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static void ug(Mutex* p0);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static void uh(Mutex* p0);
    [DllImport("MSVCP80.dll", EntryPoint = "??3@YAXPAX@Z", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* p0);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static void ui(Err.Data* p0, Err.Print* p1);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static HashTable* uj(HashTable* p0, int p1, int p2);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static void uk(HashTable* p0);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe extern static bool mn(HashTable* p0, int p1, void* p2, void** p3, HashTable.Entry** p4);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static void* ul(HashTable* p0, int p1);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static void* um(HashTable* p0);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static void* un(HashTable.Iterator* p0, int* p1);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static void uo(DLinkNode* p0);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static void up(DLinkNode* p0, DLinkNode* p1, DLinkNode* p2);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static void uq(Obj* p0);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static void ur(Obj* p0);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static void us(char** p0, char* p1);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static SoltaRo.ResultFrame* ut(SoltaRo.ResultFrame* p0, SoltaRo.ResultFrame.Type p1, int p2, int p3, int p4);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static SoltaRo.Frame* uu(SoltaRo.Frame* p0, SoltaRo.Frame.Type p1, int p2);
    /// <summary>
    /// The @ prefix lets the C# keyword new serve as this method's name.
    /// </summary>
    [DllImport("MSVCP80.dll", EntryPoint = "??2@YAPAXI@Z", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* @new(uint p0);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static SoltaRo.DflyLicense.Model* uv(sbyte* p0, sbyte* p1);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static void* _getFiberPtrId();
    [DllImport("msvcr80.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public extern static void _amsg_exit(int p0);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();
    /// <summary>
    /// Kernel32 Sleep suspends the calling thread for the given number of milliseconds.
    /// </summary>
    [DllImport("Kernel32", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public extern static void Sleep(uint p0);
    /// <summary>
    /// Initialize passes the message stored in the string handle, together with the caught
    /// exception or null, to this overload.
    /// </summary>
    [DllImport("msvcr80.01", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public extern static void uw(string p0, System.Exception p1);
    [DllImport("msvcr80.01", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public extern static void uw(string p0);
    [DllImport("msvcr80.01", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public extern static void ux();
    /// <summary>
    /// Cleanup passes the exception that started the cleanup first and the one thrown during
    /// cleanup second, which may be null.
    /// </summary>
    [DllImport("msvcr80.01", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public extern static void uy(System.Exception p0, System.Exception p1);
    /// <summary>
    /// RegisterDomainUnload passes DomainUnload to this import.
    /// </summary>
    [DllImport("msvcr80.01", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public extern static void uz(System.EventHandler p0);
    /// <summary>
    /// NativeExitCallback calls this only while ll is set and clears ll right afterwards, so it
    /// runs at most once until ll is set again.
    /// </summary>
    [DllImport("msvcr80.01", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public extern static void _cexit();
    [DllImport("msvcr80.01", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);
    [DllImport("msvcr80.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public extern static void terminate();
    /// <summary>
    /// The _initatexit methods store only the value this returns, never the raw block address.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static void* _encode_pointer(void* p0);
    [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe extern static void* _decode_pointer(void* p0);
    [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encoded_null();

    /// <summary>
    /// The first 4-byte field of a Str holds its character pointer, so reading that int and casting
    /// it gives the C string without copying.
    /// </summary>
    internal unsafe static sbyte* StrCStr(Str* t)
    {
        return (sbyte*)*(int*)t;
    }

    /// <summary>
    /// A return of zero from ub counts as a match; any other value counts as not equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool StrEquals(Str* t, sbyte* cstr)
    {
        return ub(t, cstr) == 0;
    }

    /// <summary>
    /// Shares the Data block rather than copying it: the pointer in next's first field is stored
    /// into t, and the reference count at offset 0 of Data goes up by one. When next holds null, t
    /// becomes null and no count changes.
    /// </summary>
    [SpecialName]
    internal unsafe static Err* CopyErr(Err* t, Err* next)
    {
        int address = *(int*)next;
        *(int*)t = address;
        Err.Data* data = (Err.Data*)address;
        if (data != null)
        {
            *(int*)data = *(int*)data + 1;
        }

        return t;
    }

    /// <summary>
    /// Performs the same release as ReleaseErrData, reached through the Err wrapper's first field.
    /// When the count falls to zero, ui runs only if the byte at offset 20 is zero, and md frees
    /// the block in every case, so the order is count, then optional ui, then md.
    /// </summary>
    internal unsafe static void DestroyErr(Err* t)
    {
        Err.Data* data = (Err.Data*)*(int*)t;
        if (data != null)
        {
            *(int*)data = *(int*)data - 1;
            if (*(int*)data == 0)
            {
                if (*((sbyte*)data + 20) == 0)
                {
                    ui(data, null);
                }

                md(data, 1u);
            }
        }
    }

    /// <summary>
    /// Null is ignored, which lets callers pass an empty Err without checking it first.
    /// </summary>
    internal unsafe static void AddRefErrData(Err.Data* t)
    {
        if (t != null)
        {
            *(int*)t = *(int*)t + 1;
        }
    }

    /// <summary>
    /// Example: with a count of 2, the first release leaves 1 and frees nothing, and the second
    /// reaches 0, calls ui if the byte at offset 20 is zero, then calls md.
    /// </summary>
    internal unsafe static void ReleaseErrData(Err.Data* t)
    {
        if (t != null)
        {
            *(int*)t = *(int*)t - 1;
            if (*(int*)t == 0)
            {
                if (*((sbyte*)t + 20) == 0)
                {
                    ui(t, null);
                }

                md(t, 1u);
            }
        }
    }

    /// <summary>
    /// A Mutex.Lock keeps the Mutex pointer in its first int and a held flag in the byte at offset
    /// 8. ug is called only when the flag is clear, so a second acquire on a lock that is already
    /// held does nothing.
    /// </summary>
    internal unsafe static void AcquireMutexLock(Mutex.Lock* t)
    {
        if (*((sbyte*)t + 8) == 0)
        {
            ug((Mutex*)*(int*)t);
            *((sbyte*)t + 8) = 1;
        }
    }

    /// <summary>
    /// Mirrors AcquireMutexLock: uh runs only when the held flag at offset 8 is set, and then the
    /// flag is cleared, so releasing twice is harmless.
    /// </summary>
    internal unsafe static void ReleaseMutexLock(Mutex.Lock* t)
    {
        if (*((sbyte*)t + 8) != 0)
        {
            uh((Mutex*)*(int*)t);
            *((sbyte*)t + 8) = 0;
        }
    }

    /// <summary>
    /// Copies only the Mutex pointer and then passes the field at offset 4, treated as a Str, to
    /// tz; the held flag at offset 8 is not copied from src.
    /// </summary>
    [SpecialName]
    internal unsafe static Mutex.Lock* CopyMutexLock(Mutex.Lock* t, Mutex.Lock* src)
    {
        *(int*)t = *(int*)src;
        tz((Str*)((byte*)t + 4));
        return t;
    }

    internal unsafe static void ClearObj(Obj* t)
    {
    }

    /// <summary>
    /// Forwards to mn with a null fifth argument, so callers get only the bool result and whatever
    /// mn writes through pValue.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool HashTableInsert(HashTable* t, int key, void* value, void** pValue)
    {
        return mn(t, key, value, pValue, null);
    }

    /// <summary>
    /// An iterator is three ints: the table pointer, then two position fields that start at zero.
    /// </summary>
    internal unsafe static HashTable.Iterator* ConstructIterator(HashTable.Iterator* t, HashTable* table)
    {
        *(int*)t = (int)table;
        *((int*)t + 1) = 0;
        *((int*)t + 2) = 0;
        return t;
    }

    /// <summary>
    /// Clears only the two position fields and keeps the table pointer, so the same iterator can
    /// walk the table again from the start.
    /// </summary>
    internal unsafe static void ResetIterator(HashTable.Iterator* t)
    {
        *((int*)t + 1) = 0;
        *((int*)t + 2) = 0;
    }

    internal unsafe static void RemoveNode(DLinkNode* t)
    {
        uo(t);
    }

    /// <summary>
    /// A node's first int is the next pointer and its int at offset 8 is the payload that NodeData
    /// returns.
    /// </summary>
    internal unsafe static DLinkNode* NodeNext(DLinkNode* t)
    {
        return (DLinkNode*)*(int*)t;
    }

    internal unsafe static void* NodeData(DLinkNode* t)
    {
        return (void*)*(int*)((byte*)t + 8);
    }

    /// <summary>
    /// Passes the node, the list's int at offset 4 and the list header itself to up, so the header
    /// acts as a node of its own list.
    /// </summary>
    internal unsafe static void AppendNode(DLinkList* t, DLinkNode* node)
    {
        up(node, (DLinkNode*)*(int*)((byte*)t + 4), (DLinkNode*)t);
    }

    /// <summary>
    /// The end marker is the header's own address, so a walk that starts at ListFirst and follows
    /// NodeNext stops when it gets back to this address.
    /// </summary>
    internal unsafe static DLinkNode* ListEnd(DLinkList* t)
    {
        return (DLinkNode*)t;
    }

    internal unsafe static DLinkNode* ListFirst(DLinkList* t)
    {
        return (DLinkNode*)*(int*)t;
    }

    /// <summary>
    /// The q object is handed to ul as a HashTable, with the integer key passed straight through.
    /// </summary>
    internal unsafe static SoltaRo.MeasLic* FindMeasLic(q* t, int key)
    {
        return (SoltaRo.MeasLic*)ul((HashTable*)t, key);
    }

    /// <summary>
    /// Stores obj and then passes it to uq; every value built here must be paired with
    /// DestroyPrivateRef, which passes the same pointer to ur.
    /// </summary>
    internal unsafe static r* ConstructPrivateRef(r* t, SoltaRo.DflyLicense.Private* obj)
    {
        *(int*)t = (int)obj;
        uq((Obj*)obj);
        return t;
    }

    internal unsafe static void DestroyPrivateRef(r* t)
    {
        ur((Obj*)*(int*)t);
    }

    internal unsafe static SoltaRo.DflyLicense.Private* GetPrivate(r* t)
    {
        return (SoltaRo.DflyLicense.Private*)(*(int*)t);
    }

    /// <summary>
    /// Besides the table pointer and two zeroed position ints, copies the owns flag from byte 36 of
    /// the list into byte 12 of the iterator.
    /// </summary>
    internal unsafe static s* ConstructMeasLicIterator(s* t, q* list)
    {
        *(int*)t = (int)list;
        *((int*)t + 1) = 0;
        *((int*)t + 2) = 0;
        *((byte*)t + 12) = *((byte*)list + 36);
        return t;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool OwnsMeasLics(q* t)
    {
        return *((sbyte*)t + 36) != 0;
    }

    /// <summary>
    /// Drains the table by calling um until it returns null. While the byte at offset 36 is set,
    /// each record taken out is also passed to ty with 1; when it is clear, the records are removed
    /// but not passed on.
    /// </summary>
    internal unsafe static void ClearMeasLics(q* t)
    {
        SoltaRo.MeasLic* ptr = (SoltaRo.MeasLic*)um((HashTable*)t);
        if (ptr != null)
        {
            q* ptr2 = (q*)((byte*)t + 36);
            do
            {
                if (*((sbyte*)ptr2) != 0 && ptr != null)
                {
                    ty(ptr, 1u);
                }

                ptr = (SoltaRo.MeasLic*)um((HashTable*)t);
            }
            while ((nint)ptr != 0);
        }
    }

    /// <summary>
    /// Each call gives back the next record that um returns, and null once the table is empty.
    /// </summary>
    internal unsafe static SoltaRo.MeasLic* TakeFirstMeasLic(q* t)
    {
        return (SoltaRo.MeasLic*)um((HashTable*)t);
    }

    /// <summary>
    /// Passes the wstr's first field, its character pointer, to us together with dst.
    /// </summary>
    internal unsafe static void CopyWstr(wstr* t, char** dst)
    {
        us(dst, (char*)*(int*)t);
    }

    /// <summary>
    /// A ProductOption has a valid flag in byte 0, an id at offset 4, a type at offset 8, an
    /// Expiration pointer at offset 12 and a name pointer at offset 24.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsOptionValid(ProductOption* t)
    {
        return *(sbyte*)t != 0;
    }

    internal unsafe static int GetOptionId(ProductOption* t)
    {
        return *((int*)t + 1);
    }

    internal unsafe static int GetOptionType(ProductOption* t)
    {
        return *((int*)t + 2);
    }

    internal unsafe static Expiration* GetOptionExpiration(ProductOption* t)
    {
        return (Expiration*)*((int*)t + 3);
    }

    internal unsafe static void GetOptionName(ProductOption* t, char** dst)
    {
        us(dst, (char*)*(int*)((byte*)t + 24));
    }

    /// <summary>
    /// Copies all four ints of an Expiration: the value that the one-argument GetExpiration
    /// returns, followed by day, month and year.
    /// </summary>
    [SpecialName]
    internal unsafe static Expiration* CopyExpiration(Expiration* t, Expiration* expiration)
    {
        *(int*)t = *(int*)expiration;
        *((int*)t + 1) = *((int*)expiration + 1);
        *((int*)t + 2) = *((int*)expiration + 2);
        *((int*)t + 3) = *((int*)expiration + 3);
        return t;
    }

    internal unsafe static int GetExpiration(Expiration* t)
    {
        return *(int*)t;
    }

    /// <summary>
    /// Reads day, month and year from ints 1, 2 and 3 of the Expiration; int 0 is left to the other
    /// overload.
    /// </summary>
    internal unsafe static void GetExpiration(Expiration* t, int* day, int* month, int* year)
    {
        *day = *((int*)t + 1);
        *month = *((int*)t + 2);
        *year = *((int*)t + 3);
    }

    /// <summary>
    /// Frees the GCHandle kept in the first int and then zeroes that int. Call it once for each
    /// AllocBridgeHandle, because freeing a zero handle makes GCHandle.Free throw
    /// InvalidOperationException.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void FreeBridgeHandle(bc* t)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)t);
        handle.Free();
        *(int*)t = 0;
    }

    [DebuggerStepThrough]
    internal unsafe static void FreeSkinHandle(bd* t)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)t);
        handle.Free();
        *(int*)t = 0;
    }

    [DebuggerStepThrough]
    internal unsafe static void FreeReceiverHandle(be* t)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)t);
        handle.Free();
        *(int*)t = 0;
    }

    /// <summary>
    /// The int at offset 0 is a tag, and zero means the value is the int at offset 8; any other tag
    /// means the value is the double at offset 8. Casting the double truncates toward zero, so 2.9
    /// gives 2 and -2.9 gives -2.
    /// </summary>
    internal unsafe static int VariantToInt(SoltaRo.SuperDuperFlySkinVariant* t)
    {
        return *(int*)t == 0 ? *((int*)t + 2) : (int)(*((double*)t + 1));
    }

    internal unsafe static double VariantToDouble(SoltaRo.SuperDuperFlySkinVariant* t)
    {
        // When the tag is zero the int at offset 8 is widened to a double, so 5 becomes 5.0 with
        // no rounding.
        return *(int*)t == 0 ? *((int*)t + 2) : *((double*)t + 1);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool VariantIsInt(SoltaRo.SuperDuperFlySkinVariant* t)
    {
        return *(int*)t == 0;
    }

    /// <summary>
    /// The bridge struct keeps GCHandles in its first three ints: the private driver and
    /// measurement table at offset 0, the DragonFlySkin at offset 4 and the event receiver at
    /// offset 8; the int at offset 12 is the counter that BridgeIsActive uses.
    /// </summary>
    internal unsafe static void BridgeInitialize(SoltaRo.SuperDuperFlySkinBridge* t)
    {
        DragonFlySkin obj = (DragonFlySkin)((GCHandle)(IntPtr)(*((int*)t + 1))).Target;
        string productVersion = "";
        obj.initialize(productVersion, productVersion, 7.983523483e+103);
    }

    /// <summary>
    /// Looks for the first empty slot in drivers, starting at index 1, so slot 0 is never handed
    /// out. Example: with driverArraySize 4 and slots 1 and 2 taken, i stops at 3, a new
    /// DriverEntry is stored there, addDriver gets 3 as its index and 3 is returned; if every slot
    /// from 1 up is taken, the result is -1.
    /// </summary>
    internal unsafe static int BridgeAddDriver(SoltaRo.SuperDuperFlySkinBridge* t, sbyte* port, int model)
    {
        SoltaRo.DriverEntry entry = new SoltaRo.DriverEntry();
        int i = 1;
        for (; i < ((SoltaRo.SuperDuperFlySkinBridge_Private)((GCHandle)(IntPtr)(*(int*)t)).Target).driverArraySize
               && ((SoltaRo.SuperDuperFlySkinBridge_Private)((GCHandle)(IntPtr)(*(int*)t)).Target).drivers[i] != null; i++)
        {
        }

        if (i >= ((SoltaRo.SuperDuperFlySkinBridge_Private)((GCHandle)(IntPtr)(*(int*)t)).Target).driverArraySize || i < 0)
        {
            return -1;
        }

        ((SoltaRo.SuperDuperFlySkinBridge_Private)((GCHandle)(IntPtr)(*(int*)t)).Target).drivers[i] = entry;
        DragonFlySkin skin = (DragonFlySkin)((GCHandle)(IntPtr)(*((int*)t + 1))).Target;
        // new string(sbyte*) reads port as a null-terminated byte string and converts it to a
        // managed string.
        skin.addDriver("", model, new string(port), 0, i);
        return i;
    }

    /// <summary>
    /// Only tells the skin to delete the driver; the drivers slot is emptied only by BridgeClose.
    /// </summary>
    internal unsafe static void BridgeRemoveDriver(SoltaRo.SuperDuperFlySkinBridge* t, int driverId)
    {
        ((DragonFlySkin)((GCHandle)(IntPtr)(*((int*)t + 1))).Target).deleteDriver(driverId);
    }

    /// <summary>
    /// Closes the driver in the skin first and then empties its slot, so the returned id can be
    /// handed out again by BridgeAddDriver. driverId must be a valid index into drivers.
    /// </summary>
    internal unsafe static void BridgeClose(SoltaRo.SuperDuperFlySkinBridge* t, int driverId)
    {
        ((DragonFlySkin)((GCHandle)(IntPtr)(*((int*)t + 1))).Target).close(driverId);
        ((SoltaRo.SuperDuperFlySkinBridge_Private)((GCHandle)(IntPtr)(*(int*)t)).Target).drivers[driverId] = null;
    }

    /// <summary>
    /// driverId must be a valid index into drivers, and an empty slot gives -1. Measurement slots
    /// are searched from index 0, and the chosen index becomes the measurement id sent to
    /// addMeasurement and returned. Example: with measArraySize 2 and slot 0 taken, the result is
    /// 1.
    /// </summary>
    internal unsafe static int BridgeAddMeasurement(SoltaRo.SuperDuperFlySkinBridge* t, int driverId, SoltaRo.Measurements measurementType)
    {
        SoltaRo.DriverEntry driverEntry = ((SoltaRo.SuperDuperFlySkinBridge_Private)((GCHandle)(IntPtr)(*(int*)t)).Target).drivers[driverId];
        if (driverEntry == null)
        {
            return -1;
        }

        SoltaRo.MeasEntry measEntry = new SoltaRo.MeasEntry(driverId, measurementType);
        // The new entry takes its model from the driver entry it belongs to.
        measEntry.model = driverEntry.model;

        int count = ((SoltaRo.SuperDuperFlySkinBridge_Private)((GCHandle)(IntPtr)(*(int*)t)).Target).measArraySize;
        int i;
        for (i = 0; i < count && ((SoltaRo.SuperDuperFlySkinBridge_Private)((GCHandle)(IntPtr)(*(int*)t)).Target).measurements[i] != null;
             i++)
        {
        }

        if (i >= count)
        {
            return -1;
        }

        ((SoltaRo.SuperDuperFlySkinBridge_Private)((GCHandle)(IntPtr)(*(int*)t)).Target).measurements[i] = measEntry;
        DragonFlySkin skin = (DragonFlySkin)((GCHandle)(IntPtr)(*((int*)t + 1))).Target;
        skin.addMeasurement(driverId, (int)measurementType, i, "Measurement");
        return i;
    }

    /// <summary>
    /// An empty slot is a no-op; otherwise the skin is told to delete the measurement under its
    /// driver before the slot is emptied. measurementId must be a valid index into measurements.
    /// </summary>
    internal unsafe static void BridgeDeleteMeasurement(SoltaRo.SuperDuperFlySkinBridge* t, int measurementId)
    {
        SoltaRo.MeasEntry measEntry = ((SoltaRo.SuperDuperFlySkinBridge_Private)((GCHandle)(IntPtr)(*(int*)t)).Target).measurements[measurementId];
        if (measEntry != null)
        {
            int driverId = measEntry.driverId;
            ((DragonFlySkin)((GCHandle)(IntPtr)(*((int*)t + 1))).Target).deleteMeasurement(driverId, measurementId);
            ((SoltaRo.SuperDuperFlySkinBridge_Private)((GCHandle)(IntPtr)(*(int*)t)).Target).measurements[measurementId] = null;
        }
    }

    /// <summary>
    /// The same lookup as the other measurement calls: an empty slot does nothing, and a filled one
    /// passes its driver id, the measurement id and frameMask to setFrameMask.
    /// </summary>
    internal unsafe static void BridgeChangeMeasurement(SoltaRo.SuperDuperFlySkinBridge* t, int measurementId, int frameMask)
    {
        SoltaRo.MeasEntry measEntry = ((SoltaRo.SuperDuperFlySkinBridge_Private)((GCHandle)(IntPtr)(*(int*)t)).Target).measurements[measurementId];
        if (measEntry != null)
        {
            int driverId = measEntry.driverId;
            ((DragonFlySkin)((GCHandle)(IntPtr)(*((int*)t + 1))).Target).setFrameMask(driverId, measurementId,
                frameMask);
        }
    }

    /// <summary>
    /// Looks up the slot to find the owning driver id, since the skin needs both ids; an empty slot
    /// starts nothing.
    /// </summary>
    internal unsafe static void BridgeStartMeasurement(SoltaRo.SuperDuperFlySkinBridge* t, int measurementId)
    {
        SoltaRo.MeasEntry measEntry = ((SoltaRo.SuperDuperFlySkinBridge_Private)((GCHandle)(IntPtr)(*(int*)t)).Target).measurements[measurementId];
        if (measEntry != null)
        {
            int driverId = measEntry.driverId;
            ((DragonFlySkin)((GCHandle)(IntPtr)(*((int*)t + 1))).Target).startMeasurement(driverId, measurementId);
        }
    }

    internal unsafe static void BridgeStopMeasurement(SoltaRo.SuperDuperFlySkinBridge* t, int measurementId)
    {
        SoltaRo.MeasEntry measEntry = ((SoltaRo.SuperDuperFlySkinBridge_Private)((GCHandle)(IntPtr)(*(int*)t)).Target).measurements[measurementId];
        if (measEntry != null)
        {
            int driverId = measEntry.driverId;
            ((DragonFlySkin)((GCHandle)(IntPtr)(*((int*)t + 1))).Target).stopMeasurement(driverId, measurementId);
        }
    }

    internal unsafe static void BridgeSingleSweepMeasurement(SoltaRo.SuperDuperFlySkinBridge* t, int measurementId)
    {
        SoltaRo.MeasEntry measEntry = ((SoltaRo.SuperDuperFlySkinBridge_Private)((GCHandle)(IntPtr)(*(int*)t)).Target).measurements[measurementId];
        if (measEntry != null)
        {
            int driverId = measEntry.driverId;
            ((DragonFlySkin)((GCHandle)(IntPtr)(*((int*)t + 1))).Target).singleSweepMeasurement(driverId,
                measurementId);
        }
    }

    /// <summary>
    /// Creates a receiver for this bridge and event, makes it the target of the handle at offset 8,
    /// then reads it back and subscribes its setFrame to the static DragonFlySkin.setFrame event.
    /// Each call adds one more handler, and nothing here removes the handlers of earlier receivers.
    /// </summary>
    internal unsafe static void BridgeOnEvent(SoltaRo.SuperDuperFlySkinBridge* t, SoltaRo.DataEvent* dataEvent)
    {
        SoltaRo.EventReceiver eventReceiver = new SoltaRo.EventReceiver(t, dataEvent);
        GCHandle receiverHandle = (GCHandle)(IntPtr)(*((int*)t + 2));
        receiverHandle.Target = eventReceiver;
        GCHandle handlerHandle = (GCHandle)(IntPtr)(*((int*)t + 2));
        DragonFlySkin.setFrame += new DragonFlySkin.SetFrameDelegate(((SoltaRo.EventReceiver)handlerHandle.Target).setFrame);
    }

    internal unsafe static void BridgeGetSummary(SoltaRo.SuperDuperFlySkinBridge* t, sbyte* summary)
    {
    }

    /// <summary>
    /// The only measurement lookup here that checks bounds: an id outside 0 to measArraySize - 1,
    /// or an empty slot, gives 0 instead of a sequence number.
    /// </summary>
    internal unsafe static int BridgeGetSequenceNumber(SoltaRo.SuperDuperFlySkinBridge* t, int measurementId, int frameType)
    {
        if (measurementId >= 0 && measurementId < ((SoltaRo.SuperDuperFlySkinBridge_Private)((GCHandle)(IntPtr)(*(int*)t)).Target).measArraySize)
        {
            SoltaRo.MeasEntry measEntry = ((SoltaRo.SuperDuperFlySkinBridge_Private)((GCHandle)(IntPtr)(*(int*)t)).Target).measurements[measurementId];
            return measEntry == null ? 0 : measEntry.getSequenceNumber(frameType);
        }

        return 0;
    }

    /// <summary>
    /// measurementId is not used. The int at offset 12 is read and then incremented, and the result
    /// compares the old value with 9000, so starting from zero the first 9000 calls return true and
    /// every later call returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool BridgeIsActive(SoltaRo.SuperDuperFlySkinBridge* t, int measurementId)
    {
        int num = *((int*)t + 3);
        int num2 = num;
        *((int*)t + 3) = num + 1;
        return num2 < 9000;
    }

    /// <summary>
    /// GCHandle.Alloc makes a normal handle that keeps t alive until FreeBridgeHandle frees it; the
    /// handle is stored as an int in tmp's first field.
    /// </summary>
    internal unsafe static bc* AllocBridgeHandle(bc* tmp, SoltaRo.SuperDuperFlySkinBridge_Private t)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(t);
        *(int*)tmp = (int)((void*)intPtr);
        return tmp;
    }

    internal unsafe static SoltaRo.SuperDuperFlySkinBridge_Private GetBridgePrivate(bc* t)
    {
        return (SoltaRo.SuperDuperFlySkinBridge_Private)((GCHandle)(IntPtr)(*(int*)t)).Target;
    }

    /// <summary>
    /// The handle starts with no target so the slot exists before any skin does; SetSkin fills it
    /// in later and FreeSkinHandle releases it.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static bd* AllocSkinHandle(bd* t)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
        *(int*)t = (int)((void*)intPtr);
        return t;
    }

    [DebuggerStepThrough]
    internal unsafe static bd* SetSkin(bd* tmp, DragonFlySkin t)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)tmp);
        handle.Target = t;
        return tmp;
    }

    internal unsafe static DragonFlySkin GetSkin(bd* t)
    {
        return (DragonFlySkin)((GCHandle)(IntPtr)(*(int*)t)).Target;
    }

    /// <summary>
    /// Same pattern as AllocSkinHandle: an empty handle that SetReceiver fills in and
    /// FreeReceiverHandle releases.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static be* AllocReceiverHandle(be* t)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
        *(int*)t = (int)((void*)intPtr);
        return t;
    }

    [DebuggerStepThrough]
    internal unsafe static be* SetReceiver(be* tmp, SoltaRo.EventReceiver t)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)tmp);
        handle.Target = t;
        return tmp;
    }

    internal unsafe static SoltaRo.EventReceiver GetReceiver(be* t)
    {
        return (SoltaRo.EventReceiver)((GCHandle)(IntPtr)(*(int*)t)).Target;
    }

    /// <summary>
    /// uint.MaxValue marks the DllMain reason as unset; any other value counts as set.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool DllMainReasonSet()
    {
        if (__native_dllmain_reason == uint.MaxValue)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Windows passes 1 to DllMain for process attach and 0 for process detach, and these two
    /// checks compare against those values.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool DllMainAttaching()
    {
        return __native_dllmain_reason == 1;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool DllMainDetaching()
    {
        return __native_dllmain_reason == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool VcclritReasonSet()
    {
        if (__native_vcclrit_reason == uint.MaxValue)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns true when the DllMain reason is unset, when the vcclrit reason is set, or when the
    /// DllMain reason is neither attach nor detach. Example: a DllMain reason of 2 with the vcclrit
    /// reason unset gives true, and 1 with the vcclrit reason unset gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ReasonNeedsInit()
    {
        if (__native_dllmain_reason == uint.MaxValue)
        {
            return true;
        }

        if (__native_vcclrit_reason != uint.MaxValue)
        {
            return true;
        }

        return __native_dllmain_reason != 1 && __native_dllmain_reason != 0;
    }

    /// <summary>
    /// Ignores the cookie and always returns 0.
    /// </summary>
    internal unsafe static int EmptyCookieCallback(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// Returns true when sb() holds and la is clear, or when sc() holds, lc is clear and the native
    /// startup state is still uninitialized; otherwise returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitializationPending()
    {
        if (sb() && !la)
        {
            return true;
        }

        if (sc() && !lc && __native_startup_state == __enative_startup_state.__uninitialized)
        {
            return true;
        }

        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitFlagSet()
    {
        return lb;
    }

    /// <summary>
    /// ResetInitialized and the setters after it put the module flags back to their starting
    /// values; with initialized at zero, DomainUnload skips its work.
    /// </summary>
    internal static void ResetInitialized()
    {
        initialized = 0;
    }

    internal static void ResetUninitialized()
    {
        uninitialized = 0;
    }

    internal static void ResetDomainFlag()
    {
        domainFlag = false;
    }

    internal static void ResetInitStateC()
    {
        initStateC = b.Progress.State.NotStarted;
    }

    internal static void ResetInitStateB()
    {
        initStateB = b.Progress.State.NotStarted;
    }

    internal static void ResetInitStateD()
    {
        initStateD = b.Progress.State.NotStarted;
    }

    internal static void ResetInitStateA()
    {
        initStateA = b.Progress.State.NotStarted;
    }

    /// <summary>
    /// The failure message is stored before sf is called, so if sf throws, a caller that reads
    /// GetString reports the message for this step.
    /// </summary>
    internal unsafe static void InitializeDefaultDomain(b.LanguageSupport* t)
    {
        SetStringHandle((bu*)t, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        sf();
    }

    [DebuggerStepThrough]
    internal unsafe static void RegisterDomainUnload(b.LanguageSupport* t)
    {
        // The message is set before registering, and registering hooks DomainUnload to uz so
        // domain teardown runs the unload work.
        SetStringHandle((bu*)t, "The C++ module failed to load during registration for the unload events.\n");
        uz(new EventHandler(DomainUnload));
    }

    internal static void RunAppExitCallbacks()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs the exit callbacks and clears la. When ll is set it also calls _cexit, marks native
    /// startup as uninitialized and clears ll, so a second call does not repeat _cexit. It always
    /// clears lc and returns 0.
    /// </summary>
    internal unsafe static int NativeExitCallback(void* cookie)
    {
        _exit_callback();
        la = false;
        if (ll)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            ll = false;
        }

        lc = false;
        return 0;
    }

    /// <summary>
    /// Does its work only if the module is initialized and this is the first call to flip
    /// uninitialized. It lowers ld, runs the app exit callbacks, and calls sw only when ld reaches
    /// zero. Example: ld at 2 goes to 1 without sw, and the next domain's unload takes it to 0 and
    /// runs sw.
    /// </summary>
    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void DomainUnload(object source, EventArgs arguments)
    {
        if (initialized != 0 && Interlocked.Exchange(ref uninitialized, 1) == 0)
        {
            bool lastDomain = Interlocked.Decrement(ref ld) == 0;
            _app_exit_callback();
            if (lastDomain)
            {
                sw();
            }
        }
    }

    /// <summary>
    /// Undoes the count that Initialize added, with the same last-domain test as DomainUnload but
    /// without its once-only guard. An exception thrown here is passed to uy together with
    /// innerException, the failure that led to the cleanup.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal unsafe static void Cleanup(b.LanguageSupport* t, Exception innerException)
    {
        try
        {
            bool lastDomain = Interlocked.Decrement(ref ld) == 0;
            RunAppExitCallbacks();
            if (lastDomain)
            {
                sw();
            }
        }
        catch (Exception exception)
        {
            uy(innerException, exception);
        }
        catch
        {
            uy(innerException, null);
        }
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal unsafe static void Initialize(b.LanguageSupport* t)
    {
        bool incremented = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            // Stored first so that a failure anywhere later is reported with this message, unless
            // a later step such as InitializeDefaultDomain replaces it.
            SetStringHandle((bu*)t, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                // The increment sits in a finally block so it cannot be interrupted, and incremented
                // then shows exactly whether Cleanup must undo it.
                Interlocked.Increment(ref ld);
                incremented = true;
            }

            // Runs the remaining startup work; an exception from it reaches the handlers below,
            // which call Cleanup only if ld was already raised.
            st(t);
        }
        catch (Exception exception)
        {
            if (incremented)
            {
                Cleanup(t, exception);
            }

            // Reports the message stored most recently in the string handle, which names the step
            // that failed.
            uw(GetString((bu*)t), exception);
        }
        catch
        {
            // This handler catches whatever the typed catch does not, so null is passed where an
            // exception object would go.
            if (incremented)
            {
                Cleanup(t, null);
            }

            uw(GetString((bu*)t), null);
        }
    }

    /// <summary>
    /// Allocates the string handle that SetStringHandle and GetString use; each construct needs a
    /// matching DestroyLanguageSupport to free it.
    /// </summary>
    internal unsafe static b.LanguageSupport* ConstructLanguageSupport(b.LanguageSupport* t)
    {
        AllocStringHandle((bu*)t);
        return t;
    }

    internal unsafe static void DestroyLanguageSupport(b.LanguageSupport* t)
    {
        FreeStringHandle((bu*)t);
    }

    [DebuggerStepThrough]
    internal unsafe static bu* AllocStringHandle(bu* t)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
        *(int*)t = (int)((void*)intPtr);
        return t;
    }

    [DebuggerStepThrough]
    internal unsafe static void FreeStringHandle(bu* t)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)t);
        handle.Free();
        *(int*)t = 0;
    }

    /// <summary>
    /// Replaces the target of the existing handle rather than allocating a new one, so the handle
    /// must already come from AllocStringHandle.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static bu* SetStringHandle(bu* tmp, string t)
    {
        GCHandle handle = (GCHandle)(IntPtr)(*(int*)tmp);
        handle.Target = t;
        return tmp;
    }

    /// <summary>
    /// Returns null when no message has been stored since the handle was allocated.
    /// </summary>
    internal unsafe static string GetString(bu* t)
    {
        return (string)((GCHandle)(IntPtr)(*(int*)t)).Target;
    }

    /// <summary>
    /// Converts lockHandle back to a GCHandle and returns it boxed, or null when lockHandle is
    /// null.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static ValueType GetLockObject()
    {
        if (lockHandle != null)
        {
            IntPtr intPtr = new IntPtr(lockHandle);
            return (ValueType)GCHandle.FromIntPtr(intPtr);
        }

        return null;
    }

    [DebuggerStepThrough]
    internal unsafe static void SetLockObject(object value)
    {
        lockHandle = null;
        tj(value);
    }

    /// <summary>
    /// The lock counts as initialized exactly when tk() returns a non-null object.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockInitialized()
    {
        if (tk() == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// On first use, or after the lock object is gone, creates a fresh object, hands it to tj and
    /// resets the count to 0 before raising it. Example: the first call leaves lockCount at 1 and a
    /// second call leaves 2.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void AddLockRef()
    {
        if (!IsLockInitialized())
        {
            object value = new object();
            lockHandle = null;
            tj(value);
            lockCount = 0;
        }

        lockCount++;
    }

    /// <summary>
    /// The lock object is handed to tl only at the exact step to zero; an extra call drops the
    /// count below zero without calling tl.
    /// </summary>
    [DebuggerStepThrough]
    internal static void RemoveLockRef()
    {
        lockCount--;
        if (lockCount == 0)
        {
            tl();
        }
    }

    /// <summary>
    /// Requires an initialized lock, because Monitor.Enter throws ArgumentNullException when tk()
    /// returns null.
    /// </summary>
    [DebuggerStepThrough]
    internal static void EnterLock()
    {
        Monitor.Enter(tk());
    }

    [DebuggerStepThrough]
    internal static void ExitLock()
    {
        Monitor.Exit(tk());
    }

    /// <summary>
    /// Enters only when the lock exists and reports whether it did, so callers should call
    /// TryExitLock only after a true result.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        bool result = false;
        if (IsLockInitialized())
        {
            Monitor.Enter(tk());
            result = true;
        }

        return result;
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        bool result = false;
        if (IsLockInitialized())
        {
            Monitor.Exit(tk());
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Adds a reference and then reports whether a lock object is now available; a true result must
    /// later be balanced by ReleaseLockRef.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitializeLock()
    {
        AddLockRef();
        return IsLockInitialized();
    }

    [DebuggerStepThrough]
    internal static void ReleaseLockRef()
    {
        lockCount--;
        if (lockCount == 0)
        {
            tl();
        }
    }

    /// <summary>
    /// Only after a lock reference is taken does this allocate 128 unmanaged bytes, store the
    /// encoded address in lq, set lr equal to lq for an empty list and set lp to 32 entries. It
    /// returns 1 on success and 0 when no lock could be set up.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_m()
    {
        int result = 0;
        if (InitializeLock())
        {
            IntPtr intPtr = Marshal.AllocHGlobal(128);
            lq = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
            lr = lq;
            lp = 32u;
            result = 1;
        }

        return result;
    }

    /// <summary>
    /// Builds the app-domain list the same way as _initatexit_m, but returns 1 even when
    /// InitializeLock fails and nothing is allocated.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_app_domain()
    {
        if (InitializeLock())
        {
            IntPtr intPtr = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }

        return 1;
    }

    /// <summary>
    /// Any type defined in this module would do; typeof(b.ThisModule).Module gives the module that
    /// contains it.
    /// </summary>
    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(b.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// The pointer value is treated as a metadata method token, resolved in this module, and the
    /// entry point of the resolved method is returned as a function pointer.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        ModuleHandle moduleHandle = GetThisModuleHandle();
        RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
        IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
        return (delegate*<void*>)(void*)functionPointer;
    }
}
#endregion
