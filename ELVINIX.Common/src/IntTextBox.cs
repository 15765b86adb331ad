/*
 * Edits an integer through a text box and exposes groups of that integer's bits as scaled numbers.
 * The box keeps the number in _value. Typed text goes through Parse and arrow steps go through
 * Step, and both end by assigning Int, which rewrites the text with the current format. Field
 * objects read and write a group of bits of a box's Int. The group is either a contiguous run or
 * an arbitrary set of bit positions held in a lookup table, with optional inversion, scale and
 * offset.
 */
using System;

namespace ELVINIX.Common
{
    public class IntTextBox : MyTextBox
    {
        /// <summary>
        /// The number the control holds; the displayed text is regenerated from it by the Int
        /// setter.
        /// </summary>
        private int _value;
        private int _stepValue;
        /// <summary>
        /// Default composite format renders the value in decimal with at least one digit, so 42
        /// shows as "42".
        /// </summary>
        private string _format = "{0,1:d1}";
        private int _base = 10;
        public IntTextBox()
        {
            _stepValue = 1;
        }

        public string Format
        {
            set
            {
                _format = value;
                // Reassigning Int re-renders the current value, so a new format shows at once.
                this.Int = _value;
            }
        }
        /// <summary>
        /// Only selects how text without a 0x prefix is parsed; setting it neither re-renders the
        /// text nor changes _format.
        /// </summary>
        public int Base
        {
            get
            {
                return _base;
            }
            set
            {
                _base = value;
            }
        }
        /// <summary>
        /// Amount added per step; Step multiplies it by the direction it receives.
        /// </summary>
        public int StepValue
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

        /// <summary>
        /// A lowercase 0x prefix followed by at least one character forces hex. Otherwise a _base
        /// of 16 parses the whole text as hex, and any other base parses it as a decimal Int32.
        /// </summary>
        protected override void Parse(string value)
        {
            _value = 0;
            try
            {
                if (value.Length >= 3 && value.Substring(0, 2).Equals("0x"))
                {
                    // Convert.ToInt32 with base 16 reads the digits as a 32-bit pattern, so
                    // "0xFFFFFFFF" becomes -1 and more than eight digits overflow into the catch.
                    _value = Convert.ToInt32(value.Substring(2), 16);
                }
                else if (_base == 16)
                {
                    _value = Convert.ToInt32(value, 16);
                }
                else
                {
                    _value = Int32.Parse(value);
                }
            }
            catch { }
            // Assigning through Int rewrites the text in canonical form, so "0x1f" shows as "31"
            // with the default format.
            this.Int = _value;
        }

