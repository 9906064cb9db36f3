/*
 * Base class for audio units. One circular buffer sits under two filtered streams, and each stream
 * has its own filter chain. Whenever the input chain's output format changes, the output chain
 * takes it as its input format. A status change raises a pre-change event, then assigns the
 * status, then raises a post-change event and turns the left and right meters on or off. When a
 * synchronizer is set, the pre-change event runs there with a blocking call and the post-change
 * event with a non-blocking one. Subclasses must call InitializeCircularBuffer before moving data
 * and assign MeterStream to feed the meters.
 */
using System;
using System.ComponentModel;
using XStreams;
namespace DaldaRa
{
    public abstract class AudioUnit : IDisposable
    {
        /// <summary>
        /// Null until InitializeCircularBuffer runs, and CanWriteDateOnBuffer and both buffer
        /// streams depend on it.
        /// </summary>
        protected CircularBuffer CircularBuffer;
        
        private MeterOutput leftMeter;
        private MeterOutput rightMeter;
        
        /// <summary>
        /// When this is non-null, both status events go through it instead of being called
        /// directly.
        /// </summary>
        private ISynchronizeInvoke eventSynchronizer;
        
        private string mediaUrl;
        
        private AudioUnitStatus status;
        
        private FilterCollection inStreamBufferFilter;
        private FilterCollection outStreamBufferFilter;
        
        private Channel channel;

        private FilteredStream inBufferStream;
        private FilteredStream outBufferStream;

        private FilteredStream meterStream;
        /// <summary>
        /// Passed to both meters whenever the meter chain's output format changes, so it should be
        /// set before MeterStream is assigned or its format changes.
        /// </summary>
        private int processDataSampleCount;
       
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="channel"></param>
        public AudioUnit(Channel channel)
        {
            inStreamBufferFilter = new FilterCollection();

            inBufferStream = new FilteredStream(false);
            inBufferStream.Filter = InStreamBufferFilter;
            // This keeps the output chain starting from whatever the input chain produces;
            // BufferWaveFormat relies on the two formats matching.
            inStreamBufferFilter.OutputFormatChanged += new EventHandler(inStreamBufferFilter_ParametersChanged);

            outStreamBufferFilter = new FilterCollection();


            outBufferStream = new FilteredStream(true);
            outBufferStream.Filter = outStreamBufferFilter;

            leftMeter = new MeterOutput();
            rightMeter = new MeterOutput();

            this.channel = channel;
        }

        #region Properties

        protected FilteredStream MeterStream
        {
            get
            {
                return meterStream;
            }
            set
            {
                // Both handlers are detached from the previous stream first, so a replaced stream
                // no longer drives the meters. The new value must not be null, and its Filter must
                // be a FilterCollection or the cast throws InvalidCastException.
                if (meterStream != null)
                {
                    meterStream.ProcessSamples -= new EventHandler<ProcessSamplesEventArgs>(meterStream_ProcessSamples);
                    ((FilterCollection)meterStream.Filter).OutputFormatChanged -= new EventHandler(meterFilter_OutputFormatChanged);
                }
                meterStream = value;
                meterStream.ProcessSamples += new EventHandler<ProcessSamplesEventArgs>(meterStream_ProcessSamples);
                ((FilterCollection)meterStream.Filter).OutputFormatChanged += new EventHandler(meterFilter_OutputFormatChanged);
            }
        }

        protected int ProcessDataSampleCount
        {
            get
            {
                return processDataSampleCount;
            }
            set
            {
                processDataSampleCount = value;
            }
        }
        /// <summary>
        /// Gets the <see cref="Channel"/> for this AudioUnit. 
        /// </summary>
        public Channel Channel
        {
            get
            {
                return channel;
            }
        }

        /// <summary>
        /// Gets a value indicating whether it should invoke required delegates
        /// on another thread through EventSynchronizer or it has no threading
        /// issue.
        /// </summary>
        public bool HasEventSynchronizer
        {
            get
            {
                return !(eventSynchronizer == null);
            }
        }

        /// <summary>
        /// Gets or sets an object that synchronizes required invokes when an event is to be 
        /// fired.
        /// </summary>
        public ISynchronizeInvoke EventSynchronizer
        {
            get
            {
                return eventSynchronizer;
            }
            protected set
            {
                eventSynchronizer = value;
            }
        }

        public MeterOutput RightMeter
        {
            get
            {
                return rightMeter;
            }
        }

        public MeterOutput LeftMeter
        {
            get
            {
                return leftMeter;
            }
        }
        
        public string MediaUrl
        {
            get
            {
                return mediaUrl;
            }
            protected set
            {
                mediaUrl = value;
            }
        }

