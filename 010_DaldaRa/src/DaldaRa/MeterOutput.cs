/*
 * Measures the level of audio sample bytes fed in by a producer. WriteToBufferHalf copies each
 * little-endian sample into a ring buffer and can attenuate it on the way. A below-normal
 * background thread started in the constructor drains that buffer at about the sample rate,
 * storing squared magnitudes in a sliding window and tracking peaks, which GetRmsValue, GetMaxPeak
 * and GetMinPeak report. SetParameters must run while disabled and before the first write, since
 * it sizes the window and buffer. Producer and drain thread share the read, write and count
 * fields, and Enabled and Reset wake the thread through an AutoResetEvent.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
namespace DaldaRa {
	public class MeterOutput : IDisposable, IVolumeable {
		private int bytesPerSample;
		private byte[] internalBuffer;
		private int internalSampleBufferSampleSize;
		/// <summary>
		/// Squared sample magnitudes; GetRmsValue averages the whole array, so slots not yet
		/// written count as zero.
		/// </summary>
		private decimal[] window;
		private int indexInWindow;
		/// <summary>
		/// 2 to the power of the sample bit width, e.g. 65536 for 2-byte samples; subtracting a
		/// negative two's-complement value from it gives its magnitude.
		/// </summary>
		private long largestValue;
		private bool enabled;
		private int sampleRate = 48000;
		private int peakValue = int.MinValue;
		private int lowPeakValue = int.MaxValue;
		private int iRead;
		private int iWrite;
		private int iAvailableBytesToRead;
		private int internalBufferLength;
		private Thread windowUpdaterThread;
		private DateTime lastWindowUpdate = DateTime.MinValue;
		private bool requestReset;
		/// <summary>
		/// Parks the drain thread while disabled; the Enabled setter and Reset signal it.
		/// </summary>
		private AutoResetEvent enabledAutoRE = new AutoResetEvent(false);
		private long sum;
		private float volumeFactor = 1f;
		private EventHandler ParametersChangedEvent;
		private int diff;
		/// <summary>
		/// The thread runs from construction until Dispose, waiting on the event whenever it finds
		/// the meter disabled.
		/// </summary>
		internal MeterOutput() {
			this.windowUpdaterThread = new Thread(new ThreadStart(this.UpdateWindow));
			this.windowUpdaterThread.IsBackground = true; 
			this.windowUpdaterThread.Priority = ThreadPriority.BelowNormal;
			this.windowUpdaterThread.Start();
		}

		public int BytesPerSample {
			get {
				return this.bytesPerSample;
			}
		}

		public bool Enabled {
			get {
				return this.enabled;
			}
			set {
				if (this.enabled == value) {
					return;
				}
				this.enabled = value;
				if (this.enabled) {
					// Only enabling signals; after a disable the thread sees the flag false once
					// its current sleep ends and waits again.
					enabledAutoRE.Set();
				}
			}
		}
		
		public float Volume {
			get {
				return this.volumeFactor;
			}
			set {
				if (value<0||value>1) {
					throw new ArgumentException("Invalid Volume value","value");
				}
				this.volumeFactor = value;
			}
		}

		/// <summary>
		/// Example: a volume of 0.5 reads as about -6.02 dB, and setting -6 stores 10^(-0.3), about
		/// 0.501. Volumes at or below 0.00001 report -100.
		/// </summary>
		public float DbfsAttenuationVolume {
			get {
				return this.volumeFactor>0.00001F?
					20*(float)Math.Log10(this.volumeFactor):
					-100F;
			}
			set {
				// Zero is accepted and maps to full volume 1.
				if (value>0) {
					throw new ArgumentException("DbfsAttenuation only accepts negative values.","value");
				}
				this.Volume = (float)Math.Pow(10d,value/20);
			}
		}

		public void SetParameters(int bytesPerSample, int sampleRate, int sendBlockSampleSize, int windowLengthSampleCount) {
			if (this.enabled) {
				throw new InvalidOperationException("Cannot change meter output parameters while it is enabled.");
			}
			this.sampleRate = sampleRate;

			// sampleRate is updated even when this shortcut keeps the existing buffers, window
			// contents and indices.
			if (this.bytesPerSample == bytesPerSample && sendBlockSampleSize == this.internalSampleBufferSampleSize && this.window != null && this.window.Length == windowLengthSampleCount) {
				return;
			}
			this.bytesPerSample = bytesPerSample;
			this.window = new decimal[windowLengthSampleCount];
			this.indexInWindow = 0;
			this.internalSampleBufferSampleSize = sendBlockSampleSize;
			// Room for four send blocks, e.g. 1024 samples of 2 bytes gives 8192 bytes.
			this.internalBufferLength = sendBlockSampleSize * 4 * bytesPerSample;
			this.internalBuffer = new byte[ this.internalBufferLength ];
			// The indices of the old buffer don't fit the new one.
			this.iRead = this.iWrite = this.iAvailableBytesToRead = 0;
			this.largestValue = (long)Math.Pow(2, this.bytesPerSample * 8);
			// Handlers are notified only when the buffers are rebuilt, not when only the sample
			// rate changes.
			if (this.ParametersChangedEvent != null) {
				ParametersChangedEvent(this,new EventArgs());
			}
		}

		public void Reset() {
			// The drain thread performs the actual clear; until it does, the Get methods return 0.
			this.requestReset = true;
			this.enabledAutoRE.Set();
		}
		
		public void WriteToBufferHalf(byte[] samples, int offset, int sampleCount) {
			this.WriteToBufferHalf(samples,offset,sampleCount,1,this.bytesPerSample);
		}

		public void WriteToBufferHalf(byte[] samples, int offset, int sampleCount, int multiplier) {
			this.WriteToBufferHalf(samples,offset,sampleCount,multiplier,this.bytesPerSample);
		}
		
		/// <summary>
		/// Each sample comes from the last bytesPerSample bytes of a nonPureLength-byte slot,
		/// stepping multiplier slots per sample; e.g. nonPureLength 4, bytesPerSample 2, multiplier
		/// 1 copies sample i from offset+4i+2. Nothing is stored while disabled.
		/// </summary>
		public void WriteToBufferHalf(byte[] samples, int offset, int sampleCount, int multiplier, int nonPureLength) {
			if (!this.enabled) {
				return;
			}
			// Drops the oldest unread bytes if this batch would not fit; a batch larger than the
			// whole buffer throws.
			this.OpenSpaceInInternalBuffer(sampleCount*this.bytesPerSample);
			long a;
			for (int i=0;i<sampleCount;i++) {
				Array.Copy(samples,offset+(i*nonPureLength*multiplier)+(nonPureLength-this.bytesPerSample),this.internalBuffer,this.iWrite,this.bytesPerSample);
				if (this.volumeFactor<1f) {
					sum = 0;
					// The top byte of the little-endian sample carries the sign; 128 or above
					// means negative.
					if (this.internalBuffer[this.iWrite+this.bytesPerSample-1]>=128) {
						a = 1;
						for(int j=this.iWrite+this.bytesPerSample-1;j>=this.iWrite;j--) {
							sum = sum * 256 + this.internalBuffer[j]; 
							a*=256;
						}
						// Scales the magnitude a - sum and converts back to two's complement; e.g.
						// 2-byte 0xFF00 is 65280, magnitude 256, at volume 0.5 becomes 128 and is
						// stored as 65408, 0xFF80.
						sum = a - (int)((a - sum) * this.volumeFactor);
						for(int j=this.iWrite;j<this.iWrite+this.bytesPerSample;j++){
							this.internalBuffer[j] = (byte)(sum % 256);
							sum = sum / 256;
						}
					} else {
						// Positive values are scaled as one whole number.
						for(int j=this.iWrite + this.bytesPerSample-1;j>=this.iWrite;j--) {
							sum = sum * 256 + this.internalBuffer[j]; 
						}
						sum = (int)(sum * this.volumeFactor);
						for (int j=this.iWrite;j<this.iWrite+this.bytesPerSample;j++) {
							this.internalBuffer[j] = (byte)(sum % 256);
							sum = sum / 256;
						}
					}
				}
				this.iWrite = (this.iWrite + this.bytesPerSample)%this.internalBufferLength;
				// The drain thread lowers the count at the same time, so both sides change it whole.
				Interlocked.Add(ref this.iAvailableBytesToRead, this.bytesPerSample);
			}
			// Starts the drain clock at the first write so the thread's first pass measures
			// elapsed time from here.
			if (this.lastWindowUpdate == DateTime.MinValue) {
				this.lastWindowUpdate = DateTime.Now;
			}
		}

		public int GetRmsValue() {
			if (this.requestReset || this.window == null) {
				return 0;
			}
			decimal sum = new decimal(0);
			for (int i=0;i<this.window.Length;i++) {
				sum += this.window[i];
			}
			// Mean of the squares, then the square root, floored; e.g. a window of 100², 100², 0,
			// 0 averages 5000 and returns 70.
			return (int)Math.Floor(Math.Sqrt((double)(sum/this.window.Length)));
		}

		public int GetMaxPeak() {
			if (this.requestReset || this.window == null) {
				return 0;
			}
			// Returns the highest magnitude since the previous call and restarts tracking; with no
			// samples in between it returns int.MinValue.
			int ret = this.peakValue;
			this.peakValue = int.MinValue;
			return ret;
		}

		public int GetMinPeak() {
			if (this.requestReset || this.window == null) {
				return 0;
			}
			// Likewise returns the lowest magnitude since the previous call, or int.MaxValue when
			// none arrived.
			int ret = this.lowPeakValue;
			this.lowPeakValue = int.MaxValue;
			return ret;
		}

		public event EventHandler ParametersChanged {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				ParametersChangedEvent+=value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				ParametersChangedEvent-=value;
			}
		}
		
		/// <summary>
		/// Drain loop of the background thread: each pass sleeps, waits while disabled, then
		/// consumes as many bytes as the elapsed time at the sample rate calls for.
		/// </summary>
		private void UpdateWindow() {
			while (true) {
				if (this.requestReset) {
					// Before SetParameters there is no window to clear.
					if (this.window != null) {
						Array.Clear(this.window,0,this.window.Length);
					}
					this.iRead = this.iWrite = this.iAvailableBytesToRead = 0;
					this.requestReset = false;
				}
				// About 512 samples' worth of time; 512000/48000 gives 10 ms at 48 kHz.
				Thread.Sleep((1000 * 512)/this.sampleRate);

				while (!this.enabled && !this.requestReset) {
					this.enabledAutoRE.WaitOne();
				}
				if (this.requestReset) {
					continue;
				}
				
				
				double secondsSinceLastWindowUpdate = DateTime.Now.Subtract(this.lastWindowUpdate).TotalSeconds;
				// Bytes due since the last pass, e.g. 0.01 s at 48000 Hz and 2 bytes per sample
				// gives 960; then capped at what is buffered.
				int byteCountToAdd = (int)(secondsSinceLastWindowUpdate * this.sampleRate * this.bytesPerSample);
				this.lastWindowUpdate = DateTime.Now;
				// A negative count arises only if the clock went backwards; that pass is skipped.
				if (byteCountToAdd<0) {
					continue;
				}
				if (byteCountToAdd>this.iAvailableBytesToRead) {
					byteCountToAdd = this.iAvailableBytesToRead;
				}
				for (int i=0;i<byteCountToAdd;) {
					if (this.requestReset) {
						break;
					}
					long value = 0;
					for (int j=this.bytesPerSample-1;j>=0;j--) {
						value = value * 256 + this.internalBuffer[(this.iRead + j)%this.internalBufferLength];
					}
					// Negative samples are folded to their magnitude, so peaks and the window hold
					// only non-negative values; e.g. 0xFF00 becomes 65536 - 65280 = 256.
					if (this.internalBuffer[(this.iRead+this.bytesPerSample-1)%this.internalBufferLength]>=128) {
						value = this.largestValue - value;
					}
					Interlocked.Add(ref this.iAvailableBytesToRead, -this.bytesPerSample);
					this.iRead = (this.iRead + this.bytesPerSample)%this.internalBufferLength;
					i+=this.bytesPerSample;
					// Overwrites the oldest slot, so the window holds the last window.Length
					// samples.
					this.window[this.indexInWindow] = (decimal)Math.Pow(value,2);
					this.indexInWindow = (this.indexInWindow + 1)%this.window.Length;
					if (value > this.peakValue) {
						this.peakValue = (int)value;
					}
					if (value < this.lowPeakValue) {
						this.lowPeakValue = (int)value;
					}
				}
			}
		}

		/// <summary>
		/// Advances the read index past the oldest bytes so at least byteSize bytes are free; e.g.
		/// a 16384-byte buffer holding 16000 with 1024 requested drops 640.
		/// </summary>
		private void OpenSpaceInInternalBuffer(int byteSize) {
			if (byteSize>this.internalBufferLength) {
				throw new InvalidOperationException("Invalid operation to write more than internal buffer to meter output.");
			}
			this.diff = byteSize - (this.internalBufferLength - this.iAvailableBytesToRead);
			if (diff<=0) {
				return;
			}
			Interlocked.Add(ref this.iAvailableBytesToRead, -this.diff);
			this.iRead = (this.iRead + this.diff)%this.internalBuffer.Length;
		}

		public void Dispose() {
			this.windowUpdaterThread.Abort();
		}
	}
}
