/*
 * Generic loader that, when constructed, resolves the implementation type matching its interface
 * type argument and keeps the device type. It builds a device-specific inner loader lazily, the
 * first time settings are applied or a connection is made. Settings, connection and interface
 * access are forwarded to the CViComLoaderNoTemplate base, from which m_effectiveLoader is
 * inherited. Disposing disconnects first and then releases the base.
 */
using System;

using VelreFen.Tools;
using VelreFen.ViCom;

namespace VelreFen.ViCom.Net
{
// TEMPLATES {{{
public class CViComLoader<APP_INTERFACE_CLASS> : CViComLoaderNoTemplate, ICViComLoader<APP_INTERFACE_CLASS>
    where APP_INTERFACE_CLASS : class
{
    /// <summary>
    /// Null when Type.GetType cannot find the derived name; in that case the null is passed as-is
    /// to the builders.
    /// </summary>
    Type m_typeOfGeneric;
    DeviceType m_deviceType;

    // CONSTRUCTION {{{
    public CViComLoader(DeviceType deviceType)
    {
        try
        {
            m_deviceType = deviceType;

            // Example: VelreFen.ViCom.Net.ICViComBasicInterface becomes
            // VelreFen.ViCom.Net.CViComBasicInterface. Replace rewrites every occurrence in the
            // full name, not only the prefix.
            Type TType = this.GetType().GetGenericArguments()[0];
            String TypeName = TType.Name;
            if (TypeName.StartsWith("ICViCom"))
            {
                // Derive internal implementation class name from interface name
                String ImplName = TType.FullName.Replace("ICViCom", "CViCom");
                m_typeOfGeneric = Type.GetType(ImplName);
            }
            else if (TypeName.StartsWith("IViCom"))
            {
                // Derive internal implementation class name from interface name
                String ImplName = TType.FullName.Replace("IViCom", "ViCom");
                m_typeOfGeneric = Type.GetType(ImplName);
            }
            else
            {
                // Assume TypeName was passed in directly
                m_typeOfGeneric = TType;
            }
        }
        catch (Exception)
        {
            // A constructor that throws leaves the caller no object to dispose, so base resources
            // are released here before the exception is rethrown.
            base.Dispose(true);
            throw;
        }
    }
    // CONSTRUCTION }}}

    // DISPOSING {{{
    protected override void Dispose(System.Boolean bManagedDispose)
    {
        if (bManagedDispose)
        {
            try
            {
                // Disconnect runs before base cleanup, and the finally block still releases the
                // base if Disconnect throws.
                Disconnect();
            }
            finally
            {
                base.Dispose(true);
            }
        }
        else
        {
            // With bManagedDispose false, no Disconnect is attempted and only the base is
            // released.
            base.Dispose(false);
        }
    }
    // DISPOSING }}}

    public virtual new APP_INTERFACE_CLASS GetInterface()
    {
        // The cast throws InvalidCastException if the base returns an object of another type; null
        // passes through unchanged.
        return (APP_INTERFACE_CLASS)(base.GetInterface());
    }

    public virtual new CViComBasicInterface GetBasicInterface()
    {
        return GetBasicInterfaceForReal();
    }

    public virtual new void SetSettings(SReceiverSettings settings)
    {
        // Null settings are ignored silently and do not build the inner loader.
        if (settings != null)
        {
            CreateInnerLoader();
            base.SetSettings(settings);
        }
    }

    public virtual void Connect(String pcIpAddress)
    {
        CreateInnerLoader();
        // Casting null selects the base overload that takes a listener.
        base.Connect(pcIpAddress, (CViComReceiverListener)null);
    }

    public virtual void Connect(String pcIpAddress, CViComReceiverListener listener)
    {
        CreateInnerLoader();
        base.Connect(pcIpAddress, listener);
    }

    public virtual Boolean Connect(String pcIpAddress, out CViComError error)
    {
        CreateInnerLoader();
        // The out value must be assigned before it is passed by ref; the base may overwrite it
        // with an error.
        error = null;
        return base.Connect(pcIpAddress, ref error, null);
    }
    public virtual Boolean Connect(String pcIpAddress, out CViComError error, CViComReceiverListener listener)
    {
        CreateInnerLoader();
        error = null;
        return base.Connect(pcIpAddress, ref error, listener);
    }

    public virtual Boolean Connected()
    {
        // True once any Connect call or a non-null SetSettings has built the inner loader, even if
        // the base call afterwards failed.
        return (m_effectiveLoader != null);
    }
    public virtual new Boolean Disconnect()
    {
        return base.Disconnect();
    }



    // Helper functions to create effective loader based on 'DeviceType'
    private void CreateInnerLoader()
    {
        // The inner loader is built at most once, so m_deviceType only matters on the first call.
        if (m_effectiveLoader == null)
        {
            switch (m_deviceType)
            {
                // Unknown, TsmTest and any value outside the enum throw and leave
                // m_effectiveLoader null, so a later call tries again.
                case DeviceType.Unknown:
                    throw new System.Exception("Unsupported device type 'Unknown'");
                case DeviceType.Tsmx:
                    m_effectiveLoader = BuildTsmxLoader(m_typeOfGeneric);
                    break;

                case DeviceType.Tsmw:
                    m_effectiveLoader = BuildTsmwLoader(m_typeOfGeneric);
                    break;

                // Tsme and Tsme6 share one builder.
                case DeviceType.Tsme:
                case DeviceType.Tsme6:
                    m_effectiveLoader = BuildTsmeLoader(m_typeOfGeneric);
                    break;

                case DeviceType.Tsmx_Pps2:
                    m_effectiveLoader = BuildTsmxPps2Loader(m_typeOfGeneric);
                    break;
                case DeviceType.TsmTest:
                    throw new System.Exception("Unsupported device type 'TsmTest'");
                default:
                    throw new System.Exception(String.Format("Unsupported device type '{0}'", m_deviceType));
            }
        }
    }

}
// TEMPLATES }}}
}
