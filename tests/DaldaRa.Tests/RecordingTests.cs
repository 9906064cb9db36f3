/*
 * Checks that the DirectSound, Windows Multimedia and ASIO recorders each write what their capture
 * device delivers, and how recordings continue onto existing files or carry extra chunks. The
 * constructor writes a known 48 kHz, 16-bit stereo capture file and points RADIO_AUDIO_IN at it,
 * so every recorder captures that content. Record creates a recorder, lets the caller start it,
 * runs it for about a second, stops it and waits for the Stopped status. Samples then reads the
 * file back and checks its format. Each test matches the result against the frames Audio.Signal
 * generates.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DaldaRa;
using Xunit;

public class RecordingTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own temporary folder and
    /// capture file.
    /// </summary>
    readonly string folder = Audio.TempFolder();

    public RecordingTests()
    {
        // The environment variable is set before any recorder is created, so every recording in
        // this class reads from this file.
        Environment.SetEnvironmentVariable("RADIO_AUDIO_IN", Audio.Write(Path.Combine(folder, "capture.wav"), 48000, 16, 2, 96000));
    }

    /// <summary>Records about a second from the channel's stand-in capture.</summary>
    static Recorder Record(Channel channel, Action<Recorder> begin)
    {
        Recorder recorder = Recorder.CreateRecorder(24576, 32, channel, null);
        // The caller picks the BeginRecord overload and attaches any event handlers before
        // recording starts.
        begin(recorder);
        Thread.Sleep(1000);
        recorder.Stop();
        // Stop alone does not wait for the recorder to finish, so the status is polled until it
        // reports Stopped.
        Assert.True(Audio.WaitFor(() => recorder.Status == AudioUnitStatus.Stopped));
        // The extra pause leaves time after Stopped before the caller reads the file back.
        Thread.Sleep(300);
        return recorder;
    }

    static int[] Samples(string file, int frames)
    {
        int rate, bits, channels;
        // Samples come back interleaved, so a stereo frame takes two entries.
        int[] samples = Audio.Read(file, out rate, out bits, out channels);
        Assert.Equal(new[] { 48000, 16, 2 }, new[] { rate, bits, channels });
        // The frame count is half the sample count: 16384 frames need at least 32768 samples, and
        // a shorter file reports how many frames it got.
        Assert.True(samples.Length >= 2 * frames, "recorded " + samples.Length / 2 + " frames");
        return samples;
    }

    [Fact]
    public void EachBindingRecordsWhatItsDeviceCaptures()
    {
        var format = new WaveFormat(2, 16, 48000);
        string ds = Path.Combine(folder, "ds.wav"), wm = Path.Combine(folder, "wm.wav"), asio = Path.Combine(folder, "asio.wav");
        Record(DirectSoundRecorder.GetInputChannels(false)[0], r => r.BeginRecord(ds, format));
        // Find compares the recording against Signal for 2 channels at 16 bits, starting at signal
        // frame 0 and covering 16384 frames; the result 0 means the recording begins exactly where
        // the capture begins.
        Assert.Equal(0, Audio.Find(Samples(ds, 16384), 2, (f, c) => Audio.Signal(f, c, 16), 2, 0, 16384));
        Record(WMRecorder.GetInputChannels(false)[0], r => r.BeginRecord(wm, format));
        Assert.Equal(0, Audio.Find(Samples(wm, 16384), 2, (f, c) => Audio.Signal(f, c, 16), 2, 0, 16384));

        // The ASIO recorder can only be created once a driver is loaded, and the finally block
        // closes it so later tests can load it again.
        AsioAudioManager.InitializeAudioDriver(AsioAudioManager.DriverManager.GetDriverNames()[0]);
        try
        {
            Record(AsioRecorder.GetInputChannels(false)[0], r => r.BeginRecord(asio, format));
            // The driver runs before the recording starts, so it starts somewhere into the capture.
            int[] samples = Samples(asio, 16384);
            // Finds the capture frame whose two channels equal the recording's first frame; if
            // Signal(1200, 0) and Signal(1200, 1) match samples[0] and samples[1], start ends at
            // 1200.
            int start = 0;
            while (Audio.Signal(start, 0, 16) != samples[0] || Audio.Signal(start, 1, 16) != samples[1])
                start++;
            // From that offset the rest of the recording must follow the capture frame for frame.
            Assert.Equal(0, Audio.Find(samples, 2, (f, c) => Audio.Signal(f, c, 16), 2, start, 16384));
        }
        finally
        {
            AsioAudioManager.CloseAudioDriver();
        }
    }

    /// <summary>
    /// Each Write raises Entered and then blocks until Released is set, so the test can hold a
    /// write in progress.
    /// </summary>
    class HeldStream : MemoryStream
    {
        public readonly ManualResetEvent Entered = new ManualResetEvent(false), Released = new ManualResetEvent(false);

        public override void Write(byte[] buffer, int offset, int count)
        {
            Entered.Set();
            // Released is a manual-reset event, so once it is set every later write goes straight
            // through.
            Released.WaitOne();
            base.Write(buffer, offset, count);
        }
    }

    [Fact]
    public void AnAsioInputStopsOnlyOnceTheBufferSwitchInProgressHasWritten()
    {
        // The recorder tells its buffer that no more data comes right after its input has stopped.
        AsioAudioManager.InitializeAudioDriver(AsioAudioManager.DriverManager.GetDriverNames()[0]);
        var held = new HeldStream();
        try
        {
            AsioInputProcessor input = AsioAudioManager.CreateStereoRecorder(0, 1, 16, 48000);
            input.Streams["Stereo"].UnderlyingStream = held;
            input.Status = ProcessorStatus.Processing;
            // This waits until the driver's buffer switch is inside a write and held there.
            Assert.True(held.Entered.WaitOne(5000));
            // Stopping runs on another thread because setting the status has to block while that
            // write is held.
            Task stop = Task.Run(() => input.Status = ProcessorStatus.Stopped);
            // Within 300 ms the stop must not have finished, because the held write has not
            // completed yet.
            Assert.False(stop.Wait(300));
            held.Released.Set();
            Assert.True(stop.Wait(5000));
            input.Dispose();
        }
        finally
        {
            // Releasing again here keeps the driver thread from staying blocked in Write when an
            // assertion fails before closing the driver.
            held.Released.Set();
            AsioAudioManager.CloseAudioDriver();
        }
    }

    [Fact]
    public void AnAsioRecorderRefusedABusyChannelLeavesItsOtherChannelFree()
    {
        AsioAudioManager.InitializeAudioDriver(AsioAudioManager.DriverManager.GetDriverNames()[0]);
        try
        {
            AsioInputProcessor right = AsioAudioManager.CreateMonoRecorder(1, 16, 48000);
            // Channel 1 already belongs to the mono recorder, so a stereo recorder on channels 0
            // and 1 is refused.
            Assert.Throws<InvalidOperationException>(() => AsioAudioManager.CreateStereoRecorder(0, 1, 16, 48000));
            right.Dispose();
            // Once the mono recorder is disposed, a stereo recorder on both channels succeeds, so
            // the refused attempt did not keep channel 0.
            AsioAudioManager.CreateStereoRecorder(0, 1, 16, 48000).Dispose();
        }
        finally
        {
            AsioAudioManager.CloseAudioDriver();
        }
    }

    [Fact]
    public void ARecordingGoesOnAfterTheKeptPartOfAFileAndCarriesItsCustomChunk()
    {
        var format = new WaveFormat(2, 16, 48000);
        // The existing file holds 20000 frames of the signal shifted by 100000 frames, so its
        // frames differ from those of the new capture.
        string existing = Audio.Write(Path.Combine(folder, "existing.wav"), 48000, 16, 2, 20000, (f, c) => Audio.Signal(f + 100000, c, 16));
        // Only the first 5000 frames of the existing file are kept, and the recording is appended
        // after them.
        Record(WMRecorder.GetInputChannels(false)[0], r => r.BeginRecordOnExisting(existing, (uint)5000));
        int[] samples = Samples(existing, 5000 + 16384);
        // The kept part must still match the shifted signal starting at frame 100000.
        Assert.Equal(0, Audio.Find(samples, 2, (f, c) => Audio.Signal(f, c, 16), 2, 100000, 5000));
        // The new recording begins at frame 5000, right after the kept part.
        Assert.Equal(5000, Audio.Find(samples, 2, (f, c) => Audio.Signal(f, c, 16), 2, 0, 16384));

        string chunked = Path.Combine(folder, "chunked.wav");
        // The chunk is 24 bytes: a 4-byte id, a 4-byte little-endian size of 16, and the 16 ASCII
        // characters of its text.
        byte[] chunk = new byte[24];
        Encoding.ASCII.GetBytes("note").CopyTo(chunk, 0);
        BitConverter.GetBytes(16).CopyTo(chunk, 4);
        Encoding.ASCII.GetBytes("recorded in test").CopyTo(chunk, 8);
        Record(WMRecorder.GetInputChannels(false)[0], r =>
        {
            r.CustomChunksRequest += (s, e) => e.Chunk = chunk;
            // The chunk length passed here reserves room in the header for the chunk that the
            // handler supplies when CustomChunksRequest is raised.
            r.BeginRecord(chunked, format, chunk.Length);
        });
        Assert.False(WaveInfo.OpenWave(new MediaURI(chunked)).IsFormatCorrupt);
        byte[] file = System.IO.File.ReadAllBytes(chunked);
        // The chunk must start at byte 36: the 12-byte RIFF header plus the 24-byte fmt chunk,
        // which is 8 bytes of header and 16 of body.
        Assert.Equal(chunk, new ArraySegment<byte>(file, 36, chunk.Length));
        Assert.Equal(0, Audio.Find(Samples(chunked, 16384), 2, (f, c) => Audio.Signal(f, c, 16), 2, 0, 16384));
    }
}
