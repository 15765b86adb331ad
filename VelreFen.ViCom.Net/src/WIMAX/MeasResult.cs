using System;
using System.Collections.Generic;
using System.Text;

#pragma warning disable 1591

namespace VelreFen.ViCom.Net.WIMAX
{
    /// <summary>
    /// This class provides the result of a normal measurement process.
    /// </summary>
    public class SMeasResult
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public SMeasResult()
        {
            // Every list and sub-result is created here, so ToString prints empty sections rather
            // than failing. The null checks in ToString still cover callers who set a member to
            // null later.
            this.ListOfSegmentMeas = new List<SSegmentMeas>();
            this.ListOfCirs = new List<SCir>();
            this.pDlfp = new SDlfp();
            // This creates an SDemodResult with barBaseStationID still null. The base station ID
            // loop in ToString skips it until the array is filled.
            this.pDemodResult = new SDemodResult();
            this.ListMeasurementRates = new List<SMeasurementRate>();
        }


        /// <summary>
        /// Builds a string with member names and their values for output.
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // Each field is written on its own line, and a line break comes before every entry, so
            // the dump opens with an empty line. The nested types follow the same layout, so their
            // dumps can be placed one after another.
            builder.Append("\r\n"); 
            builder.Append("dwChannelIndex: " + this.dwChannelIndex);
            builder.Append("\r\n"); 
            builder.Append("dwPcTimeStampInMs: " + this.dwPcTimeStampInMs);
            builder.Append("\r\n"); 
            builder.Append("dCenterFreqInHz: " + this.dCenterFreqInHz);
            builder.Append("\r\n"); 
            builder.Append("dwNomBandwidthInHz: " + this.dwNomBandwidthInHz);
            builder.Append("\r\n"); 
            builder.Append("dwFftSize: " + this.dwFftSize);
            builder.Append("\r\n"); 
            builder.Append("dwCpRatio: " + this.dwCpRatio);
            builder.Append("\r\n"); 
            builder.Append("dwFrameRateInHz: " + this.dwFrameRateInHz);

            if (this.ListOfSegmentMeas != null)
            {
                for (int i = 0; i < this.ListOfSegmentMeas.Count; i++)
                {
                    builder.Append("\r\n"); 
                    builder.Append("ListOfSegmentMeas[" + i + "]->bPreambleIndex: " + this.ListOfSegmentMeas[i].bPreambleIndex);
                    builder.Append("\r\n"); 
                    builder.Append("ListOfSegmentMeas[" + i + "]->bSegment: " + this.ListOfSegmentMeas[i].bSegment);
                    builder.Append("\r\n"); 
                    builder.Append("ListOfSegmentMeas[" + i + "]->bIdCell: " + this.ListOfSegmentMeas[i].bIdCell);
                    builder.Append("\r\n"); 
                    builder.Append("ListOfSegmentMeas[" + i + "]->dwCirIndex: " + this.ListOfSegmentMeas[i].dwCirIndex);
                }
            }

