using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using XStreams;
using System.Runtime.CompilerServices;

namespace DaldaRa
{
	/// <summary>
	/// Abstract class that all players extend from
	/// </summary>
	public abstract class Player : AudioUnit, IVolumeable
	{
		/// <summary>
		/// Contains the message process thread that all
		/// FIFO message types are processed from
		/// </summary>
		Thread messageProcessThread;

		/// <summary>
		/// Number of bytes to read from source and write to buffer each time
		/// </summary>
		int bufferFillBlockSize;

		/// <summary>
		/// Specifies how many blocks to wait for smooth transition even if markout / markin
		/// changes occur. This does not work properly for notification based transitions.
		/// </summary>
		int antiAliaseSampleLength;

		/// <summary>
		/// Needed when filling circular buffer
		/// </summary>
		byte[] bufferForFillingCircularBuffer;

		/// <summary>
		/// Contains the last used sample count
		/// </summary>
		int bytesReadFromSampleStream;

		/// <summary>
		/// Holds the total bytes read by the processor.
		/// </summary>
		uint totalBytesReadByProcessor;

		/// <summary>
		/// Holds the queued messages waiting to get precessed
		/// </summary>
		Queue<Message> messageQueue;

		/// <summary>
		/// Reference to the stop message to check currency of it.
		/// </summary>
		Message stopMessage;

		/// <summary>
		/// Holds the properties for the recently loaded item
		/// </summary>
		PlayItem bufferingItem;

        PlayItem playingItem;
		PlayItem nextItem;
		uint bufferingItemMarkoutSamplePos;

		/// <summary>
		/// Specifies whether the playing item buffered itself to the end
		/// </summary>
		bool loopedInBuffer;
		bool bufferedToEnd;

		/// <summary>
		/// Holds the sample position, upto which the source file is buffered
		/// when the buffering till the end on next item or loopAtList.
		/// </summary>
		uint buffToEndOrLoopedSamplePos;

		CircularBufferNotificationHandle notificationHandle;

		/// <summary>
		/// Contains reset event that blocks message process thread until a message comes
		/// </summary>
		AutoResetEvent aResetEvent = new AutoResetEvent(false);

		/// <summary>
		/// Next item has been loaded, ready to feed in buffer is true then, vice versa
		/// To be accessed only by the message process thread
		/// </summary>
		bool nItmLded;

		bool callBeginANewStream;
		Thread checkNotifyThread;
		bool performCheckNotification;

		bool autoLoadAfterReachedEnd = true;

		float speed = 1f;
		float volume = 1f;
		VolumeAssertor volumeAssertor;

		AutoResetEvent checkNotifyThreadBlockHandle = new AutoResetEvent(
			false);
		/// <summary>
		/// Set to true for players that dont have a native volume control mechanism 
		/// must be set to false if DeviceVolumeUpdated is overriden as well.
		/// </summary>
		protected bool SetVolumeToMeter = true;

		ISoundFilter monoToStereoFilter = new MonoToStereoFilter();
		ISoundFilter bit16To24Filter = new BitDepth16To24Filter();
		ISoundFilter sampleRateHalferFilter = new SampleRateHalferFilter();
		bool isNextItemFunctionEnabled = false;

		/// <summary>
		/// Constructor that initializes Player class
		/// </summary>
		/// <param name="bufferFillBlockSize">Number of bytes to write to buffer each time</param>
		/// <param name="channel">Channel to attach this player to</param>
		/// <param name="bufferFillBlockCount">Number of blocks to divide internal buffer into</param>
		public Player( int bufferFillBlockSize, int bufferFillBlockCount, Channel channel )
			: this( bufferFillBlockSize, bufferFillBlockCount, channel, null )
		{
		}

		/// <summary>
		/// Constructor that initializes Player class
		/// </summary>
		/// <param name="bufferFillBlockSize">Number of bytes to write to buffer each time</param>
		/// <param name="eventSynchronizer">Control to synchronize raised events on</param>
		/// <param name="channel">Channel to attach this player to</param>
		/// <param name="bufferFillBlockCount">Number of blocks to divide internal buffer into</param>
		public Player( int bufferFillBlockSize, int bufferFillBlockCount, Channel channel, ISynchronizeInvoke eventSynchronizer )
			: base( channel )
		{
			// A player only writes to an output device; input channels are rejected before any
			// threads are started.
			if ( channel.IsInput )
				throw new ArgumentException( "Cannot specify an input channel for Player." );

			EventSynchronizer = eventSynchronizer;

			messageQueue = new Queue<Message>();

			volumeAssertor = new VolumeAssertor( this );

			messageProcessThread = new Thread( new ThreadStart( MessageThreadProcess ) );
			messageProcessThread.Name = "PlayerMessageProcessThread";
			messageProcessThread.Priority = ThreadPriority.AboveNormal;
			messageProcessThread.IsBackground = true;

			MeterStream = OutBufferStream;
			OutBufferStream.ProcessSamples += new EventHandler<ProcessSamplesEventArgs>( OutBufferStream_ProcessSamples );

			// The buffer and its Notify handler must exist before the message thread starts,
			// because that thread writes into the buffer right away.
			InitializeCircularBuffer( bufferFillBlockSize, bufferFillBlockCount, false,
				750 );

			CircularBuffer.Notify += new EventHandler<NotificationEventArgs>( circularBuffer_Notify );

			this.bufferFillBlockSize = bufferFillBlockSize;
			bufferForFillingCircularBuffer = new byte[ bufferFillBlockSize ];
			messageProcessThread.Start();


			checkNotifyThread = new Thread( CheckNotifyThreadActions );
			checkNotifyThread.Name = "CheckNotificationThread";
			checkNotifyThread.IsBackground = true;
			checkNotifyThread.Start();
		}
		#region Public members

		/// <summary>
		/// Gets whether the specified next item has been set on the current player or not.
		/// </summary>
		public bool HasNextItem
		{
			get { return nextItem != null; }
		}

		/// <summary>
		/// Gets the args of item that is currently being played on this player. 
		/// Returns null if no item is loaded into player.
		/// </summary>
		public PlayItem CurrentPlayingItem
		{
			get { return playingItem; }
		}

		/// <summary>
		/// Gets the args of the next item that will be stitched after this
		/// item gets played to the end. Returns null if no item is set to do so.
		/// </summary>
		public PlayItem NextItem
		{
			get { return nextItem; }
		}

		/// <summary>
		/// Gets a boolean value of whether player has something loaded on it or not.
		/// </summary>
		public bool HasMediaLoaded
		{
			get { return playingItem != null; }
		}

		/// <summary>
		/// Gets or sets the speed at which the source item is played.
		/// </summary>
		public float Speed
		{
			get
			{
				return speed;
			}
			set
			{
				if ( speed == value )
				{
					return;
				}

				speed = value;
				OnSpeedChanged(
					new PlayerEventArgs( playingItem ) );
			}
		}
		public abstract float MaxSpeed { get; }
		public abstract float MinSpeed { get; }
		/// <summary>
		/// Gets or sets the volume of the player.
		/// </summary>
		/// <remarks>
		/// Compatible with the actual volume as displayed on level meter.
		/// </remarks>
		public float Volume
		{
			get
			{
				return volume;
			}
			set
			{
				if ( volume == value )
				{
					return;
				}
				if ( value < 0f || value > 1f )
				{
					throw new ArgumentException(
						"The specified value is not valid for volume",
					"value" );
				}

				volume = value;

				OnVolumeChanged( new PlayerEventArgs( playingItem ) );
			}
		}

