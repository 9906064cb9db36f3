/*
 * Records from an ASIO input channel pair into the recorder's input buffer stream. Status changes
 * control the lifetime of one AsioInputProcessor: leaving Stopped creates it, reaching Stopped
 * disposes it, and Armed, Recording and Paused set its processing status. The processor is mono or
 * stereo to match the output format of OutStreamBufferFilter. When the monitor channel is also an
 * ASIO channel, the processor routes the inputs to it through its PFL path. A static helper lists
 * the driver's inputs as consecutive pairs.
 */
using System;
using System.ComponentModel;

namespace DaldaRa
{
	public class AsioRecorder : Recorder
	{
		public AsioRecorder(int bufferDrainBlockSize, int bufferDrainBlockCount, int leftChannelNumber, int rightChannelNumber, ISynchronizeInvoke eventSynchronizer)
			: this(bufferDrainBlockSize, bufferDrainBlockCount, new AsioChannel(leftChannelNumber, rightChannelNumber, true), eventSynchronizer)
		{
		}
		public AsioRecorder(int bufferDrainBlockSize, int bufferDrainBlockCount, int leftChannelNumber, int rightChannelNumber)
			: this(bufferDrainBlockSize, bufferDrainBlockCount, new AsioChannel(leftChannelNumber, rightChannelNumber, true), null)
		{
		}
		public AsioRecorder(int bufferDrainBlockSize, int bufferDrainBlockCount, AsioChannel channel)
			: this(bufferDrainBlockSize, bufferDrainBlockCount, channel, null)
		{
		}
		/// <summary>
		/// Every other constructor chains to this one and passes null when no synchronizer is
		/// given.
		/// </summary>
		public AsioRecorder(int bufferDrainBlockSize, int bufferDrainBlockCount, AsioChannel channel, ISynchronizeInvoke eventSynchronizer)
			: base(bufferDrainBlockSize, bufferDrainBlockCount, channel, eventSynchronizer)
		{
			// ASIO requires the sample count to process to be:
			ProcessDataSampleCount = AsioAudioManager.SamplesInEachBufferHalf;
		}

		#region Properties
		public new AsioChannel Channel
		{
			get { return (AsioChannel)base.Channel; }
		}
		#endregion
		#region Event Handlers
		protected override void OnMonitorEnabledChanged(EventArgs e)
		{
			// The processor exists only between leaving Stopped and returning to it, so it may be
			// null here; CreateProcessor copies MonitorEnabled into any new processor it builds.
			if (inputProcessor != null)
				inputProcessor.PflEnabled = MonitorEnabled;
			base.OnMonitorEnabledChanged(e);
		}
		protected override void OnStatusChanged(StatusChangedEventArgs e)
		{
			// This runs before the base call, so the processor is already created or disposed when
			// the base handler runs.
			ProcessStatusChanged(e);
			base.OnStatusChanged(e);
		}
		private void ProcessStatusChanged(StatusChangedEventArgs e)
		{
			switch (e.CurrentStatus)
			{
				// The status is set to Stopped before disposal, and DisposeProcessor clears the
				// field so the next start builds a fresh processor.
				case AudioUnitStatus.Stopped:
					inputProcessor.Status = ProcessorStatus.Stopped;
					DisposeProcessor();
					break;
				case AudioUnitStatus.Armed:
				case AudioUnitStatus.Recording:
					// Only a start from Stopped builds a processor; going from Armed to Recording,
					// or from Paused back to either, keeps the existing one.
					if (e.PreviousStatus == AudioUnitStatus.Stopped)
						CreateProcessor();
					inputProcessor.Status = ProcessorStatus.Processing;
					break;
				case AudioUnitStatus.Playing:	//Playing Can't Happen, added for completeness
					break;
				case AudioUnitStatus.Paused:
					inputProcessor.Status = ProcessorStatus.Paused;
					break;
			}

		}
		#endregion

		private void CreateProcessor()
		{
			// One output channel records the left input alone; any other count records left and
			// right as a stereo pair. Either way the processor's stream writes into
			// InBufferStream.
			if (OutStreamBufferFilter.OutputFormat.Channels == 1)
			{
				inputProcessor = AsioAudioManager.CreateMonoRecorder(Channel.LeftChannel, OutStreamBufferFilter.OutputFormat.BitsPerSample, OutStreamBufferFilter.OutputFormat.SamplesPerSecond);
				inputProcessor.Streams["Mono"].UnderlyingStream = InBufferStream;
			}
			else
			{
				inputProcessor = AsioAudioManager.CreateStereoRecorder(Channel.LeftChannel, Channel.RightChannel, OutStreamBufferFilter.OutputFormat.BitsPerSample, OutStreamBufferFilter.OutputFormat.SamplesPerSecond);
				inputProcessor.Streams["Stereo"].UnderlyingStream = InBufferStream;
			}
			// Processor monitoring applies only when the monitor target is itself an ASIO channel,
			// the same test ImplementorHandlesMonitorInternally uses. Left input feeds monitor
			// left and right input feeds monitor right.
			AsioChannel c = MonitorChannel as AsioChannel;
			if (c != null)
			{
				inputProcessor.AddPflChannel(AsioAudioManager.GetChannelPack(Channel.LeftChannel, true),
					AsioAudioManager.GetChannelPack(c.LeftChannel, false));
				inputProcessor.AddPflChannel(AsioAudioManager.GetChannelPack(Channel.RightChannel, true),
					AsioAudioManager.GetChannelPack(c.RightChannel, false));
				inputProcessor.PflEnabled = MonitorEnabled;
			}
			else
				inputProcessor.PflEnabled = false;
		}
		private void DisposeProcessor()
		{
			inputProcessor.Dispose();
			inputProcessor = null;
		}

		private AsioInputProcessor inputProcessor;

		#region Utilities
		public static AsioChannel[] GetInputChannels(bool asioDriverNameInvariant)
		{
			// With the invariant flag the channels carry an empty driver name; otherwise they
			// carry the current driver's name.
			string name = asioDriverNameInvariant ?
				string.Empty :
				AsioAudioManager.DriverManager.GetCurrentDriverName();

			DaldaRa.ManagedAsio.ChannelNumberInfo info = DaldaRa.ManagedAsio.ManagedAsio.Channels;
			// Inputs are paired in order, so 5 inputs give 2 channels, (0,1) and (2,3), and the
			// odd last input is not listed.
			AsioChannel[] result = new AsioChannel[info.Input / 2];
			for (int i = 0; i < result.Length; ++i)
			{
				result[i] = new AsioChannel(name, i * 2, i * 2 + 1, true);
			}

			return result;
		}
		public static AsioChannel[] GetInputChannels()
		{
			return GetInputChannels(true);
		}
		#endregion

		protected override bool ImplementorHandlesMonitorInternally
		{
			get 
			{ 
				return 
					MonitorChannel != null && 
					MonitorChannel is AsioChannel;
			}
		}
	}
}
