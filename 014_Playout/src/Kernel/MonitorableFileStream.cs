using System;
using System.IO;

namespace Playout.Kernel
{
    /// <summary>
    /// Monitors read/write transaction and manages a FileCopyProgressMonitor.
    /// </summary>
    public class MonitorableFileStream : FileStream
    {
        /// <summary>
        /// Monitor instance to hold progress information.
        /// </summary>
        private FileCopyProgressMonitor monitor;

        /// <summary>
        /// Gets the monitor instance.
        /// </summary>
        public FileCopyProgressMonitor Monitor
        {
            get
            {
                return monitor;
            }
        }

        public MonitorableFileStream(string path, FileMode mode, FileAccess access)
            :base(path,mode,access)
        {
            // Only Read or Write access is accepted. ReadWrite throws because one monitor tracks a
            // single direction.
            TransactionType transactionType = TransactionType.Read;
            switch(access)
            {
                case FileAccess.Read:
                    transactionType = TransactionType.Read;
                    break;
                case FileAccess.Write:
                    transactionType = TransactionType.Write;
                    break;
                case FileAccess.ReadWrite:
                    throw new InvalidOperationException();
            }
            // The monitor's total is the file length at the moment of opening.
            this.monitor = new FileCopyProgressMonitor(path, this.Length, transactionType);
        }

        public override int Read(byte[] array, int offset, int count)
        {
            try
            {
                int readCount = base.Read(array, offset, count);
                this.monitor.CurrentProgress += readCount;
                return readCount;
            }
            catch(Exception exp)
            {
                this.monitor.ErrorHasOccured(exp);
                FileSystemMediator.Trace.Error("Monitorable Filestream:Error occured while trying to Read stream:{0}",exp,this.Name);
                // Read errors are reported to the monitor and swallowed. Returning 0 makes a read
                // loop such as FileCopier's stop as if at end of file.
                return 0;
            }
        }

        public override void Write(byte[] array, int offset, int count)
        {
            try
            {
                base.Write(array, offset, count);
                // Progress advances only after a successful write. A failed write is reported and
                // not rethrown.
                this.monitor.CurrentProgress += count;
            }
            catch (Exception exp)
            {
                FileSystemMediator.Trace.Error("Monitorable Filestream:Error occured while trying to Write in stream:{0}", exp, this.Name);
                this.monitor.ErrorHasOccured(exp);
            }
        }

        public override void Close()
        {
            // The stream is closed before the monitor is disposed and marked completed.
            base.Close();
            this.monitor.Dispose();
            this.monitor.IsTransactionCompleted = true;
            FileSystemMediator.Trace.Verbose("Monitorable Filestream closed:{0}",this.Name);
        }   
    }   
}
