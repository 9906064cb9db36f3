/*
 * Exception type for media that cannot be reached, carrying a message and optionally an inner
 * cause.
 */
using System;

namespace DaldaRa
{
    public  class NotReachableMediaException : ApplicationException
    {
        public NotReachableMediaException(string message) : base(message) { }

        public NotReachableMediaException(string message, Exception innerex) : base(message, innerex) { }
    }
}
