/*
 * Plays audio through a waveOut device chosen by its ID, where -1 is the mapper. The device's
 * capabilities are read at construction and decide the speed range and whether volume is applied.
 * Loading a stream opens a device matching the output format, unless the open one already matches.
 * The device then pulls each buffer half through its DataRequest event, which reads from
 * OutBufferStream. Status and speed changes are forwarded to the device after the base has handled
 * them. Two small exception types follow.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;
using DaldaRa.ManagedWM;



namespace DaldaRa 
{
	public class WMPlayer:Player
	{
		public WMPlayer(int bufferFillBlockSize, int bufferFillBlockCount,WMChannel channel,ISynchronizeInvoke eventSynchronizer)
			:base(bufferFillBlockSize,bufferFillBlockCount,channel,eventSynchronizer)
		{
			AntiAliaseSampleLength = 480;
			ProcessDataSampleCount = bufferHalfSampleSize;
			// ID -1 uses the parameterless capability query; any other ID is queried directly.
			if(Channel.DeviceID == -1)
				this.caps = ManagedWM.ManagedWM.GetWaveOutDevCaps();
			else
				this.caps = ManagedWM.ManagedWM.GetWaveOutDevCaps(channel.DeviceID);

		}


		public WMPlayer(int bufferFillBlockSize, int bufferFillBlockCount,ISynchronizeInvoke eventSynchronizer)
			:this(bufferFillBlockSize,bufferFillBlockCount,new WMChannel(-1,false,"Microsoft Wave Mapper"),eventSynchronizer)
		{}

		public WMPlayer(int bufferFillBlockSize, int bufferFillBlockCount,WMChannel channel)
			:this(bufferFillBlockSize,bufferFillBlockCount,channel,null)
		{}

		/// <summary>
		/// The null is cast so the call binds to the ISynchronizeInvoke overload rather than the
		/// one taking a WMChannel.
		/// </summary>
		public WMPlayer(int bufferFillBlockSize, int bufferFillBlockCount)
			:this(bufferFillBlockSize,bufferFillBlockCount,(ISynchronizeInvoke)null)
		{}



		/// <summary>
		/// The speed range is 0.5 to 2 only if the capabilities report playback rate control,
		/// otherwise it is fixed at 1.
		/// </summary>
		public override float MaxSpeed
		{
			get{return ((caps.Support & DirectSoundDeviceSupport.PlaybackRateControl) == DirectSoundDeviceSupport.PlaybackRateControl)?2:1;}
		}

		public override float MinSpeed
		{
			get{return ((caps.Support & DirectSoundDeviceSupport.PlaybackRateControl) == DirectSoundDeviceSupport.PlaybackRateControl)?0.5f:1;}
		}

		public WMChannel Channel
		{
			get{return (WMChannel)base.Channel;}
		}


		protected override void OnSpeedChanged(PlayerEventArgs e)
		{
			base.OnSpeedChanged (e);
			// The rate is sent to the device after the base has updated Speed.
			this.waveOutDevice.SetPlaybackRate(this.Speed);
		}


		protected override void OnStatusChanged(StatusChangedEventArgs e)
		{
			base.OnStatusChanged (e);
			ProcessStatusChanged(e);
		}

		protected override void OnStreamLoaded(PlayerEventArgs e)
		{
			// The device is matched to the output format before the base finishes loading.
			this.UpdateWaveOutDevice();
			base.OnStreamLoaded(e);
		}

		#region private methods

		internal override void DeviceVolumeUpdated(float factor)
		{
			// Without volume support, the factor is ignored and the base is not notified.
			if((caps.Support & DirectSoundDeviceSupport.Volume) != DirectSoundDeviceSupport.Volume)
				return;

			// Scales the full short range: a factor of 0.5 gives (short)16383.5 = 16383. The value
			// is kept so a newly opened device gets the same volume.
			this.volume =(short)( short.MaxValue * factor);
			this.waveOutDevice.SetVolume(volume);
			base.DeviceVolumeUpdated (factor);
		}

		public override uint GetSamplePosition()
		{
			if(!HasMediaLoaded)
				return 0;
            if(Status!=AudioUnitStatus.Playing)
				return base.GetSamplePosition();
			// Subtracts one queued buffer half of 4096 frames, converted to input samples. With
			// identity mappings and BlockAlign 4, this is 16384 bytes / 4 = 4096 samples, so a
			// base position of 10000 gives 5904 and 3000 gives 0.
			long rv = base.GetSamplePosition() - InBufferStream.TranslateBaseStreamLen(
				OutBufferStream.TranslateToBaseStreamLen(bufferHalfSampleSize*
					this.OutStreamBufferFilter.OutputFormat.BlockAlign))/this.MediaInfo.BlockAlign;
			if(rv>0)
				return (uint)rv;
			return 0;
		}

	
		private void ProcessStatusChanged(StatusChangedEventArgs e)
		{
			// Status changes that arrive before any stream load, when no device exists, are
			// ignored.
			if(this.waveOutDevice==null)
				return;
			switch(e.CurrentStatus)
			{
				case AudioUnitStatus.Playing:
					if(this.waveOutDevice==null)
						this.UpdateWaveOutDevice();
					this.waveOutDevice.Play();
					break;
				case AudioUnitStatus.Paused:
					this.waveOutDevice.Pause();
					break;
				case AudioUnitStatus.Stopped:
					this.waveOutDevice.Stop();
					break;
			}
		}

		private void  UpdateWaveOutDevice()
		{
			// Reuses the open device while its format still matches; otherwise it closes the old
			// one and opens a new one for the channel's ID, with bufferHalfSampleSize as its half
			// size.
			if(this.waveOutDevice!=null && formatOfWaveoutDevice.Equals(this.OutStreamBufferFilter.OutputFormat))
				return;

			this.CloseWaveoutDevice();

			ManagedWM.WaveFormat format = new ManagedWM.WaveFormat();
			WaveFormat mediaFormat = OutStreamBufferFilter.OutputFormat;
			format.BitsPerSample = mediaFormat.BitsPerSample;
			format.Channels = mediaFormat.Channels;
			format.SamplesPerSec = mediaFormat.SamplesPerSecond;
			if(Channel.DeviceID == -1)
			{
				this.waveOutDevice = new ManagedWM.WaveOutDevice(format,bufferHalfSampleSize);
			}
			else
			{
				this.waveOutDevice = new ManagedWM.WaveOutDevice((uint)this.Channel.DeviceID,format,bufferHalfSampleSize);
			}
			formatOfWaveoutDevice = mediaFormat;
			// The last stored volume is applied again to the new device.
			if((caps.Support & DirectSoundDeviceSupport.Volume) == DirectSoundDeviceSupport.Volume)
			{
				waveOutDevice.SetVolume(volume);
			}
			this.waveOutDevice.DataRequest += new ManagedWM.DateRequestEventHandler(this.waveOutDevice_DataRequest);


		}

		private void CloseWaveoutDevice()
		{
			if(this.waveOutDevice!=null)
			{
				// The handler is detached before Close, and the reference is cleared so the next
				// update opens a fresh device.
				this.waveOutDevice.DataRequest -= new ManagedWM.DateRequestEventHandler(this.waveOutDevice_DataRequest);
				this.waveOutDevice.Close();
				this.waveOutDevice = null;
			}


		}


		private void waveOutDevice_DataRequest(object sender, DataRequestEventArgs e)
		{
			// Zeroed first, so a short read from OutBufferStream leaves silence in the rest of the
			// half.
			Array.Clear(e.BufferHalf,0,e.BufferHalf.Length);
			this.OutBufferStream.Read(e.BufferHalf,0,e.BufferHalf.Length);

		}
		#endregion
      
		#region static methods

		public static WMChannel[] GetOutputChannels(bool includePrimary)
		{
			// Here includePrimary true reserves slot 0 for the mapper (ID -1): 2 devices give
			// [mapper, 0, 1], and false gives [0, 1].
			int firstIndex = includePrimary?1:0;
			int deviceNumber =ManagedWM.ManagedWM.GetWaveoutDevNum()+firstIndex ;
			WMChannel[] channels = new WMChannel[deviceNumber];
			for(int i=0;i<deviceNumber-firstIndex;i++)
			{
				ManagedWM.WaveOutCaps caps = ManagedWM.ManagedWM.GetWaveOutDevCaps(i);
				channels[i+firstIndex] = new WMChannel(i,false,caps.ProductName);
			}
			if(includePrimary)
			{
				ManagedWM.WaveOutCaps caps = ManagedWM.ManagedWM.GetWaveOutDevCaps();
				channels[0]= new WMChannel(-1,false,caps.ProductName);
			}

			return channels;
		}

		#endregion

		#region private fields
		private const int bufferHalfSampleSize = 4096;

		private WaveFormat formatOfWaveoutDevice;
		private ManagedWM.WaveOutDevice waveOutDevice;

		private ManagedWM.WaveOutCaps caps;

		/// <summary>
		/// Starts at full volume.
		/// </summary>
		private short volume = short.MaxValue;
		#endregion


		#region AudioException

	}

	/// <summary>
	/// Exceptions with fixed messages and no other state.
	/// </summary>
	public class NotInitializedException:ApplicationException
	{
		public NotInitializedException()
			:base("Audio Managed not yet initialized.")
		{
		}
	}

	public class BadWaveFormatException:ApplicationException
	{
		public BadWaveFormatException()
			:base("Media has invalid format or media is corrupt")
		{
		}

	}
	#endregion
}
