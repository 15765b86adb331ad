/*
 * Plain settings containers whose constructors fill in defaults and check nothing.
 * STechnologySettings pairs a technology type with three 64-bit band masks. SAcdSettings holds an
 * array of those entries with a separate count, plus measurement mode, NR mode, sensitivity,
 * trials per channel, minimum detected bandwidth and a front-end mask. SSettings bundles
 * SAcdSettings with a result buffer depth.
 */
using System;

namespace VelreFen.ViCom.Net.ACD
{
	public class STechnologySettings
	{
		public VelreFen.ViCom.Net.Technology.Type enTechnology;
		public ulong u64BandIdMask1;
		public ulong u64BandIdMask2;
		public ulong u64BandIdMask3;

		public STechnologySettings()
		{
			// A new entry starts as UNKNOWN with no mask bits set.
			this.enTechnology = Technology.Type.UNKNOWN;
			this.u64BandIdMask1 = 0L;
			this.u64BandIdMask2 = 0L;
			this.u64BandIdMask3 = 0L;
		}
	}

	public class SAcdSettings
	{
		/// <summary>
		/// Nothing here ties dwCount to the length of paTechnologies, which starts null, so callers
		/// set both.
		/// </summary>
		public uint dwCount;
		public STechnologySettings[] paTechnologies;
		public SAcdSettings.MeasurementMode.Type enMeasurementMode;
		public SAcdSettings.NrMode.Type enNrMode;
		public SAcdSettings.Sensitivity.Type enSensitivity;
		public uint dwNumberOfTrialsPerChannel;
		public uint dwMinimumDetectedBwInHz;
		public uint dwFrontEndSelectionMask;

		public SAcdSettings()
		{
			this.dwCount = 0u;
			this.paTechnologies = null;
			this.enMeasurementMode = SAcdSettings.MeasurementMode.Type.SMART;
			this.enNrMode = SAcdSettings.NrMode.Type.AUTO;
			this.enSensitivity = SAcdSettings.Sensitivity.Type.GOOD;
			this.dwNumberOfTrialsPerChannel = 1u;
			// 1400000 Hz is 1.4 MHz.
			this.dwMinimumDetectedBwInHz = 1400000u;
			// A value of 1 sets only bit 0.
			this.dwFrontEndSelectionMask = 1u;
		}

		public class MeasurementMode
		{
			public enum Type
			{
				SIMPLE = 1,
				SMART = 2,
			}
		}

		public class NrMode
		{
			public enum Type
			{
				AUTO = 1,
				ALLOFFR = 2,
				ALL = 3,
			}
		}

		public class Sensitivity
		{
			public enum Type
			{
				FAIR = 1,
				GOOD = 2,
				EXCELLENT = 3,
			}
		}
	}

	public class SSettings
	{
		public SResultBufferDepth ResultBufferDepth;
		public SAcdSettings AcdSettings;

		public SSettings()
		{
			this.ResultBufferDepth = new SResultBufferDepth();
			this.AcdSettings = new SAcdSettings();
		}
	}
}
