/*
 * Holds a native WiMAX interface pointer, a data converter and a listener holder, and implements
 * the dispose pattern. Explicit disposal runs the native cleanup step and then disposes the
 * listener holder.
 */
using System;
using System.Runtime.CompilerServices;
using VelreFen.Tools;
using VelreFen.ViCom.WIMAX;
using VelreFen.ViCom;

namespace VelreFen.ViCom.Net.WIMAX
{
	#region CViComWimaxInterface
    public partial class CViComWimaxInterface : ICViComWimaxInterface
    {
		private unsafe VelreFen.ViCom.WIMAX.CViComWimaxInterface* m_nativeIf;
        private DataConverterCViComWimaxInterfaceData m_converter;
        private readonly WimaxListenerHolder listenerConverter;

		private void nativeDispose()
		{
		}
		#region IDisposable Support
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Because of the finally block, the listener holder is disposed even when the
				// native cleanup step throws.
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
