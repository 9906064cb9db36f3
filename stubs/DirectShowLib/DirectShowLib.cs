// Stand-in for DirectShowLib (the managed DirectShow interfaces) and its Utils, which no package registry serves and
// whose COM filters don't exist here. Its filter graph renders a PCM WAV file of any rate, bit depth and channel count:
// while it runs, it hands the file's samples to the sample grabber's callback as a running graph does, a buffer no sooner
// than its time since the last Run (counted from the position it ran from; one the reader was late for goes at once),
// keeps its position, seeks (as a flush does, only once a buffer being handed on is back from the callback), and raises
// the completion event at the end of the samples.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace DirectShowLib
{
    public enum EventCode
    {
        Complete = 0x01,
        UserAbort = 0x02
    }

    public static class MediaType
    {
        public static readonly Guid Audio = new Guid("73647561-0000-0010-8000-00AA00389B71");
    }

    public static class MediaSubType
    {
        public static readonly Guid PCM = new Guid("00000001-0000-0010-8000-00AA00389B71");
    }

    public static class FormatType
    {
        public static readonly Guid WaveEx = new Guid("05589F81-C356-11CE-BF01-00AA0055595A");
    }

    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    public class WaveFormatEx
    {
        public short wFormatTag;
        public short nChannels;
        public int nSamplesPerSec;
        public int nAvgBytesPerSec;
        public short nBlockAlign;
        public short wBitsPerSample;
        public short cbSize;
    }

    public class AMMediaType
    {
        public Guid majorType;
        public Guid subType;
        public Guid formatType;
        public int formatSize;
        public IntPtr formatPtr;
    }

    public interface IMediaSample
    {
    }

    public interface IBaseFilter
    {
        int Stop();
    }

    public interface IEnumFilters
    {
        int Next(int count, IBaseFilter[] filters, IntPtr fetched);
    }

    public interface IFilterGraph
    {
        int AddFilter(IBaseFilter filter, string name);
        int RemoveFilter(IBaseFilter filter);
        int EnumFilters(out IEnumFilters enumFilters);
    }

    public interface IGraphBuilder : IFilterGraph
    {
        int RenderFile(string file, string playList);
    }

    public interface IFilterGraph2 : IGraphBuilder
    {
    }

    public interface IMediaControl
    {
        int Run();
        int Pause();
        int Stop();
    }

    public interface IMediaPosition
    {
        int get_Duration(out double length);
        int get_CurrentPosition(out double time);
        int put_CurrentPosition(double time);
    }

    public interface IMediaSeeking
    {
    }

    public interface IMediaEvent
    {
        int GetEventHandle(out IntPtr eventHandle);
        int WaitForCompletion(int timeout, out EventCode code);
    }

    public interface ISampleGrabberCB
    {
        int SampleCB(double sampleTime, IMediaSample sample);
        int BufferCB(double sampleTime, IntPtr buffer, int bufferLength);
    }

    public interface ISampleGrabber
    {
        int SetOneShot(bool oneShot);
        int SetMediaType(AMMediaType mediaType);
        int GetConnectedMediaType(AMMediaType mediaType);
        int SetBufferSamples(bool bufferThem);
        int SetCallback(ISampleGrabberCB callback, int whichMethodToCallback);
    }

    /// <summary>
    /// The sample grabber filter: takes the samples of the graph's stream and calls back with each buffer.
    /// </summary>
    public class SampleGrabber : ISampleGrabber, IBaseFilter
    {
        internal AMMediaType Wanted;
        internal WaveFormatEx Connected;
        internal ISampleGrabberCB Callback;
        internal int CallbackMethod;

        /// <summary>
        /// One-shot and buffering requests are accepted and ignored here. In DirectShow's sample
        /// grabber, one-shot stops the stream after the first sample, and buffering keeps a copy of
        /// each sample.
        /// </summary>
        public int SetOneShot(bool oneShot) { return 0; }
        public int SetBufferSamples(bool bufferThem) { return 0; }
        public int Stop() { return 0; }

        public int SetMediaType(AMMediaType mediaType)
        {
            Wanted = mediaType;
            return 0;
        }

        /// <summary>
        /// The chosen method is stored, but the pump always calls BufferCB. In DirectShow, 0
        /// selects SampleCB and 1 selects BufferCB.
        /// </summary>
        public int SetCallback(ISampleGrabberCB callback, int whichMethodToCallback)
        {
            Callback = callback;
            CallbackMethod = whichMethodToCallback;
            return 0;
        }

        /// <summary>The format the grabber is connected with, in a WAVEFORMATEX the caller frees.</summary>
        public int GetConnectedMediaType(AMMediaType mediaType)
        {
            if (Connected == null)
                return unchecked((int)0x80040209); // VFW_E_NOT_CONNECTED
            mediaType.majorType = MediaType.Audio;
            mediaType.subType = MediaSubType.PCM;
            mediaType.formatType = FormatType.WaveEx;
            mediaType.formatSize = Marshal.SizeOf(typeof(WaveFormatEx));
            mediaType.formatPtr = Marshal.AllocCoTaskMem(mediaType.formatSize);
            Marshal.StructureToPtr(Connected, mediaType.formatPtr, false);
            return 0;
        }
    }

    /// <summary>
    /// The filter graph manager, rendering PCM WAV files into the sample grabber in the graph.
    /// </summary>
    public class FilterGraph : IFilterGraph2, IMediaControl, IMediaPosition, IMediaSeeking, IMediaEvent
    {
        const int E_FAIL = unchecked((int)0x80004005), VFW_E_UNSUPPORTED_STREAM = unchecked((int)0x80040265);
        readonly List<IBaseFilter> filters = new List<IBaseFilter>();
        readonly AutoResetEvent completion = new AutoResetEvent(false);
        readonly object state = new object();
        WaveFormatEx format;
        byte[] data;
        long position, runFrom, runAt;
        readonly Stopwatch clock = Stopwatch.StartNew();
        int generation;
        bool running, complete, pumping, handing;
        Thread pump;

        public int AddFilter(IBaseFilter filter, string name)
        {
            filters.Add(filter);
            return 0;
        }

        public int RemoveFilter(IBaseFilter filter)
        {
            lock (state)
            {
                Monitor.PulseAll(state);
                return filters.Remove(filter) ? 0 : E_FAIL;
            }
        }

        public int EnumFilters(out IEnumFilters enumFilters)
        {
            enumFilters = new FilterEnumerator(filters.ToArray());
            return 0;
        }

        public int RenderFile(string file, string playList)
        {
            SampleGrabber grabber = filters.Find(f => f is SampleGrabber) as SampleGrabber;
            try
            {
                if (file.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                    file = new Uri(file).LocalPath;
                if (!ReadWave(File.ReadAllBytes(file)))
                    return VFW_E_UNSUPPORTED_STREAM;
            }
            catch (IOException)
            {
                return E_FAIL;
            }
            if (grabber != null)
                grabber.Connected = format;
            return 0;
        }

        bool ReadWave(byte[] wav)
        {
            if (wav.Length < 12 || Encoding.ASCII.GetString(wav, 0, 4) != "RIFF" || Encoding.ASCII.GetString(wav, 8, 4) != "WAVE")
                return false;
            for (int i = 12; i + 8 <= wav.Length; )
            {
                string id = Encoding.ASCII.GetString(wav, i, 4);
                int size = BitConverter.ToInt32(wav, i + 4);
                if (id == "fmt ")
                {
                    short tag = BitConverter.ToInt16(wav, i + 8);
                    if (tag != 1 && tag != unchecked((short)0xFFFE))
                        return false;
                    format = new WaveFormatEx
                    {
                        wFormatTag = 1,
                        nChannels = BitConverter.ToInt16(wav, i + 10),
                        nSamplesPerSec = BitConverter.ToInt32(wav, i + 12),
                        nAvgBytesPerSec = BitConverter.ToInt32(wav, i + 16),
                        nBlockAlign = BitConverter.ToInt16(wav, i + 20),
                        wBitsPerSample = BitConverter.ToInt16(wav, i + 22)
                    };
                }
                else if (id == "data" && format != null)
                {
                    data = new byte[Math.Min(size, wav.Length - i - 8) / format.nBlockAlign * format.nBlockAlign];
                    Array.Copy(wav, i + 8, data, 0, data.Length);
                    return true;
                }
                i += 8 + size + (size & 1);
            }
            return false;
        }

        SampleGrabber Grabber
        {
            get { return filters.Find(f => f is SampleGrabber) as SampleGrabber; }
        }

        public int Run()
        {
            if (data == null)
                return E_FAIL;
            lock (state)
            {
                running = true;
                runFrom = position;
                runAt = clock.ElapsedMilliseconds;
                if (!pumping)
                {
                    pumping = true;
                    pump = new Thread(Pump) { IsBackground = true, Name = "Stand-in filter graph" };
                    pump.Start();
                }
                Monitor.PulseAll(state);
            }
            return 0;
        }

        public int Pause()
        {
            lock (state)
                running = false;
            return 0;
        }

        public int Stop()
        {
            lock (state)
            {
                running = false;
                position = 0;
                generation++;
            }
            return 0;
        }

        /// <summary>While running, hands the samples from the position on to the grabber's callback, a buffer at a time.</summary>
        void Pump()
        {
            byte[] chunk = new byte[Math.Max(1, 4096 / format.nBlockAlign) * format.nBlockAlign];
            IntPtr buffer = Marshal.AllocHGlobal(chunk.Length);
            try
            {
                while (true)
                {
                    int count, seen;
                    long at;
                    lock (state)
                    {
                        while (!running || position >= data.Length)
                        {
                            if (!running && Grabber == null)
                                return;
                            if (running && !complete)
                            {
                                complete = true;
                                completion.Set();
                            }
                            Monitor.Wait(state);
                        }
                        long due = runAt + (position - runFrom) * 1000 / format.nAvgBytesPerSec - clock.ElapsedMilliseconds;
                        if (due > 0)
                        {
                            Monitor.Wait(state, (int)due);
                            continue;
                        }
                        at = position;
                        seen = generation;
                        count = (int)Math.Min(chunk.Length, data.Length - at);
                        handing = true;
                    }
                    Marshal.Copy(data, (int)at, buffer, count);
                    SampleGrabber grabber = Grabber;
                    if (grabber != null && grabber.Callback != null)
                        grabber.Callback.BufferCB((double)at / format.nAvgBytesPerSec, buffer, count);
                    lock (state)
                    {
                        handing = false;
                        Monitor.PulseAll(state);
                        if (seen == generation)
                            position = at + count;
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        public int get_Duration(out double length)
        {
            length = data == null ? 0 : (double)data.Length / format.nAvgBytesPerSec;
            return 0;
        }

        public int get_CurrentPosition(out double time)
        {
            lock (state)
                time = data == null ? 0 : (double)position / format.nAvgBytesPerSec;
            return 0;
        }

        public int put_CurrentPosition(double time)
        {
            lock (state)
            {
                while (handing)
                    Monitor.Wait(state);
                position = Math.Min(data.Length, (long)(time * format.nSamplesPerSec) * format.nBlockAlign);
                complete = false;
                generation++;
                Monitor.PulseAll(state);
            }
            return 0;
        }

        public int GetEventHandle(out IntPtr eventHandle)
        {
            eventHandle = completion.SafeWaitHandle.DangerousGetHandle();
            return 0;
        }

        /// <summary>Waits for the end of the stream, or for the event handle to be set otherwise.</summary>
        public int WaitForCompletion(int timeout, out EventCode code)
        {
            code = EventCode.UserAbort;
            if (!completion.WaitOne(timeout))
                return unchecked((int)0x80040227); // VFW_E_WRONG_STATE: timed out
            lock (state)
                if (complete && position >= data.Length)
                    code = EventCode.Complete;
            return 0;
        }

        class FilterEnumerator : IEnumFilters
        {
            readonly IBaseFilter[] all;
            int next;

            public FilterEnumerator(IBaseFilter[] all)
            {
                this.all = all;
            }

            public int Next(int count, IBaseFilter[] filters, IntPtr fetched)
            {
                int n = 0;
                while (n < count && next < all.Length)
                    filters[n++] = all[next++];
                if (fetched != IntPtr.Zero)
                    Marshal.WriteInt32(fetched, n);
                return n == count ? 0 : 1;
            }
        }
    }

    /// <summary>
    /// An entry of the running object table, which lets tools see a graph; the stand-in graph has no table to join.
    /// </summary>
    public class DsROTEntry : IDisposable
    {
        public DsROTEntry(IFilterGraph graph)
        {
        }

        public void Dispose()
        {
        }
    }
}

namespace DirectShowLib.Utils
{
    public static class FilterGraphTools
    {
        /// <summary>The stand-in graph's filters have no pins: nothing is connected.</summary>
        public static void DisconnectAllPins(IGraphBuilder graphBuilder)
        {
        }

        public static void RemoveAllFilters(IGraphBuilder graphBuilder)
        {
            IEnumFilters all;
            graphBuilder.EnumFilters(out all);
            IBaseFilter[] one = new IBaseFilter[1];
            var found = new List<IBaseFilter>();
            while (all.Next(1, one, IntPtr.Zero) == 0)
                found.Add(one[0]);
            foreach (IBaseFilter filter in found)
                graphBuilder.RemoveFilter(filter);
        }

        public static IBaseFilter FindFilterByClsid(IGraphBuilder graphBuilder, Guid filterClsid)
        {
            IEnumFilters all;
            graphBuilder.EnumFilters(out all);
            IBaseFilter[] one = new IBaseFilter[1];
            while (all.Next(1, one, IntPtr.Zero) == 0)
                if (one[0].GetType().GUID == filterClsid)
                    return one[0];
            return null;
        }
    }
}
