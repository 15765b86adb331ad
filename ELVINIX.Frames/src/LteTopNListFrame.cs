/*
 * Decodes an LTE top-N cell list, either from a byte payload or from a list of 32-bit words, and
 * keeps the entries in an LteDataClass list that is then sorted strongest first. The two
 * constructors fill different fields: the byte form reads TotRsPower and TotRsPower1, while the
 * word form reads RmsDelay, MaxDelay, their second-set twins, and the low and high gain pairs.
 * frameType is stored as given, so one class serves whichever frame type the caller names.
 */
using System;
using System.Text;
using ELVINIX.Common;
using System.Collections.Generic;

namespace ELVINIX.Frames
{
    public class LteTopNListFrame : FrameBase
    {
        private readonly FramesType _frameType;
        public short N;
        public List<LteDataClass> LteDataList;

        public LteTopNListFrame(int DriverId, int MeasurementId, byte[] Data, FramesType frameType)
            : base(DriverId, MeasurementId, Data)
        {
            try
            {
                // This is set before any read, so the frame type is known even when decoding
                // fails.
                _frameType = frameType;

                // Each byte entry then takes 64 bytes, an 8-byte channel plus fourteen 4-byte
                // values, so N=5 needs 2+320=322 bytes.
                N = rdr.ReadInt16();

                LteDataList = new List<LteDataClass>(N);

                for (int i = 0; i < N; i++)
                {
                    var lteData = new LteDataClass
                    {
                        Channel = rdr.ReadDouble(),
                        ChannelPower = rdr.ReadSingle(),
                        Delay = rdr.ReadSingle(),
                        CellIdSector = rdr.ReadInt32(),
                        PschRssi = rdr.ReadSingle(),
                        CellId = rdr.ReadInt32(),
                        SschRssi = rdr.ReadSingle(),
                        Rsrp = rdr.ReadSingle(),
                        Rsrq = rdr.ReadSingle(),
                        RsCinr = rdr.ReadSingle(),
                        TotRsPower = rdr.ReadSingle(),
                        Rsrp1 = rdr.ReadSingle(),
                        Rsrq1 = rdr.ReadSingle(),
                        RsCinr1 = rdr.ReadSingle(),
                        TotRsPower1 = rdr.ReadSingle()
                    };

                    LteDataList.Add(lteData);
                }

                LteDataList.Sort();
            }
            catch (Exception)
            {
                // A short payload keeps the entries read so far, and N is cut to their count, for
                // example 3 of 5. The sort is skipped, because the exception comes before it. If
                // the list was never created, N keeps whatever value it had.
                if (LteDataList != null)
                    N = (short)LteDataList.Count;
            }
        }

        public LteTopNListFrame(int driverId, int measurementId, List<uint> data, FramesType frameType)
            : base(driverId, measurementId)
        {
            _frameType = frameType;
            // Each word entry counts as 22 words, and a trailing partial entry is dropped, so 50
            // words give N=2.
            N = (short)(data.Count / 22);

            LteDataList = new List<LteDataClass>(N);
            var c = new WordConverter(data);

            for (int i = 0; i < N; i++)
            {
                // The getter order here is the word layout of an entry; unlike the byte form, it
                // has no TotRsPower fields, so those stay 0.
                var lteData = new LteDataClass
                {
                    Channel = c.getDouble(),
                    ChannelPower = c.getFloat(),
                    Delay = c.getFloat(),
                    CellIdSector = c.getInt(),
                    PschRssi = c.getFloat(),
                    CellId = c.getInt(),
                    SschRssi = c.getFloat(),
                    Rsrp = c.getFloat(),
                    Rsrq = c.getFloat(),
                    RsCinr = c.getFloat(),
                    RmsDelay = c.getFloat(),
                    MaxDelay = c.getFloat(),
                    Rsrp1 = c.getFloat(),
                    Rsrq1 = c.getFloat(),
                    RsCinr1 = c.getFloat(),
                    RmsDelay1 = c.getFloat(),
                    MaxDelay1 = c.getFloat(),
                    LowGainState = c.getInt(),
                    LowGain = c.getFloat(),
                    HighGainState = c.getInt(),
                    HighGain = c.getFloat()
                    
                };

                LteDataList.Add(lteData);
            }
            // Unlike in the byte constructor, this sort always runs, because nothing here catches
            // a failure; a converter exception leaves the constructor.
            LteDataList.Sort();
        }

