/*
 * Holds at most one loader helper and forwards connection, settings and interface requests to it,
 * so a null helper means the object is not connected. Derived classes obtain a helper from the
 * Build methods, which compare a requested interface Type with the types each device family
 * supports and create the matching loader. Every forwarding call goes through EffectiveLoader,
 * which throws while no helper is held. Disconnect and Dispose both disconnect the helper and
 * clear the field, so later forwarding calls throw until another helper is assigned.
 */
using VelreFen.ViCom.Net.ACD;
using VelreFen.ViCom.Net.BLOCKIQ;
using VelreFen.ViCom.Net.CDMA;
using VelreFen.ViCom.Net.CW;
using VelreFen.ViCom.Net.CWScan;
using VelreFen.ViCom.Net.FastACD;
using VelreFen.ViCom.Net.GPS;
using VelreFen.ViCom.Net.GSM;
using VelreFen.ViCom.Net.IOT;
using VelreFen.ViCom.Net.LTE;
using VelreFen.ViCom.Net.NR;
using VelreFen.ViCom.Net.RFPOWERSCAN;
using VelreFen.ViCom.Net.RFSCAN;
using VelreFen.ViCom.Net.RS232;
using VelreFen.ViCom.Net.WCDMA;
using VelreFen.ViCom.Net.WIMAX;
using System;
using System.Runtime.InteropServices;

namespace VelreFen.ViCom.Net
{
    public class CViComLoaderNoTemplate : IDisposable
    {
        /// <summary>
        /// The current helper, or null when not connected. In this class only the copy constructor
        /// assigns it, so a derived class must set it before calling any forwarding method.
        /// </summary>
        protected CViComLoaderHelper m_effectiveLoader;

        /// <summary>
        /// True whenever a helper object is held, whatever the outcome of the helper's own Connect
        /// call.
        /// </summary>
        public bool Connected => m_effectiveLoader != null;

        /// <summary>
        /// Copies the helper reference, so both instances share one helper. Disposing or
        /// disconnecting one clears only its own field, while the other keeps the disconnected
        /// helper and still reports Connected.
        /// </summary>
        protected CViComLoaderNoTemplate(CViComLoaderNoTemplate that)
        {
            m_effectiveLoader = that.m_effectiveLoader;
        }

