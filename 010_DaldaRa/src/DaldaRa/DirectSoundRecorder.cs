/*
 * Records from a DirectSound capture device into InBufferStream. The capture buffer is split into
 * two halves, with a position notification at the end of each half. A thread-pool loop started in
 * the constructor waits on the two matching events and copies each just-filled half into
 * InBufferStream while writing is allowed. Status changes start and stop the capture buffer. The
 * buffer is built from MediaInfo when leaving NotActive.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using DaldaRa.ManagedDirectX;


namespace DaldaRa
{
	public class DirectSoundRecorder:Recorder
	{

		public DirectSoundRecorder(int bufferDrainBlockSize, int bufferDrainBlockCount,
			DirectSoundChannel channel, ISynchronizeInvoke eventSynchronizer):base(bufferDrainBlockSize,bufferDrainBlockCount,channel,eventSynchronizer)
		{
			// An empty Guid selects the default capture device through the parameterless
			// constructor.
			if( channel.DeviceGuid.Equals(Guid.Empty))
			{
				this.dxDevice = new ManagedDirectX.CaptureDevice();
			}
			else
			{
				this.dxDevice = new DaldaRa.ManagedDirectX.CaptureDevice(channel.DeviceGuid);
			}

			
			// One buffer half, in sample frames, is the processing chunk.
			ProcessDataSampleCount = bufferHalfSampleSize;
			// The drain loop starts here and blocks on the events until a capture buffer with
			// notifications exists.
			ThreadPool.QueueUserWorkItem(new WaitCallback(this.DrainSecondaryBuffer));
		}

		public DirectSoundRecorder(int bufferDrainBlockSize, int bufferDrainBlockCount, ISynchronizeInvoke eventSynchronizer):this(bufferDrainBlockSize,bufferDrainBlockCount, new DirectSoundChannel(Guid.Empty,true,""),eventSynchronizer)
		{}

		public DirectSoundChannel Channel
		{
			get
			{
				return (DirectSoundChannel)base.Channel;
			}
		}

		protected override bool ImplementorHandlesMonitorInternally
		{
			get
			{
				return false;
			}
		}

		protected override void OnStatusChanged(StatusChangedEventArgs e)
		{
			this.ProcessStatusChanged(e);
			base.OnStatusChanged (e);
		}
		

		#region private members
		private void ProcessStatusChanged(StatusChangedEventArgs e)
		{
			switch(e.CurrentStatus)
			{
				case AudioUnitStatus.Armed:
				case AudioUnitStatus.Recording:
					// The buffer is built only when leaving NotActive, so it takes the current
					// MediaInfo format; Armed and Recording both start capturing.
					if(e.PreviousStatus == AudioUnitStatus.NotActive)
						this.UpdateCaptureBuffer();
					this.captureBuffer.Start();
					break;
				case AudioUnitStatus.Paused:
				case AudioUnitStatus.Stopped:
					this.captureBuffer.Stop();
					break;
			}
		}

		private void UpdateCaptureBuffer()
		{
			if(this.captureBuffer !=null && this.formatOfCaptureBuffer.Equals(this.MediaInfo))
			{
				return;
			}
			CaptureBufferDescription description ;
			description.BitsPerSample = this.MediaInfo.BitsPerSample;
			// Each half holds 4096 sample frames: at 16-bit stereo (BlockAlign 4) that is 16384
			// bytes, for 32768 in total.
			bufferHalfLength = bufferHalfSampleSize*this.MediaInfo.BlockAlign;
			description.BufferBytes = bufferHalfLength * 2;
			this.buffer = new byte [bufferHalfLength];
			description.Channels = this.MediaInfo.Channels;
			description.Flags = 0;
			description.SamplesPerSec = this.MediaInfo.SamplesPerSecond;

			this.captureBuffer = this.dxDevice.CreateCaptureBuffer(description);
			
			PositionNotify[] notifies = new PositionNotify[2];
			notifies[0] = new PositionNotify();
			notifies[1] = new PositionNotify();
			
			// Notifications sit on the last byte of each half (16383 and 32767 in that example),
			// so event 0 fires when the first half is full and event 1 when the second is.
			notifies[0].dwOffset = this.bufferHalfLength -1;
			notifies[1].dwOffset = this.bufferHalfLength*2-1;

			notifies[0].hEventNotify = this.aResetEvent[0].SafeWaitHandle.DangerousGetHandle();
			notifies[1].hEventNotify = this.aResetEvent[1].SafeWaitHandle.DangerousGetHandle();
			this.captureBuffer.SetNotificationPositions(notifies);
		}
		

		#endregion private memebers
		public static DirectSoundChannel[] GetInputChannels(bool includePrimary)
		{
			DeviceInfo[] infos = CaptureDevice.GetDeviceNames();
			DirectSoundChannel[] channels ;
			int firstIndex = includePrimary?0:1;
			// With includePrimary false, the first device entry is skipped: 3 entries give 2
			// channels.
			channels= new DirectSoundChannel[infos.Length-firstIndex];
			for(int i=firstIndex;i<infos.Length;i++)
			{
				channels[i-firstIndex] = new DirectSoundChannel(infos[i].Guid,true,infos[i].Description);
			}
			return channels;
		}

		private void DrainSecondaryBuffer(object dummy)
		{
			while(true)
			{
				// WaitAny returns the index of the signalled event, so event 0 reads from offset 0
				// and event 1 from bufferHalfLength, always the half just filled.
				int offSetMultiplyer=  WaitHandle.WaitAny(this.aResetEvent);
				// Cleared first, so bytes the read does not fill are zero.
				Array.Clear(this.buffer,0,this.bufferHalfLength);
				this.captureBuffer.Read(offSetMultiplyer*this.bufferHalfLength,this.buffer,0,this.bufferHalfLength);
				// When writing is not allowed, the half is still read but dropped, which keeps the
				// capture buffer drained.
				if(this.CanWriteDateOnBuffer)
				{
					try
					{
						this.InBufferStream.Write(this.buffer,0,this.bufferHalfLength);
					}
					catch(Exception ex)
					{
						// A write error is reported only if writing is still allowed; errors
						// raised while recording is ending are dropped.
						if(this.CanWriteDateOnBuffer)
						{
							Trace.WriteLine(new ApplicationException("Unable to write to InBufferStream. Check inner exception.",ex).ToString());
			
						}
					}
				}

			}

		}

		#region private fields
		private const int bufferHalfSampleSize = 4096;
		private CaptureBuffer captureBuffer;

		private WaveFormat formatOfCaptureBuffer;
		private ManagedDirectX.CaptureDevice dxDevice;
		/// <summary>
		/// One auto-reset event per buffer half, set by the capture buffer's notifications.
		/// </summary>
		private AutoResetEvent [] aResetEvent = new AutoResetEvent[]{new AutoResetEvent(false),new AutoResetEvent(false)};
		private int bufferHalfLength;
		private byte [] buffer;

		#endregion

	}
}
