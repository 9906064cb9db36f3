// Part of the stand-in for DaldaRa's three sound-device bindings (ManagedAsio, ManagedDirectX, ManagedWM), which wrap
// ASIO, DirectSound and waveOut/waveIn in C++/CLI and can't run here. What a stand-in output device plays is appended
// to a WAV file in the folder the environment variable RADIO_AUDIO_OUT names (discarded at the same pace when it is
// unset); a capture device delivers the samples of the WAV file RADIO_AUDIO_IN names, else silence.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace DaldaRa.StandIn
{
    /// <summary>
    /// Appends PCM samples to a WAV file in the RADIO_AUDIO_OUT folder, keeping the header's sizes current.
    /// The first sink of a name in a process starts the file anew; later ones append to it.
    /// </summary>
    internal sealed class WaveSink
    {
        static readonly HashSet<string> started = new HashSet<string>();
        readonly string path;

        private WaveSink(string path)
        {
            this.path = path;
        }

        public static WaveSink Open(string name, int rate, int bits, int channels)
        {
            string folder = Environment.GetEnvironmentVariable("RADIO_AUDIO_OUT");
            if (string.IsNullOrEmpty(folder))
                return null;
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name + ".wav");
            lock (started)
            {
                if (started.Add(path) || !File.Exists(path))
                {
                    using (var file = new FileStream(path, FileMode.Create))
                    {
                        var w = new BinaryWriter(file);
                        w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                        w.Write(16); w.Write((short)1); w.Write((short)channels); w.Write(rate); w.Write(rate * channels * bits / 8);
                        w.Write((short)(channels * bits / 8)); w.Write((short)bits); w.Write(Encoding.ASCII.GetBytes("data")); w.Write(0);
                    }
                }
            }
            return new WaveSink(path);
        }

        public void Append(byte[] data, int offset, int count)
        {
            lock (started)
            {
                using (var file = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    file.Seek(0, SeekOrigin.End);
                    file.Write(data, offset, count);
                    var w = new BinaryWriter(file);
                    file.Position = 4; w.Write((int)(file.Length - 8));
                    file.Position = 40; w.Write((int)(file.Length - 44));
                }
            }
        }
    }

    /// <summary>
    /// The samples of the WAV file RADIO_AUDIO_IN names, as frames of a channel count and sample width asked for;
    /// silence when no file is set, its format doesn't fit, or its samples have run out.
    /// </summary>
    internal sealed class WaveSource
    {
        readonly byte[] data = new byte[0];
        readonly int fileChannels, fileBytes;
        int position;

        public WaveSource(int rate, int bits)
        {
            string file = Environment.GetEnvironmentVariable("RADIO_AUDIO_IN");
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                return;
            byte[] wav = File.ReadAllBytes(file);
            for (int i = 12; i + 8 <= wav.Length; )
            {
                string id = Encoding.ASCII.GetString(wav, i, 4);
                int size = BitConverter.ToInt32(wav, i + 4);
                if (id == "fmt ")
                {
                    fileChannels = BitConverter.ToInt16(wav, i + 10);
                    fileBytes = BitConverter.ToInt16(wav, i + 22) / 8;
                    if (BitConverter.ToInt32(wav, i + 12) != rate || (bits != 32 && fileBytes * 8 != bits))
                        return;
                }
                else if (id == "data")
                {
                    data = new byte[Math.Min(size, wav.Length - i - 8)];
                    Array.Copy(wav, i + 8, data, 0, data.Length);
                }
                i += 8 + size + (size & 1);
            }
        }

        /// <summary>
        /// The next sample of the file's channel, in bytesPerSample bytes at target[offset]; a wider target gets the
        /// sample left-aligned (the low bytes zero).
        /// </summary>
        public void ReadSample(int channel, byte[] target, int offset, int bytesPerSample, int frame = 0)
        {
            Array.Clear(target, offset, bytesPerSample);
            int at = position + (frame * fileChannels + Math.Min(channel, fileChannels - 1)) * fileBytes;
            if (fileBytes == 0 || at + fileBytes > data.Length)
                return;
            int skip = Math.Max(0, fileBytes - bytesPerSample);
            Array.Copy(data, at + skip, target, offset + bytesPerSample - (fileBytes - skip), fileBytes - skip);
        }

        /// <summary>Moves on by a count of frames.</summary>
        public void Skip(int frames)
        {
            position += frames * fileChannels * fileBytes;
        }

        /// <summary>Fills count bytes of interleaved frames of channels channels.</summary>
        public void Read(byte[] target, int offset, int count, int channels, int bytesPerSample)
        {
            for (int i = offset; i + channels * bytesPerSample <= offset + count; i += channels * bytesPerSample)
            {
                for (int c = 0; c < channels; c++)
                    ReadSample(c, target, i + c * bytesPerSample, bytesPerSample);
                Skip(1);
            }
        }
    }

    /// <summary>
    /// A thread that runs a step each period, at the pace of a clock, until stopped.
    /// </summary>
    internal sealed class Pacer
    {
        readonly Action step;
        readonly double periodMs;
        volatile bool running;
        Thread thread;

        public Pacer(double periodMs, Action step)
        {
            this.periodMs = periodMs;
            this.step = step;
        }

        public bool Running
        {
            get { return running; }
        }

        public void Start()
        {
            if (running)
                return;
            running = true;
            thread = new Thread(Run) { IsBackground = true, Name = "Stand-in sound device" };
            thread.Start();
        }

        public void Stop()
        {
            running = false;
            if (thread != null && thread != Thread.CurrentThread)
                thread.Join();
            thread = null;
        }

        void Run()
        {
            // Each step comes when its period has passed, as a device's buffer half does.
            var clock = Stopwatch.StartNew();
            for (long n = 1; running; n++)
            {
                double wait = n * periodMs - clock.Elapsed.TotalMilliseconds;
                if (wait > 0)
                    Thread.Sleep((int)Math.Ceiling(wait));
                if (running)
                    step();
            }
        }
    }

    internal static class Signal
    {
        /// <summary>Sets the event behind a raw handle, as the device driver does for a notification.</summary>
        public static void Set(IntPtr handle)
        {
            var e = new EventWaitHandle(false, EventResetMode.AutoReset);
            e.SafeWaitHandle = new Microsoft.Win32.SafeHandles.SafeWaitHandle(handle, false);
            e.Set();
        }
    }
}
