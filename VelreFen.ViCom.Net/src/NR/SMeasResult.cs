/*
 * Stores one measurement result as a tree of public fields and renders it as text. SMeasResult
 * holds Signals, measurement rates and a demodulation record; each Signals holds Beams; each Beam
 * holds per-signal measurement lists, one CIR record and one TAE record. Constructors allocate
 * child lists and nested objects but not arrays, so a new tree has empty lists and zeroes, and
 * nothing here fills it. Each field-printing ToString writes "\r\n" before every "path: value"
 * line and inlines its descendants instead of calling their ToString, so a field added to a leaf
 * type must also be added to each ancestor's ToString.
 */
using System;
using System.Collections.Generic;

namespace VelreFen.ViCom.Net.NR
{
    /// <summary>
    /// Root of the tree and the only type here that carries a channel index and the demodulation
    /// record. Its constructor makes ListOfSignals, ListMeasurementRates and pDemodResult non-null.
    /// ToString still tests each one for null because the fields are public and a caller may assign
    /// null. A null member drops its section from the text.
    /// </summary>
    public class SMeasResult
    {
        /// <summary>
        /// Class defining a data type of a measurement result structure
        /// </summary>
        public class Signals
        {
            /// <summary>
            /// Class defining a data type of a measurement result structure
            /// </summary>
            public class Beam
            {
                /// <summary>
                /// Class defining a data type of a PSYNC measurement result structure
                /// </summary>
                public class PSync
                {
                    /// <summary>
                    /// A new PSync holds 0 in every field. ToString cannot tell that default from a
                    /// real reading of 0 dBm or 0 dB, because all four values are printed as
                    /// stored, with no unit conversion or range check.
                    /// </summary>
                    public double dDeviceTimeInS;   //!< Scanner's device clock timestamp in seconds.
                    public float fPssRsrpInDBm;     //!< Primary synchronisation signal (PSS) receive power expressed in dBm
                    public float fPssRsrqInDB;      //!< Primary synchronisation signal (PSS) receive quality (RSRQ) expressed in dB
                    public float fPssSinrInDB;      //!< Primary synchronisation signal (PSS) signal to interference plus noise ratio (SINR) expressed in dB

                    /// <summary>
                    /// Convert class to string
                    /// </summary>
                    /// <returns>String representation of class Beam,Result, PSync</returns>
                    public override string ToString()
                    {
                        // Builds four lines, each preceded by "\r\n", so the string starts with a
                        // line break and has none at the end; a default object yields
                        // "\r\ndDeviceTimeInS: 0\r\nfPssRsrpInDBm: 0" and so on. Numbers are
                        // formatted by string concatenation, which follows the current culture, so
                        // -80.5 may appear as "-80,5" on some machines.
                        var sb = new System.Text.StringBuilder();
                        sb.Append("\r\n");
                        // These four field names are written again in the ToString of Beam,
                        // Signals and SMeasResult, with the prefixes "ListOfPSync[i]->",
                        // "ListOfBeams[i]->ListOfPSync[j]->" and
                        // "ListOfSignals[i]->ListOfBeams[j]->ListOfPSync[k]->". Renaming or adding
                        // a PSync field means editing all four places, or the outputs drift apart.
                        sb.Append(("dDeviceTimeInS: " + this.dDeviceTimeInS));
                        sb.Append("\r\n");
                        sb.Append(("fPssRsrpInDBm: " + this.fPssRsrpInDBm));
                        sb.Append("\r\n");
                        sb.Append(("fPssRsrqInDB: " + this.fPssRsrqInDB));
                        sb.Append("\r\n");
                        sb.Append(("fPssSinrInDB: " + this.fPssSinrInDB));
                        return sb.ToString();
                    }
                }
                /// <summary>
                /// Class defining a data type of a SSYNC measurement result structure
                /// </summary>
                public class SSync
                {
                    /// <summary>
                    /// Same layout as PSync plus fSssEvmInDB, which gives five printed lines. That
                    /// fifth field is repeated in the SSync sections of the Beam, Signals and
                    /// SMeasResult ToString methods, and those must be kept in step with this
                    /// class.
                    /// </summary>
                    public double dDeviceTimeInS;   //!< Scanner's device clock timestamp in seconds.
                    public float fSssRsrpInDBm;     //! Secondary synchronisation signal (SSS) receive power expressed in dBm
                    public float fSssRsrqInDB;      //! Secondary synchronisation signal (SSS) receive quality (RSRQ) expressed in dB
                    public float fSssSinrInDB;      //! Secondary synchronisation signal (SSS) signal to interference plus noise ratio (SINR) expressed in dB
                    public float fSssEvmInDB;       //! Signal to noise ratio in PDSCH DMRS, expressed in dB.

                    /// <summary>
                    /// Convert class to string
                    /// </summary>
                    /// <returns>String representation of class Beam,Result, SSync</returns>
                    public override string ToString()
                    {
                        // Writes the timestamp and then the four SSS values in declaration order,
                        // each after a "\r\n". With every field at 0 the text is five lines ending
                        // in ": 0".
                        var sb = new System.Text.StringBuilder();
                        sb.Append("\r\n");
                        sb.Append(("dDeviceTimeInS: " + this.dDeviceTimeInS));
                        sb.Append("\r\n");
                        sb.Append(("fSssRsrpInDBm: " + this.fSssRsrpInDBm));
                        sb.Append("\r\n");
                        sb.Append(("fSssRsrqInDB: " + this.fSssRsrqInDB));
                        sb.Append("\r\n");
                        sb.Append(("fSssSinrInDB: " + this.fSssSinrInDB));
                        sb.Append("\r\n");
                        sb.Append(("fSssEvmInDB: " + this.fSssEvmInDB));
                        return sb.ToString();
                    }
                }
                /// <summary>
                /// Class defining a data type of a PBCH measurement result structure
                /// </summary>
                public class Pbch
                {
                    /// <summary>
                    /// Class defining a data type of a PBCH MIB measurement result structure
                    /// </summary>
                    public class Mib
                    {
                        /// <summary>
                        /// The raw PBCH bits and the decoded fields below are separate members.
                        /// Nothing in this class derives the bytes from dwRawPbchBits or checks
                        /// that they agree, so whoever fills a Mib must set both.
                        /// </summary>
                        public uint dwRawPbchBits;              //!< Decoded bits of the physical broadcast channel (PBCH)
                        public byte bSystemFrameNumber;         //!< Current equivalent system frame number (SFN). This is the transmitted system frame 
                                                                //!< number of SS/PBCH block with its most significant six bits (bits 3 to 9 of the SFN) included in SystemFrameNumber and 
                                                                //!< the lowest four bits (bits 0 to 3 of the SFN) included in SynchronisationSignalPosition
                        public byte bSubCarrierSpacingCommon;   //!< Indicates the subcarrier spacing for SIB1, message number 2, 
                                                                //!< message number 4, SI-messages and broadcast PCCH.
                        public byte bSsbSubcarrierOffset;       //!< Subcarrier offset of control resource set (CORESET) for 
                                                                //!< remaining minimum system information (RMSI) scheduling from the SS block. The 
                                                                //!< LSB is defined by the minimum of the subcarrier spacing configuration for CORESET 
                                                                //!< and SS/PBCH.
                        public byte bDmrsTypeAPosition;         //!< Position of first downlink demodulation reference signal 
                                                                //!< (DM-RS) symbol when DM-RS mapping type A is used
                        public byte bPdcchConfigSib1;           //!< PDCCH configuration for system information block 1 (SIB1). 
                                                                //!< The 4 most significant bits determine the multiplexing pattern and the 4 least 
                                                                //!<significant bits determine the number of resource blocks and symbol information of resource set 0.
                        public byte bCellBarred;                //!< Indication of whether the cell is barred.
                        /// <summary>
                        /// This field and bCellBarred are bytes rather than bools, so ToString
                        /// prints them as numbers such as 0 or 1, not as True or False.
                        /// </summary>
                        public byte bIntraFreqReselection;      //!< Indication of whether intra-frequency cell-reselection is allowed.

                        /// <summary>
                        /// Convert class to string
                        /// </summary>
                        /// <returns>String representation of class Beam,Result, Pbch, Mib</returns>
                        public override string ToString()
                        {
                            // Eight lines in declaration order. Because dwRawPbchBits is
                            // concatenated as a uint, a raw value of 0x1A2B appears as
                            // "dwRawPbchBits: 6699", and anyone comparing against hex dumps has to
                            // convert. Pbch, Beam, Signals and SMeasResult print the same eight
                            // names with their own "pMib->" prefixes instead of calling this
                            // method.
                            var sb = new System.Text.StringBuilder();
                            sb.Append("\r\n");
                            sb.Append(("dwRawPbchBits: " + this.dwRawPbchBits));
                            sb.Append("\r\n");
                            sb.Append(("bSystemFrameNumber: " + this.bSystemFrameNumber));
                            sb.Append("\r\n");
                            sb.Append(("bSubCarrierSpacingCommon: " + this.bSubCarrierSpacingCommon));
                            sb.Append("\r\n");
                            sb.Append(("bSsbSubcarrierOffset: " + this.bSsbSubcarrierOffset));
                            sb.Append("\r\n");
                            sb.Append(("bDmrsTypeAPosition: " + this.bDmrsTypeAPosition));
                            sb.Append("\r\n");
                            sb.Append(("bPdcchConfigSib1: " + this.bPdcchConfigSib1));
                            sb.Append("\r\n");
                            sb.Append(("bCellBarred: " + this.bCellBarred));
                            sb.Append("\r\n");
                            sb.Append(("bIntraFreqReselection: " + this.bIntraFreqReselection));
                            return sb.ToString();
                        }
                    }
                    /// <summary>
                    /// As in the other per-signal types, the timestamp is a double while the
                    /// measurements are floats. A double near 10^6 s still resolves about 0.12 ns
                    /// (2^-33 s), so long device uptimes keep fine timing detail.
                    /// </summary>
                    public double dDeviceTimeInS;       //!< Scanner's device clock timestamp in seconds.
                    public float fPbchRsrpInDBm;        //!< Physical broadcast channel (PBCH) receive power expressed in dBm
                    public float fPbchRsrqInDB;         //!< Physical broadcast channel (PBCH) receive quality (RSRQ) expressed in dB
                    public float fPbchSinrInDB;         //!< Physical broadcast channel (PBCH) signal to interference plus noise ratio (SINR) expressed in dB
                    /// <summary>
                    /// The constructor sets this to a zeroed Mib, so a new Pbch always has one. The
                    /// field may still be assigned null. Each ToString that reaches a Pbch (this
                    /// one, Beam, Signals and SMeasResult) checks for null and then leaves out the
                    /// eight MIB lines.
                    /// </summary>
                    public Mib pMib;                    //!< Master information block (MIB) decoded from the PBCH

                    public Pbch()
                    {
                        pMib = new Mib();
                    }

                    /// <summary>
                    /// Convert class to string
                    /// </summary>
                    /// <returns>String representation of class Beam,Result, Pbch</returns>
                    public override string ToString()
                    {
                        // Prints the four measurement lines and then, only if pMib is not null,
                        // the MIB fields prefixed "pMib->". The MIB lines are copied inline rather
                        // than taken from Mib.ToString, because that method emits bare names and
                        // the prefix would be lost. A default Pbch therefore gives 4 + 8 = 12
                        // lines.
                        var sb = new System.Text.StringBuilder();
                        sb.Append("\r\n");
                        sb.Append(("dDeviceTimeInS: " + this.dDeviceTimeInS));
                        sb.Append("\r\n");
                        sb.Append(("fPbchRsrpInDBm: " + this.fPbchRsrpInDBm));
                        sb.Append("\r\n");
                        sb.Append(("fPbchRsrqInDB: " + this.fPbchRsrqInDB));
                        sb.Append("\r\n");
                        sb.Append(("fPbchSinrInDB: " + this.fPbchSinrInDB));
                        if (this.pMib != null)
                        {
                            sb.Append("\r\n");
                            sb.Append(("pMib->dwRawPbchBits: " + this.pMib.dwRawPbchBits));
                            sb.Append("\r\n");
                            sb.Append(("pMib->bSystemFrameNumber: " + this.pMib.bSystemFrameNumber));
                            sb.Append("\r\n");
                            sb.Append(("pMib->bSubCarrierSpacingCommon: " + this.pMib.bSubCarrierSpacingCommon));
                            sb.Append("\r\n");
                            sb.Append(("pMib->bSsbSubcarrierOffset: " + this.pMib.bSsbSubcarrierOffset));
                            sb.Append("\r\n");
                            sb.Append(("pMib->bDmrsTypeAPosition: " + this.pMib.bDmrsTypeAPosition));
                            sb.Append("\r\n");
                            sb.Append(("pMib->bPdcchConfigSib1: " + this.pMib.bPdcchConfigSib1));
                            sb.Append("\r\n");
                            sb.Append(("pMib->bCellBarred: " + this.pMib.bCellBarred));
                            sb.Append("\r\n");
                            sb.Append(("pMib->bIntraFreqReselection: " + this.pMib.bIntraFreqReselection));
                        }
                        return sb.ToString();
                    }
                }
                /// <summary>
                /// Class defining a data type of a DMRS measurement result structure
                /// </summary>
                public class DmRs
                {
                    /// <summary>
                    /// Four values in the PSync layout. Beam, Signals and SMeasResult each hold
                    /// their own hard-coded list of these names, so they do not pick up a change
                    /// here automatically.
                    /// </summary>
                    public double dDeviceTimeInS;   //!< Scanner's device clock timestamp in seconds. Not transmitted so far.
                    public float fDmRsRsrpInDBm;    //!< Demodulation reference signal (DMRS) receive power expressed in dBm
                    public float fDmRsRsrqInDB;     //!< Demodulation reference signal (DMRS) receive quality (RSRQ) expressed in dB
                    public float fDmRsSinrInDB;     //!< Demodulation reference signal (DMRS) signal to interference plus noise ratio (SINR) expressed in dB