		/// <summary>
		/// Gets or sets the volume of the player as an attenuation in dBFS.
		/// </summary>
		public float DbfsAttenuationVolume
		{
			get
			{
				if ( volume > 0.00001f )
				{
					return ( 20f * (float) Math.Log10( volume ) );
				}
				return -100f;
			}
			set
			{
				if ( value > 0f )
				{
					throw new ArgumentException(
						"DbfsAttenuation only accepts negative values.", "value" );
				}

				Volume = (float) Math.Pow( 10,
					value / 20 );
			}
		}

		/// <summary>
		/// Gets or sets whether player should automatically load
		/// the playitem on the next item if autoadvancing is enabled
		/// </summary>
		public bool AutoLoadAfterReachedEnd
		{
			get { return autoLoadAfterReachedEnd; }
			set { autoLoadAfterReachedEnd = value; }
		}

		/// <summary>
		/// Specifies how many blocks to wait for smooth transition even if markout / markin
		/// changes occur. This does not work properly for notification based transitions.
		/// </summary>
		protected int AntiAliaseSampleLength
		{
			get { return antiAliaseSampleLength; }
			set { antiAliaseSampleLength = value; }
		}

		public bool Loop
		{
			get
			{
				if ( playingItem == null )
					return false;
				else
					return playingItem.Loop;
			}
			set
			{
				if ( playingItem != null )
				{
					playingItem.Loop = value;
				}
			}
		}

		public override WaveFormat MediaInfo
		{
			get
			{
				return InStreamBufferFilter.InputFormat;
			}
		}

		/// <summary>
		/// Gets the sample count of the loaded item
		/// </summary>
		public uint MediaSampleCount
		{
			get
			{
				return playingItem.SampleCount;
			}
		}

		/// <summary>
		/// Gets the duration info of the item loaded
		/// </summary>
		public TimeSpan MediaDuration
		{
			get
			{
				if ( playingItem == null || playingItem.IsLive )
					return TimeSpan.Zero;
				else
					return playingItem.Duration;
			}
		}

		#endregion

		#region Public events

		public event EventHandler<PlayerEventArgs> MediaReachedEnd;
		public event EventHandler<PlayerEventArgs> StreamLoaded;
		public event EventHandler<PlayerEventArgs> StreamLoading;
		public event EventHandler<PlayItemEventArgs> NextItemChanged;
		public event EventHandler<SeekedEventArgs> Seeked;
		public event EventHandler<SeekingEventArgs> Seeking;
		public event EventHandler<PlayerEventArgs> LoopChanged;
		public event EventHandler<NextItemLoadFailedEventArgs> NextItemLoadFailed;
		public event EventHandler<LoadFailedEventArgs> LoadFailed;
		public event EventHandler<PlayerErrorEventArgs> ReadSourceError;
		public event EventHandler NextItemLoadedChanged;
		public event EventHandler<PlayItemEventArgs> PlayingItemChanged;
		public event EventHandler<PlayerEventArgs> SpeedChanged;
		public event EventHandler<PlayerEventArgs> VolumeChanged;

		#endregion

		public bool HasNextItemLoaded
		{
			get { return nItmLded; }
			private set
			{
				if ( value == nItmLded )
					return;

				nItmLded = value;
				OnNextItemLoadedChanged( EventArgs.Empty );
			}
		}

		public bool LivePlaybackMode
		{
			get
			{
				if ( playingItem == null ) return false;
				else return playingItem.IsLive;
			}
		}

		public virtual void SetNextItemFunctionality( bool isEnabled )
		{
			if ( HasMediaLoaded ) throw new InvalidOperationException( "Cannot change next item functionality while an item is loaded into player." );
			isNextItemFunctionEnabled = isEnabled;
		}

		public virtual void Play()
		{
			if ( !HasMediaLoaded )
				throw new InvalidOperationException( "Cannot play while no media is loaded." );

			Status = AudioUnitStatus.Playing;
		}

		public virtual void Pause()
		{
			Status = AudioUnitStatus.Paused;
		}

		public virtual void Stop( bool reloadAfterStop )
		{
			if ( playingItem == null )
				return;

			// A Stop that is still pending is not queued again; this call returns at once without
			// waiting for it. A Stop that was bypassed is no longer pending.
			if ( stopMessage != null && !stopMessage.IsProcessed && !stopMessage.IsBypassed )
				return;

			// The writer thread may be blocked on a full buffer. Releasing it lets the message
			// thread reach the queued Stop, and only then is it safe to wait for the result.
			stopMessage = new Message( Message.MessageID.Stop, reloadAfterStop );
			EnqueueMessage( stopMessage, true );

			// Blocks the caller until the stop has been applied, so playingItem is in its final
			// state when Stop returns.
			stopMessage.BlockUntilProcessed();
		}

		public virtual void Next( bool pauseOnNext )
		{
			Message m = new Message( Message.MessageID.Next, pauseOnNext );
			EnqueueMessage( m, true );
		}

		public bool Load( PlayItem item )
		{
			Message m = new Message( Message.MessageID.LoadItem, item );
			EnqueueMessage( m, true );

			OnStreamLoading( new PlayerEventArgs( item ) );

			// Wakes the message thread if it is idle waiting for a LoadItem.
			aResetEvent.Set();

			// Block till file is loaded
			object o = m.BlockUntilProcessed();

			// A LoadItem that was bypassed gives a null result, which counts as a failed load.
			return o != null && (bool) o;
		}

		public bool LoadLiveFeed( LivePlayItem playItem )
		{
			return Load( playItem );
		}

		public void SetNextItem( PlayItem item )
		{
			if ( playingItem == null )
				throw new InvalidOperationException( "Cannot set next item while no item is currently loaded into player." );

			EnqueueMessage( new Message( Message.MessageID.NextItemChanged, item ) );
		}

		public void Seek( TimeSpan duration )
		{
			if ( playingItem.IsLive )
				throw new InvalidOperationException( "Cannot seek while in live playback mode." );

			// Converts the time to a sample index at the source rate. Example: 1500 ms at 44100 Hz
			// gives 66150.
			uint samplePos = (uint) ( duration.TotalMilliseconds
				* MediaInfo.SamplesPerSecond /
				1000 );

			Seek( samplePos );
		}

		public void Seek( uint samplePosition )
		{
			if ( playingItem == null )
				return;

			if ( playingItem.IsLive )
				throw new InvalidOperationException( "Cannot seek while in live playback mode." );

			// Raise seeking event to see if user wants to cancel it
			SeekingEventArgs se = new SeekingEventArgs( playingItem,
				GetSamplePosition(),
				samplePosition,
				MediaInfo.SamplesPerSecond );

			OnSeeking( se );

			if ( se.Cancel )
				return;

			EnqueueMessage( new Message( Message.MessageID.Seek,
				samplePosition ) );
			// Runs the queued seek on the blocked writer thread, so it cannot interleave with a
			// buffer fill.
			CircularBuffer.CallByBlockedWriterThread( ProcessMessages, null );
		}

		public override uint GetSamplePosition()
		{
			if ( playingItem.IsLive )
				throw new InvalidOperationException( "Cannot Get sample position while in live playback mode." );

			// While a Next is still queued, the position reported is the next item's mark-in, so
			// callers see where playback is about to go.
			lock ( messageQueue )
			{
				foreach ( Message m in messageQueue )
				{
					if ( m.ID == Message.MessageID.Next && nextItem != null )
						try { return nextItem.MarkInSamplePos; }
						catch { }
				}
			}
			return InternalGetSamplePos();
		}

