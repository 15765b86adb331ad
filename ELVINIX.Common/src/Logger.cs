/*
 * Holds shared utilities: a per-class logger, complex square root and power, object-to-number
 * conversion, and unpacking of 16-bit packed floats. Loggers are cached per Type in a static
 * table. Each logger copies its flags from the shared LoggerConfig on creation and again on every
 * ConfigChanged event. A log call checks its flag and then takes a lock on the static message
 * buffer. Under that lock it builds a line from time, thread, short class name, level tag and
 * message, and passes the line to LoggerConfig.WriteLogRecord when file output is enabled for the
 * class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Text;
using System.Globalization;


namespace ELVINIX.Common
{
    public class Logger
    {
        /// <summary>
        /// Levels in increasing verbosity; the logger itself reads per-level boolean flags from
        /// LoggerConfig rather than this enum.
        /// </summary>
        public enum LogLevel
        {
            OFF,
            FATAL,
            ERROR,
            WARN,
            INFO,
            DEBUG,
            ALL
        } ;

        /// <summary>
        /// Private, so instances come only from GetLogger. Flags load before subscribing, so the
        /// logger works at once and later config changes refresh them. Nothing here removes a
        /// logger from _loggers.
        /// </summary>
        private Logger(System.Type ClassType)
        {
            _className = ClassType.FullName;
            loggerConfig = LoggerConfig.GetLoggerConfig();
            HandleChangedConfig();
            loggerConfig.ConfigChanged += new LoggerConfig.ConfigChangedHandler(HandleChangedConfig);
        }

        #region Public Interface

        /// <summary>
        /// The check-then-add on the shared Hashtable runs under a lock on that table, so only one
        /// logger is created per type.
        /// </summary>
        public static Logger GetLogger(System.Type ClassType)
        {
            lock (_loggers)
            {
                if (_loggers.ContainsKey(ClassType))
                {
                    return _loggers[ClassType] as Logger;
                }
                else
                {
                    Logger Log = new Logger(ClassType);
                    _loggers.Add(ClassType, Log);
                    return Log;
                }
            }
        }

        /// <summary>
        /// Returns the flag cached at the last config refresh instead of querying LoggerConfig on
        /// each call.
        /// </summary>
        public bool IsDebugEnabled
        {
            get { return this._isDebugEnabled; }
        }

        public bool IsInfoEnabled
        {
            get { return this._isInfoEnabled; }
        }

        public bool IsWarnEnabled
        {
            get { return this._isWarnEnabled; }
        }

        public bool IsErrorEnabled
        {
            get { return this._isErrorEnabled; }
        }

        public bool IsFatalEnabled
        {
            get { return this._isFatalEnabled; }
        }


        /// <summary>
        /// Every level method follows these steps. The lock is on the static buffer, so formatting
        /// and the WriteLogRecord call are serialized across all loggers in the process.
        /// </summary>
        public void Debug(string message)
        {
            if (IsDebugEnabled)
            {
                lock (_messageBuffer)
                {
                    messageHeader();
                    // Level tags are padded to six characters so messages start in the same
                    // column.
                    _messageBuffer.Append("DEBUG ");
                    _messageBuffer.Append(message);

                    // With file output off, the record is still formatted but goes nowhere in this
                    // class.
                    if (_logToFile)
                    {
                        loggerConfig.WriteLogRecord(_messageBuffer.ToString());
                    }
                }
            }
        }

        public void Info(string message)
        {
            if (IsInfoEnabled)
            {
                lock (_messageBuffer)
                {
                    messageHeader();
                    _messageBuffer.Append("INFO  ");
                    _messageBuffer.Append(message);

                    if (_logToFile)
                    {
                        loggerConfig.WriteLogRecord(_messageBuffer.ToString());
                    }
                }
            }
        }

        public void Warn(string message)
        {
            if (IsWarnEnabled)
            {
                lock (_messageBuffer)
                {
                    messageHeader();
                    _messageBuffer.Append("WARN  ");
                    _messageBuffer.Append(message);

                    if (_logToFile)
                    {
                        loggerConfig.WriteLogRecord(_messageBuffer.ToString());
                    }
                }
            }
        }

        public void Error(string message)
        {
            if (IsErrorEnabled)
            {
                lock (_messageBuffer)
                {
                    messageHeader();
                    _messageBuffer.Append("ERROR ");
                    _messageBuffer.Append(message);

                    if (_logToFile)
                    {
                        loggerConfig.WriteLogRecord(_messageBuffer.ToString());
                    }
                }
            }
        }

        public void Fatal(string message)
        {
            if (IsFatalEnabled)
            {
                lock (_messageBuffer)
                {
                    messageHeader();
                    _messageBuffer.Append("FATAL ");
                    _messageBuffer.Append(message);

                    if (_logToFile)
                    {
                        loggerConfig.WriteLogRecord(_messageBuffer.ToString());
                    }
                }
            }
        }

        #endregion

        #region Private Methods

        // writes time, thread and class name to the start of the message buffer
        private void messageHeader()
        {
            DateTime now = DateTime.Now;
            // Clearing the shared buffer discards the previous record.
            _messageBuffer.Length = 0;
            // Ticks are 100 ns, so removing ticks mod 10,000,000 truncates to the whole second.
            // The HH:mm:ss text is rebuilt only when that second changes. These cache fields are
            // static and are touched only under the _messageBuffer lock every caller holds.
            long wholeSecond = now.Ticks - now.Ticks % 10000000L;
            if (_lastTime != wholeSecond)
            {
                _lastTimeBuffer.Length = 0;
                FormatDateWithoutMillis(now, _lastTimeBuffer);
                lastTimeString = _lastTimeBuffer.ToString();
                _lastTime = wholeSecond;
            }
            _messageBuffer.Append(lastTimeString);
            _messageBuffer.Append(',');
            // Milliseconds are zero-padded to three digits: 7 becomes 007 and 45 becomes 045.
            int millis = now.Millisecond;
            if (millis < 100)
            {
                _messageBuffer.Append('0');
            }
            if (millis < 10)
            {
                _messageBuffer.Append('0');
            }
            _messageBuffer.Append(millis).Append(' ');
            // PadRight only widens, so names over 20 characters push later columns right. A record
            // reads like 14:03:27,045, then the thread name, the class name segment, the level tag
            // and the message.
            _messageBuffer.Append(ThreadName().PadRight(20)).Append(' ');
            // Only the last dot-separated segment is kept; a nested type's FullName uses '+', so
            // it stays Outer+Inner.
            string[] nameParts = _className.Split(new char[] { '.' });
            _messageBuffer.Append(nameParts[nameParts.Length - 1].PadRight(20)).Append(' ');
        }

        private static void FormatDateWithoutMillis(DateTime dateToFormat, StringBuilder buffer)
        {
            // 24-hour clock; in a custom format ':' is the current culture's time separator.
            buffer.Append(String.Format("{0:HH:mm:ss}", dateToFormat));
        }

        /// <summary>
        /// Uses the thread's name, else its managed id in invariant digits, and falls back to the
        /// hash code if reading the id raises SecurityException.
        /// </summary>
        private static string ThreadName()
        {
            string name = Thread.CurrentThread.Name;
            if (String.IsNullOrEmpty(name))
            {
                try
                {
                    int id = Thread.CurrentThread.ManagedThreadId;
                    name = id.ToString(NumberFormatInfo.InvariantInfo);
                }
                catch (System.Security.SecurityException)
                {
                    name = Thread.CurrentThread.GetHashCode().ToString(CultureInfo.InvariantCulture);
                }
            }
            return name;
        }

        /// <summary>
        /// Re-reads every per-class flag from loggerConfig, keyed by the full class name.
        /// </summary>
        private void HandleChangedConfig()
        {
            _isDebugEnabled = loggerConfig.isDebugEnabled(_className);
            _isInfoEnabled = loggerConfig.isInfoEnabled(_className);
            _isWarnEnabled = loggerConfig.isWarnEnabled(_className);
            _isErrorEnabled = loggerConfig.isErrorEnabled(_className);
            _isFatalEnabled = loggerConfig.isFatalEnabled(_className);
            _logToTrace = loggerConfig.LogToTrace(_className);
            _logToFile = loggerConfig.LogToFile(_className);
        }

        #endregion

        #region Private Members

        // hashtable for all loggers for different classes
        private static Hashtable _loggers = new Hashtable(10);
        // class that this logger is representing
        private readonly string _className = "";

        // Internal configuration
        internal LoggerConfig loggerConfig;
        private bool _isFatalEnabled = false;
        private bool _isErrorEnabled = false;
        private bool _isWarnEnabled = false;
        private bool _isInfoEnabled = false;
        private bool _isDebugEnabled = false;
        private bool _logToTrace = false;
        private bool _logToFile = false;

        // Some types to be reused during loggging
        private static long _lastTime = 0;
        /// <summary>
        /// Static and shared by all loggers; it is also the lock object for formatting and writing
        /// records.
        /// </summary>
        private static StringBuilder _messageBuffer = new StringBuilder(1024);
        private static StringBuilder _lastTimeBuffer = new StringBuilder(20);
        private static String lastTimeString = "";

        #endregion
    } //end of Logger
} //end of namespace

namespace ELVINIX.Common.Complex
{
    /// <summary>
    /// class that provides static functions for computation with Complex numbers
    /// </summary>
    public class ComplexMath
    {
        /// <summary>
        /// Private constructor, as the class has only static members.
        /// </summary>
        private ComplexMath() { }

        /// <summary>
        /// Exchanges two complex numbers
        /// </summary>
        /// <param name="a">reference to Complex c</param>
        /// <param name="b">reference to Complex a</param>
        public static void Swap(ref Complex a, ref Complex b)
        {
            Complex c = a;
            a = b;
            b = c;
        }

        /// <summary>
        /// Exchanges two complex numbers
        /// </summary>
        /// <param name="a">reference to Complex c</param>
        /// <param name="b">reference to Complex a</param>
        public static void Swap(ref ComplexF a, ref ComplexF b)
        {
            ComplexF c = a;
            a = b;
            b = c;
        }

        /// <summary>
        /// Return the square root of this Complex object.
        /// </summary>
        /// <param name="c">A Complex</param>
        /// <returns>The square root of c</returns>
        public static ComplexF Sqrt(ComplexF c)
        {
            // Works in double and narrows to float only for the stored result.
            double x = (double)c.Re;
            double y = (double)c.Im;

            // Principal root from the modulus a: real part sqrt((a+x)/2), imaginary part
            // sqrt((a-x)/2) with the sign of y, since _halfOfRoot2 times sqrt(t) equals sqrt(t/2).
            // For 3+4i, a is 5, giving 2+1i; for -4, a is 4, giving 0+2i.
            double a = Math.Sqrt(x * x + y * y);
            // A zero imaginary part counts as positive, so negative reals map onto the positive
            // imaginary axis.
            int sign = y < 0 ? -1 : 1;

            c.Re = (float)(_halfOfRoot2 * Math.Sqrt(a + x));
            c.Im = (float)(_halfOfRoot2 * sign * Math.Sqrt(a - x));

            return c;
        }


        /// <summary>
        /// Return the square root of a Complex.
        /// </summary>
        /// <param name="c">A Complex</param>
        /// <returns>The square root of c.</returns>
        public static Complex Sqrt(Complex c)
        {
            // Same formula as the float overload, kept in double throughout.
            double x = c.Re;
            double y = c.Im;

            double a = Math.Sqrt(x * x + y * y);
            int sign = y < 0 ? -1 : 1;

            c.Re = _halfOfRoot2 * Math.Sqrt(a + x);
            c.Im = _halfOfRoot2 * sign * Math.Sqrt(a - x);

            return c;
        }

        /// <summary>
        /// Raise this Complex number to the exponent-th power.
        /// </summary>
        /// <param name="c">A Complex</param>
        /// <param name="exponent">The exponent of the power</param>
        /// <returns>c to the exponent-th power</returns>
        public static ComplexF Pow(ComplexF c, double exponent)
        {
            double x = (double)c.Re;
            double y = (double)c.Im;

            // Polar form: the modulus to the power exponent is (x²+y²)^(exponent/2), and the
            // principal angle from Atan2 is multiplied by exponent. For i squared, r is 1 and
            // theta is π, giving -1 plus a tiny imaginary rounding residue.
            double r = Math.Pow(x * x + y * y, exponent * 0.5);
            double theta = Math.Atan2(y, x) * exponent;

            c.Re = (float)(r * Math.Cos(theta));
            c.Im = (float)(r * Math.Sin(theta));

            return c;
        }

        /// <summary>
        /// Raise this Complex number to the exponent-th power.
        /// </summary>
        /// <param name="c">A Complex</param>
        /// <param name="exponent">The exponent of the power</param>
        /// <returns>c to the exponent-th power</returns>
        public static Complex Pow(Complex c, double exponent)
        {
            double x = c.Re;
            double y = c.Im;

            // A zero base has angle 0; with a negative exponent r is infinite, so the real part is
            // infinite and the imaginary part NaN.
            double r = Math.Pow(x * x + y * y, exponent * 0.5);
            double theta = Math.Atan2(y, x) * exponent;

            c.Re = r * Math.Cos(theta);
            c.Im = r * Math.Sin(theta);

            return c;
        }

        #region private variables

        /// <summary>
        /// Equals sqrt(1/2), so multiplying a square root by it halves the radicand.
        /// </summary>
        static readonly double _halfOfRoot2 = 0.5 * Math.Sqrt(2.0);

        #endregion
    }
}

namespace ELVINIX.Common
{
    public class Utils
    {
        #region Debugging utilities
        /// <summary>
        /// only there when in DEBUG; sets the thread's name if it has none
        /// </summary>
        /// <param name="name"></param>
        [System.Diagnostics.Conditional("DEBUG")] 
        public static void setThreadName(string name)
        {
            // Leaves any existing name, even an empty one, in place. Through the Conditional
            // attribute, calls compile away in callers built without DEBUG.
            if (System.Threading.Thread.CurrentThread.Name == null)
            {
                System.Threading.Thread.CurrentThread.Name = name;
            }
        }

        /// <summary>
        /// The managed id, the same number Logger prints for unnamed threads.
        /// </summary>
        public static int getThreadId()
        {
            return System.Threading.Thread.CurrentThread.ManagedThreadId;
        }
        #endregion

        #region Numerical conversion functions
        /// <summary>
        /// Convert a generic object to its double value
        /// </summary>
        /// <returns>
        /// variable as a double
        /// </returns>
        public static double getDouble(Object x)
        {
            // Unboxing needs the exact boxed type, so each numeric type is tested and unboxed
            // separately before converting to double.
            if (x is int)
            {
                return ((int)x);
            }
            if (x is float)
            {
                return ((float)x);
            }
            // long and ulong values above 2^53 in magnitude may be rounded in the conversion.
            if (x is long)
            {
                return ((long)x);
            }
            if (x is byte)
            {
                return ((byte)x);
            }
            if (x is sbyte)
            {
                return ((sbyte)x);
            }
            if (x is uint)
            {
                return ((uint)x);
            }
            if (x is ulong)
            {
                return ((ulong)x);
            }
            if (x is ushort)
            {
                return ((ushort)x);
            }
            if (x is short)
            {
                return ((short)x);
            }
            if (x is decimal)
            {
                return (double)((decimal)x);
            }

            // Succeeds only for a boxed double; other types such as char or string throw
            // InvalidCastException, and null throws NullReferenceException.
            return ((double)x);
        }

        /// <summary>
        /// Convert a generic object to its float value
        /// </summary>
        /// <returns>
        /// variable as a float
        /// </returns>
        public static float getFloat(Object x)
        {
            // Same dispatch as getDouble but narrowing: ints above 2^24 in magnitude and doubles
            // round to the nearest float.
            if (x is int)
            {
                return ((int)x);
            }
            if (x is double)
            {
                return (float)((double)x);
            }
            if (x is long)
            {
                return ((long)x);
            }
            if (x is byte)
            {
                return ((byte)x);
            }
            if (x is sbyte)
            {
                return ((sbyte)x);
            }
            if (x is uint)
            {
                return ((uint)x);
            }
            if (x is ulong)
            {
                return ((ulong)x);
            }
            if (x is ushort)
            {
                return ((ushort)x);
            }
            if (x is short)
            {
                return ((short)x);
            }
            if (x is decimal)
            {
                return (float)((decimal)x);
            }

            // Only a boxed float unboxes here; anything else throws as in getDouble.
            return ((float)x);
        }
        #endregion

        #region Conversion functions between IEEE float and ADS 3G2 "pfloat"

        /// <summary>
        /// The masks trace the packed layout: bit 15 sign, bits 11-14 a four-bit exponent
        /// (PackedExpMask is 0x7800) and bits 0-10 an eleven-bit fraction.
        /// </summary>
        private const uint PackedSignBitMask = (1u << 0x0f);
        private const uint UnpackedSignBitEquals0 = 0u << (sizeof(uint) * 8 - 1);
        private const uint UnpackedSignBitEquals1 = 1u << (sizeof(uint) * 8 - 1);
        private const uint PackedExpMask = 0x0f << 11;
        private const int PackedExpShift = 11;
        private const int NumUnpackedFracBits = 23; //accomodated unpacked fraction is sizeof(uint)*8-9
        private const uint PackedFracMask = 0x07ff;
        private const int PackedToUnpackedSignBitShift = 16;
        private const int PackedToUnpackedFracMsbShift = 12;
        /// <summary>
        /// Selects the low 16 bits, 0xFFFF.
        /// </summary>
        private const uint PackedLowerFloatMask = (1u << 0x10) - 1;

        /// <summary>
        /// Expands one 16-bit packed value into an IEEE single: sign to bit 31, fraction to the top
        /// 11 of the 23 fraction bits, exponent plus 120 into the exponent field. For 0x3800 the
        /// exponent is 7 and the fraction 0, giving 127 &lt;&lt; 23 = 0x3F800000, which is 1.0f.
        /// </summary>
        private static float adsPfunpack(uint packedFloat)
        {
            uint unpackedFloat = (packedFloat & PackedSignBitMask) != 0u ? UnpackedSignBitEquals1 : UnpackedSignBitEquals0;

            // Tests every bit but the sign, so an input with at most the sign bit set becomes
            // signed zero instead of 2^-7 from an exponent field of 120.
            if ((packedFloat & 0xffff7fffu) != 0u)
            {
                //Convert the packed fraction to unpacked by putting it 
                //at the left-most end of the unpacked fraction. 

                unpackedFloat |= (packedFloat & PackedFracMask) << PackedToUnpackedFracMsbShift;

                uint packedExp = (packedFloat & PackedExpMask) >> PackedExpShift;

                packedExp += 120u;
                packedExp <<= NumUnpackedFracBits;

                unpackedFloat |= packedExp;
            }
            // GetBytes and ToSingle both use the machine's byte order, so the bit pattern passes
            // through unchanged.
            byte[] tmp = System.BitConverter.GetBytes(unpackedFloat); //convert to IEEE float

            return System.BitConverter.ToSingle(tmp, 0);

        }

        /// <summary>
        /// Each input uint carries two packed values, low 16 bits first, then high 16, so the
        /// output gets twice as many floats. It is cleared first, discarding earlier contents.
        /// </summary>
        public static void adsPfunpack(IList<uint> packedFloats, IList<float> unpackedFloats)
        {
            unpackedFloats.Clear();
            foreach (uint packedFloat in packedFloats)
            {
                unpackedFloats.Add(adsPfunpack(packedFloat & PackedLowerFloatMask));
                unpackedFloats.Add(adsPfunpack(packedFloat >> PackedToUnpackedSignBitShift));
            }
        }
        #endregion

    }
}
