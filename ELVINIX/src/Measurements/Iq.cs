/*
 * IQ capture measurement: the constructor seeds default parameter values and registers the
 * measurement, and setParameter keeps the file name and comment locally while passing every other
 * parameter to the base class.
 */
using ELVINIX.FireFly;
using ELVINIX.Frames;

namespace ELVINIX.Measurements
{
    internal class Iq : MeasBase
    {

        internal Iq(int measurementId, Packeter packeter) : base(measurementId, packeter)
        {
            MeasurementData.Add((int)IqParameterTypes.CENTER_FREQUENCY, 0.0);
            MeasurementData.Add((int)IqParameterTypes.BW, 0.0);
            MeasurementData.Add((int)IqParameterTypes.CAPTURE_LENGTH, 0.0);
            MeasurementData.Add((int)IqParameterTypes.FILE_NAME, "");
            MeasurementData.Add((int)IqParameterTypes.COMMENT, "");
            MeasurementData.Add((int)IqParameterTypes.GAIN, -1);
            packeter.createMeasurement((int)MeasurementTypes.IQ, measurementId);
        }

        #region Overridden methods
        /// <summary>
        /// FILE_NAME and COMMENT are only stored in MeasurementData; every other type goes through
        /// the base class.
        /// </summary>
        internal override void setParameter(int parameterType, int index, object value)
        {
            if (parameterType != (int)IqParameterTypes.FILE_NAME && parameterType != (int)IqParameterTypes.COMMENT)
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