                    /// <summary>
                    /// Convert class to string
                    /// </summary>
                    /// <returns>String representation of class Beam,Result, DmRs</returns>
                    public override string ToString()
                    {
                        // Same four-line pattern as PSync.ToString. Each field is preceded by
                        // "\r\n", and the dBm and dB values are printed as stored floats with a
                        // culture-dependent decimal separator.
                        var sb = new System.Text.StringBuilder();
                        sb.Append("\r\n");
                        sb.Append(("dDeviceTimeInS: " + this.dDeviceTimeInS));
                        sb.Append("\r\n");
                        sb.Append(("fDmRsRsrpInDBm: " + this.fDmRsRsrpInDBm));
                        sb.Append("\r\n");
                        sb.Append(("fDmRsRsrqInDB: " + this.fDmRsRsrqInDB));
                        sb.Append("\r\n");
                        sb.Append(("fDmRsSinrInDB: " + this.fDmRsSinrInDB));
                        return sb.ToString();
                    }
                }
                /// <summary>
                /// Class defining a data type of a SSS PBCH measurement result structure
                /// </summary>
                public class SssPbch
                {
                    /// <summary>
                    /// Same field types as DmRs and PSync under different names. An SssPbch
                    /// therefore also prints four lines, and those lines are repeated with path
                    /// prefixes in the three ancestor ToString methods.
                    /// </summary>
                    public double dDeviceTimeInS;   //!< Scanner's device clock timestamp in seconds.
                    public float fSssPbchRsrpInDBm; //!< Secondary synchronisation signal (SSS) receive power expressed in dBm
                    public float fSssPbchRsrqInDB;  //!< Secondary synchronisation signal (SSS) receive quality (RSRQ) expressed in dB
                    public float fSssPbchSinrInDB;  //!< Secondary synchronisation signal (SSS) signal to interference plus noise ratio (SINR) expressed in dB

                    /// <summary>
                    /// Convert class to string
                    /// </summary>
                    /// <returns>String representation of class Beam,Result, SssPbch</returns>
                    public override string ToString()
                    {
                        // No rounding is applied; each float is printed with the digits its
                        // default string conversion produces.
                        var sb = new System.Text.StringBuilder();
                        sb.Append("\r\n");
                        sb.Append(("dDeviceTimeInS: " + this.dDeviceTimeInS));
                        sb.Append("\r\n");
                        sb.Append(("fSssPbchRsrpInDBm: " + this.fSssPbchRsrpInDBm));
                        sb.Append("\r\n");
                        sb.Append(("fSssPbchRsrqInDB: " + this.fSssPbchRsrqInDB));
                        sb.Append("\r\n");
                        sb.Append(("fSssPbchSinrInDB: " + this.fSssPbchSinrInDB));
                        return sb.ToString();
                    }
                }
                /// <summary>
                /// Class defining a data type of a SSB measurement result structure
                /// </summary>
                public class Ssb
                {
                    /// <summary>
                    /// Four values, like the other per-signal types. Beam.ToString prints the Ssb
                    /// list last among the six measurement lists, just before the CIR section; keep
                    /// that position if fields are added.
                    /// </summary>
                    public double dDeviceTimeInS;   //!< Scanner's device clock timestamp in seconds.
                    public float fSsbRsrpInDBm;     //!< SSB type SYNC signal receive power expressed in dBm. The power is calculated based on the FFT results of the OFDM symbol which includes the SSS.
                    public float fSsbRsrqInDB;      //!< SSB type SYNC signal receive quality (RSRQ) expressed in dB
                    public float fSsbSinrInDB;      //!< SSB type SYNC signal signal to interference plus noise ratio (SINR) expressed in dB

                    /// <summary>
                    /// Convert class to string
                    /// </summary>
                    /// <returns>String representation of class Beam,Result, Ssb</returns>
                    public override string ToString()
                    {
                        // Four lines in declaration order, matching the Ssb entries that the
                        // ancestor printers write under their own prefixes.
                        var sb = new System.Text.StringBuilder();
                        sb.Append("\r\n");
                        sb.Append(("dDeviceTimeInS: " + this.dDeviceTimeInS));
                        sb.Append("\r\n");
                        sb.Append(("fSsbRsrpInDBm: " + this.fSsbRsrpInDBm));
                        sb.Append("\r\n");
                        sb.Append(("fSsbRsrqInDB: " + this.fSsbRsrqInDB));
                        sb.Append("\r\n");
                        sb.Append(("fSsbSinrInDB: " + this.fSsbSinrInDB));
                        return sb.ToString();
                    }
                }
                /// <summary>
                /// Class defining a data type of a CIR measurement result structure
                /// </summary>
                public class SCir
                {
                    /// <summary>
                    /// The two timestamps differ in width. A uint millisecond count wraps after
                    /// 4294967295 ms, about 49.7 days, while a ulong nanosecond count lasts about
                    /// 584 years. Nothing here converts one to the other or checks them against
                    /// each other.
                    /// </summary>
                    public uint dwPcTimeStampInMs;
                    public ulong u64DeviceTimeInNs;
                    /// <summary>
                    /// Allocated by the constructor. Every ToString that prints a CIR tests this
                    /// for null first. Setting it to null removes the profile and sample lines but
                    /// keeps the timestamps, peaks and frame offsets.
                    /// </summary>
                    public SPowerDelayProfile pPowerDelayProfile;
                    /// <summary>
                    /// Peaks stay in insertion order; nothing here sorts them by delay or power, so
                    /// index 0 in the output is the first peak added. Elements are read without a
                    /// null check, so each entry must be a real SPeak.
                    /// </summary>
                    public List<SPeak> ListOfPeaks;
                    /// <summary>
                    /// These two offsets are printed after the peaks, at the end of every CIR
                    /// section, in all four places that render a CIR.
                    /// </summary>
                    public double dFrameToaOffsetToPpsInSec;
                    public double dFrameArrivalOffsetToBlockInS;
                    /// <summary>
                    /// Allocates the profile, whose own constructor allocates the values holder,
                    /// and an empty peak list. A new SCir prints two timestamps, four profile
                    /// lines, "dwCountOfValues: 0", no samples, no peaks and the two frame offsets:
                    /// nine lines in all.
                    /// </summary>
                    public SCir()
                    {
                        pPowerDelayProfile = new SPowerDelayProfile();
                        ListOfPeaks = new List<SPeak>();
                    }
                    /// <summary>
                    /// Convert class to string
                    /// </summary>
                    /// <returns>String representation of class Beam,Result, SCir</returns>
                    public override string ToString()
                    {
                        // Renders the record flat: timestamps, profile summary, samples, peaks,
                        // then the two frame offsets. The profile and its values are written
                        // inline with "pPowerDelayProfile->" prefixes instead of through
                        // SPowerDelayProfile.ToString. Beam, Signals and SMeasResult repeat
                        // exactly this order with longer prefixes.
                        var sb = new System.Text.StringBuilder();
                        sb.Append("\r\n");
                        sb.Append(("dwPcTimeStampInMs: " + this.dwPcTimeStampInMs));
                        sb.Append("\r\n");
                        sb.Append(("u64DeviceTimeInNs: " + this.u64DeviceTimeInNs));
                        if (this.pPowerDelayProfile != null)
                        {
                            sb.Append("\r\n");
                            sb.Append(("pPowerDelayProfile->fInbandPowerInDBm: " + this.pPowerDelayProfile.fInbandPowerInDBm));
                            sb.Append("\r\n");
                            sb.Append(("pPowerDelayProfile->fAggregatePowerInDBm: " + this.pPowerDelayProfile.fAggregatePowerInDBm));
                            sb.Append("\r\n");
                            sb.Append(("pPowerDelayProfile->fNoiseFloorInDBm: " + this.pPowerDelayProfile.fNoiseFloorInDBm));
                            sb.Append("\r\n");
                            sb.Append(("pPowerDelayProfile->fSamplingTimeInSec: " + this.pPowerDelayProfile.fSamplingTimeInSec));
                            // The sample loop relies on dwCountOfValues rather than
                            // psValuesInDBm100.Length, so the count must not exceed the array
                            // length. With a count of 0 the array is never touched, which is why a
                            // default holder, whose array is still null, prints without error.
                            if (this.pPowerDelayProfile.PowerDelayProfileValues != null)
                            {
                                sb.Append("\r\n");
                                sb.Append(("pPowerDelayProfile->PowerDelayProfileValues->dwCountOfValues: " + this.pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues));
                                // For an unsigned count, s > 0 and the later i < s test are the
                                // same condition. Together with the do-while they behave like a
                                // for loop over 0 to count-1. With dwCountOfValues 3, the lines
                                // are psValuesInDBm100[0], [1] and [2]. The loop bound is re-read
                                // from the field on every pass.
                                var s = this.pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues;
                                if (s > 0)
                                {
                                    uint i = 0U;
                                    if (i < s)
                                    {
                                        do
                                        {
                                            sb.Append("\r\n");
                                            sb.Append(("pPowerDelayProfile->PowerDelayProfileValues->psValuesInDBm100[" + i + "]: " + this.pPowerDelayProfile.PowerDelayProfileValues.psValuesInDBm100[i]));
                                        }
                                        while (++i < this.pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues);
                                    }
                                }
                            }
                        }

                        {
                            // list and this.ListOfPeaks refer to the same object. The local is
                            // used for the null test and for the Count bound, which is read again
                            // after each peak. The element fields are fetched through the field.
                            var list = this.ListOfPeaks;
                            if (list != null)
                            {
                                int i = 0;
                                if (i < list.Count)
                                {
                                    do
                                    {
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfPeaks[" + i + "]->fInbandPowerInDBm: " + this.ListOfPeaks[i].fInbandPowerInDBm));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfPeaks[" + i + "]->fPeakPowerInDBm: " + this.ListOfPeaks[i].fPeakPowerInDBm));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfPeaks[" + i + "]->fDelayInSec: " + this.ListOfPeaks[i].fDelayInSec));
                                    }
                                    while (++i < list.Count);
                                }
                            }
                        }

                        // The frame offsets are written even when the profile is null and the peak
                        // list is empty, so every CIR section ends with these two lines.
                        sb.Append("\r\n");
                        sb.Append(("dFrameToaOffsetToPpsInSec: " + this.dFrameToaOffsetToPpsInSec));
                        sb.Append("\r\n");
                        sb.Append(("dFrameArrivalOffsetToBlockInS: " + this.dFrameArrivalOffsetToBlockInS));
                        return sb.ToString();
                    }
                    /// <summary>
                    /// Class defining a data type of a CIR power and delay profile measurement result structure
                    /// </summary>
                    public class SPowerDelayProfile
                    {
                        /// <summary>
                        /// Class defining a data type of a CIR power and delay profile values measurement result structure
                        /// </summary>
                        public class SPowerDelayProfileValues
                        {
                            /// <summary>
                            /// The class has no constructor, so a new holder has count 0 and a null
                            /// array. Nothing keeps this count equal to the array length, and every
                            /// printer here loops up to the count, so whoever fills the holder must
                            /// set both together.
                            /// </summary>
                            public uint dwCountOfValues;   //!< size of the following array
                            /// <summary>
                            /// Values are hundredths of a dBm held in a short, so -8523 means
                            /// -85.23 dBm and the range is -327.68 to 327.67 dBm. Every ToString
                            /// prints the raw short, so the text shows -8523, not the scaled value.
                            /// </summary>
                            public short[] psValuesInDBm100;     //!< Power delay profile values in 1/100 dBm

                            /// <summary>
                            /// Convert class to string
                            /// </summary>
                            /// <returns>String representation of class Beam,Result, SCir, SPowerDelayProfile, SPowerDelayProfileValues</returns>
                            public override string ToString()
                            {
                                // Writes the count line and then one line per index below
                                // dwCountOfValues. The array is read only inside that loop, so a
                                // count of 0 gives a single line even when psValuesInDBm100 is
                                // null.
                                var sb = new System.Text.StringBuilder();
                                sb.Append("\r\n");
                                sb.Append(("dwCountOfValues: " + this.dwCountOfValues));
                                {
                                    // s holds the count for the entry test only. The while
                                    // condition reads this.dwCountOfValues again, so the count
                                    // must match the array length throughout the call.
                                    var s = this.dwCountOfValues;
                                    if (s > 0)
                                    {
                                        uint i = 0U;
                                        if (i < s)
                                        {
                                            do
                                            {
                                                sb.Append("\r\n");
                                                sb.Append(("psValuesInDBm100[" + i + "]: " + this.psValuesInDBm100[i]));
                                            }
                                            while (++i < this.dwCountOfValues);
                                        }
                                    }
                                }
                                return sb.ToString();
                            }
                        }

