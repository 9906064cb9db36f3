/*
 * Plays the base class's buffered data through a wave-out device. Enabling creates the device on
 * first use and starts playback, and each DataRequest from the device fills the requested buffer
 * half through ReadBytes. The device is built from the monitor's format and the channel's
 * DeviceID.
 */
using System;

// aliases to prevent conflicts between ManagedDirectX and Managed Windows Platform Code
using WaveFormat=DaldaRa.WaveFormat;
using SWF=System.Windows.Forms;
using DaldaRa.ManagedDirectX;
using DaldaRa.ManagedWM;


namespace DaldaRa {
	public class WMMonitor : Monitor {
		/// <summary>
		/// Passed to the device as its buffer-half size in samples.
		/// </summary>
		private const int bufferHalfSampleSize = 4096;
		private SecondaryBuffer secondaryBuffer;

		private WaveFormat formatOfWaveoutDevice;
		private WaveOutDevice waveOutDevice;

		public WMMonitor(Channel channel, WaveFormat format, int bufferSize, IntPtr ownerHandle) : base(channel, format, bufferSize,ownerHandle) {			
		}

		public WMMonitor(Channel channel, WaveFormat format, IntPtr ownerHandle) : base(channel, format, ownerHandle) {
		}

		protected override void OnEnableChanged(EventArgs e) {
			if (this.Enabled) {
				if (this.waveOutDevice == null) {
					UpdateWaveOutDevice();
				}
				// Play is called on every enable; disabling leaves the device as it is here.
				this.waveOutDevice.Play();
			}
			base.OnEnableChanged (e);
		}

		private void UpdateWaveOutDevice() {
			// Keeps the open device when its format still matches; otherwise it is closed and
			// rebuilt.
			if (this.waveOutDevice!=null&&this.formatOfWaveoutDevice.Equals(this.Format)) {
				return;
			}
			CloseWaveoutDevice();
			ManagedWM.WaveFormat format = new ManagedWM.WaveFormat();
			WaveFormat mwf = this.Format;
			format.BitsPerSample = mwf.BitsPerSample;
			format.Channels = mwf.Channels;
			format.SamplesPerSec = mwf.SamplesPerSecond;						
			// A DeviceID of -1 uses the constructor that takes no device ID.
			if (((WMChannel)this.Channel).DeviceID==-1) {
				this.waveOutDevice = new WaveOutDevice(format, bufferHalfSampleSize);
			} else {
				this.waveOutDevice = new WaveOutDevice((uint)((WMChannel)this.Channel).DeviceID,format,bufferHalfSampleSize);
			}
			this.formatOfWaveoutDevice = mwf;
			this.waveOutDevice.DataRequest += new ManagedWM.DateRequestEventHandler(waveOutDevice_DataRequest);
		}

		private void CloseWaveoutDevice() {
			if (this.waveOutDevice!=null) {
				this.waveOutDevice.DataRequest -= new ManagedWM.DateRequestEventHandler(waveOutDevice_DataRequest);
				this.waveOutDevice.Close();
				this.waveOutDevice = null;
			}			
		}

		private void waveOutDevice_DataRequest(object sender, DataRequestEventArgs e) {
			// ReadBytes also zero-fills its own shortfall, so the device gets silence rather than
			// old data when the buffer runs dry.
			Array.Clear(e.BufferHalf,0,e.BufferHalf.Length);
			this.ReadBytes(e.BufferHalf,0,e.BufferHalf.Length);
		}
	}
}
