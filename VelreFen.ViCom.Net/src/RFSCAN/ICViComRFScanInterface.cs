/*
 * Declares the disposable RF scan contract. The sweep is configured through six separate setters:
 * span, section relation, ADC overflow action, rate, buffer time and attenuation limits. There is
 * no single combined configuration call. The interface also offers channel filtering, a request
 * for a derived result, polled results and a ScannerResultProcessor2 listener.
 */
using System;

using VelreFen.Tools.Net;

namespace VelreFen.ViCom.Net.RFSCAN
{
    //////////////////////////////////////////////////////////////////////////////////////
    public interface ICViComRFScanInterface : IDisposable
    {
        ICViComBasicInterface GetBasicInterface();
        void                  SetRfSweepFrequencySpan   ( SRfSweepRange rRfSweepRange );
        void                  SetRfSweepSectionRelation ( SRfSweepSectionRelation rRfSweepSectionRelation );
        void                  SetRfSweepAdcOverflowAction( SRfSweepAdcOverflowAction rRfSweepAdcOverflowAction );
        void                  SetRfSweepRate            ( SRfSweepRate rRfSweepRate );
        void                  SetRfSweepBufferTime      ( SRfSweepBuffer rRfSweepBuffer );
        void                  SetRfSweepAttenuationLimits( SRfSweepAttenuationLimits rRfSweepAttenuationLimits );
        /// <summary>
        /// This method returns the same SRfSweepRate type that SetRfSweepRate accepts. A caller can
        /// therefore pass the returned value straight back, or compare a requested rate against it
        /// before setting it.
        /// </summary>
        SRfSweepRate          GetMaxRfSweepRate         ( /* maximum supported sweep rate [sweeps/second] */ );
        SSettings             GetSettings               ( /*ouput*/ );
        void                  SetChannelFilter        ( SChannelFilter rChannelFilter ); // Start a 5G NR SS RSRP scan for a given FrequencyRange
        void                  RequestDerivedResult    ( SSpecificParameters rSpecificParameters ); // Issue proprietary request to derive a measurement result
        SMeasResult           GetResult               ( uint dwTimeOutInMs );
        /// <summary>
        /// The register and unregister calls take the same listener type, so the same instance must
        /// be passed to both to detach it.
        /// </summary>
        void                  RegisterResultDataListener  ( ScannerResultProcessor2 pListener );
        void                  UnregisterResultDataListener( ScannerResultProcessor2 pListener );
    } // ICViComRFScanInterface
}  // RFSCAN
