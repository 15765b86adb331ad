/*
 * Describes the settings for one NR frequency: a front-end mask, a measurement rate, an SS
 * reference frequency and a nested cell-defining SSB block with its own advanced settings.
 * Constructing an SFrequencySetting builds the whole tree, because each constructor creates its
 * nested object and assigns a default to every one of its fields.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VelreFen.ViCom.Net.NR;


namespace VelreFen.ViCom.Net.NR
{
    public class SFrequencySetting
    {
        public class CellDefiningSSB
        {
            public class AdvancedSettings
            {
                public class SSBMapping
                {
                    public SSBMapping()
                    {
                    }

                    /// <summary>
                    /// No member is 0, so the constructor sets AUTO explicitly instead of relying
                    /// on the default value.
                    /// </summary>
                    public enum Type
                    {

                        BELOW_3_GHZ = 1,

                        ABOVE_3_GHZ = 2,

                        AUTO = 3
                    }
                }

                 public class SfnRepetitionPeriod
                {
                    public SfnRepetitionPeriod()
                    {
                    }
                    /// <summary>
                    /// Apart from FRAME_COUNT_3GPP at 0, each value equals the frame count in its
                    /// name, so a stored 64 reads as FRAME_COUNT_64.
                    /// </summary>
                    public enum Type
                    {

                        FRAME_COUNT_3GPP = 0,

                        FRAME_COUNT_1 = 1,

                        FRAME_COUNT_2 = 2,

                        FRAME_COUNT_4 = 4,

                        FRAME_COUNT_8 = 8,

                        FRAME_COUNT_16 = 16,

                        FRAME_COUNT_32 = 32,

                        FRAME_COUNT_64 = 64,

                        FRAME_COUNT_128 = 128,

                        FRAME_COUNT_256 = 256,

                        FRAME_COUNT_512 = 512,

                        FRAME_COUNT_1024 = 1024
                    }
                }

                public AdvancedSettings()
                {
                    this.enSSBMapping = SFrequencySetting.CellDefiningSSB.AdvancedSettings.SSBMapping.Type.AUTO;
                    this.bSychronizedNetwork = false;
                    this.bPSStoSSS0dBPowerRatio = true;
                    this.bPSStoSSS3dBPowerRatio = true;
                    this.enSfnRepetitionPeriod = SFrequencySetting.CellDefiningSSB.AdvancedSettings.SfnRepetitionPeriod.Type.FRAME_COUNT_3GPP;
                    // Both rates start at SDefs.INVALID_DWORD_VALUE, unlike dwMeasRatePer1000Sec
                    // in the outer class, which starts at 0.
                    this.dwSyncRatePer1000Sec = SDefs.INVALID_DWORD_VALUE;
                    this.dwTraceRatePer1000Sec = SDefs.INVALID_DWORD_VALUE;
                    this.bHighEfficiencyMode = true;
                }

                public SSBMapping.Type enSSBMapping;

                public bool bSychronizedNetwork;

                public bool bPSStoSSS0dBPowerRatio;

                public bool bPSStoSSS3dBPowerRatio;

                public SfnRepetitionPeriod.Type enSfnRepetitionPeriod;

                public uint dwSyncRatePer1000Sec;

                public uint dwTraceRatePer1000Sec;

                public bool bHighEfficiencyMode;

            };
            public class SSBPeriod
            {
                public SSBPeriod()
                {
                }

                /// <summary>
                /// The values are successive powers of two from 1 to 32, so each member occupies
                /// its own bit.
                /// </summary>
                public enum Type
                {

                    PERIOD_5MS = 1,

                    PERIOD_10MS = 2,

                    PERIOD_20MS = 4,

                    PERIOD_40MS = 8,

                    PERIOD_80MS = 16,

                    PERIOD_160MS = 32
                }
            };

            public class FrameStructureType
            {
                public FrameStructureType()
                {
                }

                /// <summary>
                /// This enum has no zero member, so the CellDefiningSSB constructor assigns FDD
                /// explicitly.
                /// </summary>
                public enum Type
                {

                    FDD = 1,

                    TDD = 2
                }
            }

            /// <summary>
            /// Creates the advanced settings, then sets pattern CASE_A, periodicity mask 4 and FDD.
            /// Neither enum type used here has a 0 member, so a field left unset would hold an
            /// unnamed value.
            /// </summary>
            public CellDefiningSSB()
            {
                this.advancedSettings = new SFrequencySetting.CellDefiningSSB.AdvancedSettings();
                this.enSSBPattern = SSBPattern.Type.CASE_A;
                this.bSSBPeriodicityMask = 4;
                this.enFrameStructureType = SFrequencySetting.CellDefiningSSB.FrameStructureType.Type.FDD;
            }

            public SSBPattern.Type enSSBPattern;

            public byte bSSBPeriodicityMask;

            public FrameStructureType.Type enFrameStructureType;

            public CellDefiningSSB.AdvancedSettings advancedSettings;

        }

        public uint dwFrontEndSelectionMask;

        public uint dwMeasRatePer1000Sec;

        public double dSSRefFrequencyInHz;

        public CellDefiningSSB cellDefiningSSB;

        /// <summary>
        /// dwFrontEndSelectionMask starts at 1, while the measurement rate and the reference
        /// frequency start at zero.
        /// </summary>
        public SFrequencySetting()
        {
            this.cellDefiningSSB = new CellDefiningSSB();
            this.dwFrontEndSelectionMask = 1;
            this.dwMeasRatePer1000Sec = 0;
            this.dSSRefFrequencyInHz = 0.0;
        }
    }

}
