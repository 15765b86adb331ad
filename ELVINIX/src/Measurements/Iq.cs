using ELVINIX.FireFly;
using ELVINIX.Frames;

namespace ELVINIX.Measurements
{
    /// <summary>
    /// Measurement that registers parameter slots with default values and creates measurement 31400
    /// on the packeter.
    /// </summary>
    internal class Iq : MeasBase
    {

        internal Iq(int measurementId, Packeter packeter) : base(measurementId, packeter)
        {
            MeasurementData.Add(13, 0.0);
            MeasurementData.Add(95, 0.0);
            MeasurementData.Add(31400, 0.0);
            // 31401 and 31402 hold strings and are stored locally by setParameter, never sent
            // through the base class.
            MeasurementData.Add(31401, "");
            MeasurementData.Add(31402, "");
            MeasurementData.Add(31403, -1);
            packeter.createMeasurement((int)MeasurementTypes.IQ, measurementId);
        }

        #region Overridden methods
        /// <summary>
        /// Parameters 31401 and 31402 only update MeasurementData; every other type goes through
        /// the base implementation.
        /// </summary>
        internal override void setParameter(int parameterType, int index, object value)
        {
            if (parameterType != 31401 && parameterType != 31402)
            {
                base.setParameter(parameterType, index, value);
            }
            else
            {
                MeasurementData[parameterType] = value;
            }
        }
        #endregion
    }
}
