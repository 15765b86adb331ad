/*
 * Holds LTE channel scanner state: a channel index, an enabled flag and three scanner rates. The
 * constructor marks the index invalid with SDefs.INVALID_DWORD_VALUE and sets everything else to
 * false or zero.
 */
using System;

using VelreFen.ViCom;

namespace VelreFen.ViCom.Net.LTE
{
    public class FrameStructureType
    {
        /// <summary>
        /// No member is 0, so default(Type) names neither FDD nor TDD.
        /// </summary>
        public enum Type
        {
            FDD = 1,
            TDD = 2
        }
    }

    public class SChannelState
    {
        public UInt32 dwChannelIndex;
        public Boolean bIsEnabled;
        public double dNarrowbandScannerRateInHz;
        public double dWidebandScannerRateInHz;
        public double dMbmsScannerRateInHz;

        public SChannelState()
        {
            this.dwChannelIndex = SDefs.INVALID_DWORD_VALUE;
            this.bIsEnabled = false;
            this.dNarrowbandScannerRateInHz = 0.0;
            this.dWidebandScannerRateInHz = 0.0;
            this.dMbmsScannerRateInHz = 0.0;
        }
    }

}
