/*
 * Decodes channel-power packets for one measurement: a type-0 packet stores channel frequencies in
 * _channels, and later packets of types 1, 2, 4 or 8 become ChannelPowerFrame objects that pair
 * those frequencies with per-channel power values. The channel packet must come first, because a
 * power packet only yields a frame when its word count equals the stored channel count.
 */
using System;
using System.Collections.Generic;
using ELVINIX.Common;
using ELVINIX.Frames;
using ELVINIX.FireFly;

namespace ELVINIX.Measurements
{
	internal class ChannelPower : MeasBase
	{
		private readonly List<double> _channels = new List<double>(50);

		internal ChannelPower(int measurementId, Packeter packeter) : base(measurementId, packeter)
		{
			// Registers this measurement id with the packeter as a channel-power measurement.
			packeter.createMeasurement((int)MeasurementTypes.CHANNEL_POWER, measurementId);
		}

		internal override List<FrameBase> handlePacket(int driverId, Packet packet)
		{
			var frames = new List<FrameBase>(5);
			// Arg packs the sub-type in its low 4 bits and a count above them, so Arg 0x31 gives
			// type 1 and count 3.
			var type = (int)packet.Arg & 0xf;
			var count = (int) packet.Arg >> 4;
			var wordConverter = new WordConverter(packet.Data);
			FrameBase.FramesType frameType;
			switch (type)
			{
				case 0: // Channels
					_channels.Clear();
					// Reads one double per two data words, so a 10-word packet stores 5
					// frequencies; clearing first replaces any earlier list.
					for (var i = 0; i < (packet.Data.Count / 2); i++)
					{
						_channels.Add(wordConverter.getDouble());
					}
					return frames;
				case 1:
					frameType = FrameBase.FramesType.ChannelPowerA;
					break;
				case 2:
					frameType = FrameBase.FramesType.ChannelPowerB;
					break;
				case 4:
					frameType = FrameBase.FramesType.ChannelPowerC;
					break;
				case 8:
					frameType = FrameBase.FramesType.ChannelPowerD;
					break;
				default: //unsupported type
					// Other sub-types go to the base handler and produce no frames.
					base.handlePacket(driverId, packet);
					return frames;
			}
			var powerFrame = new ChannelPowerFrame(driverId, count, frameType) { N = (short)packet.Data.Count };
			//check for missing channels
			if (_channels.Count != packet.Data.Count)
			{
				return frames;
			}
			powerFrame.Frequency = new double[_channels.Count];
			_channels.CopyTo(powerFrame.Frequency);
			// Each data word becomes one float power value, in the same order as the stored
			// frequencies.
			powerFrame.Power = new float[packet.Data.Count];
			for (var i = 0; i < packet.Data.Count; i++)
			{
				powerFrame.Power[i] = wordConverter.getFloat();
			}
			frames.Add(powerFrame);
			return frames;
		}
	}
}
