#define SHOWFILTER
using System;

namespace ELVINIX.Frames
{
	/// <summary>
	/// GpsFrame represents a GPS data packet.
	/// </summary>
	public class GpsFrame : FrameBase
	{
		public const sbyte  Mode           = 0; //by default
		public DateTime GpsTime; //I store it as datetime
		public double	Lat;
		public double	Lon;
		public double	Altitude;	// mean sea level altitude, can be negative
		public double   Velocity;
		public sbyte    Type;	// GPS locked status
		public double   Heading;
		public sbyte    SatellitesVisible;
		public sbyte    SatellitesTracked; //number of satellites being tracked
        public int     DeviceId;
        public double  PercentComplete;

		/// <summary>
		/// Parses nothing from Data; the fields stay at defaults until SetGpsData is called.
		/// </summary>
		public GpsFrame(int DriverId, int MeasurementId, byte[] Data) : base(DriverId, MeasurementId, Data)
		{
		}
        /// <summary>
        /// The single id is passed as both driver and measurement id and kept as DeviceId.
        /// </summary>
        public GpsFrame(int MeasurementId)
            : base(MeasurementId, MeasurementId)
        {
            this.DeviceId = MeasurementId;
        }

        /// <summary>
        /// Altitude and Velocity arrive as float and widen to double; the three int counts are cast
        /// to sbyte, so values above 127 wrap.
        /// </summary>
        public void SetGpsData(DateTime GpsTime, double Lat, double Lon, float Altitude, float Velocity, int Type, double Heading, int SatellitesVisible, int SatellitesTracked)
        {
            this.GpsTime = GpsTime;
            this.Lat = Lat;
            this.Lon = Lon;
            this.Altitude = Altitude;
            this.Velocity = Velocity;
            this.Type = (sbyte)Type;
            this.Heading = Heading;
            this.SatellitesVisible = (sbyte)SatellitesVisible;
            this.SatellitesTracked = (sbyte)SatellitesTracked;
        }

		#region IFRAME Members
		
		public override FramesType FrameType
		{
			get{return FramesType.FRAME_GPS;}
		}

		#endregion		
	}
}//end ELVINIX.Frames namespace
