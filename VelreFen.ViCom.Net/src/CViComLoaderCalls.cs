/*
 * Static helpers that run the loader operations shared by every loader kind on a native loader
 * pointer: connect, disconnect, apply settings, fetch the basic interface and release. Each helper
 * creates a fresh native error record and passes its address to the native call. The Boolean
 * Connect converts that record with ConvertNoThrow and hands it back through the ref parameter.
 * The other helpers wrap the native call in a CViComErrorConverter scope. Strings and settings are
 * converted to native form through the converter singleton, and their CleanUp runs in finally, so
 * it also happens when the call throws. GetBasicInterface wraps the returned native pointer in a
 * new managed CViComBasicInterface.
 */
using System;

namespace VelreFen.ViCom.Net
{
    /// <summary>
    /// The loader members every family/technology loader shares, made on the vendor's common loader
    /// (a loader of any technology is passed as a VelreFen.ViCom.CViComLoader*).
    /// </summary>
    internal static class CViComLoaderCalls
    {
        /// <summary>
        /// Returns false and sets error when the receiver can't be connected; error is null on success.
        /// </summary>
        unsafe public static Boolean Connect(VelreFen.ViCom.CViComLoader* loader, String pcIpAddress, ref CViComError error, CViComReceiverListener listener, CViComReceiverListenerConverter listenerConverter)
        {
            DataConverterCViComBasicInterfaceData converter = DataConverterCViComBasicInterfaceData.Instance();
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            sbyte* nativeIpAddress = null;
            // The converter writes the native string into nativeIpAddress through its address.
            // CleanUp later receives the same address and the same managed string so that it can
            // undo this exact conversion.
            converter.Convert2Cpp(&nativeIpAddress, pcIpAddress);
            try
            {
                // For a null listener the listener converter returns null, so the native Connect
                // gets no listener. Otherwise the converter reuses its one native listener and
                // re-binds it to the new managed listener.
                VelreFen.ViCom.CViComReceiverListener* nativeListener = (VelreFen.ViCom.CViComReceiverListener*)listenerConverter.Convert(listener);
                Boolean connected = loader->Connect(nativeIpAddress, nativeListener, &nativeError);
                error = CViComErrorConverter.ConvertNoThrow(&nativeError);
                // Success needs both a true native result and no converted error. For example, a
                // native true with the error record set returns false and hands the error out
                // through the ref parameter.
                return connected && error == null;
            }
            finally
            {
                converter.CleanUp(&nativeIpAddress, pcIpAddress);
            }
        }

        /// <summary>
        /// Same steps as the Boolean overload, but the native error goes through a
        /// CViComErrorConverter scope instead of being returned.
        /// </summary>
        unsafe public static void Connect(VelreFen.ViCom.CViComLoader* loader, String pcIpAddress, CViComReceiverListener listener, CViComReceiverListenerConverter listenerConverter)
        {
            DataConverterCViComBasicInterfaceData converter = DataConverterCViComBasicInterfaceData.Instance();
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            sbyte* nativeIpAddress = null;
            converter.Convert2Cpp(&nativeIpAddress, pcIpAddress);
            try
            {
                VelreFen.ViCom.CViComReceiverListener* nativeListener = (VelreFen.ViCom.CViComReceiverListener*)listenerConverter.Convert(listener);
                using (new CViComErrorConverter(&nativeError))
                {
                    loader->Connect(nativeIpAddress, nativeListener, &nativeError);
                }
            }
            finally
            {
                converter.CleanUp(&nativeIpAddress, pcIpAddress);
            }
        }

        /// <summary>
        /// False when the loader was not connected.
        /// </summary>
        unsafe public static Boolean Disconnect(VelreFen.ViCom.CViComLoader* loader)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            Boolean disconnected;
            using (new CViComErrorConverter(&nativeError))
            {
                // The result is kept in a local so that it is returned only after the error scope
                // has closed.
                disconnected = loader->Disconnect(&nativeError);
            }
            return disconnected;
        }

        unsafe public static void SetSettings(VelreFen.ViCom.CViComLoader* loader, SReceiverSettings settings)
        {
            DataConverterCViComBasicInterfaceData converter = DataConverterCViComBasicInterfaceData.Instance();
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.SReceiverSettings nativeSettings = new VelreFen.ViCom.SReceiverSettings();
            converter.Convert2Cpp(&nativeSettings, settings);
            try
            {
                using (new CViComErrorConverter(&nativeError))
                {
                    loader->SetSettings(&nativeSettings, &nativeError);
                }
            }
            finally
            {
                converter.CleanUp(&nativeSettings, settings);
            }
        }

        unsafe public static CViComBasicInterface GetBasicInterface(VelreFen.ViCom.CViComLoader* loader)
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.CViComBasicInterface* nativeIf;
            using (new CViComErrorConverter(&nativeError))
            {
                nativeIf = loader->GetBasicInterface(&nativeError);
            }
            // Each call builds a new managed wrapper with its own raw-data listener converter, so
            // listener state is never shared between two wrappers.
            return new CViComBasicInterface(nativeIf);
        }

        unsafe public static void Release(VelreFen.ViCom.CViComLoader* loader)
        {
            // A null loader is skipped, so Release may be called with a loader that was never
            // created.
            if (loader != null)
            {
                VelreFen.ViCom.CViComLoader.Release(loader);
            }
        }
    }
}