                        /// <summary>
                        /// Summary powers of the profile, as floats in dBm. They are stored and
                        /// printed independently of the sample array and are never recomputed from
                        /// it here.
                        /// </summary>
                        public float fInbandPowerInDBm;     //!< Inband power in dBm
                        public float fAggregatePowerInDBm;      //!< Aggregate power in dBm
                        public float fNoiseFloorInDBm;          //!< Noise floor in dBm
                        public float fSamplingTimeInSec;        //!< Sampling time in s for each sample at psValuesInDBm100
                        /// <summary>
                        /// Created by the constructor. Every printer checks it for null before
                        /// writing the count line and the samples, so assigning null removes only
                        /// those lines.
                        /// </summary>
                        public SPowerDelayProfileValues PowerDelayProfileValues;

                        /// <summary>
                        /// Allocates only the holder, not its array. A new profile therefore has
                        /// dwCountOfValues 0 and a null psValuesInDBm100, and it prints without
                        /// error because the count gate stops before any array access.
                        /// </summary>
                        public SPowerDelayProfile()
                        {
                            PowerDelayProfileValues = new SPowerDelayProfileValues();
                        }

                        /// <summary>
                        /// Convert class to string
                        /// </summary>
                        /// <returns>String representation of class Beam,Result, SCir, SPowerDelayProfile</returns>
                        public override string ToString()
                        {
                            // Prints the four summary values, the count and the samples with
                            // "PowerDelayProfileValues->" prefixes. It repeats the loop of
                            // SPowerDelayProfileValues.ToString inline so the prefix can be
                            // attached to each sample line.
                            var sb = new System.Text.StringBuilder();
                            sb.Append("\r\n");
                            sb.Append(("fInbandPowerInDBm: " + this.fInbandPowerInDBm));
                            sb.Append("\r\n");
                            sb.Append(("fAggregatePowerInDBm: " + this.fAggregatePowerInDBm));
                            sb.Append("\r\n");
                            sb.Append(("fNoiseFloorInDBm: " + this.fNoiseFloorInDBm));
                            sb.Append("\r\n");
                            sb.Append(("fSamplingTimeInSec: " + this.fSamplingTimeInSec));
                            if (this.PowerDelayProfileValues != null)
                            {
                                sb.Append("\r\n");
                                sb.Append(("PowerDelayProfileValues->dwCountOfValues: " + this.PowerDelayProfileValues.dwCountOfValues));
                                // Same count gate as in the other sample loops. For example, a
                                // count of 2 prints psValuesInDBm100[0] and [1] and reads nothing
                                // beyond index 1.
                                var s = this.PowerDelayProfileValues.dwCountOfValues;
                                if (s > 0)
                                {
                                    uint i = 0U;
                                    if (i < s)
                                    {
                                        do
                                        {
                                            sb.Append("\r\n");
                                            sb.Append(("PowerDelayProfileValues->psValuesInDBm100[" + i + "]: " + this.PowerDelayProfileValues.psValuesInDBm100[i]));
                                        }
                                        while (++i < this.PowerDelayProfileValues.dwCountOfValues);
                                    }
                                }
                            }
                            return sb.ToString();
                        }
                    }
                    /// <summary>
                    /// Class defining a data type of a CIR peaks measurement result structure
                    /// </summary>
                    public class SPeak
                    {
                        /// <summary>
                        /// Three values per CIR peak. Their names reappear under
                        /// "ListOfPeaks[i]-&gt;" in SCir.ToString and under longer paths in Beam,
                        /// Signals and SMeasResult.
                        /// </summary>
                        public float fInbandPowerInDBm;     //!< Inband power in dBm
                        public float fPeakPowerInDBm;       //!< Peak power in dBm
                        public float fDelayInSec;           //!< Delay in s

                        /// <summary>
                        /// Convert class to string
                        /// </summary>
                        /// <returns>String representation of class Beam,Result, SCir, SPeak</returns>
                        public override string ToString()
                        {
                            // Three lines, each preceded by "\r\n", for this single peak.
                            var sb = new System.Text.StringBuilder();
                            sb.Append("\r\n");
                            sb.Append(("fInbandPowerInDBm: " + this.fInbandPowerInDBm));
                            sb.Append("\r\n");
                            sb.Append(("fPeakPowerInDBm: " + this.fPeakPowerInDBm));
                            sb.Append("\r\n");
                            sb.Append(("fDelayInSec: " + this.fDelayInSec));
                            return sb.ToString();
                        }
                    }
                }
                /// <summary>
                /// Class defining a data type of a synchronisation result structure
                /// </summary>
                public class Tae
                {
                    /// <summary>
                    /// Class defining a data type of a synchronisation precondition
                    /// </summary>
                    public class PreCondition
                    {
                        /// <summary>
                        /// Specified Types
                        /// </summary>
                        public enum Type : int
                        {
                            /// <summary>
                            /// Each member is a separate bit (1, 2, 4, 8, 16, 32), so members can
                            /// be combined with | and tested with &amp;. For example, PPS_AVAILABLE
                            /// | NOT_MOVING is 0x9 and DELAY_SPREAD alone is 0x20. The enum has no
                            /// Flags attribute, so a combined value converted to a string prints as
                            /// a number such as "9".
                            /// </summary>
                            PPS_AVAILABLE = 0x00000001,
                            PPS_ACCURACY = 0x00000002,
                            UTC_SYNC = 0x00000004,
                            NOT_MOVING = 0x00000008,
                            CINR = 0x00000010,
                            DELAY_SPREAD = 0x00000020
                        }
                        /// <summary>
                        /// Convert Precondition class to string
                        /// </summary>
                        /// <returns>String of Class Beam,Result,TAE,Precondition(TAE) not the precondition of a beam</returns>
                        public override string ToString()
                        {
                            // PreCondition has no instance fields, so this returns the empty
                            // string and, unlike the field-printing methods, writes no "\r\n".
                            // None of the tree printers here calls it.
                            var sb = new System.Text.StringBuilder();
                            return sb.ToString();
                        }
                    }
                    /// <summary>
                    /// Class defining a data type of a synchronisation result
                    /// </summary>
                    public class Result
                    {
                        /// <summary>
                        /// Class defining a data type of a synchronisation result mode
                        /// </summary>
                        public class Mode
                        {
                            /// <summary>
                            /// Specified Types
                            /// </summary>
                            public enum Type
                            {
                                /// <summary>
                                /// Members start at 1, so an unset eMode, which holds 0, matches
                                /// none of them and prints as "0". A value of 3 prints as "ALL".
                                /// </summary>
                                RECENT = 1,
                                LAST_MINUTE = 2,
                                ALL = 3,
                            }
                            /// <summary>
                            /// Convert Mode class to string
                            /// </summary>
                            /// <returns>String of Class Beam,Result, TAE, Result,Mode</returns>
                            public override string ToString()
                            {
                                // Mode has no instance fields, so the result is the empty string.
                                // The enum nested in it is what the Result.eMode field uses.
                                var sb = new System.Text.StringBuilder();
                                return sb.ToString();
                            }
                        }
                        /// <summary>
                        /// A new Result holds 0 here, a value outside Mode.Type. Concatenation
                        /// shows the member name when the value matches one, for example "eMode:
                        /// RECENT" for 1, and shows the bare number otherwise.
                        /// </summary>
                        public Mode.Type eMode;
                        public uint dwCountOfUsedSSB;           //!< Number of SSBs used to evaluate the result
                        public uint dwCountOfUsedFrames;        //!< Number of continuous frames the result was evaluated on
                        public uint dwSfn;                      //!< System frame number, evaluated based on the decoded SSBs
                        public float fRefTimeErrorInNs;         //!< Estimated error of UTC traceable time offset in ns
                        /// <summary>
                        /// A float keeps about seven significant digits. Near 1000 s, adjacent
                        /// float values are 2^-14 s (about 61 µs) apart, so this field holds far
                        /// coarser detail than the double dAvgUtcTimeOffsetInNs.
                        /// </summary>
                        public float fUtcFrameTimeInS;          //!< Frame start UTC traceable frame time for the last measured SFN number
                        public float fUtcTimeOffsetInS;         //!< GPS time offset of the calibrated first DL frame offset for the last measured SFN number
                        public double dAvgUtcTimeOffsetInNs;    //!< Average of the UTC time offset from calibrated first DL frame offset in ns
                        public float fSigmaUtcTimeOffsetInNs;   //!< Standard deviation (error) of meanUtcTimeOffsetInNs in ns
                        public double dAvgSsbFrequencyInHz;     //!< Mean frequency of all SSBs used in the demodulation window in Hz
                        public float fSigmaSsbFrequencyInHz;    //!< Standard deviation (error) of meanSsbFreqInHz in Hz
                        public float fAvgRelativeTimeDriftInPpm;    //!< Mean relative time drift in ppm
                        public float fAvgRelativeFreqErrorInPpm;    //!< Mean relative differential frequency in ppm

                        /// <summary>
                        /// Convert class to string
                        /// </summary>
                        /// <returns>String representation of class Beam,Result, TAE, Result</returns>
                        public override string ToString()
                        {
                            // Thirteen lines in declaration order, with eMode shown as a member
                            // name or a bare number. Tae, Beam, Signals and SMeasResult print the
                            // same thirteen names with "ListOfResults[i]->" and longer prefixes
                            // instead of calling this method.
                            var sb = new System.Text.StringBuilder();
                            sb.Append("\r\n");
                            sb.Append(("eMode: " + this.eMode));
                            sb.Append("\r\n");
                            sb.Append(("dwCountOfUsedSSB: " + this.dwCountOfUsedSSB));
                            sb.Append("\r\n");
                            sb.Append(("dwCountOfUsedFrames: " + this.dwCountOfUsedFrames));
                            sb.Append("\r\n");
                            sb.Append(("dwSfn: " + this.dwSfn));
                            sb.Append("\r\n");
                            sb.Append(("fRefTimeErrorInNs: " + this.fRefTimeErrorInNs));
                            sb.Append("\r\n");
                            sb.Append(("fUtcFrameTimeInS: " + this.fUtcFrameTimeInS));
                            sb.Append("\r\n");
                            sb.Append(("fUtcTimeOffsetInS: " + this.fUtcTimeOffsetInS));
                            sb.Append("\r\n");
                            sb.Append(("dAvgUtcTimeOffsetInNs: " + this.dAvgUtcTimeOffsetInNs));
                            sb.Append("\r\n");
                            sb.Append(("fSigmaUtcTimeOffsetInNs: " + this.fSigmaUtcTimeOffsetInNs));
                            sb.Append("\r\n");
                            sb.Append(("dAvgSsbFrequencyInHz: " + this.dAvgSsbFrequencyInHz));
                            sb.Append("\r\n");
                            sb.Append(("fSigmaSsbFrequencyInHz: " + this.fSigmaSsbFrequencyInHz));
                            sb.Append("\r\n");
                            sb.Append(("fAvgRelativeTimeDriftInPpm: " + this.fAvgRelativeTimeDriftInPpm));
                            sb.Append("\r\n");
                            sb.Append(("fAvgRelativeFreqErrorInPpm: " + this.fAvgRelativeFreqErrorInPpm));
                            return sb.ToString();
                        }
                    }
                    /// <summary>
                    /// Printed as a plain decimal uint. Nothing here decodes the bits or ties them
                    /// to PreCondition.Type, so a mask of 0x9 appears as "9" in the text.
                    /// </summary>
                    public uint dwPreconditionStatusMask;           //!< Wait for all preconditions before generating the result. So the flag is set to true.
                    /// <summary>
                    /// Set independently of the mask; nothing here derives one from the other. A
                    /// bool concatenates as "True" or "False".
                    /// </summary>
                    public bool bArePreconditionsOk;
                    /// <summary>
                    /// The constructor allocates this list empty. ToString loops over it by index,
                    /// so each entry must be non-null; a null list only drops the result lines.
                    /// </summary>
                    public List<Result> ListOfResults;

                    public Tae()
                    {
                        ListOfResults = new List<Result>();
                    }

