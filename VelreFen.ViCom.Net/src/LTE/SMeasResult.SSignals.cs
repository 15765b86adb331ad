using System;
using System.Collections.Generic;
using System.Linq;
using VelreFen.Tools.Net;

namespace VelreFen.ViCom.Net.LTE
{
    public partial class SMeasResult
    {
        public partial class SSignals
        {

            /// <summary>
            /// Every reference-typed member starts non-null, so a freshly built instance can be
            /// read without null checks even when the scanner reported no reference signal, impulse
            /// response, power or interference data.
            /// </summary>
            public SSignals()
            {
                // Created empty here; results that never arrive leave a default SReferenceSignal
                // rather than null.
                sRefSignal = new SReferenceSignal();
                // Stays an empty object unless one of the CSI CRS configuration flags produced
                // impulse response data.
                ImpulseResponse = new ChannelImpulseResponse();
                // Starts as an empty list, so an absent power report reads as zero entries rather
                // than null; callers append to this instance.
                ListOfPowerValues = new List<SPowerValue>();
                // Starts empty; it only gains entries when uplink TDD interference readings are
                // reported, so an empty list also covers cells with no such report.
                ListOfTddInterferer = new List<STddInterference>();
            }

            /// <summary>
            /// Signals
            /// Measured cell ID
            /// </summary>
            public UInt16 wPhysicalCellId;
            /// <summary>
            /// Network ID as reported by the base station, 0-8191.
            /// </summary>
            public UInt32 dwScannerBtsIdent;
            /// <summary>
            /// SRS NumberOfSymbolsPerSlot.
            /// </summary>
            public Byte bNumberOfSymbolsPerSlot;
            /// <summary>
            /// FrameStructureType. See
            /// Type.T_FDD,
            /// Type.T_TDD,
            /// Type.T_NONE.
            /// </summary>
            public FrameStructureType.Type enFrameStructureType;
            /// <summary>
            /// SSync (Secondary Synchronization) to PSync (Primary Synchronization) ratio in dB.
            /// </summary>
            public float? pfSSyncToPSyncRatioInDB;
            /// <summary>
            /// Does the difference between the slot timing of the LTE base station and the slot generation in the instrument exceed the standard's limit of 1.6 us (0.05 ppm).
            /// </summary>
            public bool bExceededDriftLimit;
            /// <summary>
            /// Sampling Rate Offset (SRO) results: Average Time Drift in ppm (parts per million).
            /// </summary>
            public float fAverageTimeDriftInPpm;
            /// <summary>
            /// Standard deviation Average Time Drift in ppm.
            /// </summary>
            public float fStdDevTimeDriftInPpm;
            /// <summary>
            /// Reference signal result.
            /// </summary>
            public SReferenceSignal sRefSignal;
            /// <summary>
            /// channel impulse response result*. CIR is available when using the
            /// ResourceConfigurationFlags.GET_CSI_CRS_SERVING_CELL or
            /// ResourceConfigurationFlags.GET_CSI_CRS_ALL_CELLS configuration flags.
            /// </summary>
            public ChannelImpulseResponse ImpulseResponse;
            /// <summary>
            /// Power measurements for all detected cells such as
            /// Reference Signal Received Power (RSRP),
            /// Reference Signal Received Quality (RSRQ),
            /// Reference Signal Strength Indicator (RSSI),
            /// Sync Power,
            /// Cell RSRP (RS-Power),
            /// Other Cells RSRP, and
            /// Other Cells RSSI.
            /// </summary>
            public List<SPowerValue> ListOfPowerValues;
            /// <summary>
            /// TDD Interference power if the UE reports an UL TDD Interference Received Power Indicator (URIP). URIP is available for ViCom versions from 2018-06-08.
            /// </summary>
            public List<STddInterference> ListOfTddInterferer;
        }
    }
}
