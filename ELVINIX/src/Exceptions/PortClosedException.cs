/*
 * An exception type that carries only a caller-supplied message.
 */
using System;

namespace ELVINIX.Exceptions
{
    public class PortClosedException : Exception
    {
        public PortClosedException(String message)
            : base(message)
        {
        }
    }
}
