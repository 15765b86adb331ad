/*
 * Owns a pointer to a native listener that starts as null. Dispose() runs Dispose(true), which
 * calls FreeMem, and then suppresses finalization; Dispose(false) does nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace VelreFen.ViCom.Net
{
	internal partial class NativeListenerHolder : IDisposable 
	{
		unsafe private NativeListener * m_ptrNativeListener;

		public unsafe NativeListenerHolder()
		{
			m_ptrNativeListener = null;
		}
		//
		// Customized Dispose 
		//
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
{
			if(disposing == true) {
				FreeMem();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
