/*
 * Records samples from an input channel into a stream, a new .wav file, or an existing .wav file
 * that is trimmed and then appended to. Capture fills a circular buffer, and a single background
 * drain thread copies it block by block into the sample stream. When a media stream is present,
 * the drain thread rewrites the header after every block and closes the stream when the session
 * ends. Stopping sets the Stopped status, which marks the buffer as finished and waits for the
 * drain thread to flush it. Starting a session requires the Cleaned status, and the thread is
 * woken for each session through aResetEvent. An optional monitor is fed the incoming samples
 * unless the subclass handles monitoring itself.
 */
namespace DaldaRa
{
using System;
using System.IO;
using System.ComponentModel;
using System.Threading;

public abstract class Recorder : AudioUnit {
	
	/// <summary>
	/// When a subclass returns true, InitializeMonitor creates no monitor, and
	/// InBufferStream_ProcessSamples forwards nothing.
	/// </summary>
	protected abstract bool ImplementorHandlesMonitorInternally {get;}

	private Thread bufferDrainThread;
	private Stream sampleStream;
	private Stream mediaStream;
	private int bufferDrainBlockSize;
	private AutoResetEvent aResetEvent = new AutoResetEvent(false);
	private int customChunkLength;
	private CustomChunksRequestEventArgs eventArgsForCustomChunk;

	private Monitor monitor;
	private int monitorBufferSize = -1;
	private IntPtr monitorOwnerHandle = IntPtr.Zero;
	
	uint maxSampleStreamLength = 0; // 0 indicates no max is specified
	/// <summary>
	/// Drive of MediaUrl, used by DrainBuffer for the free-space check; null when the target is not
	/// a lettered drive path.
	/// </summary>
	DriveInfo d;

	bool isRecordingOnExistingFile = false;
	WaveInfo existingFileFormat;

	/// <summary>
	/// Reused for every drain read, so its length equals bufferDrainBlockSize and bounds each read
	/// and write.
	/// </summary>
	byte[] bufferForDrain;
	int lenReadFromBuffer;
	
	public Recorder(int bufferDrainBlockSize, int bufferDrainBlockCount, Channel channel) : this(bufferDrainBlockSize, bufferDrainBlockCount, channel, null){}
	public Recorder(int bufferDrainBlockSize, int bufferDrainBlockCount, Channel channel, ISynchronizeInvoke eventSynchronizer) : base (channel) {
		if(!channel.IsInput) {
			throw new ArgumentException("Cannot specify an output channel for Recorder.");
		}

		// Only an input channel is accepted, and the block size must divide evenly by 6.
		if(bufferDrainBlockSize % 6 != 0) {
			throw new ArgumentException("buffer drain block size must be a multiple of 6.", "bufferDrainBlockSize");
		}

        this.EventSynchronizer = eventSynchronizer;
		// The drain thread is created here, but it is started only by the first
		// BeginRecordSampleStream.
		this.bufferDrainThread = new Thread(new ThreadStart(this.DrainBuffer));
		this.bufferDrainThread.Name = "BufferDrainThread";
		this.bufferDrainThread.IsBackground = true;
		this.InitializeCircularBuffer(bufferDrainBlockSize, bufferDrainBlockCount, true, 150);
		this.MeterStream = this.InBufferStream;
        this.InBufferStream.ProcessSamples += new EventHandler<ProcessSamplesEventArgs>(InBufferStream_ProcessSamples);
        
        this.bufferDrainBlockSize = bufferDrainBlockSize;
        this.bufferForDrain = new byte[bufferDrainBlockSize];
	}

    /// <summary>
    /// Incoming samples reach the monitor only when a monitor exists, monitoring is enabled and the
    /// subclass does not monitor internally.
    /// </summary>
    private void InBufferStream_ProcessSamples(object sender, ProcessSamplesEventArgs e) {
        if(!ImplementorHandlesMonitorInternally && this.monitor != null && this.MonitorEnabled) {
            monitor.WriteBytes(e.Samples, e.StartPos, e.Count);
        }
    }

    public override WaveFormat MediaInfo {
		get {
			return this.OutStreamBufferFilter.OutputFormat;
		}
	}

