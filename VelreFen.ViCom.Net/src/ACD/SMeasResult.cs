using System;
using System.Text;
using System.Collections.Generic;

namespace VelreFen.ViCom.Net.ACD
{
    /// <summary>
    /// This is a wrapper class for Cvicom::ACD::SMeasResult. \n
    /// Cvicom::ACD::SMeasResult contains the measurement results of the V-ACD scanner.
    /// </summary>
    public class SMeasResult
    {
        /// <summary>
        /// pc-time-stamp in milliseconds
        ///
        /// Can be used as a local timestamp by the calling application, but must not be confused with the timestamps that may be defined by a network service among the parameters per channel. These are contained in a different way in class SChannel.
        ///
        /// The PC time-stamp is taken by the V-ACD scanner at the time when the START command has been evaluated. The time-stamp is given in milliseconds of the running Windows-0-24 o'clock day. The user application can use this time-stamp to determine when the measurement has been completed. Example:
        /// 60 start measurements to detect all analog FM channels in the frequency range 98 to 108 MHz with 200 kHz step.
        /// dwPcTimeStampInMs is set to 301454 ms when the START command has been evaluated.
        /// The user application stores this value locally as TimeBeforeStartInMs.
        /// The V-ACD scanner finishes the detect task at 301689 ms.
        /// Resulting in 301689 ms - 301454 ms = 235 ms processing time for this running scanner task.
        ///
        /// The running Windows-0-24 o'clock day is used in order to remain independent from the particular PCs running state. The day-overflow enables the user application to determine whether the result data is fresh.
        /// </summary>
        public uint dwPcTimeStampInMs;
        /// <summary>
        /// List of channels with detected RF field.
        /// 0 ≤ pListOfChannels.Count ≤ Cvicom::ACD::ciMaxResultCount.
        /// </summary>
        public List<SChannel> ListOfChannels;

        /// <summary>
        /// Constructor
        /// </summary>
        public SMeasResult()
        {
            // The list is created here so callers can add channels and iterate without a null
            // check; an empty list means no channel with RF field was reported.
            ListOfChannels = new List<SChannel>();
        }

        /// <summary>
        /// This is a wrapper class to the <c>%ForStudio %iVTS V-ACD</c> fundamental data structure SMeasResult.
        /// </summary>
        /// <returns>A string representing the SMeasResult class</returns>
        public override string ToString()
        {
            // Every field is prefixed with "\r\n", so the result starts with a line break and has
            // one line per field.
            var dataString = new StringBuilder();

            dataString.Append("\r\n");
            dataString.Append("dwPcTimeStampInMs: " + dwPcTimeStampInMs);

            // ListOfChannels is a public field and can be set to null after construction; the
            // guard keeps ToString from throwing in that case.
            if (ListOfChannels != null)
            {
                for (int i = 0; i < ListOfChannels.Count; i++)
                {
                    dataString.Append("\r\n");
                    // Nullable fields such as pwBandId or pfRssiInDBm print as an empty value
                    // after the colon when they hold no value.
                    dataString.Append("ListOfChannels[" + i + "]->u64FrequencyInHz: " + ListOfChannels[i].u64FrequencyInHz);

                    dataString.Append("\r\n");
                    dataString.Append("ListOfChannels[" + i + "]->enState: " + ListOfChannels[i].enState);

                    dataString.Append("\r\n");
                    dataString.Append("ListOfChannels[" + i + "]->pwBandId: " + ListOfChannels[i].pwBandId);

                    dataString.Append("\r\n");
                    dataString.Append("ListOfChannels[" + i + "]->pdwBandwidthInHz: " + ListOfChannels[i].pdwBandwidthInHz);

                    dataString.Append("\r\n");
                    dataString.Append("ListOfChannels[" + i + "]->bBandwidthConfirmed: " + ListOfChannels[i].bBandwidthConfirmed);

                    dataString.Append("\r\n");
                    dataString.Append("ListOfChannels[" + i + "]->pfRssiInDBm: " + ListOfChannels[i].pfRssiInDBm);

                    dataString.Append("\r\n");
                    dataString.Append("ListOfChannels[" + i + "]->pdwPcTimeStampInMs: " + ListOfChannels[i].pdwPcTimeStampInMs);

                    // pNetworkOperator is a public field and may be null, so its MCC and MNC lines
                    // are left out rather than dereferenced.
                    if (ListOfChannels[i].pNetworkOperator != null)
                    {
                        dataString.Append("\r\n");
                        dataString.Append("ListOfChannels[" + i + "]->pNetworkOperator->wMCC: " + ListOfChannels[i].pNetworkOperator.wMCC);

                        dataString.Append("\r\n");
                        dataString.Append("ListOfChannels[" + i + "]->pNetworkOperator->wMNC: " + ListOfChannels[i].pNetworkOperator.wMNC);
                    }

                    dataString.Append("\r\n");
                    dataString.Append("ListOfChannels[" + i + "]->enDirection: " + ListOfChannels[i].enDirection);
                }
            }

            return dataString.ToString();
        }