        public override FramesType FrameType
        {
            get { return _frameType; }
        }

        public override string ToString()
        {
            var frameStr = new StringBuilder(200);
            frameStr.Append(N);
            for (int i = 0; i < N; i++)
            {
                var li = LteDataList[i];
                // The gain fields come first. For byte-built entries they print -999 from their
                // initializers, and the RmsDelay and MaxDelay fields print 0. Channel is never
                // printed.
                frameStr.Append(", ").Append(li.LowGainState);
                frameStr.Append(", ").Append(li.LowGain);
                frameStr.Append(", ").Append(li.HighGainState);
                frameStr.Append(", ").Append(li.HighGain);

                frameStr.Append(", ").Append(li.ChannelPower);
                frameStr.Append(", ").Append(li.Delay);
                frameStr.Append(", ").Append(li.CellIdSector);
                frameStr.Append(", ").Append(li.PschRssi);
                frameStr.Append(", ").Append(li.CellId);
                frameStr.Append(", ").Append(li.SschRssi);
                frameStr.Append(", ").Append(li.Rsrp);
                frameStr.Append(", ").Append(li.Rsrq);
                frameStr.Append(", ").Append(li.RsCinr);
                frameStr.Append(", ").Append(li.TotRsPower);
                frameStr.Append(", ").Append(li.RmsDelay);
                frameStr.Append(", ").Append(li.MaxDelay);
                frameStr.Append(", ").Append(li.Rsrp1);
                frameStr.Append(", ").Append(li.Rsrq1);
                frameStr.Append(", ").Append(li.RsCinr1);
                frameStr.Append(", ").Append(li.TotRsPower1);
                frameStr.Append(", ").Append(li.RmsDelay1);
                frameStr.Append(", ").Append(li.MaxDelay1);
            }
            return frameStr.ToString();
        }

        public class LteDataClass : IComparable
        {
            public int CellId;
            public int CellIdSector;
            public double Channel;
            public float ChannelPower;
            public float Delay;
            public float MaxDelay;
            public float MaxDelay1;
            public float PschRssi;
            public float RmsDelay;
            public float RmsDelay1;
            public float RsCinr1;
            public float RsCinr;
            public float Rsrp;
            public float Rsrp1;
            public float Rsrq;
            public float Rsrq1;
            public float SschRssi;
            public float TotRsPower;
            public float TotRsPower1;
            /// <summary>
            /// -999 marks a gain value that was not supplied; only the word constructor overwrites
            /// these.
            /// </summary>
            public float HighGain = -999f;
            public int HighGainState = -999;
            public float LowGain = -999f;
            public int LowGainState = -999;

            // Valid cells first, then strongest Rsrp, Rsrp1 and SschRssi first
            public int compare(object x, object y)
            {
                // A negative result puts x first, and ties on all four keys return 0, which
                // List.Sort may leave in any order. For example, two valid cells both at Rsrp -80
                // and Rsrp1 -82, with SschRssi -60 and -65, put the -60 cell first.
                var first = (LteDataClass)x;
                var second = (LteDataClass)y;

                bool firstValid = first.CellId != -1;
                bool secondValid = second.CellId != -1;

                if (firstValid != secondValid)
                    return firstValid ? -1 : 1;

                if (first.Rsrp != second.Rsrp)
                    return first.Rsrp > second.Rsrp ? -1 : 1;

                if (first.Rsrp1 != second.Rsrp1)
                    return first.Rsrp1 > second.Rsrp1 ? -1 : 1;

                if (first.SschRssi != second.SschRssi)
                    return first.SschRssi > second.SschRssi ? -1 : 1;

                return 0;
            }

            /// <summary>
            /// List.Sort calls this through IComparable; obj must be an instance of this nested
            /// LteDataClass, or the cast throws InvalidCastException.
            /// </summary>
            public int CompareTo(object obj)
            {
                return compare(this, obj);
            }
        }
    }
}
