/*
 * Describes how one IoT frequency is measured: its center frequency, averaging count, operation
 * mode, front-end mask, and whether the measurement stops after the first BTS.
 */
using System;

namespace VelreFen.ViCom.Net.IOT
{
    public class SFrequencySetting
    {
        public double dCenterFrequencyInHz;
        public uint dwAvgBlockCountPer1000Sec;
        public OperationMode.Type enOperationMode;
        public uint dwFrontEndSelectionMask;
        public bool bStopMeasAfterFirstBts;

        public SFrequencySetting()
        {
            dCenterFrequencyInHz = 0.0;
            dwAvgBlockCountPer1000Sec = 0;
            dwFrontEndSelectionMask = 1;
            // OperationMode numbering starts at 1, so the default enum value 0 is not a named
            // mode. Setting IN_BAND here keeps the field valid.
            enOperationMode = OperationMode.Type.IN_BAND;
            bStopMeasAfterFirstBts = false;
        }
        public class OperationMode
        {
            public enum Type : int
            {
                IN_BAND = (1),
                GUARD_BAND = (2),
                STAND_ALONE = (3),
            }
        }
    }
}