        /// <summary>
        /// Contains RF field parameters.
        /// An SChannel instance is used to store the parameters of one detected RF channel.
        /// See \ref SChannel for more details.
        /// </summary>
        public class SChannel
        {
            /// <summary>
            /// RF frequency in Hz
            /// 1000 ≤ u64FrequencyInHz ≤ 1000 GHz (Cvicom::ACD::ciMaxFrequencyInHz)
            /// </summary>
            public ulong u64FrequencyInHz;
            /// <summary>
            /// The scanner detects multiple times the same frequency.
            /// Presenting state-information gives an operator the chance to judge the maturity of the results:
            ///
            /// Consequences of the state-tracking:
            ///
            /// - This list may contain only channels with a state SChannel::state::DETECTED, but there may be more than one entry for the same frequency. An operator may use the multiple occurrences as improved confidence of the measurement result.
            ///
            /// - In case the limit for the list size (Cvicom::ACD::ciMaxResultFrequencies) is a concern because limited available computer memory or to limit displaying effort then results preferably those channels which occurred a second time in this list.
            ///
            /// - Channels with SChannel::state::PENDING or SChannel::state::SCANNING need to be handled with care since they just reflect a measurement intermediate status.
            ///
            /// The scanner sets SChannel::state::PENDING when an RF frequency is represented to the modem.
            /// The scanner sets SChannel::state::SCANNING when the state is PENDING and measurement on the exact frequency is ongoing (this may not be applicable for all measurement techniques). \n
            /// The scanner sets SChannel::state::DETECTED when a set of conditions have been evaluated true for the exact frequency.
            /// </summary>
            public SChannel.State.Type enState;
            /// <summary>
            /// Access technology
            ///
            /// The V-ACD scanner does not check whether a detected channel matches to the indicated technology.
            /// *pen_Technology is only an indication given by some property of the detected channel.
            ///
            /// If a field exists with 5 MHz channel spacing then pwBandId is set to 2 in any case.
            /// In addition, if pNetworkOperator is set then pen_Technology is set to Cvicom::Technology::eWCDMA
            /// and the detected channel matches a MCC/MNC set.
            ///
            /// pen_Technology is set to Cvicom::Technology::eWCDMA anyway.
            ///
            /// </summary>
            public Technology.Type? penTechnology;
            /// <summary>
            /// Defined by the indicated *pen_Technology.
            /// </summary>
            public ushort? pwBandId;
            /// <summary>
            /// V-ACD estimated bandwidth of the received channel (in Hz).
            /// </summary>
            public uint? pdwBandwidthInHz;
            /// <summary>
            /// If detected bandwidths in list <c>SMeasResult::ListOfChannels</c> differ with respect to single frequencyement, then bBandwidthConfirmed is set to false for that channel.
            /// </summary>
            public bool bBandwidthConfirmed;
            /// <summary>
            /// RSSI value of the received channel (in dBm).
            /// </summary>
            public float? pfRssiInDBm;

            /// <summary>
            /// PC time-stamp in milliseconds
            /// </summary>
            public uint? pdwPcTimeStampInMs;
            /**
               individual time-stamp of the detected channel
               This variable may not be confused with SMeasResult.dwPcTimeStampInMs and, thus, can not be used as a local time-stamp. pdwPcTimeStampInMs informs an external application about the point in time when the scanner detected the channel.
               Once meaningful pdwPcTimeStampInMs is set to the same value as SMeasResult.dwPcTimeStampInMs for the first detected occurrence of this frequency.
               Otherwise pdwPcTimeStampInMs is NULL.

               Some technologies require measurement integration time. It can not be assumed that a channel has vanished from the airwave just because it is no longer included in the latest measurement result.
               E.g.An external application can measure the time between the first and last indication of a channel and, thus, calculate the inverse duty cycle for this channel.
            */
            /// <summary>
            /// Network operator.
            /// </summary>
            public NetworkOperator pNetworkOperator;
            /// <summary>
            /// Data flow direction
            ///
            /// Detection of reverse- (uplink) or forward- (downlink) transmission
            /// </summary>
            public SChannel.Direction.Type enDirection;

