using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace SoltaRo.Tests
{
    /// <summary>
    /// The native host's side of the tests: a bridge block in native memory, built and destroyed
    /// through the bridge's constructor and destructor, and a DataEvent that keeps a copy of each
    /// record it is handed.
    /// </summary>
    unsafe sealed class NativeHost : IDisposable
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void RecordCallback(DataEvent* self, Frame* record);

        public readonly SuperDuperFlySkinBridge* Bridge;
        public readonly DataEvent* Event;
        readonly RecordCallback _callback;
        readonly List<object> _records = new List<object>();

        public NativeHost()
        {
            Bridge = (SuperDuperFlySkinBridge*)Marshal.AllocHGlobal(sizeof(SuperDuperFlySkinBridge));
            *Bridge = new SuperDuperFlySkinBridge();
            _callback = OnRecord;
            Event = (DataEvent*)Marshal.AllocHGlobal(sizeof(DataEvent));
            Event->callback = (void*)Marshal.GetFunctionPointerForDelegate(_callback);
        }

        public int AddDriver(string port, int model = 1)
        {
            fixed (byte* p = Encoding.ASCII.GetBytes(port + "\0"))
            {
                return Bridge->AddDriver((sbyte*)p, model);
            }
        }

        /// <summary>The bridge's current event receiver (slot 2).</summary>
        public EventReceiver Receiver
        {
            get { return Module1.GetReceiver((be*)((int*)Bridge + 2)); }
        }

        public List<object> Records
        {
            get { lock (_records) return new List<object>(_records); }
        }

        void OnRecord(DataEvent* self, Frame* record)
        {
            object copy;
            if (record->type == Frame.Type.Gps) copy = *(Gps*)record;
            else if (record->type == Frame.Type.ReceiverStatus) copy = *(ReceiverStatus*)record;
            else if (((ResultFrame*)record)->subType == 1) copy = *(UmtsCarrier*)record;
            else copy = *(UmtsTimeStamp*)record;   // the four timestamp records share one layout
            lock (_records) _records.Add(copy);
        }

        public void Dispose()
        {
            Bridge->Dispose();
            Marshal.FreeHGlobal((IntPtr)Bridge);
            Marshal.FreeHGlobal((IntPtr)Event);
            GC.KeepAlive(_callback);
        }
    }
}
