using System;
using System.Collections.Generic;
using System.IO;
using DaldaRa.ManagedAsio;
using System.ComponentModel;

namespace DaldaRa
{
	#region PlayItem
	/// <summary>
	/// A playable source with in and out points in input samples, fades, looping, filters and
	/// position notifications. A URI-based item opens its media lazily in ProcessMedia.
	/// </summary>
	public class PlayItem
	{
        #region Fields
        MediaURI uri; //if we DO NOT use the new Stream property uri will be empty for us.
        /// <summary>
        /// Stored in input-sample units; the properties convert through the filters to output
        /// samples.
        /// </summary>
        uint markInSamplePos;
        uint markOutSamplePos;
		/// <summary>
		/// Input sample count, used to clamp the out point; it stays 0 for live items.
		/// </summary>
		uint originalSampleCount;
        bool loop;
        bool isLive;
        
        Stream mediaStream;
        DirectShowSampleFeed sampleFeed;
        FilteredStream filteredSampleStream;
        FilterCollection filters = new FilterCollection();
        bool isMediaProcessed;
		List<PositionNotificationHandle> notifications = new List<PositionNotificationHandle>();

        event EventHandler<MarkInOutChangedEventArgs> markinChanged;
        event EventHandler<MarkInOutChangedEventArgs> markoutChanged;
        event EventHandler fadeInDurationChanged;
        event EventHandler fadeOutDurationChanged;
        event EventHandler loopChanged;

        TimeSpan fadeInDuration = TimeSpan.Zero;
        TimeSpan fadeOutDuration = TimeSpan.Zero;
        #endregion

		#region Constructors
        /// <summary>
        /// Creates a play item nased on the specified URI.
        /// </summary>
		public PlayItem(MediaURI uri, uint markInSamplePos, uint markOutSamplePos)
		{
            // Only this constructor checks the order; the stream constructors accept any pair of
            // values.
            if (markInSamplePos >= markOutSamplePos)
                throw new ArgumentException("Markout value must be greater than Markin.", "markOutSamplePos");
			this.markInSamplePos = markInSamplePos;
			this.markOutSamplePos = markOutSamplePos;
            this.uri = uri;
		}
        /// <summary>
        /// creates a play item nased on the specified URI, mark-in the head, and mark-out the tail.
        /// </summary>
        /// <param name="uri">the uri to base upon</param>
        public PlayItem(MediaURI uri)
            : this(uri, 0, uint.MaxValue)
        {
        }

        /// <summary>
        /// Creates a play item out of the specified media stream at the specified point.
        /// </summary>
        public PlayItem(Stream mediaStream, uint markInSamplePos, uint markOutSamplePos)
        {
            if (mediaStream == null)
                throw new ArgumentNullException("mediaStream");
            this.markInSamplePos = markInSamplePos;
            this.markOutSamplePos = markOutSamplePos;
            this.mediaStream = mediaStream;
        }

        /// <summary>
        /// Creates a play item out of the specified media stream. mark-in the head, and mark-out the tail.
        /// </summary>
        /// <param name="mediaStream">the stream to base upon</param>
        public PlayItem(Stream mediaStream)
            :this (mediaStream, 0, uint.MaxValue)
        {
        }
        /// <summary>
        /// Creates a play item out of the specified sample stream of the specified format at the specified point.
        /// </summary>
        /// <param name="sampleStream">the sample stream to base upon</param>
        public PlayItem(Stream sampleStream, WaveFormat format, uint markInSamplePos, uint markOutSamplePos)
            :this(sampleStream, format, markInSamplePos, markOutSamplePos, false)
        {
        }
        internal PlayItem(Stream sampleStream, WaveFormat format, uint markInSamplePos, uint markOutSamplePos, bool isLive)
        {
            if (sampleStream == null)
                throw new ArgumentNullException("sampleStream");
            this.isLive = isLive;
            this.markInSamplePos = markInSamplePos;
            this.markOutSamplePos = markOutSamplePos;
            filters.SetInputFormat(format);
            // Sample-stream items are ready at once, and ProcessMedia returns immediately for
            // them.
            filteredSampleStream = new FilteredStream(filters, sampleStream, true);
            if(!isLive)
                originalSampleCount = (uint)(sampleStream.Length / format.BlockAlign);
            isMediaProcessed = true;
        }
        /// <summary>
        /// Creates a play item out of the specified sample stream of the specified format. mark-in the head, and mark-out the tail.
        /// </summary>
        /// <param name="sampleStream">the sample stream to base upon</param>
        public PlayItem(Stream sampleStream, WaveFormat format)
            :this(sampleStream, format, 0, uint.MaxValue)
        {
        }
		#endregion
        #region Properties
        public bool IsLive
        {
            get { return isLive; }
        }
        /// <summary>
		/// Gets the number of samples account for this play item.
		/// </summary>
		public uint SampleCount
		{
			get
			{
                if (isLive)
                    throw new NotSupportedException("Cannot Get SampleCount of Live Play Item");
                if (filteredSampleStream == null)
				    return 0;
				// With no filters, input and output sample counts are the same.
				if (filters.Count == 0)
					return (uint)(filteredSampleStream.BaseStream.Length / filters.InputFormat.BlockAlign);
				else
					return filters.QueryOutputSampleCount((uint)(filteredSampleStream.BaseStream.Length / filters.InputFormat.BlockAlign));
			}
		}

