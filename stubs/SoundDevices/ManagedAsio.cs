// Stand-in for DaldaRa.ManagedAsio, the C++/CLI wrapper of an ASIO driver: one driver, "Stand-in ASIO", with two inputs
// and two outputs of 32-bit samples at 48 kHz. Once started it switches buffer halves at the pace of its sample rate:
// it fills the input halves from RADIO_AUDIO_IN (else silence), calls the buffer switch, and appends the output halves
// to asio-out.wav (two channels, 32 bits) in RADIO_AUDIO_OUT.
using System;
using System.Runtime.InteropServices;
using DaldaRa.StandIn;

namespace DaldaRa.ManagedAsio
{
    public struct ChannelNumberInfo
    {
        public int Input;
        public int Output;
    }

    public enum SampleType
    {
        ASIOSTInt16LSB = 16,
        ASIOSTInt24LSB = 17,
        ASIOSTInt32LSB = 18,
        ASIOSTFloat32LSB = 19
    }

    public delegate void BufferSwitchCallback(int doubleBufferIndex, bool directProcess);

    /// <summary>
    /// The two buffer halves of one channel of the driver.
    /// </summary>
    public sealed class BufferInfo
    {
        readonly IntPtr[] halves;

        internal BufferInfo(bool isInput, int channelNum, int bytes)
        {
            IsInput = isInput;
            ChannelNum = channelNum;
            halves = new[] { Marshal.AllocHGlobal(bytes), Marshal.AllocHGlobal(bytes) };
            ManagedAsio.ClearPointerArray(halves[0], bytes);
            ManagedAsio.ClearPointerArray(halves[1], bytes);
        }

        public bool IsInput { get; private set; }

        public int ChannelNum { get; private set; }

        public IntPtr GetBufferPointer(int doubleBufferIndex)
        {
            return halves[doubleBufferIndex];
        }

        internal void Free()
        {
            Marshal.FreeHGlobal(halves[0]);
            Marshal.FreeHGlobal(halves[1]);
        }
    }

    public static class ManagedAsio
    {
        const string DriverName = "Stand-in ASIO";
        const int Rate = 48000, InputCount = 2, OutputCount = 2, BytesPerSample = 4;
        static int currentDriver = -1;
        static BufferInfo[] buffers;
        static Pacer pacer;
        static WaveSource source;
        static WaveSink sink;
        static int index;

        public static event BufferSwitchCallback BufferSwitch;

        public static string[] GetDriverNames()
        {
            return new[] { DriverName };
        }

        public static bool LoadDriver(string name)
        {
            CloseDriver();
            if (name != DriverName)
                return false;
            currentDriver = 0;
            return true;
        }

        public static int CurrentDriverIndex
        {
            get { return currentDriver; }
        }

        public static string CurrentDriverName
        {
            get { return currentDriver == -1 ? "" : DriverName; }
        }

        public static void CloseDriver()
        {
            Stop();
            DisposeBuffers();
            currentDriver = -1;
        }

        /// <summary>The channels of the loaded driver; none while no driver is loaded.</summary>
        public static ChannelNumberInfo Channels
        {
            get
            {
                ChannelNumberInfo info;
                info.Input = currentDriver == -1 ? 0 : InputCount;
                info.Output = currentDriver == -1 ? 0 : OutputCount;
                return info;
            }
        }

        /// <summary>Samples in each buffer half.</summary>
        public static int BufferSize
        {
            // The size is fixed at 1024 samples in this stub, whereas an ASIO driver reports its
            // own preferred buffer size.
            get { return 1024; }
        }

        public static int SampleRate
        {
            get { return Rate; }
        }

        public static SampleType GetSampleType(int channel, bool isInput)
        {
            // This stub gives 32-bit little-endian integers for every channel and direction and
            // ignores both arguments, whereas an ASIO driver reports each channel's own format.
            return SampleType.ASIOSTInt32LSB;
        }

        /// <summary>Creates the halves of every input and every output channel.</summary>
        public static BufferInfo[] CreateBuffers()
        {
            if (currentDriver == -1)
                throw new InvalidOperationException("No ASIO driver is loaded.");
            DisposeBuffers();
            buffers = new BufferInfo[InputCount + OutputCount];
            for (int i = 0; i < InputCount; i++)
                buffers[i] = new BufferInfo(true, i, BufferSize * BytesPerSample);
            for (int i = 0; i < OutputCount; i++)
                buffers[InputCount + i] = new BufferInfo(false, i, BufferSize * BytesPerSample);
            return buffers;
        }

        public static void DisposeBuffers()
        {
            Stop();
            if (buffers != null)
                foreach (BufferInfo b in buffers)
                    b.Free();
            buffers = null;
        }

        public static void Start()
        {
            if (buffers == null)
                throw new InvalidOperationException("The buffers are not created.");
            if (pacer != null)
                return;
            source = new WaveSource(Rate, 32);
            sink = WaveSink.Open("asio-out", Rate, 32, OutputCount);
            pacer = new Pacer(1000.0 * BufferSize / Rate, SwitchBuffers);
            pacer.Start();
        }

        public static void Stop()
        {
            if (pacer == null)
                return;
            pacer.Stop();
            pacer = null;
        }

        static void SwitchBuffers()
        {
            for (int c = 0; c < InputCount; c++)
            {
                byte[] input = new byte[BufferSize * BytesPerSample];
                for (int s = 0; s < BufferSize; s++)
                    source.ReadSample(c, input, s * BytesPerSample, BytesPerSample, s);
                Copy(input, buffers[c].GetBufferPointer(index), 0, input.Length);
            }
            source.Skip(BufferSize);

            BufferSwitchCallback handler = BufferSwitch;
            if (handler != null)
                handler(index, true);

            if (sink != null)
            {
                byte[] output = new byte[BufferSize * BytesPerSample * OutputCount];
                byte[] half = new byte[BufferSize * BytesPerSample];
                for (int c = 0; c < OutputCount; c++)
                {
                    Copy(buffers[InputCount + c].GetBufferPointer(index), half, 0, half.Length);
                    for (int s = 0; s < BufferSize; s++)
                        Array.Copy(half, s * BytesPerSample, output, (s * OutputCount + c) * BytesPerSample, BytesPerSample);
                }
                sink.Append(output, 0, output.Length);
            }
            index = 1 - index;
        }

        public static void Copy(IntPtr source, byte[] destination, int offset, int length)
        {
            Marshal.Copy(source, destination, offset, length);
        }

        public static void Copy(byte[] source, IntPtr destination, int offset, int length)
        {
            Marshal.Copy(source, offset, destination, length);
        }

        public static void ClearPointerArray(IntPtr pointer, int length)
        {
            Marshal.Copy(new byte[length], 0, pointer, length);
        }
    }
}