            if (this.ListOfCirs != null)
            {
                for (int i = 0; i < this.ListOfCirs.Count; i++)
                {
                    builder.Append("\r\n");
                    builder.Append("ListOfCirs[" + i + "]->dwPcTimeStampInMs: " + this.ListOfCirs[i].dwPcTimeStampInMs);
                    builder.Append("\r\n");
                    builder.Append("ListOfCirs[" + i + "]->u64DeviceTimeInNs: " + this.ListOfCirs[i].u64DeviceTimeInNs);
                    // pPowerDelayProfile is null unless someone assigns it, because the SCir
                    // constructor clears it. This check is what keeps a CIR without a profile from
                    // throwing.
                    if (this.ListOfCirs[i].pPowerDelayProfile != null)
                    {
                        builder.Append("\r\n");
                        builder.Append("ListOfCirs[" + i + "]->pPowerDelayProfile->fInbandPowerInDBm: " + this.ListOfCirs[i].pPowerDelayProfile.fInbandPowerInDBm);
                        builder.Append("\r\n");
                        builder.Append("ListOfCirs[" + i + "]->pPowerDelayProfile->fAggregatePowerInDBm: " + this.ListOfCirs[i].pPowerDelayProfile.fAggregatePowerInDBm);
                        builder.Append("\r\n");
                        builder.Append("ListOfCirs[" + i + "]->pPowerDelayProfile->dCINR: " + this.ListOfCirs[i].pPowerDelayProfile.dCINR);
                        builder.Append("\r\n");
                        builder.Append("ListOfCirs[" + i + "]->pPowerDelayProfile->fNoiseFloorInDBm: " + this.ListOfCirs[i].pPowerDelayProfile.fNoiseFloorInDBm);
                        builder.Append("\r\n");
                        builder.Append("ListOfCirs[" + i + "]->pPowerDelayProfile->fSamplingTimeInSec: " + this.ListOfCirs[i].pPowerDelayProfile.fSamplingTimeInSec);
                        if (this.ListOfCirs[i].pPowerDelayProfile.PowerDelayProfileValues != null)
                        {
                            builder.Append("\r\n");
                            builder.Append("ListOfCirs[" + i + "]->pPowerDelayProfile->PowerDelayProfileValues->dwCountOfValues: " + this.ListOfCirs[i].pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues);
                            // The loop trusts dwCountOfValues and not the array's length.
                            // psValuesInDBm100 must hold at least that many entries, and a count
                            // above zero with the array still null throws.
                            if (this.ListOfCirs[i].pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues > 0)
                            {
                                for (uint j = 0; j < this.ListOfCirs[i].pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues; j++)
                                {
                                    builder.Append("\r\n");
                                    builder.Append("ListOfCirs[" + i + "]->pPowerDelayProfile->PowerDelayProfileValues->psValuesInDBm100[" + j + "]: " + this.ListOfCirs[i].pPowerDelayProfile.PowerDelayProfileValues.psValuesInDBm100[j]);
                                }
                            }
                        }
                    }
                    if (this.ListOfCirs[i].ListOfPeaks != null)
                    {
                        for (int j = 0; j < this.ListOfCirs[i].ListOfPeaks.Count; j++)
                        {
                            builder.Append("\r\n");
                            builder.Append("ListOfCirs[" + i + "]->ListOfPeaks[" + j + "]->fInbandPowerInDBm: " + this.ListOfCirs[i].ListOfPeaks[j].fInbandPowerInDBm);
                            builder.Append("\r\n");
                            builder.Append("ListOfCirs[" + i + "]->ListOfPeaks[" + j + "]->fPeakPowerInDBm: " + this.ListOfCirs[i].ListOfPeaks[j].fPeakPowerInDBm);
                            builder.Append("\r\n");
                            builder.Append("ListOfCirs[" + i + "]->ListOfPeaks[" + j + "]->sDopplerInHz: " + this.ListOfCirs[i].ListOfPeaks[j].sDopplerInHz);
                            builder.Append("\r\n");
                            builder.Append("ListOfCirs[" + i + "]->ListOfPeaks[" + j + "]->fDelayInSec: " + this.ListOfCirs[i].ListOfPeaks[j].fDelayInSec);
                        }
                    }
                }
            }

            if (this.pDlfp != null)
            {
                builder.Append("\r\n"); 
                builder.Append("pDlfp->bSubchannelGroups: " + this.pDlfp.bSubchannelGroups);
                builder.Append("\r\n"); 
                builder.Append("pDlfp->bRepetitionCoding: " + this.pDlfp.bRepetitionCoding);
                builder.Append("\r\n"); 
                builder.Append("pDlfp->bDlmapCoding: " + this.pDlfp.bDlmapCoding);
                builder.Append("\r\n"); 
                builder.Append("pDlfp->bDlmapLength: " + this.pDlfp.bDlmapLength);
            }

