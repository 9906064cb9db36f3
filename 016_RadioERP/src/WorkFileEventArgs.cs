/*
 * Carries the WorkFileControl an event concerns, plus a Cancel flag for handlers.
 */
namespace Radio_ERP
{
    using System;

    public class WorkFileEventArgs : EventArgs
    {
        public bool Cancel;
        public WorkFileControl wfc;

        public WorkFileEventArgs(WorkFileControl _wfc)
        {
            this.wfc = _wfc;
        }
    }
}
