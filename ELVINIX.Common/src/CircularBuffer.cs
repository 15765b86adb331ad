/*
 * A fixed-size byte ring that a producer fills with Add and a consumer drains one byte at a time
 * with GetByte, each side blocking on a BoolSem while it cannot go on. The read and write indices
 * wrap at the buffer size, and because equal indices can mean either empty or full, the _full flag
 * tells these two cases apart. Add copies as much as fits, then waits for space. GetByte waits
 * while the buffer is empty and wakes a waiting writer only once at least 128 bytes are free.
 * Running counts of bytes in and out are checked against Used, and any mismatch is logged.
 */
using System;
using ELVINIX.Common;

namespace ELVINIX.Common
{
  internal class CircularBuffer
  {
    internal class CircularBufferIndex
    {
      private readonly int _size;
      private int _index;

      public CircularBufferIndex(int Size)
      {
        _size = Size;
      }

      /// <summary>
      /// Returns a new index one step on, wrapping to 0 at Size (Size 4: 3 becomes 0). Because the
      /// index is a reference type, x++ yields the old object and stores the new one, so the old
      /// position is used for the access.
      /// </summary>
      public static CircularBufferIndex operator ++(CircularBufferIndex Index)
      {
        CircularBufferIndex tIndex = new CircularBufferIndex(Index.Size);

        tIndex.Index = Index.Index + 1;
        if (tIndex.Index >= Index.Size)
          tIndex.Index -= Index.Size;
        return (tIndex);
      }

      /// <summary>
      /// Compares positions only; the sizes are not checked.
      /// </summary>
      public static bool operator ==(CircularBufferIndex Index1, CircularBufferIndex Index2)
      {
        return ((Index1.Index == Index2.Index));
      }

      public static bool operator !=(CircularBufferIndex Index1, CircularBufferIndex Index2)
      {
        return ((Index1.Index != Index2.Index));
      }

      public override bool Equals(object inIndex)
      {
        CircularBufferIndex clIndex = (CircularBufferIndex) inIndex;
        return ((clIndex.Index == _index));
      }

      public override int GetHashCode()
      {
        return (_index);
      }

      public int Index
      {
        get { return (_index); }
        set { _index = value; }
      }

      public int Size
      {
        get { return (_size); }
      }
    }

    private readonly byte[] _buffer;
    private readonly int _size;
    private CircularBufferIndex _readIndex;
    private CircularBufferIndex _writeIndex;
    private bool _full;
    private readonly BoolSem notEmptySem = new BoolSem();
    private readonly BoolSem notFullSem = new BoolSem();
    private int bytesIn;
    private int bytesOut;

    private static readonly Logger logger = Logger.GetLogger(typeof (CircularBuffer));

    internal CircularBuffer(int size)
    {
      _buffer = new byte[size];
      _size = size;
      _readIndex = new CircularBufferIndex(size);
      _writeIndex = new CircularBufferIndex(size);
      notEmptySem.clear();
      notFullSem.set();
    }

    internal void Add(byte[] buffer, int count)
    {
      int remaining = count;
      while (remaining > 0)
      {
        // Clears the flag before testing _full, so a set() from GetByte that lands after the test
        // still releases the wait.
        notFullSem.clear();
        if (_full)
          notFullSem.wait();
        lock (_buffer.SyncRoot)
        {
          int available = Available();
          // Copies min(remaining, free); 300 bytes with 200 free copies 200 and then loops to wait
          // for space for the other 100.
          int segment = available >= remaining ? remaining : available;
          int offset = count - remaining;
          for (int i = 0; i < segment; i++)
            _buffer[(_writeIndex++).Index] = buffer[offset + i];
          bytesIn += segment;
          // Equal indices right after a write mean the ring has filled up; without the flag, Used
          // would report 0 here.
          if (_writeIndex == _readIndex)
            _full = true;
          // bytesIn minus bytesOut must always equal Used; any other result is only logged, and
          // the copy goes on.
          int delta = bytesIn - bytesOut - Used();
          if (delta != 0)
            logger.Error(bytesIn + " Bytes In, " + bytesOut + " Bytes Out, " + Used() + " Used");
          remaining -= segment;
        }
        notEmptySem.set();
      }
    }

    internal byte GetByte()
    {
      notEmptySem.clear();
      if (Used() == 0)
        notEmptySem.wait();

      lock (_buffer.SyncRoot)
      {
        byte data = _buffer[(_readIndex++).Index];
        _full = false;
        // A blocked writer is woken only once at least 128 bytes are free, so it resumes with room
        // for a larger chunk.
        if (!AlmostFull())
          notFullSem.set();
        bytesOut++;
        return (data);
      }
    }

    internal int Used()
    {
      lock (_buffer.SyncRoot)
      {
        // With size 10, write at 2 and read at 7, delta is -5 and Used returns 10 - 5 = 5.
        int delta = _writeIndex.Index - _readIndex.Index;
        if (_full)
          return (_size);
        if (delta >= 0)
          return (delta);
        return (_size + delta);
      }
    }

    internal int Available()
    {
      return (_size - Used());
    }

    internal bool AlmostFull()
    {
      if (Available() < 128)
        return (true);
      return (false);
    }
  }
}
