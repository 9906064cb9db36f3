using System;
using System.Collections.Generic;
using DaldaRa.ManagedAsio;

namespace DaldaRa
{
    public delegate void BufferSwitch(int doubleBufferIndex, bool directProcess);

    /// <summary>
    /// The ASIO drivers of the machine: which there are, which is loaded.
    /// </summary>
    public class AsioDriverManager
    {
        internal AsioDriverManager()
        {
        }

        public string[] GetDriverNames()
        {
            return ManagedAsio.ManagedAsio.GetDriverNames();
        }

        public bool LoadDriver(string driverName)
        {
            return ManagedAsio.ManagedAsio.LoadDriver(driverName);
        }

        /// <summary>-1 while no driver is loaded.</summary>
        public int GetCurrentDriverIndex()
        {
            return ManagedAsio.ManagedAsio.CurrentDriverIndex;
        }

        public string GetCurrentDriverName()
        {
            return ManagedAsio.ManagedAsio.CurrentDriverName;
        }
    }

    /// <summary>
    /// Runs the loaded ASIO driver: makes its channel packs, and at each buffer switch silences the outputs and lets
    /// every processor (players and recorders) do its half.
    /// </summary>
    public static class AsioAudioManager
    {
        static readonly AsioDriverManager driverManager = new AsioDriverManager();
        static readonly List<InputOutputChannelPack> inputs = new List<InputOutputChannelPack>();
        static readonly List<InputOutputChannelPack> outputs = new List<InputOutputChannelPack>();
        static int samplesInEachBufferHalf;
        static int bufferHalfByteLength;
        static bool running;

        public static event BufferSwitch ProcessBuffer;

        public static AsioDriverManager DriverManager
        {
            get { return driverManager; }
        }

        public static int SamplesInEachBufferHalf
        {
            get { return samplesInEachBufferHalf; }
        }

        /// <summary>Bytes of one channel's buffer half: 4 a sample.</summary>
        public static int BufferHalfByteLength
        {
            get { return bufferHalfByteLength; }
        }

        /// <summary>Loads the driver, makes the buffers of all its channels and starts it.</summary>
        public static void InitializeAudioDriver(string driverName)
        {
            CloseAudioDriver();
            if (!driverManager.LoadDriver(driverName))
                throw new InvalidOperationException("The ASIO driver '" + driverName + "' can't be loaded.");
            samplesInEachBufferHalf = ManagedAsio.ManagedAsio.BufferSize;
            bufferHalfByteLength = samplesInEachBufferHalf * 4;
            foreach (BufferInfo info in ManagedAsio.ManagedAsio.CreateBuffers())
            {
                var pack = new InputOutputChannelPack(info, ManagedAsio.ManagedAsio.GetSampleType(info.ChannelNum, info.IsInput), bufferHalfByteLength);
                (info.IsInput ? inputs : outputs).Add(pack);
            }
            ManagedAsio.ManagedAsio.BufferSwitch += OnBufferSwitch;
            ManagedAsio.ManagedAsio.Start();
            running = true;
        }

        /// <summary>Stops and unloads the loaded driver, if any.</summary>
        public static void CloseAudioDriver()
        {
            if (running)
                ManagedAsio.ManagedAsio.BufferSwitch -= OnBufferSwitch;
            running = false;
            ManagedAsio.ManagedAsio.CloseDriver();
            inputs.Clear();
            outputs.Clear();
        }

        static void OnBufferSwitch(int doubleBufferIndex, bool directProcess)
        {
            foreach (InputOutputChannelPack output in outputs)
                output.ClearSoundcardBuffer(doubleBufferIndex);
            BufferSwitch handler = ProcessBuffer;
            if (handler != null)
                handler(doubleBufferIndex, directProcess);
        }

        public static InputOutputChannelPack GetChannelPack(int channelNumber, bool isInput)
        {
            foreach (InputOutputChannelPack pack in isInput ? inputs : outputs)
                if (pack.ChannelNumber == channelNumber)
                    return pack;
            throw new ArgumentOutOfRangeException("channelNumber", "The loaded ASIO driver has no such channel.");
        }

        static void CheckRate(int sampleRate)
        {
            if (sampleRate != ManagedAsio.ManagedAsio.SampleRate)
                throw new InvalidWaveFormatException("Sample rate not supported by the ASIO driver: " + sampleRate);
        }

        /// <summary>One stream played on both channels.</summary>
        public static AsioOutputProcessor CreateMonoPlayer(int leftChannel, int rightChannel, short bitsPerSample, int sampleRate)
        {
            CheckRate(sampleRate);
            return new AsioOutputProcessor(new[] { new ChannelStreamBinding("Mono",
                new[] { GetChannelPack(leftChannel, false), GetChannelPack(rightChannel, false) }) }, bitsPerSample);
        }

