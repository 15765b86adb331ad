/*
 * Carries a receiver schedule status as one signed byte, either read from the payload or passed in
 * directly. scheduleStatus returns the same value as the Schedule field, and a failed read leaves
 * it at 0.
 */
using System;

namespace ELVINIX.Frames
{
	public class ReceiverScheduleFrame : FrameBase
	{
		public sbyte Schedule = 0; 

		public ReceiverScheduleFrame(int driverId, int measurementId, byte[] data) : base(driverId, measurementId, data)
		{
			try
			{
				Schedule = rdr.ReadSByte();
			}
			catch(Exception){}
		}

		public ReceiverScheduleFrame(int driverId, int measurementId, sbyte schedule) : base(driverId, measurementId)
		{
			this.driverId = driverId;
			this.Schedule = schedule;
		}

		#region IFRAME Members

		public override FramesType FrameType
		{
			get{return FramesType.FRAME_SCHEDULE_STATUS;}
		}

		public sbyte scheduleStatus
		{
			get{return Schedule;}
		}

		#endregion
		
	}//end class ReceiverScheduleFrame
}//end namespace ELVINIX.Frames
