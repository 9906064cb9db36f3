/*
 * Exception type for wave formats that cannot be used, carrying a message and optionally an inner
 * cause.
 */
using System;

namespace DaldaRa
{
    public class InvalidWaveFormatException : ApplicationException
    {
        public InvalidWaveFormatException(string message) : base(message) { }

        public InvalidWaveFormatException(string message, Exception innerex) : base(message, innerex) { }
    }
}
