using System.Threading;

namespace ELVINIX.Common
{
  internal class Sem
  {
  }

  /// <summary>
  /// Binary signal on a semaphore with maximum count 1. _isSet guards Release, which would throw
  /// once the count is already 1.
  /// </summary>
  public class BoolSem
  {
    private readonly Semaphore _sem = new Semaphore(0, 1);
    private bool _isSet;


    public void set()
    {
      lock (_sem)
      {
        if (!_isSet)
        {
          _sem.Release();
          _isSet = true;
        }
      }
    }

    public void clear()
    {
      lock (_sem)
      {
        if (_isSet)
        {
          _isSet = false;
          // WaitOne(0) takes the count back without blocking.
          _sem.WaitOne(0);
        }
      }
    }

    /// <summary>
    /// Runs outside the lock, so set() can proceed while this blocks.
    /// </summary>
    public void wait()
    {
      if (!_isSet)
      {
        _sem.WaitOne();
        handBack();
      }
    }

    public bool wait(int timeout)
    {
      if (_isSet)
        return (true);
      if (!_sem.WaitOne(timeout))
        return (false);
      handBack();
      return (true);
    }

    /// <summary>
    /// A waiter woken by set() takes the single count; it is handed back while the flag stays set,
    /// so other waiters wake too.
    /// </summary>
    private void handBack()
    {
      lock (_sem)
      {
        if (_isSet)
        {
          _sem.WaitOne(0);
          _sem.Release();
        }
      }
    }
  }
}
