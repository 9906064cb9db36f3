/*
 * A fixed-size byte ring used as a Stream between a writing thread and a reading thread: Write
 * waits for room and Read waits for the asked-for bytes, either on two AutoResetEvents or by
 * sleeping in a loop. availableBytesToRead is moved with Interlocked and wakes the other side once
 * it meets the size that side published. Notification handles mark ring positions: Read locks the
 * marks it crosses in CheckNotify and fires and drops them in RaiseNotifies, while a mark held by
 * LockNotificationHandle stops the read there. SkipBytes only records a request, which the next
 * Read applies through ProcessSkip before counting data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace XStreams
{
    public class CircularBuffer : Stream
    {
        /// <summary>
        /// Storage for the ring; its size is fixed by the constructor and is what Length reports.
        /// </summary>
        byte[] internalBuffer;
        int readHead;
        int writeHead;
        /// <summary>
        /// readHead and writeHead are equal both when the ring is empty and when it is full, so
        /// this count is what tells the two apart; Write raises it, while Read, skips and undos
        /// lower it.
        /// </summary>
        int availableBytesToRead;

        /// <summary>
        /// Once true, Write throws and Read hands back what is left without waiting, then returns
        /// 0.
        /// </summary>
        bool hasDataWriteFinished;
        /// <summary>
        /// The field starts at 0, which is WaitForEventThread, so events are used unless
        /// BusyWaiting is set.
        /// </summary>
        SynchronizationMode synchronizationMode;
        /// <summary>
        /// When true, Read returns what is there instead of waiting for the full size.
        /// </summary>
        bool nonConfiningReaderThread;
        /// <summary>
        /// When true, Write takes only as many bytes as there is room for instead of waiting.
        /// </summary>
        bool nonConfiningWriterThread;

        // sleep interval when in busy waiting synchronization mode.
        int readerBusyWaitingSleepDuration = 50;
        /// <summary>
        /// Both values are milliseconds for Thread.Sleep; 0 makes the busy-waiting loop spin
        /// without sleeping.
        /// </summary>
        int writerBusyWaitingSleepDuration = 50;

        // these variables are used by the writer/reader to determine, when availableBytesToRead is changed,
        // whether they should call AutoResetEvent.Set
        volatile int requiredSpaceByWriterThread = -1;
        /// <summary>
        /// -1 means nobody is waiting. A waiting thread stores its size here before WaitOne and
        /// puts -1 back afterwards; for example, a reader waiting for 100 bytes with 40 held is
        /// woken by the write that brings the count to 100.
        /// </summary>
        volatile int requiredSpaceByReaderThread = -1;

        /// <summary>
        /// An AutoResetEvent stays signalled after a Set that found no waiter, so the next WaitOne
        /// returns at once and the loop around it counts again.
        /// </summary>
        AutoResetEvent writeLocker = new AutoResetEvent(false);
        AutoResetEvent readLocker = new AutoResetEvent(false);

        /// <summary>
        /// Handles not yet fired; they are added and removed only under
        /// notificationCollectionModifyLock.
        /// </summary>
        List<InternalCircularBufferNotification> notifications =
            new List<InternalCircularBufferNotification>();

        /// <summary>
        /// Set by ReleaseReaderThread. Read clears it after taking its locks, so a release made
        /// earlier doesn't end that Read.
        /// </summary>
        bool releaseReaderThread;

        // the following variables are used by the tracking buffer data. when the reader thread tries to
        // read data, these should take effect on its thread.
        bool releaseWriterThread;
        /// <summary>
        /// writeHead as captured when a skip was asked for; ProcessSkip measures the bytes to leave
        /// back from here, not from the current writeHead.
        /// </summary>
        volatile int writeHeadPositionOnSkipRequest;
        /// <summary>
        /// -1 means no skip is pending.
        /// </summary>
        volatile int bytesRequestedToBeLeftAfterSkip = -1;
        object notificationCollectionModifyLock = new object();

        // The atomic bool lock: If you want to do read while writing;
        int undoBytesLock;

        // the following variables are used to let the writer thread invoke callback from its own thread.
        volatile Action<object> callByBlockedWriterThreadCallback;
        /// <summary>
        /// Set by CallByBlockedWriterThread and run once by Write on its own thread when it finds
        /// too little room; a second call made before that replaces the first.
        /// </summary>
        volatile object writerThreadCallbackParameter;

        // the followings are used by the streaming.
        int localAvailableBytesToRead;
        /// <summary>
        /// w, r and n are CheckNotify's copies of writeHead, the end of the planned read, and a
        /// mark's position.
        /// </summary>
        int w;
        int r;
        int n;
        /// <summary>
        /// sizeRead and totalRead are the running counts of ReadFromStreamToBuffer.
        /// </summary>
        int sizeRead;
        int totalRead;
        /// <summary>
        /// A 0/1 spin flag held while a skip request is stored or applied, so ProcessSkip never
        /// sees half of one.
        /// </summary>
        int isProcessingSkip;

        // the mutex variable for thread safe manner of some streaming operations.
        object resetLock = new object();

        /// <summary>
        /// Raised on the thread running Read, while notificationCollectionModifyLock is held, once
        /// for each mark that fires.
        /// </summary>
        public event EventHandler<NotificationEventArgs> Notify;

        public CircularBuffer(long bufferSize)
        {
            // bufferSize is the capacity; all three counters start at 0, the empty state.
            this.internalBuffer = new byte[bufferSize];
            this.readHead = this.writeHead = this.availableBytesToRead = 0;
        }

        public bool NonConfiningWriterThread
        {
            get { return nonConfiningWriterThread; }
            set { nonConfiningWriterThread = value; }
        }

        public bool NonConfiningReaderThread
        {
            get { return nonConfiningReaderThread; }
            set { nonConfiningReaderThread = value; }
        }

        public int ReaderBusyWaitingSleepDuration
        {
            get { return readerBusyWaitingSleepDuration; }
            set { readerBusyWaitingSleepDuration = value; }
        }

        public int WriterBusyWaitingSleepDuration
        {
            get { return writerBusyWaitingSleepDuration; }
            set { writerBusyWaitingSleepDuration = value; }
        }

        public SynchronizationMode SynchronizationMode
        {
            set { this.synchronizationMode = value; }
            get { return this.synchronizationMode; }
        }

        public bool HasWriteDataFinished
        {
            get { return hasDataWriteFinished; }
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        /// <summary>
        /// Returns the capacity, not the readable count; AvailableBytesToRead gives that.
        /// </summary>
        public override long Length
        {
            get { return this.internalBuffer.Length; }
        }

        public override long Position
        {
            get { return readHead; }
            // Setting it moves readHead only; availableBytesToRead stays as it was.
            set { readHead = (int)value; }
        }

        public byte[] InternalBuffer
        {
            // Returns the live ring array itself, not a copy.
            get { return internalBuffer; }
        }

        /// <summary>
        /// AvailableBytesToRead property reports how many bytes are available to read.
        /// </summary>
        public int AvailableBytesToRead
        {
            get { return availableBytesToRead; }
        }

        /// <summary>
        /// Add a notification handle in the point of that the total of notifyOffset
        /// bytes is behind the last written byte
        /// </summary>
        public CircularBufferNotificationHandle SetNotification(int notifyOffset, object userData)
        {
            // The offset must lie within the unread bytes, from 0 to availableBytesToRead, so the
            // mark falls between readHead and writeHead.
            if (notifyOffset < 0)
            {
                throw new ArgumentException("Argument cannot be negative.", "byteOffsetsBeforeLastWrittenByte");
            }

            if (notifyOffset > availableBytesToRead)
            {
                throw new ArgumentException("Cannot set notification to this position", "byteOffsetsBeforeLastWrittenByte");
            }

            lock (notificationCollectionModifyLock)
            {
                // create new notification handle with the current position of the write head and with the required
                // number of bytes already written to the buffer.
                int notificationPos = writeHead - notifyOffset;

                // Wraps the mark back into the ring: with capacity 100, writeHead 10 and offset
                // 30, the position is -20, so the mark lands at 80.
                if (notificationPos < 0)
                {
                    notificationPos += internalBuffer.Length;
                }

                // HandlePos keeps writeHead as it is now, for use by SkipBytes(handle, ...);
                // NotificationPos is the marked index.
                InternalCircularBufferNotification circularHandle = 
                    new InternalCircularBufferNotification(writeHead, notificationPos, userData);

                notifications.Add(circularHandle);
                return circularHandle;
            }

        }

        public CircularBufferNotificationHandle SetNotification(int notifyOffset)
        {
            // No user data is given, so the handle's UserData is null.
            return SetNotification(notifyOffset, null);
        }

        public bool RemoveNotification(CircularBufferNotificationHandle handle)
        {
            lock (notificationCollectionModifyLock)
            {
                InternalCircularBufferNotification internalHandle =
                    (InternalCircularBufferNotification)handle;

                // The handle is disposed before Remove, so even a handle not in the list ends up
                // disposed; the return value says whether it was listed.
                internalHandle.Dispose();
                return notifications.Remove(internalHandle);
            }
        }

        public void ClearNotifications()
        {
            lock (notificationCollectionModifyLock)
            {
                // Every listed handle is disposed, then the list is emptied; Reset relies on this.
                foreach (InternalCircularBufferNotification internalHandle in notifications)
                {
                    internalHandle.Dispose();
                }
                notifications.Clear();
            }
        }

        /// <summary>
        /// Do not call this function while reading/skipping.
        /// </summary>
        public bool LockNotificationHandle(CircularBufferNotificationHandle handle)
        {
            lock (notificationCollectionModifyLock)
            {
                InternalCircularBufferNotification internalHandle =
                    (InternalCircularBufferNotification)handle;

                // A handle that was already fired or removed is no longer listed, so it can't be
                // locked.
                if (!notifications.Contains(internalHandle))
                {
                    return false;
                }
                // Fails when another preventer holds the handle. While the handle is locked,
                // CheckNotify can't take it, so reads stop at its position.
                return internalHandle.EnterPreventNotifyLock();
            }
        }

        /// <summary>
        /// Do not call this function while reading/skipping. But you may call this function in any thread
        /// since nobody will access it while in unlock mode.
        /// </summary>
        public void UnlockNotificationHandle(CircularBufferNotificationHandle handle)
        {
            InternalCircularBufferNotification internalHandle =
                (InternalCircularBufferNotification)handle;

            // Only a listed, prevent-locked handle is unlocked, and it opens only when no
            // preventer thread is left in it.
            if (internalHandle != null && notifications.Contains(internalHandle) &&
                internalHandle.LockedForPreventNotify)
            {
                internalHandle.ExitPreventNotification();
            }
        }

        public int UndoWrittenBytes(int byteCount)
        {
            // Read holds this spin lock while it counts and copies, so this waits until the bytes
            // being copied can no longer be taken back.
            while (Interlocked.CompareExchange(ref undoBytesLock, 1, 0) != 0)
            {
                // try acquire the lock
            }

            // Asking for more than is held undoes everything held.
            if (this.availableBytesToRead < byteCount)
            {
                byteCount = this.availableBytesToRead;
            }

            Interlocked.Add(ref availableBytesToRead, -byteCount);
            // Example: capacity 100, writeHead 5, 30 held, undo 10. writeHead goes to -5 and wraps
            // to 95, the count drops to 20, and 10 is returned.
            writeHead -= byteCount;

            if (this.writeHead < 0)
            {
                this.writeHead += this.internalBuffer.Length;
            }

            undoBytesLock = 0;
            return byteCount;
        }

        /// <summary>
        /// Do not call this concurrently with read/skip operation.
        /// </summary>
        public int UndoWrittenBytes(CircularBufferNotificationHandle afterHandle)
        {
            lock (notificationCollectionModifyLock)
            {
                // An unlisted handle throws. The list lock is taken first, then the undo spin
                // lock.
                if (!notifications.Contains((InternalCircularBufferNotification)afterHandle))
                {
                    throw new ArgumentException("No such notification handle in circular buffer");
                }

                while (Interlocked.CompareExchange(ref undoBytesLock, 1, 0) != 0)
                {
                    // try acquire the lock
                }

                int totalBytesUndone = 0;
                // Counts the bytes written after the mark: with capacity 100, writeHead 10 and
                // mark 90, the difference is -80, wrapped to 20, so writeHead returns to 90.
                int byteCount = this.writeHead - afterHandle.NotificationPos;

                // If writeHead sits on the mark, there is nothing to undo and 0 is returned.
                if (byteCount != 0)
                {
                    if (byteCount < 0)
                    {
                        byteCount += this.internalBuffer.Length;
                    }

                    Interlocked.Add(ref availableBytesToRead, -byteCount);
                    writeHead -= byteCount;

                    if (this.writeHead < 0)
                    {
                        this.writeHead += this.internalBuffer.Length;
                    }

                    totalBytesUndone = byteCount;
                }

                undoBytesLock = 0;
                return totalBytesUndone;
            }
        }

        // Do not call this function while reading and algorithm for releasing reader/writer threads may be corrupted.
        public void SkipBytes(int bytesToLeaveInBuffer)
        {
            // Taken so ProcessSkip never reads one field of this request without the other.
            while (Interlocked.CompareExchange(ref isProcessingSkip, 1, 0) != 0)
            {
                // try acquire the lock
            }

            // The spin flag is dropped before throwing; otherwise every later skip and Read would
            // spin forever.
            if (bytesToLeaveInBuffer > this.internalBuffer.Length)
            {
                isProcessingSkip = 0;
                throw new ArgumentException("Value exceeds total byte length of circular buffer", "bytesToLeaveInBuffer");
            }

            // Only records the request. readHead moves in the next Read, which leaves
            // bytesToLeaveInBuffer bytes before the writeHead captured here; a later call made
            // before that Read replaces this one.
            this.writeHeadPositionOnSkipRequest = this.writeHead;
            this.bytesRequestedToBeLeftAfterSkip = bytesToLeaveInBuffer;
            isProcessingSkip = 0;
        }

        public void SkipBytes(CircularBufferNotificationHandle toHandle, int offset, bool deleteHandle)
        {
            while (Interlocked.CompareExchange(ref isProcessingSkip, 1, 0) != 0)
            {
                // try acquire the lock
            }

            lock (notificationCollectionModifyLock)
            {
                // An unlisted handle is ignored without error.
                if (!notifications.Contains((InternalCircularBufferNotification)toHandle))
                {
                    isProcessingSkip = 0;
                    return;
                }

                // Bytes written since the handle was set, plus offset, so ProcessSkip then puts
                // readHead at HandlePos - offset. Example: capacity 100, HandlePos 95, writeHead
                // 15 and offset 0 give -80, wrapped to 20, so reading resumes at 95.
                int bytesToLeaveInBuffer = this.writeHead - toHandle.HandlePos + offset;

                if (bytesToLeaveInBuffer < 0)
                {
                    bytesToLeaveInBuffer += this.internalBuffer.Length;
                }

                this.writeHeadPositionOnSkipRequest = this.writeHead;
                this.bytesRequestedToBeLeftAfterSkip = bytesToLeaveInBuffer;
                
                isProcessingSkip = 0;
            }
        }

        /// <summary>
        /// Change the reader head. Do not call this concurrently while reading bytes.
        /// </summary>
        public void SkipBytes(CircularBufferNotificationHandle toHandle, bool deleteHandle)
        {
            SkipBytes(toHandle, 0, deleteHandle);
        }

        /// <summary>
        /// Returns the bytes count written between the notify handle and the last written byte.
        /// </summary>
        public int AvailableBytesAfterNotificationPosition(CircularBufferNotificationHandle handle)
        {
            // Example: capacity 100, writeHead 5 and mark 95 give -90, which wraps to 10 bytes
            // written since the mark.
            int availableBytesAfterNotificationHandle = writeHead - handle.NotificationPos;

            if (availableBytesAfterNotificationHandle < 0)
            {
                return availableBytesAfterNotificationHandle + internalBuffer.Length;
            }

            return availableBytesAfterNotificationHandle;
        }

        public int AvailableBytesToReadToNotificationPosition(CircularBufferNotificationHandle handle)
        {
            // Forward distance from readHead to the mark: capacity 100, readHead 90 and mark 10
            // give 100 - 80 = 20; a mark at readHead gives 0.
            int notificationPos = handle.NotificationPos;

            if (readHead > notificationPos)
            {
                return internalBuffer.Length - (readHead - notificationPos);
            }

            return notificationPos - readHead;
        }

        // releases the thread that is blocked due to buffer not ready for current read.
        public void ReleaseReaderThread()
        {
            // A waiting Read sees this flag after its wait ends and returns 0 with its notify
            // locks undone; in busy-waiting mode that happens after the current sleep.
            this.releaseReaderThread = true;
            // do not forget to set event so that the reading thread may not wait.
            if (this.synchronizationMode == SynchronizationMode.WaitForEventThread)
            {
                this.readLocker.Set();
            }
        }

        // releases the thread that is blocked due to buffer not ready for current write.
        public void ReleaseWriterThread()
        {
            // The flag stays set until a Write that has to wait sees it; that Write then returns
            // without copying anything.
            this.releaseWriterThread = true;
            // do not forget to set event so that the writing thread may not wait.
            if (this.synchronizationMode == SynchronizationMode.WaitForEventThread)
            {
                this.writeLocker.Set();
            }
        }

        // a release made while no write was waiting is dropped, so that it can't end a later write.
        public void ClearWriterThreadRelease()
        {
            this.releaseWriterThread = false;
        }

        /// <summary>
        /// Calls callback from the writing thread.
        /// </summary>
        public void CallByBlockedWriterThread(Action<object> callback, object userData)
        {
            // The callback runs only inside a Write that lacks room. The Set wakes a writer that
            // is already waiting, which runs the callback on its next pass if room is still short.
            this.callByBlockedWriterThreadCallback = callback;
            this.writerThreadCallbackParameter = userData;

            if (this.synchronizationMode == SynchronizationMode.WaitForEventThread)
            {
                writeLocker.Set();
            }
        }

        public void SetNoMoreDataToWrite(bool noMoreDataToWrite)
        {
            this.hasDataWriteFinished = noMoreDataToWrite;
            // true also wakes a waiting reader, which then returns what is left; false lets Write
            // accept data again.
            if (noMoreDataToWrite)
            {
                readLocker.Set();
            }
        }

        /// <summary>
        /// Notifications are cleared before the heads are zeroed under resetLock, so a reader
        /// holding that lock finishes first. A skip not yet applied is dropped with the data.
        /// </summary>
        public void Reset()
        {
            this.ClearNotifications();
            // A writer callback that has not run yet is dropped.
            this.callByBlockedWriterThreadCallback = null;

            lock (resetLock)
            {
                // The bytes themselves stay in the array; only the counters mark the ring as
                // empty. The release flags and event states are left as they are.
                this.readHead = this.writeHead = this.availableBytesToRead = 0;
                this.bytesRequestedToBeLeftAfterSkip = -1;
                this.hasDataWriteFinished = false;
            }
        }

        /// <summary>
        /// Nothing to push: Write makes its bytes readable before it returns.
        /// </summary>
        public override void Flush()
        {

        }

        public override int Read(byte[] buffer, int offset, int size)
        {
            // A read can't ask for more than the ring holds: with capacity 100, a size of 150
            // reads at most 100.
            if (size > internalBuffer.Length)
            {
                size = internalBuffer.Length;
            }

            // Holding the undo lock while the read counts and copies keeps writeHead from moving
            // back under the copy.
            while (Interlocked.CompareExchange(ref undoBytesLock, 1, 0) != 0)
            {
                //do nothing and just wait until the lock is released.
            }

            // A pending skip is applied before counting data, so skipped bytes are never returned.
            // A skip that fails gives the undo lock back, so later reads and undos can go on.
            try
            {
                this.ProcessSkip();
            }
            catch
            {
                undoBytesLock = 0;
                throw;
            }

            // End of data: the writer has finished and nothing is left, so 0 comes back without
            // waiting.
            if (hasDataWriteFinished && availableBytesToRead == 0)
            {
                undoBytesLock = 0;
                return 0;
            }

            // lock by mutex
            Monitor.Enter(resetLock);
            try
            {
                // Working count; CheckNotify cuts it down at a held mark, and it is read again
                // after each wait.
                localAvailableBytesToRead = availableBytesToRead;
                // Clearing the flag here means a release made before this point doesn't end this
                // call.
                this.releaseReaderThread = false;

                while (localAvailableBytesToRead < size)
                {
                    // Locks the marks inside the bytes held now, and shortens the count at a mark
                    // held by a preventer.
                    CheckNotify(ref localAvailableBytesToRead);

                    // In this branch Read takes what there is: for example, size 100 with 40 held
                    // copies those 40 and returns 40.
                    if (nonConfiningReaderThread || hasDataWriteFinished)
                    {
                        // when there is data to be read, continue the process and return how many bytes we have read.
                        if (availableBytesToRead == 0)
                        {
                            // Nothing is held; handles that are already notify-locked are still
                            // fired before returning.
                            RaiseNotifies();
                            return 0;
                        }

                        // start copying.
                        int bytesFromReadHeadToBufferEnd = internalBuffer.Length - readHead;

                        // Example: capacity 100, readHead 90, 25 bytes. 10 bytes come from 90..99
                        // and 15 from 0..14.
                        if (bytesFromReadHeadToBufferEnd >= localAvailableBytesToRead)
                        {
                            // does not need two copy operations.
                            Array.Copy(internalBuffer, readHead, buffer, offset, localAvailableBytesToRead);
                        }
                        else
                        {
                            // needs two different copy operations.
                            Array.Copy(internalBuffer, readHead, buffer, offset, bytesFromReadHeadToBufferEnd);
                            Array.Copy(internalBuffer, 0, buffer, offset + bytesFromReadHeadToBufferEnd,
                                localAvailableBytesToRead - bytesFromReadHeadToBufferEnd);
                        }

                        readHead = (readHead + localAvailableBytesToRead) % internalBuffer.Length;
                        // Handlers run before the count drops, so the writer can't yet reuse the
                        // bytes just read.
                        RaiseNotifies();

                        {
                            // Frees the space, and wakes a waiting writer once free room meets its
                            // size: with capacity 100 and a writer needing 30, the count falls
                            // from 90 to 60, leaving room for 40, so the writer is woken.
                            Interlocked.Add(ref availableBytesToRead, -localAvailableBytesToRead);

                            if (this.synchronizationMode == SynchronizationMode.WaitForEventThread)
                            {
                                if (requiredSpaceByWriterThread != -1 && size > 0 &&
                                    this.internalBuffer.Length - availableBytesToRead >= requiredSpaceByWriterThread)
                                {
                                    writeLocker.Set();
                                }
                            }
                        }

                        return localAvailableBytesToRead;
                    }

                    // release the reader thread if necessary.
                    if (releaseReaderThread)
                    {
                        releaseReaderThread = false;
                        // Notify-locked handles are freed, so they fire on a later read instead.
                        UndoCheckNotifies();
                        return 0;
                    }

                    // resetLock and the undo lock are released while waiting so Reset can run and
                    // the writer is not held up, not even by an undo.
                    Monitor.Exit(resetLock);
                    undoBytesLock = 0;

                    if (this.synchronizationMode == SynchronizationMode.WaitForEventThread)
                    {
                        requiredSpaceByReaderThread = size;
                        // Bytes written before the size was set woke no one, so they are counted
                        // again before waiting.
                        if (availableBytesToRead < size)
                            this.readLocker.WaitOne();
                        // Set back to -1 so the writer stops waking this thread once it is past
                        // the wait.
                        requiredSpaceByReaderThread = -1;
                    }
                    else if (readerBusyWaitingSleepDuration != 0)
                    {
                        // Busy-waiting mode: the count is checked again after the sleep.
                        Thread.Sleep(readerBusyWaitingSleepDuration);
                    }

                    // Locks are taken back in the same order as on entry; Reset may have run
                    // meanwhile, so the count is read again.
                    while (Interlocked.CompareExchange(ref undoBytesLock, 1, 0) != 0)
                    {
                    }
                    Monitor.Enter(resetLock);
                    localAvailableBytesToRead = availableBytesToRead;
                }

                // A full read can still be cut at a held mark, and size becomes what is copied and
                // returned: readHead 0, writeHead 60, size 50 and a held mark at 30 give 30.
                CheckNotify(ref size);

                int bytesFromReadHead = internalBuffer.Length - readHead;

                if (bytesFromReadHead >= size)
                {
                    Array.Copy(internalBuffer, readHead, buffer, offset, size);
                }
                else
                {
                    Array.Copy(internalBuffer, readHead, buffer, offset, bytesFromReadHead);
                    Array.Copy(internalBuffer, 0, buffer, offset + bytesFromReadHead, size - bytesFromReadHead);
                }

                readHead = (readHead + size) % internalBuffer.Length;
                RaiseNotifies();

                {
                    Interlocked.Add(ref availableBytesToRead, -size);

                    if (this.synchronizationMode == SynchronizationMode.WaitForEventThread)
                    {
                        if (requiredSpaceByWriterThread != -1 && size > 0 && this.internalBuffer.Length - availableBytesToRead >= requiredSpaceByWriterThread)
                        {
                            writeLocker.Set();
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(resetLock);
                undoBytesLock = 0;
            }

            return size;
        }

        /// <summary>
        /// Same steps and locks as Read(byte[]), but the bytes go to destinationStream.Write. That
        /// call is made while resetLock and the undo spin lock are held, so a slow destination
        /// holds up Reset and undos.
        /// </summary>
        public int Read(Stream destinationStream, int size)
        {
            if (size > internalBuffer.Length)
            {
                size = internalBuffer.Length;
            }

            while (Interlocked.CompareExchange(ref undoBytesLock, 1, 0) != 0)
            {
                //do nothing and just wait until the lock is released.
            }

            try
            {
                this.ProcessSkip();
            }
            catch
            {
                undoBytesLock = 0;
                throw;
            }

            if (hasDataWriteFinished && availableBytesToRead == 0)
            {
                undoBytesLock = 0;
                return 0;
            }

            // lock by mutex
            Monitor.Enter(resetLock);
            try
            {
                localAvailableBytesToRead = availableBytesToRead;
                this.releaseReaderThread = false;

                while (localAvailableBytesToRead < size)
                {
                    CheckNotify(ref localAvailableBytesToRead);

                    if (nonConfiningReaderThread || hasDataWriteFinished)
                    {
                        // when there is data to be read, continue the process and return how many bytes we have read.
                        if (availableBytesToRead == 0)
                        {
                            RaiseNotifies();
                            return 0;
                        }

                        // start copying.
                        int bytesFromReadHeadToBufferEnd = internalBuffer.Length - readHead;

                        if (bytesFromReadHeadToBufferEnd >= localAvailableBytesToRead)
                        {
                            // does not need two copy operations.
                            destinationStream.Write(internalBuffer, readHead, localAvailableBytesToRead);
                        }
                        else
                        {
                            // needs two different copy operations.
                            destinationStream.Write(internalBuffer, readHead, bytesFromReadHeadToBufferEnd);
                            destinationStream.Write(internalBuffer, 0, localAvailableBytesToRead - bytesFromReadHeadToBufferEnd);
                        }

                        readHead = (readHead + localAvailableBytesToRead) % internalBuffer.Length;
                        RaiseNotifies();

                        {
                            Interlocked.Add(ref availableBytesToRead, -localAvailableBytesToRead);

                            if (this.synchronizationMode == SynchronizationMode.WaitForEventThread)
                            {
                                if (requiredSpaceByWriterThread != -1 && size > 0 &&
                                    this.internalBuffer.Length - availableBytesToRead >= requiredSpaceByWriterThread)
                                {
                                    writeLocker.Set();
                                }
                            }
                        }

                        return localAvailableBytesToRead;
                    }

                    // release the reader thread if necessary.
                    if (releaseReaderThread)
                    {
                        releaseReaderThread = false;
                        UndoCheckNotifies();
                        return 0;
                    }

                    Monitor.Exit(resetLock);
                    undoBytesLock = 0;

                    if (this.synchronizationMode == SynchronizationMode.WaitForEventThread)
                    {
                        requiredSpaceByReaderThread = size;
                        if (availableBytesToRead < size)
                            this.readLocker.WaitOne();
                        requiredSpaceByReaderThread = -1;
                    }
                    else if (readerBusyWaitingSleepDuration != 0)
                    {
                        Thread.Sleep(readerBusyWaitingSleepDuration);
                    }

                    while (Interlocked.CompareExchange(ref undoBytesLock, 1, 0) != 0)
                    {
                    }
                    Monitor.Enter(resetLock);
                    localAvailableBytesToRead = availableBytesToRead;
                }

                // As in Read(byte[]), size can shrink here at a held mark, and the shrunk size is
                // what the method returns.
                CheckNotify(ref size);

                int bytesFromReadHead = internalBuffer.Length - readHead;

                if (bytesFromReadHead >= size)
                {
                    destinationStream.Write(internalBuffer, readHead, size);
                }
                else
                {
                    destinationStream.Write(internalBuffer, readHead, bytesFromReadHead);
                    destinationStream.Write(internalBuffer, 0, size - bytesFromReadHead);
                }

                readHead = (readHead + size) % internalBuffer.Length;
                RaiseNotifies();

                {
                    Interlocked.Add(ref availableBytesToRead, -size);

                    if (this.synchronizationMode == SynchronizationMode.WaitForEventThread)
                    {
                        if (requiredSpaceByWriterThread != -1 && size > 0 && this.internalBuffer.Length - availableBytesToRead >= requiredSpaceByWriterThread)
                        {
                            writeLocker.Set();
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(resetLock);
                undoBytesLock = 0;
            }

            return size;
        }

        public override void Write(byte[] buffer, int offset, int size)
        {
            // After SetNoMoreDataToWrite(true), writing is refused until the flag is set false or
            // Reset runs.
            if (hasDataWriteFinished)
            {
                throw new InvalidOperationException("Cannot write to buffer while set to NoMoreData");
            }

            // A size of 0 returns before any wait or callback.
            if (size == 0)
            {
                return;
            }

            // Waits while free room is below size: with capacity 100, 80 held and size 30, it
            // waits until at most 70 are held.
            while (internalBuffer.Length - availableBytesToRead < size)
            {
                if (nonConfiningWriterThread)
                {
                    // Takes only the free room and drops the rest of the input: with 70 held, a
                    // size of 50 writes 30.
                    size = internalBuffer.Length - availableBytesToRead;

                    if (size == 0)
                    {
                        return; // buffer is full.
                    }
                    break; // just take the remaining parts of the input.
                }

                // Runs on this thread before the release check and the wait, then is cleared so it
                // runs only once.
                if (callByBlockedWriterThreadCallback != null)
                {
                    callByBlockedWriterThreadCallback(this.writerThreadCallbackParameter);
                    callByBlockedWriterThreadCallback = null;
                }

                // release the writer thread if necessary.
                if (releaseWriterThread)
                {
                    // A release ends this Write with nothing copied.
                    this.releaseWriterThread = false;
                    return;
                }

                if (this.synchronizationMode == SynchronizationMode.WaitForEventThread)
                {
                    requiredSpaceByWriterThread = size;
                    // let the Reader thread to move buffer's reader head; room it made before the
                    // size was set woke no one, so it is counted again before waiting.
                    if (internalBuffer.Length - availableBytesToRead < size)
                        writeLocker.WaitOne();
                    requiredSpaceByWriterThread = -1;
                }
                else if(writerBusyWaitingSleepDuration != 0)
                {
                    Thread.Sleep(writerBusyWaitingSleepDuration);
                }
            }

            int bytesFromWriteHeadToBufferEnd = internalBuffer.Length - writeHead;

            // Example: capacity 100, writeHead 95, size 10. 5 bytes go to 95..99 and 5 to 0..4.
            if (bytesFromWriteHeadToBufferEnd >= size)
            {
                Array.Copy(buffer, offset, internalBuffer, writeHead, size);
            }
            else
            {
                Array.Copy(buffer, offset, internalBuffer, writeHead, bytesFromWriteHeadToBufferEnd);
                Array.Copy(buffer, offset + bytesFromWriteHeadToBufferEnd, internalBuffer, 0,
                    size - bytesFromWriteHeadToBufferEnd);
            }

            // only the writer thread is allowed to modify this.
            writeHead = (writeHead + size) % internalBuffer.Length;
            {
                // The count rises only after the bytes are in the ring, so a reader never counts
                // bytes not yet copied; a waiting reader is woken once the count meets its size.
                Interlocked.Add(ref availableBytesToRead, size);
                if (this.synchronizationMode == SynchronizationMode.WaitForEventThread)
                {
                    if (requiredSpaceByReaderThread != -1 && size > 0 && availableBytesToRead >= requiredSpaceByReaderThread)
                    {
                        readLocker.Set();
                    }
                }
            }
        }

        /// <summary>
        /// Like Write(byte[]), but reads the bytes straight from sourceStream and returns how many
        /// it got, which can be fewer than size when the source ends.
        /// </summary>
        public int Write(Stream sourceStream, int size)
        {
            if (hasDataWriteFinished)
            {
                throw new InvalidOperationException("Cannot write to buffer while set to NoMoreData");
            }

            if (size == 0)
            {
                return 0;
            }

            while (internalBuffer.Length - availableBytesToRead < size)
            {
                if (nonConfiningWriterThread)
                {
                    size = internalBuffer.Length - availableBytesToRead;

                    if (size == 0)
                    {
                        return 0; // buffer is full.
                    }
                    break; // just take the remaining parts of the input.
                }

                if (callByBlockedWriterThreadCallback != null)
                {
                    callByBlockedWriterThreadCallback(this.writerThreadCallbackParameter);
                    callByBlockedWriterThreadCallback = null;
                }

                // release the writer thread if necessary.
                if (releaseWriterThread)
                {
                    this.releaseWriterThread = false;
                    return 0;
                }

                if (this.synchronizationMode == SynchronizationMode.WaitForEventThread)
                {
                    requiredSpaceByWriterThread = size;
                    // let the Reader thread to move buffer's reader head; room it made before the
                    // size was set woke no one, so it is counted again before waiting.
                    if (internalBuffer.Length - availableBytesToRead < size)
                        writeLocker.WaitOne();
                    requiredSpaceByWriterThread = -1;
                }
                else if (writerBusyWaitingSleepDuration != 0)
                {
                    Thread.Sleep(writerBusyWaitingSleepDuration);
                }
            }

            int actualBytesWritten;
            int bytesFromWriteHeadToBufferEnd = internalBuffer.Length - writeHead;

            if (bytesFromWriteHeadToBufferEnd >= size)
            {
                actualBytesWritten = ReadFromStreamToBuffer(sourceStream, internalBuffer, writeHead, size);
            }
            else
            {
                actualBytesWritten = ReadFromStreamToBuffer(sourceStream, internalBuffer, writeHead, bytesFromWriteHeadToBufferEnd);

                // The wrapped part is read only if the first part filled up to the ring's end; a
                // short source read ends the write.
                if (actualBytesWritten == bytesFromWriteHeadToBufferEnd)
                {
                    actualBytesWritten += ReadFromStreamToBuffer(sourceStream, internalBuffer, 0,
                        size - bytesFromWriteHeadToBufferEnd);
                }
            }

            // Nothing came from the source, so the heads and the count stay unchanged.
            if (actualBytesWritten == 0)
            {
                return 0;
            }

            // only the writer thread is allowed to modify this.
            writeHead = (writeHead + actualBytesWritten) % internalBuffer.Length;
            {
                // Only bytes actually read are counted: writeHead 95, size 10 and a source that
                // gives 8 leave writeHead at 3 and add 8 to the count.
                Interlocked.Add(ref availableBytesToRead, actualBytesWritten);
                if (this.synchronizationMode == SynchronizationMode.WaitForEventThread)
                {
                    if (requiredSpaceByReaderThread != -1 && actualBytesWritten > 0 && availableBytesToRead >= requiredSpaceByReaderThread)
                    {
                        readLocker.Set();
                    }
                }
            }

            return actualBytesWritten;
        }

        /// <summary>
        /// Not seekable; readHead moves only through Read, Position, skips and Reset.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Raised synchronously by RaiseNotifies with the list lock held.
        /// </summary>
        protected virtual void OnNotify(NotificationEventArgs e)
        {
            if (Notify != null)
            {
                Notify(this, e);
            }
        }

        /// <summary>
        /// Walks every mark and checks where the planned read of byteCountToRead bytes from
        /// readHead would cross it or end on it. A mark it can notify-lock will fire in
        /// RaiseNotifies; a mark held by a preventer shortens the count so the read stops there.
        /// Once the count reaches 0, the walk stops.
        /// </summary>
        private void CheckNotify(ref int byteCountToRead)
        {
            lock (notificationCollectionModifyLock)
            {
                for (int i = 0; i < notifications.Count; ++i)
                {
                    if (byteCountToRead <= 0)
                    {
                        byteCountToRead = 0;
                        return;
                    }

                    // r is where the read would end, wrapped: capacity 100, readHead 90 and count
                    // 20 give 10.
                    r = (readHead + byteCountToRead) % internalBuffer.Length;
                    w = writeHead;
                    n = notifications[i].NotificationPos;

                    // Data wraps past the ring's end but the read does not (writeHead < mark <
                    // read end); a held mark cuts the read so it ends on the mark.
                    if (w < n && n < r && w <= r)
                    {
                        if (!notifications[i].AquireNotifyLock())
                        {
                            byteCountToRead = byteCountToRead - (r - n);
                        }
                    }
                    else if (r <= w && w < n && r < n)
                    {
                        if (!notifications[i].AquireNotifyLock())
                        {
                            byteCountToRead = byteCountToRead - (r + this.internalBuffer.Length - n);
                        }
                    }
                    else if (n < r && r <= w && n < w)
                    {
                        if (!notifications[i].AquireNotifyLock())
                        {
                            byteCountToRead = byteCountToRead - (r - n);
                        }
                    }
                    else
                    {
                        // A read ending exactly on a mark fires it if the lock is taken; if the
                        // mark is held, the count becomes 0.
                        if (r == n)
                        {
                            if (notifications[i].AquireNotifyLock())
                            {
                                continue;
                            }
                            byteCountToRead = 0;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each raised handle is disposed and removed, so it fires only once.
        /// </summary>
        private void RaiseNotifies()
        {
            lock (notificationCollectionModifyLock)
            {
                for (int i = 0; i < notifications.Count; ++i)
                {
                    if (notifications[i].LockedForNotify)
                    {
                        OnNotify(new NotificationEventArgs(notifications[i]));
                        notifications[i].Dispose();
                        // i-- after RemoveAt keeps the index on the handle that moved into the
                        // freed slot, so none is skipped.
                        notifications.RemoveAt(i--);
                    }
                }
            }
        }

        // this method should be called from state managing thread, after reading/skipping.
        void UndoCheckNotifies()
        {
            // UnAquireNotifyLock does nothing to a handle without a notify lock, so prevent-locked
            // handles stay held.
            lock (notificationCollectionModifyLock)
            {
                for (int i = 0; i < notifications.Count; ++i)
                {
                    notifications[i].UnAquireNotifyLock();
                }
            }
        }

        private int ReadFromStreamToBuffer(Stream stream, byte[] buffer, int startIndex, int size)
        {
            totalRead = 0;

            // Stream.Read may return fewer bytes than asked for, so this loops until size is
            // reached or the source returns 0.
            do
            {
                sizeRead = stream.Read(buffer, startIndex + totalRead, size - totalRead);
                totalRead += sizeRead;

            } while (sizeRead != 0 && totalRead != size);

            return totalRead;
        }

        private void ProcessSkip()
        {
            // Same spin flag as SkipBytes, so a request is never applied while only half stored.
            while (Interlocked.CompareExchange(ref isProcessingSkip, 1, 0) != 0)
            {
                // try acquire the lock
            }

            try
            {
                if (this.bytesRequestedToBeLeftAfterSkip != -1)
                {
                    // Target readHead: with capacity 100, a write position of 10 when the skip was
                    // asked for and 30 bytes to leave, the result is -20, wrapped to 80.
                    int requestedReadHead = writeHeadPositionOnSkipRequest - bytesRequestedToBeLeftAfterSkip;

                    if (requestedReadHead < 0)
                    {
                        requestedReadHead += this.internalBuffer.Length;
                    }

                    int writeHeadPoint = writeHeadPositionOnSkipRequest;
                    int readHeadPoint = this.readHead;

                    // If readHead already lies between the target and the write position, no more
                    // than the asked-for bytes are unread, so the request is dropped.
                    if ((requestedReadHead <= readHeadPoint && readHeadPoint <= writeHeadPoint) ||
                        (writeHeadPoint < requestedReadHead && requestedReadHead <= readHeadPoint)
                       )
                    {
                        bytesRequestedToBeLeftAfterSkip = -1;
                        return;
                    }

                    int byteCountToJump;

                    // Forward distance from readHead to the target: readHead 50 and target 80 give
                    // 30; readHead 90, target 20 and capacity 100 also give 30.
                    if (requestedReadHead > this.readHead)
                    {
                        byteCountToJump = requestedReadHead - this.readHead;
                    }
                    else
                    {
                        byteCountToJump = this.internalBuffer.Length - this.readHead + requestedReadHead;
                    }

                    // If the jump would use up all held bytes, nothing moves and the request stays
                    // pending for the next Read: with 30 held, a jump of 30 waits.
                    if (this.availableBytesToRead - byteCountToJump <= 0)
                    {
                        return;
                    }

                    int bytesNotJumpable = byteCountToJump;
                    // A held mark inside the jump shortens the count. The request then stays
                    // pending, so each Read throws until that mark is unlocked.
                    CheckNotify(ref bytesNotJumpable);

                    if (bytesNotJumpable != byteCountToJump)
                    {
                        throw new InvalidOperationException("Cannot skip bytes while a handle is locked in skip range.");
                    }

                    // Marks inside the skipped range fire as if they had been read.
                    this.readHead = requestedReadHead;
                    RaiseNotifies();

                    Interlocked.Add(ref availableBytesToRead, -byteCountToJump);

                    if (this.availableBytesToRead < 0)
                    {
                        throw new InvalidOperationException();
                    }

                    bytesRequestedToBeLeftAfterSkip = -1;
                }
            }
            finally
            {
                isProcessingSkip = 0;
            }
        }

        #region Private members

        /// <summary>
        /// This class encapsulates a notification handle in the dynamic range of internal buffer.
        /// </summary>
        private class InternalCircularBufferNotification : CircularBufferNotificationHandle, IDisposable
        {
            #region Private members

            /// <summary>
            /// A 0/1 lock shared by both kinds of hold: a read takes it for notifying and a
            /// preventer takes it for blocking, both by compare-exchange, and whichever is first
            /// excludes the other.
            /// </summary>
            int handlelock;
            bool lockedForNotify;
            bool lockedForPreventNotify;

            /// <summary>
            /// Threads holding the prevent lock; the lock opens when this list empties.
            /// </summary>
            List<Thread> preventorThreads = new List<Thread>();

            #endregion

            #region Constructor

            public InternalCircularBufferNotification(int handlePos, int notificationPos, object userData) :
                base(handlePos, notificationPos, userData)
            {

            }

            #endregion

            #region Methods

            public bool EnterPreventNotifyLock()
            {
                // The compare-exchange is skipped when the handle is already notify-locked, so a
                // preventer still gets in. Otherwise a second lock fails, even on the same thread,
                // because handlelock is already 1.
                if (!lockedForNotify)
                {
                    if (Interlocked.CompareExchange(ref handlelock, 1, 0) == 1)
                    {
                        return false;
                    }
                }

                if (!preventorThreads.Contains(Thread.CurrentThread))
                {
                    preventorThreads.Add(Thread.CurrentThread);
                }
                lockedForPreventNotify = true;
                return true;
            }

            public bool ExitPreventNotification()
            {
                // Remove from a thread not in the list changes nothing; handlelock goes back to 0
                // only when no preventer is left.
                preventorThreads.Remove(Thread.CurrentThread);
                if (preventorThreads.Count == 0)
                {
                    handlelock = 0;
                    lockedForPreventNotify = false;
                    return true;
                }
                return false;
            }

            public bool AquireNotifyLock()
            {
                // Taking the lock again is allowed, so a mark stays locked when CheckNotify runs
                // over it twice.
                if (lockedForNotify)
                {
                    return true;
                }

                if (Interlocked.CompareExchange(ref handlelock, 1, 0) == 1)
                {
                    return false;
                }

                return (lockedForNotify = true);
            }

            public bool UnAquireNotifyLock()
            {
                // Leaves prevent locks alone: without a notify lock, nothing changes.
                if (!lockedForNotify)
                {
                    return false;
                }

                handlelock = 0;
                lockedForNotify = false;
                return true;
            }

            public bool LockedForNotify
            {
                get { return lockedForNotify; }
            }

            public bool LockedForPreventNotify
            {
                get { return lockedForPreventNotify; }
            }

            public void Dispose()
            {
                // Lock flags are not reset; callers remove the handle from the list.
                preventorThreads.Clear();
                this.IsDisposed = true;
            }

            #endregion

        }

        #endregion
    }

    /// <summary>
    /// Public face of a mark. The constructor is protected, and in this code SetNotification
    /// creates the handles.
    /// </summary>
    public class CircularBufferNotificationHandle
    {
        /// <summary>
        /// writeHead at the time the mark was set; SkipBytes(handle, ...) measures from it.
        /// </summary>
        int handlePos;

        /// <summary>
        /// Ring index that fires the mark when a read reaches or passes it.
        /// </summary>
        int notificationPos;

        bool isDisposed;

        protected CircularBufferNotificationHandle(int handlePos, int notificationPos, object userData)
        {
            this.handlePos = handlePos;
            this.userData = userData;
            this.notificationPos = notificationPos;
        }

        public int HandlePos
        {
            get { return this.handlePos; }
        }

        public int NotificationPos
        {
            get { return this.notificationPos; }
        }

        /// <summary>
        /// Whatever was passed to SetNotification, handed back through Notify.
        /// </summary>
        object userData;

        public object UserData
        {
            get { return this.userData; }
        }

        public bool IsDisposed
        {
            get { return this.isDisposed; }
            protected set { isDisposed = value; }
        }
    }

    #region Event Args Define

    /// <summary>
    /// Carries the fired handle; during the handler the handle is still listed and not yet
    /// disposed.
    /// </summary>
    public class NotificationEventArgs : EventArgs
    {
        CircularBufferNotificationHandle handle;

        public CircularBufferNotificationHandle Handle
        {
            get { return handle; }
        }

        public NotificationEventArgs(CircularBufferNotificationHandle handle)
        {
            this.handle = handle;
        }
    }

    #endregion
}
