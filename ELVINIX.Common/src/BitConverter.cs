#region using directives

using System;

#endregion

namespace ELVINIX.Common
{
	/// <summary>Converts base data types to an array of bytes, and an array of bytes to base data types.</summary>
	/// <remarks>
	/// <para>This class allows <see cref="SByte">SByte</see>, <see cref="Byte">Byte</see>, <see cref="Char">,Char</see>,
	/// <see cref="Double">Double</see>, <see cref="Int16">Int16</see>, <see cref="Int32">Int32</see>,
	/// <see cref="Int64">Int64</see>, <see cref="Single">Single</see>, <see cref="UInt16">UInt16</see>,
	/// <see cref="UInt32">UInt32</see> and <see cref="UInt64">UInt64</see> to be converted to and from a 
	/// binary data.</para>
	/// <para>This class wraps the Microsoft.NET System.BitConverter class.  This wrapper
	/// allows the developer to specify specific little endian or specific big endien, (ie
	/// LittleEndian = true or LittleEndian = false.)</para>
	/// </remarks>
	public class BitConverter
	{
		#region Public Constructors

		/// <summary>Creates a new <see cref="BitConverter">BitConverter</see> instance.</summary>
		/// <param name="littleEndien">True for little endien byte ordering, false
		/// for big endien.</param>
		public BitConverter(bool littleEndien)
		{
			// _swap is true only when the requested order differs from the machine's native order.
			// On a little endian host, asking for big endian sets _swap; asking for little endian
			// leaves it false so native results pass through.
			_swap = System.BitConverter.IsLittleEndian?!littleEndien:littleEndien;
		}

		#endregion

		#region From Methods

		/// <summary>Converts its specified double-precision floating point number to an 64-bit signed
		/// integer representation. </summary>
		/// <param name="value">The value.</param>
		/// <returns>A 64-bit signed integer whose value is equivalent to value.</returns>
		public long DoubleToInt64Bits(double value)
		{
			// Reinterprets the bits within a register without going through bytes, so the chosen
			// byte order plays no part here.
			return System.BitConverter.DoubleToInt64Bits(value);
		}

		#endregion

		#region To Methods

		/// <summary>Converts the specified Boolean to its byte array representation.</summary>
		/// <param name="value">The value.</param>
		/// <returns>A byte array with length 1.</returns>
		public byte[] GetBytes(bool value)
		{
			if(!_swap)
			{
				return System.BitConverter.GetBytes(value);
			}
			else
			{
				// Reversing a one byte array leaves it unchanged, so both branches give the same
				// result; the branch only keeps this method's shape the same as the other
				// overloads.
				return reverse(System.BitConverter.GetBytes(value));
			}
		}

		/// <summary>Converts the specified Char value to its byte array representation.</summary>
		/// <param name="value">The value.</param>
		/// <returns>An array of bytes with length 2.</returns>
		public byte[] GetBytes(char value)
		{
			if(!_swap)
			{
				return System.BitConverter.GetBytes(value);
			}
			else
			{
				return reverse(System.BitConverter.GetBytes(value));
			}
		}

		/// <summary>Converts the specified double-precision floating point number to its byte array
		/// representation.</summary>
		/// <param name="value">The value.</param>
		/// <returns>An array of bytes with length 8.</returns>
		public byte[] GetBytes(double value)
		{
			if(!_swap)
			{
				return System.BitConverter.GetBytes(value);
			}
			else
			{
				return reverse(System.BitConverter.GetBytes(value));
			}
		}

		/// <summary>Returns the specified single-precision floating point value as a byte array.</summary>
		/// <param name="value">The value.</param>
		/// <returns>An array of bytes with length 4.</returns>
		public byte[] GetBytes(float value)
		{
			if(!_swap)
			{
				return System.BitConverter.GetBytes(value);
			}
			else
			{
				return reverse(System.BitConverter.GetBytes(value));
			}
		}