            if (this.pDemodResult != null) 
            {
                builder.Append("\r\n"); 
                builder.Append("pDemodResult->dwChannelIndex: " + this.pDemodResult.dwChannelIndex);
                builder.Append("\r\n"); 
                builder.Append("pDemodResult->dwTimeStampInMs: " + this.pDemodResult.dwTimeStampInMs);
                builder.Append("\r\n"); 
                builder.Append("pDemodResult->dwBtsId: " + this.pDemodResult.dwBtsId);
                builder.Append("\r\n"); 
                builder.Append("pDemodResult->bPreambleIndex: " + this.pDemodResult.bPreambleIndex);
                builder.Append("\r\n"); 
                builder.Append("pDemodResult->bSegment: " + this.pDemodResult.bSegment);
                // The loop reads six entries of barBaseStationID. The constructor never creates
                // that array, so it is skipped while null; once assigned, it must hold at least
                // six bytes, or it throws.
                for (uint i = 0; this.pDemodResult.barBaseStationID != null && i < 6; i++)
                {
                    builder.Append("\r\n");
                    builder.Append("pDemodResult->barBaseStationID[" + i + "]: " + this.pDemodResult.barBaseStationID[i]);
                }
                builder.Append("\r\n"); 
                builder.Append("pDemodResult->bSectorID: " + this.pDemodResult.bSectorID);
                builder.Append("\r\n"); 
                builder.Append("pDemodResult->dwOperatorID: " + this.pDemodResult.dwOperatorID);
                builder.Append("\r\n"); 
                // Uses the enum's name rather than its number, so the dump shows the PDU type by
                // name.
                builder.Append("pDemodResult->ePDU: " + this.pDemodResult.ePDU.ToString());
                builder.Append("\r\n"); 
                builder.Append("pDemodResult->dwFlags: " + this.pDemodResult.dwFlags);
                builder.Append("\r\n"); 
                builder.Append("pDemodResult->dwBitCount: " + this.pDemodResult.dwBitCount);
                // Rounds the bit count up to whole bytes: adding 7 and clearing the low three bits
                // gives the next multiple of 8, and the shift by 3 divides by 8. For example 13
                // bits gives (13 + 7) & ~7 = 16, then 16 >> 3 = 2 bytes, and 16 bits gives 2 bytes
                // as well. pbBitStream must hold at least that many bytes, or indexing it throws.
                for (uint i = 0; i < ((this.pDemodResult.dwBitCount + 7) & 0xFFFFFFF8) >> 3; i++)
                {
                    builder.Append("\r\n");
                    builder.Append("pDemodResult->pbBitStream[" + i + "]: " + this.pDemodResult.pbBitStream[i]);
                }
                builder.Append("\r\n"); 
                builder.Append("pDemodResult->u64ArrivalTimeInNs: " + this.pDemodResult.u64ArrivalTimeInNs);
            }

            if (this.ListMeasurementRates != null)
            {
                for (int i = 0; i < this.ListMeasurementRates.Count; i++)
                {
                    builder.Append("\r\n");
                    // The rate type is printed by its enum name.
                    builder.Append("ListMeasurementRates[" + i + "]->eMeasRateType: " + this.ListMeasurementRates[i].eMeasRateType.ToString());
                    builder.Append("\r\n");
                    builder.Append("ListMeasurementRates[" + i + "]->dwCountOfMeasurements: " + this.ListMeasurementRates[i].dwCountOfMeasurements);
                    builder.Append("\r\n");
                    builder.Append("ListMeasurementRates[" + i + "]->dStartTimeInSec: " + this.ListMeasurementRates[i].dStartTimeInSec);
                    builder.Append("\r\n");
                    builder.Append("ListMeasurementRates[" + i + "]->dEndTimeInSec: " + this.ListMeasurementRates[i].dEndTimeInSec);
                    builder.Append("\r\n");
                    builder.Append("ListMeasurementRates[" + i + "]->dwMeasRateInMilliHz: " + this.ListMeasurementRates[i].dwMeasRateInMilliHz);
                }
            }
            
