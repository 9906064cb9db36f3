using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Runtime.Remoting;

namespace Playout.Kernel
{
    /// <summary>
    /// Copies bytes from sourcestream to destinationstream, saves time and effort for main application.
    /// </summary>
    public static class FileCopier
    {
        /// <summary>
        /// Thread in which copying takes place.
        /// </summary>
        private static Thread copierThread;

        /// <summary>
        /// Thread awakes when a file is added to queue.
        /// </summary>
        private static AutoResetEvent autoResetEvent;

        /// <summary>
        /// Queue that holds FIFO copy requests.
        /// </summary>
        private static Queue<FileCopyItem> queue;

        /// <summary>
        /// Buffer of bytes to be copied per time.
        /// </summary>
        private static int copyBufferLength;

        /// <summary>
        /// Starts the single worker when the class is first used. As a background thread it does
        /// not keep the process alive, so copies still queued at exit are not carried out.
        /// </summary>
        static FileCopier()
        {
            autoResetEvent = new AutoResetEvent(false);
            queue = new Queue<FileCopyItem>();
            // 100 KB per chunk, that is 102400 bytes.
            copyBufferLength = 1024 * 100;
            copierThread = new Thread(CopierActions);
            copierThread.IsBackground = true;
            copierThread.Priority = System.Threading.ThreadPriority.BelowNormal;
            copierThread.Start();
        }

        /// <summary>
        /// Contains copy algorithm
        /// </summary>
        private static void CopierActions()
        {
            #region Declerations
            Stopwatch watch = new Stopwatch();
            #endregion

            while (true)
            {
                #region Initialising redundant variables
                byte[] buffer;
                int totalReadBytes;
                long fileSize;
                #endregion

                buffer = new byte[copyBufferLength];
                // Re-checks the count because the event may still be set from an item that was
                // already handled.
                while (queue.Count == 0)
                {
                    autoResetEvent.WaitOne();
                }
                totalReadBytes = 0;
                fileSize = 0;
                Thread.Sleep(1500); //Async operation's delay

                #region Getting properties of source stream
                // The item stays at the head of the queue while it is copied. It is removed only
                // in the finally block.
                FileCopyItem copyItem = queue.Peek();
                string sourceName;
                try
                {
                    sourceName = copyItem.source.Name;
                    fileSize = copyItem.source.Length;
                }
                catch (Exception exp)
                {
                    FileSystemMediator.Trace.Error("File copier:Could not reach source stream.", exp);
                    lock (queue) queue.Dequeue();
                    try { copyItem.destination.Close(); } catch { }
                    continue;
                }
                #endregion

                #region Getting properties of destination stream
                try
                {
                    string destinationName = copyItem.destination.Name;
                }
                catch (Exception exp)
                {
                    FileSystemMediator.Trace.Error("FileCopier:File copier:Could not reach destination stream.", exp);
                    lock (queue) queue.Dequeue();
                    try { copyItem.source.Close(); } catch { }
                    continue;
                }
                #endregion

                #region Actual copying is taking place
                try
                {
                    watch.Reset();
                    watch.Start();
                    while ((totalReadBytes = copyItem.source.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        // Throttles the copy. A 100 MB file takes 1024 chunks, so the copy spends
                        // at least about 5 s sleeping.
                        Thread.Sleep(5);
                        copyItem.destination.Write(buffer, 0, totalReadBytes);
                    }
                    watch.Stop();
                }
                catch (Exception exp)
                {
                    FileSystemMediator.Trace.Error("FileCopier:Error occured during copying at index:{0}, Sourcefile:{1}", exp, totalReadBytes, sourceName);
                    continue;
                }
                finally
                {
                    // Runs on both success and failure. It dequeues the item and closes both
                    // streams, and errors from Close are ignored.
                    lock (queue)
                    {
                        queue.Dequeue();
                    }
                    try
                    {
                        copyItem.destination.Close();
                    }
                    catch { }
                    try
                    {
                        copyItem.source.Close();
                    }
                    catch { }
                }
                #endregion

                // Reached only when the copy loop finished without an exception.
                FileSystemMediator.Trace.Information("FileCopier:File copy of successful in, size:{0},duration:{1}, source:{2}",
                    fileSize, watch.Elapsed, sourceName);
            }
        }

        /// <summary>
        /// Adds a copy request to queue
        /// </summary>
        /// <param name="source">Source</param>
        /// <param name="destination">Destination</param>
        public static void AddToCopyQueue(FileStream source, FileStream destination)
        {
            // The copier closes both streams when it is done, so the caller must not use them
            // after handing them over.
            lock (queue)
            {
                #region Adding to queue
                queue.Enqueue(new FileCopyItem(source, destination));
                autoResetEvent.Set();
                #endregion

                #region Tracing
                // Used only to label the trace entry as remote or local.
                bool sourceIsRemote = RemotingServices.IsTransparentProxy(source);
                bool destinationIsRemote = RemotingServices.IsTransparentProxy(destination);
                FileSystemMediator.Trace.Information("FileCopier:Item Added to Copy queue:SourceFile:({2}){0},DestinationFile:({3}){1},",
                    source.Name, destination.Name, sourceIsRemote ? "Remote" : "Local", destinationIsRemote ? "Remote" : "Local");
                #endregion
            }
        }

        /// <summary>
        /// Private struct that represents request.
        /// </summary>
        private struct FileCopyItem
        {
            public FileStream source;
            public FileStream destination;

            public FileCopyItem(FileStream source, FileStream destination)
            {
                this.source = source;
                this.destination = destination;
            }
        }
    }
}