		/// <summary>Returns the specified 32-bit signed integer value as a byte array.</summary>
		/// <param name="value">The value.</param>
		/// <returns>An array of bytes with length 4</returns>
		public byte[] GetBytes(int value)
		{
			if(!_swap)
			{
				return System.BitConverter.GetBytes(value);
			}
			else
			{
				return reverse(System.BitConverter.GetBytes(value));
			}
		}

		/// <summary>Returns the specified 64-bit signed integer value as a byte array.</summary>
		/// <param name="value">The value.</param>
		/// <returns>An array of bytes with length 8</returns>
		public byte[] GetBytes(long value)
		{
			if(!_swap)
			{
				return System.BitConverter.GetBytes(value);
			}
			else
			{
				return reverse(System.BitConverter.GetBytes(value));
			}
		}

		/// <summary>Returns the specified 16-bit signed integer value as a byte array.</summary>
		/// <param name="value">The value.</param>
		/// <returns>An array of bytes with length 2.</returns>
		public byte[] GetBytes(short value)
		{
			if(!_swap)
			{
				return System.BitConverter.GetBytes(value);
			}
			else
			{
				return reverse(System.BitConverter.GetBytes(value));
			}
		}

		/// <summary>Returns the specified 32-bit unsigned integer value as a byte array.</summary>
		/// <param name="value">The value.</param>
		/// <returns>An array of bytes with length 4.</returns>
		[CLSCompliant(false)]
		public byte[] GetBytes(uint value)
		{
			if(!_swap)
			{
				return System.BitConverter.GetBytes(value);
			}
			else
			{
				return reverse(System.BitConverter.GetBytes(value));
			}
		}

		/// <summary>Returns the specified 64-bit unsigned integer value as a byte array.</summary>
		/// <param name="value">The value.</param>
		/// <returns>An array of bytes with length 8.</returns>
		[CLSCompliant(false)]
		public byte[] GetBytes(ulong value)
		{
			if(!_swap)
			{
				return System.BitConverter.GetBytes(value);
			}
			else
			{
				return reverse(System.BitConverter.GetBytes(value));
			}
		}

		/// <summary>Returns the specified 16-bit unsigned integer value as a byte array.</summary>
		/// <param name="value">The value.</param>
		/// <returns>An array of bytes with length 2.</returns>
		[CLSCompliant(false)]
		public byte[] GetBytes(ushort value)
		{
			if(!_swap)
			{
				return System.BitConverter.GetBytes(value);
			}
			else
			{
				return reverse(System.BitConverter.GetBytes(value));
			}
		}

		/// <summary>Converts a 64-bit signed integer to a double-precision floating pointber with the same
		/// binary representation.</summary>
		/// <param name="value">The value.</param>
		/// <returns>A double-precision floating point whose value is equivalent to value.</returns>
		public double Int64BitsToDouble(long value)
		{
			// Bit reinterpretation only; the byte order setting plays no part.
			return System.BitConverter.Int64BitsToDouble(value);
		}

		/// <summary>Converts the byte at the specified position to a Boolean.</summary>
		/// <param name="value">The bytes.</param>
		/// <param name="startIndex">The starting position within value.</param>
		/// <returns>True if the byte is nonzero; otherwise false.</returns>
		public bool ToBoolean(byte[] value, int startIndex)
		{
			// A bool is a single byte, so byte order does not matter here and no swap is applied.
			return System.BitConverter.ToBoolean(value, startIndex);
		}

		/// <summary>Converts the byte at the specified position to a signed byte.</summary>
		/// <param name="value">The bytes.</param>
		/// <param name="startIndex">The starting position within value.</param>
		/// <returns>A signed byte.</returns>
		[CLSCompliant(false)]
		public sbyte ToSByte(byte[] value, int startIndex)
		{
			// A single byte has no byte order; the cast reinterprets values 128..255 as -128..-1,
			// for example 0xFF gives -1.
			return (sbyte)value[startIndex];
		}

		/// <summary>Returns the byte at the specified position.</summary>
		/// <param name="value">The bytes.</param>
		/// <param name="startIndex">The starting position within value.</param>
		/// <returns>A byte.</returns>
		public byte ToUByte(byte[] value, int startIndex)
		{
			// Single byte, so no swap is needed.
			return value[startIndex];
		}

