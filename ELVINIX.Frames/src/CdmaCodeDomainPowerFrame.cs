/*
 * Decodes a CDMA code-domain power measurement. The constructor reads Valid (16-bit), Io,
 * Threshold, a 16-bit count N and then N float samples from rdr, in that order. A read failure is
 * swallowed, so fields not yet reached keep their defaults and CodeDomainPowerTrace may be null or
 * only partly filled.
 */
using System;

namespace ELVINIX.Frames
{        
	/// <summary>
	/// Summary description for CdmaCodeDomainPowerFrame.
	/// </summary>
	internal class CdmaCodeDomainPowerFrame : FrameBase
	{
		public readonly Int16 Valid;
		public readonly float Io;
		public readonly float Threshold;
		public readonly Int16 N;
		public readonly float[] CodeDomainPowerTrace;
		
		internal CdmaCodeDomainPowerFrame(int DriverId, int MeasurementId, byte[] Data) : base(DriverId, MeasurementId, Data)
		{
			try
			{
				Valid = rdr.ReadInt16();
				Io = rdr.ReadSingle();
				Threshold = rdr.ReadSingle();
				N = rdr.ReadInt16();
				
				CodeDomainPowerTrace = new float[(int) N];
				for (int i = 0; i < N; i++)
				{
					CodeDomainPowerTrace[i] = rdr.ReadSingle();
				}
			}
			catch(Exception)
			{
			}
		}

		#region IFRAME Members

		public override FramesType FrameType
		{
			get
			{
				return FramesType.FRAME_CDMA_CODE_DOMAIN_POWER;
			}
		}

		#endregion
		
	}//end CdmaCodeDomainPowerFrame class
}//end namespace ELVINIX.Frames
