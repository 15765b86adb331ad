/*
 * Enumerates the demodulation modes that an IoT demodulation request can select, each with a fixed
 * integer value.
 */
using System;

namespace VelreFen.ViCom.Net.IOT
{
    public class DemodMode
    {
        public enum Type : int
        {
            ONCE = (0),
            ON_CMD = (1),
            REPETITION = (2),
            BTS = (3),
            CHANNEL_RESET = (6),
        }
    }
}