                    /// <summary>
                    /// Convert class to string
                    /// </summary>
                    /// <returns>String representation of class Beam,Result, TAE</returns>
                    public override string ToString()
                    {
                        // Writes two header lines, then thirteen lines per entry of ListOfResults
                        // with a "ListOfResults[i]->" prefix. Two results therefore give 2 + 26 =
                        // 28 lines, and an empty or null list gives just the two headers.
                        var sb = new System.Text.StringBuilder();
                        sb.Append("\r\n");
                        sb.Append(("dwPreconditionStatusMask: " + this.dwPreconditionStatusMask));
                        sb.Append("\r\n");
                        sb.Append(("bArePreconditionsOk: " + this.bArePreconditionsOk));
                        {
                            // s aliases ListOfResults. The null test and the Count bound go
                            // through s, while the element reads go through the field; Count is
                            // re-read after each entry.
                            var s = this.ListOfResults;
                            if (s != null)
                            {
                                int i = 0;
                                if (i < s.Count)
                                {
                                    do
                                    {
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfResults[" + i + "]->eMode: " + this.ListOfResults[i].eMode));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfResults[" + i + "]->dwCountOfUsedSSB: " + this.ListOfResults[i].dwCountOfUsedSSB));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfResults[" + i + "]->dwCountOfUsedFrames: " + this.ListOfResults[i].dwCountOfUsedFrames));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfResults[" + i + "]->dwSfn: " + this.ListOfResults[i].dwSfn));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfResults[" + i + "]->fRefTimeErrorInNs: " + this.ListOfResults[i].fRefTimeErrorInNs));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfResults[" + i + "]->fUtcFrameTimeInS: " + this.ListOfResults[i].fUtcFrameTimeInS));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfResults[" + i + "]->fUtcTimeOffsetInS: " + this.ListOfResults[i].fUtcTimeOffsetInS));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfResults[" + i + "]->dAvgUtcTimeOffsetInNs: " + this.ListOfResults[i].dAvgUtcTimeOffsetInNs));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfResults[" + i + "]->fSigmaUtcTimeOffsetInNs: " + this.ListOfResults[i].fSigmaUtcTimeOffsetInNs));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfResults[" + i + "]->dAvgSsbFrequencyInHz: " + this.ListOfResults[i].dAvgSsbFrequencyInHz));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfResults[" + i + "]->fSigmaSsbFrequencyInHz: " + this.ListOfResults[i].fSigmaSsbFrequencyInHz));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfResults[" + i + "]->fAvgRelativeTimeDriftInPpm: " + this.ListOfResults[i].fAvgRelativeTimeDriftInPpm));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfResults[" + i + "]->fAvgRelativeFreqErrorInPpm: " + this.ListOfResults[i].fAvgRelativeFreqErrorInPpm));
                                    }
                                    while (++i < s.Count);
                                }
                            }
                        }
                        return sb.ToString();
                    }
                }

                /// <summary>
                /// Header values of the beam. These four lines always come first in Beam.ToString
                /// and in the beam sections of Signals and SMeasResult.
                /// </summary>
                public uint dwScannerBtsIdent;              //!< Scanner BTS identifier defining the beam
                public ushort wSsbIndex;                    //!< Actual SSB index: 0 - 63
                /// <summary>
                /// Stored separately from wSsbIndex and not derived from it here, so both must be
                /// filled. For an index of 13 the matching value would be 13 % 8 = 5.
                /// </summary>
                public ushort wSsbIndexMod8;                //!< Actual SSB index modulo 8: 0 - 7
                public float fSsbRssiInDBm;                 //!< Signal strength of all internal SSB (not filtered with threshold) on the channel defined by the BTS
                /// <summary>
                /// Six per-signal measurement lists. Every beam printer writes them in this
                /// declaration order. Entries are read without null checks, so a list may be empty
                /// or null but must not contain null.
                /// </summary>
                public List<PSync> ListOfPSync;
                public List<SSync> ListOfSSync;
                public List<Pbch> ListOfPbch;
                public List<DmRs> ListOfDmRs;
                public List<SssPbch> ListOfSssPbch;
                public List<Ssb> ListOfSsb;
                /// <summary>
                /// pCir and pTae are single records, not lists. The constructor creates both, and
                /// each beam printer skips the whole CIR or TAE section when the field is null.
                /// </summary>
                public SCir pCir;
                public Tae pTae;

                /// <summary>
                /// Allocates all six lists plus one SCir and one Tae, which in turn allocate their
                /// own children. A new Beam therefore prints 4 header lines, 9 CIR lines and 2 TAE
                /// lines, 15 in all, with no list entries.
                /// </summary>
                public Beam()
                {
                    ListOfPSync = new List<PSync>();
                    ListOfSSync = new List<SSync>();
                    ListOfPbch = new List<Pbch>();
                    ListOfDmRs = new List<DmRs>();
                    ListOfSssPbch = new List<SssPbch>();
                    ListOfSsb = new List<Ssb>();
                    pCir = new SCir();
                    pTae = new Tae();
                }
                /// <summary>
                /// Convert class to string
                /// </summary>
                /// <returns>String representation of class Beam,Result, Beam</returns>
                public override string ToString()
                {
                    // Prints the four header lines, then each of the six lists with a
                    // "ListOfX[i]->" prefix, then the CIR under "pCir->" and the TAE under
                    // "pTae->". Entries are grouped by list type, so all PSync entries come before
                    // any SSync entry regardless of their timestamps.
                    var sb = new System.Text.StringBuilder();
                    sb.Append("\r\n");
                    sb.Append(("dwScannerBtsIdent: " + this.dwScannerBtsIdent));
                    sb.Append("\r\n");
                    sb.Append(("wSsbIndex: " + this.wSsbIndex));
                    sb.Append("\r\n");
                    sb.Append(("wSsbIndexMod8: " + this.wSsbIndexMod8));
                    sb.Append("\r\n");
                    sb.Append(("fSsbRssiInDBm: " + this.fSsbRssiInDBm));

                    {
                        // This is the guarded do-while used for every list here. The null test
                        // skips the block, the i < Count test skips it for an empty list, and
                        // Count is re-read after each entry. With two PSync entries, the indices
                        // printed are 0 and 1.
                        var list = this.ListOfPSync;
                        if (list != null)
                        {
                            int i = 0;
                            if (i < list.Count)
                            {
                                do
                                {
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfPSync[" + i + "]->dDeviceTimeInS: " + this.ListOfPSync[i].dDeviceTimeInS));
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfPSync[" + i + "]->fPssRsrpInDBm: " + this.ListOfPSync[i].fPssRsrpInDBm));
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfPSync[" + i + "]->fPssRsrqInDB: " + this.ListOfPSync[i].fPssRsrqInDB));
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfPSync[" + i + "]->fPssSinrInDB: " + this.ListOfPSync[i].fPssSinrInDB));
                                }
                                while (++i < list.Count);
                            }
                        }
                    }

                    {
                        // Five lines per SSync entry, one more than the other per-signal lists
                        // because of fSssEvmInDB.
                        var list = this.ListOfSSync;
                        if (list != null)
                        {
                            int i = 0;
                            if (i < list.Count)
                            {
                                do
                                {
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfSSync[" + i + "]->dDeviceTimeInS: " + this.ListOfSSync[i].dDeviceTimeInS));
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfSSync[" + i + "]->fSssRsrpInDBm: " + this.ListOfSSync[i].fSssRsrpInDBm));
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfSSync[" + i + "]->fSssRsrqInDB: " + this.ListOfSSync[i].fSssRsrqInDB));
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfSSync[" + i + "]->fSssSinrInDB: " + this.ListOfSSync[i].fSssSinrInDB));
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfSSync[" + i + "]->fSssEvmInDB: " + this.ListOfSSync[i].fSssEvmInDB));
                                }
                                while (++i < list.Count);
                            }
                        }
                    }

                    {
                        // Each Pbch entry prints four lines, plus eight "pMib->" lines when its
                        // pMib is set, so three Pbch entries with MIBs give 36 lines.
                        var list = this.ListOfPbch;
                        if (list != null)
                        {
                            int i = 0;
                            if (i < list.Count)
                            {
                                do
                                {
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfPbch[" + i + "]->dDeviceTimeInS: " + this.ListOfPbch[i].dDeviceTimeInS));
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfPbch[" + i + "]->fPbchRsrpInDBm: " + this.ListOfPbch[i].fPbchRsrpInDBm));
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfPbch[" + i + "]->fPbchRsrqInDB: " + this.ListOfPbch[i].fPbchRsrqInDB));
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfPbch[" + i + "]->fPbchSinrInDB: " + this.ListOfPbch[i].fPbchSinrInDB));
                                    if (this.ListOfPbch[i].pMib != null)
                                    {
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfPbch[" + i + "]->pMib->dwRawPbchBits: " + this.ListOfPbch[i].pMib.dwRawPbchBits));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfPbch[" + i + "]->pMib->bSystemFrameNumber: " + this.ListOfPbch[i].pMib.bSystemFrameNumber));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfPbch[" + i + "]->pMib->bSubCarrierSpacingCommon: " + this.ListOfPbch[i].pMib.bSubCarrierSpacingCommon));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfPbch[" + i + "]->pMib->bSsbSubcarrierOffset: " + this.ListOfPbch[i].pMib.bSsbSubcarrierOffset));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfPbch[" + i + "]->pMib->bDmrsTypeAPosition: " + this.ListOfPbch[i].pMib.bDmrsTypeAPosition));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfPbch[" + i + "]->pMib->bPdcchConfigSib1: " + this.ListOfPbch[i].pMib.bPdcchConfigSib1));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfPbch[" + i + "]->pMib->bCellBarred: " + this.ListOfPbch[i].pMib.bCellBarred));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfPbch[" + i + "]->pMib->bIntraFreqReselection: " + this.ListOfPbch[i].pMib.bIntraFreqReselection));
                                    }
                                }
                                while (++i < list.Count);
                            }
                        }
                    }

                    {
                        // DmRs entries, four lines each, in list order.
                        var list = this.ListOfDmRs;
                        if (list != null)
                        {
                            int i = 0;
                            if (i < list.Count)
                            {
                                do
                                {
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfDmRs[" + i + "]->dDeviceTimeInS: " + this.ListOfDmRs[i].dDeviceTimeInS));
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfDmRs[" + i + "]->fDmRsRsrpInDBm: " + this.ListOfDmRs[i].fDmRsRsrpInDBm));
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfDmRs[" + i + "]->fDmRsRsrqInDB: " + this.ListOfDmRs[i].fDmRsRsrqInDB));
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfDmRs[" + i + "]->fDmRsSinrInDB: " + this.ListOfDmRs[i].fDmRsSinrInDB));
                                }
                                while (++i < list.Count);
                            }
                        }
                    }

                    {
                        // SssPbch entries, four lines each, in list order.
                        var list = this.ListOfSssPbch;
                        if (list != null)
                        {
                            int i = 0;
                            if (i < list.Count)
                            {
                                do
                                {
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfSssPbch[" + i + "]->dDeviceTimeInS: " + this.ListOfSssPbch[i].dDeviceTimeInS));
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfSssPbch[" + i + "]->fSssPbchRsrpInDBm: " + this.ListOfSssPbch[i].fSssPbchRsrpInDBm));
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfSssPbch[" + i + "]->fSssPbchRsrqInDB: " + this.ListOfSssPbch[i].fSssPbchRsrqInDB));
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfSssPbch[" + i + "]->fSssPbchSinrInDB: " + this.ListOfSssPbch[i].fSssPbchSinrInDB));
                                }
                                while (++i < list.Count);
                            }
                        }
                    }

                    {
                        // Ssb entries are the last list printed before the CIR section.
                        var list = this.ListOfSsb;
                        if (list != null)
                        {
                            int i = 0;
                            if (i < list.Count)
                            {
                                do
                                {
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfSsb[" + i + "]->dDeviceTimeInS: " + this.ListOfSsb[i].dDeviceTimeInS));
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfSsb[" + i + "]->fSsbRsrpInDBm: " + this.ListOfSsb[i].fSsbRsrpInDBm));
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfSsb[" + i + "]->fSsbRsrqInDB: " + this.ListOfSsb[i].fSsbRsrqInDB));
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfSsb[" + i + "]->fSsbSinrInDB: " + this.ListOfSsb[i].fSsbSinrInDB));
                                }
                                while (++i < list.Count);
                            }
                        }
                    }

                    // CIR section, with the same fields and order as SCir.ToString and each name
                    // prefixed with "pCir->". If pCir is null, none of these lines is written,
                    // including the frame offsets.
                    if (this.pCir != null)
                    {
                        sb.Append("\r\n");
                        sb.Append(("pCir->dwPcTimeStampInMs: " + this.pCir.dwPcTimeStampInMs));
                        sb.Append("\r\n");
                        sb.Append(("pCir->u64DeviceTimeInNs: " + this.pCir.u64DeviceTimeInNs));
                        // The profile block is nested inside the CIR test, so a null profile
                        // removes the summary and the samples while the timestamps, peaks and
                        // offsets stay.
                        if (this.pCir.pPowerDelayProfile != null)
                        {
                            sb.Append("\r\n");
                            sb.Append(("pCir->pPowerDelayProfile->fInbandPowerInDBm: " + this.pCir.pPowerDelayProfile.fInbandPowerInDBm));
                            sb.Append("\r\n");
                            sb.Append(("pCir->pPowerDelayProfile->fAggregatePowerInDBm: " + this.pCir.pPowerDelayProfile.fAggregatePowerInDBm));
                            sb.Append("\r\n");
                            sb.Append(("pCir->pPowerDelayProfile->fNoiseFloorInDBm: " + this.pCir.pPowerDelayProfile.fNoiseFloorInDBm));
                            sb.Append("\r\n");
                            sb.Append(("pCir->pPowerDelayProfile->fSamplingTimeInSec: " + this.pCir.pPowerDelayProfile.fSamplingTimeInSec));
                            if (this.pCir.pPowerDelayProfile.PowerDelayProfileValues != null)
                            {
                                sb.Append("\r\n");
                                sb.Append(("pCir->pPowerDelayProfile->PowerDelayProfileValues->dwCountOfValues: " + this.pCir.pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues));
                                // The sample count gates the array reads here too. No
                                // psValuesInDBm100 element is touched when dwCountOfValues is 0,
                                // and the count must not exceed the array length.
                                var s = this.pCir.pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues;
                                if (s > 0)
                                {
                                    uint i = 0U;
                                    if (i < s)
                                    {
                                        do
                                        {
                                            sb.Append("\r\n");
                                            sb.Append(("pCir->pPowerDelayProfile->PowerDelayProfileValues->psValuesInDBm100[" + i + "]: " + this.pCir.pPowerDelayProfile.PowerDelayProfileValues.psValuesInDBm100[i]));
                                        }
                                        while (++i < this.pCir.pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues);
                                    }
                                }
                            }
                        }

                        {
                            // Peaks of this beam's CIR, three lines each. The local list aliases
                            // pCir.ListOfPeaks, and its Count is re-read after each peak.
                            var list = this.pCir.ListOfPeaks;
                            if (list != null)
                            {
                                int i = 0;
                                if (i < list.Count)
                                {
                                    do
                                    {
                                        sb.Append("\r\n");
                                        sb.Append(("pCir->ListOfPeaks[" + i + "]->fInbandPowerInDBm: " + this.pCir.ListOfPeaks[i].fInbandPowerInDBm));
                                        sb.Append("\r\n");
                                        sb.Append(("pCir->ListOfPeaks[" + i + "]->fPeakPowerInDBm: " + this.pCir.ListOfPeaks[i].fPeakPowerInDBm));
                                        sb.Append("\r\n");
                                        sb.Append(("pCir->ListOfPeaks[" + i + "]->fDelayInSec: " + this.pCir.ListOfPeaks[i].fDelayInSec));
                                    }
                                    while (++i < list.Count);
                                }
                            }
                        }

                        // The frame offsets close the CIR section whether or not the profile or
                        // any peaks were printed.
                        sb.Append("\r\n");
                        sb.Append(("pCir->dFrameToaOffsetToPpsInSec: " + this.pCir.dFrameToaOffsetToPpsInSec));
                        sb.Append("\r\n");
                        sb.Append(("pCir->dFrameArrivalOffsetToBlockInS: " + this.pCir.dFrameArrivalOffsetToBlockInS));
                    }
                    // TAE section with "pTae->" prefixes: the mask, the bool, then thirteen lines
                    // per result. The whole section is skipped when pTae is null.
                    if (this.pTae != null)
                    {
                        sb.Append("\r\n");
                        sb.Append(("pTae->dwPreconditionStatusMask: " + this.pTae.dwPreconditionStatusMask));
                        sb.Append("\r\n");
                        sb.Append(("pTae->bArePreconditionsOk: " + this.pTae.bArePreconditionsOk));
                        // s is the same Tae object as this.pTae. Its ListOfResults is null-checked
                        // before the loop, while each entry's fields are read through this.pTae.
                        var s = this.pTae;
                        if (s.ListOfResults != null)
                        {
                            int i = 0;
                            if (i < s.ListOfResults.Count)
                            {
                                do
                                {
                                    sb.Append("\r\n");
                                    sb.Append(("pTae->ListOfResults[" + i + "]->eMode: " + this.pTae.ListOfResults[i].eMode));
                                    sb.Append("\r\n");
                                    sb.Append(("pTae->ListOfResults[" + i + "]->dwCountOfUsedSSB: " + this.pTae.ListOfResults[i].dwCountOfUsedSSB));
                                    sb.Append("\r\n");
                                    sb.Append(("pTae->ListOfResults[" + i + "]->dwCountOfUsedFrames: " + this.pTae.ListOfResults[i].dwCountOfUsedFrames));
                                    sb.Append("\r\n");
                                    sb.Append(("pTae->ListOfResults[" + i + "]->dwSfn: " + this.pTae.ListOfResults[i].dwSfn));
                                    sb.Append("\r\n");
                                    sb.Append(("pTae->ListOfResults[" + i + "]->fRefTimeErrorInNs: " + this.pTae.ListOfResults[i].fRefTimeErrorInNs));
                                    sb.Append("\r\n");
                                    sb.Append(("pTae->ListOfResults[" + i + "]->fUtcFrameTimeInS: " + this.pTae.ListOfResults[i].fUtcFrameTimeInS));
                                    sb.Append("\r\n");
                                    sb.Append(("pTae->ListOfResults[" + i + "]->fUtcTimeOffsetInS: " + this.pTae.ListOfResults[i].fUtcTimeOffsetInS));
                                    sb.Append("\r\n");
                                    sb.Append(("pTae->ListOfResults[" + i + "]->dAvgUtcTimeOffsetInNs: " + this.pTae.ListOfResults[i].dAvgUtcTimeOffsetInNs));
                                    sb.Append("\r\n");
                                    sb.Append(("pTae->ListOfResults[" + i + "]->fSigmaUtcTimeOffsetInNs: " + this.pTae.ListOfResults[i].fSigmaUtcTimeOffsetInNs));
                                    sb.Append("\r\n");
                                    sb.Append(("pTae->ListOfResults[" + i + "]->dAvgSsbFrequencyInHz: " + this.pTae.ListOfResults[i].dAvgSsbFrequencyInHz));
                                    sb.Append("\r\n");
                                    sb.Append(("pTae->ListOfResults[" + i + "]->fSigmaSsbFrequencyInHz: " + this.pTae.ListOfResults[i].fSigmaSsbFrequencyInHz));
                                    sb.Append("\r\n");
                                    sb.Append(("pTae->ListOfResults[" + i + "]->fAvgRelativeTimeDriftInPpm: " + this.pTae.ListOfResults[i].fAvgRelativeTimeDriftInPpm));
                                    sb.Append("\r\n");
                                    sb.Append(("pTae->ListOfResults[" + i + "]->fAvgRelativeFreqErrorInPpm: " + this.pTae.ListOfResults[i].fAvgRelativeFreqErrorInPpm));
                                }
                                while (++i < s.ListOfResults.Count);
                            }
                        }
                    }
                    return sb.ToString();
                }
            }

            //Values of PhysicalCellId
            public ushort wPhysicalCellId;
            public SSBPattern.Type enSSBPattern;                          //!< Corresponds to the table can be found in the tutorial.
            /// <summary>
            /// Beams of this signal. Signals.ToString reads every entry without a null test, so
            /// entries must be non-null.
            /// </summary>
            public List<Beam> ListOfBeams;

            /// <summary>
            /// Creates only the beam list. The cell id and pattern keep their defaults, so a fresh
            /// Signals prints just those two lines.
            /// </summary>
            public Signals()
            {
                ListOfBeams = new List<Signals.Beam>();
            }

            /// <summary>
            /// Convert class to string
            /// </summary>
            /// <returns>String representation of class Signals</returns>
            public override string ToString()
            {
                // Flattens the whole signal: two header lines, then, for each beam, the same
                // sections Beam.ToString produces, written inline with "ListOfBeams[i]->" prefixes
                // and an inner index j for the nested lists. One default beam adds 15 lines,
                // giving 17.
                var sb = new System.Text.StringBuilder();
                sb.Append("\r\n");
                sb.Append(("wPhysicalCellId: " + this.wPhysicalCellId));
                sb.Append("\r\n");
                sb.Append(("enSSBPattern: " + this.enSSBPattern));
                {
                    var list = this.ListOfBeams;
                    if (list != null)
                    {
                        int i = 0;
                        if (i < list.Count)
                        {
                            do
                            {
                                sb.Append("\r\n");
                                sb.Append(("ListOfBeams[" + i + "]->dwScannerBtsIdent: " + this.ListOfBeams[i].dwScannerBtsIdent));
                                sb.Append("\r\n");
                                sb.Append(("ListOfBeams[" + i + "]->wSsbIndex: " + this.ListOfBeams[i].wSsbIndex));
                                sb.Append("\r\n");
                                sb.Append(("ListOfBeams[" + i + "]->wSsbIndexMod8: " + this.ListOfBeams[i].wSsbIndexMod8));
                                sb.Append("\r\n");
                                sb.Append(("ListOfBeams[" + i + "]->fSsbRssiInDBm: " + this.ListOfBeams[i].fSsbRssiInDBm));

                                {
                                    // Inner lists use j while i stays the beam index, so a line
                                    // reads like "ListOfBeams[1]->ListOfPSync[0]->fPssRsrpInDBm:
                                    // -90". s aliases the beam's list, and its Count is re-read on
                                    // each pass.
                                    var s = this.ListOfBeams[i].ListOfPSync;
                                    if (s != null)
                                    {
                                        int j = 0;
                                        if (j < s.Count)
                                        {
                                            do
                                            {
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfPSync[" + j + "]->dDeviceTimeInS: " + this.ListOfBeams[i].ListOfPSync[j].dDeviceTimeInS));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfPSync[" + j + "]->fPssRsrpInDBm: " + this.ListOfBeams[i].ListOfPSync[j].fPssRsrpInDBm));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfPSync[" + j + "]->fPssRsrqInDB: " + this.ListOfBeams[i].ListOfPSync[j].fPssRsrqInDB));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfPSync[" + j + "]->fPssSinrInDB: " + this.ListOfBeams[i].ListOfPSync[j].fPssSinrInDB));
                                            }
                                            while (++j < s.Count);
                                        }
                                    }
                                }

                                {
                                    // SSync entries of beam i, five lines each.
                                    var s = this.ListOfBeams[i].ListOfSSync;
                                    if (s != null)
                                    {
                                        int j = 0;
                                        if (j < s.Count)
                                        {
                                            do
                                            {
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfSSync[" + j + "]->dDeviceTimeInS: " + this.ListOfBeams[i].ListOfSSync[j].dDeviceTimeInS));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfSSync[" + j + "]->fSssRsrpInDBm: " + this.ListOfBeams[i].ListOfSSync[j].fSssRsrpInDBm));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfSSync[" + j + "]->fSssRsrqInDB: " + this.ListOfBeams[i].ListOfSSync[j].fSssRsrqInDB));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfSSync[" + j + "]->fSssSinrInDB: " + this.ListOfBeams[i].ListOfSSync[j].fSssSinrInDB));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfSSync[" + j + "]->fSssEvmInDB: " + this.ListOfBeams[i].ListOfSSync[j].fSssEvmInDB));
                                            }
                                            while (++j < s.Count);
                                        }
                                    }
                                }

                                {
                                    // Pbch entries of beam i. The MIB test below runs per entry,
                                    // so within one beam some entries may print twelve lines and
                                    // others four.
                                    var s = this.ListOfBeams[i].ListOfPbch;
                                    if (s != null)
                                    {
                                        int j = 0;
                                        if (j < s.Count)
                                        {
                                            do
                                            {
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfPbch[" + j + "]->dDeviceTimeInS: " + this.ListOfBeams[i].ListOfPbch[j].dDeviceTimeInS));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfPbch[" + j + "]->fPbchRsrpInDBm: " + this.ListOfBeams[i].ListOfPbch[j].fPbchRsrpInDBm));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfPbch[" + j + "]->fPbchRsrqInDB: " + this.ListOfBeams[i].ListOfPbch[j].fPbchRsrqInDB));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfPbch[" + j + "]->fPbchSinrInDB: " + this.ListOfBeams[i].ListOfPbch[j].fPbchSinrInDB));
                                                if (this.ListOfBeams[i].ListOfPbch[j].pMib != null)
                                                {
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfBeams[" + i + "]->ListOfPbch[" + j + "]->pMib->dwRawPbchBits: " + this.ListOfBeams[i].ListOfPbch[j].pMib.dwRawPbchBits));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfBeams[" + i + "]->ListOfPbch[" + j + "]->pMib->bSystemFrameNumber: " + this.ListOfBeams[i].ListOfPbch[j].pMib.bSystemFrameNumber));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfBeams[" + i + "]->ListOfPbch[" + j + "]->pMib->bSubCarrierSpacingCommon: " + this.ListOfBeams[i].ListOfPbch[j].pMib.bSubCarrierSpacingCommon));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfBeams[" + i + "]->ListOfPbch[" + j + "]->pMib->bSsbSubcarrierOffset: " + this.ListOfBeams[i].ListOfPbch[j].pMib.bSsbSubcarrierOffset));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfBeams[" + i + "]->ListOfPbch[" + j + "]->pMib->bDmrsTypeAPosition: " + this.ListOfBeams[i].ListOfPbch[j].pMib.bDmrsTypeAPosition));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfBeams[" + i + "]->ListOfPbch[" + j + "]->pMib->bPdcchConfigSib1: " + this.ListOfBeams[i].ListOfPbch[j].pMib.bPdcchConfigSib1));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfBeams[" + i + "]->ListOfPbch[" + j + "]->pMib->bCellBarred: " + this.ListOfBeams[i].ListOfPbch[j].pMib.bCellBarred));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfBeams[" + i + "]->ListOfPbch[" + j + "]->pMib->bIntraFreqReselection: " + this.ListOfBeams[i].ListOfPbch[j].pMib.bIntraFreqReselection));
                                                }
                                            }
                                            while (++j < s.Count);
                                        }
                                    }
                                }

                                {
                                    // DmRs entries of beam i, four lines each.
                                    var s = this.ListOfBeams[i].ListOfDmRs;
                                    if (s != null)
                                    {
                                        int j = 0;
                                        if (j < s.Count)
                                        {
                                            do
                                            {
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfDmRs[" + j + "]->dDeviceTimeInS: " + this.ListOfBeams[i].ListOfDmRs[j].dDeviceTimeInS));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfDmRs[" + j + "]->fDmRsRsrpInDBm: " + this.ListOfBeams[i].ListOfDmRs[j].fDmRsRsrpInDBm));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfDmRs[" + j + "]->fDmRsRsrqInDB: " + this.ListOfBeams[i].ListOfDmRs[j].fDmRsRsrqInDB));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfDmRs[" + j + "]->fDmRsSinrInDB: " + this.ListOfBeams[i].ListOfDmRs[j].fDmRsSinrInDB));
                                            }
                                            while (++j < s.Count);
                                        }
                                    }
                                }

                                {
                                    // SssPbch entries of beam i, four lines each.
                                    var s = this.ListOfBeams[i].ListOfSssPbch;
                                    if (s != null)
                                    {
                                        int j = 0;
                                        if (j < s.Count)
                                        {
                                            do
                                            {
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfSssPbch[" + j + "]->dDeviceTimeInS: " + this.ListOfBeams[i].ListOfSssPbch[j].dDeviceTimeInS));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfSssPbch[" + j + "]->fSssPbchRsrpInDBm: " + this.ListOfBeams[i].ListOfSssPbch[j].fSssPbchRsrpInDBm));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfSssPbch[" + j + "]->fSssPbchRsrqInDB: " + this.ListOfBeams[i].ListOfSssPbch[j].fSssPbchRsrqInDB));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfSssPbch[" + j + "]->fSssPbchSinrInDB: " + this.ListOfBeams[i].ListOfSssPbch[j].fSssPbchSinrInDB));
                                            }
                                            while (++j < s.Count);
                                        }
                                    }
                                }

                                {
                                    // Ssb entries of beam i, printed last before the CIR.
                                    var s = this.ListOfBeams[i].ListOfSsb;
                                    if (s != null)
                                    {
                                        int j = 0;
                                        if (j < s.Count)
                                        {
                                            do
                                            {
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfSsb[" + j + "]->dDeviceTimeInS: " + this.ListOfBeams[i].ListOfSsb[j].dDeviceTimeInS));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfSsb[" + j + "]->fSsbRsrpInDBm: " + this.ListOfBeams[i].ListOfSsb[j].fSsbRsrpInDBm));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfSsb[" + j + "]->fSsbRsrqInDB: " + this.ListOfBeams[i].ListOfSsb[j].fSsbRsrqInDB));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->ListOfSsb[" + j + "]->fSsbSinrInDB: " + this.ListOfBeams[i].ListOfSsb[j].fSsbSinrInDB));
                                            }
                                            while (++j < s.Count);
                                        }
                                    }
                                }

                                // CIR of beam i, with "ListOfBeams[i]->pCir->" prefixes, in the
                                // SCir.ToString order.
                                if (this.ListOfBeams[i].pCir != null)
                                {
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfBeams[" + i + "]->pCir->dwPcTimeStampInMs: " + this.ListOfBeams[i].pCir.dwPcTimeStampInMs));
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfBeams[" + i + "]->pCir->u64DeviceTimeInNs: " + this.ListOfBeams[i].pCir.u64DeviceTimeInNs));
                                    if (this.ListOfBeams[i].pCir.pPowerDelayProfile != null)
                                    {
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfBeams[" + i + "]->pCir->pPowerDelayProfile->fInbandPowerInDBm: " + this.ListOfBeams[i].pCir.pPowerDelayProfile.fInbandPowerInDBm));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfBeams[" + i + "]->pCir->pPowerDelayProfile->fAggregatePowerInDBm: " + this.ListOfBeams[i].pCir.pPowerDelayProfile.fAggregatePowerInDBm));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfBeams[" + i + "]->pCir->pPowerDelayProfile->fNoiseFloorInDBm: " + this.ListOfBeams[i].pCir.pPowerDelayProfile.fNoiseFloorInDBm));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfBeams[" + i + "]->pCir->pPowerDelayProfile->fSamplingTimeInSec: " + this.ListOfBeams[i].pCir.pPowerDelayProfile.fSamplingTimeInSec));
                                        if (this.ListOfBeams[i].pCir.pPowerDelayProfile.PowerDelayProfileValues != null)
                                        {
                                            sb.Append("\r\n");
                                            sb.Append(("ListOfBeams[" + i + "]->pCir->pPowerDelayProfile->PowerDelayProfileValues->dwCountOfValues: " + this.ListOfBeams[i].pCir.pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues));
                                            // Unlike the other sample loops, this one compares j
                                            // with the cached count s on each pass instead of
                                            // re-reading the field, so the bound is fixed at the
                                            // value read before the loop. The outer s > 0 and j <
                                            // s tests check the same thing.
                                            var s = this.ListOfBeams[i].pCir.pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues;
                                            if (s > 0)
                                            {
                                                uint j = 0U;
                                                if (j < s)
                                                {
                                                    do
                                                    {
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfBeams[" + i + "]->pCir->pPowerDelayProfile->PowerDelayProfileValues->psValuesInDBm100[" + j + "]: " + this.ListOfBeams[i].pCir.pPowerDelayProfile.PowerDelayProfileValues.psValuesInDBm100[j]));
                                                    }
                                                    while (++j < s);
                                                }
                                            }
                                        }
                                    }

                                    {
                                        // This s is a new local in its own block, separate from
                                        // the count held in s above. Each peak prints three lines.
                                        var s = this.ListOfBeams[i].pCir.ListOfPeaks;
                                        if (s != null)
                                        {
                                            int j = 0;
                                            if (j < s.Count)
                                            {
                                                do
                                                {
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfBeams[" + i + "]->pCir->ListOfPeaks[" + j + "]->fInbandPowerInDBm: " + this.ListOfBeams[i].pCir.ListOfPeaks[j].fInbandPowerInDBm));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfBeams[" + i + "]->pCir->ListOfPeaks[" + j + "]->fPeakPowerInDBm: " + this.ListOfBeams[i].pCir.ListOfPeaks[j].fPeakPowerInDBm));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfBeams[" + i + "]->pCir->ListOfPeaks[" + j + "]->fDelayInSec: " + this.ListOfBeams[i].pCir.ListOfPeaks[j].fDelayInSec));
                                                }
                                                while (++j < s.Count);
                                            }
                                        }
                                    }

                                    sb.Append("\r\n");
                                    sb.Append(("ListOfBeams[" + i + "]->pCir->dFrameToaOffsetToPpsInSec: " + this.ListOfBeams[i].pCir.dFrameToaOffsetToPpsInSec));
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfBeams[" + i + "]->pCir->dFrameArrivalOffsetToBlockInS: " + this.ListOfBeams[i].pCir.dFrameArrivalOffsetToBlockInS));
                                }
                                // TAE of beam i. An empty result list leaves only the two header
                                // lines under this beam.
                                if (this.ListOfBeams[i].pTae != null)
                                {
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfBeams[" + i + "]->pTae->dwPreconditionStatusMask: " + this.ListOfBeams[i].pTae.dwPreconditionStatusMask));
                                    sb.Append("\r\n");
                                    sb.Append(("ListOfBeams[" + i + "]->pTae->bArePreconditionsOk: " + this.ListOfBeams[i].pTae.bArePreconditionsOk));
                                    var s = this.ListOfBeams[i].pTae;
                                    if (s.ListOfResults != null)
                                    {
                                        int j = 0;
                                        if (j < s.ListOfResults.Count)
                                        {
                                            do
                                            {
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->pTae->ListOfResults[" + j + "]->eMode: " + this.ListOfBeams[i].pTae.ListOfResults[j].eMode));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->pTae->ListOfResults[" + j + "]->dwCountOfUsedSSB: " + this.ListOfBeams[i].pTae.ListOfResults[j].dwCountOfUsedSSB));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->pTae->ListOfResults[" + j + "]->dwCountOfUsedFrames: " + this.ListOfBeams[i].pTae.ListOfResults[j].dwCountOfUsedFrames));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->pTae->ListOfResults[" + j + "]->dwSfn: " + this.ListOfBeams[i].pTae.ListOfResults[j].dwSfn));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->pTae->ListOfResults[" + j + "]->fRefTimeErrorInNs: " + this.ListOfBeams[i].pTae.ListOfResults[j].fRefTimeErrorInNs));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->pTae->ListOfResults[" + j + "]->fUtcFrameTimeInS: " + this.ListOfBeams[i].pTae.ListOfResults[j].fUtcFrameTimeInS));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->pTae->ListOfResults[" + j + "]->fUtcTimeOffsetInS: " + this.ListOfBeams[i].pTae.ListOfResults[j].fUtcTimeOffsetInS));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->pTae->ListOfResults[" + j + "]->dAvgUtcTimeOffsetInNs: " + this.ListOfBeams[i].pTae.ListOfResults[j].dAvgUtcTimeOffsetInNs));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->pTae->ListOfResults[" + j + "]->fSigmaUtcTimeOffsetInNs: " + this.ListOfBeams[i].pTae.ListOfResults[j].fSigmaUtcTimeOffsetInNs));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->pTae->ListOfResults[" + j + "]->dAvgSsbFrequencyInHz: " + this.ListOfBeams[i].pTae.ListOfResults[j].dAvgSsbFrequencyInHz));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->pTae->ListOfResults[" + j + "]->fSigmaSsbFrequencyInHz: " + this.ListOfBeams[i].pTae.ListOfResults[j].fSigmaSsbFrequencyInHz));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->pTae->ListOfResults[" + j + "]->fAvgRelativeTimeDriftInPpm: " + this.ListOfBeams[i].pTae.ListOfResults[j].fAvgRelativeTimeDriftInPpm));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfBeams[" + i + "]->pTae->ListOfResults[" + j + "]->fAvgRelativeFreqErrorInPpm: " + this.ListOfBeams[i].pTae.ListOfResults[j].fAvgRelativeFreqErrorInPpm));
                                            }
                                            while (++j < s.ListOfResults.Count);
                                        }
                                    }
                                }
                            }
                            while (++i < list.Count);
                        }
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Class defining a data type of a demodulation results
        /// </summary>
        public class SDemodResult
        {
            /// <summary>
            /// Defined Enum Types
            /// </summary>
            public enum OperationMode
            {
                NONSTANDALONE = 0,  //!< Non-standalone mode. Primary cell (4G cell) and secondary cell (5G cell) existing.
                STANDALONE = 1,     //!< Standalone mode. Only 5G cell, no 4G cell existing.
                /// <summary>
                /// An unset enOperationMode holds 0, which is NONSTANDALONE rather than this
                /// member. A freshly constructed SDemodResult therefore reports non-standalone mode
                /// until the field is set.
                /// </summary>
                UNDEFINED = 2
            }
            public uint dwBtsId;                        //!< BTS identifier of the primary cell the measured channel is assigned to. Valid combination of the physical cell identifier (PCI) and the absolute radio frequency channel number (ARFCN). The first five bits are the BTS type, followed by the BTS index. This leads to 10 bit BTS identifier. The PCI and ARFCN are unused. For details on the chart and an example see ViComBtsConstants.h PDSCH demodulation
            public uint dwFirstBtsId;                   //!< BTS identifier of the first channel added in StartContinuousDemodulation() or in StartContinuousDemodulation(). In case only SCell channels are given this value is set to zero
            public uint dwStartTimeInMs;                //!< Time stamp of the demodulation request in milliseconds. This timestamp is reset when PhyCell is switched on control station
            public uint dwStopTimeInMs;                 //!< Stop time stamp in milliseconds of the demodulation window. The stop time stamp is calculated via dwStartTimeInMs + time of lost sync since demodulation was sarted (in ms) + demodulation duration (in ms) (value of dwDemodDurationInMs). The difference between this time and dwStartTimeInMs is equal to dwDemodDurationInMs only in case there was no beam switching or sync lost during the past demodulation window. In the following chart dwStartTimeInMs of all demodulation windows is equal because the same demodulation data is used. The difference is result of beam switching during the demod window (beam switch on demod window 4 and 5) and no time used for synchronisation during demodulation window 3
            public Pdu.Type ePDU;                          //!< PDU configuration value
            /// <summary>
            /// This counts bits, not bytes. The number of bytes read from pbBitStream is
            /// (dwBitCount + 7) &gt;&gt; 3, so 20 bits mean 3 bytes and 16 bits mean 2.
            /// </summary>
            public uint dwBitCount;                     //!< Number of bits of the following byte arrar
            /// <summary>
            /// Must hold at least (dwBitCount + 7) / 8 bytes for ToString. Nothing here allocates
            /// it, so it stays null until set, and printing works with a null array only while
            /// dwBitCount is 0.
            /// </summary>
            public byte[] pbBitStream;                         //!< Demodulated bit stream of the broadcast channel (BCH) transport block, padded to a multiple of 8 bits with bits of value 0)
            public ushort wPhysicalCellId;              //!< Physical cell identifier of signal the bit stream applies to. Note that a different PCI can be used at different CSI-RS resource indices.
            public byte bSsbIndex;                      //!< SSB index the bit stream applies to. Note that the index modulo 8 is transmitted at the PBCH.
            /// <summary>
            /// Nullable, so an absent value is kept apart from 0. Concatenating a null byte? adds
            /// nothing, so the text then ends right after the colon.
            /// </summary>
            public byte? pbKSsb;                         //!< Subcarrier offset between SS/PBCH block and RMSI.
            public OperationMode enOperationMode;           //!< Operation mode of the base station.

            /// <summary>
            /// Convert class to string
            /// </summary>
            /// <returns>String representation of class DemodResult</returns>
            public override string ToString()
            {
                // Prints the scalar fields, then one line per byte of pbBitStream (not per bit)
                // with the byte as a decimal number, then the trailing fields.
                // SMeasResult.ToString repeats this list with "pDemodResult->" prefixes.
                var sb = new System.Text.StringBuilder();
                sb.Append("\r\n");
                sb.Append(("dwBtsId: " + this.dwBtsId));
                sb.Append("\r\n");
                sb.Append(("dwFirstBtsId: " + this.dwFirstBtsId));
                sb.Append("\r\n");
                sb.Append(("dwStartTimeInMs: " + this.dwStartTimeInMs));
                sb.Append("\r\n");
                sb.Append(("dwStopTimeInMs: " + this.dwStopTimeInMs));
                sb.Append("\r\n");
                sb.Append(("ePDU: " + this.ePDU));
                sb.Append("\r\n");
                sb.Append(("dwBitCount: " + this.dwBitCount));
                {
                    uint i = 0U;

                    // i_max is dwBitCount rounded up to a multiple of 8, by adding 7 and clearing
                    // the low three bits. It only decides whether the loop starts; the loop itself
                    // runs to the byte count (dwBitCount + 7) >> 3. With 20 bits, i_max = 27 &
                    // 0xFFFFFFF8 = 24 and bytes 0, 1 and 2 print; with 0 bits, i_max is 0 and the
                    // array is never read.
                    uint i_max = (this.dwBitCount + 7U & 0xFFFFFFF8U);
                    if (i < i_max)
                    {
                        do
                        {
                            sb.Append("\r\n");
                            sb.Append(("pbBitStream[" + i + "]: " + this.pbBitStream[i]));
                        }
                        while (++i < (this.dwBitCount + 7) >> 3);
                    }
                }
                sb.Append("\r\n");
                sb.Append(("wPhysicalCellId: " + this.wPhysicalCellId));
                sb.Append("\r\n");
                sb.Append(("bSsbIndex: " + this.bSsbIndex));
                sb.Append("\r\n");
                // A null pbKSsb prints as "pbKSsb: " with nothing after the colon, while 0 prints
                // as "pbKSsb: 0", so the two cases stay distinguishable in the text.
                sb.Append(("pbKSsb: " + this.pbKSsb));
                sb.Append("\r\n");
                // The enum is printed by member name, for example "STANDALONE"; a value outside
                // the three members prints as its number.
                sb.Append(("enOperationMode: " + this.enOperationMode));
                return sb.ToString();
            }
        }

        public uint dwChannelIndex;         //!< The index of the result is identical to the index of the input channel. If for example the second input is 2;,65;,500;, then 2;,65 is in all result sets the first, 500 is the second channel.
        public uint dwPcTimeStampInMs;      //!< PC time stamp in ms.
        /// <summary>
        /// Signals found on this channel. SMeasResult.ToString walks them three levels deep without
        /// calling Signals.ToString.
        /// </summary>
        public List<Signals> ListOfSignals;
        /// <summary>
        /// SMeasResult.ToString prints these entries field by field with five hard-coded names
        /// rather than calling their own conversion, so those names must follow the members of
        /// SMeasurementRate.
        /// </summary>
        public List<SMeasurementRate> ListMeasurementRates;
        /// <summary>
        /// Allocated by the constructor, so its section appears in every result's text, even when
        /// no demodulation data was stored.
        /// </summary>
        public SDemodResult pDemodResult;

        /// <summary>
        /// Initializes a new instance of the <see cref="SMeasResult"/> class.
        /// </summary>
        public SMeasResult()
        {
            // A new result prints the two header lines and a ten-line demodulation section with
            // zeroed numbers, no bytes and an empty pbKSsb: twelve lines, with no signal or rate
            // lines.
            ListOfSignals = new System.Collections.Generic.List<Signals>();
            this.ListMeasurementRates = new System.Collections.Generic.List<SMeasurementRate>();
            this.pDemodResult = new SDemodResult();
        }

        /// <summary>
        /// Convert class to string
        /// </summary>
        /// <returns>String representation of class SMeasResult </returns>
        public override string ToString()
        {
            // Builds the full dump: two header lines; then every signal, its beams and their
            // sections under "ListOfSignals[i]->ListOfBeams[j]->" prefixes, with a third index k
            // for the inner lists; then the measurement rates; then the demodulation record. None
            // of the nested ToString methods is called, so every field name of the tree is spelled
            // out again here.
            var sb = new System.Text.StringBuilder();
            sb.Append("\r\n");
            sb.Append(("dwChannelIndex: " + this.dwChannelIndex));
            sb.Append("\r\n");
            sb.Append(("dwPcTimeStampInMs: " + this.dwPcTimeStampInMs));
            {
                // i indexes signals. A null ListOfSignals skips straight to the rates, and the
                // element ListOfSignals[i] itself is not null-checked.
                var list = this.ListOfSignals;
                if (list != null)
                {
                    int i = 0;
                    if (i < list.Count)
                    {
                        do
                        {
                            sb.Append("\r\n");
                            sb.Append(("ListOfSignals[" + i + "]->wPhysicalCellId: " + this.ListOfSignals[i].wPhysicalCellId));
                            sb.Append("\r\n");
                            sb.Append(("ListOfSignals[" + i + "]->enSSBPattern: " + this.ListOfSignals[i].enSSBPattern));
                            // Only the beam list is checked here, so a signal with no beams prints
                            // just its two header lines.
                            if (this.ListOfSignals[i].ListOfBeams != null)
                            {
                                int j = 0;
                                // s is the same list as list and this.ListOfSignals. The beam
                                // Count is read through s[i] for the entry test and again after
                                // every beam.
                                var s = this.ListOfSignals;
                                if (j < s[i].ListOfBeams.Count)
                                {
                                    do
                                    {
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->dwScannerBtsIdent: " + this.ListOfSignals[i].ListOfBeams[j].dwScannerBtsIdent));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->wSsbIndex: " + this.ListOfSignals[i].ListOfBeams[j].wSsbIndex));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->wSsbIndexMod8: " + this.ListOfSignals[i].ListOfBeams[j].wSsbIndexMod8));
                                        sb.Append("\r\n");
                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->fSsbRssiInDBm: " + this.ListOfSignals[i].ListOfBeams[j].fSsbRssiInDBm));
                                        // For each inner list, k is a fresh counter and u another
                                        // alias of ListOfSignals. The bound
                                        // u[i].ListOfBeams[j].ListOfPSync.Count is re-read on each
                                        // pass, walking the path from the root every time.
                                        if (this.ListOfSignals[i].ListOfBeams[j].ListOfPSync != null)
                                        {
                                            int k = 0;
                                            var u = this.ListOfSignals;
                                            if (k < u[i].ListOfBeams[j].ListOfPSync.Count)
                                            {
                                                do
                                                {
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfPSync[" + k + "]->dDeviceTimeInS: " + this.ListOfSignals[i].ListOfBeams[j].ListOfPSync[k].dDeviceTimeInS));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfPSync[" + k + "]->fPssRsrpInDBm: " + this.ListOfSignals[i].ListOfBeams[j].ListOfPSync[k].fPssRsrpInDBm));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfPSync[" + k + "]->fPssRsrqInDB: " + this.ListOfSignals[i].ListOfBeams[j].ListOfPSync[k].fPssRsrqInDB));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfPSync[" + k + "]->fPssSinrInDB: " + this.ListOfSignals[i].ListOfBeams[j].ListOfPSync[k].fPssSinrInDB));
                                                }
                                                while (++k < u[i].ListOfBeams[j].ListOfPSync.Count);
                                            }
                                        }
                                        // SSync entries carry five fields, so two SSync entries
                                        // add ten lines under this beam.
                                        if (this.ListOfSignals[i].ListOfBeams[j].ListOfSSync != null)
                                        {
                                            int k = 0;
                                            var u = this.ListOfSignals;
                                            if (k < u[i].ListOfBeams[j].ListOfSSync.Count)
                                            {
                                                do
                                                {
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfSSync[" + k + "]->dDeviceTimeInS: " + this.ListOfSignals[i].ListOfBeams[j].ListOfSSync[k].dDeviceTimeInS));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfSSync[" + k + "]->fSssRsrpInDBm: " + this.ListOfSignals[i].ListOfBeams[j].ListOfSSync[k].fSssRsrpInDBm));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfSSync[" + k + "]->fSssRsrqInDB: " + this.ListOfSignals[i].ListOfBeams[j].ListOfSSync[k].fSssRsrqInDB));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfSSync[" + k + "]->fSssSinrInDB: " + this.ListOfSignals[i].ListOfBeams[j].ListOfSSync[k].fSssSinrInDB));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfSSync[" + k + "]->fSssEvmInDB: " + this.ListOfSignals[i].ListOfBeams[j].ListOfSSync[k].fSssEvmInDB));
                                                }
                                                while (++k < u[i].ListOfBeams[j].ListOfSSync.Count);
                                            }
                                        }
                                        // Each Pbch entry adds four lines, or twelve when its pMib
                                        // is set.
                                        if (this.ListOfSignals[i].ListOfBeams[j].ListOfPbch != null)
                                        {
                                            int k = 0;
                                            var u = this.ListOfSignals;
                                            if (k < u[i].ListOfBeams[j].ListOfPbch.Count)
                                            {
                                                do
                                                {
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfPbch[" + k + "]->dDeviceTimeInS: " + this.ListOfSignals[i].ListOfBeams[j].ListOfPbch[k].dDeviceTimeInS));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfPbch[" + k + "]->fPbchRsrpInDBm: " + this.ListOfSignals[i].ListOfBeams[j].ListOfPbch[k].fPbchRsrpInDBm));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfPbch[" + k + "]->fPbchRsrqInDB: " + this.ListOfSignals[i].ListOfBeams[j].ListOfPbch[k].fPbchRsrqInDB));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfPbch[" + k + "]->fPbchSinrInDB: " + this.ListOfSignals[i].ListOfBeams[j].ListOfPbch[k].fPbchSinrInDB));
                                                    if (this.ListOfSignals[i].ListOfBeams[j].ListOfPbch[k].pMib != null)
                                                    {
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfPbch[" + k + "]->pMib->dwRawPbchBits: " + this.ListOfSignals[i].ListOfBeams[j].ListOfPbch[k].pMib.dwRawPbchBits));
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfPbch[" + k + "]->pMib->bSystemFrameNumber: " + this.ListOfSignals[i].ListOfBeams[j].ListOfPbch[k].pMib.bSystemFrameNumber));
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfPbch[" + k + "]->pMib->bSubCarrierSpacingCommon: " + this.ListOfSignals[i].ListOfBeams[j].ListOfPbch[k].pMib.bSubCarrierSpacingCommon));
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfPbch[" + k + "]->pMib->bSsbSubcarrierOffset: " + this.ListOfSignals[i].ListOfBeams[j].ListOfPbch[k].pMib.bSsbSubcarrierOffset));
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfPbch[" + k + "]->pMib->bDmrsTypeAPosition: " + this.ListOfSignals[i].ListOfBeams[j].ListOfPbch[k].pMib.bDmrsTypeAPosition));
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfPbch[" + k + "]->pMib->bPdcchConfigSib1: " + this.ListOfSignals[i].ListOfBeams[j].ListOfPbch[k].pMib.bPdcchConfigSib1));
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfPbch[" + k + "]->pMib->bCellBarred: " + this.ListOfSignals[i].ListOfBeams[j].ListOfPbch[k].pMib.bCellBarred));
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfPbch[" + k + "]->pMib->bIntraFreqReselection: " + this.ListOfSignals[i].ListOfBeams[j].ListOfPbch[k].pMib.bIntraFreqReselection));
                                                    }
                                                }
                                                while (++k < u[i].ListOfBeams[j].ListOfPbch.Count);
                                            }
                                        }
                                        // DmRs entries for signal i, beam j, four lines each.
                                        if (this.ListOfSignals[i].ListOfBeams[j].ListOfDmRs != null)
                                        {
                                            int k = 0;
                                            var u = this.ListOfSignals;
                                            if (k < u[i].ListOfBeams[j].ListOfDmRs.Count)
                                            {
                                                do
                                                {
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfDmRs[" + k + "]->dDeviceTimeInS: " + this.ListOfSignals[i].ListOfBeams[j].ListOfDmRs[k].dDeviceTimeInS));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfDmRs[" + k + "]->fDmRsRsrpInDBm: " + this.ListOfSignals[i].ListOfBeams[j].ListOfDmRs[k].fDmRsRsrpInDBm));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfDmRs[" + k + "]->fDmRsRsrqInDB: " + this.ListOfSignals[i].ListOfBeams[j].ListOfDmRs[k].fDmRsRsrqInDB));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfDmRs[" + k + "]->fDmRsSinrInDB: " + this.ListOfSignals[i].ListOfBeams[j].ListOfDmRs[k].fDmRsSinrInDB));
                                                }
                                                while (++k < u[i].ListOfBeams[j].ListOfDmRs.Count);
                                            }
                                        }

                                        // SssPbch entries for signal i, beam j, four lines each.
                                        if (this.ListOfSignals[i].ListOfBeams[j].ListOfSssPbch != null)
                                        {
                                            int k = 0;
                                            var u = this.ListOfSignals;
                                            if (k < u[i].ListOfBeams[j].ListOfSssPbch.Count)
                                            {
                                                do
                                                {
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfSssPbch[" + k + "]->dDeviceTimeInS: " + this.ListOfSignals[i].ListOfBeams[j].ListOfSssPbch[k].dDeviceTimeInS));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfSssPbch[" + k + "]->fSssPbchRsrpInDBm: " + this.ListOfSignals[i].ListOfBeams[j].ListOfSssPbch[k].fSssPbchRsrpInDBm));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfSssPbch[" + k + "]->fSssPbchRsrqInDB: " + this.ListOfSignals[i].ListOfBeams[j].ListOfSssPbch[k].fSssPbchRsrqInDB));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfSssPbch[" + k + "]->fSssPbchSinrInDB: " + this.ListOfSignals[i].ListOfBeams[j].ListOfSssPbch[k].fSssPbchSinrInDB));
                                                }
                                                while (++k < u[i].ListOfBeams[j].ListOfSssPbch.Count);
                                            }
                                        }
                                        // Ssb entries for signal i, beam j; the CIR section
                                        // follows.
                                        if (this.ListOfSignals[i].ListOfBeams[j].ListOfSsb != null)
                                        {
                                            int k = 0;
                                            var u = this.ListOfSignals;
                                            if (k < u[i].ListOfBeams[j].ListOfSsb.Count)
                                            {
                                                do
                                                {
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfSsb[" + k + "]->dDeviceTimeInS: " + this.ListOfSignals[i].ListOfBeams[j].ListOfSsb[k].dDeviceTimeInS));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfSsb[" + k + "]->fSsbRsrpInDBm: " + this.ListOfSignals[i].ListOfBeams[j].ListOfSsb[k].fSsbRsrpInDBm));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfSsb[" + k + "]->fSsbRsrqInDB: " + this.ListOfSignals[i].ListOfBeams[j].ListOfSsb[k].fSsbRsrqInDB));
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->ListOfSsb[" + k + "]->fSsbSinrInDB: " + this.ListOfSignals[i].ListOfBeams[j].ListOfSsb[k].fSsbSinrInDB));
                                                }
                                                while (++k < u[i].ListOfBeams[j].ListOfSsb.Count);
                                            }
                                        }
                                        // CIR section of beam j in signal i, in the same order as
                                        // SCir.ToString.
                                        if (this.ListOfSignals[i].ListOfBeams[j].pCir != null)
                                        {
                                            sb.Append("\r\n");
                                            sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pCir->dwPcTimeStampInMs: " + this.ListOfSignals[i].ListOfBeams[j].pCir.dwPcTimeStampInMs));
                                            sb.Append("\r\n");
                                            sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pCir->u64DeviceTimeInNs: " + this.ListOfSignals[i].ListOfBeams[j].pCir.u64DeviceTimeInNs));
                                            if (this.ListOfSignals[i].ListOfBeams[j].pCir.pPowerDelayProfile != null)
                                            {
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pCir->pPowerDelayProfile->fInbandPowerInDBm: " + this.ListOfSignals[i].ListOfBeams[j].pCir.pPowerDelayProfile.fInbandPowerInDBm));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pCir->pPowerDelayProfile->fAggregatePowerInDBm: " + this.ListOfSignals[i].ListOfBeams[j].pCir.pPowerDelayProfile.fAggregatePowerInDBm));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pCir->pPowerDelayProfile->fNoiseFloorInDBm: " + this.ListOfSignals[i].ListOfBeams[j].pCir.pPowerDelayProfile.fNoiseFloorInDBm));
                                                sb.Append("\r\n");
                                                sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pCir->pPowerDelayProfile->fSamplingTimeInSec: " + this.ListOfSignals[i].ListOfBeams[j].pCir.pPowerDelayProfile.fSamplingTimeInSec));
                                                if (this.ListOfSignals[i].ListOfBeams[j].pCir.pPowerDelayProfile.PowerDelayProfileValues != null)
                                                {
                                                    sb.Append("\r\n");
                                                    sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pCir->pPowerDelayProfile->PowerDelayProfileValues->dwCountOfValues: " + this.ListOfSignals[i].ListOfBeams[j].pCir.pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues));
                                                    // Three names hold one count: u gates entry, m gates
                                                    // the first pass, and the while condition re-reads
                                                    // the field through v. All three carry the same
                                                    // value unless the field changes during the call; a
                                                    // count of 4 prints indices 0 to 3.
                                                    var u = this.ListOfSignals[i].ListOfBeams[j].pCir.pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues;
                                                    if (u > 0)
                                                    {
                                                        uint k = 0U;
                                                        var v = this.ListOfSignals;
                                                        uint m = v[i].ListOfBeams[j].pCir.pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues;
                                                        if (k < m)
                                                        {
                                                            do
                                                            {
                                                                sb.Append("\r\n");
                                                                sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pCir->pPowerDelayProfile->PowerDelayProfileValues->psValuesInDBm100[" + k + "]: " + this.ListOfSignals[i].ListOfBeams[j].pCir.pPowerDelayProfile.PowerDelayProfileValues.psValuesInDBm100[k]));
                                                            }
                                                            while (++k < v[i].ListOfBeams[j].pCir.pPowerDelayProfile.PowerDelayProfileValues.dwCountOfValues);
                                                        }
                                                    }
                                                }
                                            }

                                            // Peaks are read through u, a new alias of
                                            // ListOfSignals, with k restarting at 0.
                                            if (this.ListOfSignals[i].ListOfBeams[j].pCir.ListOfPeaks != null)
                                            {
                                                int k = 0;
                                                var u = this.ListOfSignals;
                                                if (k < u[i].ListOfBeams[j].pCir.ListOfPeaks.Count)
                                                {
                                                    do
                                                    {
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pCir->ListOfPeaks[" + k + "]->fInbandPowerInDBm: " + this.ListOfSignals[i].ListOfBeams[j].pCir.ListOfPeaks[k].fInbandPowerInDBm));
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pCir->ListOfPeaks[" + k + "]->fPeakPowerInDBm: " + this.ListOfSignals[i].ListOfBeams[j].pCir.ListOfPeaks[k].fPeakPowerInDBm));
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pCir->ListOfPeaks[" + k + "]->fDelayInSec: " + this.ListOfSignals[i].ListOfBeams[j].pCir.ListOfPeaks[k].fDelayInSec));
                                                    }
                                                    while (++k < u[i].ListOfBeams[j].pCir.ListOfPeaks.Count);
                                                }
                                            }
                                            // The offsets end the CIR section here as in the other
                                            // printers, even when the profile and peaks were
                                            // absent.
                                            sb.Append("\r\n");
                                            sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pCir->dFrameToaOffsetToPpsInSec: " + this.ListOfSignals[i].ListOfBeams[j].pCir.dFrameToaOffsetToPpsInSec));
                                            sb.Append("\r\n");
                                            sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pCir->dFrameArrivalOffsetToBlockInS: " + this.ListOfSignals[i].ListOfBeams[j].pCir.dFrameArrivalOffsetToBlockInS));
                                        }
                                        // TAE section with the same thirteen result fields as
                                        // Tae.Result.ToString, prefixed by the signal and beam
                                        // path.
                                        if (this.ListOfSignals[i].ListOfBeams[j].pTae != null)
                                        {
                                            sb.Append("\r\n");
                                            sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pTae->dwPreconditionStatusMask: " + this.ListOfSignals[i].ListOfBeams[j].pTae.dwPreconditionStatusMask));
                                            sb.Append("\r\n");
                                            sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pTae->bArePreconditionsOk: " + this.ListOfSignals[i].ListOfBeams[j].pTae.bArePreconditionsOk));
                                            if (this.ListOfSignals[i].ListOfBeams[j].pTae.ListOfResults != null)
                                            {
                                                int k = 0;
                                                var u = this.ListOfSignals;
                                                if (k < u[i].ListOfBeams[j].pTae.ListOfResults.Count)
                                                {
                                                    do
                                                    {
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pTae->ListOfResults[" + k + "]->eMode: " + this.ListOfSignals[i].ListOfBeams[j].pTae.ListOfResults[k].eMode));
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pTae->ListOfResults[" + k + "]->dwCountOfUsedSSB: " + this.ListOfSignals[i].ListOfBeams[j].pTae.ListOfResults[k].dwCountOfUsedSSB));
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pTae->ListOfResults[" + k + "]->dwCountOfUsedFrames: " + this.ListOfSignals[i].ListOfBeams[j].pTae.ListOfResults[k].dwCountOfUsedFrames));
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pTae->ListOfResults[" + k + "]->dwSfn: " + this.ListOfSignals[i].ListOfBeams[j].pTae.ListOfResults[k].dwSfn));
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pTae->ListOfResults[" + k + "]->fRefTimeErrorInNs: " + this.ListOfSignals[i].ListOfBeams[j].pTae.ListOfResults[k].fRefTimeErrorInNs));
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pTae->ListOfResults[" + k + "]->fUtcFrameTimeInS: " + this.ListOfSignals[i].ListOfBeams[j].pTae.ListOfResults[k].fUtcFrameTimeInS));
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pTae->ListOfResults[" + k + "]->fUtcTimeOffsetInS: " + this.ListOfSignals[i].ListOfBeams[j].pTae.ListOfResults[k].fUtcTimeOffsetInS));
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pTae->ListOfResults[" + k + "]->dAvgUtcTimeOffsetInNs: " + this.ListOfSignals[i].ListOfBeams[j].pTae.ListOfResults[k].dAvgUtcTimeOffsetInNs));
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pTae->ListOfResults[" + k + "]->fSigmaUtcTimeOffsetInNs: " + this.ListOfSignals[i].ListOfBeams[j].pTae.ListOfResults[k].fSigmaUtcTimeOffsetInNs));
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pTae->ListOfResults[" + k + "]->dAvgSsbFrequencyInHz: " + this.ListOfSignals[i].ListOfBeams[j].pTae.ListOfResults[k].dAvgSsbFrequencyInHz));
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pTae->ListOfResults[" + k + "]->fSigmaSsbFrequencyInHz: " + this.ListOfSignals[i].ListOfBeams[j].pTae.ListOfResults[k].fSigmaSsbFrequencyInHz));
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pTae->ListOfResults[" + k + "]->fAvgRelativeTimeDriftInPpm: " + this.ListOfSignals[i].ListOfBeams[j].pTae.ListOfResults[k].fAvgRelativeTimeDriftInPpm));
                                                        sb.Append("\r\n");
                                                        sb.Append(("ListOfSignals[" + i + "]->ListOfBeams[" + j + "]->pTae->ListOfResults[" + k + "]->fAvgRelativeFreqErrorInPpm: " + this.ListOfSignals[i].ListOfBeams[j].pTae.ListOfResults[k].fAvgRelativeFreqErrorInPpm));
                                                    }
                                                    while (++k < u[i].ListOfBeams[j].pTae.ListOfResults.Count);
                                                }
                                            }
                                        }
                                    }
                                    while (++j < s[i].ListOfBeams.Count);
                                }
                            }
                        }
                        while (++i < list.Count);
                    }
                }
            }
            {
                // Measurement rates come after all signals. Each entry prints five lines and must
                // be non-null.
                var list = this.ListMeasurementRates;
                if (list != null)
                {
                    int i = 0;
                    if (i < list.Count)
                    {
                        do
                        {
                            sb.Append("\r\n");
                            sb.Append(("ListMeasurementRates[" + i + "]->eMeasRateType: " + this.ListMeasurementRates[i].eMeasRateType));
                            sb.Append("\r\n");
                            sb.Append(("ListMeasurementRates[" + i + "]->dwCountOfMeasurements: " + this.ListMeasurementRates[i].dwCountOfMeasurements));
                            sb.Append("\r\n");
                            sb.Append(("ListMeasurementRates[" + i + "]->dStartTimeInSec: " + this.ListMeasurementRates[i].dStartTimeInSec));
                            sb.Append("\r\n");
                            sb.Append(("ListMeasurementRates[" + i + "]->dEndTimeInSec: " + this.ListMeasurementRates[i].dEndTimeInSec));
                            sb.Append("\r\n");
                            sb.Append(("ListMeasurementRates[" + i + "]->dwMeasRateInMilliHz: " + this.ListMeasurementRates[i].dwMeasRateInMilliHz));
                        }
                        while (++i < list.Count);
                    }
                }
            }

            {
                // s is pDemodResult. This section has the same fields as SDemodResult.ToString,
                // each with a "pDemodResult->" prefix, and is dropped only when the field is null.
                var s = this.pDemodResult;
                if (s != null)
                {
                    sb.Append("\r\n");
                    sb.Append(("pDemodResult->dwBtsId: " + s.dwBtsId));
                    sb.Append("\r\n");
                    sb.Append(("pDemodResult->dwFirstBtsId: " + s.dwFirstBtsId));
                    sb.Append("\r\n");
                    sb.Append(("pDemodResult->dwStartTimeInMs: " + s.dwStartTimeInMs));
                    sb.Append("\r\n");
                    sb.Append(("pDemodResult->dwStopTimeInMs: " + s.dwStopTimeInMs));
                    sb.Append("\r\n");
                    sb.Append(("pDemodResult->ePDU: " + s.ePDU));
                    sb.Append("\r\n");
                    sb.Append(("pDemodResult->dwBitCount: " + s.dwBitCount));

                    var i = 0U;
                    // m is the bit count rounded up to a multiple of 8 and only decides whether
                    // the loop starts; the loop stops at the byte count. For 9 bits, m is 16 and
                    // bytes 0 and 1 print; for 0 bits, m is 0 and pbBitStream is not read.
                    uint m = (s.dwBitCount + 7U & 0xFFFFFFF8U);
                    if (i < m)
                    {
                        do
                        {
                            sb.Append("\r\n");
                            sb.Append(("pDemodResult->pbBitStream[" + i + "]: " + s.pbBitStream[i]));
                        }
                        while (++i < (s.dwBitCount + 7) >> 3);
                    }
                    sb.Append("\r\n");
                    sb.Append(("pDemodResult->wPhysicalCellId: " + s.wPhysicalCellId));
                    sb.Append("\r\n");
                    sb.Append(("pDemodResult->bSsbIndex: " + s.bSsbIndex));
                    sb.Append("\r\n");
                    sb.Append(("pDemodResult->pbKSsb: " + s.pbKSsb));
                    sb.Append("\r\n");
                    sb.Append(("pDemodResult->enOperationMode: " + s.enOperationMode));
                }
            }
            // The returned string begins with "\r\n" and has no trailing line break, like the
            // other field-printing ToString methods.
            return sb.ToString();
        }
    }
}
