/*
 * Enumerates the IoT PDU kinds as integers. The SIB members follow their numbers, so SIB1 is 31
 * and SIB22 is 52. UNKNOWN (-1) is kept apart from UNDEFINED (0).
 */
using System;

namespace VelreFen.ViCom.Net.IOT
{
    public class Pdu
    {
        public enum Type : int
        {
            UNDEFINED = (0),
            MIB = (30),
            SIB1 = (31),
            SIB2 = (32),
            SIB3 = (33),
            SIB4 = (34),
            SIB5 = (35),
            SIB14 = (44),
            SIB15 = (45),
            SIB16 = (46),
            SIB20 = (50),
            SIB22 = (52),
            UNKNOWN = (-1),
        }

    }
}