		/// <summary>Converts two bytes at the specified position to a Char.</summary>
		/// <param name="value">The bytes.</param>
		/// <param name="startIndex">The starting position within value.</param>
		/// <returns>A Char formed by two bytes.</returns>
		public char ToChar(byte[] value, int startIndex)
		{
			if(!_swap)
			{
				return System.BitConverter.ToChar(value, startIndex);
			}
			else
			{
				// The reversed copy holds only the two bytes of the char, so the conversion reads
				// from offset 0 of the copy rather than startIndex of the original.
				return System.BitConverter.ToChar(
					reverse(value, startIndex, sizeof(Char)), 0);
			}
		}

		/// <summary>Converts eight bytes at the specified position to a Double.</summary>
		/// <param name="value">The bytes.</param>
		/// <param name="startIndex">The starting position within value.</param>
		/// <returns>A Double formed by eight bytes.</returns>
		public double ToDouble(byte[] value, int startIndex)
		{
			if(!_swap)
			{
				return System.BitConverter.ToDouble(value, startIndex);
			}
			else
			{
				// The eight bytes are copied and reversed before decoding, so value itself is left
				// untouched.
				return System.BitConverter.ToDouble(
					reverse(value, startIndex, sizeof(Double)), 0);
			}
		}

		/// <summary>Converts two bytes at the specified position to an Int16.</summary>
		/// <param name="value">The bytes.</param>
		/// <param name="startIndex">The starting position within value.</param>
		/// <returns>An Int16 formed by two bytes.</returns>
		public short ToInt16(byte[] value, int startIndex)
		{
			if(!_swap)
			{
				return System.BitConverter.ToInt16(value, startIndex);
			}
			else
			{
				return System.BitConverter.ToInt16(
					reverse(value, startIndex, sizeof(Int16)), 0);
			}
		}

		/// <summary>Converts four bytes at the specified position to an Int32.</summary>
		/// <param name="value">The bytes.</param>
		/// <param name="startIndex">The starting position within value.</param>
		/// <returns>An Int32 formed by four bytes.</returns>
		public int ToInt32(byte[] value, int startIndex)
		{
			if(!_swap)
			{
				return System.BitConverter.ToInt32(value, startIndex);
			}
			else
			{
				return System.BitConverter.ToInt32(
					reverse(value, startIndex, sizeof(Int32)), 0);
			}
		}

		/// <summary>Converts eight bytes at the specified position to an Int64.</summary>
		/// <param name="value">The bytes.</param>
		/// <param name="startIndex">The starting position within value.</param>
		/// <returns>An Int64 formed by eight bytes.</returns>
		public long ToInt64(byte[] value, int startIndex)
		{
			if(!_swap)
			{
				return System.BitConverter.ToInt64(value, startIndex);
			}
			else
			{
				return System.BitConverter.ToInt64(
					reverse(value, startIndex, sizeof(Int64)), 0);
			}
		}

		/// <summary>Converts four bytes at the specified position to a Single.</summary>
		/// <param name="value">The bytes.</param>
		/// <param name="startIndex">The starting position within value.</param>
		/// <returns>A Single formed by four bytes.</returns>
		public float ToSingle(byte[] value, int startIndex)
		{
			if(!_swap)
			{
				return System.BitConverter.ToSingle(value, startIndex);
			}
			else
			{
				return System.BitConverter.ToSingle(
					reverse(value, startIndex, sizeof(Single)), 0);
			}
		}

		/// <summary>Returns a String representing value in 8-bit groups separated by dashes.</summary>
		/// <returns>The hex-encoded representation of value.</returns>
		public string ToString(byte[] value)
		{
			if(!_swap)
			{
				return System.BitConverter.ToString(value);
			}
			else
			{
				// The whole array is reversed as one block, so a buffer holding several values is
				// shown in reverse order across value boundaries, not swapped value by value.
				return System.BitConverter.ToString(reverse(value));
			}
		}

