/*
 * Holds the status and progress values that accompany an FTP event in one mutable object. The
 * constructor gives every string field an empty value and sets the counters to zero, and the
 * properties read and write those fields with no checks.
 */
using Zallavia.Network.FTP;
using System;

namespace Zallavia.Network.FTP
{
    public class FTPEventArgs : EventArgs
    {
        private string message;
        private Int32 timeElapsed;
        private Int32 totalBytes;
        private Int32 transfered;
        private string functionName;
        /// <summary>
        /// Data is not set by the constructor, so it stays null until assigned, and Started stays
        /// false.
        /// </summary>
        private object data;
        private bool started;
        private string ftpfile;

        public FTPEventArgs()
        {
            message = string.Empty;
            functionName = string.Empty;
            totalBytes = 0;
            transfered = 0;
            timeElapsed = 0;
            ftpfile = string.Empty;
        }

        public string Message { get { return message; } set { message = value; } }
        public Int32 TimeElapsed { get { return timeElapsed; } set { timeElapsed = value; } }
        public Int32 TotalBytes { get { return totalBytes; } set { totalBytes = value; } }
        /// <summary>
        /// Transfered and TotalBytes are separate 32-bit signed values; nothing here keeps
        /// Transfered within TotalBytes.
        /// </summary>
        public Int32 Transfered { get { return transfered; } set { transfered = value; } }
        public string FunctionName { get { return functionName; } set { functionName = value; } }
        public object Data { get { return data; } set { data = value; } }
        public bool Started { get { return started; } set { started = value; } }
        public string FTPFile { get { return ftpfile; } set { ftpfile = value; } }
    }
}
