/*
 * Dead reckoning configuration with nested enums for state, direction pin polarity and gyro
 * rotation, plus two clear flags.
 */
namespace VelreFen.ViCom.Net.GPS
{
    public class SDeadReckoningSettings
    {
        public State.Type enState;

        public DirectionPinPolarity.Type enDirectionPinPolarity;

        public GyroRotation.Type enGyroRotation;

        public bool bClrTempComp;

        public bool bClrCalib;

        public SDeadReckoningSettings()
        {
            // Each enum here is set to its second member, value 1, so a freshly built object
            // differs from zeroed defaults. For example, State would otherwise be ENABLED, which
            // is zero.
            enState = State.Type.DISABLED;
            enDirectionPinPolarity = DirectionPinPolarity.Type.HIGH_BACKWARDS;
            enGyroRotation = GyroRotation.Type.ANTI_CLOCKWISE_POS;
            bClrTempComp = false;
            bClrCalib = false;
        }

        public class State
        {
            public enum Type
            {
                ENABLED,
                DISABLED
            }
        }

        public class DirectionPinPolarity
        {
            public enum Type
            {
                HIGH_FORWARDS,
                HIGH_BACKWARDS
            }
        }

        public class GyroRotation
        {
            public enum Type
            {
                CLOCKWISE_POS,
                ANTI_CLOCKWISE_POS
            }
        }
    }
}