	bool monitorEnabled = false;
	public bool MonitorEnabled {
		get {
			return this.monitorEnabled;
		}
		set {
			// This early return also ends the loop with monitor_EnableChanged, which assigns the
			// monitor's own state back to this property.
			if(this.monitorEnabled == value)
				return;

			monitorEnabled = value;
			if(monitor != null)
				this.monitor.Enabled = value;
			this.OnMonitorEnabledChanged(EventArgs.Empty);
		}
	}
	
	Channel monitorChannel;
	public Channel MonitorChannel {
		get {
			return this.monitorChannel;
		}
	}

	#region Event stuff
	event EventHandler monitorEnabledChanged;
	public event EventHandler MonitorEnabledChanged {
		add {
			this.monitorEnabledChanged += value;
		}
		remove {
			this.monitorEnabledChanged -= value;
		}
	}

	event EventHandler bufferOverrun;
	public event EventHandler BufferOverrun {
		add {
			this.bufferOverrun += value;
		}
		remove {
			this.bufferOverrun -= value;
		}
	}

	event EventHandler<CustomChunksRequestEventArgs> customChunksRequest;
	public event EventHandler<CustomChunksRequestEventArgs> CustomChunksRequest {
		add {
			this.customChunksRequest += value;
		}
		remove {
			this.customChunksRequest -= value;
		}
	}

	event EventHandler diskFull;
	public event EventHandler DiskFull {
		add {
			diskFull += value;
		}
		remove {
			diskFull -= value;
		}
	}

	event EventHandler mediaReachedMax;
	public event EventHandler MediaReachedMax {
		add {
			mediaReachedMax += value;
		}
		remove {
			mediaReachedMax -= value;
		}
	}

	/// <summary>
	/// Unlike the other raisers, this one always runs the handlers directly, which means they run
	/// on the drain thread inside UpdateHeaderInfo.
	/// </summary>
	protected virtual void OnCustomChunksRequest(CustomChunksRequestEventArgs e) {
		if(this.customChunksRequest != null)
			this.customChunksRequest(this, e);
	}

	protected virtual void OnMonitorEnabledChanged(EventArgs e) {
		if(this.monitorEnabledChanged != null) {
            // With a synchronizer, handlers run through it. Otherwise they run on the raising
            // thread, which is the drain thread for DiskFull and MediaReachedMax.
            if (HasEventSynchronizer) {
                InvokeDelegateOnEventSynchronizer(monitorEnabledChanged, new object[] { this, e });
            }
            else
                this.monitorEnabledChanged(this, e);
		}
	}

	protected virtual void OnDiskFull(EventArgs e) {
		if(diskFull != null) {
            if (HasEventSynchronizer) {
                InvokeDelegateOnEventSynchronizer(diskFull, new object[] { this, e });
            }
            else
                this.diskFull(this, e);
		}
	}

	protected virtual void OnMediaReachedMax(EventArgs e) {
		if(mediaReachedMax != null) {
            if (HasEventSynchronizer) {
                InvokeDelegateOnEventSynchronizer(mediaReachedMax, new object[] { this, e });
            }
            else
                this.mediaReachedMax(this, e);
		}
	}
	#endregion

	/// <summary>
	/// On Stop, the drain thread is told that no more data will come. Unless made on the drain thread
	/// itself, the call then blocks until
	/// the thread sets recorderBufferFlushed, so the buffered samples are written and the media
	/// stream is closed before listeners see Stopped.
	/// </summary>
	protected override void OnStatusChanged(StatusChangedEventArgs e) {
		// The wait is skipped on the drain thread itself, because that thread calls Stop and is
		// also the only one that sets recorderBufferFlushed. Waiting there would never end.
		if(e.CurrentStatus == AudioUnitStatus.Stopped) {
			CircularBuffer.SetNoMoreDataToWrite(true);
			recorderBufferFlushed = false;
			while(!recorderBufferFlushed && Thread.CurrentThread != bufferDrainThread) {
				Thread.Sleep(200);
			}
		}
		base.OnStatusChanged (e);
	}

	/// <summary>
	/// Volatile because the drain thread writes this flag while the stopping thread polls it.
	/// </summary>
	volatile bool recorderBufferFlushed = false;

