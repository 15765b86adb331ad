using System.Collections.Generic;
using ELVINIX.Common;
using ELVINIX.FireFly;
using ELVINIX.Frames;

namespace ELVINIX.Measurements
{
    /// <summary>
    /// Turns spectrum packets with sequence 0 into spectrum frames scaled by the stored center
    /// frequency and span.
    /// </summary>
    internal class Spectrum : MeasBase
    {
        #region Parameters

        private enum ParameterTypes
        {
            // ReSharper disable UnusedMember.Local
#pragma warning disable 414

            // Primary Case
            CENTER_FREQUENCY = 13,
            SPAN = 14,
            DISPLAY_LENGTH = 94,
            // ReSharper restore UnusedMember.Local
#pragma warning restore 414
        }

        #endregion

        internal Spectrum(int measurementId, Packeter packeter)
            : base(measurementId, packeter)
        {
            // Seeded as double, as handlePacket reads them, so results that come before the host
            // sets them don't throw.
            MeasurementData.Add((int)ParameterTypes.CENTER_FREQUENCY, 0.0);
            MeasurementData.Add((int)ParameterTypes.SPAN, 0.0);
            MeasurementData.Add((int)ParameterTypes.DISPLAY_LENGTH, 0);

            // 30 is the measurement type requested from the receiver for this class.
            packeter.createMeasurement((int)MeasurementTypes.SPECTRUM, measurementId);
        }

        internal override List<FrameBase> handlePacket(int driverId, Packet packet)
        {
            /* Property that extracts the 4 least significant bits, which represents the sequence number. */
            const byte sequenceNumber = 15;
            // Arg packs the sequence number in its low 4 bits and the measurement id above them,
            // e.g. 0x53 gives seq 3 and id 5.
            int seq = (int)packet.Arg & sequenceNumber;
            int measId = (int)packet.Arg >> 4;

            var spectrum = new SpectrumFrame(driverId, measId);
            var frames = new List<FrameBase>(1);

            if (seq == 0)
            {
                // Each data word unpacks to two float bins, so 100 words give N = 200.
                spectrum.N = (short)(packet.Data.Count * 2);
                var array = new List<float>(spectrum.N);
                Utils.adsPfunpack(packet.Data, array);

                spectrum.SpectrumArray = new float[spectrum.N];
                array.CopyTo(spectrum.SpectrumArray);

                // Span and center frequency are read as doubles, whether set as int or double.
                spectrum.Span = (float)Utils.getDouble(MeasurementData[(int)ParameterTypes.SPAN]);
                const float divisor = 2.0F;
                // Start is the left edge of the span, e.g. center 2000 and span 10 give start
                // 1995.
                spectrum.Start = Utils.getDouble(MeasurementData[(int)ParameterTypes.CENTER_FREQUENCY]) - (spectrum.Span / divisor);

                frames.Add(spectrum);
            }
            else
            {
                base.handlePacket(driverId, packet);
            }

            // Empty unless seq is 0; other sequences go to the base handler and yield no frame.
            return frames;
        }
    }
}