		/// <summary>
		/// Gets the duration of the sample stream used to create this play item.
		/// </summary>
		public TimeSpan Duration
		{
			//the stream length does not account for the mark-in/out of this play item, hence it should be
			//bypassed.
			get
			{
                if (isLive)
                    throw new NotSupportedException("Cannot Get Duration of Live Play Item");
                if (filteredSampleStream == null)
                    return TimeSpan.Zero;
				// Uses the filtered length and output byte rate and ignores the in and out points.
				return TimeSpan.FromSeconds((double)filteredSampleStream.TranslateBaseStreamLen(filteredSampleStream.BaseStream.Length) / filters.OutputFormat.ByteRate);
			}
		}

		/// <summary>
		/// Gets a read-only stream based on the sample container of the media file used to create this play item.
		/// </summary>
		public Stream SampleStream
		{
			get 
			{
                if (!isMediaProcessed)
                    return null;
				if(filters.Count > 0)
					return filteredSampleStream;
				else
					return filteredSampleStream.BaseStream;
			}
		}
		/// <summary>
		/// Gets the wave format of sample stream underlying underlying wave data.
		/// </summary>
		public WaveFormat SampleStreamFormat
		{
			get{ return filters.OutputFormat; }
		}
        /// <summary>
        /// Gets or sets whether this play item should loop
        /// </summary>
        public bool Loop
        {
            get { return loop; }
            set 
            {
                if (value && isLive)
                    throw new NotSupportedException("Live play item does not support loop.");
                if (loop == value)
                    return;
                loop = value;
                OnLoopChanged(EventArgs.Empty);
            }
        }
		/// <summary>
		/// Gets or sets value indicating the sample position at which the playing of thes sample stream should start from.
		/// </summary>
		public uint MarkInSamplePos
		{
			get
            {
                if (isLive)
                    return 0;
                // The stored value is in input samples, so it is converted to output samples for
                // callers.
                return filters.QueryOutputSampleCount(markInSamplePos);
            }
			set
            {
                if (isLive)
                    throw new NotSupportedException("Live Play Item does not support Mark in/out");
                // The comparison is made in input units, so the in point may equal the out point.
                uint newMarkInSamplePos = filters.QueryInputSampleCount(value);
                if (newMarkInSamplePos > markOutSamplePos)
                    throw new ArgumentException("markin value cannot be greater than markout value.", "value");

                if (markInSamplePos == newMarkInSamplePos)
                    return;
                // The old value is read through the getter first, so the event reports both values
                // in output units.
                MarkInOutChangedEventArgs e = new MarkInOutChangedEventArgs(MarkInSamplePos, value);
				markInSamplePos = newMarkInSamplePos;
				OnMarkinChanged(e);
            }
		}

		/// <summary>
        /// Gets or sets value indicating the sample position at which the playing of thes sample stream should stop.
        /// </summary>
		public uint MarkOutSamplePos
		{
			get
            {
                if (isLive)
                    return uint.MaxValue;
                //the markout value may be greater than the original sample count.
                return filters.QueryOutputSampleCount(Math.Min (markOutSamplePos, originalSampleCount));
            }
			set
			{
                if (isLive)
                    throw new NotSupportedException("Live Play Item does not support Mark in/out");
                // Setting uint.MaxValue after filtering is stored as its input equivalent, so the
                // out point can still mean the end.
                uint newMarkOutSamplePos = filters.QueryInputSampleCount(value);
                if (newMarkOutSamplePos < markInSamplePos)
                    throw new ArgumentException("markout value cannot be less than markoin value.", "value");

                if (markOutSamplePos == newMarkOutSamplePos)
                    return;
                MarkInOutChangedEventArgs e = new MarkInOutChangedEventArgs(MarkOutSamplePos, value);
				markOutSamplePos = newMarkOutSamplePos;
				OnMarkoutChanged(e);
            }
		}

