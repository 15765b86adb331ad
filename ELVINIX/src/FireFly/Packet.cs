/*
 * Holds one exchanged message: a sequence number, an argument that is either a command code below
 * 0xF00 or a destination from 0xF00 up, acknowledgement flags and a payload of words, plus a text
 * form for logging.
 */
using System.Collections.Generic;

namespace ELVINIX.FireFly
{
    internal class Packet
    {
        public uint Sequence;
        public uint Arg;
        public bool AckMe;
        public bool Ack;
        public List<uint> Data;


        public override int GetHashCode()
        {
            // Hashes on Sequence alone, so packets with the same sequence number land in the same
            // bucket.
            return (int)Sequence;
        }

        public enum Destinations : uint
        {
            MEASEND = 0xF00,
            GPS = 0xF01,
            WATCHDOG = 0xF02,
            MESSAGES = 0xF03,
            MEASUREMENTMGR = 0xF04,
            COMMANAGER = 0xF05,
            COMMAND = 0xF06
        }

        public override string ToString()
        {
            string result = "Seq: " + Sequence;

            if (Arg < 0xF00)
            {
                Packeter.Commands cmd = (Packeter.Commands)Arg;
                result += " Command: " + cmd;
            }
            else
            {
                Destinations dest = (Destinations)Arg;
                result += " Destination: " + dest;
                // For GPS and MEASUREMENTMGR destinations the first payload word names the
                // command, so Data must hold at least one element.
                if (dest == Destinations.GPS)
                {
                    Packeter.Commands cmd = (Packeter.Commands)Data[0];
                    result += " Command: " + cmd;
                }
                else if (dest == Destinations.MEASUREMENTMGR)
                {
                    Packeter.Commands cmd = (Packeter.Commands)Data[0];
                    result += " Command: " + cmd;
                }
            }

            return result;
        }
    }
}