            // The result is meant for reading only and has no format to parse back.
            return builder.ToString();
        }

        /// <summary>
        /// Channel Index 
        /// </summary>
        public uint dwChannelIndex;
        /// <summary>
        /// Timestamp, measured in ms, measured by the PC (SW)
        /// </summary>
        public uint dwPcTimeStampInMs;
        /// <summary>
        /// Measured center frequency
        /// </summary>
        public double dCenterFreqInHz;
        /// <summary>
        /// Nominal bandwidth in Hz;
        /// </summary>
        public uint dwNomBandwidthInHz;
        /// <summary>
        /// FFT size (number of FFT points)
        /// This size defines the number of CIR sampling points used. 
        /// For details see the table below.
        ///  FFT / IFFT size	Channel bandwidth (MHz)
        ///  128                1.25 
        ///                     5.00 
        ///                     10.00
        ///  512	            20.00
        ///  1 024              7.00
        ///                     8.75
        ///  2 048              14.00
        ///                     17.50
        /// </summary>
        public uint dwFftSize;
        /// <summary>
        /// Cyclic Prefix (CP) ratio (1/4, 1/8, 1/16, 1/32)
        /// Default: 1/8
        /// </summary>
        public uint dwCpRatio;
        /// <summary>
        /// Frame Rate (200, 400 Hz)
        /// </summary>
        public uint dwFrameRateInHz;
        /// <summary>
        /// List of segments 
        /// </summary>
        public List<SSegmentMeas> ListOfSegmentMeas;
        /// <summary>
        /// List of Channel Impulse Responses
        /// </summary>
        public List<SCir> ListOfCirs;
        /// <summary>
        /// DLFP
        /// </summary>
        public SDlfp pDlfp;
        /// <summary>
        /// This structure comprises all relevant data captured 
        /// by demodulating an uplink measurement within the 
        /// Personal Station Test mode including the evaluated 
        /// frame of MAC PDU
        /// </summary>
        public SDemodResult pDemodResult;
        /// <summary>
        /// List of measurement rates 
        /// </summary>
        public List<SMeasurementRate> ListMeasurementRates;
        /// <summary>
        /// List of measured segments
        /// This class stores the values of a 
        /// WiMAX segment measurement
        /// </summary>
        public class SSegmentMeas
        {
            /// <summary>
            /// Preamble Index 
            /// OFDMA symbol's PHYsical index 
            /// 1 to 29 for a Primary segment 
            /// 1 to 27 for a Secondary segment
            /// </summary>
            public byte bPreambleIndex;
            /// <summary>
            /// Primary or Secondary segment defined by
            /// the Frame Control Header.
            /// </summary>
            public byte bSegment;
            /// <summary>
            /// Cell Index retrieved from measured data stream
            /// </summary>
            public Byte bIdCell;
            /// <summary>
            /// Channel Impulse Response index of the measurement
            /// </summary>
            public uint dwCirIndex;

            /// <summary>
            /// Builds a string with member names and their values for output.
            /// </summary>
            /// <returns>string</returns>
            public override string ToString()
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("\r\n"); 
                builder.Append("bPreambleIndex: " + this.bPreambleIndex);
                builder.Append("\r\n"); 
                builder.Append("bSegment: " + this.bSegment);
                builder.Append("\r\n"); 
                builder.Append("bIdCell: " + this.bIdCell);
                builder.Append("\r\n"); 
                builder.Append("dwCirIndex: " + this.dwCirIndex);
                return builder.ToString();
            }
        }

        /// <summary>
        /// This class stores the results of a CIR measurement.
        /// </summary>
        public class SCir
        {
            /// <summary>
            /// constructor
            /// </summary>
            public SCir()
            {
                this.pPowerDelayProfile = new SPowerDelayProfile();
                this.ListOfPeaks = new List<SPeak>();
                // The profile built above is dropped here, so a new SCir always starts with
                // pPowerDelayProfile set to null. The dump methods test for null before reading
                // it, and whoever fills the CIR has to assign a profile for one to show up.
                this.pPowerDelayProfile = null;
            }

            /// <summary>
            /// Timestamp, measured in ms, measured by the PC (SW)
            /// </summary>
            public uint dwPcTimeStampInMs;
            /// <summary>
            /// Device time, measured in ns
            /// </summary>
            public ulong u64DeviceTimeInNs;
            /// <summary>
            /// Power delay profile
            /// </summary>
            public SPowerDelayProfile pPowerDelayProfile;
            /// <summary>
            /// List of peaks
            /// </summary>
            public List<SPeak> ListOfPeaks;

            /// <summary>
            /// Builds a string with member names and their values for output.
            /// </summary>
            /// <returns>string</returns>
            public override string ToString()
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("\r\n");
                builder.Append("dwPcTimeStampInMs: " + this.dwPcTimeStampInMs);
                builder.Append("\r\n");
                builder.Append("u64DeviceTimeInNs: " + this.u64DeviceTimeInNs);

                if (this.pPowerDelayProfile != null)
                {
                    builder.Append("\r\n");
                    builder.Append("pPowerDelayProfile->fInbandPowerInDBm: " + this.pPowerDelayProfile.fInbandPowerInDBm);
                    builder.Append("\r\n");
                    builder.Append("pPowerDelayProfile->fAggregatePowerInDBm: " + this.pPowerDelayProfile.fAggregatePowerInDBm);
                    builder.Append("\r\n");
                    builder.Append("pPowerDelayProfile->dCINR: " + this.pPowerDelayProfile.dCINR);
                    builder.Append("\r\n");
                    builder.Append("pPowerDelayProfile->fNoiseFloorInDBm: " + this.pPowerDelayProfile.fNoiseFloorInDBm);
                    builder.Append("\r\n");
                    builder.Append("pPowerDelayProfile->fSamplingTimeInSec: " + this.pPowerDelayProfile.fSamplingTimeInSec);
                    if (this.pPowerDelayProfile.PowerDelayProfileValues != null)
                    {
                        builder.Append("\r\n");
                        builder.Append("pPowerDelayProfile->PowerDelayProfileValues->dwCountOfValues: " + this.pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues);
                        // The printed count comes from dwCountOfValues, not from the array. Both
                        // have to be set together, because a new SPowerDelayProfileValues starts
                        // with a count of 0 and a null array.
                        if (this.pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues > 0)
                        {
                            for (uint i = 0; i < this.pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues; i++)
                            {
                                builder.Append("\r\n");
                                builder.Append("pPowerDelayProfile->PowerDelayProfileValues->psValuesInDBm100[" + i + "]: " + this.pPowerDelayProfile.PowerDelayProfileValues.psValuesInDBm100[i]);
                            }
                        }
                    }
                }

                if (this.ListOfPeaks != null)
                {
                    for (int i = 0; i < this.ListOfPeaks.Count; i++)
                    {
                        builder.Append("\r\n");
                        builder.Append("ListOfPeaks[" + i + "]->fInbandPowerInDBm: " + this.ListOfPeaks[i].fInbandPowerInDBm);
                        builder.Append("\r\n");
                        builder.Append("ListOfPeaks[" + i + "]->fPeakPowerInDBm: " + this.ListOfPeaks[i].fPeakPowerInDBm);
                        builder.Append("\r\n");
                        builder.Append("ListOfPeaks[" + i + "]->sDopplerInHz: " + this.ListOfPeaks[i].sDopplerInHz);
                        builder.Append("\r\n");
                        builder.Append("ListOfPeaks[" + i + "]->fDelayInSec: " + this.ListOfPeaks[i].fDelayInSec);
                    }
                }

                return builder.ToString();
            }

            /// <summary>
            /// This structure stores information of a power delay profile, which is 
            /// part of the results of a CIR measurement.
            /// </summary>
            public class SPowerDelayProfile
            {
                /// <summary>
                /// Inband power, measured in dBm.
                /// </summary>
                public float fInbandPowerInDBm;
                /// <summary>
                /// Aggregate power, measured in dBm.
                /// </summary>
                public float fAggregatePowerInDBm;
                /// <summary>
                /// CINR
                /// </summary>
                public double dCINR;
                /// <summary>
                /// Noise Floor, measured in dBm.
                /// </summary>
                public float fNoiseFloorInDBm;
                /// <summary>
                /// Time step, measured in sec. 
                /// </summary>
                public float fSamplingTimeInSec;
                /// <summary>
                /// Power values of delay Profile
                /// </summary>
                public SPowerDelayProfileValues PowerDelayProfileValues;

                /// <summary>
                /// constructor
                /// </summary>
                public SPowerDelayProfile()
                {
                    // Every new profile gets an empty values object with a count of 0, so it
                    // prints just the count line until the values are filled.
                    this.PowerDelayProfileValues = new SPowerDelayProfileValues();
                }

                /// <summary>
                /// Builds a string with member names and their values for output.
                /// </summary>
                /// <returns>string</returns>
                public override string ToString()
                {
                    StringBuilder builder = new StringBuilder();
                    builder.Append("\r\n");
                    builder.Append("fInbandPowerInDBm: " + this.fInbandPowerInDBm);
                    builder.Append("\r\n");
                    builder.Append("fAggregatePowerInDBm: " + this.fAggregatePowerInDBm);
                    builder.Append("\r\n");
                    builder.Append("dCINR: " + this.dCINR);
                    builder.Append("\r\n");
                    builder.Append("fNoiseFloorInDBm: " + this.fNoiseFloorInDBm);
                    builder.Append("\r\n");
                    builder.Append("fSamplingTimeInSec: " + this.fSamplingTimeInSec);

                    if (this.PowerDelayProfileValues != null)
                    {
                        builder.Append("\r\n");
                        builder.Append("PowerDelayProfileValues->dwCountOfValues: " + this.PowerDelayProfileValues.dwCountOfValues);
                        // The count is read once and used as the loop limit. psValuesInDBm100 must
                        // hold at least count entries when count is above zero.
                        uint count = this.PowerDelayProfileValues.dwCountOfValues;

                        if (count > 0)
                        {
                            for (uint i = 0; i < count; i++)
                            {
                                builder.Append("\r\n");
                                builder.Append("PowerDelayProfileValues->psValuesInDBm100[" + i + "]: " + this.PowerDelayProfileValues.psValuesInDBm100[i]);
                            }
                        }
                    }

                    return builder.ToString();
                }

                /// <summary>
                /// This class provides the power delay profile data of 
                /// a simple WiMAX signal measurement.
                /// </summary>
                public class SPowerDelayProfileValues
                {
                    /// <summary>
                    /// Count of power values returned.
                    /// </summary>
                    public uint dwCountOfValues;
                    /// <summary>
                    /// Received power values, measured in dBm.
                    /// </summary>
                    public short[] psValuesInDBm100;

                    /// <summary>
                    /// constructor
                    /// </summary>
                    public SPowerDelayProfileValues()
                    {
                        // The count of 0 and the null array start out matched, so an empty profile
                        // prints only its count line. Keep the two in step when either one
                        // changes.
                        this.dwCountOfValues = 0;
                        this.psValuesInDBm100 = null;
                    }

                    /// <summary>
                    /// Builds a string with member names and their values for output.
                    /// </summary>
                    /// <returns>string</returns>
                    public override string ToString()
                    {
                        StringBuilder builder = new StringBuilder();
                        builder.Append("\r\n");
                        builder.Append("dwCountOfValues: " + this.dwCountOfValues);
                        // With a count of 0, the null array that the constructor sets is never
                        // touched. With any higher count, the array must hold at least that many
                        // values.
                        uint count = this.dwCountOfValues;
                        if (count > 0)
                        {
                            for (uint i = 0; i < count; i++)
                            {
                                builder.Append("\r\n");
                                builder.Append("psValuesInDBm100[" + i + "]: " + this.psValuesInDBm100[i]);
                            }
                        }
                        
                        return builder.ToString();
                    }
                }
            }
            /// <summary>
            /// This structure stores information of a power delay profile peak.
            /// </summary>
            public class SPeak
            {
                /// <summary>
                /// Inband Power of peak, measured in dBm.
                /// </summary>
                public float fInbandPowerInDBm;
                /// <summary>
                /// Peak-Power of Peak, measured in dBm.
                /// </summary>
                public float fPeakPowerInDBm;
                /// <summary>
                /// Doppler in Hz.
                /// </summary>
                public Int16 sDopplerInHz;
                /// <summary>
                /// Delay in seconds.
                /// </summary>
                public float fDelayInSec;

                /// <summary>
                /// Builds a string with member names and their values for output.
                /// </summary>
                /// <returns>string</returns>
                public override string ToString()
                {
                    StringBuilder builder = new StringBuilder();
                    builder.Append("\r\n");
                    builder.Append("fInbandPowerInDBm: " + this.fInbandPowerInDBm);
                    builder.Append("\r\n");
                    builder.Append("fPeakPowerInDBm: " + this.fPeakPowerInDBm);
                    builder.Append("\r\n");
                    builder.Append("sDopplerInHz: " + this.sDopplerInHz);
                    builder.Append("\r\n");
                    builder.Append("fDelayInSec: " + this.fDelayInSec);
                    return builder.ToString();
                }
            }
        }

        /// <summary>
        /// This class provides the result of a Downlink Frame Prefix 
        /// measurement.
        /// </summary>
        public class SDlfp
        {
            /// <summary>
            /// Subchannel groups in zone
            /// </summary>
            public byte bSubchannelGroups;
            /// <summary>
            /// Repetition Coding Indication
            /// </summary>
            public byte bRepetitionCoding;
            /// <summary>
            /// Downlink MAP Coding schema
            /// </summary>
            public byte bDlmapCoding;
            /// <summary>
            /// Length of Downlink MAP in slots
            /// </summary>
            public byte bDlmapLength;

            /// <summary>
            /// Builds a string with member names and their values for output.
            /// </summary>
            /// <returns>string</returns>
            public override string ToString()
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("\r\n");
                builder.Append("bSubchannelGroups: " + this.bSubchannelGroups);
                builder.Append("\r\n");
                builder.Append("bRepetitionCoding: " + this.bRepetitionCoding);
                builder.Append("\r\n");
                builder.Append("bDlmapCoding: " + this.bDlmapCoding);
                builder.Append("\r\n");
                builder.Append("bDlmapLength: " + this.bDlmapLength);
                return builder.ToString();
            }
        }

        /// <summary>
        /// This class stores the results of a demodulation.
        /// </summary>
        public class SDemodResult
        {

            /// <summary>
            /// Flag: Payload Data Unit not set
            /// </summary>
            public static readonly uint dwPDU_FLAG_NOT_SET             = 0x00000000;
            /// <summary>
            /// Flag: Payload Data Unit is compressed
            /// </summary>
            public static readonly uint dwPDU_FLAG_COMPRESSED          = 0x00000001;
            /// <summary>
            /// Flag: PDU short header
            /// </summary>
            public static readonly uint dwPDU_FLAG_SHORT_HEADER        = 0x00000002;
            /// <summary>
            /// Flag: PDU with fragment flag
            /// </summary>
            public static readonly uint dwPDU_FLAG_MSG_FRAGMENT        = 0x00000004;
            /// <summary>
            /// Flag: PDU without MAC header
            /// </summary>
            public static readonly uint dwPDU_FLAG_NO_HEADER           = 0x00000008;

            /// <summary>
            /// Channel Index see recording.dwChannelIndex
            /// </summary>
            public uint dwChannelIndex;
            /// <summary>
            /// timestamp measured in ms
            /// </summary>
            public uint dwTimeStampInMs;
            /// <summary>
            /// base station id
            /// </summary>
            public uint dwBtsId;
            /// <summary>
            /// see recording.pCurrentMeas.bPreambleIndex
            /// </summary>
            public byte bPreambleIndex;
            /// <summary>
            /// segment
            /// </summary>
            public byte bSegment;
            /// <summary>
            /// Base station id
            /// </summary>
            public byte[] barBaseStationID;
            /// <summary>
            /// Sector ID
            /// </summary>
            public byte bSectorID;
            public uint dwOperatorID;
            /// <summary>
            /// S.a. class Pdu::Type
            /// </summary>
            public Pdu.Type ePDU;
            /// <summary>
            /// flags
            /// </summary>
            public uint dwFlags;
            /// <summary>
            /// Count of bits in bitstream
            /// </summary>
            public uint dwBitCount;
            /// <summary>
            /// Bitstream
            /// </summary>
            public byte[] pbBitStream;
            /// <summary>
            /// Time in nanoseconds of arrival
            /// </summary>
            public UInt64 u64ArrivalTimeInNs;

            /// <summary>
            /// Builds a string with member names and their values for output.
            /// </summary>
            /// <returns>string</returns>
            public override string ToString()
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("\r\n");
                builder.Append("dwChannelIndex: " + this.dwChannelIndex);
                builder.Append("\r\n");
                builder.Append("dwTimeStampInMs: " + this.dwTimeStampInMs);
                builder.Append("\r\n");
                builder.Append("dwBtsId: " + this.dwBtsId);
                builder.Append("\r\n");
                builder.Append("bPreambleIndex: " + this.bPreambleIndex);
                builder.Append("\r\n");
                builder.Append("bSegment: " + this.bSegment);
                // Reads six base station ID bytes no matter the array's length. barBaseStationID
                // is not set when the object is created, so it must be filled before ToString is
                // called.
                for(uint i=0;i<6;i++)
                {
                    builder.Append("\r\n"); 
                    builder.Append("barBaseStationID[" + i + "]: " + this.barBaseStationID[i]);
                }
                builder.Append("\r\n"); 
                builder.Append("bSectorID: " + this.bSectorID);
                builder.Append("\r\n"); 
                builder.Append("dwOperatorID: " + this.dwOperatorID);
                builder.Append("\r\n"); 
                builder.Append("ePDU: " + this.ePDU.ToString());
                builder.Append("\r\n"); 
                builder.Append("dwFlags: " + this.dwFlags);
                builder.Append("\r\n"); 
                builder.Append("dwBitCount: " + this.dwBitCount);
                // Prints one line per byte needed to hold dwBitCount bits, so 0 bits prints none
                // and 1 to 8 bits print one. pbBitStream must hold that many bytes whenever
                // dwBitCount is above zero, or indexing it throws.
                for (uint i = 0; i < ((this.dwBitCount + 7) & 0xFFFFFFF8) >> 3; i++)
                {
                    builder.Append("\r\n"); 
                    builder.Append("pbBitStream[" + i + "]: " + this.pbBitStream[i]);
                }
                builder.Append("\r\n");
                builder.Append("u64ArrivalTimeInNs: " + this.u64ArrivalTimeInNs);
                return builder.ToString();
            }
        }
    }

    /// <summary>
    /// This class provides the result of a Layer 3 conversion request.
    /// </summary>
    public class SL3DecoderRequest
    {
        /// <summary>
        /// constructor
        /// </summary>
        public SL3DecoderRequest()
        {
            // UCD is the PDU type used when the caller sets no other. No flags, no bits and a null
            // bitstream mean an empty request until the caller fills it in.
            this.ePDU = Pdu.Type.UCD;
            this.dwFlags = 0;
            this.dwBitCount = 0;
            // dwBitCount and pbBitStream are set to match each other. A bit count above zero needs
            // a buffer of at least (dwBitCount + 7) / 8 bytes.
            this.pbBitStream = null;
        }

        /// <summary>
        /// Type of PDU
        /// </summary>
        public Pdu.Type ePDU;
        /// <summary>
        /// Flags of PDU
        /// </summary>
        public uint dwFlags;
        /// <summary>
        /// Count of bits in the bitstream
        /// </summary>
        public uint dwBitCount;
        /// <summary>
        /// Bitstream
        /// </summary>
        public byte[] pbBitStream;
    }
}
#pragma warning restore 1591
