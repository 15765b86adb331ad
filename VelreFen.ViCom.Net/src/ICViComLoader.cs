/*
 * Declares a loader that connects to a receiver by IP address and then hands out a typed
 * application interface and the basic interface. Connect either throws or returns a Boolean with
 * an error out-parameter.
 */
using System;

namespace VelreFen.ViCom.Net
{
    public interface ICViComLoader<APP_INTERFACE_CLASS> : IDisposable
        where APP_INTERFACE_CLASS : class
    {
        APP_INTERFACE_CLASS GetInterface();
        CViComBasicInterface GetBasicInterface();
        void SetSettings(SReceiverSettings settings);
        void Connect(String pcIpAddress);
        void Connect(String pcIpAddress, CViComReceiverListener listener);
        Boolean Connect(String pcIpAddress, out CViComError error);
        Boolean Connect(String pcIpAddress, out CViComError error, CViComReceiverListener listener);
        Boolean Connected();
        Boolean Disconnect();
    }
}