	/// <summary>
	/// Settings are stored in every case. They take effect at once only while recording; otherwise
	/// they are applied when the next session begins. A buffer size of -1 selects the CreateMonitor
	/// overload that takes no size.
	/// </summary>
	public void SetMonitorParameters(Channel monitorChannel, int monitorBufferSize, IntPtr ownerHandle) {
		this.monitorChannel = monitorChannel;
		this.monitorBufferSize = monitorBufferSize;
		this.monitorOwnerHandle = ownerHandle;
		if(this.Status == AudioUnitStatus.Recording) {
			InitializeMonitor(monitorChannel, monitorBufferSize, ownerHandle);
		}
	}
	public void SetMonitorParameters(Channel monitorChannel, IntPtr ownerHandle) {
		this.SetMonitorParameters(monitorChannel, -1, ownerHandle);
	}
	public void SetMonitorParameters(Channel monitorChannel, int monitorBufferSize) {
		this.SetMonitorParameters(monitorChannel, monitorBufferSize, IntPtr.Zero);
	}
	public void SetMonitorParameters(Channel monitorChannel) {
		this.SetMonitorParameters(monitorChannel, -1, IntPtr.Zero);
	}

	public override uint GetSamplePosition() {
		// Counts frames already written plus those still buffered. For example, with 16-bit
		// stereo, 40000 written bytes and 8000 pending bytes give 48000/2/2 = 12000.
		return (uint) ((this.sampleStream.Length + this.OutBufferStream.TranslateBaseStreamLen(this.CircularBuffer.AvailableBytesToRead))/(MediaInfo.BitsPerSample/8)/MediaInfo.Channels);
	}

	public void Stop() {
		this.Status = AudioUnitStatus.Stopped;
	}
	public void Pause() {
		this.Status = AudioUnitStatus.Paused;
	}
	public void Record() {
		// A paused or stopped session can resume, but Cleaned means no session has been started.
		if(this.Status == AudioUnitStatus.Cleaned)
			throw new InvalidOperationException("Cannot continue record operation while no record session has started.");

		this.Status = AudioUnitStatus.Recording;
	}
	
	public void BeginRecordOnExisting(string existingMedia) {
		this.BeginRecordOnExisting(existingMedia, TimeSpan.MinValue);
	}
	public void BeginRecordOnExisting(string existingMedia, TimeSpan trimAfterTimeOffset) {
		if(!File.Exists(existingMedia)) {
			throw new System.IO.FileNotFoundException("Media not found", existingMedia);
		}

		WaveInfo info = WaveInfo.OpenWave(new MediaURI(existingMedia));
		if(info == null || info.IsFormatCorrupt) {
			throw new BadWaveFormatException();
		}

		// Length is counted in sample frames, meaning data bytes divided by BlockAlign. A MinValue
		// or negative offset keeps the whole file. At 44100 Hz, an offset of 2.5 s gives 2500 ×
		// 44.1 = 110250 frames, and the smaller of that and the full length is kept.
		uint wholeLen = (uint) info.SamplesByteLength/(uint)info.MediaFormat.BlockAlign;
		if(!trimAfterTimeOffset.Equals(TimeSpan.MinValue) && trimAfterTimeOffset >= TimeSpan.Zero)
			wholeLen = Math.Min(wholeLen, (uint) (trimAfterTimeOffset.TotalMilliseconds * (info.MediaFormat.SamplesPerSecond/1000.0)));

		BeginRecordOnExisting(existingMedia, info, wholeLen);
	}

	public void BeginRecordOnExisting(string existingMedia, uint trimAfterSamplePos) {
		if(!File.Exists(existingMedia)) {
			throw new System.IO.FileNotFoundException("Media not found", existingMedia);
		}

		WaveInfo info = WaveInfo.OpenWave(new MediaURI(existingMedia));
		if(info == null || info.IsFormatCorrupt) {
			throw new BadWaveFormatException();
		}
		// The sample position is clamped to the existing length, so the file is never extended
		// here.
		uint wholeLen = (uint) info.SamplesByteLength/(uint)info.MediaFormat.BlockAlign;
		wholeLen = Math.Min(wholeLen, trimAfterSamplePos);

		BeginRecordOnExisting(existingMedia, info, wholeLen);
	}