        /// <summary>
        /// Gets the URI underlying this play item.
        /// </summary>
        public MediaURI MediaURI { get { return uri; } }

        /// <summary>
        /// Gets or sets a value indicating duration of fade in.
        /// </summary>
        public TimeSpan FadeInDuration 
        {
            get { return fadeInDuration; }
            set
            {
                if (value == fadeInDuration)
                    return;
                fadeInDuration = value;
                OnFadeInDurationChanged(EventArgs.Empty);
            }
        }
        /// <summary>
        /// Gets or sets a value Indicating duration of fade out.
        /// </summary>
        public TimeSpan FadeOutDuration 
        { 
            get { return fadeOutDuration; }
            set
            {
                if (value == fadeOutDuration)
                    return;
                fadeOutDuration = value;
                
                OnFadeOutDurationChanged(EventArgs.Empty);
            }
        }
		#endregion
        #region Events
        public event EventHandler<MarkInOutChangedEventArgs> MarkinChanged
        {
            add { markinChanged += value; }
            remove { markinChanged -= value; }
        }
        public event EventHandler<MarkInOutChangedEventArgs> MarkoutChanged
        {
            add { markoutChanged += value; }
            remove { markoutChanged -= value; }
        }
        public event EventHandler FadeInDurationChanged
        {
            add { fadeInDurationChanged += value; }
            remove { fadeInDurationChanged -= value; }
        }
        public event EventHandler FadeOutDurationChanged
        {
            add { fadeOutDurationChanged += value; }
            remove { fadeOutDurationChanged -= value; }
        }
        public event EventHandler LoopChanged
        {
            add { loopChanged += value; }
            remove { loopChanged -= value; }
        }
        #endregion
        protected virtual void OnMarkoutChanged(MarkInOutChangedEventArgs e)
        {
            if (markoutChanged != null)
                markoutChanged(this, e);
        }
        protected virtual void OnMarkinChanged(MarkInOutChangedEventArgs e)
        {
            if (markinChanged != null)
                markinChanged(this, e);
        }
        protected virtual void OnFadeOutDurationChanged(EventArgs e)
        {
            if (fadeOutDurationChanged != null)
                fadeOutDurationChanged(this, e);
        }
        protected virtual void OnFadeInDurationChanged(EventArgs e)
        {
            if (fadeInDurationChanged != null)
                fadeInDurationChanged(this, e);
        }
        protected virtual void OnLoopChanged(EventArgs e)
        {
            if (loopChanged != null)
                loopChanged(this, e);
        }
        
        #region Processing
        internal bool IsMediaProcessed { get { return isMediaProcessed; } }
        /// <summary>
        /// The message of the last failure in ProcessMedia, or null.
        /// </summary>
        internal string LoadError { get; private set; }

