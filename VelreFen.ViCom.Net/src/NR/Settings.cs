/*
 * Defines the settings objects for the NR receiver as plain classes whose constructors fill in
 * defaults. SSettings is the root and builds one SChannelSettings, one SDemodulationSettings and
 * one SResultBufferDepth. Channel settings hold a frequency table, a channel model with preset
 * limits, and TAE options. Demodulation settings hold a list of SDemodRequest entries, each typed
 * by the Pdu and DemodMode enums.
 */
using System;

namespace VelreFen.ViCom.Net.NR
{
    public class SChannelSettings {
        /// <summary>
        /// Starts at 0 while the table is null; nothing in this class keeps it equal to the table's
        /// length.
        /// </summary>
        public uint dwCount;

        public SFrequencySetting[] pTableOfFrequencySetting;

        public SRsCinrChannelModel RsCinrChannelModel;

        public STaeSettings TaeSettings;

        public SChannelSettings() {
            RsCinrChannelModel = new SRsCinrChannelModel();
            TaeSettings = new STaeSettings();
            dwCount = 0;
            pTableOfFrequencySetting = null;
        }

        public class SRsCinrChannelModel {
            /// <summary>
            /// Outdoor and indoor presets plus min/max bounds; the bounds are not applied by any
            /// code here, and the indoor values equal the minimums.
            /// </summary>
            public static readonly uint dwOutdoorDelaySpreadInNs = 3000;
            public static readonly uint dwIndoorDelaySpreadInNs = 500;
            public static readonly uint dwMinDelaySpreadInNs = 500;
            public static readonly uint dwMaxDelaySpreadInNs = 16000;
            public static readonly uint dwOutdoorMaxSpeedInKmh = 100;
            public static readonly uint dwIndoorMaxSpeedInKmh = 5;
            public static readonly uint dwMinSpeedInKmh = 5;
            public static readonly uint dwMaxSpeedInKmh = 250;

            public uint dwDelaySpreadInNs;

            public uint dwSpeedInKmPerHour;

            /// <summary>
            /// Defaults to the outdoor profile: 3000 ns delay spread and 100 km/h.
            /// </summary>
            public SRsCinrChannelModel() {
                dwDelaySpreadInNs = dwOutdoorDelaySpreadInNs;
                dwSpeedInKmPerHour = dwOutdoorMaxSpeedInKmh;
            }
        }

        public class STaeSettings {
            public uint dwChannelIndex;

            public bool bIsEnabled;

            public float fGpsCableLengthInM;

            public float fRfCableLengthInM;

            public float fLosDistanceInM;

            public ushort wPhysicalCellId;

            public uint dwAltitudeAboveSeaLevelInM;

            public ushort wSsbIndex;

            public STaeSettings() {
                bIsEnabled = false;
                fGpsCableLengthInM = 5f;
                fRfCableLengthInM = 3f;
                fLosDistanceInM = 0f;
                dwChannelIndex = 0;
                wPhysicalCellId = 0;
                // Starts as SDefs.INVALID_DWORD_VALUE rather than 0, so an unset altitude differs
                // from an altitude of 0 m.
                dwAltitudeAboveSeaLevelInM = SDefs.INVALID_DWORD_VALUE;
                wSsbIndex = 0;
            }
        }
    }

    public class Pdu {
        /// <summary>
        /// Values are explicit and have gaps (34 jumps to 39, then 51), so an arbitrary int cast to
        /// this type may match no named member; UNKNOWN (-1) is separate from UNDEFINED (0).
        /// </summary>
        public enum Type : int {
            UNDEFINED = 0,
            MIB = 20,
            SIB1 = 21,
            SIB2 = 22,
            SIB3 = 23,
            SIB4 = 24,
            SIB5 = 25,
            SIB6 = 26,
            SIB7 = 27,
            SIB8 = 28,
            SIB9 = 29,
            SIB10 = 30,
            SIB11 = 31,
            SIB12 = 32,
            SIB13 = 33,
            SIB14 = 34,
            SIBPOS = 39,
            SI = 51,
            UNKNOWN = -1
        }
    }

    public class DemodMode {
        /// <summary>
        /// Values are implicit, 0 through 6, so inserting a member shifts the numbers of every
        /// member after it.
        /// </summary>
        public enum Type : int {
            ONCE,
            ON_CMD,
            REPETITION,
            BTS,
            ONCE_PER_BEAM,
            REPETITION_PER_BEAM,
            CHANNEL_RESET
        }
    }

    public class SDemodRequests {
        public uint dwCountOfRequests;
        public SDemodRequest[] pDemodRequests;

        public SDemodRequests() {
            dwCountOfRequests = 0;
            pDemodRequests = null;
        }

        public class SDemodRequest {
            public uint dwChannelIndex;
            public Pdu.Type Pdu;
            public DemodMode.Type eDemodulationMode;
            public ushort wRepetitionTimeOutInMs;
            public uint BtsId;


            public SDemodRequest() {
                dwChannelIndex = 0;
                // The global:: path is needed because the field named Pdu hides the Pdu class
                // inside this type.
                Pdu = global::VelreFen.ViCom.Net.NR.Pdu.Type.MIB;
                eDemodulationMode = DemodMode.Type.ONCE;
                wRepetitionTimeOutInMs = 0;
                BtsId = 0;
            }
        }
    }


    public class SDemodulationSettings {
        public short sSINRThresholdDB100;
        public uint dwFrontEndSelectionMask;
        public SDemodRequests sStartMeasurementRequests;

        public SDemodulationSettings() {
            sStartMeasurementRequests = new SDemodRequests();
            sSINRThresholdDB100 = 0;
            // Mask value 1 has only bit 0 set.
            dwFrontEndSelectionMask = 1;
        }
    }

	public class SSettings {
        /// <summary>
        /// Not set in the constructor, so it keeps the language default of 0.
        /// </summary>
        public uint dwReceiverIndex;
        public SResultBufferDepth ResultBufferDepth;
        public SChannelSettings ChannelSettings;
        public SDemodulationSettings DemodulationSettings;
        public SSettings() {
            ResultBufferDepth = new SResultBufferDepth();
            ChannelSettings = new SChannelSettings();
            DemodulationSettings = new SDemodulationSettings();
        }
    }
}
