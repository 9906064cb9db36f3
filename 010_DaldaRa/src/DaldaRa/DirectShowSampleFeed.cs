/*
 * Decodes a media file through a DirectShow filter graph and hands its PCM audio to a reader
 * through a blocking handoff. The sample grabber calls BufferCB from a graph streaming thread as
 * the producer. Read, through RequestToFill, is the consumer: it publishes a target buffer and
 * sleeps until the buffer is filled, media ends, a seek starts or the feed closes. Two
 * AutoResetEvents pass control between the sides. SampleStream exposes this as a read-only Stream
 * whose byte positions map to time through SamplesPerSecond and BlockAlign.
 */
using System;
using System.Runtime.InteropServices;
using DirectShowLib;
using System.IO;
using System.Threading;
using DirectShowLib.Utils;

namespace DaldaRa
{
    /// <summary>
    /// This class provides a generic way for accessing samples from a media file.
    /// It is capable of decoding any media format that the local system supports.
    /// The samples can only be accessed in a producer-consumer manner.
    /// </summary>
    public partial class DirectShowSampleFeed : IDisposable
    {
        private MediaURI uri;
        private bool isProcessed;

        private IFilterGraph2       _mFilterGraph;
        private IMediaPosition      _position;
        private IMediaControl       _mMediaCtrl;
        private IMediaSeeking       _mSeek;
        private DsROTEntry          _mRot;  // Running graph object table object
        private ISampleGrabber      _audioGrabber;
        private IBaseFilter         _audioGrabberFilter;  
        private TimeSpan            _duration;
        private WaveFormat          format;
        /// <summary>
        /// Volatile because the completion loop reads it on another thread while Close sets it.
        /// </summary>
        private volatile bool       isDisposed;
        private Thread              completionThread; 
        private bool                isMediaEnded;
        private SampleGrabberCallback sampleGrabberCallback;
        private IMediaEvent         _mEvent; 
        /// <summary>
        /// Byte offset, from the start of the media, of the next data handed to the reader; Read
        /// adds to it and Seek recomputes it from time.
        /// </summary>
        private long                totalBytesReadFromBeginOfMedia;
        private SampleStream        sampleStream;

#region Public Methods
        /// <summary>
        /// Only the callback and the URI are set up here; the graph is opened later by Process.
        /// </summary>
        public DirectShowSampleFeed( MediaURI uri, int bufferSize)
        {
            this.sampleGrabberCallback = new SampleGrabberCallback(this);
            this.uri = uri;
        }

        /// <summary>
        /// This should be called outside UI application thread
        /// </summary>
        public bool Process()
        {
            // After a successful open, later calls return true without building a second graph; a
            // failed open leaves isProcessed false, so a later call tries again.
            if (isProcessed) return true;

            if (!OpenGraph(uri.URI)) return false;

            return isProcessed = true;
        }

        public bool IsDisposed
        {
            get { return this.isDisposed; }
        }

        public WaveFormat Format
        {
            get { return this.format; }
        }
        public TimeSpan Duration 
        {
            get { return this._duration; }
        }

        public TimeSpan GetPosition() 
        {
            // The graph reports its position in seconds as a double, which is converted to a
            // TimeSpan.
            double wrapper;
            _position.get_CurrentPosition(out wrapper);
            return TimeSpan.FromSeconds(wrapper);
        }

        public void Close()
        {
            // Only the first Close after a successful Process goes on. isDisposed is set before
            // the work is queued, so the completion loop exits at its next wake and Seek turns
            // into a no-op.
            if (!isProcessed || isDisposed)return;

            isDisposed = true;

            ThreadPool.QueueUserWorkItem(
                delegate
                {
                    // Closing the callback first wakes a reader blocked in RequestToFill and a
                    // producer blocked in BufferCB, so neither stays blocked while the graph
                    // stops.
                    sampleGrabberCallback.Close();
                    _mMediaCtrl.Stop();

                    // since we can't wait for completion(blocked)
                    // We simulate a completion signal here
                    IntPtr eventHandler;
                    _mEvent.GetEventHandle(out eventHandler);
                    // ownsHandle is false, so this wrapper never closes the graph's event handle;
                    // Join then waits for the completion thread to leave its loop.
                    new EventWaitHandle(false, EventResetMode.AutoReset) { SafeWaitHandle = new Microsoft.Win32.SafeHandles.SafeWaitHandle(eventHandler, false) }.Set();
                    completionThread.Join();

                    // Filters are removed and COM references released only after the completion
                    // thread has finished with _mEvent.
                    RemoveAllfilter();
                    _mRot.Dispose();
                });

        }

#endregion

#region Private Methods
        private void RemoveAllfilter()
        {
            IEnumFilters enumFilters;
            IBaseFilter[] filters = new IBaseFilter[1];
            IntPtr fetched = IntPtr.Zero;

            _mFilterGraph.EnumFilters(out enumFilters);
            // Next returns 0 (S_OK) while it fetches a filter, so every filter in the graph is
            // stopped before pins are disconnected.
            while (enumFilters.Next(1, filters, fetched) == 0)
                filters[0].Stop();

            FilterGraphTools.DisconnectAllPins(_mFilterGraph as IGraphBuilder);
            FilterGraphTools.RemoveAllFilters(_mFilterGraph as IGraphBuilder);

            // Releases each interface reference held here, then nulls the fields.
            DisposeComObjects(_audioGrabber, _audioGrabberFilter, _mMediaCtrl, _mSeek, _position, _mEvent);
            _audioGrabber = null;
            _audioGrabberFilter = null;
            _mMediaCtrl = null;
            _mSeek = null;
            _position = null;
            _mEvent = null;
        }

