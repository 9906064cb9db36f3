/*
 * Exception for a failed connection to a named server; it keeps the name, puts it in the message
 * and can wrap the failure that caused it.
 */
using System;

namespace Witness.WitnessPresenter
{
    public class WitnessServerNotFoundException : ApplicationException
    {
        private string witnessServerName;
        public string WitnessServerName
        {
            get { return witnessServerName; }
        }

        public WitnessServerNotFoundException(Exception inner, string serverName)
            : base("Could not establish connection to witness server:" + serverName, inner)
        {
            witnessServerName = serverName;
        }
        public WitnessServerNotFoundException(string serverName) : this(null, serverName)
        {
        }
    }
}
