/*
 * Decodes 3G multipath data for a frame type chosen by the caller. A 16-bit code count is
 * followed, for each code, by a 32-bit scrambling code, a 16-bit path count, and fixed blocks of
 * 24 powers and 24 delays.
 */
#define SHOWFILTER
using System;
using System.Collections;

namespace ELVINIX.Frames
{
    public class ThreeGscMultipathTopNFrame : FrameBase
    {
		public Int16 NumSc = 0;
		public int[] ScramblingCode;
		public int[] NumScMultipath;
		public float[] ScMultiPathPower;
		public float[] ScMultiPathDelay;
		readonly FramesType _type;

        public ThreeGscMultipathTopNFrame(int DriverId, int MeasurementId, byte[] Data, FramesType type)
            : base(DriverId, MeasurementId, Data)
        {
            _type = type;
			try
			{
				NumSc = rdr.ReadInt16();
		
				ScramblingCode = new int[(int) NumSc];
				NumScMultipath = new int[(int) NumSc];
				ArrayList powers = new ArrayList();
				ArrayList delays = new ArrayList();
				for (int i = 0; i < NumSc; i++)
				{
					ScramblingCode[i] = rdr.ReadInt32();
					NumScMultipath[i] = rdr.ReadInt16();
					// Exactly 24 values are read whatever NumScMultipath holds, so code i's paths
					// sit at indexes i*24 to i*24+23 of the flat arrays; with two codes, each
					// array has 48 entries.
					for(int j=0; j<24; j++)
						powers.Add(rdr.ReadSingle());
					for(int j=0; j<24; j++)
						delays.Add(rdr.ReadSingle());
				}
				// The flat arrays are built only after the loop, so a failed read leaves both
				// null.
				ScMultiPathPower = (float []) powers.ToArray(typeof(System.Single));
				ScMultiPathDelay = (float []) delays.ToArray(typeof(System.Single));
			}
			catch(Exception)
			{
			}
        }

        public ThreeGscMultipathTopNFrame(int DriverId, int MeasurementId, FramesType type)
            : base(DriverId, MeasurementId)
        {
            _type = type;
        }

		public override FramesType FrameType
		{
			get	{ return _type;	}
		}
	}//end class ThreeGscMultipathTopNFrame
}//end ELVINIX.Frames namespace