        protected CViComLoaderNoTemplate()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the explicit path, with disposing true, releases the helper. The false path does
        /// nothing here.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ResetEffectiveLoader();
            }
        }

        /// <summary>
        /// Throws through EffectiveLoader when no helper is held.
        /// </summary>
        protected CViComBasicInterface GetBasicInterfaceForReal() => EffectiveLoader().GetBasicInterface();

        /// <summary>
        /// The bool is marshalled as one byte. The result and the ref error come from the helper's
        /// Connect.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected bool Connect(string pcIpAddress, ref CViComError error, CViComReceiverListener listener) => EffectiveLoader().Connect(pcIpAddress, ref error, listener);

        /// <summary>
        /// Overload without an error argument; it also throws through EffectiveLoader if no helper
        /// is held.
        /// </summary>
        protected void Connect(string pcIpAddress, CViComReceiverListener listener) => EffectiveLoader().Connect(pcIpAddress, listener);

        [return: MarshalAs(UnmanagedType.U1)]
        protected bool Disconnect()
        {
            // Defaults to true, so disconnecting an object that holds no helper counts as success.
            bool flag = true;
            if (m_effectiveLoader != null)
            {
                flag = EffectiveLoader().Disconnect();
                // Cleared even when the helper's Disconnect returns false, so the object is never
                // left holding a helper after this call.
                m_effectiveLoader = null;
            }
            return flag;
        }

        protected void SetSettings(SReceiverSettings settings)
        {
            EffectiveLoader().SetSettings(settings);
        }

        protected object GetInterface() => EffectiveLoader().GetInterface();

        protected CViComLoaderHelper EffectiveLoader()
        {
            // Reads the field once, so the null check and the returned value refer to the same
            // helper.
            CViComLoaderHelper local = m_effectiveLoader;
            if (local == null)
            {
                throw new Exception("Loader not connected to a scanner");
            }
            return local;
        }

        /// <summary>
        /// TSMx family: seven interface types are mapped. GPS yields the PPS2 GPS loader, the same
        /// one BuildTsmxPps2Loader returns. An unmatched type throws with its name in the message,
        /// and a null type throws when its Name is read.
        /// </summary>
        protected CViComLoaderHelper BuildTsmxLoader(Type type)
        {
            if (type == typeof(CViComCdmaInterface))
            {
                return new CViComTsmxLoaderCdma();
            }
            if (type == typeof(CViComCWInterface))
            {
                return new CViComTsmxLoaderCW();
            }
            if (type == typeof(CViComRFScanInterface))
            {
                return new CViComTsmxLoaderRFScan();
            }
            if (type == typeof(CViComWcdmaInterface))
            {
                return new CViComTsmxLoaderWcdma();
            }
            if (type == typeof(CViComGsmInterface))
            {
                return new CViComTsmxLoaderGsm();
            }
            if (type == typeof(CViComGpsInterface))
            {
                return new CViComTsmxPps2LoaderGps();
            }
            if (type == typeof(CViComRS232Interface))
            {
                return new CViComTsmxLoaderRS232();
            }
            throw new Exception("No loader for TSMx<" + type.Name + ">");
        }

        /// <summary>
        /// Accepts only the GPS interface; any other type throws.
        /// </summary>
        protected CViComLoaderHelper BuildTsmxPps2Loader(Type type)
        {
            if (type == typeof(CViComGpsInterface))
            {
                return new CViComTsmxPps2LoaderGps();
            }
            throw new Exception("No loader for TSMx<" + type.Name + ">");
        }

        /// <summary>
        /// TSMW family: ten interface types. BlockIq, IoT, NR, CW, RFScan and RS232 are not mapped
        /// and fall through to the exception.
        /// </summary>
        protected CViComLoaderHelper BuildTsmwLoader(Type type)
        {
            if (type == typeof(CViComCdmaInterface))
            {
                return new CViComTsmwLoaderCdma();
            }
            if (type == typeof(CViComRFPowerScanInterface))
            {
                return new CViComTsmwLoaderRFPowerScan();
            }
            if (type == typeof(CViComWcdmaInterface))
            {
                return new CViComTsmwLoaderWcdma();
            }
            if (type == typeof(CViComGsmInterface))
            {
                return new CViComTsmwLoaderGsm();
            }
            if (type == typeof(CViComLteInterface))
            {
                return new CViComTsmwLoaderLte();
            }
            if (type == typeof(CViComGpsInterface))
            {
                return new CViComTsmwLoaderGps();
            }
            if (type == typeof(CViComAcdInterface))
            {
                return new CViComTsmwLoaderAcd();
            }
            if (type == typeof(CViComCWScanInterface))
            {
                return new CViComTsmwLoaderCWScan();
            }
            if (type == typeof(CViComWimaxInterface))
            {
                return new CViComTsmwLoaderWimax();
            }
            if (type == typeof(ViComFastACDInterface))
            {
                return new CViComTsmwLoaderFastACD();
            }
            throw new Exception("No loader for TSMW<" + type.Name + ">");
        }

        /// <summary>
        /// TSME family: thirteen interface types. It is the only builder that maps BlockIq, IoT and
        /// NR.
        /// </summary>
        protected CViComLoaderHelper BuildTsmeLoader(Type type)
        {
            if (type == typeof(CViComCdmaInterface))
            {
                return new CViComTsmeLoaderCdma();
            }
            if (type == typeof(CViComRFPowerScanInterface))
            {
                return new CViComTsmeLoaderRFPowerScan();
            }
            if (type == typeof(CViComWcdmaInterface))
            {
                return new CViComTsmeLoaderWcdma();
            }
            if (type == typeof(CViComGsmInterface))
            {
                return new CViComTsmeLoaderGsm();
            }
            if (type == typeof(CViComLteInterface))
            {
                return new CViComTsmeLoaderLte();
            }
            if (type == typeof(CViComGpsInterface))
            {
                return new CViComTsmeLoaderGps();
            }
            if (type == typeof(CViComAcdInterface))
            {
                return new CViComTsmeLoaderAcd();
            }
            if (type == typeof(CViComCWScanInterface))
            {
                return new CViComTsmeLoaderCWScan();
            }
            if (type == typeof(CViComWimaxInterface))
            {
                return new CViComTsmeLoaderWimax();
            }
            if (type == typeof(CViComBlockIqInterface))
            {
                return new CViComTsmeLoaderBlockIq();
            }
            if (type == typeof(CViComIotInterface))
            {
                return new CViComTsmeLoaderIot();
            }
            if (type == typeof(CViComNrInterface))
            {
                return new CViComTsmeLoaderNr();
            }
            if (type == typeof(ViComFastACDInterface))
            {
                return new CViComTsmeLoaderFastACD();
            }
            throw new Exception("No loader for TSME<" + type.Name + ">");
        }

        /// <summary>
        /// The direct builders below skip type dispatch and always create one fixed loader.
        /// </summary>
        protected CViComLoaderHelper BuildTsmxLoaderCdma() => new CViComTsmxLoaderCdma();

        protected CViComLoaderHelper BuildTsmwLoaderCdma() => new CViComTsmwLoaderCdma();

        protected CViComLoaderHelper BuildTsmeLoaderCdma() => new CViComTsmeLoaderCdma();

        protected CViComLoaderHelper BuildTsmxLoaderCW() => new CViComTsmxLoaderCW();

        protected CViComLoaderHelper BuildTsmwLoaderCWScan() => new CViComTsmwLoaderCWScan();

        protected CViComLoaderHelper BuildTsmeLoaderCWScan() => new CViComTsmeLoaderCWScan();

        protected CViComLoaderHelper BuildTsmxLoaderWcdma() => new CViComTsmxLoaderWcdma();

        protected CViComLoaderHelper BuildTsmwLoaderWcdma() => new CViComTsmwLoaderWcdma();

        protected CViComLoaderHelper BuildTsmeLoaderWcdma() => new CViComTsmeLoaderWcdma();

        /// <summary>
        /// Returns the TSMx RF scan loader, the same type BuildTsmxLoader gives for
        /// CViComRFScanInterface.
        /// </summary>
        protected CViComLoaderHelper BuildTsmxLoaderRFPowerScan() => new CViComTsmxLoaderRFScan();

        protected CViComLoaderHelper BuildTsmwLoaderRFPowerScan() => new CViComTsmwLoaderRFPowerScan();

        protected CViComLoaderHelper BuildTsmeLoaderRFPowerScan() => new CViComTsmeLoaderRFPowerScan();

        protected CViComLoaderHelper BuildTsmxLoaderGsm() => new CViComTsmxLoaderGsm();

        protected CViComLoaderHelper BuildTsmwLoaderGsm() => new CViComTsmwLoaderGsm();

        protected CViComLoaderHelper BuildTsmeLoaderGsm() => new CViComTsmeLoaderGsm();

        protected CViComLoaderHelper BuildTsmwLoaderLte() => new CViComTsmwLoaderLte();

        protected CViComLoaderHelper BuildTsmeLoaderLte() => new CViComTsmeLoaderLte();

        /// <summary>
        /// Same loader type that the TSMx and TSMx PPS2 dispatchers return for GPS.
        /// </summary>
        protected CViComLoaderHelper BuildTsmxPps2LoaderGps() => new CViComTsmxPps2LoaderGps();

        protected CViComLoaderHelper BuildTsmwLoaderGps() => new CViComTsmwLoaderGps();

        protected CViComLoaderHelper BuildTsmeLoaderGps() => new CViComTsmeLoaderGps();

        protected CViComLoaderHelper BuildTsmwLoaderAcd() => new CViComTsmwLoaderAcd();

        protected CViComLoaderHelper BuildTsmeLoaderAcd() => new CViComTsmeLoaderAcd();

        protected CViComLoaderHelper BuildTsmwLoaderWimax() => new CViComTsmwLoaderWimax();

        protected CViComLoaderHelper BuildTsmeLoaderWimax() => new CViComTsmeLoaderWimax();

        protected CViComLoaderHelper BuildTsmeLoaderNR() => new CViComTsmeLoaderNr();

        /// <summary>
        /// Unlike Disconnect, this ignores the helper's result. If the helper's Disconnect throws,
        /// the field keeps its value.
        /// </summary>
        private void ResetEffectiveLoader()
        {
            CViComLoaderHelper local = m_effectiveLoader;
            if (local != null)
            {
                local.Disconnect();
                m_effectiveLoader = null;
            }
        }
    }
}