		private void CheckNotifyThreadActions()
		{
			while ( true )
			{
				try
				{
					// This thread only parks while nothing is playing or the item is live.
					// OnStatusChanged sets the handle when playback starts.
					while ( Status != AudioUnitStatus.Playing ||
						playingItem.IsLive )
						checkNotifyThreadBlockHandle.WaitOne();

					// The flag is raised by each processed block, so notifications are checked at
					// most once per poll of 200 ms after audio has moved.
					while ( !performCheckNotification )
						Thread.Sleep( 200 );

					PlayItem p = playingItem;
					if ( p != null )
						p.CheckNotifications( EventSynchronizer, GetSamplePosition() );

					// Any exception is swallowed and the flag cleared, so this background loop
					// never ends.
					performCheckNotification = false;
				}
				catch
				{
					performCheckNotification = false;
				}
			}
		}

		private bool LockOnNotificationHandle( CircularBufferNotificationHandle n )
		{
			// A missing or disposed handle counts as locked, so handlers go on when no end
			// notification is pending.
			return n == null || n.IsDisposed || CircularBuffer.LockNotificationHandle( n );
		}

		private void MessageThreadProcess()
		{
			int bytesReadThisCall;
			long len = 0;

			while ( true )
			{
                    if ( bufferingItem != null )
                    {
                        uint bufferingItemMarkoutSamplePosSTL;
                        do
                        {
                            bytesReadThisCall = 0;
                            var _s = bufferingItem.SampleStream;
                            bufferingItemMarkoutSamplePosSTL = bufferingItem.MarkOutSamplePos;
                            // Live items have no mark-out, so len is only computed for file items;
                            // a live stream is read in full blocks until it returns no data.
                            if ( !bufferingItem.IsLive )
                            {
                                // Bytes left before the mark-out. Example: mark-out at 44100
                                // samples with BlockAlign 4 and the stream at byte 100000 leaves
                                // 176400 - 100000 = 76400 bytes.
                                len = bufferingItemMarkoutSamplePosSTL * bufferingItem.SampleStreamFormat.BlockAlign -
                                    bufferingItem.SampleStream.Position;

                                //minor error correction
                                if ( len < 0 )
                                    len = 0;

                            }
                            // Set after a buffer clear, seek or item switch so the in-buffer
                            // stream starts a fresh sound stream before the next bytes are
                            // written.
                            if ( callBeginANewStream )
                            {
                                InBufferStream.BeginWritingANewSoundStream();
                                callBeginANewStream = false;
                            }
                            int countOfBytesToRead = bufferFillBlockSize;
                            // Keeps reading until one full block has been written or the source
                            // returns nothing, so each outer pass writes at most
                            // bufferFillBlockSize bytes.
                            do
                            {
                                if (!bufferingItem.IsLive)
                                    countOfBytesToRead = (int)Math.Min( len, bufferFillBlockSize );

                                try
                                {
                                    bytesReadFromSampleStream = bufferingItem.SampleStream.Read( bufferForFillingCircularBuffer, 0,
                                        countOfBytesToRead );
                                }
                                catch ( Exception ex )
                                {
                                    // A source that fails is ended here as if drained.
                                    bytesReadFromSampleStream = 0;
                                    RaiseEvent( ReadSourceError, new PlayerErrorEventArgs( bufferingItem, ex ) );
                                }

                                InBufferStream.Write( bufferForFillingCircularBuffer, 0, bytesReadFromSampleStream );

                                // A message processed during the Write (for example through
                                // CallByBlockedWriterThread) cleared the buffer, so this block is
                                // dropped and the outer loop restarts with the new stream state;
                                // after a Stop there is no item left to buffer.
                                if ( callBeginANewStream ) break;

                                bytesReadThisCall += bytesReadFromSampleStream;
                                if ( !bufferingItem.IsLive )
                                    len -= bytesReadFromSampleStream;


                            } while ( bytesReadFromSampleStream > 0 && bytesReadThisCall < bufferFillBlockSize );
                        } while ( callBeginANewStream && bufferingItem != null );

                        // Zero bytes from the last read means the item is drained up to its
                        // mark-out. The mark-out captured for this pass is sent along so later
                        // handling uses the position that was actually buffered to.
                        if ( bytesReadFromSampleStream == 0 )
                        {
                            EnqueueMessage( new Message( Message.MessageID.NoMoreDataOnCurrent, bufferingItemMarkoutSamplePosSTL ) );
                        }
                        ProcessMessages( true );
                    }
                    else
                    {
                        // While nothing is buffering, only a LoadItem can change that. Other
                        // messages wait here until an item is loaded, and the thread blocks until
                        // Load signals the event.
                        if ( messageQueue.Count > 0 &&
                            messageQueue.Peek().ID == Message.MessageID.LoadItem )
                        {
                            ProcessMessage( messageQueue.Dequeue() );
                        }
                        else
                        {
                            aResetEvent.WaitOne();
                        }
                    }
            }
		}

		private void ProcessMessages( object userData )
		{
			// Runs on the message thread and also through CallByBlockedWriterThread from callers,
			// so messages are always applied in the order they were queued.
			while ( true )
			{
				Message m;

				// Synchronize dequeue ops.
				lock ( messageQueue )
				{
					if ( messageQueue.Count == 0 )
					{
						// On the message thread's own pass (userData true) a writer release still
						// set was made for messages now processed, or by their processing: it is
						// cleared here, under the lock a release is queued with, so it can't make a
						// later Write drop its data, and a release queued after this stays set.
						if ( userData is true )
							CircularBuffer.ClearWriterThreadRelease();
						return;
					}
					m = messageQueue.Dequeue();
				}
				ProcessMessage( m );
			}
		}

		private void EnqueueMessage( Message m, bool releaseWriterThread = false )
		{
			// Synchronize enqueue ops for other; a release of the writer thread is made under the
			// same lock, so the message thread can't clear it between the two.
			lock ( messageQueue )
			{
				messageQueue.Enqueue( m );
				if ( releaseWriterThread )
					CircularBuffer.ReleaseWriterThread();
			}
		}

		private void ProcessMessage( Message message )
		{
			// A bypassed message is skipped without calling Processed. Bypass has already set its
			// wait event, so anyone blocked in BlockUntilProcessed is released with a null result.
			if ( message.IsBypassed ) return;

			object returnValue = null;

			switch ( message.ID )
			{
				case Message.MessageID.LoadItem:
					returnValue = ProcessLoad( (PlayItem) message.Parameters[ 0 ] );
					break;
				case Message.MessageID.Seek:
					ProcessSeek( (uint) message.Parameters[ 0 ] );
					break;
				case Message.MessageID.Next:
					ProcessNext( (bool) message.Parameters[ 0 ] );
					break;
				case Message.MessageID.BufferTrigger:
					ProcessBufferTrigger();
					break;
				case Message.MessageID.Stop:
					ProcessStop( (bool) message.Parameters[ 0 ] );
					break;
				case Message.MessageID.PlayingItemMarkinChanged:
					ProcessPlayingItemMarkinChanged();
					break;
				case Message.MessageID.PlayingItemMarkoutChanged:
					ProcessPlayingItemMarkoutChanged(
						(uint) message.Parameters[ 0 ] );
					break;
				case Message.MessageID.NextItemMarkoutChanged:
					ProcessNextItemMarkoutChanged(
						(uint) message.Parameters[ 0 ] );
					break;
				case Message.MessageID.NextItemMarkinChanged:
					ProcessNextItemMarkinChanged(
						(uint) message.Parameters[ 0 ] );
					break;
				case Message.MessageID.PlayingItemLoopChanged:
					ProcessPlayingItemLoopChanged();
					break;
				case Message.MessageID.NextItemChanged:
					ProcessNextItemChanged( (PlayItem) message.Parameters[ 0 ] );
					break;
				case Message.MessageID.NoMoreDataOnCurrent:
					ProcessNoMoreDataOnCurrent(
						(uint) message.Parameters[ 0 ] );
					break;
			}

			// Processed must be called on every path, or Load and Stop would block forever.
			message.Processed( returnValue );
		}

