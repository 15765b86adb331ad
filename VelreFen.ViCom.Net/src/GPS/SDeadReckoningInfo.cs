/*
 * Describes dead reckoning status: an overall state plus a list of sensor entries. Each entry has
 * a sensor type, a used flag and optional calibration, fault and value fields. The constructor
 * creates an empty list, so the list is never null after construction. enDeadReckoningState is not
 * set, so it starts as NOT_USED, the zero value.
 */
using System.Collections.Generic;

namespace VelreFen.ViCom.Net.GPS
{
    public class SDeadReckoningInfo
    {
        public State.Type enDeadReckoningState;

        public List<SSensorData> ListOfSensorData;

        public SDeadReckoningInfo()
        {
            this.ListOfSensorData = new List<SSensorData>();
        }

        public class State
        {
            public enum Type
            {
                NOT_USED,
                USED,
                INVALID_SENSOR_DATA,
                DISABLED,
                UNKNOWN
            }
        }

        public class SSensorData
        {
            public SensorType.Type enType;

            public bool bUsed;

            /// <summary>
            /// These four nullable fields stay null unless set. bUsed and enType are plain values
            /// that start as false and SINGLE_WHEEL_TICK.
            /// </summary>
            public CalibrationState.Type? penSensorCalibrationState;

            public CalibrationState.Type? penTimeCalibrationState;

            public FaultState.Type? penFaultState;

            public double? pdSensorValue;

            public class SensorType
            {
                public enum Type
                {
                    SINGLE_WHEEL_TICK,
                    Z_AXIS_GYRO,
                    TEMPERATURE,
                    DIRECTION
                }
            }

            public class CalibrationState
            {
                public enum Type
                {
                    NO_CALIBRATION,
                    IN_PROGRESS,
                    COARSE_CALIBRATION,
                    FINE_CALIBRATION,
                    UNKNOWN
                }
            }

            public class FaultState
            {
                public enum Type
                {
                    BAD_MEASUREMENTS,
                    BAD_TIME_TAGS,
                    MEASUREMENTS_MISSING,
                    NOISY_MEASUREMENTS,
                    UNKNOWN
                }
            }
        }
    }
}