        private bool RemoveFilter(string guid)
        {
            // Returns false when no filter of that class is in the graph; otherwise returns true
            // only if the removal reports S_OK.
            IBaseFilter renderer = FilterGraphTools.FindFilterByClsid(_mFilterGraph as IGraphBuilder, new Guid(guid));

            if (renderer == null) return false;

            return (_mFilterGraph.RemoveFilter(renderer) == 0);
        }

        private void DisposeComObjects(params object[] objects)
        {
            foreach (object o in objects)
            {
                // Skips null entries and plain managed objects, because ReleaseComObject applies
                // only to runtime callable wrappers.
                if (o != null && Marshal.IsComObject(o))
                    Marshal.ReleaseComObject(o);
            }
        }

        private void WaitForCompletion()
        {
            EventCode evCode;
            // Loops until disposed. Only EventCode.Complete is acted on; any other code just leads
            // to another wait.
            while (true)
            {
                _mEvent.WaitForCompletion(Int32.MaxValue, out evCode);

                if (isDisposed)
                {
                    return;
                }

                if (evCode == EventCode.Complete)
                    MediaEnded();
            }
        }


        private void MediaEnded()
        {
            // The flag is set before the reader is woken, so the woken RequestToFill returns its
            // partial count and later calls return 0 at once.
            isMediaEnded = true;
            sampleGrabberCallback.MediaEnded();
        }

        Guid ac3Guid = new Guid("{A753A1EC-973E-4718-AF8E-A3F554D45C44}");

        private IBaseFilter GetAC3Filter()
        {
 		    // Any failure to resolve or create the COM class is swallowed and null is returned, so
 		    // callers must check for null.
 		    IBaseFilter filter = null;
            try
            {
                Type filterType = Type.GetTypeFromCLSID(ac3Guid);
                filter = (IBaseFilter)Activator.CreateInstance(filterType);
            }
            catch { }
            return filter;
        }

        private IBaseFilter GetNullRendererFilter()
        {
            // Same pattern as GetAC3Filter: returns null on any creation failure.
            IBaseFilter filter = null;
            try
            {
                Type filterType = Type.GetTypeFromCLSID(new Guid("{C1F400A4-3F08-11D3-9F0B-006008039E37}"));
                filter = (IBaseFilter)Activator.CreateInstance(filterType);
            }
            catch { }
            return filter;
        }

        /// <summary>
        /// Reuses an existing grabber, so a repeated call only re-applies the settings. Callback
        /// mode 1 sends data to BufferCB as a raw byte pointer, so SampleCB is not the data path
        /// and just returns 0.
        /// </summary>
        private void InitAudioSampleGrabber()
        {
            // Get the SampleGrabber interface
            if (_audioGrabber == null)
                _audioGrabber = new SampleGrabber() as ISampleGrabber;

            _audioGrabberFilter = _audioGrabber as IBaseFilter;

            // Set the media type to Audio
            AMMediaType mediaType = new AMMediaType();
            mediaType.majorType = MediaType.Audio;
            mediaType.subType = MediaSubType.PCM;
            // Only the major type and subtype are given, with no format block, so the grabber
            // accepts PCM audio of any rate, width and channel count.
            mediaType.formatPtr = IntPtr.Zero;
            
            _audioGrabber.SetMediaType(mediaType);

            // Set the callback, so we can grab the samples.
            _audioGrabber.SetCallback(sampleGrabberCallback, 1);

            // Turn off one-shot mode
            _audioGrabber.SetOneShot(false);

            // Set the buffer samples
            _audioGrabber.SetBufferSamples(true);
        }