		/// <summary>Returns a String representing value in 8-bit groups separated by dashes.</summary>
		/// <returns>The hex-encoded representation of value.</returns>
		public string ToString(byte[] value, int startIndex)
		{
			if(!_swap)
			{
				return System.BitConverter.ToString(value, startIndex);
			}
			else
			{
				// Reverses the whole tail from startIndex to the end, so the string shows those
				// bytes last to first, not per value. For {01,02,03} with startIndex 1 the result
				// is "03-02".
				return System.BitConverter.ToString(reverse(value, startIndex,
					value.Length - startIndex));
			}
		}

		/// <summary>Returns a String representing value in 8-bit groups separated by dashes.</summary>
		/// <returns>The hex-encoded representation of value.</returns>
		public string ToString(byte[] value, int startIndex, int length)
		{
			if(!_swap)
			{
				return System.BitConverter.ToString(value, startIndex, length);
			}
			else
			{
				// The reversed copy is exactly length bytes long, so it is formatted from offset 0
				// with the same length. A start and length that run past the end of value throw
				// from reverse before any formatting takes place.
				return System.BitConverter.ToString(reverse(value, startIndex, length), 0, length);
			}
		}

		/// <summary>Converts two bytes at the specified position to a UInt16.</summary>
		/// <param name="value">The bytes.</param>
		/// <param name="startIndex">The starting position within value.</param>
		/// <returns>A UInt16 formed by two bytes.</returns>
		[CLSCompliant(false)]
		public ushort ToUInt16(byte[] value, int startIndex)
		{
			if(!_swap)
			{
				return System.BitConverter.ToUInt16(value, startIndex);
			}
			else
			{
				return System.BitConverter.ToUInt16(
					reverse(value, startIndex, sizeof(UInt16)), 0);
			}
		}

		/// <summary>Converts four bytes at the specified position to a UInt32.</summary>
		/// <param name="value">The bytes.</param>
		/// <param name="startIndex">The starting position within value.</param>
		/// <returns>A UInt32 formed by four bytes.</returns>
		[CLSCompliant(false)]
		public uint ToUInt32(byte[] value, int startIndex)
		{
			if(!_swap)
			{
				return System.BitConverter.ToUInt32(value, startIndex);
			}
			else
			{
				return System.BitConverter.ToUInt32(
					reverse(value, startIndex, sizeof(UInt32)), 0);
			}
		}

		/// <summary>Converts eight bytes at the specified position to a UInt64.</summary>
		/// <param name="value">The bytes.</param>
		/// <param name="startIndex">The starting position within value.</param>
		/// <returns>A UInt64 formed by eight bytes.</returns>
		[CLSCompliant(false)]
		public ulong ToUInt64(byte[] value, int startIndex)
		{
			if(!_swap)
			{
				return System.BitConverter.ToUInt64(value, startIndex);
			}
			else
			{
				return System.BitConverter.ToUInt64(
					reverse(value, startIndex, sizeof(UInt64)), 0);
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Reverses the entire array into a new copy. An empty array gives an empty array.
		/// </summary>
		private static byte[] reverse(byte[] input)
		{
			return reverse(input, 0, input.Length);
		}

		/// <summary>
		/// Builds a new array of exactly size bytes, holding input[start .. start+size-1] in
		/// reverse order; the input is never modified. Example: input {A,B,C,D,E}, start 1, size 3
		/// gives {D,C,B}. The caller must ensure start+size does not exceed input.Length, or
		/// indexing throws IndexOutOfRangeException.
		/// </summary>
		private static byte[] reverse(byte[] input, int start, int size)
		{
			byte[] outType = new byte[size];

			for(int i=0; i<size; i++)
			{
				outType[i] = input[start + size - i-1];
			}

			return outType;
		}

		#endregion

		#region Private Fields

		/// <summary>
		/// Fixed at construction, so every call on one instance uses the same byte order.
		/// </summary>
		private readonly bool _swap;

		#endregion
	}
}
