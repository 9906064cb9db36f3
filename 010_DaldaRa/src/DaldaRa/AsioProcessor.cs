using System;
using System.Collections.Generic;
using DaldaRa.ManagedAsio;
using System.IO;

namespace DaldaRa
{
    /// <remarks>
    /// WARNING: The current implementation does not check the format correctness
    /// of the input streams. You must design the input streams as they are according
    /// to the device properties of the asio driver sepicified in AsioAudioManager.
    /// </remarks>
    public abstract class AsioProcessor : IDisposable
    {
        #region members
        /// <summary>
        /// Moved only through the Status setter, which runs OnPreStatusChange before the new value
        /// is stored and OnStatusChanged after it.
        /// </summary>
        ProcessorStatus status;
        InputOutputChannelPack[] packs;
        short bitsPerSample;
        Dictionary<string, ChannelStreamBinding> bindingStreams;
        protected ChannelStreamBinding[] bindingStreamsValues;
        event EventHandler statusChanged;
        #endregion

        #region abstract methods
        /// <summary>
        /// Runs on every buffer switch raised by AsioAudioManager.ProcessBuffer, so an
        /// implementation must finish within one buffer half and must not block.
        /// </summary>
        protected abstract void ProcessSamples(int doubleBufferIndex, bool directProcess);
        #endregion
        internal AsioProcessor(ChannelStreamBinding[] streams, short bitsPerSample)
        {
            // Each channel pack can be owned by only one processor at a time; the loop below
            // claims them and Dispose releases them.
            packs = ChannelStreamBinding.GetChannelPacks(streams);
            bindingStreams = new Dictionary<string, ChannelStreamBinding>(streams.Length);

            // Dictionary.Add throws on a duplicate key, so two bindings with the same Mnemonic
            // make construction fail before any pack is claimed.
            foreach (ChannelStreamBinding s in streams)
                bindingStreams.Add(s.Mnemonic, s);

            this.bitsPerSample = bitsPerSample;

            // If a pack is already engaged, the packs claimed before it are given back before the
            // exception, and the handler below is never attached.
            for (int i = 0; i != packs.Length; i++)
            {
                if (packs[i].IsEngaged)
                {
                    while (i-- != 0)
                        packs[i].IsEngaged = false;
                    throw new InvalidOperationException("Channel is already engaged.");
                }
                else
                    packs[i].IsEngaged = true;
            }
            // Subscribing last means a constructor that throws never leaves a handler attached to
            // the static event.
            AsioAudioManager.ProcessBuffer += new BufferSwitch(AudioManager_ProcessBuffer);
            bindingStreamsValues = streams;
        }
        /// <summary>
        /// Gets the streams that this instance has been constructed with.
        /// </summary>
        public Dictionary<string, ChannelStreamBinding> Streams { get { return bindingStreams; } }

        /// <summary>
        /// Gets a value indicating the number of bits from which samples of this instance are comprised. Samples are aligned
        /// to left.
        /// </summary>
        /// <remarks>
        /// This instance does not any check on valides of streams, so the the bits per sample of streams
        /// must be exactly equal to this value.
        /// </remarks>
        public short BitsPerSample { get { return bitsPerSample; } }
        /// <summary>
        /// Gets or sets the status of the processor.
        /// </summary>
        /// <remarks>
        /// The new value resulting from this method must be one of legal destinations of the current status.
        /// </remarks>
        public virtual ProcessorStatus Status
        {
            get { return status; }
            set
            {
                // Setting the same status again raises no event and does not rewind the streams.
                if (status == value)
                    return;
                // Runs while Status still returns the old value, so overrides see both states
                // before the change.
                OnPreStatusChange(status, value);
                status = value;
                OnStatusChanged();
            }
        }
        /// <summary>
        /// Gets The io packs used by this instance.
        /// </summary>
        public InputOutputChannelPack[] Packs { get { return packs; } }
        /// <summary>
        /// Gets a value indicating whether processing samples should
        /// be processed depending on 'Status' property.
        /// </summary>
        protected bool ShouldProcessSamples { get { return Status == ProcessorStatus.Processing; } }