		private uint InternalGetSamplePos()
		{
			if ( !HasMediaLoaded )
				return 0;

			// This value tells us the gap beetween playingItemSamplePos
			// and the current processor sample position. Reading n bytes from
			// converter basestream only processes as much number as DSP can manage
			// so InBufferStream.BytesRemainingInBuffer should be equal to the number
			// of bytes left that the DSP didn't process.

			try
			{
				// Size gap is calculated in terms of samples and not bytes. We need to
				// divide the gap in bytes by the source sample format to access the number
				// of _samples_ waiting in gap.
				uint currentSamplePos = playingItem.MarkInSamplePos +
					(uint) ( ( InBufferStream.TranslateBaseStreamLen(
						OutBufferStream.TranslateToBaseStreamLen(
						totalBytesReadByProcessor ) ) ) /
					playingItem.SampleStreamFormat.BlockAlign );

				// Return the minimum of calculated position and
				// markoutSamplePos. We don't want to return sample position
				// that is beyond the part that is going to be played to us.
				return Math.Min( currentSamplePos, playingItem.MarkOutSamplePos );
			}
			catch
			{
				// Possible exceptions while the source sample format is not set
				return 0;
			}
		}

		/// <summary>
		/// Removes the specified messages from our message queue. Specifed messages are
		/// processed once we hit them so that we know they are not applicable anymore.
		/// </summary>
		private void BypassMessages( params Message.MessageID[] ids )
		{
			lock ( messageQueue )
			{
				foreach ( Message m in messageQueue )
				{
					if ( Array.IndexOf( ids, m.ID ) != -1 )
						m.Bypass();
				}
			}
		}

		private void AttachItemToEvents( PlayItem item )
		{
			item.LoopChanged += new EventHandler( item_LoopChanged );
			item.MarkinChanged += new EventHandler<MarkInOutChangedEventArgs>( item_MarkinChanged );
			item.MarkoutChanged += new EventHandler<MarkInOutChangedEventArgs>( item_MarkoutChanged );
		}

		private void DetachItemFromEvents( PlayItem item )
		{
			item.LoopChanged -= new EventHandler( item_LoopChanged );
			item.MarkinChanged -= new EventHandler<MarkInOutChangedEventArgs>( item_MarkinChanged );
			item.MarkoutChanged -= new EventHandler<MarkInOutChangedEventArgs>( item_MarkoutChanged );
		}

		private bool HasPrebufferingOccured()
		{
			// True only when the next item has already taken over the buffering, which means its
			// bytes follow the playing item in the circular buffer.
			return nextItem != null && nextItem == bufferingItem;
		}

		private void ClearFutureBytesInBuffer()
		{
			if ( notificationHandle == null )
			{
				throw new InvalidOperationException(
					"Attempt to clear future bytes while there is no notification handle" );
			}

			CircularBuffer.ReleaseWriterThread();
			// Drops every byte written after the end notification point, so the data of the
			// playing item up to that point is kept. Once the reader has passed that point (the
			// handle is disposed), every unread byte was written after it.
			if ( notificationHandle.IsDisposed )
				CircularBuffer.UndoWrittenBytes( CircularBuffer.AvailableBytesToRead );
			else
				CircularBuffer.UndoWrittenBytes( notificationHandle );
			callBeginANewStream = true;
		}

		private void CloseNextItemAndRemove( bool raiseEvent )
		{
			if ( nextItem == null )
				return;

			PlayItemEventArgs arg0 = new PlayItemEventArgs( null, nextItem );

			// The stream is closed only if media processing opened it.
			if ( nextItem.IsMediaProcessed )
			{
				nextItem.SampleStream.Close();
			}

			RemoveFiltersFromItem( nextItem );

			DetachItemFromEvents( nextItem );

			nextItem = null;

			if ( raiseEvent )
				OnNextItemChanged( arg0 );

			HasNextItemLoaded = false;
		}

		private void RemoveFiltersFromItem( PlayItem item )
		{
			item.RemoveFilter( monoToStereoFilter );
			item.RemoveFilter( sampleRateHalferFilter );
			item.RemoveFilter( bit16To24Filter );
		}

		private void SetAsBufferingItem( PlayItem item )
		{
			if ( item == null )
			{
				bufferingItem = null;
				return;
			}

			// Re-setting the same item would reset the filters and force a new stream boundary in
			// the middle of the data.
			if ( item.Equals( bufferingItem ) )
				return;

			bufferingItem = item;

			RemoveFiltersFromItem( item );
			// With the next-item function on, every source is converted to stereo, 24-bit and half
			// rate when the source is 96 kHz. This lets items with different formats join into one
			// output format. The filters are inserted at index 0, so the one inserted last runs
			// first.
			if ( isNextItemFunctionEnabled )
			{
				WaveFormat wf = item.SampleStreamFormat;
				if ( wf.Channels == 1 )
					item.InsertFilterUniquely( 0, monoToStereoFilter );
				if ( wf.BitsPerSample != 24 )
					item.InsertFilterUniquely( 0, bit16To24Filter );
				if ( wf.SamplesPerSecond == 96000 )
					item.InsertFilterUniquely( 0, sampleRateHalferFilter );
			}

			// The input format is set before any bytes of this item are written.
			InBufferStream.Filter.SetInputFormat( item.SampleStreamFormat );

			// The mark-out is captured here; later mark-out changes are compared against this
			// copy.
			bufferingItemMarkoutSamplePos = item.MarkOutSamplePos;

			callBeginANewStream = true;
		}

		private void SetAsPlayingItem( PlayItem item )
		{ 
			PlayItemEventArgs arg = new PlayItemEventArgs( item, playingItem );

			playingItem = item;
			MediaUrl = playingItem.MediaURI.URI;

			OnPlayingItemChanged( arg );
		}

		private void SetItemToSamplePos( PlayItem item, uint markSamplePos )
		{
			// Streams that cannot seek, such as live feeds, stay where they are.
			if ( item.SampleStream.CanSeek )
				item.SampleStream.Seek(
					markSamplePos * item.SampleStreamFormat.BlockAlign,
					SeekOrigin.Begin );
		}

		private void SkipBytes( int bytesToKeep )
		{
			// The count is in source bytes and is converted to buffer bytes before skipping.
			CircularBuffer.SkipBytes(
				(int) InBufferStream.TranslateToBaseStreamLen( bytesToKeep ) );
		}

		private void UndoBytes( long byteCount )
		{
			CircularBuffer.ReleaseWriterThread();
			// Removes the given number of already written source bytes from the end of the buffer
			// and forces a new stream boundary.
			CircularBuffer.UndoWrittenBytes( (int) InBufferStream.TranslateToBaseStreamLen( byteCount ) );
			callBeginANewStream = true;
		}

		private void ClearBufferWaitForAntiAliase()
		{
			WaitForAntiAliase();
			ClearBuffer();
		}

