/*
 * Keeps a native RS232 interface pointer, a data converter and a listener holder, and implements
 * the dispose pattern. An explicit Dispose call runs the native cleanup step and then disposes the
 * listener holder.
 */
using System;
using System.Runtime.CompilerServices;
using VelreFen.Tools;
using VelreFen.ViCom.RS232;
using VelreFen.ViCom;

namespace VelreFen.ViCom.Net.RS232
{
	#region CViComRS232Interface
    public partial class CViComRS232Interface : ICViComRS232Interface
    {
		private unsafe VelreFen.ViCom.RS232.CViComRS232Interface* m_nativeIf;
        private DataConverterCViComRS232InterfaceData m_converter;
        private readonly Rs232ListenerHolder listenerConverter;

		private void nativeDispose()
		{
			return;
		}
		#region IDisposable Support
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			if(disposing)
			{
				// The finally block disposes the listener holder even if the native cleanup step
				// throws.
				try
				{
				// managed and unmanaged resources
				nativeDispose();
				}
				finally
				{
					listenerConverter.Dispose();
				}

 			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
	#endregion
}
