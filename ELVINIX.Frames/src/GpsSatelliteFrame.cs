/*
 * Reads a satellite list: a 16-bit count N, then N triplets of single bytes stored in the parallel
 * Svid, Cno and Quality arrays, so N=3 takes 2+9=11 bytes. ToString writes the same values back as
 * comma-separated text.
 */
using System;
using System.Text;

namespace ELVINIX.Frames
{
    public class GpsSatelliteFrame : FrameBase
    {
        public short N;
        public byte[] Svid;
        public byte[] Cno;
        public byte[] Quality;

        public GpsSatelliteFrame(int driverId, int measurementId, byte[] data)
            : base(driverId, measurementId, data)
        {
            // If the payload is cut short mid-list, N keeps the declared count while the later
            // array slots stay zero, and ToString then prints those zeros.
            try
            {
                N = rdr.ReadInt16();
                Svid = new byte[N];
                Cno = new byte[N];
                Quality = new byte[N];
                for (int i = 0; i < N; i++)
                {
                    Svid[i] = rdr.ReadByte();
                    Cno[i] = rdr.ReadByte();
                    Quality[i] = rdr.ReadByte();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Uses measurementId for both ids, so the arrays stay null and N stays 0, and ToString
        /// gives ", 0".
        /// </summary>
        public GpsSatelliteFrame(int measurementId) : base(measurementId, measurementId) { }

        public override FramesType FrameType
        {
            get { return FramesType.FRAME_GPS_SATELLITE; }
        }

        public override string ToString()
        {
            var sb = new StringBuilder(100);
            sb.Append(", ").Append(N);
            for (int i = 0; i < N; i++)
            {
                sb.Append(", ").Append(Svid[i]);
                sb.Append(", ").Append(Cno[i]);
                sb.Append(", ").Append(Quality[i]);
            }
            return sb.ToString();
        }
    }
}