            /// <summary>
            /// Constructor
            /// </summary>
            public SChannel()
            {
                // A NetworkOperator is always created, so a fresh channel reports MCC 0 and MNC 0
                // until they are overwritten; only a later assignment of null makes ToString skip
                // them.
                pNetworkOperator = new NetworkOperator();
            }

            /// <summary>
            /// This is a wrapper class to the <c>%ForStudio %iVTS V-ACD</c> fundamental data structure SChannel.
            /// </summary>
            /// <returns>A string representing the SChannel class</returns>
            public override string ToString()
            {
                var dataString = new StringBuilder();

                dataString.Append("\r\n");
                dataString.Append("u64FrequencyInHz: " + u64FrequencyInHz);

                dataString.Append("\r\n");
                dataString.Append("enState: " + enState);

                dataString.Append("\r\n");
                dataString.Append("pwBandId: " + pwBandId);

                dataString.Append("\r\n");
                dataString.Append("pdwBandwidthInHz: " + pdwBandwidthInHz);

                dataString.Append("\r\n");
                dataString.Append("bBandwidthConfirmed: " + bBandwidthConfirmed);

                dataString.Append("\r\n");
                dataString.Append("pfRssiInDBm: " + pfRssiInDBm);

                dataString.Append("\r\n");
                dataString.Append("pdwPcTimeStampInMs: " + pdwPcTimeStampInMs);

                // Same null rule as in SMeasResult.ToString: the operator lines are omitted when
                // pNetworkOperator is null.
                if (pNetworkOperator != null)
                {
                    dataString.Append("\r\n");
                    dataString.Append("pNetworkOperator->wMCC: " + pNetworkOperator.wMCC);

                    dataString.Append("\r\n");
                    dataString.Append("pNetworkOperator->wMNC: " + pNetworkOperator.wMNC);
                }

                dataString.Append("\r\n");
                dataString.Append("enDirection: " + enDirection);

                return dataString.ToString();
            }

            /// <summary>
            /// States of tracking for channel representation with respect to RF frequency.
            ///
            /// A channel may be tracked before determine its significance because the essential needs multiple scans. The scanner uses the following States.
            /// </summary>
            public class State {

                public enum Type
                {
                    /// <summary>
                    /// The values start at 1, so a zero-initialised enState matches no named state
                    /// and prints as the number 0.
                    /// </summary>
                    PENDING = 1,    // The measurement on that frequency is planned but not yet started
                    SCANNING = 2,   // The measurement on that frequency is ongoing
                    DETECTED = 3,   // The measurement on that frequency has been completed and yielded a valid result
                }

                /// <summary>
                /// Constructor
                /// </summary>
                public State()
                {
                }

                /// <summary>
                /// This is a wrapper class to the <c>%ForStudio %iVTS V-ACD</c> fundamental data structure State.
                /// </summary>
                /// <returns>A string representing the State class</returns>
                public override string ToString()
                {
                    // No fields are held here, so the result is always an empty string; the
                    // meaning lives in the nested enum.
                    var dataString = new StringBuilder();

                    return dataString.ToString();
                }
            }

            /// <summary>
            /// Data flow-direction for channels identified as access technology in the downlink direction (base-station to mobil) or uplink direction (mobil to base-station).
            /// </summary>
            public class Direction
            {
                /// <summary>
                /// Direction type.
                /// </summary>
                public enum Type {
                    /// <summary>
                    /// The values start at 1, so an unset enDirection of 0 matches neither DOWNLINK
                    /// nor UPLINK.
                    /// </summary>
                    DOWNLINK = 1,   // DOWNLINK is related to forward- transmission from base-station-system to mobile-station. - In mobile-networks the downlink direction is the one of high power supply.
                    UPLINK = 2,     // UPLINK is related to reverse transmission from mobile-station to base-station-system. - In mobile-networks the uplink direction is the one of lower power supply.
                }

