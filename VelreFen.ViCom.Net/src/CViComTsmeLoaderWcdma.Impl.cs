/*
 * Wraps a native WCDMA loader built by CreateTsme. The class is declared unsafe, so its members
 * use pointers without their own unsafe marker. The constructor puts the loader into a
 * NativeWcdmaLoader block on NativeHeap. Connect, Disconnect, SetSettings and GetBasicInterface
 * forward to CViComLoaderCalls through that loader, and GetInterface wraps its WCDMA interface.
 * DisposeStaticManagedUnmanagedObjects releases the loader, frees the block and nulls m_loader.
 */
using System;
using System.Runtime.InteropServices;

namespace VelreFen.ViCom.Net
{
    public unsafe partial class CViComTsmeLoaderWcdma
    {
        public CViComTsmeLoaderWcdma()
        {
            listenerConverter = new CViComReceiverListenerConverter();
            m_loader = (NativeWcdmaLoader*)NativeHeap.Alloc(sizeof(NativeWcdmaLoader));
            // CreateTsmw and CreateTsmx on the same type back the TSMW and Tsmx WCDMA wrappers.
            m_loader->m_pLoader = VelreFen.ViCom.WCDMA.ICViComTsmxLoaderWcdma.CreateTsme();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override Boolean Connect(String pcIpAddress, ref CViComError error, CViComReceiverListener listener)
        {
            // One converter, made in the constructor, serves both Connect overloads and every
            // connection.
            return CViComLoaderCalls.Connect((VelreFen.ViCom.CViComLoader*)m_loader->m_pLoader, pcIpAddress, ref error, listener, listenerConverter);
        }

        public override void Connect(String pcIpAddress, CViComReceiverListener listener)
        {
            CViComLoaderCalls.Connect((VelreFen.ViCom.CViComLoader*)m_loader->m_pLoader, pcIpAddress, listener, listenerConverter);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override Boolean Disconnect()
        {
            return CViComLoaderCalls.Disconnect((VelreFen.ViCom.CViComLoader*)m_loader->m_pLoader);
        }

        public override void SetSettings(SReceiverSettings settings)
        {
            CViComLoaderCalls.SetSettings((VelreFen.ViCom.CViComLoader*)m_loader->m_pLoader, settings);
        }

        public override CViComBasicInterface GetBasicInterface()
        {
            return CViComLoaderCalls.GetBasicInterface((VelreFen.ViCom.CViComLoader*)m_loader->m_pLoader);
        }

        /// <summary>
        /// A new WCDMA.CViComWcdmaInterface over the loader's native WCDMA interface; throws before Connect.
        /// </summary>
        public override Object GetInterface()
        {
            VelreFen.ViCom.CViComError nativeError = new VelreFen.ViCom.CViComError();
            VelreFen.ViCom.WCDMA.CViComWcdmaInterface* nativeIf;
            using (new CViComErrorConverter(&nativeError))
            {
                // This call uses the typed m_pLoader, not the CViComLoader cast of the other
                // methods.
                nativeIf = m_loader->m_pLoader->GetInterface(&nativeError);
            }
            return new WCDMA.CViComWcdmaInterface(nativeIf);
        }

        private void DisposeStaticManagedUnmanagedObjects()
        {
            // The null check turns a repeated call into a no-op. Release precedes Free because
            // m_pLoader lives inside the freed block.
            if (m_loader != null)
            {
                CViComLoaderCalls.Release((VelreFen.ViCom.CViComLoader*)m_loader->m_pLoader);
                NativeHeap.Free(m_loader);
                m_loader = null;
            }
        }
    }
}
