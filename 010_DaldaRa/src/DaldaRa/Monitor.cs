/*
 * Buffers audio for a playback consumer. WriteBytes appends into a fixed ring buffer, overwriting
 * the oldest whole frames when full, and subclasses pull data with ReadBytes, which pads any
 * shortfall with silence. Reads, writes and the reset on disable all take a spin lock on
 * lockReader, so they never interleave. Disabling empties the buffer, and any change raises
 * EnableChanged through the overridable OnEnableChanged. CreateMonitor picks a subclass from the
 * runtime type of the channel.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;


namespace DaldaRa {
	public abstract class Monitor {
		public const int DefaultBufferSize = 32768;
		private Channel channel;
		private EventHandler EnableChangedEvent;
		private bool enabled;
		private byte[] internalBuffer;
		private int internalBufferLength;
		private int iRead = 0;
		private int iWrite = 0;
		private int iAvailableBytesToRead = 0;
		/// <summary>
		/// 1 while a reader, writer or the disable path holds the buffer; taken with
		/// CompareExchange and released by writing 0.
		/// </summary>
		private volatile int lockReader = 0;
		private WaveFormat format;
		private IntPtr ownerHandle;
		private int diff;

		public Monitor(Channel channel, WaveFormat format, IntPtr ownerHandle) : this(channel, format, Monitor.DefaultBufferSize,ownerHandle) {
		}

		public Monitor(Channel channel, WaveFormat format) : this(channel,format,Monitor.DefaultBufferSize,IntPtr.Zero) {
		}

		public Monitor(Channel channel, WaveFormat format, int bufferSize) : this(channel, format, bufferSize, IntPtr.Zero) {
		}

		public Monitor(Channel channel, WaveFormat format, int bufferSize, IntPtr ownerHandle) {
			this.ownerHandle = ownerHandle;
			this.format = format;
			this.channel = channel;
			this.internalBuffer = new byte[bufferSize];
			this.internalBufferLength = bufferSize;
		}

		public event EventHandler EnableChanged {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				this.EnableChangedEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				this.EnableChangedEvent -= value;
			}
		}

		public WaveFormat Format {
			get {
				return format;
			}
		}

		public int BufferSize {
			get {
				return this.internalBufferLength; 
			}
		}

		public Channel Channel {
			get {
				return this.channel;
			}
		}

		public bool Enabled {
			get {
				return this.enabled; 
			}
			set {
				if (this.enabled==value) {
					return;
				}
				this.enabled = value;
				// Only disabling clears, so re-enabling always starts from an empty buffer.
				if (!value) {
					while (Interlocked.CompareExchange(ref lockReader,1,0)==1);
					this.iAvailableBytesToRead = iRead = iWrite = 0;
					lockReader = 0;
				}
				// Raised for both enable and disable; subclasses override OnEnableChanged to act
				// before handlers run.
				OnEnableChanged(new EventArgs());
			}
		}

		public IntPtr OwnerHandle {
			get {
				return this.ownerHandle;
			}
		}
		
		protected virtual void OnEnableChanged(EventArgs e) {
			if (this.EnableChangedEvent!=null) {
				this.EnableChangedEvent(this, e);
			}
		}

		/// <summary>
		/// Copies up to size bytes, splitting the copy at the buffer end; e.g. a 32768-byte buffer
		/// with iRead 32000 and 1000 available copies 768 from the end, then 232 from the start.
		/// Returns silence while disabled.
		/// </summary>
		protected void ReadBytes(byte[] buffer, int startIndex, int size) {		
			if (!this.enabled) {
				Array.Clear(buffer,startIndex,size);
				return;
			}
			while (Interlocked.CompareExchange(ref this.lockReader,1,0)==1);
			int length=Math.Min(size,this.iAvailableBytesToRead);
			int right = this.internalBufferLength-this.iRead;
			if (right>=length) {
				Array.Copy(this.internalBuffer,this.iRead,buffer,startIndex,length);
			} else {
				Array.Copy(this.internalBuffer, this.iRead, buffer, startIndex, right);
				Array.Copy(this.internalBuffer, 0, buffer, startIndex + right, length - right);
			}
			this.iRead = (this.iRead + length) % this.internalBufferLength;
			this.iAvailableBytesToRead-=length;
			// Fewer bytes were buffered than requested, so the rest of the range is zero-filled.
			if (size!=length) {
				Array.Clear(buffer,startIndex+length,size-length);
			}
			this.lockReader = 0;
		}

		internal virtual void WriteBytes(byte[] buffer, int startIndex, int size) {
			if (!this.enabled) {
				return;
			}
			while (Interlocked.CompareExchange(ref this.lockReader,1,0)==1);
			// A positive diff is how many bytes lack room, e.g. size 1000 with only 600 free gives
			// 400.
			this.diff=size-(this.internalBufferLength-this.iAvailableBytesToRead);
			if (diff>0) {
				// Rounds the drop up to a whole BlockAlign so the read index stays on a frame
				// boundary; e.g. BlockAlign 4 turns 6 into 8.
				if (diff%this.format.BlockAlign!=0) {
					diff+=this.format.BlockAlign-(diff%this.format.BlockAlign);
				}
				this.iAvailableBytesToRead-=this.diff;
				this.iRead=(this.iRead+this.diff)%this.internalBufferLength;
			}
			int right = this.internalBufferLength-this.iWrite;
			if (right>=size) {
				Array.Copy(buffer,startIndex,this.internalBuffer,this.iWrite,size);
			} else {
				Array.Copy(buffer,startIndex,this.internalBuffer,this.iWrite,right);
				Array.Copy(buffer,startIndex+right,this.internalBuffer,0,size-right);
			}
			this.iWrite=(this.iWrite+size)%this.internalBufferLength;
			this.iAvailableBytesToRead+=size;
			this.lockReader = 0;
		}		

		public static Monitor CreateMonitor(Channel channel, WaveFormat format) {
			return CreateMonitor(channel, format, -1, IntPtr.Zero);
		}
		
		public static Monitor CreateMonitor(Channel channel, WaveFormat format, IntPtr ownerHandle) {
			return CreateMonitor(channel, format, -1, ownerHandle);
		}
		
		public static Monitor CreateMonitor(Channel channel, WaveFormat format, int bufferSize) {
			return CreateMonitor(channel, format, bufferSize, IntPtr.Zero);
		}
		
		/// <summary>
		/// A bufferSize of -1 selects the subclass's default-size constructor. DirectSound channels
		/// need a non-zero owner handle; any other channel type yields null.
		/// </summary>
		public static Monitor CreateMonitor(Channel channel, WaveFormat format, int bufferSize, IntPtr ownerHandle) {
			DirectSoundChannel direct = channel as DirectSoundChannel;
			WMChannel windows = channel as WMChannel;
			if (direct != null) {
				if (ownerHandle.Equals(IntPtr.Zero)) {
					throw new ArgumentException("Owner handle not specified for direct sound monitor.","ownerHandle");
				}
				if (bufferSize==-1) {
					return new DaldaRa.DirectSoundMonitor(channel, format, ownerHandle);
				} else {
					return new DaldaRa.DirectSoundMonitor(channel, format, bufferSize, ownerHandle);
				}
			} else if (windows != null) {
				if (bufferSize==-1) {
					return new DaldaRa.WMMonitor(channel, format, ownerHandle);
				} else {
					return new DaldaRa.WMMonitor(channel, format, bufferSize, ownerHandle);
				}
			}
			return null;
		}
	}
}
