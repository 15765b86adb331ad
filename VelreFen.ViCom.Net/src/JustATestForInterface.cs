/*
 * Wraps a ListenerConverter: Register passes a listener to its Convert method, Dispose disposes
 * the converter, and Reset does nothing.
 */
using System;
using System.Text;
using System.Runtime.ExceptionServices;

namespace VelreFen.ViCom.Net
{
	class JustATestForInterface : IDisposable
	{
		private readonly ListenerConverter listenerConverter;

		public unsafe void Register(JustATestForInterfaceDataProcessor cliListener)
		{
			listenerConverter.Convert(cliListener);
		}

		public void Reset()
		{
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				((IDisposable)this.listenerConverter).Dispose();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
