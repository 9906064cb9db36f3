/*
 * Exception for media that can't be reached: each constructor builds the message by appending the
 * given url to a fixed prefix, and one also keeps an inner exception.
 */
using System;
using DirectShowLib;

namespace DaldaRa
{
    public class ReachMediaFailedException : ApplicationException
    {
        public ReachMediaFailedException(string url)
            : base(string.Concat("Unable to reach media at location: ", url))
        {
        }

        public ReachMediaFailedException(string url, Exception innerException)
            : base(string.Concat("Unable to reach media at location: ", url), innerException)
        {
        }
    }
}
