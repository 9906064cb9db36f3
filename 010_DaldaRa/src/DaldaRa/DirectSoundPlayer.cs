/*
 * Plays the output stream on a DirectSound device through a looping secondary buffer split into
 * two halves. DirectSound sets one of two events when playback passes the last byte of a half. A
 * background thread waits on these and refills the half just played from OutBufferStream, or with
 * silence when not playing. OnStreamLoaded builds the buffer for the output format,
 * OnStatusChanged starts, pauses or stops it, and after an item's end the buffer plays on until
 * the halves already written are heard.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using DaldaRa.ManagedDirectX;

namespace DaldaRa
{
    /// <summary>
    /// A player on a DirectSound device: a looping secondary buffer of two halves, each refilled from the output
    /// stream when the device has played it. The volume is applied by a filter, since the buffer has no volume of
    /// its own here.
    /// </summary>
    public class DirectSoundPlayer : Player
    {
        /// <summary>
        /// Counted in sample blocks; for 16-bit stereo (BlockAlign 4) a half is 4096 × 4 = 16384
        /// bytes, and the whole buffer 32768.
        /// </summary>
        private const int bufferHalfSampleSize = 4096;
        private readonly Control owner;
        private readonly PlaybackDevice dxDevice;
        private readonly VolumeFilter volumeFilter = new VolumeFilter();
        /// <summary>
        /// One auto-reset event per half, each set by a DirectSound position notification and
        /// waited on by the fill thread.
        /// </summary>
        private readonly AutoResetEvent[] halfPlayed = new AutoResetEvent[] { new AutoResetEvent(false), new AutoResetEvent(false) };
        private SecondaryBuffer secondaryBuffer;
        private WaveFormat formatOfSecondaryBuffer;
        private int bufferHalfLength;
        private byte[] buffer;
        /// <summary>
        /// The fill thread is started only once; a later format change only rebuilds the buffer it
        /// writes to.
        /// </summary>
        private bool isThreadStarted;
        // An item's end that stops the player lets the halves already written play out, as the other devices do.
        private volatile bool endReached;
        /// <summary>
        /// Counts the notifications left before the buffer stops after an end; 0 means no play-out
        /// is running.
        /// </summary>
        private volatile int halvesToPlayOut;

        public DirectSoundPlayer(int bufferFillBlockSize, int bufferFillBlockCount, DirectSoundChannel channel, Control owner)
            : base(bufferFillBlockSize, bufferFillBlockCount, channel, owner)
        {
            this.owner = owner;
            AntiAliaseSampleLength = 480;
            ProcessDataSampleCount = bufferHalfSampleSize;
            OutStreamBufferFilter.Add(volumeFilter);
            SetVolumeToMeter = false;
            // An empty device Guid opens the default playback device.
            dxDevice = channel.DeviceGuid.Equals(Guid.Empty) ? new PlaybackDevice() : new PlaybackDevice(channel.DeviceGuid);
        }

        public override float MaxSpeed
        {
            // A minimum and maximum of 1 fix playback at normal speed on this device.
            get { return 1; }
        }

        public override float MinSpeed
        {
            get { return 1; }
        }

        public DirectSoundChannel Channel
        {
            get { return (DirectSoundChannel)base.Channel; }
        }

        internal override void DeviceVolumeUpdated(float factor)
        {
            // The factor goes to the volume filter in the output chain, so it scales the samples
            // before they reach the buffer.
            volumeFilter.Volume = factor;
        }

        protected override void OnStreamLoaded(PlayerEventArgs e)
        {
            // The buffer is rebuilt before the base handles the load, so a stream with a new
            // output format gets a matching buffer.
            UpdateSecondaryBuffer();
            base.OnStreamLoaded(e);
        }

        protected override void OnMediaReachedEnd(PlayerEventArgs e)
        {
            // Set before the base call, so a change to Stopped that follows the end is treated as
            // an end and not as a plain stop.
            endReached = true;
            base.OnMediaReachedEnd(e);
        }

        protected override void OnStatusChanged(StatusChangedEventArgs e)
        {
            base.OnStatusChanged(e);
            // Captured and then cleared, so only the first status change after an end sees it; any
            // status change also cancels a play-out in progress.
            bool atEnd = endReached;
            endReached = false;
            halvesToPlayOut = 0;
            if (secondaryBuffer == null)
                return;
            switch (e.CurrentStatus)
            {
                case AudioUnitStatus.Playing:
                    // Starting from Stopped rewinds the buffer and fills both halves first; from
                    // Paused, the buffer resumes where it stopped, with its halves intact.
                    if (e.PreviousStatus == AudioUnitStatus.Stopped)
                    {
                        secondaryBuffer.SetPosition(0);
                        FillHalf(0);
                        FillHalf(1);
                    }
                    secondaryBuffer.Play(0, true);
                    break;
                // The buffer keeps playing here, and the fill thread stops it when halvesToPlayOut
                // reaches 0. This case must stay above the plain Stopped case, because cases with
                // a when clause are tried in order.
                case AudioUnitStatus.Stopped when atEnd:
                    // The half being played and the one written after it.
                    halvesToPlayOut = 2;
                    break;
                case AudioUnitStatus.Paused:
                case AudioUnitStatus.Stopped:
                    secondaryBuffer.Stop();
                    break;
            }
        }

        /// <summary>Two halves of the buffer are ahead of what is heard.</summary>
        public override uint GetSamplePosition()
        {
            if (!HasMediaLoaded)
                return 0;
            if (Status != AudioUnitStatus.Playing)
                return base.GetSamplePosition();
            // The queued 4096 output blocks are turned into output bytes, then through both buffer
            // streams into input-stream bytes, then into media blocks by the media's BlockAlign.
            // The subtraction is done in long, so a position earlier than that gives 0 instead of
            // wrapping.
            long rv = base.GetSamplePosition() - InBufferStream.TranslateBaseStreamLen(
                OutBufferStream.TranslateToBaseStreamLen(bufferHalfSampleSize *
                    this.OutStreamBufferFilter.OutputFormat.BlockAlign)) / this.MediaInfo.BlockAlign;
            return rv > 0 ? (uint)rv : 0;
        }

        private void UpdateSecondaryBuffer()
        {
            WaveFormat format = OutStreamBufferFilter.OutputFormat;
            // An unchanged format keeps the existing buffer together with its notifications.
            if (secondaryBuffer != null && formatOfSecondaryBuffer.Equals(format))
                return;
            if (secondaryBuffer != null)
                secondaryBuffer.Dispose();
            // Reading the owner's Handle creates the window handle if the control has none yet.
            dxDevice.SetCooperativeLevel(owner.Handle, CooprativeLevel.Priority);
            SecondaryBufferDescription desc;
            desc.BitsPerSample = format.BitsPerSample;
            bufferHalfLength = bufferHalfSampleSize * format.BlockAlign;
            desc.BufferBytes = bufferHalfLength * 2;
            desc.Channels = format.Channels;
            desc.Flags = SecondaryBufferCaps.Position | SecondaryBufferCaps.GlobalFocus;
            desc.SamplesPerSec = format.SamplesPerSecond;
            desc.ThDAlgorithm = ThreeDAlgorithm.Default;
            buffer = new byte[bufferHalfLength];
            secondaryBuffer = dxDevice.CreateSoundBuffer(desc);
            PositionNotify[] notify = new PositionNotify[2];
            // Each notification sits on the last byte of a half, for example 16383 and 32767 for
            // halves of 16384 bytes, so its event fires once that half has played through.
            notify[0].dwOffset = bufferHalfLength - 1;
            notify[1].dwOffset = bufferHalfLength * 2 - 1;
            notify[0].hEventNotify = halfPlayed[0].SafeWaitHandle.DangerousGetHandle();
            notify[1].hEventNotify = halfPlayed[1].SafeWaitHandle.DangerousGetHandle();
            secondaryBuffer.SetNotificationPositions(notify);
            formatOfSecondaryBuffer = format;
            if (!isThreadStarted)
            {
                isThreadStarted = true;
                new Thread(FillSecondaryBuffer) { IsBackground = true, Name = "DirectSound player" }.Start();
            }
        }

        private void FillHalf(int index)
        {
            // Clearing first means a short read, or any status other than Playing, leaves silence
            // in the rest of the half.
            Array.Clear(buffer, 0, bufferHalfLength);
            if (Status == AudioUnitStatus.Playing)
            {
                OutBufferStream.Read(buffer, 0, bufferHalfLength);
                // A next item plays on after an end.
                endReached = false;
            }
            secondaryBuffer.Write(index * bufferHalfLength, buffer, 0, bufferHalfLength);
        }

        private void FillSecondaryBuffer()
        {
            while (true)
            {
                // WaitAny returns the index of the half just played, which is the one free to
                // refill while the other half plays.
                int played = WaitHandle.WaitAny(halfPlayed);
                // In a play-out, the first notification counts 2 down to 1 and the second counts
                // it to 0, stopping the buffer after both written halves have played. The half is
                // still refilled, with silence once the status is no longer Playing.
                if (halvesToPlayOut > 0 && --halvesToPlayOut == 0)
                    secondaryBuffer.Stop();
                FillHalf(played);
            }
        }

        /// <param name="includePrimary">whether the primary device comes first, with an empty device id</param>
        public static DirectSoundChannel[] GetOutputChannels(bool includePrimary)
        {
            DeviceInfo[] infos = PlaybackDevice.GetDeviceNames();
            // Index 0 of the device list is taken as the primary device; leaving it out shifts
            // every other device down one place in the result.
            int firstIndex = includePrimary ? 0 : 1;
            DirectSoundChannel[] channels = new DirectSoundChannel[infos.Length - firstIndex];
            for (int i = firstIndex; i < infos.Length; i++)
                channels[i - firstIndex] = new DirectSoundChannel(infos[i].Guid, false, infos[i].Description);
            return channels;
        }
    }
}
