/*
 * Handles disposal for the managed FastACD interface. The interface holds a native interface
 * pointer, the shared data converter, and one listener converter for each of IOT, NR, LTE and
 * FastACD itself. Dispose releases the four listener converters in a fixed order.
 */
using System;
using System.Runtime.InteropServices; //For generating .Net Wrapper function call parameters. Do Not Remove.
using VelreFen.ViCom.Core;
using VelreFen.ViCom.FastACD; //For generating .Net Wrapper function call parameters. Do Not Remove.
using VelreFen.ViCom.IOT;
using VelreFen.ViCom.NR;
using VelreFen.ViCom.Types;
using VelreFen.ViCom.LTE;
using VelreFen.ViCom.Net.LTE;

namespace VelreFen.ViCom.Net.FastACD
{
    public partial class ViComFastACDInterface : IViComFastACDInterface
    {
        private unsafe VelreFen.ViCom.FastACD.ViComFastACDInterface* m_nativeIf;
        private DataConverterViComFastACDInterfaceData m_converter;
        private readonly FastAcdListenerWrapper listenerConverter;
        private readonly NativeListenerHandle listenerConverterLTE;
        private readonly NativeListenerWrapper listenerConverterNR;
        private readonly IotListenerHandle listenerConverterIOT;

        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // Each disposal sits in the finally of the one before, so all four run in the
                // order IOT, NR, LTE, FastACD even if an earlier one throws.
                try
                {
                    listenerConverterIOT.Dispose();
                }
                finally
                {
                    try
                    {
                        listenerConverterNR.Dispose();
                    }
                    finally
                    {
                        try
                        {
                            listenerConverterLTE.Dispose();
                        }
                        finally
                        {
                            listenerConverter.Dispose();
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Dispose(false) does nothing in this class, so only the explicit call releases the
            // listeners.
            GC.SuppressFinalize(this);
        }
    }
}