        public MediaURI URI
        {
            get { return this.uri; }
        }

#endregion

#region SampleGrabberCallback
        private class SampleGrabberCallback : ISampleGrabberCB
        {
            /// <summary>
            /// Set by BeginSeek so that BufferCB drops incoming data until EndSeek clears it.
            /// </summary>
            public volatile bool isSeeking;

            /// <summary>
            /// Non-null means a reader has published a request; BufferCB waits while it is null.
            /// </summary>
            private volatile byte[] bufferToFill;
            private int offsetInBuffer;
            private int countToReadIntoBuffer;
            private DirectShowSampleFeed parent;
            private bool isClosed;
            /// <summary>
            /// Signalled by the reader when a request is ready for the producer, and also by Close
            /// and BeginSeek to release a waiting producer.
            /// </summary>
            private System.Threading.AutoResetEvent waitForBufferToBeAvailable = new System.Threading.AutoResetEvent(false);
            /// <summary>
            /// Signalled by the producer when a request is complete, and by MediaEnded, Close and
            /// BeginSeek to release the reader early.
            /// </summary>
            private System.Threading.AutoResetEvent waitForBufferToBeFilled = new System.Threading.AutoResetEvent(false);

            public SampleGrabberCallback(DirectShowSampleFeed parent)
            {
                this.parent = parent;
            }

            public void Close()
            {
                // Both events are set so whichever side is blocked wakes, sees isClosed and
                // returns.
                isClosed = true;
                waitForBufferToBeAvailable.Set();
                waitForBufferToBeFilled.Set();
            }

            public void MediaEnded()
            {
                waitForBufferToBeFilled.Set();
            }

            public void BeginSeek()
            {
                isSeeking = true;
                waitForBufferToBeFilled.Set();
                waitForBufferToBeAvailable.Set();
            }

            public void EndSeek()
            {
                // Clears a fill signal left over from BeginSeek or MediaEnded, so the next reader
                // waits for real data; it also drops any half-done request.
                waitForBufferToBeFilled.Reset();
                bufferToFill = null;
                countToReadIntoBuffer = 0;
                isSeeking = false;
            }

            /// <summary>
            /// This function is to be called by the reader
            /// which resides in another thread. This is the Consumer.
            /// </summary>
            public int RequestToFill(byte[] buffer, int offset, int count)
            {
                // Returns 0 at once after Close or once media has ended, which a Stream caller
                // reads as end of data.
                if (isClosed) return 0;
                if (parent.isMediaEnded) return 0;

                // The buffer, which tells the producer a request is there, is published last, so a
                // producer woken by an earlier signal never completes a request of no bytes.
                countToReadIntoBuffer = count;
                offsetInBuffer = offset;
                bufferToFill = buffer;

                // Wakes the producer and blocks until the request is filled or cut short, as one
                // atomic step.
                System.Threading.WaitHandle.SignalAndWait(waitForBufferToBeAvailable, waitForBufferToBeFilled);

                // Returns the bytes actually copied: with count 4096 and 1000 bytes copied before
                // MediaEnded, 3096 remain outstanding and the call returns 1000.
                return count - countToReadIntoBuffer;
            }


            /// <summary>
            /// This function is to be called by the DirectShow SampleGrabber.
            /// This is the Producer.
            /// It should run in some background thread.
            /// </summary>
            public int BufferCB(double SampleTime, IntPtr pBuffer, int bufferLen)
            {
                // Data arriving during a seek or after Close is discarded; returning 0 (S_OK)
                // keeps the graph running.
                if (isSeeking || isClosed) return 0;

                int countToProduce = bufferLen;
                
                while (countToProduce > 0)
                {
                    // With no pending request, this blocks until a reader publishes one. If a seek
                    // or Close caused the wake, the rest of this sample is given up.
                    if (bufferToFill == null)
                    {
                        waitForBufferToBeAvailable.WaitOne();

                        if (isClosed || isSeeking) return 0;

                        continue;
                    }

                    int countToCopy = countToProduce;
                    // Copies at most what the reader still needs. For example, a 10000-byte sample
                    // against 4096-byte reads fills two requests and puts 1808 bytes into a third,
                    // which stays pending until the next callback.
                    if (countToCopy > countToReadIntoBuffer) countToCopy = countToReadIntoBuffer;
                    Marshal.Copy(pBuffer, bufferToFill, offsetInBuffer, countToCopy);
                    offsetInBuffer += countToCopy;
                    pBuffer = new IntPtr(pBuffer.ToInt64() + countToCopy);
                    countToProduce -= countToCopy;
                    countToReadIntoBuffer -= countToCopy;
                    // The finished request is cleared before signalling, so this loop waits for
                    // the next request instead of writing past the reader's count.
                    if (countToReadIntoBuffer == 0)
                    {
                        bufferToFill = null;
                        waitForBufferToBeFilled.Set();
                    }
                }

                return 0;
            }