		private void WaitForAntiAliase()
		{
		}

		private void ClearBuffer()
		{
			CircularBuffer.ReleaseWriterThread();
			// Drops everything not yet played. Pending buffer triggers are bypassed because they
			// refer to data that no longer exists.
			CircularBuffer.UndoWrittenBytes( CircularBuffer.AvailableBytesToRead );
			CircularBuffer.ClearNotifications();
			callBeginANewStream = true;
			BypassMessages( Message.MessageID.BufferTrigger );
		}

		private bool SetNextItemIfAnyAsBuffering()
		{
			if ( nextItem == null )
			{
				SetAsBufferingItem( playingItem );
				return false;
			}



			// If the next item fails to open, it is dropped and reported. The caller then treats
			// the result as having no next item.
			if ( !nextItem.IsMediaProcessed && !nextItem.ProcessMedia() )
			{
				PlayItem fi = nextItem;
				CloseNextItemAndRemove( true );
				OnNextItemLoadFailed( new NextItemLoadFailedEventArgs( fi ) );
				return false;
			}

			SetItemToSamplePos( nextItem, nextItem.MarkInSamplePos );

			SetAsBufferingItem( nextItem );

			HasNextItemLoaded = true;
			return true;
		}

		private void SetNextItemAsPlayingItem()
		{
			// The old playing item's stream is closed and its queued loop and mark-out messages
			// are bypassed, so they cannot act on the new item.
			playingItem.SampleStream.Close();
			DetachItemFromEvents( playingItem );

			BypassMessages( Message.MessageID.PlayingItemLoopChanged,
				Message.MessageID.PlayingItemMarkoutChanged );

			SetAsPlayingItem( nextItem );
			PlayItemEventArgs arg = new PlayItemEventArgs( null, nextItem );
			nextItem = null;

			OnNextItemChanged( arg );
			HasNextItemLoaded = false;
		}

		private bool ProcessLoad( PlayItem item )
		{
			// Loading over an existing item first does a full stop without reload, which closes
			// the previous item and clears the buffer.
			if ( bufferingItem != null )
				ProcessStop( false );

			try
			{
				if ( !item.ProcessMedia() )
				{
					RaiseEvent( LoadFailed, new LoadFailedEventArgs( item, new ProcessResult( item.LoadError ) ) );
					return false;
				}

				// The order matters here: the stream is positioned at mark-in and made the
				// buffering item before it becomes the playing item. Events are attached last, so
				// mark changes cannot arrive before the state is consistent.
				SetItemToSamplePos( item, item.MarkInSamplePos );
				SetAsBufferingItem( item );
				SetAsPlayingItem( item );
				AttachItemToEvents( item );

				OnStreamLoaded( new PlayerEventArgs( item ) );
				return true;
			}
			catch ( Exception ex )
			{
				RaiseEvent( LoadFailed, new LoadFailedEventArgs( item, new ProcessResult( ex.Message ) ) );
				return false;
			}
		}

		private void RaiseEvent<T>( EventHandler<T> handler, T e ) where T : EventArgs
		{
			if ( handler == null )
				return;
			if ( HasEventSynchronizer )
				BeginInvokeDelegateOnEventSynchronizer( handler, this, e );
			else
				handler( this, e );
		}

		private void ProcessSeek( uint samplePos )
		{
			if ( bufferingItem == null )
				return;

			uint gsp = InternalGetSamplePos();
			int blockAlign = playingItem.SampleStreamFormat.BlockAlign;

			// Positions outside the mark-in to mark-out range are ignored silently.
			if ( playingItem.MarkOutSamplePos < samplePos ||
				playingItem.MarkInSamplePos > samplePos )
				return;

			// If the lock fails, the seek is dropped without raising Seeked.
			if ( !LockOnNotificationHandle( notificationHandle ) )
				return;

			try
			{
				if ( Status == AudioUnitStatus.Paused )
					ClearBuffer();
				else
					ClearBufferWaitForAntiAliase();

				// A queued next item is still taken: its message carries the item, which the seek
				// doesn't replace.
				BypassMessages( Message.MessageID.NoMoreDataOnCurrent,
					Message.MessageID.PlayingItemLoopChanged );

				// A seek cancels looped or buffered-to-end state. Buffering restarts from the new
				// position, and the next item is prebuffered again later.
				if ( loopedInBuffer )
					loopedInBuffer = false;

				else if ( bufferedToEnd )
					bufferedToEnd = false;

				SetItemToSamplePos( playingItem, samplePos );

				// We don't need to call SetBufferingItem for each seek since
				// we set the buffering item as playing item before we get here and
				// this method does not bypass other messages regarding to buffereditem
				if ( playingItem != bufferingItem )
					SetAsBufferingItem( playingItem );

				// For linearity reasons we need to clear next item buffer
				// since it's got buffered to stream end each time since we can't
				// really be sure if playing item is looped
				HasNextItemLoaded = false;
			}
			finally
			{
				// The processor byte count is rebuilt from the new offset past mark-in. That way
				// InternalGetSamplePos returns samplePos. Example: with BlockAlign 4, mark-in 1000
				// and a target of 5000, the offset is 16000 source bytes.
				long changeInSamplePos = playingItem.SampleStreamFormat.BlockAlign *
					( samplePos
					- playingItem.MarkInSamplePos );

				totalBytesReadByProcessor = (uint) OutBufferStream.TranslateBaseStreamLen(
					InBufferStream.TranslateToBaseStreamLen(
					changeInSamplePos ) );

				OnSeeked( new SeekedEventArgs( playingItem, gsp, GetSamplePosition(),
					MediaInfo.SamplesPerSecond ) );

				CircularBuffer.UnlockNotificationHandle( notificationHandle );

			}
		}

		private bool ProcessNext( bool pauseOnNext )
		{
			if ( nextItem == null )
				return false;

			try
			{
				if ( Status == AudioUnitStatus.Playing )
					WaitForAntiAliase();

				// If the playing item already looped into the buffer, the looped part is thrown
				// away and the next item starts buffering.
				if ( loopedInBuffer )
				{
					loopedInBuffer = false;
					ClearBuffer();
					if ( pauseOnNext )
						Pause();

					if ( !SetNextItemIfAnyAsBuffering() )
					{
						return true;
					}

				}
				else if ( bufferedToEnd )
				{
					// If the next item's bytes are already queued after the end notification,
					// playback skips straight to them and nothing is rebuffered.
					if ( HasPrebufferingOccured() )
					{
						CircularBuffer.SkipBytes( notificationHandle, true );
						if ( pauseOnNext )
							Pause();
					}
					else
					{
						ClearBuffer();
						if ( pauseOnNext )
							Pause();

						if ( !SetNextItemIfAnyAsBuffering() )
						{
							// Having no usable next item ends like a normal end of media, with an
							// optional reload of the current item.
							ProcessStop( autoLoadAfterReachedEnd );
							totalBytesReadByProcessor = 0;
							return true;
						}
					}


					CircularBuffer.ClearNotifications();
					bufferedToEnd = false;
				}
				else
				{
					ClearBuffer();
					if ( pauseOnNext )
						Pause();

					if ( !SetNextItemIfAnyAsBuffering() )
					{
						ProcessStop( autoLoadAfterReachedEnd );
						totalBytesReadByProcessor = 0;
						if ( pauseOnNext )
							Pause();

						return true;
					}
				}

				BypassMessages( Message.MessageID.BufferTrigger,
					Message.MessageID.NoMoreDataOnCurrent,
					Message.MessageID.PlayingItemLoopChanged );

				SetNextItemAsPlayingItem();
				totalBytesReadByProcessor = 0;

				return true;
			}
			finally
			{
				CircularBuffer.UnlockNotificationHandle( notificationHandle );
			}
		}

