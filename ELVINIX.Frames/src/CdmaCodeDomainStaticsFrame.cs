using System;

namespace ELVINIX.Frames
{
    /// <summary>
    /// Fields are readonly, so they can be assigned only in this constructor. A failed read leaves
    /// the remaining fields at zero for the life of the object.
    /// </summary>
    internal class CdmaCodeDomainStaticsFrame :FrameBase
    {
        readonly public float Io;
        readonly public short Valid;
        readonly public short Pn;
        readonly public float Delay;
        readonly public float MultipathPower;
        readonly public float PilotDominance;
        readonly public float EstimatedRho;
        readonly public float PagingMinusPilot;
        readonly public float SyncMinusPilot;
        readonly public float NoiseFloor;
        readonly public short ActiveChannels;
        readonly public float Threshold;
        readonly public float PercentCapacity;
        readonly public float CarrierFeedThrough;
        readonly public float AvgTrafChanPower;
        readonly public float AvgNumberOfTrafChan;
        readonly public float PeakTrafChanPower;
        readonly public short PeakNumberOfTrafChan;
        readonly public float PilotPower;
        readonly public float ChannelPower;
        readonly public double  CarrierFrequency;

        internal CdmaCodeDomainStaticsFrame(int DriverId, int MeasurementId, byte[] Data)
            : base(DriverId, MeasurementId, Data)
        {
            try
            {
                // The fixed layout mixes 4-byte floats, 2-byte shorts and a closing 8-byte double.
                // Changing any one type shifts every field after it.
                this.Io= rdr.ReadSingle();          //Io in dBm
                // 1 means the PN level is valid and 2 means it is not. Other values are stored
                // without being checked.
                this.Valid= rdr.ReadInt16();        // Valid PN level - 1 if Yes, 2 is No
                this.Pn= rdr.ReadInt16();           //PN
                this.Delay= rdr.ReadSingle();       //Delay in chips 
                this.MultipathPower= rdr.ReadSingle();   //Multipath in dB below pilot.
                this.PilotDominance= rdr.ReadSingle();   //Pilot dominance.
                this.EstimatedRho= rdr.ReadSingle(); //Estimated Rho.
                this.PagingMinusPilot= rdr.ReadSingle(); //Paging channel minus pilot channel power, dB.  
                this.SyncMinusPilot= rdr.ReadSingle();      //Synchronization channel minus pilot channel power, dB
                this.NoiseFloor= rdr.ReadSingle();          //Noise floor     
                this.ActiveChannels= rdr.ReadInt16();       //Number of Active WalshChannels.  
                this.Threshold= rdr.ReadSingle();           //Minimum digital power level. 
                this.PercentCapacity= rdr.ReadSingle();     //Percent capacity
                this.CarrierFeedThrough= rdr.ReadSingle();  //Carrier feed-thru 
                this.AvgTrafChanPower= rdr.ReadSingle();    // Average Traffic Chan Power.
                this.AvgNumberOfTrafChan= rdr.ReadSingle(); //  Average Traffic Chan Power across 1 in 16th PN offsets. 
                this.PeakTrafChanPower= rdr.ReadSingle();   //   Peak Traffic Chan Power.
                this.PeakNumberOfTrafChan= rdr.ReadInt16(); //   Peak Traffic Chan Power across 1 in 16th PN offsets.
                this.PilotPower= rdr.ReadSingle();       //    Pilot power.
                this.ChannelPower= rdr.ReadSingle();     //   Channel power.
                this.CarrierFrequency= rdr.ReadDouble();     //Carrier frequency.

            }
            catch (System.Exception)
            {
            }

        }



        public override FramesType FrameType { get { return FramesType.FRAME_CDMA_CODE_DOMAIN_STATISTICS; } }
    }
}
