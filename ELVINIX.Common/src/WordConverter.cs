/*
 * Reads typed values in order from a list of 32-bit words by placing the words into an overlaid
 * struct and reading them back as float, int or double. A cursor moves forward by one word for
 * each float or int and by two for each double, and it never moves back.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ELVINIX.Common
{
  public class WordConverter
  {
    private int _arrayIndex;
    private readonly List<uint> _wordArray;

    [StructLayout(LayoutKind.Explicit)]
    protected struct WordStruct
    {
      [FieldOffset(0)]internal uint w1;
      [FieldOffset(4)]internal uint w2;
      /// <summary>
      /// The double covers both words; on a little-endian platform, w1 holds its low 32 bits and w2
      /// its high 32 bits.
      /// </summary>
      [FieldOffset(0)]internal double doubleValue;
      [FieldOffset(0)]internal float floatValue;
      [FieldOffset(0)]internal int intValue;
    }

    private WordStruct _wordStruct;

    public WordConverter(List<uint> wordArray)
    {
      _wordArray = wordArray;
    }

    public float getFloat()
    {
      _wordStruct.w1 = _wordArray[_arrayIndex++];
      return (_wordStruct.floatValue);
    }

    public int getInt()
    {
      _wordStruct.w1 = _wordArray[_arrayIndex++];
      return (_wordStruct.intValue);
    }

    public double getDouble()
    {
      _wordStruct.w1 = _wordArray[_arrayIndex++];
      // The first word read becomes the low half of the double and the second the high half.
      _wordStruct.w2 = _wordArray[_arrayIndex++];
      return (_wordStruct.doubleValue);
    }

    public bool isMoreData()
    {
      // True while at least one word is left, even though getDouble needs two.
      return (_arrayIndex < _wordArray.Count);
    }
  }
}