		private void ProcessBufferTrigger()
		{
			// Fires once the buffer has played up to the end notification. A loop only clears the
			// flag; otherwise it advances to the next item or stops.
			OnMediaReachedEnd( new PlayerEventArgs( playingItem ) );

			if ( loopedInBuffer )
			{
				loopedInBuffer = false;
			}
			else
			{
				bufferedToEnd = false;

				if ( nextItem != null )
				{
					SetNextItemAsPlayingItem();
				}
				else
				{
					ProcessStop( autoLoadAfterReachedEnd );
				}
			}

			totalBytesReadByProcessor = 0;
		}

		private void ProcessStop( bool autoLoad )
		{
			if ( Status == AudioUnitStatus.Playing )
				ClearBufferWaitForAntiAliase();
			else
				ClearBuffer();

			HasNextItemLoaded = false;

			if ( loopedInBuffer )
			{
				loopedInBuffer = false;
			}
			else if ( bufferedToEnd )
			{
				bufferedToEnd = false;
			}

			if ( autoLoad )
			{
				// A reload rewinds to mark-in and keeps the item loaded. The next item's stream is
				// closed but stays set, so it can be reopened.
				SetItemToSamplePos( playingItem, playingItem.MarkInSamplePos );

				SetAsBufferingItem( playingItem );
				if ( nextItem != null )
					nextItem.CloseIfCanReopen();

			}
			else
			{
				playingItem.SampleStream.Close();
				RemoveFiltersFromItem( playingItem );
				playingItem = bufferingItem = null;
				CloseNextItemAndRemove( true );

			}

			// Everything but a pending LoadItem is cancelled, because it would refer to the state
			// that was just torn down.
			lock ( messageQueue )
			{
				foreach ( Message m in messageQueue )
				{
					if ( m.ID != Message.MessageID.LoadItem )
						m.Bypass();
				}
			}

			Status = AudioUnitStatus.Stopped;
			totalBytesReadByProcessor = 0;

			// A reload is reported as a fresh load so listeners see the item ready again.
			if ( autoLoad )
				OnStreamLoaded( new PlayerEventArgs( playingItem ) );
        }

		private void ProcessPlayingItemMarkinChanged()
		{
			if ( loopedInBuffer )
			{
				ClearFutureBytesInBuffer();
				loopedInBuffer = false;
				CircularBuffer.ClearNotifications();
			}
		}

		private void ProcessPlayingItemMarkoutChanged(
			uint previousMarkoutPos )
		{
			if ( !LockOnNotificationHandle( notificationHandle ) )
				return;

			try
			{
				// Once the reader has passed the buffered end (its handle disposed), the end has
				// been played and its queued trigger moves on: the new mark-out comes too late. This
				// comes first, as the buffering item is then the next item.
				if ( bufferedToEnd && notificationHandle.IsDisposed )
					return;

				// The new mark-out is copied before the branches, since the amount of undo depends
				// on it.
				bufferingItemMarkoutSamplePos = playingItem.MarkOutSamplePos;

				if ( loopedInBuffer )
				{
					loopedInBuffer = false;
					ClearFutureBytesInBuffer();
					CircularBuffer.ClearNotifications();
				}
				else if ( bufferedToEnd )
				{
					bufferedToEnd = false;

					// The next item's bytes are dropped while the end notification they follow is
					// still in the buffer, so the playing item's unread tail is kept.
					if ( HasPrebufferingOccured() )
					{
						ClearFutureBytesInBuffer();
						BypassMessages( Message.MessageID.NextItemMarkoutChanged,
							Message.MessageID.NextItemMarkinChanged, Message.MessageID.NextItemChanged,
							Message.MessageID.NoMoreDataOnCurrent );

						HasNextItemLoaded = false;
						SetAsBufferingItem( playingItem );
					}

					CircularBuffer.ClearNotifications();
				}
				else
				{
					// Source bytes already read past the new mark-out. Example: position 200000,
					// 8000 bytes still in the buffer and a mark-out of 40000 samples at BlockAlign
					// 4 give 200000 - 8000 - 160000 = 32000 bytes to undo.
					long streamEndPosition = bufferingItem.SampleStream.Position -
						InBufferStream.BytesRemainingInBuffer -
						bufferingItemMarkoutSamplePos *
						playingItem.SampleStreamFormat.BlockAlign;


					if ( streamEndPosition > 0 )
						UndoBytes( streamEndPosition );

					return;
				}

				BypassMessages( Message.MessageID.BufferTrigger );

				// With the end already buffered, a later mark-out resumes reading from the old
				// mark-out. An earlier one undoes the surplus and repositions to the new mark-out.
				long changeInPosition = (long) bufferingItemMarkoutSamplePos - (long) previousMarkoutPos;

				if ( changeInPosition >= 0 )
				{
					SetItemToSamplePos( playingItem, previousMarkoutPos );
				}
				else
				{
					UndoBytes( -changeInPosition * playingItem.SampleStreamFormat.BlockAlign );
					SetItemToSamplePos( playingItem,
						bufferingItemMarkoutSamplePos );
				}
			}
			finally
			{
				CircularBuffer.UnlockNotificationHandle( notificationHandle );
			}
		}

		private void ProcessNextItemMarkoutChanged( uint previousMarkoutPos )
		{
			if ( nextItem != bufferingItem )
				return;

			// This only matters while the next item is the one being buffered. Bytes past its new
			// mark-out are undone.
			long streamEndPosition = bufferingItem.SampleStream.Position -
				InBufferStream.BytesRemainingInBuffer -
				nextItem.MarkOutSamplePos *
				nextItem.SampleStreamFormat.BlockAlign;

			if ( streamEndPosition <= 0 )
				return;

			UndoBytes( streamEndPosition );
			// Undoing bytes messed up stream position since
			// initially bytes were written from markoutSamplePos to
			// end, lets also adjust sample position
			SetItemToSamplePos( nextItem, nextItem.MarkOutSamplePos );

			// Let all play item pos changed code also adjust itself for this changed
			bufferingItemMarkoutSamplePos = nextItem.MarkOutSamplePos;
		}

		private void ProcessNextItemMarkinChanged( uint previousMarkinPos )
		{
			if ( nextItem != bufferingItem )
				return;

			ClearFutureBytesInBuffer();
			SetItemToSamplePos( nextItem, nextItem.MarkInSamplePos );
		}

		private void ProcessPlayingItemLoopChanged()
		{
			if ( !LockOnNotificationHandle( notificationHandle ) )
				return;

			try
			{
				if ( playingItem.Loop )
				{
					// Turning loop on matters only once the end has been buffered. Any prebuffered
					// next item is dropped, and the playing item resumes from its mark-out so that
					// it can loop.
					if ( !bufferedToEnd )
						return;

					// The next item's bytes are dropped while the end notification they follow is
					// still in the buffer.
					if ( HasPrebufferingOccured() )
						ClearFutureBytesInBuffer();
					CircularBuffer.ClearNotifications();
					BypassMessages( Message.MessageID.BufferTrigger );
					bufferedToEnd = false;

					if ( !HasPrebufferingOccured() )
						return;

					SetItemToSamplePos( playingItem, playingItem.MarkOutSamplePos );
					SetAsBufferingItem( playingItem );
				}
				else
				{
					// Turning loop off drops the looped-in data and resumes reading after the
					// mark-out, so the item runs to its end normally. Once the loop point has been
					// played past, the pass now playing is the last: its queued trigger ends the loop.
					if ( !loopedInBuffer || notificationHandle.IsDisposed )
						return;

					ClearFutureBytesInBuffer();
					loopedInBuffer = false;

					CircularBuffer.ClearNotifications();
					BypassMessages( Message.MessageID.BufferTrigger );
					SetItemToSamplePos( playingItem, playingItem.MarkOutSamplePos );
				}
			}
			finally
			{
				CircularBuffer.UnlockNotificationHandle( notificationHandle );
			}
		}

