/*
 * Wraps a native block-IQ interface pointer together with a data converter and a native listener
 * holder. Dispose() runs Dispose(true), which disposes the listener holder inside a finally block,
 * and then suppresses finalization.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using VelreFen.ViCom.Net;

namespace VelreFen.ViCom.Net.BLOCKIQ {

	public partial class CViComBlockIqInterface : ICViComBlockIqInterface
	{
		unsafe private global::VelreFen.ViCom.BLOCKIQ.CViComBlockIqInterface * m_nativeIf;

		private DataConverterCViComBlockIqInterfaceData m_converter;

		readonly private NativeListenerHolder listenerConverter;

		private void CleanUp()
		{
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if(disposing == true) {
				try {
				}
				finally {
					listenerConverter.Dispose();
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
