/*
 * Describes the IoT demodulation work as a count plus an array of single requests. Each request
 * names a channel, a PDU kind, a demodulation mode, a repetition timeout and a BTS id.
 */
using System;

namespace VelreFen.ViCom.Net.IOT
{
    public class SDemodRequests
    {
        public uint dwCountOfRequests;
        public SDemodRequest[] pDemodRequests;

        public SDemodRequests()
        {
            dwCountOfRequests = 0;
            pDemodRequests = null;
        }

        public class SDemodRequest
        {
            public uint dwChannelIndex;
            public Pdu.Type ePDU;
            public DemodMode.Type eDemodulationMode;
            /// <summary>
            /// A ushort, so the timeout can be at most 65535 ms.
            /// </summary>
            public ushort wRepetitionTimeOutInMs;
            public uint dwBtsId;

            /// <summary>
            /// By default a request asks for the MIB once on channel 0, with no timeout and BTS id
            /// 0.
            /// </summary>
            public SDemodRequest()
            {
                dwChannelIndex = 0;
                ePDU = Pdu.Type.MIB;
                eDemodulationMode = DemodMode.Type.ONCE;
                wRepetitionTimeOutInMs = 0;
                dwBtsId = 0;
            }
        }
    }
}