            public int SampleCB(double SampleTime, IMediaSample pSample)
            {
                return 0;
            }

        }
#endregion

#region Stream Object
        private class SampleStream : Stream
        {
           	DirectShowSampleFeed ds;
             public SampleStream(DirectShowSampleFeed ds)
            {
                if (ds == null) throw new ArgumentNullException();
                this.ds = ds;
            }

            public override bool CanRead
            {
                get { return true; }
            }

            public override bool CanSeek
            {
                get { return true; }
            }

            public override bool CanWrite
            {
                get { return false; }
            }

            public override void Flush()
            {
            }

            public override long Length
            {
                // Derived from Duration: 10 s at 44100 Hz with BlockAlign 4 gives 1764000 bytes.
                get { return DurToPos(ds.Duration); }
            }

            private TimeSpan PosToDur(long pos)
            {
                // Inverse of DurToPos: 176400 bytes at 44100 Hz and BlockAlign 4 is 1 second.
                return TimeSpan.FromSeconds((double)pos / ds.Format.BlockAlign / ds.format.SamplesPerSecond);
            }

            private long DurToPos(TimeSpan dur)
            {
                return (long)(dur.TotalSeconds * ds.Format.SamplesPerSecond * ds.format.BlockAlign);
            }

            public override long Position
            {
                get
                {
                    // Running count of bytes delivered since the start or since the last seek
                    // target, not the graph's own position.
                    return ds.totalBytesReadFromBeginOfMedia;
                }
                set
                {
                    ds.Seek(PosToDur(value));
                }
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                return ds.Read(buffer, offset, count);
            }

            /// <summary>
            /// SeekOrigin.Begin is accurate, the rest is not.
            /// </summary>
            public override long Seek(long offset, SeekOrigin origin)
            {
                // The byte target is turned into time, so the resulting position is recomputed
                // from that time and can differ from the request by truncation.
                switch (origin)
                {
                    case SeekOrigin.Begin:
                        ds.Seek(PosToDur(offset));
                        break;
                    case SeekOrigin.Current:
                        ds.Seek(PosToDur(ds.totalBytesReadFromBeginOfMedia + offset));
                        break;
                    case SeekOrigin.End:
                        // Offset is relative to the end, so a negative value moves toward the start.
                        ds.Seek(PosToDur(Length + offset));
                        break;
                }
                // Returns the position that Seek recomputed; it stays unchanged when the feed is
                // disposed.
                return ds.totalBytesReadFromBeginOfMedia;
            }

            public override void SetLength(long value)
            {
                throw new NotSupportedException("Direct Show Sample Feed Stream does not support set length operation");
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                throw new NotSupportedException("Direct Show Sample Feed Stream does not support write operation");
            }

            public override void Close()
            {
                // Closing the stream closes the whole feed, not just this wrapper.
                ds.Close();
            }
        }

#endregion

#region Seek
        public int Read(byte[] buffer, int offset, int length)
        {
            int bytesRead = sampleGrabberCallback.RequestToFill(buffer, offset, length);
            // Counts only bytes actually delivered, so a short read at media end advances the
            // position by the partial amount.
            totalBytesReadFromBeginOfMedia += bytesRead;
            return bytesRead;
        }

        public void Seek(TimeSpan pos)
        {
            if (isDisposed) return;

            // Targets past the end are clamped to the duration.
            if (pos > _duration) pos = _duration;

            // Runs before Pause, so a BufferCB blocked waiting for a reader returns instead of
            // staying blocked while the graph changes state.
            sampleGrabberCallback.BeginSeek();

            _mMediaCtrl.Pause();

            // The byte counter is set from the clamped time; 2.5 s at 44100 Hz and BlockAlign 4
            // gives 441000.
            totalBytesReadFromBeginOfMedia = (long)(pos.TotalSeconds * format.SamplesPerSecond * format.BlockAlign);
            _position.put_CurrentPosition(pos.TotalSeconds);

            // Clearing the end flag lets RequestToFill deliver again after seeking back from the
            // end; EndSeek then resets the handoff before the graph runs.
            isMediaEnded = false;
            sampleGrabberCallback.EndSeek();
            _mMediaCtrl.Run();
        }

        public Stream GetSampleStream()
        {
            // Created once and reused, so every caller shares one stream and one position.
            if (this.sampleStream == null)
                this.sampleStream = new SampleStream(this);
            return this.sampleStream;
        }
#endregion

#region IDisposable Members
        public void Dispose()
        {
            Close();
        }
        [DllImport("kernel32.dll")]
        private static extern bool SetEvent(IntPtr hEvent);	
        #endregion
    }
}
