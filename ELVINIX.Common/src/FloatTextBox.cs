/*
 * Keeps a double alongside the displayed text. Typed text is parsed into the value, and setting
 * the value formats it back into the text, with NaN shown as "---". Up and Down keys reach Step
 * through the base class, which moves the value by StepValue and raises Entered.
 */
using System;

namespace ELVINIX.Common
{
    public class FloatTextBox : MyTextBox
    {
        private double _stepValue;
        /// <summary>
        /// Field initializers run before the base constructor calls Parse(""), so this format is
        /// already in place. The empty text fails to parse, becomes 0 and shows "0". The format
        /// rounds to a whole number, so 2.6 shows as "3".
        /// </summary>
        private string _format = "{0,1:0}";
        double _value = Double.NaN;
        
        public FloatTextBox()
		{
            _stepValue = 1.0;
		}

        public string Format
        {
            set
            {
                _format = value;
                // Reformats the current value so the new format shows at once.
                Float = _value; // Force display
            }
        }

        public double StepValue
        {
            get
            {
                return _stepValue;
            }
            set
            {
                _stepValue = value;
            }
        }

        protected override void Parse(String value)
        {
            try
            {
                // "---" maps back to NaN, so the NaN display survives a round trip.
                _value = (value == "---") ? Double.NaN : Double.Parse(value);
            }
            catch
            {
                // Unparsable input becomes 0 rather than keeping the old value.
                _value = 0;
            }
            Float = _value;
        }

        public double Float
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                string val;
                if(Double.IsNaN(value)) {
                    val = "---";
                } else {
                    val = String.Format(_format, value);
                }
                SetText(val);
            }
        }

        /// <summary>
        /// A NaN value stays NaN after stepping. Entered is raised even when the text did not
        /// change.
        /// </summary>
        protected override void Step(int dir)
        {
            Float += dir * _stepValue;
            OnEntered(null);
        }

    }

}