		private void ProcessNextItemChanged( PlayItem item )
		{
			if ( !LockOnNotificationHandle( notificationHandle ) )
				return;

			PlayItemEventArgs eventArgs = null;
			PlayItem previousNextItem = nextItem;

			try
			{
				BypassMessages( Message.MessageID.NextItemMarkoutChanged );
				HasNextItemLoaded = false;

				// If the old next item was already prebuffered, its bytes are removed before it is
				// replaced. The new item is then buffered in its place.
				if ( HasPrebufferingOccured() )
				{
					ClearFutureBytesInBuffer();
					CloseNextItemAndRemove( false );

					eventArgs = new PlayItemEventArgs( item, previousNextItem );

					nextItem = item;
					if ( nextItem != null )
						AttachItemToEvents( nextItem );
				}
				else
				{
					CloseNextItemAndRemove( false );

					eventArgs = new PlayItemEventArgs( item, previousNextItem );

					nextItem = item;
					if ( nextItem != null )
						AttachItemToEvents( nextItem );

					// Otherwise the new item is only buffered now if the playing item has already
					// reached its end.
					if ( !bufferedToEnd || playingItem != bufferingItem )
						return;
				}

				SetNextItemIfAnyAsBuffering();
			}
			finally
			{
				if ( eventArgs != null )
					OnNextItemChanged( eventArgs );
				CircularBuffer.UnlockNotificationHandle( notificationHandle );
			}
		}
		private void ProcessNoMoreDataOnCurrent( uint markoutSamplePosOnNoMoreDate )
		{

			// Nothing to do while a loop or a prebuffered next item is already in the buffer. The
			// sleep keeps the fill loop from spinning on an empty stream.
			if ( loopedInBuffer || bufferingItem == nextItem )
			{
				Thread.Sleep( 500 );
				return;
			}

			if ( bufferingItem.Loop )
			{
				// A loop sets the notification at the current write point and rewinds to mark-in.
				// The looped data goes into the buffer straight after the end of the item.
				notificationHandle = CircularBuffer.SetNotification( 0 );
				SetItemToSamplePos( bufferingItem, bufferingItem.MarkInSamplePos );
				buffToEndOrLoopedSamplePos = markoutSamplePosOnNoMoreDate;
				loopedInBuffer = true;
				return;
			}

			if ( bufferedToEnd )
			{
				Thread.Sleep( 500 );
				return;
			}

			// The end notification is placed antiAliaseSampleLength samples before the written end
			// when that much data is queued, and otherwise at the write point.
			int size = antiAliaseSampleLength *
				bufferingItem.SampleStreamFormat.BlockAlign;

			if ( CircularBuffer.AvailableBytesToRead > size )
			{
				notificationHandle = CircularBuffer.SetNotification( size );
			}
			else
			{
				notificationHandle = CircularBuffer.SetNotification( 0 );
				// With the buffer already played out, no read can pass that notification: the
				// end has come now.
				if ( CircularBuffer.AvailableBytesToRead == 0 && CircularBuffer.RemoveNotification( notificationHandle ) )
					EnqueueMessage( new Message( Message.MessageID.BufferTrigger ) );
			}

			bufferedToEnd = true;
			buffToEndOrLoopedSamplePos = markoutSamplePosOnNoMoreDate;
			SetNextItemIfAnyAsBuffering();
		}




		private void OutBufferStream_ProcessSamples( object sender, ProcessSamplesEventArgs e )
		{
			// Counts the bytes the processor consumes. This drives InternalGetSamplePos and wakes
			// the notification checker.
			totalBytesReadByProcessor += (uint) e.Count;
			performCheckNotification = true;
		}

		private void circularBuffer_Notify( object sender, NotificationEventArgs e )
		{
			EnqueueMessage( new Message( Message.MessageID.BufferTrigger ) );
		}

		private void item_MarkoutChanged( object sender, MarkInOutChangedEventArgs e )
		{
			Message m = null;

			if ( playingItem.Equals( sender ) )
			{
				m = new Message( Message.MessageID.PlayingItemMarkoutChanged, e.PreviousMarkSamplePos );
			}
			else if ( nextItem.Equals( sender ) )
			{
				m = new Message( Message.MessageID.NextItemMarkoutChanged, e.PreviousMarkSamplePos );
			}

			if ( m != null )
			{
				EnqueueMessage( m );
				CircularBuffer.CallByBlockedWriterThread( ProcessMessages, null );
			}
		}

		private void item_MarkinChanged( object sender, MarkInOutChangedEventArgs e )
		{
			if ( nextItem != null && nextItem.Equals( sender ) )
			{
				EnqueueMessage( new Message( Message.MessageID.NextItemMarkinChanged,
					e.PreviousMarkSamplePos ) );
			}

			if ( playingItem.Equals( sender ) )
			{
				if ( Status == AudioUnitStatus.Stopped )
				{
					Seek( playingItem.MarkInSamplePos );
					totalBytesReadByProcessor = 0;
				}
				else
				{
					// If the new mark-in lies past what has already played, it seeks there.
					// Otherwise the played-byte count is shifted, so the reported position stays
					// the same relative to the new mark-in.
					if ( playingItem.MarkInSamplePos >
						e.PreviousMarkSamplePos +
						(uint) ( ( InBufferStream.TranslateBaseStreamLen(
						OutBufferStream.TranslateToBaseStreamLen(
						totalBytesReadByProcessor ) ) ) /
						playingItem.SampleStreamFormat.BlockAlign ) )
					{
						Seek( playingItem.MarkInSamplePos );
						totalBytesReadByProcessor = 0;
					}
					else
					{
						long samplePosChangeAmount = (long) e.PreviousMarkSamplePos -
							(long) playingItem.MarkInSamplePos;

						totalBytesReadByProcessor += (uint) ( Math.Sign( samplePosChangeAmount ) *
							OutBufferStream.TranslateBaseStreamLen(
							InBufferStream.TranslateToBaseStreamLen(
							Math.Abs( samplePosChangeAmount ) *
							playingItem.SampleStreamFormat.BlockAlign ) ) );
					}
				}

				EnqueueMessage( new Message(
					Message.MessageID.PlayingItemMarkinChanged ) );
			}

			CircularBuffer.CallByBlockedWriterThread( ProcessMessages, null );

		}

		private void item_LoopChanged( object sender, EventArgs e )
		{
			if ( playingItem.Equals( sender ) )
			{
				EnqueueMessage( new Message( Message.MessageID.PlayingItemLoopChanged ) );
				CircularBuffer.CallByBlockedWriterThread( ProcessMessages, null );
			}
		}

		protected virtual void OnNextItemLoadedChanged( EventArgs e )
		{
			if ( NextItemLoadedChanged != null )
			{
				if ( HasEventSynchronizer )
					BeginInvokeDelegateOnEventSynchronizer( NextItemLoadedChanged, this, e );
				else
					NextItemLoadedChanged( this, e );
			}
		}

