/*
 * Decodes packets from a test measurement into either a spectrum frame or a frame of test values.
 * The constructor seeds a default center frequency, span and display length, then registers the
 * measurement with the packeter. handlePacket splits the packet's Arg into a type (low four bits)
 * and a piece counter, and builds at most one frame per packet.
 */
using System;
using System.Collections.Generic;
using ELVINIX.Common;
using ELVINIX_Errors;
using ELVINIX.Frames;
using FireFlyPacket = ELVINIX.FireFly.Packet;
using FireFlyPacketer = ELVINIX.FireFly.Packeter;
using FireFlyMessage = ELVINIX.Measurements.Message;
using ELVINIX.FireFly;

namespace ELVINIX.Measurements
{
    class TestMeas : MeasBase
    {
        /// <summary>
        /// Used as the integer keys of MeasurementData.
        /// </summary>
        private enum ParameterTypes
        {
            CENTER_FREQUENCY                 = 13,
            SPAN                             = 14,
            DISPLAY_LENGTH                   = 94
        }

        internal TestMeas(int measurementId, FireFlyPacketer packeter)
            : base(measurementId, packeter)
        {
            // Seeded as double; packet type 0 reads span and center as doubles whatever their type.
            MeasurementData.Add((int)ParameterTypes.CENTER_FREQUENCY, 0.0);
            MeasurementData.Add((int)ParameterTypes.SPAN, 0.0);
            MeasurementData.Add((int)ParameterTypes.DISPLAY_LENGTH, 0);

            // Registration comes after the defaults are seeded, under the TEST measurement type.
            packeter.createMeasurement((int)MeasurementTypes.TEST, measurementId);
        }

        internal override List<FrameBase> handlePacket(int driverId, FireFlyPacket packet)
        {
            int packetType = (int)packet.Arg & 0x0F;
            int pieceCounter = (int)packet.Arg >> 4;

            List<FrameBase> frames = new List<FrameBase>(1);

            switch (packetType)
            {
                case 0:
                    SpectrumFrame spectrumFrame = new SpectrumFrame(driverId, pieceCounter);
                    // The point count is twice the data word count, and both the list and the
                    // array are sized from it.
                    spectrumFrame.N = (short) (packet.Data.Count * 2);
                    List<float> floatValues = new List<float>(spectrumFrame.N);
                    Utils.adsPfunpack(packet.Data, floatValues);
                    spectrumFrame.SpectrumArray = new float[spectrumFrame.N];
                    floatValues.CopyTo(spectrumFrame.SpectrumArray);

                    // The frequency axis comes from the stored parameters, not the packet. Span is
                    // rounded to float before it is halved, so with center 1000 and span 20, Start
                    // is 990.
                    spectrumFrame.Span = (float)Utils.getDouble(MeasurementData[(int)ParameterTypes.SPAN]);
                    spectrumFrame.Start = Utils.getDouble(MeasurementData[(int)ParameterTypes.CENTER_FREQUENCY]) - spectrumFrame.Span/2;
                    frames.Add(spectrumFrame);
                    break;

                case 1:
                    TestMeasFrame testMeasFrame = new TestMeasFrame(driverId, pieceCounter);
                    // Always holds ten values: a float is read while data remains and the rest are
                    // padded with 0, so a short packet is zero-filled and data past the tenth
                    // float is ignored.
                    testMeasFrame.TestArray = new float[10];
                    WordConverter converter = new WordConverter(packet.Data);
                    for (int i = 0; i < 10; ++i)
                    {
                        if (converter.isMoreData())
                        {
                            testMeasFrame.TestArray[i] = converter.getFloat();
                        }
                        else
                        {
                            testMeasFrame.TestArray[i] = 0;
                        }
                    }

                    frames.Add(testMeasFrame);
                    break;

                default:
                    // Any frames from the base class are not added, so the returned list stays
                    // empty.
                    base.handlePacket(driverId, packet);
                    break;
            }

            return frames;
        }
    }
}
