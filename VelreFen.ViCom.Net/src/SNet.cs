/*
 * Shared definitions: a generic min/max/default range, a default time-out, per-width sentinel
 * values for invalid integers, and a version info record.
 */
using System;

namespace VelreFen.ViCom.Net
{
    public struct SRange<T>
    {
        /// <summary>
        /// No check is made that the default lies between minimum and maximum.
        /// </summary>
        public SRange(T minValue, T maxValue, T defaultValue)
        {
            this.minimum = minValue;
            this.maximum = maxValue;
            this.defaultValue = defaultValue;
        }
        public T minimum;
        public T maximum;
        public T defaultValue;
    }

    public class SDefs
    {
        public static readonly UInt32 dwDefaultTimeOutInMs = 15000;

        /// <summary>
        /// Each sentinel is the largest value its type can hold, for example 0x7FFF for Int16.
        /// </summary>
        public static readonly UInt32 INVALID_DWORD_VALUE = 0xFFFFFFFF;
        public static readonly UInt16 INVALID_WORD_VALUE = 0xFFFF;
        public static readonly Int16 INVALID_SHORT_VALUE = 0x7FFF;
        public static readonly byte INVALID_BYTE_VALUE = 0xff;
    }

    public class SVersionInfo
    {
        public UInt32 dwVersionMajor;
        public UInt32 dwVersionMinor;
        public UInt32 dwBasicInterfaceVersion;
        public UInt32 dwApplicationInterfaceVersion;
        public UInt32 dwVersionBuild;
    }
}
