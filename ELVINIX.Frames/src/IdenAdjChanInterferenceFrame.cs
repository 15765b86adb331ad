/*
 * Decodes an iDEN adjacent-channel interference record into two identical blocks, AdjChannelA then
 * AdjChannelB, read back to back from the payload. Each block is 47 bytes: an 8-byte channel, a
 * 1-byte decode flag, three channel-type floats, then a power float and a 16-bit DCC for each of
 * the lower, own and upper channels, and finally two carrier ratios. The whole record is 94 bytes.
 */
namespace ELVINIX.Frames
{
    public class IdenAdjChanInterferenceFrame :FrameBase
    {
        /// <summary>
        /// This is a value type, so each frame holds its own copy of both blocks, and copying a
        /// block out of the frame gives a detached snapshot.
        /// </summary>
        public struct IdenAdjInterference
        {
            public double Channel;
            public byte DecodeEnable;
            public float LowerAdjChannelType;
            public float ChannelType;
            public float UpperAdjChannelType;
            public float LowerAdjPower;
            public short LowerAdjDcc;
            public float Power;
            public short Dcc;
            public float UpperAdjPower;
            public short UpperAdjDcc;
            public float CarrierToLowerPower;
            public float CarrierToUpperPower;
        
        } ;
        
        
        // The Frame returns information on 2 channels, channelA and channelB
        public IdenAdjInterference AdjChannelA = new IdenAdjInterference();
        /// <summary>
        /// Both blocks are public fields, not properties, which is what lets the constructor assign
        /// their members in place; with properties, the this.AdjChannelA.X = ... lines would not
        /// compile, because a struct returned by a getter cannot be modified.
        /// </summary>
        public IdenAdjInterference AdjChannelB = new IdenAdjInterference();


        public IdenAdjChanInterferenceFrame(int DriverId, int MeasurementId, byte[] Data)
            : base(DriverId, MeasurementId, Data)
        {
            // If the payload ends inside block A, block B stays all zero; either way the exception
            // is swallowed.
            try
            {
                this.AdjChannelA.Channel = rdr.ReadDouble();
                this.AdjChannelA.DecodeEnable = rdr.ReadByte();
                this.AdjChannelA.LowerAdjChannelType = rdr.ReadSingle();
                this.AdjChannelA.ChannelType = rdr.ReadSingle();
                this.AdjChannelA.UpperAdjChannelType = rdr.ReadSingle();
                this.AdjChannelA.LowerAdjPower = rdr.ReadSingle();
                this.AdjChannelA.LowerAdjDcc = rdr.ReadInt16();
                this.AdjChannelA.Power = rdr.ReadSingle();
                this.AdjChannelA.Dcc = rdr.ReadInt16();
                this.AdjChannelA.UpperAdjPower = rdr.ReadSingle();
                this.AdjChannelA.UpperAdjDcc = rdr.ReadInt16();
                this.AdjChannelA.CarrierToLowerPower = rdr.ReadSingle();
                this.AdjChannelA.CarrierToUpperPower = rdr.ReadSingle();

                // Block B repeats A's layout exactly, so any change to the read order of one must
                // be made to both.
                this.AdjChannelB.Channel = rdr.ReadDouble();
                this.AdjChannelB.DecodeEnable = rdr.ReadByte();
                this.AdjChannelB.LowerAdjChannelType = rdr.ReadSingle();
                this.AdjChannelB.ChannelType = rdr.ReadSingle();
                this.AdjChannelB.UpperAdjChannelType = rdr.ReadSingle();
                this.AdjChannelB.LowerAdjPower = rdr.ReadSingle();
                this.AdjChannelB.LowerAdjDcc = rdr.ReadInt16();
                this.AdjChannelB.Power = rdr.ReadSingle();
                this.AdjChannelB.Dcc = rdr.ReadInt16();
                this.AdjChannelB.UpperAdjPower = rdr.ReadSingle();
                this.AdjChannelB.UpperAdjDcc = rdr.ReadInt16();
                this.AdjChannelB.CarrierToLowerPower = rdr.ReadSingle();
                this.AdjChannelB.CarrierToUpperPower = rdr.ReadSingle();
            
            }
            catch (System.Exception)
            {
            }
        }

        // Override class specific properties
        public override FramesType FrameType
        {
            get { return FramesType.FRAME_IDEN_ADJ_CHAN_INTERF; }
        }
    }
}