        public AudioUnitStatus Status
        {
            get
            {
                return status;
            }
            protected set
            {
                if (status == value) //Meaningless...
                {
                    return;
                }
                // The arguments are built from the old and the new status before the field is
                // assigned.
                StatusChangedEventArgs e = new StatusChangedEventArgs(status, value);
                // Copying the delegate to a local means a handler removed on another thread after
                // the null check cannot leave a null delegate to call.
                EventHandler<StatusChangedEventArgs> preHandler = PreStatusChangedEvent;
                if (preHandler != null)
                {
                    // Pre-change handlers run to completion before the field is assigned, on the
                    // synchronizer's thread if there is one, so they still see the old Status.
                    if (HasEventSynchronizer)
                    {
                        InvokeDelegateOnEventSynchronizer(preHandler, new object[] { this, e });
                    }
                    else
                    {
                        preHandler(this, e);
                    }
                }
                // Only after assignment is the post-change event raised, and that step also
                // switches the meters on or off.
                status = value;
                OnStatusChanged(e);
            }
        }

        public FilterCollection InStreamBufferFilter
        {
            get
            {
                return inStreamBufferFilter;
            }
        }

        public FilterCollection OutStreamBufferFilter
        {
            get
            {
                return outStreamBufferFilter;
            }
        }

        protected WaveFormat BufferWaveFormat
        {
            get
            {
                // This is the input chain's output format, which the constructor's handler also
                // makes the output chain's input format.
                return inBufferStream.Filter.OutputFormat;
            }
        }

        internal virtual FilteredStream OutBufferStream
        {
            get 
            {
                return outBufferStream;
            }
        }

        internal virtual FilteredStream InBufferStream
        {
            get
            {
                return inBufferStream;
            }
        }

        protected bool CanWriteDateOnBuffer
        {
            get
            {
                return !CircularBuffer.HasWriteDataFinished;
            }
        }

        #endregion

        protected virtual void InitializeCircularBuffer(int bufferBlockSize, int bufferBlockCount, 
                                                        bool confineReaderNotWriter, 
                                                        int busyWaitingSleepDuration)
        {
            // Capacity is block size times block count, computed in long so the product cannot
            // overflow int. For example, 65536 bytes times 65536 blocks is 4294967296, beyond
            // int's range.
            CircularBuffer = new CircularBuffer((long)bufferBlockSize * (long)bufferBlockCount);
            CircularBuffer.SynchronizationMode = SynchronizationMode.ThreadBusyWaiting;
            // Both sides busy-wait. True gives the reader the sleep duration and marks the writer
            // as non-confining; false does the reverse.
            if (confineReaderNotWriter)
            {
                CircularBuffer.NonConfiningWriterThread = true;
                CircularBuffer.ReaderBusyWaitingSleepDuration = busyWaitingSleepDuration;
            }
            else
            {
                CircularBuffer.NonConfiningReaderThread = true;
                CircularBuffer.WriterBusyWaitingSleepDuration = busyWaitingSleepDuration;
            }
            // Both filtered streams sit on this one buffer, and each passes data through its own
            // filter chain.
            InBufferStream.SetBaseStream(CircularBuffer);
            OutBufferStream.SetBaseStream(CircularBuffer);
        }

        private void inStreamBufferFilter_ParametersChanged(object sender, EventArgs e)
        {
            outStreamBufferFilter.SetInputFormat(inStreamBufferFilter.OutputFormat);
        }

        /// <summary>
        /// Gets PCM information for the media associated with this audio unit.
        /// </summary>
        public abstract WaveFormat MediaInfo
        {
            get; 
        }
        
        /// <summary>
        /// Gets the current position in samples of io operation of the audio unit.
        /// </summary>
        /// <returns>Current position in samples.</returns>
        public abstract uint GetSamplePosition();

        /// <summary>
        /// Gets the current position as TimeSpan of io operation of the audio unit. 
        /// </summary>
        /// <returns>Current position as TimeSpan</returns>
        public virtual TimeSpan GetPositionDuration()
        {
            // A zero rate, as in an unset format, returns zero instead of dividing by zero.
            // Otherwise, for example, 88200 samples at 44100 samples per second give two seconds.
            if (MediaInfo.SamplesPerSecond == 0)
            {
                return TimeSpan.Zero;
            }
            return TimeSpan.FromSeconds((double)GetSamplePosition()/MediaInfo.SamplesPerSecond);
        }

        void meterFilter_OutputFormatChanged(object sender, EventArgs e)
        {
            // Both meters get bytes per sample from the input chain's output format (16-bit audio
            // gives 2), its sample rate, and processDataSampleCount.
            leftMeter.SetParameters(inStreamBufferFilter.OutputFormat.BitsPerSample / 8,
                                    inStreamBufferFilter.OutputFormat.SamplesPerSecond,
                                    processDataSampleCount, 576);

            rightMeter.SetParameters(inStreamBufferFilter.OutputFormat.BitsPerSample / 8,
                                     inStreamBufferFilter.OutputFormat.SamplesPerSecond,
                                     processDataSampleCount, 576);
        }

