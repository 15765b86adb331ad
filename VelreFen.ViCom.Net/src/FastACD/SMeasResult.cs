/*
 * Managed form of a fast ACD result: a timestamp, a detection or monitoring status and a list of
 * detected channels. Each channel has a frequency, an optional bandwidth and RSSI, a direction,
 * network operators, and band and channel pairs. The constructors start every list empty, so
 * callers can append without null checks. Every ToString prints one labelled value per line, each
 * led by "\r\n". The outer one repeats the channel fields with a "channels[i]->" prefix instead of
 * calling SChannel.ToString, so both must be changed together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using VelreFen.ViCom.Net;

namespace VelreFen.ViCom.Net.FastACD
{
    /// <summary>
    /// Pairs a technology with an enabled flag; both fields are public and start at their defaults,
    /// so isEnabled is false until it is set.
    /// </summary>
    public class TechnologyState
    {
        public Technology.Type technology;
        public bool isEnabled;
    };

    public class SMeasResult
    {
        public class SChannel
        {
            public class NetworkOperator
            {
                public UInt16 mcc;
                public UInt16 mnc;
                /// <summary>
                /// Prints a leading line break, then the two codes each on its own line.
                /// </summary>
                public override string ToString()
                {
                    StringBuilder bld = new StringBuilder();

                    bld.Append("\r\n");
                    bld.Append("mcc: " + mcc);
                    bld.Append("\r\n");
                    bld.Append("mnc: " + mnc);

                    return bld.ToString();
                }
            }
            /// <summary>
            /// Holds one band id with its channel number in a single object, so the two values of a
            /// pair cannot fall out of step.
            /// </summary>
            public class BandIdAndChannelNumber
            {
                public UInt32 bandId;
                public UInt32 channelNumber;
                public override string ToString()
                {
                    StringBuilder bld = new StringBuilder();

                    bld.Append("\r\n");
                    bld.Append("bandId: " + bandId);
                    bld.Append("\r\n");
                    bld.Append("channelNumber: " + channelNumber);

                    return bld.ToString();
                }
            }
            /// <summary>
            /// Members after UNKNOWN take the next integers: DOWNLINK is 1, UPLINK 2 and TDD 3.
            /// UNKNOWN is 0, the default, so a new channel reports UNKNOWN until its direction is
            /// set.
            /// </summary>
            public enum Direction
            {
                UNKNOWN = 0,
                DOWNLINK,
                UPLINK,
                TDD
            }
            public UInt32 chanResultTimeStampInMs;                                      /**<  Time Stamp of the channel result in milliseconds [ms].                          */
            public Technology.Type technology;                                                      /**<  Technology of the result.                                                       */
            public UInt64 frequencyInHz;                                                    /**<  Frequency of the detected channel in Hz.                                        */

            // fields from Optional<T> are represented as Nullable<T> in C#
            public UInt32? bandwidthInHz;                                                /**<  Bandwidth of the detected channel in Hz.                                        */
            public bool bandwidthConfirmed;                                                         /**<  Bandwidth is unconfirmed, if it was assumed due to LTE frame collision.         */

            /// <summary>
            /// Null when no value is known. String concatenation turns null into an empty string,
            /// so ToString then prints "rssiInDBm: " with nothing after it; bandwidthInHz behaves
            /// the same way.
            /// </summary>
            public float? rssiInDBm;                                                           /**<  RSSI in dBm of the detected channel.                                              */

            public SChannel.Direction channelDirection;                                                     /**<  Direction of the detected channel.                                              */
            /// <summary>
            /// Starts empty in the constructor. ToString prints each operator in list order and
            /// skips the loop if the list has been set to null.
            /// </summary>
            public List<NetworkOperator> networkOperators;

            public bool bandConfirmed;                                                              /**<  True, if its band is identified, else false.                                */

            public List<BandIdAndChannelNumber> bandsAndChannels;                                  /* The c++ API is using two arrays:
                                                                                                     * first one is an array of band Id, the second one is an array of Channel numbers (ChannelNumber): uint32_t channelNumber[mAX_NOF_POSSIBLE_BANDS_AND_CHANNELS]; 
                                                                                                     * but I decided to use a single C# native list here. 
                                                                                                     * To not to be confused with SignalFlow "Channel" naming, calling the class BandIdAndChannelNumber 
                                                                                                     */

            public SChannel()
            {
                // Both lists start empty, never null, so a new channel prints no operator or band
                // lines.
                networkOperators = new List<NetworkOperator>();
                bandsAndChannels = new List<BandIdAndChannelNumber>();
            }

            /// <summary>
            /// Lines come in field order, except that bandConfirmed sits between the operator lines
            /// and the band lines. With one operator and one band pair this prints 7 + 2 + 1 + 2 =
            /// 12 lines.
            /// </summary>
            public override string ToString()
            {
                StringBuilder bld = new StringBuilder();

                bld.Append("\r\n");
                bld.Append("chanResultTimeStampInMs: " + chanResultTimeStampInMs);
                bld.Append("\r\n");
                bld.Append("technology: " + technology);
                bld.Append("\r\n");
                bld.Append("frequencyInHz: " + frequencyInHz);
                bld.Append("\r\n");
                bld.Append("bandwidthInHz: " + bandwidthInHz);
                bld.Append("\r\n");
                bld.Append("bandwidthConfirmed: " + bandwidthConfirmed);
                bld.Append("\r\n");
                bld.Append("rssiInDBm: " + rssiInDBm);
                bld.Append("\r\n");
                bld.Append("channelDirection: " + channelDirection);
                if (this.networkOperators != null)
                {
                    for (int i = 0; i < this.networkOperators.Count; i++)
                    {
                        bld.Append("\r\n");
                        bld.Append("networkOperators[" + i + "]->mcc: " + this.networkOperators[i].mcc);
                        bld.Append("\r\n");
                        bld.Append("networkOperators[" + i + "]->mnc: " + this.networkOperators[i].mnc);
                    }
                }
                bld.Append("\r\n");
                bld.Append("bandConfirmed: " + bandConfirmed);
                if (this.bandsAndChannels != null)
                {
                    for (int i = 0; i < this.bandsAndChannels.Count; i++)
                    {
                        bld.Append("\r\n");
                        bld.Append("bandsAndChannels[" + i + "]->bandId: " + this.bandsAndChannels[i].bandId);
                        bld.Append("\r\n");
                        bld.Append("bandsAndChannels[" + i + "]->channelNumber: " + this.bandsAndChannels[i].channelNumber);
                    }
                }
                return bld.ToString();
            }
        }

        public UInt32 acdResultTimeStampInMs;                          /**<  Timestamp of the technology ACD result.                       */
        /// <summary>
        /// DETECTION is 0, the default, so a new result reports DETECTION until the status is set;
        /// MONITORING is 1.
        /// </summary>
        public enum MeasurementStatus
        {
            DETECTION = 0,
            MONITORING
        }
        public MeasurementStatus measurementStatus;                /**<  Current measurement status.                                   */
        public List<SChannel> channels;                                 /**<  Currently detected channels.                                  */

        /// <summary>
        /// The channel list starts empty, so a new result prints only its timestamp and status.
        /// </summary>
        public SMeasResult()
        {
            channels = new List<SChannel>();
        }

        /// <summary>
        /// Walks each channel with index i and, inside it, its operators and band pairs with index
        /// j, giving labels such as "channels[0]-&gt;networkOperators[1]-&gt;mcc: ". A null
        /// channel, operator or band list is skipped, but a null entry inside a list throws.
        /// </summary>
        public override string ToString()
        {
            StringBuilder bld = new StringBuilder();

            bld.Append("\r\n");
            bld.Append("acdResultTimeStampInMs: " + acdResultTimeStampInMs);
            bld.Append("\r\n");
            bld.Append("measurementStatus: " + measurementStatus);
            if (this.channels != null)
            {
                for (int i = 0; i < this.channels.Count; i++)
                {
                    bld.Append("\r\n");
                    bld.Append("channels[" + i + "]->chanResultTimeStampInMs: " + this.channels[i].chanResultTimeStampInMs);
                    bld.Append("\r\n");
                    bld.Append("channels[" + i + "]->technology: " + this.channels[i].technology);
                    bld.Append("\r\n");
                    bld.Append("channels[" + i + "]->frequencyInHz: " + this.channels[i].frequencyInHz);
                    bld.Append("\r\n");
                    bld.Append("channels[" + i + "]->bandwidthInHz: " + this.channels[i].bandwidthInHz);
                    bld.Append("\r\n");
                    bld.Append("channels[" + i + "]->bandwidthConfirmed: " + this.channels[i].bandwidthConfirmed);
                    bld.Append("\r\n");
                    bld.Append("channels[" + i + "]->rssiInDBm: " + this.channels[i].rssiInDBm);
                    bld.Append("\r\n");
                    bld.Append("channels[" + i + "]->channelDirection: " + this.channels[i].channelDirection);
                    // Uses the same null guard as SChannel.ToString, so a channel whose operator
                    // list was set to null still prints its other fields.
                    if (this.channels[i].networkOperators != null)
                    {
                        for (int j = 0; j < this.channels[i].networkOperators.Count; j++)
                        {
                            bld.Append("\r\n");
                            bld.Append("channels[" + i + "]->networkOperators[" + j + "]->mcc: " + this.channels[i].networkOperators[j].mcc);
                            bld.Append("\r\n");
                            bld.Append("channels[" + i + "]->networkOperators[" + j + "]->mnc: " + this.channels[i].networkOperators[j].mnc);
                        }
                    }
                    bld.Append("\r\n");
                    bld.Append("channels[" + i + "]->bandConfirmed: " + this.channels[i].bandConfirmed);
                    if (this.channels[i].bandsAndChannels != null)
                    {
                        for (int j = 0; j < this.channels[i].bandsAndChannels.Count; j++)
                        {
                            bld.Append("\r\n");
                            bld.Append("channels[" + i + "]->bandsAndChannels[" + j + "]->bandId: " + this.channels[i].bandsAndChannels[j].bandId);
                            bld.Append("\r\n");
                            bld.Append("channels[" + i + "]->bandsAndChannels[" + j + "]->channelNumber: " + this.channels[i].bandsAndChannels[j].channelNumber);
                        }
                    }
                }
            }
            return bld.ToString();
        }
    }
}