                /// <summary>
                /// Constructor
                /// </summary>
                public Direction()
                {
                }

                /// <summary>
                /// This is a wrapper class to the <c>%ForStudio %iVTS V-ACD</c> fundamental data structure Direction.
                /// </summary>
                /// <returns>A string representing the Direction class</returns>
                public override string ToString()
                {
                    // No fields are held here, so the result is always an empty string.
                    var dataString = new StringBuilder();

                    return dataString.ToString();
                }
            }

            /// <summary>
            /// Information relevant to certain service providers.
            /// </summary>
            public class NetworkOperator
            {
                /**
                   Mobile country code
                   The MCC consists of three decimal digits ranging from 000(9000 in BCD coding) to 999(9999 in BCD coding). The MCC reveals the country the mobile station belongs to. By reading M CC and MNC, the country to which the
                   mobile station subscriber relates to can be identified. The system operation center assigns values to this field depending on the country in
                   which the system is located or the country_codes for the system of interest.

                   Structure
                   MCC M CC1 M CC2  M CC3 Bit 1  Bit 2  Bit 3  Bit 4
                   125 1  2  5 0001 0010 0101

                   MCC1 MCC2         MCC 3                   Type of digits M onthDay
                   0000  0000  - 1001 1001  - 1001 0000  - 1001 1001           0  -9
                   1010              1010              1010                   Not used, discard this
                   byte
                   1011              1011              1011                   Used for padding, discard this
                   byte

                   Bit 5-8 of second byte is not used.

                   Leading zeros are added by the mobile station to create three-character country codes and two character network codes.
                   For example, if the mobile station discovers MCC=204, MNC =4 then it pads the left with a “0” =>
                   coded MMC= 0204,MNC =04
                */
                public ushort wMCC;

                /**
                   Mobile network code
                   The mobile network code (MNC) can encode the mobile station to the system or reveal the system to which the mobile station belongs.
                   The MNC consists of two decimal digits ranging from 00 (0x0000 in BCD coding) to 99 (0x9999 in BCD coding). This field fixes the SID number.
                   In the system MNC, 0x0 to 0x7F are available in preference to serving the space of 4096 values, and from 0x8 to 0xF are reserved as a global
                   use and all zero MNC may be used a system MNC.  When the total number of networks comprising a subscriber’s MCC exceeds 15,
                   resulting to the price of extending the MNC field to 8 bits is warranted.

                   SID (system identification) is a five-digit long code used to identify systems during location registration and call processing.
                   The cellular service area of a service may be divided into mobile switching area, each of which is characterized by a SID number.
                   As long as all of a carrier’s cells are interconnected,the SID for the carrier can be maintained throughout a market.
                   However, where no interconnection exists, the carrier must set up one mobile switching area or market of its own.
                   In this case, one SID number is assigned to each market.

                   Structure
                   MNC M NC1 M NC2  Bit 1  Bit 2  Bit 3  Bit 4
                   57    5  7 0101 0111

                   MNC1 MNC2
                   0000  0000  - 1001 1001  - 1001 0000  - 1001 1001           0  -9
                   1010              1010              1010                   Not used, discard this
                   byte
                   1011              1011              1011                   Used for padding, discard this
                   byte
                   Bit 5-8 of second byte is not used.

                   Leading zeros are added by the mobile station to create three character country codes
                   and two character network codes. For example, if the mobile station discovers
                   MCC =204,MNC =4, then this is padded with a “0”=>coded MCC= 0204,MNC =04.
                */
                public ushort wMNC;

                /// <summary>
                /// Constructor
                /// </summary>
                public NetworkOperator()
                {
                }

                /// <summary>
                /// This is a wrapper class to the <c>%ForStudio %iVTS V-ACD</c> fundamental data structure NetworkOperator.
                /// </summary>
                /// <returns>A string representing the NetworkOperator class</returns>
                public override string ToString()
                {
                    // Both codes print as plain decimal ushort values, so a BCD-coded MCC appears
                    // as its decimal number, not as its hex digits.
                    var dataString = new StringBuilder();

                    dataString.Append("\r\n");
                    dataString.Append("wMCC: " + wMCC);

                    dataString.Append("\r\n");
                    dataString.Append("wMNC: " + wMNC);

                    return dataString.ToString();
                }
            }
        }
    }
}
