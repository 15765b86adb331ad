/*
 * Holds one NR channel's index, enabled flag and rate, which start as SDefs.INVALID_DWORD_VALUE,
 * false and 0.
 */
using System.Diagnostics.CodeAnalysis;
using VelreFen.ViCom.Net.NR;

namespace VelreFen.ViCom.Net.NR
{
    public class SChannelState
    {
        public SChannelState()
        {
            dwChannelIndex = SDefs.INVALID_DWORD_VALUE;
            bIsEnabled = false;
            dMeasRateInHz = 0.0;
        }

        public uint dwChannelIndex;

        public bool bIsEnabled;

        public double dMeasRateInHz;
    }
}