		protected virtual void OnPlayingItemChanged( PlayItemEventArgs e )
		{
			if ( PlayingItemChanged != null )
			{
				if ( HasEventSynchronizer )
					BeginInvokeDelegateOnEventSynchronizer( PlayingItemChanged, this, e );
				else
					PlayingItemChanged( this, e );

			}
		}

		protected virtual void OnNextItemChanged( PlayItemEventArgs e )
		{
			if ( NextItemChanged != null )
			{
				if ( HasEventSynchronizer )
					BeginInvokeDelegateOnEventSynchronizer( NextItemChanged, this, e );
				else
					NextItemChanged( this, e );
			}
		}

		protected virtual void OnNextItemLoadFailed(
			NextItemLoadFailedEventArgs e )
		{
			if ( NextItemLoadFailed != null )
			{
				if ( HasEventSynchronizer )
					BeginInvokeDelegateOnEventSynchronizer( NextItemLoadFailed,
						this, e );
				else
					NextItemLoadFailed( this, e );
			}
		}

		protected virtual void OnSpeedChanged( PlayerEventArgs e )
		{
			if ( SpeedChanged != null )
			{
				SpeedChanged( this, e );
			}
		}

		protected virtual void OnVolumeChanged( PlayerEventArgs e )
		{
			DeviceVolumeUpdated( volumeAssertor.GetDeviceVolume() );

			if ( VolumeChanged != null )
			{
				VolumeChanged( this, e );
			}
		}

		protected override void OnStatusChanged( StatusChangedEventArgs e )
		{
			volumeAssertor.StatusChanged();
			if ( Status == AudioUnitStatus.Playing )
			{
				checkNotifyThreadBlockHandle.Set();
			}

			base.OnStatusChanged( e );
		}

		protected virtual void OnLoopChanged( PlayerEventArgs e )
		{
			if ( LoopChanged != null )
			{
				if ( HasEventSynchronizer )
					BeginInvokeDelegateOnEventSynchronizer( LoopChanged, this, e );
				else
					LoopChanged( this, e );
			}
		}

		protected virtual void OnMediaReachedEnd( PlayerEventArgs e )
		{
			if ( MediaReachedEnd != null )
			{
				if ( HasEventSynchronizer )
					BeginInvokeDelegateOnEventSynchronizer( MediaReachedEnd, this, e );
				else
					MediaReachedEnd( this, e );
			}
		}

		protected virtual void OnStreamLoaded( PlayerEventArgs e )
		{
			if ( StreamLoaded != null )
			{
				if ( HasEventSynchronizer )
					BeginInvokeDelegateOnEventSynchronizer( StreamLoaded, this, e );
				else
					StreamLoaded( this, e );
			}
		}

		protected virtual void OnStreamLoading( PlayerEventArgs e )
		{
			if ( StreamLoading != null )
			{
				// Unlike the other events, StreamLoading is invoked synchronously, so handlers run
				// before Load blocks.
				if ( HasEventSynchronizer )
					InvokeDelegateOnEventSynchronizer( StreamLoading, this, e );
				else
					StreamLoading( this, e );
			}
		}

		protected virtual void OnSeeking( SeekingEventArgs e )
		{
			if ( Seeking == null )
				return;

			// Handlers run one at a time and the first one that sets Cancel stops the rest.
			e.Cancel = false;
			foreach ( Delegate handler in Seeking.GetInvocationList() )
			{
				EventHandler<SeekingEventArgs> i = (EventHandler<SeekingEventArgs>) handler;
				if ( HasEventSynchronizer )
					InvokeDelegateOnEventSynchronizer( i, this, e );
				else
					i( this, e );

				if ( e.Cancel )
					break;
			}
		}

		protected virtual void OnSeeked( SeekedEventArgs e )
		{
			if ( Seeked != null )
			{
				if ( HasEventSynchronizer )
					BeginInvokeDelegateOnEventSynchronizer( Seeked, this, e );
				else
					Seeked( this, e );
			}
		}

		/// <summary>
		/// Adjust the sample volume on your specific sound card
		/// </summary>
		internal virtual void DeviceVolumeUpdated( float factor )
		{
			// Players without a native volume control apply the volume as a gain on the meters.
			if ( SetVolumeToMeter )
			{
				this.LeftMeter.Volume = factor;
				this.RightMeter.Volume = factor;
			}
		}

		private class Message
		{
			public enum MessageID
			{
				LoadItem,
				Seek,
				Next,
				BufferTrigger,
				Stop,
				PlayingItemMarkinChanged,
				PlayingItemMarkoutChanged,
				NextItemMarkoutChanged,
				NextItemMarkinChanged,
				PlayingItemLoopChanged,
				NextItemChanged,
				NoMoreDataOnCurrent
			};

			object[] parameters;
			volatile bool isProcessed;
			MessageID messageId;
			ManualResetEvent executedEvent;
			volatile object resultOfProcess;
			bool isBypassed;

			public Message( MessageID id, params object[] parameters )
			{
				this.parameters = parameters;
				messageId = id;

				executedEvent = new ManualResetEvent( false );
			}

			public object[] Parameters
			{
				get
				{
					return parameters;
				}
			}

			public MessageID ID
			{
				get
				{
					return messageId;
				}
			}

			public bool IsBypassed
			{
				get
				{
					return isBypassed;
				}
			}

			public bool IsProcessed
			{
				get
				{
					return isProcessed;
				}
			}

			public object BlockUntilProcessed()
			{
				executedEvent.WaitOne();
				return resultOfProcess;
			}

			public void Processed( object result )
			{
				resultOfProcess = result;
				isProcessed = true;
				executedEvent.Set();
			}

			public void Bypass()
			{
				isBypassed = true;
				executedEvent.Set();
			}
		}

        #region Player Factory

        public static Player CreatePlayer(int bufferFillBlockSize, int bufferFillBlockCount, Channel channel)
        {
            return CreatePlayer( bufferFillBlockSize, bufferFillBlockCount, channel, null );
        }

        public static Player CreatePlayer(int bufferFillBlockSize, int bufferFillBlockCount, Channel channel, ISynchronizeInvoke eventSynchronizer)
        {
            if ( channel.IsInput ) throw new ArgumentException( "Cannot create a player from an input channel", "channel" );

            AsioChannel asioChannel = channel as AsioChannel;
            DirectSoundChannel dsChannel = channel as DirectSoundChannel;
            WMChannel dmChannel = channel as WMChannel;
            if ( asioChannel != null ) return new AsioPlayer( bufferFillBlockSize, bufferFillBlockCount, asioChannel, eventSynchronizer );
            else if ( dsChannel != null )
            {
                // DirectSound players need a Windows Forms control as the event synchronizer, and
                // any other kind is rejected. A channel of an unknown type gives null.
                if ( eventSynchronizer == null ) throw new InvalidOperationException( "A control must must be specified as event synchronizer since specified channel is a DirectSound channel." );
                System.Windows.Forms.Control c = eventSynchronizer as System.Windows.Forms.Control;
                if ( c == null ) throw new ArgumentException( "A control must must be specified as event synchronizer since specified channel is a DirectSound channel." );
                return new DirectSoundPlayer( bufferFillBlockSize, bufferFillBlockCount, dsChannel, c );
            }
            else if ( dmChannel != null ) return new WMPlayer( bufferFillBlockSize, bufferFillBlockCount, dmChannel, eventSynchronizer );
            else return null;
        }

        #endregion
    }
}