        /// <summary>
        /// Rewinding happens only when every stream can seek; one non-seekable stream means none of
        /// them are moved.
        /// </summary>
        private bool AreAllStreamsSeekable()
        {
            foreach (ChannelStreamBinding s in bindingStreamsValues)
            {
                if (!s.UnderlyingStream.CanSeek)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Releases the packs so another processor can claim them. A processor that is not disposed
        /// keeps receiving buffer switches through the static event.
        /// </summary>
        public void Dispose()
        {
            for (int i = 0; i < packs.Length; i++)
                packs[i].IsEngaged = false;
            // Removing a new delegate works because delegates to the same method on the same
            // instance compare equal.
            AsioAudioManager.ProcessBuffer -= new BufferSwitch(AudioManager_ProcessBuffer);
        }
        
        private void AudioManager_ProcessBuffer(int doubleBufferIndex, bool directProcess)
        {
            ProcessSamples(doubleBufferIndex, directProcess);
        }
        protected virtual void OnStatusChanged()
        {
            if (statusChanged != null)
                statusChanged(this, EventArgs.Empty);
        }
        protected virtual void OnPreStatusChange(ProcessorStatus preState, ProcessorStatus nextState)
        {
            // Only the move from Stopped to Processing rewinds; resuming from any other state
            // keeps the current stream positions.
            if (nextState == ProcessorStatus.Processing && preState == ProcessorStatus.Stopped)
                //if we are coming from stopped status into processing mode,
                //seek all streams from their play start position.
            if (AreAllStreamsSeekable())
            {
                foreach (ChannelStreamBinding s in bindingStreamsValues)
                {
                    // Each stream restarts at its first sample, past any header, and not at byte
                    // zero.
                    s.UnderlyingStream.Seek(s.FirstSamplePositionInStream, SeekOrigin.Begin);
                }
            }
        }
        public event EventHandler StatusChanged
        {
            add { statusChanged += value; }
            remove { statusChanged -= value; }
        }
    }

    /// <summary>
    /// Plays the bound streams to ASIO output channels and applies a sine-shaped fade when playback
    /// starts and stops.
    /// </summary>
    public class AsioOutputProcessor : AsioProcessor
    {
        #region members
        /// <summary>
        /// Byte offset inside each hardware sample where the stream bytes are written. Samples are
        /// left-aligned, so the low bytes stay zero; 24-bit into 4 bytes gives 4 - 3 = 1, and
        /// 16-bit gives 2.
        /// </summary>
        readonly int startPos;
        readonly int bytesToRead;
        /// <summary>
        /// Despite its name this is bytes per hardware sample, for example 4 for Int32.
        /// </summary>
        readonly int hardwareBitsPerSample;
        MemoryStream streamReadBuffer;
        ChannelStreamBinding s;
        byte[] hostBuffer;
        bool fillSoundcardBuffer;
        int bytesRead;
        bool autoCloseStreamsOnStop;
        /// <summary>
        /// Fade gain from 0 to 1. Because it starts at 0, the first samples after Processing begins
        /// fade in, and after a stop the processor keeps running until the gain falls back to 0.
        /// </summary>
        float antiAliaseFactor = 0;
        #endregion
        #region constructor
        internal AsioOutputProcessor(ChannelStreamBinding[] streams, short bitsPerSample)
            : base(streams, bitsPerSample)
        {
            //for the moment, only 32-bit integer samples are supported: the PCM is written
            //left-aligned into each 4-byte hardware sample.
            foreach (InputOutputChannelPack p in Packs)
            {
                // The alignment arithmetic below assumes 4-byte little-endian hardware samples, so
                // any other sample type is rejected.
                // A refused pack ends the construction, so the packs and the handler the base
                // constructor took are given back first.
                if (p.SampleType != SampleType.ASIOSTInt32LSB)
                {
                    Dispose();
                    throw new NotSupportedException("Sample type: " + p.SampleType + " is not supported.");
                }
                if (p.IsInput)
                {
                    Dispose();
                    throw new ArgumentException("An input type channel, cannot be passed to the player.");
                }
            }
            // most soundcards store their samples in little endian.
            // Lets us assume we intend to play à 3bit sample. We pick each 3-byte chunk and write it to a 4-byte chunk,
            // but keep in mind that the last bit(msb) of the 3-byte sequence
            // must be written in the MSSB of the 4-byte sample. Therefore, the 3-byte chunk would be written in bytes
            // 1,2, and 3 and 0 would be 0'd.
            startPos = -bitsPerSample / 8 + 4; //note that this variable is only used if the 
            //corresponding foramt is little endian

            bytesToRead = bitsPerSample / 8;
            // For Int32 this gives 4, the step from one hardware sample to the next.
            hardwareBitsPerSample = AsioAudioManager.BufferHalfByteLength / AsioAudioManager.SamplesInEachBufferHalf;
            // Starts at one buffer half and is enlarged on demand in ProcessSamples, so later
            // buffer switches do not allocate.
            streamReadBuffer = new MemoryStream(AsioAudioManager.BufferHalfByteLength);
        }
        #endregion
        #region properties
        /// <summary>
        /// Gets or sets a value indicating whether streams binded to channels
        /// are closed when the processor is set to stopped. If you call the  Stop method
        /// of a MultipleOutputPlayer or OutputProcessorCollection instance, consider that
        /// these classes call the 'Status' property of the corresponding processor.
        /// </summary>
        public bool AutoCloseStreamsOnStop { get { return autoCloseStreamsOnStop; } set { autoCloseStreamsOnStop = value; } }
        
        #endregion
        #region hardware processing
        /// <summary>
        /// These working values are fields and not locals; they are shared state, so ProcessSamples
        /// must not run on two threads at once.
        /// </summary>
        double sum;
        int tempInt;
        bool fallingAntiAliase = false;
        long powHolder = 1;
        protected override void  ProcessSamples(int doubleBufferIndex, bool directProcess)
        {
            //Obtain a value indiciating whether the current play status is 'playing'.
            //If this instance has not been set to 'playing', but the anti-aliase factor is greater than zero, proceed for
            //'falling' otherwise stop processing any further.
            if (!ShouldProcessSamples)
            {
                //check for falling
                if (antiAliaseFactor > 0)
                    fallingAntiAliase = true;
                else //stop processing
                {
                    // The fade has reached zero after a stop, so nothing is written and the sound
                    // card keeps whatever its buffers held.
                    fallingAntiAliase = false;
                    return;
                }
            }
            else //we are in playing mode.
                fallingAntiAliase = false;

            //the reset flag for determining whether the soundcard buffer should be copied or not.
            fillSoundcardBuffer = false;

            //process every binding(by index)
            for (int j = 0; j < bindingStreamsValues.Length; j++)
            {
                // One buffer half needs SamplesInEachBufferHalf samples for every bound channel.
                // For example, 2 channels × 512 × 3 bytes = 3072 bytes.
                s = bindingStreamsValues[j];

                tempInt = s.BoundChannels.Length * AsioAudioManager.SamplesInEachBufferHalf * bytesToRead;
                if (tempInt != 0)
                {
                    // SetLength also makes GetBuffer large enough for the Read below.
                    if (streamReadBuffer.Length < tempInt)
                        streamReadBuffer.SetLength(tempInt);
                    streamReadBuffer.Position = 0;
                    if (s.UnderlyingStream.CanRead)
                    {
                        // A short read at the end of the stream is padded with zeros, so the tail
                        // of the buffer half plays as silence and not as stale data.
                        bytesRead = s.UnderlyingStream.Read(streamReadBuffer.GetBuffer(), 0, tempInt);
                        if (bytesRead < tempInt)
                            Array.Clear(streamReadBuffer.GetBuffer(), bytesRead, tempInt - bytesRead);
                    }
                    else //player stream
                    {
                        // A closed or unreadable stream produces silence and resets the fade, so
                        // playing again fades in.
                        bytesRead = 0;
                        antiAliaseFactor = 0;
                    }

                    //initialize hardware pointers
                    int t = startPos; //host process buffer pointer
                    // t walks the host buffer at startPos plus one hardware sample per step; i
                    // walks the same samples from offset 0, which is used when copying whole
                    // samples to other channels.
                    int i = 0;                   //hardware buffer pointer(counter)
                    //process each buffer half
                    while (t < AsioAudioManager.BufferHalfByteLength)
                    {
                        // True on the last sample of the half, so the channel's buffer is handed
                        // to the card only after every slot in it has been written.
                        if (i == AsioAudioManager.BufferHalfByteLength - hardwareBitsPerSample)
                            fillSoundcardBuffer = true;

                        //do sample processing for each member channel
                        for (int k = 0; k < s.BoundChannels.Length; k++)
                        {
                            // A channel slot with no bound channels is skipped.
                            if (s.BoundChannels[k].Length == 0)
                                continue;
                            // Only the first channel of a slot is written from the stream; the
                            // others receive copies below.
                            hostBuffer = s.BoundChannels[k][0].HostBuffer;
                            //get a value indiciating whether we are reading from the underlying stream
                            //or just writing 0s? If we are just writing zeros, write them and continue the loop,
                            //else write the host sample value into the buffer.
                            if (bytesRead == 0)
                                Array.Clear(hostBuffer, 0, hostBuffer.Length);
                            else
                                streamReadBuffer.Read(hostBuffer, t, bytesToRead);
                            //each time read a sample out of the stream,
                            //check to see whether it is the end of stream or not. If it is the end of
                            //the stream is the end of this hardware buffer half,
                            //change anti-aliase factor to 0.
							if(streamReadBuffer.Position > bytesRead)
								antiAliaseFactor = 0;
                            else //the stream has continue to have bytes
                            {
                                //if the antialiase factor is not 100% do anti-aliasing.
                                if (antiAliaseFactor < 1 || (fallingAntiAliase && antiAliaseFactor > 0))
                                {
                                    sum = 0;
                                    // The top stream byte holds the sign. A negative value is
                                    // scaled as a distance from 256^n, which keeps it negative
                                    // while its magnitude shrinks.
                                    if (hostBuffer[t + bytesToRead - 1] >= 128) //negative
                                    {
                                        powHolder = 1;
                                        for (int q = t + bytesToRead - 1; q >= t; q--)
                                        {
                                            sum = sum * 256 + hostBuffer[q];
                                            powHolder *= 256;
                                        }

                                        // Gain = (sin(π(2f−1)/2)+1)/2, which is 0 at f=0, 0.5 at
                                        // f=0.5 and 1 at f=1, giving an S-shaped fade.
                                        sum = powHolder -
                                            (Math.Sin(Math.PI * ((2 * antiAliaseFactor) - 1) / 2) + 1) / 2 * (powHolder - sum);
                                        for (int h = t; h < t + bytesToRead; h++)
                                        {
                                            hostBuffer[h] = (byte)(sum % 256d);
                                            sum /= 256;
                                        }
                                    }
                                    else
                                    {
                                        for (int q = t + bytesToRead - 1; q >= t; q--)
                                        {
                                            sum = sum * 256 + (Math.Sin(Math.PI * ((2 * antiAliaseFactor) - 1) / 2) + 1) / 2 * ((double)hostBuffer[q]);
                                        }
                                        for (int z = t; z < t + bytesToRead; z++)
                                        {
                                            hostBuffer[z] = (byte)(sum % 256);
                                            sum /= 256;
                                        }
                                    }
                                    // The gain changes by 1/9600 per sample per channel, so a full
                                    // ramp takes 9600 steps; at 48 kHz that is about 0.2 s for one
                                    // channel.
                                    if (fallingAntiAliase)
                                    {
                                        //decrease the anti-aliase number
                                        antiAliaseFactor -= 1f / 9600;
                                        if (antiAliaseFactor < 0)
                                            antiAliaseFactor = 0;
                                    }
                                    else
                                    {
                                        //increase the anti-aliase number
                                        antiAliaseFactor += 1f / (9600);
                                        if (antiAliaseFactor > 1)
                                            antiAliaseFactor = 1; //save from clipping.
                                    }
                                }
                            }
                            if (fillSoundcardBuffer) //if this is the last sample in the buffer
                                s.BoundChannels[k][0].FillSoundcardBuffer(doubleBufferIndex);

                            //loop through all children that this binding should touch.
                            for (int c = 1; c < s.BoundChannels[k].Length; c++)
                            {
                                // Copies the whole 4-byte hardware sample, including the zeroed
                                // low bytes, to the mirrored channels.
                                Array.Copy(hostBuffer, i, s.BoundChannels[k][c].HostBuffer, i, hardwareBitsPerSample);
                                if (fillSoundcardBuffer)
                                    s.BoundChannels[k][c].FillSoundcardBuffer(doubleBufferIndex);

                            }
                        }

                        // Both pointers advance by one hardware sample; the stream pointer has
                        // already moved bytesToRead bytes through streamReadBuffer.Read.
                        t += hardwareBitsPerSample;
                        i += hardwareBitsPerSample;
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Runs after the base class has notified subscribers, so handlers still see open streams
        /// when the status changes to Stopped.
        /// </summary>
        protected override void OnStatusChanged()
        {
            base.OnStatusChanged();

            if (Status == ProcessorStatus.Stopped && autoCloseStreamsOnStop)
            {
                foreach (ChannelStreamBinding s in bindingStreamsValues)
                    s.Close();
            }
        }
    }
}
