// Stand-in for DaldaRa.ManagedDirectX, the C++/CLI wrapper of DirectSound: one playback and one capture device (each
// also listed first as the primary device). A playing secondary buffer moves its play cursor at the pace of its sample
// rate, appends the bytes it passes to directsound-out.wav in RADIO_AUDIO_OUT and sets the notification events it
// crosses; a capture buffer writes the samples of RADIO_AUDIO_IN (else silence) at its capture cursor the same way.
using System;
using DaldaRa.StandIn;

namespace DaldaRa.ManagedDirectX
{
    public enum CooprativeLevel
    {
        Normal = 1,
        Priority = 2,
        Exclusive = 3
    }

    [Flags]
    public enum SecondaryBufferCaps
    {
        None = 0,
        Position = 0x10,
        GlobalFocus = 0x8000
    }

    public enum ThreeDAlgorithm
    {
        Default
    }

    public struct SecondaryBufferDescription
    {
        public short BitsPerSample;
        public int BufferBytes;
        public short Channels;
        public SecondaryBufferCaps Flags;
        public int SamplesPerSec;
        public ThreeDAlgorithm ThDAlgorithm;
    }

    public struct CaptureBufferDescription
    {
        public short BitsPerSample;
        public int BufferBytes;
        public short Channels;
        public int Flags;
        public int SamplesPerSec;
    }

    public struct PositionNotify
    {
        public int dwOffset;
        public IntPtr hEventNotify;
    }

    public class DeviceInfo
    {
        public Guid Guid;
        public string Description;

        internal static DeviceInfo[] List(string name, Guid guid)
        {
            return new[] { new DeviceInfo { Guid = Guid.Empty, Description = "Primary " + name }, new DeviceInfo { Guid = guid, Description = name } };
        }
    }

    /// <summary>
    /// A sound buffer whose cursor moves through it, 10 ms a step, at the pace of its format.
    /// </summary>
    public abstract class CursorBuffer : IDisposable
    {
        protected readonly byte[] Data;
        protected readonly int BlockAlign, Rate, Bits, ChannelCount;
        readonly Pacer pacer;
        readonly int step;
        PositionNotify[] notifies = new PositionNotify[0];
        protected int Cursor;
        bool loop = true;

        protected CursorBuffer(int bytes, short bits, short channels, int rate)
        {
            Data = new byte[bytes];
            BlockAlign = channels * bits / 8;
            Rate = rate;
            Bits = bits;
            ChannelCount = channels;
            step = Math.Max(1, rate / 100) * BlockAlign;
            pacer = new Pacer(1000.0 * step / BlockAlign / rate, Advance);
        }

        public void SetNotificationPositions(PositionNotify[] positions)
        {
            notifies = positions;
        }

        protected void StartCursor(bool loop)
        {
            this.loop = loop;
            pacer.Start();
        }

        public void Stop()
        {
            pacer.Stop();
        }

        /// <summary>Handles the bytes the cursor passes in this step.</summary>
        protected abstract void Pass(int offset, int count);

        void Advance()
        {
            int from = Cursor;
            int count = Math.Min(step, Data.Length - from);
            Pass(from, count);
            Cursor = from + count;
            foreach (PositionNotify n in notifies)
                if (n.dwOffset >= from && n.dwOffset < Cursor)
                    Signal.Set(n.hEventNotify);
            if (Cursor >= Data.Length)
            {
                Cursor = 0;
                if (!loop)
                    pacer.Stop();
            }
        }

        public void Dispose()
        {
            Stop();
        }
    }

    public class SecondaryBuffer : CursorBuffer
    {
        readonly WaveSink sink;

        internal SecondaryBuffer(SecondaryBufferDescription description)
            : base(description.BufferBytes, description.BitsPerSample, description.Channels, description.SamplesPerSec)
        {
            sink = WaveSink.Open("directsound-out", description.SamplesPerSec, description.BitsPerSample, description.Channels);
        }

        public void Play(int priority, bool loop)
        {
            // The priority is ignored in this stub; in DirectSound it matters only for buffers
            // created to defer voice allocation.
            StartCursor(loop);
        }

        public void SetPosition(int position)
        {
            // This stub stores any position without a range check, whereas DirectSound rejects a
            // position outside the buffer as an invalid parameter.
            Cursor = position;
        }

        public void Write(int bufferOffset, byte[] source, int start, int count)
        {
            int first = Math.Min(count, Data.Length - bufferOffset);
            Array.Copy(source, start, Data, bufferOffset, first);
            Array.Copy(source, start + first, Data, 0, count - first);
        }

        protected override void Pass(int offset, int count)
        {
            if (sink != null)
                sink.Append(Data, offset, count);
        }
    }

    public class CaptureBuffer : CursorBuffer
    {
        readonly WaveSource source;

        internal CaptureBuffer(CaptureBufferDescription description)
            : base(description.BufferBytes, description.BitsPerSample, description.Channels, description.SamplesPerSec)
        {
            source = new WaveSource(description.SamplesPerSec, description.BitsPerSample);
        }

        public void Start()
        {
            // Capture always loops in this stub, whereas DirectSound's Start takes a flag that
            // chooses between looping and stopping at the buffer end.
            StartCursor(true);
        }

        public void Read(int bufferOffset, byte[] destination, int start, int count)
        {
            int first = Math.Min(count, Data.Length - bufferOffset);
            Array.Copy(Data, bufferOffset, destination, start, first);
            Array.Copy(Data, 0, destination, start + first, count - first);
        }

        protected override void Pass(int offset, int count)
        {
            source.Read(Data, offset, count, ChannelCount, Bits / 8);
        }
    }

    public class PlaybackDevice
    {
        static readonly Guid DeviceGuid = new Guid("5a1d7e5e-0000-4000-8000-000000000001");

        public PlaybackDevice()
            : this(Guid.Empty)
        {
        }

        public PlaybackDevice(Guid guid)
        {
            if (guid != Guid.Empty && guid != DeviceGuid)
                throw new ArgumentException("No such playback device.", "guid");
        }

        public static DeviceInfo[] GetDeviceNames()
        {
            return DeviceInfo.List("Stand-in DirectSound output", DeviceGuid);
        }

        /// <summary>
        /// This stub ignores the level and the owner, whereas DirectSound needs a cooperative level
        /// set before a device's buffers can play; here the buffers play without one.
        /// </summary>
        public void SetCooperativeLevel(IntPtr owner, CooprativeLevel level)
        {
        }

        public SecondaryBuffer CreateSoundBuffer(SecondaryBufferDescription description)
        {
            return new SecondaryBuffer(description);
        }
    }

    public class CaptureDevice
    {
        static readonly Guid DeviceGuid = new Guid("5a1d7e5e-0000-4000-8000-000000000002");

        public CaptureDevice()
            : this(Guid.Empty)
        {
        }

        public CaptureDevice(Guid guid)
        {
            if (guid != Guid.Empty && guid != DeviceGuid)
                throw new ArgumentException("No such capture device.", "guid");
        }

        public static DeviceInfo[] GetDeviceNames()
        {
            return DeviceInfo.List("Stand-in DirectSound input", DeviceGuid);
        }

        public CaptureBuffer CreateCaptureBuffer(CaptureBufferDescription description)
        {
            return new CaptureBuffer(description);
        }
    }
}
