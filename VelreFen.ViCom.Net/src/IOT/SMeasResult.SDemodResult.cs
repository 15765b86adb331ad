using System;
using System.Text;

using VelreFen.Tools.Misc;

namespace VelreFen.ViCom.Net.IOT
{
	public partial class SMeasResult
    {
        /// <summary>
        /// Demodulated downlink burst carrying its raw PDU bit stream together with the base
        /// station and timing data.
        /// </summary>
        public class SDemodResult
        {
            /// <summary>
            /// Each field goes on its own line preceded by CRLF, and the bit stream is written one
            /// byte per line.
            /// </summary>
            public override String ToString()
            {
                StringBuilder sConverter = new StringBuilder();

                sConverter.Append("\r\n");
                sConverter.Append("dwBtsId: " + dwBtsId);
                sConverter.Append("\r\n");
                sConverter.Append("dwFirstBtsId: " + dwFirstBtsId);
                sConverter.Append("\r\n");
                sConverter.Append("dwStartTimeInMs: " + dwStartTimeInMs);
                sConverter.Append("\r\n");
                sConverter.Append("dwStopTimeInMs: " + dwStopTimeInMs);
                sConverter.Append("\r\n");
                sConverter.Append("ePDU: " + (Pdu.Type)ePDU);
                sConverter.Append("\r\n");
                sConverter.Append("dwBitCount: " + dwBitCount);

                // The bound is the number of whole bytes covering dwBitCount, for example 9 bits
                // gives 2 bytes. pbBitStream must not be null when dwBitCount is greater than
                // zero, and at zero the loop never runs.
                for (uint i = 0; i < ((dwBitCount + 7) & 0xFFFFFFF8) >> 3; ++i)
                {
                    {
                        sConverter.Append("\r\n");
                        sConverter.Append("pbBitStream[" + i + "]: " + pbBitStream[i]);
                    }
                }

                sConverter.Append("\r\n");
                sConverter.Append("wPhysicalCellId: " + wPhysicalCellId);
                sConverter.Append("\r\n");
                sConverter.Append("pbActiveAntennaMask: " + pbActiveAntennaMask);                
                sConverter.Append("\r\n");
                sConverter.Append("bOperationMode: " + bOperationMode);
                return sConverter.ToString();
            }
            /// <summary>
            // i.e. the base station identifier which has created the burst (choose highest level with much burst content from this base station)
            /// </summary>
            public UInt32 dwBtsId;
            /// <summary>
            // i.e. the base station identifier of the highest demodulated layer
            /// </summary>
            public UInt32 dwFirstBtsId;
            /// <summary>
            // UTC time in ms after 1. Jan 1970 (start of useful bit stream)
            /// </summary>
            public UInt32 dwStartTimeInMs;
            /// <summary>
            // UTC time in ms after 1. Jan 1970 (end of useful bit stream)
            /// </summary>
            public UInt32 dwStopTimeInMs;
            /// <summary>
            // Physical downlink procotol data unit type
            /// </summary>
            public Pdu.Type ePDU;
            /// <summary>
            // number of available payload bits in bit stream buffer, maximum size of buffer are 32768 bytes
            /// </summary>
            public UInt32 dwBitCount;
            /// <summary>
            // binary PDU logical data stream
            /// </summary>
            public Byte[] pbBitStream;
            /// <summary>
            // Physical cell id, value within 0;503. If the physical cell id is not available it must be set to 65535.
            /// </summary>
            public UInt16 wPhysicalCellId;
            /// <summary>
            // Mask of active antennas (bit l set: antenna l active). If the information contained is not available it must be set to undefined.
            /// </summary>
             public Byte? pbActiveAntennaMask;
            /// <summary>
            // Sequence length (14 or 12)
            /// </summary>
            public Byte bOperationMode;
		}
    }
}
