// Stand-in for DaldaRa.ManagedWM, the C++/CLI wrapper of waveOut/waveIn: one output and one input device (and the
// wave mapper). A playing output device asks for a buffer half at the pace of its sample rate and appends it, at the
// volume set, to waveout-out.wav in RADIO_AUDIO_OUT; a started input device hands on buffer halves of the samples of
// RADIO_AUDIO_IN (else silence) at the same pace.
using System;
using DaldaRa.StandIn;

namespace DaldaRa.ManagedWM
{
    [Flags]
    public enum DirectSoundDeviceSupport
    {
        None = 0,
        Volume = 0x4,
        PlaybackRateControl = 0x20
    }

    public class WaveOutCaps
    {
        public DirectSoundDeviceSupport Support;
        public string ProductName;
    }

    public class WaveFormat
    {
        public short BitsPerSample { get; set; }
        public short Channels { get; set; }
        public int SamplesPerSec { get; set; }
    }

    public class DataRequestEventArgs : EventArgs
    {
        public DataRequestEventArgs(byte[] bufferHalf)
        {
            BufferHalf = bufferHalf;
        }

        public byte[] BufferHalf { get; private set; }
    }

    public delegate void DateRequestEventHandler(object sender, DataRequestEventArgs e);

    public static class ManagedWM
    {
        public static WaveOutCaps GetWaveOutDevCaps()
        {
            return new WaveOutCaps { ProductName = "Microsoft Wave Mapper", Support = DirectSoundDeviceSupport.Volume };
        }

        public static WaveOutCaps GetWaveOutDevCaps(int id)
        {
            if (id != 0)
                throw new ArgumentOutOfRangeException("id");
            return new WaveOutCaps { ProductName = "Stand-in waveOut", Support = DirectSoundDeviceSupport.Volume };
        }

        public static int GetWaveoutDevNum()
        {
            return 1;
        }

        public static int GetWaveinDevNum()
        {
            return 1;
        }

        public static string GetWaveInDevName(int id)
        {
            return id == -1 ? "Microsoft Sound Mapper" : "Stand-in waveIn";
        }
    }

    /// <summary>
    /// A device that moves a buffer half a period, at the pace of its format.
    /// </summary>
    public abstract class WaveDevice
    {
        protected readonly WaveFormat Format;
        protected readonly byte[] Half;
        readonly Pacer pacer;

        protected WaveDevice(uint deviceId, WaveFormat format, int halfSamples)
        {
            if (deviceId != 0 && deviceId != uint.MaxValue)
                throw new ArgumentOutOfRangeException("deviceId");
            Format = format;
            Half = new byte[halfSamples * format.Channels * format.BitsPerSample / 8];
            pacer = new Pacer(1000.0 * halfSamples / format.SamplesPerSec, Step);
        }

        protected abstract void Step();

        protected void Start()
        {
            pacer.Start();
        }

        public void Stop()
        {
            pacer.Stop();
        }

        public void Close()
        {
            pacer.Stop();
        }
    }

    public class WaveOutDevice : WaveDevice
    {
        readonly WaveSink sink;
        short volume = short.MaxValue;

        public WaveOutDevice(WaveFormat format, int halfSamples)
            : this(uint.MaxValue, format, halfSamples)
        {
        }

        public WaveOutDevice(uint deviceId, WaveFormat format, int halfSamples)
            : base(deviceId, format, halfSamples)
        {
            sink = WaveSink.Open("waveout-out", format.SamplesPerSec, format.BitsPerSample, format.Channels);
        }

        public event DateRequestEventHandler DataRequest;

        public void Play()
        {
            Start();
        }

        public void Pause()
        {
            Stop();
        }

        public void SetVolume(short volume)
        {
            this.volume = volume;
        }

        public void SetPlaybackRate(float rate)
        {
        }

        protected override void Step()
        {
            Array.Clear(Half, 0, Half.Length);
            DateRequestEventHandler handler = DataRequest;
            if (handler != null)
                handler(this, new DataRequestEventArgs(Half));
            if (volume != short.MaxValue)
                Scale();
            if (sink != null)
                sink.Append(Half, 0, Half.Length);
        }

        void Scale()
        {
            int bytes = Format.BitsPerSample / 8;
            for (int i = 0; i + bytes <= Half.Length; i += bytes)
            {
                int sample = 0;
                for (int b = bytes - 1; b >= 0; b--)
                    sample = (sample << 8) | Half[i + b];
                sample = (sample << (32 - 8 * bytes)) >> (32 - 8 * bytes);
                sample = (int)((long)sample * volume / short.MaxValue);
                for (int b = 0; b < bytes; b++)
                    Half[i + b] = (byte)(sample >> (8 * b));
            }
        }
    }

    public class WaveInDevice : WaveDevice
    {
        readonly WaveSource source;

        public WaveInDevice(WaveFormat format, int halfSamples)
            : this(uint.MaxValue, format, halfSamples)
        {
        }

        public WaveInDevice(uint deviceId, WaveFormat format, int halfSamples)
            : base(deviceId, format, halfSamples)
        {
            source = new WaveSource(format.SamplesPerSec, format.BitsPerSample);
        }

        /// <summary>Raised with each buffer half recorded.</summary>
        public event DateRequestEventHandler DataAvailable;

        public new void Start()
        {
            base.Start();
        }

        protected override void Step()
        {
            source.Read(Half, 0, Half.Length, Format.Channels, Format.BitsPerSample / 8);
            DateRequestEventHandler handler = DataAvailable;
            if (handler != null)
                handler(this, new DataRequestEventArgs(Half));
        }
    }
}
