// Stand-in for the scanner behind the vendor's ViCom layer: what a test or the Host sets it to (the
// address it answers at, the signals on the air) and the faults it can be made to report. Own code.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace VelreFen.ViCom.StandIn
{
    /// <summary>A signal on the air, seen by every technology that measures power.</summary>
    public sealed class Emitter
    {
        public double dCenterFrequencyInHz;
        public double dBandwidthInHz;
        public double dPowerInDBm;

        public Emitter(double centerFrequencyInHz, double bandwidthInHz, double powerInDBm)
        {
            dCenterFrequencyInHz = centerFrequencyInHz;
            dBandwidthInHz = bandwidthInHz;
            dPowerInDBm = powerInDBm;
        }
    }

    public static unsafe class Scanner
    {
        /// <summary>The address (or name) the scanner answers at; any other address fails to connect.</summary>
        public static string Address = "127.0.0.1";

        /// <summary>The signals on the air.</summary>
        public static readonly List<Emitter> Emitters = new List<Emitter>
        {
            new Emitter(935.2e6, 200e3, -52.0),
            new Emitter(1842.6e6, 200e3, -67.0),
            new Emitter(2140.0e6, 3.84e6, -71.0),
        };

        /// <summary>The power of the air inside [fc - bw/2, fc + bw/2], noise included, in dBm.</summary>
        public static double PowerInBand(double centerFrequencyInHz, double bandwidthInHz, double noiseFigureInDB)
        {
            double lo = centerFrequencyInHz - bandwidthInHz / 2, hi = centerFrequencyInHz + bandwidthInHz / 2;
            double milliWatt = Math.Pow(10, (-174.0 + noiseFigureInDB + 10 * Math.Log10(bandwidthInHz)) / 10);
            lock (Emitters)
            {
                foreach (Emitter e in Emitters)
                {
                    double elo = e.dCenterFrequencyInHz - e.dBandwidthInHz / 2, ehi = e.dCenterFrequencyInHz + e.dBandwidthInHz / 2;
                    double overlap = Math.Min(hi, ehi) - Math.Max(lo, elo);
                    if (overlap > 0)
                        milliWatt += Math.Pow(10, e.dPowerInDBm / 10) * overlap / e.dBandwidthInHz;
                }
            }
            return 10 * Math.Log10(milliWatt);
        }

        /// <summary>
        /// The scanner drops its connections: each connected loader reports ConnectionLost to its
        /// receiver listener and to the low-level error handler, and stops measuring.
        /// </summary>
        public static void LoseConnection()
        {
            foreach (Session s in Session.ConnectedSessions())
                s.LoseConnection();
        }

        /// <summary>Each connected loader reports this warning to its receiver listener.</summary>
        public static void RaiseWarning(CViComReceiverListener.Warning.Type warning, string text)
        {
            foreach (Session s in Session.ConnectedSessions())
                s.Warn(warning, text);
        }

        /// <summary>Hands a text to the message tracer the wrapper set, if any.</summary>
        internal static void Trace(string text)
        {
            nint tracer = ViComNativeGlobals.g_messageTracer;
            if (tracer == 0)
                return;
            IntPtr p = Marshal.StringToHGlobalAnsi(text);
            try { ((delegate* unmanaged[Stdcall]<sbyte*, void>)tracer)((sbyte*)p); }
            finally { Marshal.FreeHGlobal(p); }
        }

        /// <summary>Reports a low-level error to the handler the wrapper registered, if any.</summary>
        internal static void LowLevelError(string text, string caption, uint nType)
        {
            NativeLowLevelErrorHandlerInterface* handler = ViComNativeGlobals.g_lowLevelErrHandlerForwarder;
            if (handler == null || handler->m_CB_OnLowLevelError == 0)
                return;
            IntPtr t = Marshal.StringToHGlobalAnsi(text), c = Marshal.StringToHGlobalAnsi(caption);
            try { ((delegate* unmanaged[Stdcall]<sbyte*, sbyte*, uint, void>)handler->m_CB_OnLowLevelError)((sbyte*)t, (sbyte*)c, nType); }
            finally { Marshal.FreeHGlobal(t); Marshal.FreeHGlobal(c); }
        }
    }

    /// <summary>Native memory and handles of the stand-in.</summary>
    internal static unsafe class NativeObject
    {
        /// <summary>A native object: one pointer-sized field holding a handle of impl.</summary>
        public static void* Create(object impl)
        {
            nint* p = (nint*)Alloc(sizeof(nint));
            *p = (nint)GCHandle.ToIntPtr(GCHandle.Alloc(impl));
            return p;
        }

        public static T Get<T>(nint hImpl) where T : class
        {
            return (T)GCHandle.FromIntPtr((IntPtr)hImpl).Target;
        }

        public static void Destroy(void* p)
        {
            if (p == null)
                return;
            GCHandle.FromIntPtr((IntPtr)(*(nint*)p)).Free();
            Free(p);
        }

        /// <summary>Zeroed native memory.</summary>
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

        public static sbyte* String(string s)
        {
            return (sbyte*)Marshal.StringToHGlobalAnsi(s);
        }

        public static void SetError(CViComError* pError, uint code, string text)
        {
            if (pError == null)
                return;
            pError->dwErrorCode = code;
            int n = text == null ? 0 : Math.Min(text.Length, 255);
            for (int i = 0; i < n; i++)
                pError->acErrorString[i] = (sbyte)(text[i] < 128 ? text[i] : '?');
            pError->acErrorString[n] = 0;
        }
    }

    /// <summary>The vendor's error codes the stand-in reports (the numbers of the wrapper's ViComErrorCode).</summary>
    internal static class ErrorCodes
    {
        public const uint NO_ERROR = 0;
        public const uint INTERNAL = 1;
        public const uint RECEIVER_INDEX_OUT_OF_RANGE = 109;
        public const uint START_OF_MEASUREMENT = 111;
        public const uint NO_DEVICE = 112;
        public const uint STATE_IDLE = 114;
        public const uint STATE_MEASUREMENT = 116;
        public const uint TIME_OUT = 119;
        public const uint RESULT_BUFFER_DEPTH_OUT_OF_RANGE = 120;
        public const uint INTERFACE_ALREADY_LOADED = 123;
        public const uint LISTENER_IS_NULL = 126;
        public const uint LISTENER_IS_ALREADY_REGISTERED = 128;
        public const uint FUNCTION_NOT_SUPPORTED_BY_DEVICE = 129;
        public const uint LISTENER_IS_NOT_REGISTERED = 130;
        public const uint CONNECT_FAILED = 131;
        public const uint TRANSDUCER_FILE_NOT_FOUND = 200;
        public const uint TRANSDUCER_FILE_INVALID_XML = 201;
    }
}