        /// <summary>
        /// Performs precise media processing.
        /// </summary>
        internal bool ProcessMedia()
        {
            if (isMediaProcessed)
                return true;
            try
            {
                // Stream-based items have an empty URI and use the mediaStream passed to the
                // constructor.
                if (!uri.Equals(MediaURI.Empty))
                    mediaStream = uri.CreateStream();

                if (mediaStream != null)
                {
                    //detect wave 
                    WaveInfo info = WaveInfo.OpenWave(mediaStream);

                    // Corrupt or unsupported formats are decoded with DirectShow from the URI;
                    // this path needs a URI, because the stream has just been closed. A stream
                    // item has none, so its stream is kept and read as it is.
                    if (!uri.Equals(MediaURI.Empty) && (info.IsFormatCorrupt || ShouldProcessUsingDirectShow(info.MediaFormat)))
                    {
                        mediaStream.Close();
                        //do direct show processing
                        sampleFeed = new DirectShowSampleFeed(uri, 1024 * 300);

                        if (!sampleFeed.Process())
                            return isMediaProcessed = false;

                        //at this time we should set new format since we have not initialized the filter collection before now.
                        filters.SetInputFormat(sampleFeed.Format);
                        filteredSampleStream = new FilteredStream(filters, sampleFeed.GetSampleStream(), true);
                        // Estimated from the decoded duration, which may differ by a few samples
                        // from the actual stream.
                        originalSampleCount = (uint)(sampleFeed.Duration.TotalSeconds * sampleFeed.Format.SamplesPerSecond);
                        return isMediaProcessed = true;
                    }

                    // Only a corrupt stream item reaches this check; its stream stays open.
                    if (info.IsFormatCorrupt)
                    {
                        CloseIfCanReopen();
                        return false;
                    }
                    Stream sampleStream = info.CreateSampleStream(mediaStream);
                    filters.SetInputFormat(info.MediaFormat);
                    filteredSampleStream = new FilteredStream(filters, sampleStream, true);

                    originalSampleCount = (uint)(sampleStream.Length / info.MediaFormat.BlockAlign);
                    return isMediaProcessed = true;
                }
                else
                    return isMediaProcessed = false;
            }
            catch (Exception ex)
            {
                // Any failure is reported as not processed, and the item can be tried again.
                LoadError = ex.Message;
                return isMediaProcessed = false;
            }
         
        }
        /// <summary>
        /// Determines whether the media file being played should be processed using directshow methods.
        /// </summary>
        /// <param name="f"></param>
        private bool ShouldProcessUsingDirectShow(WaveFormat f)
        {
            //only 16bit or 24bit samples at 48000 samples per second with one or two channels
            //are processed directly; everything else goes through directshow.
            if (f.BitsPerSample == 16 || f.BitsPerSample == 24)
                if (f.SamplesPerSecond == 48000)
                    return f.Channels != 1 && f.Channels != 2;
            return true;
        }
        /// <summary>
        /// Only URI-based items can be closed and reopened later; for stream items this returns
        /// false and leaves everything open.
        /// </summary>
        internal bool CloseIfCanReopen()
        {
            if (!uri.Equals(MediaURI.Empty))
            {
                if(mediaStream != null)
                    mediaStream.Close();
                if(sampleFeed != null)
                    sampleFeed.Close();
                isMediaProcessed = false;
                return true;
            }
            else
                return false;
        }
        internal void CheckNotifications(ISynchronizeInvoke eventSynchronizer, uint samplePos)
        {
            // Every handle is checked on every call, and each handle decides itself whether
            // samplePos has reached it.
            for (int i = 0; i < notifications.Count; i++)
                notifications[i].CheckPosition(eventSynchronizer, samplePos);
        }
        internal bool RemoveFilter(ISoundFilter filter)
        {
            return filters.Remove(filter);
        }
        internal void InsertFilterUniquely(int index, ISoundFilter filter)
        {
            filters.UniquelyInsert(index, filter);
        }
        internal void AddFilter(ISoundFilter filter)
        {
            filters.Add(filter);
        }
        #endregion
        #region Play methods
        public void ClearMarkinOut()
        {
            // The in point is reset first so the out point check cannot fail against an old in
            // point.
            MarkInSamplePos = 0;
            MarkOutSamplePos = uint.MaxValue;
        }
        public PositionNotificationHandle RegisterNotify(TimeSpan duration)
        {
            if (!isMediaProcessed)
                throw new InvalidOperationException("Cannot Set notification on play item while it is not processed.");
            // Milliseconds × rate / 1000; 1.5 s at 48 kHz gives 72000 samples.
            return RegisterNotify((uint)(duration.TotalMilliseconds * SampleStreamFormat.SamplesPerSecond / 1000d), duration);
        }
        public PositionNotificationHandle RegisterNotify(uint samplePosition)
        {
            if (!isMediaProcessed)
                throw new InvalidOperationException("Cannot Set notification on play item while it is not processed.");
            // The conversion uses the output sample rate.
            return RegisterNotify(samplePosition, TimeSpan.FromMilliseconds(samplePosition * 1000d / SampleStreamFormat.SamplesPerSecond));
        }
        private PositionNotificationHandle RegisterNotify(uint samplePosition, TimeSpan duration)
        {
            if (isLive)
                throw new NotSupportedException("Live Play Item does not support Notification");
            PositionNotificationHandle h = new PositionNotificationHandle(samplePosition, duration);
            notifications.Add(h);
            return h;
        }
        public bool UnregisterNotification(PositionNotificationHandle h)
        {
            // The handle is disposed even when it was not registered on this item.
            h.Dispose();
            return notifications.Remove(h);
        }
        #endregion
    }
	#endregion

    #region Live Play Item
    /// <summary>
    /// A live stream has no length, so looping, in and out points and notifications are not
    /// supported.
    /// </summary>
    public class LivePlayItem : PlayItem
    {
        public LivePlayItem(Stream sampleStream, WaveFormat format)
            : base(sampleStream, format, 0, uint.MaxValue, true)
        { }
    }
    #endregion

}
