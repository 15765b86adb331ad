/*
 * Builds a list of LTE cells from a list of 32-bit words rather than bytes, reads each entry
 * through a WordConverter, and then sorts the list. The count N is taken as one entry per ten
 * words, covering the channel, cell id, delay, and the paired Rsrp, Rsrq and RsCinr values.
 * ToString turns the sorted list into comma-separated text.
 */
using System;
using System.Text;
using ELVINIX.Common;
using System.Collections.Generic;

namespace ELVINIX.Frames
{
    public class LtePciListFrame : FrameBase
    {
        public short N;
        public List<LteDataClass> LteDataList;

        public LtePciListFrame( int driverId, int measurementId, List<uint> data)
            : base(driverId, measurementId)
        {
            // Integer division drops a trailing partial entry, so 25 words give N=2.
            N = (short)(data.Count / 10);

            LteDataList = new List<LteDataClass>(N);
            // Each getter call takes the next value, so the getter order in the initializer below
            // is the word layout of each entry.
            var c = new WordConverter(data);

            for (int i = 0; i < N; i++)
            {
                var lteData = new LteDataClass
                {
                    Channel = c.getDouble(),
                    CellId = c.getInt(),
                    Delay = c.getFloat(),
                    Rsrp = c.getFloat(),
                    Rsrp1 = c.getFloat(),
                    Rsrq = c.getFloat(),
                    Rsrq1 = c.getFloat(),
                    RsCinr = c.getFloat(),
                    RsCinr1 = c.getFloat()
                };

                LteDataList.Add(lteData);
            }

            // Sorting goes through CompareTo: entries with CellId -1 go last, and the rest are
            // ordered by descending Rsrp, then Rsrp1. Cells given as (CellId, Rsrp) (5, -90), (-1,
            // -70) and (7, -80) end up in the order 7, 5, -1.
            LteDataList.Sort();
        }

        public override FramesType FrameType
        {
            get { return FramesType.FRAME_LTE_USER_PCI; }
        }

        public override string ToString()
        {
            var frameStr = new StringBuilder(200);
            frameStr.Append(N);
            for (int i = 0; i < N; i++)
            {
                var li = LteDataList[i];
                // Fields are written in this order, not in declaration order. Channel is never
                // printed, and TotRsPower and TotRsPower1, which this constructor never sets,
                // print as 0.
                frameStr.Append(", ").Append(li.Delay);
                frameStr.Append(", ").Append(li.CellId);
                frameStr.Append(", ").Append(li.Rsrp);
                frameStr.Append(", ").Append(li.Rsrq);
                frameStr.Append(", ").Append(li.RsCinr);
                frameStr.Append(", ").Append(li.TotRsPower);
                frameStr.Append(", ").Append(li.Rsrp1);
                frameStr.Append(", ").Append(li.Rsrq1);
                frameStr.Append(", ").Append(li.RsCinr1);
                frameStr.Append(", ").Append(li.TotRsPower1);
            }
            return frameStr.ToString();
        }

        public class LteDataClass : IComparable
        {
            public double Channel;
            public float Delay;
            public int CellId;
            public float Rsrp;
            public float Rsrq;
            public float RsCinr;
            public float TotRsPower;
            public float Rsrp1;
            public float Rsrq1;
            public float RsCinr1;
            public float TotRsPower1;

            // Valid cells first, then strongest Rsrp and Rsrp1 first
            public int compare(object x, object y)
            {
                // Returns a negative value when x should come first. Entries with equal validity,
                // Rsrp and Rsrp1 give 0, and List.Sort does not keep a fixed order among them.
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

                return 0;
            }

            public int CompareTo(object obj)
            {
                return compare(this, obj);
            }
        }
    }
}