	void BeginRecordOnExisting(string existingMedia, WaveInfo info, uint trimAfterSamplePos) {
		if(this.Status != AudioUnitStatus.Cleaned) {
			throw new InvalidOperationException("Cannot start a new record session since previous session is running.");
		}
		
        this.isRecordingOnExistingFile = true;
        this.existingFileFormat = info;
        
		// Truncation keeps everything up to the data chunk's 8-byte id and size, plus the retained
		// frames. Seeking to the end then makes new samples follow them. fs is passed as the media
		// stream, so the drain thread patches the header and closes the file.
		FileStream fs = new FileStream(existingMedia, FileMode.Open, FileAccess.Write, FileShare.None, 8, FileOptions.WriteThrough);
		long newLen = info.GetChunkOffset("data")+8+(trimAfterSamplePos*info.MediaFormat.BlockAlign);
		fs.SetLength(newLen);
		fs.Seek(0, SeekOrigin.End);
		BeginRecordSampleStream(
			new XStreams.SubStream(
			fs, 
			info.GetChunkOffset("data")+8, newLen), 
			info.MediaFormat, 
			fs);
        // Set after BeginRecordSampleStream, because that call clears MediaUrl.
        MediaUrl = existingMedia;
	}

	public void BeginRecord(string destination, WaveFormat format) {
		this.BeginRecord(destination, format, 0);
	}
	public void BeginRecord(string destination, WaveFormat format, int customChunkLength) {
		// FileMode.Create truncates any existing file. If starting fails, the session is stopped
		// and the file closed before the exception is rethrown.
		FileStream fs = new FileStream(destination, FileMode.Create, FileAccess.Write, FileShare.None, 8, FileOptions.WriteThrough);
		try {
			this.BeginRecord(fs, format, customChunkLength);
			MediaUrl = destination;
		}
		catch {
			this.Stop();
			fs.Close();
			throw;
		}
	}
	public void BeginRecord(Stream destination, WaveFormat format) {
		this.BeginRecord(destination, format, 0);
	}
	public void BeginRecord(Stream destination, WaveFormat format, int customChunkLength) {
		if(customChunkLength < 0)
			throw new ArgumentException("Chunk length cannot be negative.", "customChunkLength");

		this.customChunkLength = customChunkLength;
		if(Status != AudioUnitStatus.Cleaned) {
			throw new InvalidOperationException("Cannot start a new record session since previous session is running.");
		}
		this.isRecordingOnExistingFile = false;

		// Room is reserved for the RIFF and format chunks, the custom chunk and the data preamble.
		// UpdateHeaderInfo later writes these in that same order. Shorter streams are padded with
		// zeros, and samples start at reservePosition.
		long reservePosition = Wave.RiffAndFormatChunksLength + Wave.DataChunkPreambleLength + customChunkLength;
		if(destination.Length < reservePosition)
			destination.Write(new byte[reservePosition - destination.Length], 0, (int)(reservePosition-destination.Length));

		this.BeginRecordSampleStream(
			new XStreams.SubStream(
			destination,
			reservePosition, 0),
			format,
			destination);
		
		// Assigned after BeginRecordSampleStream, because that method resets the limit to 0.
		maxSampleStreamLength = Wave.GetMaxWaveSampleBytes(customChunkLength);
	}

	/// <summary>
	/// Raw samples only: with no media stream, no header is written and the drain thread closes
	/// nothing.
	/// </summary>
	public void BeginRecordSampleStream(Stream destination, WaveFormat format) {
		this.isRecordingOnExistingFile = false;
		this.BeginRecordSampleStream(destination, format, null);
	}