        /// <summary>One two-channel stream, its left on one channel and its right on the other.</summary>
        public static AsioOutputProcessor CreateStereoPlayer(int leftChannel, int rightChannel, short bitsPerSample, int sampleRate)
        {
            CheckRate(sampleRate);
            return new AsioOutputProcessor(new[] { new ChannelStreamBinding("Stereo",
                new[] { GetChannelPack(leftChannel, false) }, new[] { GetChannelPack(rightChannel, false) }) }, bitsPerSample);
        }

        public static AsioInputProcessor CreateMonoRecorder(int leftChannel, short bitsPerSample, int sampleRate)
        {
            CheckRate(sampleRate);
            return new AsioInputProcessor(new[] { new ChannelStreamBinding("Mono",
                new[] { GetChannelPack(leftChannel, true) }) }, bitsPerSample);
        }

        public static AsioInputProcessor CreateStereoRecorder(int leftChannel, int rightChannel, short bitsPerSample, int sampleRate)
        {
            CheckRate(sampleRate);
            return new AsioInputProcessor(new[] { new ChannelStreamBinding("Stereo",
                new[] { GetChannelPack(leftChannel, true) }, new[] { GetChannelPack(rightChannel, true) }) }, bitsPerSample);
        }
    }

    /// <summary>
    /// Records ASIO inputs: at each buffer switch it takes the inputs' halves and writes their samples, interleaved
    /// in the recording's bit depth (the top bytes of each 32-bit sample), to the bound stream. With PFL on, each input
    /// is also heard on the output paired with it.
    /// </summary>
    public class AsioInputProcessor : AsioProcessor
    {
        readonly List<InputOutputChannelPack[]> pflChannels = new List<InputOutputChannelPack[]>();
        readonly int bytesToWrite;
        readonly object processing = new object();
        byte[] samples;

        internal AsioInputProcessor(ChannelStreamBinding[] streams, short bitsPerSample)
            : base(streams, bitsPerSample)
        {
            foreach (InputOutputChannelPack p in Packs)
            {
                if (p.SampleType != SampleType.ASIOSTInt32LSB)
                {
                    Dispose();
                    throw new NotSupportedException("Sample type: " + p.SampleType + " is not supported.");
                }
                if (!p.IsInput)
                {
                    Dispose();
                    throw new ArgumentException("An output type channel, cannot be passed to the recorder.");
                }
            }
            bytesToWrite = bitsPerSample / 8;
        }

        public bool PflEnabled { get; set; }

        /// <summary>
        /// A status change waits for a buffer switch in progress, so no samples are written after the recorder has
        /// stopped and told its buffer that no more data comes.
        /// </summary>
        public override ProcessorStatus Status
        {
            get { return base.Status; }
            set { lock (processing) base.Status = value; }
        }

        public void AddPflChannel(InputOutputChannelPack input, InputOutputChannelPack output)
        {
            pflChannels.Add(new[] { input, output });
        }

        protected override void ProcessSamples(int doubleBufferIndex, bool directProcess)
        {
            lock (processing)
                ProcessInputs(doubleBufferIndex);
        }

        void ProcessInputs(int doubleBufferIndex)
        {
            if (!ShouldProcessSamples)
                return;
            foreach (InputOutputChannelPack p in Packs)
                p.FillHostBuffer(doubleBufferIndex);
            int count = AsioAudioManager.SamplesInEachBufferHalf;
            foreach (ChannelStreamBinding s in bindingStreamsValues)
            {
                if (s.UnderlyingStream == null)
                    continue;
                int rows = s.BoundChannels.Length;
                if (samples == null || samples.Length < count * rows * bytesToWrite)
                    samples = new byte[count * rows * bytesToWrite];
                for (int i = 0; i < count; i++)
                    for (int k = 0; k < rows; k++)
                        Array.Copy(s.BoundChannels[k][0].HostBuffer, i * 4 + 4 - bytesToWrite, samples, (i * rows + k) * bytesToWrite, bytesToWrite);
                s.UnderlyingStream.Write(samples, 0, count * rows * bytesToWrite);
            }
            if (!PflEnabled)
                return;
            foreach (InputOutputChannelPack[] pair in pflChannels)
            {
                Array.Copy(pair[0].HostBuffer, pair[1].HostBuffer, pair[0].HostBuffer.Length);
                pair[1].FillSoundcardBuffer(doubleBufferIndex);
            }
        }
    }
}