        void meterStream_ProcessSamples(object sender, ProcessSamplesEventArgs e)
        {
            // The channel count comes from the meter stream's own chain, but the block size that
            // turns e.Count bytes into a block count comes from the output chain.
            if (meterStream.Filter.OutputFormat.Channels > 1)
            {
                if (leftMeter != null)
                {
                    // For interleaved data the left meter starts at the first sample of the first
                    // block. For example, 4096 bytes of 16-bit stereo with BlockAlign 4 give 1024
                    // blocks.
                    leftMeter.WriteToBufferHalf(e.Samples, e.StartPos, e.Count / OutStreamBufferFilter.OutputFormat.BlockAlign, 2);
                }
                if (rightMeter != null)
                {
                    // The right meter starts one sample later, BitsPerSample / 8 bytes in, so with
                    // 16-bit data it reads the second 2-byte sample of each block.
                    rightMeter.WriteToBufferHalf(e.Samples, e.StartPos + OutStreamBufferFilter.OutputFormat.BitsPerSample / 8,
                                                e.Count / OutStreamBufferFilter.OutputFormat.BlockAlign, 2);
                }
            }
            else
            {
                // With one channel both meters read the same samples and so show the same level.
                if (rightMeter != null)
                {
                    rightMeter.WriteToBufferHalf(e.Samples, e.StartPos, e.Count / OutStreamBufferFilter.OutputFormat.BlockAlign);
                }
                if (leftMeter != null)
                {
                    leftMeter.WriteToBufferHalf(e.Samples, e.StartPos, e.Count / OutStreamBufferFilter.OutputFormat.BlockAlign);
                }
            }
        }

        #region Event/Trigger Management and Launching

        private EventHandler<StatusChangedEventArgs> PreStatusChangedEvent;
        private EventHandler<StatusChangedEventArgs> StatusChangedEvent;

        ///<summary>
        /// Occurs before Status is changed.
        /// <seealso cref="StatusChanged"/>
        ///</summary>
        public event EventHandler<StatusChangedEventArgs> PreStatusChanged
        {
            // MethodImplOptions.Synchronized locks the instance, so concurrent subscribe and
            // unsubscribe calls do not lose handlers.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                PreStatusChangedEvent += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                PreStatusChangedEvent -= value;
            }
        }

        ///<summary>
        /// Occurs after Status is changed.
        /// <seealso cref="PreStatusChanged"/>
        ///</summary>
        public event EventHandler<StatusChangedEventArgs> StatusChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                StatusChangedEvent += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                StatusChangedEvent -= value;
            }
        }

        protected virtual void OnStatusChanged(StatusChangedEventArgs e)
        {
            if (StatusChangedEvent != null)
            {
                if (HasEventSynchronizer)
                {
                    // BeginInvoke does not wait, so post-change handlers may run after this method
                    // returns, and even after later status changes.
                    BeginInvokeDelegateOnEventSynchronizer(StatusChangedEvent, new object[] { this, e });
                }
                else
                {
                    StatusChangedEvent(this, e);
                }
            }
            if (leftMeter != null)
            {
                // Any status other than Playing or Recording clears and disables both meters;
                // those two statuses enable them.
                if (e.CurrentStatus != AudioUnitStatus.Playing && e.CurrentStatus != AudioUnitStatus.Recording)
                {
                    rightMeter.Reset();
                    leftMeter.Reset();
                    leftMeter.Enabled = rightMeter.Enabled = false;
                }
                else
                {
                    leftMeter.Enabled = rightMeter.Enabled = true;
                }
            }
        }
        #endregion

        #region Teminology: EventSynchronizer and SyncroContext
        protected void InvokeDelegateOnEventSynchronizer(Delegate del, params object[] parameters)
        {
            // ISynchronizeInvoke.Invoke blocks until the delegate has run on the synchronizer's
            // thread. Callers check HasEventSynchronizer first, because a null synchronizer throws
            // here.
            eventSynchronizer.Invoke(del, parameters);
        }

        protected void BeginInvokeDelegateOnEventSynchronizer(Delegate del, params object[] parameters)
        {
            eventSynchronizer.BeginInvoke(del, parameters);
        }
        #endregion
        /// <summary>
        /// Public entry to the protected Status setter, so outside code changes status through the
        /// same event and meter path.
        /// </summary>
        public void SetStatus(AudioUnitStatus status)
        {
            Status = status;
        }

        /// <summary>
        /// Releases nothing here; subclasses that own resources override it.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
