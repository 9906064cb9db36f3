using System;

namespace Galrovel.Common.Dialogs
{
    /// <summary>
    /// Asks the host to close the program; ExitConfirmed tells whether the user has already agreed.
    /// </summary>
    public class ExitRequestedEventArgs : EventArgs
    {
        public bool ExitConfirmed { get; set; }
    }
}
