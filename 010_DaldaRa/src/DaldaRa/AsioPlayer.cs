/*
 * Plays audio through a pair of ASIO output channels. Every constructor ends in the four-argument
 * one, which sets up a volume filter on the output chain. Loading a stream checks the output
 * sample rate and adjusts the input filter chain to match. Status changes then drive an
 * AsioOutputProcessor. That processor is built on the first play from NotActive and reads straight
 * from OutBufferStream. The reported position is pulled back by the audio still queued in one ASIO
 * buffer half.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using DaldaRa.ManagedAsio;


namespace DaldaRa
{
	public class AsioPlayer :Player
	{
		/// <summary>
		/// The shorter constructors build an AsioChannel from the two channel numbers with false as
		/// its third argument, and pass null when no synchronizer is given.
		/// </summary>
		public AsioPlayer(int bufferFillBlockSize, int bufferFillBlockCount,int leftChannelNumber, int rightChannelNumber ,ISynchronizeInvoke eventSynchronizer)
			:this(bufferFillBlockSize,bufferFillBlockCount,new AsioChannel(leftChannelNumber, rightChannelNumber, false), eventSynchronizer)
		{

		}

		public AsioPlayer(int bufferFillBlockSize, int bufferFillBlockCount,int leftChannelNumber, int rightChannelNumber)
			:this(bufferFillBlockSize,bufferFillBlockCount,new AsioChannel(leftChannelNumber, rightChannelNumber, false),null)
		{

		}

		public AsioPlayer(int bufferFillBlockSize, int bufferFillBlockCount,AsioChannel channel)
			:this(bufferFillBlockSize,bufferFillBlockCount,channel,null)
		{

		}

		public AsioPlayer(int bufferFillBlockSize, int bufferFillBlockCount,AsioChannel channel,ISynchronizeInvoke eventSynchronizer)
			:base(bufferFillBlockSize,bufferFillBlockCount,channel,eventSynchronizer)
		{
			// Integer arithmetic left to right: 48000/10 = 4800, times 3 = 14400 samples.
			AntiAliaseSampleLength = 48000/10*3;
			// Data is processed in chunks of one ASIO buffer half.
			ProcessDataSampleCount =AsioAudioManager.SamplesInEachBufferHalf;
			// Volume is applied as a sample filter rather than on the device, so
			// DeviceVolumeUpdated only changes this filter's factor.
			OutStreamBufferFilter.Add(volumeFilter);
			SetVolumeToMeter=false;
		}

		/// <summary>
		/// The finalizer and Dispose share one path; Dispose suppresses finalization so the GC does
		/// not run it again.
		/// </summary>
		~AsioPlayer()
		{
			Dispose();
		}

		private SampleRateHalferFilter sampleHalferFilter = new SampleRateHalferFilter();
		private VolumeFilter volumeFilter = new VolumeFilter();
		internal override void DeviceVolumeUpdated(float factor)
		{
			volumeFilter.Volume = factor;
		}

		/// <summary>
		/// Speed cannot be changed: both bounds are 1.
		/// </summary>
		public override float MaxSpeed
		{
			get{return 1;}
		}

		public override float MinSpeed
		{
			get{return 1;}
		}
		

		/// <summary>
		/// The processor's state is changed before the base handling runs.
		/// </summary>
		protected override void OnStatusChanged(StatusChangedEventArgs e)
		{
			this.ProcessStatusChanged(e);
			base.OnStatusChanged (e);
		}

		protected override void OnStreamLoaded(PlayerEventArgs e)
		{
			// The halver is removed first, so loading at 48000 after 96000 drops it and a second
			// 96000 load does not add it twice.
			if(this.InStreamBufferFilter.Contains(sampleHalferFilter))
				this.InStreamBufferFilter.Remove(sampleHalferFilter);
			// Only 48000 and 96000 are accepted: 96000 adds sampleHalferFilter to the input chain,
			// and any other rate throws InvalidWaveFormatException before the base load runs.
			int sr = this.OutStreamBufferFilter.OutputFormat.SamplesPerSecond;
			if(sr == 96000)
				this.InStreamBufferFilter.Add(this.sampleHalferFilter);
			else if(sr != 48000)
				throw new InvalidWaveFormatException("Sample rate not supported:"+OutStreamBufferFilter.OutputFormat.SamplesPerSecond);
			base.OnStreamLoaded (e);
		}

		public override uint GetSamplePosition()
		{
			if(!HasMediaLoaded)
				return 0;
			if(Status!=AudioUnitStatus.Playing)
				return base.GetSamplePosition();
			// The byte length of one buffer half is mapped through both buffer streams back to
			// input bytes, then divided by BlockAlign to give samples. With identity mappings, a
			// 512-sample half, BlockAlign 4 and base position 10000, the result is 10000 - 2048/4
			// = 9488. A negative result gives 0.
			long rv = base.GetSamplePosition() - InBufferStream.TranslateBaseStreamLen(
				OutBufferStream.TranslateToBaseStreamLen(AsioAudioManager.SamplesInEachBufferHalf*
					this.OutStreamBufferFilter.OutputFormat.BlockAlign))/this.MediaInfo.BlockAlign;
			if(rv>0)
				return (uint)rv;
			return 0;
		}

		public override void Dispose()
		{
			// The processor is stopped and disposed before the base is disposed.
			this.DisposeProcessor();
			GC.SuppressFinalize(this);
			base.Dispose ();
		}

		#region private methods		
		public AsioChannel Channel
		{
			get{return (AsioChannel)base.Channel;}
		}

		private void ProcessStatusChanged(StatusChangedEventArgs e)
		{
			switch(e.CurrentStatus)
			{

				case AudioUnitStatus.Playing:
					// A new processor is built only when play starts from NotActive, so its format
					// follows the loaded stream; resuming from Paused reuses the existing one.
					if(e.PreviousStatus == AudioUnitStatus.NotActive)
					{	
						this.DisposeProcessor();
						this.CreateProcessor();
					}

					this.outputProcessor.Status = ProcessorStatus.Processing;
					break;
					
				case AudioUnitStatus.Paused:
					this.outputProcessor.Status = ProcessorStatus.Paused;
					break;
				case AudioUnitStatus.Stopped:
					this.outputProcessor.Status = ProcessorStatus.Stopped;
					break;
			}
		}


		private void CreateProcessor()
		{
			WaveFormat format = OutStreamBufferFilter.OutputFormat;
			// One channel uses the processor's "Mono" stream, any other count the "Stereo" stream;
			// both read directly from OutBufferStream.
			if(format.Channels==1)
			{
				this.outputProcessor = AsioAudioManager.CreateMonoPlayer(this.Channel.LeftChannel,this.Channel.RightChannel,
					format.BitsPerSample,format.SamplesPerSecond);
				outputProcessor.Streams["Mono"].UnderlyingStream = this.OutBufferStream;
			}
			else
			{
				this.outputProcessor = AsioAudioManager.CreateStereoPlayer(this.Channel.LeftChannel,this.Channel.RightChannel,
					format.BitsPerSample,format.SamplesPerSecond);
				outputProcessor.Streams["Stereo"].UnderlyingStream = this.OutBufferStream;
		
			}
		}

		private void DisposeProcessor()
		{
			// Does nothing when no processor has been created yet.
			if(outputProcessor ==null)
				return;
			outputProcessor.Status = ProcessorStatus.Stopped;
			outputProcessor.Dispose();
		}
		#endregion

		public static AsioChannel[] GetOutputChannels(bool asioDriverNameInvariant)
		{
			// With asioDriverNameInvariant true, the channels carry an empty driver name instead
			// of the current driver's name.
			string driverName= asioDriverNameInvariant?"":AsioAudioManager.DriverManager.GetCurrentDriverName();
			ChannelNumberInfo info = ManagedAsio.ManagedAsio.Channels;
			// Outputs are paired as left/right: 5 outputs give 2 channels, (0,1) and (2,3), and
			// the odd last output is left out.
			AsioChannel[] channels = new AsioChannel[info.Output/2];
			for(int i=0;i<channels.Length;i++)
			{
				channels[i] = new AsioChannel(driverName,i*2,i*2+1,false);
			}
			return channels;
		}

		public static AsioChannel[] GetOutputChannels()
		{
			return GetOutputChannels(true);
		}

		/// <summary>
		/// Null until the first play from NotActive creates it.
		/// </summary>
		private AsioOutputProcessor outputProcessor;



	}
}