	void BeginRecordSampleStream(Stream destination, WaveFormat format, Stream mediaStream) {
		if(Status != AudioUnitStatus.Cleaned) {
			throw new InvalidOperationException("Cannot start a new record session since previous session is running.");
		}

		this.sampleStream = destination;
		this.mediaStream = mediaStream;
		maxSampleStreamLength = 0;	// 0 indicates no hard limit to max size.
		// The thread runs an endless loop, so it is started once. Later sessions wake it through
		// aResetEvent.
		if((bufferDrainThread.ThreadState & ThreadState.Unstarted) == ThreadState.Unstarted)
			this.bufferDrainThread.Start();
		
		MediaUrl = null;

		InBufferStream.Filter.SetInputFormat(format);
		InitializeMonitor(this.monitorChannel, this.monitorBufferSize, monitorOwnerHandle);

		// The format and monitor are set before the drain thread is released and the status
		// becomes Recording.
		this.aResetEvent.Set();
		this.Status = AudioUnitStatus.Recording;
	}
	
	void InitializeMonitor(Channel monitorChannel, int monitorBufferSize, IntPtr ownerHandle) {
		// No rebuild happens when the requested channel, buffer size and owner handle all match
		// the current monitor.
		if(monitorChannel == null || ImplementorHandlesMonitorInternally || (monitor != null && monitor.Channel.Equals(monitorChannel) && monitor.BufferSize == monitorBufferSize && monitor.OwnerHandle == ownerHandle))
			return;

		bool StartEnabled = false;
		// The old monitor is detached and disabled, and its enabled state is carried over to the
		// new one.
		if(monitor != null) {
			this.monitor.EnableChanged -= new EventHandler(monitor_EnableChanged);
			StartEnabled = monitor.Enabled;
			monitor.Enabled = false;
		}
		if(monitorBufferSize == -1)
			this.monitor = Monitor.CreateMonitor(monitorChannel, InStreamBufferFilter.InputFormat, ownerHandle);
		else
			this.monitor = Monitor.CreateMonitor(monitorChannel, InStreamBufferFilter.InputFormat, monitorBufferSize, ownerHandle);
		
		if(monitor == null) {
			throw new ApplicationException("Could not create monitor object for channel " + monitorChannel.ToString());
		}

		monitor.Enabled = StartEnabled;
		monitor.EnableChanged += new EventHandler(monitor_EnableChanged);
	}

	private void monitor_EnableChanged(object sender, EventArgs e) {
		MonitorEnabled = monitor.Enabled;
	}

	private void DrainBuffer() {
		while(true) {
			// One pass of the outer loop handles one session. It waits for BeginRecordSampleStream
			// and ends by closing the media stream and signalling the flush.
			aResetEvent.WaitOne();
			uint lenToRead = (uint)bufferDrainBlockSize;
			d = GetDriveInfo();
			CircularBuffer.Reset();
			InBufferStream.BeginWritingANewSoundStream();
			while(true) {
				// Retried on each pass because MediaUrl may be assigned after the thread has
				// already been released.
				if(d == null)
					d = GetDriveInfo();
				// Recording stops when free space falls to ten blocks or less.
				if(d != null && d.TotalFreeSpace <= (bufferDrainBlockSize*10)) {
					this.Stop();
					OnDiskFull(EventArgs.Empty);
					break;
				}

				if(maxSampleStreamLength != 0) {
					// With a limit, each read is capped to the bytes remaining. For a limit of
					// 1000, a length of 994 and 600-byte blocks, 6 bytes are read. When 0 remain,
					// recording stops and MediaReachedMax is raised.
					lenToRead = (uint) (maxSampleStreamLength - sampleStream.Length);
					if(lenToRead > bufferDrainBlockSize)
						lenToRead = (uint)bufferDrainBlockSize;
					if(lenToRead <= 0) {
						this.Stop();
						OnMediaReachedMax(EventArgs.Empty);
						break;
					}
				}


				lenReadFromBuffer = OutBufferStream.Read(bufferForDrain, 0, (int)lenToRead);
				// A read of zero bytes ends the session, and the remaining steps of the session
				// then run.
				if(lenReadFromBuffer == 0)
					break;
				sampleStream.Write(bufferForDrain, 0, lenReadFromBuffer);
				if(mediaStream != null)
					UpdateHeaderInfo();
			}
			if(mediaStream != null)
				mediaStream.Close();
			recorderBufferFlushed = true;
		}
	}

