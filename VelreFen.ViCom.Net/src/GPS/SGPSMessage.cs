/*
 * One raw GPS message: a PC timestamp in milliseconds, a format, a length and the message bytes.
 */
namespace VelreFen.ViCom.Net.GPS
{
    public class SGPSMessage
    {
        public uint dwPcTimeStampInMs;

        public GPSMessageFormat.Type enMessageFormat;

        public uint dwMessageLength;

        public byte[] pbMessageText;
    }
}