        public int Int
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                SetText(String.Format(_format, value));
            }
        }

        /// <summary>
        /// Adds dir times StepValue, so a negative dir steps down; overflow wraps in C#'s default
        /// unchecked context. Then raises OnEntered with a null argument after the text is already
        /// rewritten.
        /// </summary>
        protected override void Step(int dir)
        {
            this.Int += dir * _stepValue;
            this.OnEntered(null);
        }

        /// <summary>
        /// A view of some bits of an IntTextBox's Int with no value of its own: every read decodes
        /// the box's current Int, and every write merges new bits into it, leaving bits outside
        /// _mask untouched.
        /// </summary>
        public class Field
        {
            IntTextBox _box;
            int _bitPos, _mask;
            int _invert;
            int _maxValue;
            /// <summary>
            /// Null for a contiguous field; otherwise _values[i] is the bit pattern that encodes
            /// value index i.
            /// </summary>
            int[] _values;
            double _scale;
            double _offset;

            public Field(IntTextBox box, int bitPos, int numBits, double scale, double offset)
            {
                Init(box, bitPos, numBits, scale, offset);
            }
            public Field(IntTextBox box, int bitPos, int numBits, double scale)
            {
                Init(box, bitPos, numBits, scale, 0);
            }
            public Field(IntTextBox box, int bitPos, int numBits)
            {
                Init(box, bitPos, numBits, 1, 0);
            }
            public Field(IntTextBox box, int bitPos)
            {
                Init(box, bitPos, 1, 1, 0);
            }

            /// <summary>
            /// Contiguous run of numBits bits starting at bitPos; for bitPos 4 and numBits 3,
            /// _maxValue is 7 and _mask is 0x70.
            /// </summary>
            private void Init(IntTextBox box, int bitPos, int numBits, double scale, double offset)
            {
                _box = box;
                _bitPos = bitPos;
                _scale = scale;
                _offset = offset;
                _maxValue = (1 << numBits) - 1;
                _mask = _maxValue << bitPos;
                _values = null;
                _invert = 0;
            }

            public Field(IntTextBox box, int[] bits, int[] remap, double scale, double offset)
            {
                Init(box, bits, remap, scale, offset);
            }
            public Field(IntTextBox box, int[] bits, double scale, double offset)
            {
                Init(box, bits, null, scale, offset);
            }
            public Field(IntTextBox box, int[] bits, int[] remap, double scale)
            {
                Init(box, bits, remap, scale, 0);
            }
            public Field(IntTextBox box, int[] bits, double scale)
            {
                Init(box, bits, null, scale, 0);
            }
            public Field(IntTextBox box, int[] bits, int[] remap)
            {
                Init(box, bits, remap, 1, 0);
            }
            public Field(IntTextBox box, int[] bits)
            {
                Init(box, bits, null, 1, 0);
            }

            /// <summary>
            /// Builds a table from every value index to its bit pattern: bit i of the index goes to
            /// bit position bits[i]. For bits {2,5} the table is {0x00, 0x04, 0x20, 0x24}, _mask is
            /// 0x24 and _maxValue is 3.
            /// </summary>
            private void Init(IntTextBox box, int[] bits, int[] remap, double scale, double offset)
            {
                _box = box;
                _scale = scale;
                _offset = offset;
                int numValues = bits.Length;
                int numFields = 1 << numValues;
                _values = new int[numFields];
                int mask = 0;
                for (int field = 0; field < numFields; field++)
                {
                    int value = 0;
                    // remap must hold at least 1 << bits.Length entries; with remap {0,2,1,3} and
                    // bits {2,5}, index 1 maps to 0x20 and index 2 to 0x04.
                    int bitVector = remap == null ? field : remap[field];
                    for (int i = 0; i < numValues; i++)
                    {
                        value |= ((bitVector >> i) & 1) << bits[i];
                    }
                    _values[field] = value;
                    mask |= value;
                }
                _mask = mask;
                _maxValue = _values.Length - 1;
                // The table path encodes and decodes through _values; only the Bits methods use
                // _bitPos, here set to the first listed bit.
                _bitPos = bits[0];
            }

            /// <summary>
            /// XOR mask applied to the value index in both directions: with a one-bit field and
            /// Invert 1, a stored 0 reads as 1. For a table field the inverted index must stay
            /// within _values.
            /// </summary>
            public int Invert
            {
                get { return _invert; }
                set { _invert = value; }
            }

            public double Float
            {
                // Decodes the index and maps it linearly, so index 3 with scale 0.5 and offset 1
                // reads as 2.5.
                get { return FieldToValue(_box.Int) * _scale + _offset; }
                set
                {
                    // Reverses scale and offset, rounds to the nearest index, clamps to
                    // 0.._maxValue and replaces only the bits under _mask. With bits 4-6 and scale
                    // 1, value 5 stores 0x50 and value 9 is clipped to 7.
                    int intVal = (int)Math.Round((value - _offset) / _scale);
                    int lo = 0, hi = _maxValue;
                    int intClip = Math.Min(Math.Max(lo, intVal), hi);
                    int res = (_box.Int & ~_mask) | (ValueToField(intClip) & _mask);
                    // When the request was clipped and the merge leaves the box's Int as it was,
                    // OnChanged is raised directly instead of reassigning the same number.
                    if (intVal != intClip && res == _box.Int)
                    {
                        _box.OnChanged(null);
                    }
                    else
                    {
                        _box.Int = res;
                    }
                }
            }

            public int Int
            {
                // Math.Round's default midpoint-to-even rule applies, so a scaled 2.5 reads as 2;
                // the setter takes the value in scaled units.
                get { return (int)Math.Round(Float); }
                set { Float = (double)value; }
            }

            public bool Bool
            {
                get { return Int != 0; }
                set { Int = value ? 1 : 0; }
            }

            private int ValueToField(int value)
            {
                int inverted = value ^ _invert;
                int field = _values == null ? (inverted << _bitPos) : _values[inverted];
                return field;
            }
            /// <summary>
            /// Returns the index before scaling. The table path reads _box.Int itself and takes the
            /// first matching entry. A bit combination absent from the table, possible when remap
            /// does not cover every pattern, decodes as index 0 before inversion.
            /// </summary>
            private int FieldToValue(int field)
            {
                if (_values != null)
                {
                    int inField = _box.Int & _mask;
                    int value = 0;
                    for (int i = 0; i < _values.Length; i++)
                    {
                        if (inField == _values[i])
                        {
                            value = i;
                            break;
                        }
                    }
                    return value ^ _invert;
                }
                else
                {
                    return ((field & _mask) >> _bitPos) ^ _invert;
                }
            }

            /// <summary>
            /// Computes raw bits for a value without touching the box: same rounding and clamping
            /// as the Float setter, then the index is shifted to _bitPos.
            /// </summary>
            public int Bits(double value)
            {
                int intClip = Math.Min(Math.Max(0, (int)Math.Round((value - _offset) / _scale)), _maxValue);
                return intClip << _bitPos;
            }
            public int Bits(bool value)
            {
                return (value ? 1 : 0) << _bitPos;
            }
        }

    }
}