	DriveInfo GetDriveInfo() {
		// Only paths rooted like "C:\" yield a drive. Null, UNC or relative targets return null,
		// which skips the disk check.
		string driveLetter = System.IO.Path.GetPathRoot(MediaUrl);
		if(driveLetter!=null && driveLetter.EndsWith(":\\")) {
			return new DriveInfo(driveLetter);
		}
		else
			return null;
	}
			
	private void UpdateHeaderInfo() {
		// The position is saved and later restored, so the next sample write continues at the end
		// of the data.
		long posBackup = this.mediaStream.Position;
		if(!isRecordingOnExistingFile) {
			byte[] riffAndFormatChunk;
			if(customChunkLength > 0) {
				riffAndFormatChunk = Wave.CreateRiffAndFormatChunks(
					sampleStream.Length,
					customChunkLength,
					this.MediaInfo.SamplesPerSecond,
					this.MediaInfo.Channels,
					this.MediaInfo.BitsPerSample);
			}
			else {
				riffAndFormatChunk = Wave.CreateRiffAndFormatChunks(
					sampleStream.Length,
					this.MediaInfo.SamplesPerSecond,
					this.MediaInfo.Channels,
					this.MediaInfo.BitsPerSample);
			}
			mediaStream.Seek(0, SeekOrigin.Begin);
			mediaStream.Write(riffAndFormatChunk, 0, riffAndFormatChunk.Length);

			// Writing custom chunk data to the stream
			if(customChunkLength > 0) {
				// One args object is reused, so a handler that leaves Chunk unset writes the chunk
				// from the previous block. Chunk must hold at least customChunkLength bytes.
				if(eventArgsForCustomChunk == null)
					eventArgsForCustomChunk = new CustomChunksRequestEventArgs();
				OnCustomChunksRequest(eventArgsForCustomChunk);
				if(eventArgsForCustomChunk.Chunk == null)
					throw new NullReferenceException("Custom chunk data cannot be null.");
				mediaStream.Write(eventArgsForCustomChunk.Chunk, 0, customChunkLength);
			}

			// Update data chunk preamble
			riffAndFormatChunk = Wave.CreateDataChunkPreamble(sampleStream.Length);
			mediaStream.Write(riffAndFormatChunk, 0, riffAndFormatChunk.Length);
		}
		else {
			// In an existing file only two sizes are patched: the RIFF size at offset 4, which is
			// the file length minus 8, and the data size just after the data chunk's id.
			mediaStream.Seek(4, SeekOrigin.Begin);
			mediaStream.Write(BitConverter.GetBytes((uint)mediaStream.Length-8), 0, 4);
			mediaStream.Seek(this.existingFileFormat.GetChunkOffset("data")+4, SeekOrigin.Begin);
			mediaStream.Write(BitConverter.GetBytes((uint)sampleStream.Length), 0, 4);
		}
		mediaStream.Seek(posBackup, SeekOrigin.Begin);

		// just to be sure..
		mediaStream.Flush();
	}
	#region Static constructors
    public static Recorder CreateRecorder(int bufferDrainBlockSize, int bufferDrainBlockCount, Channel channel) {
        return CreateRecorder(bufferDrainBlockSize, bufferDrainBlockCount, channel, null);
    }
    
    public static Recorder CreateRecorder(int bufferDrainBlockSize, int bufferDrainBlockCount, Channel channel, ISynchronizeInvoke eventSynchronizer) {
        // The subclass is chosen by the channel's runtime type. Any other channel type returns
        // null.
        AsioChannel asioChannel = channel as AsioChannel;
        DirectSoundChannel dsChannel = channel as DirectSoundChannel;
        WMChannel wmChannel = channel as WMChannel;
        
        
        if(asioChannel != null) {
            return new AsioRecorder(bufferDrainBlockSize, bufferDrainBlockCount, asioChannel, eventSynchronizer);
        }
        else if(dsChannel != null) {
            return new DirectSoundRecorder(bufferDrainBlockSize, bufferDrainBlockCount, dsChannel, eventSynchronizer);
        }
        else if(wmChannel != null) {
            return new WMRecorder(bufferDrainBlockSize, bufferDrainBlockCount, wmChannel, eventSynchronizer);
        }
        return null;
    }
	#endregion
}
}
