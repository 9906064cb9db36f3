/*
 * Covers the sample filters and filter chains, the FilteredStream that runs a chain over a base
 * stream, CircularBuffer notifications, undo, skip and reset, the falling FreeFallNumber level,
 * and the checks WaveInfo makes on wave headers. Every test builds its objects directly over
 * in-memory streams and asserts exact bytes, counts or positions. Pcm16 builds the 16-bit sample
 * bytes that most of the tests feed in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DaldaRa;
using XStreams;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// Each short takes two bytes in machine byte order, which is little-endian on x86, so 0x1234
    /// becomes 0x34 then 0x12.
    /// </summary>
    static byte[] Pcm16(params short[] samples)
    {
        var bytes = new byte[samples.Length * 2];
        for (int i = 0; i < samples.Length; i++)
            BitConverter.GetBytes(samples[i]).CopyTo(bytes, 2 * i);
        return bytes;
    }

    [Fact]
    public void FiltersConvertSamplesAndTheChainReversesItsLengthsFromTheLastFilter()
    {
        var mono16 = new WaveFormat(1, 16, 48000);
        var volume = new VolumeFilter { Volume = 0.5f };
        volume.SetInputFormat(mono16);
        var output = new MemoryStream();
        // Apply's last argument and its result count blocks, not bytes: two mono 16-bit samples
        // are two blocks, and volume 0.5 turns 1000 into 500.
        Assert.Equal(2, volume.Apply(new MemoryStream(Pcm16(1000, -1000)), output, 2));
        Assert.Equal(Pcm16(500, -500), output.ToArray());

        var chain = new FilterCollection();
        chain.SetInputFormat(mono16);
        chain.Add(new MonoToStereoFilter());
        chain.Add(new BitDepth16To24Filter());
        // The chain's output format follows its filters in order: mono to stereo, then 16 bits to
        // 24 bits.
        Assert.Equal(new WaveFormat(2, 24, 48000), chain.OutputFormat);
        // 200 input bytes are 100 mono 16-bit blocks, and they become 100 stereo 24-bit blocks of
        // 6 bytes each, 600 bytes in all.
        Assert.Equal(600, chain.QueryOutputLength(200));
        // 9 bytes are one and a half stereo 24-bit blocks, which take one and a half mono 16-bit blocks.
        Assert.Equal(3, chain.QueryInputLength(9));
        output.SetLength(0);
        chain.Apply(new MemoryStream(Pcm16(0x1234)), output, 1);
        // The 16-bit sample gains a zero low byte when widened, so 0x1234 becomes 00 34 12 on each
        // channel.
        Assert.Equal(new byte[] { 0, 0x34, 0x12, 0, 0x34, 0x12 }, output.ToArray());

        var halfer = new SampleRateHalferFilter();
        halfer.SetInputFormat(new WaveFormat(1, 16, 96000));
        Assert.Equal(48000, halfer.OutputFormat.SamplesPerSecond);
        output.SetLength(0);
        // The halfer averages pairs: 100 and 200 give 150, and 300 waits for a partner.
        halfer.Apply(new MemoryStream(Pcm16(100, 200, 300)), output, 3);
        // The 300 held from the previous call pairs with 500 to give 400, so an odd sample carries
        // over between calls.
        halfer.Apply(new MemoryStream(Pcm16(500)), output, 1);
        Assert.Equal(Pcm16(150, 400), output.ToArray());

        // An empty chain passes the samples on and counts blocks, as a filter does.
        var neutral = new FilterCollection();
        neutral.SetInputFormat(new WaveFormat(2, 16, 48000));
        output.SetLength(0);
        // Four shorts in stereo are two blocks, the same count a filter would return.
        Assert.Equal(2, neutral.Apply(new MemoryStream(Pcm16(1, 2, 3, 4)), output, 2));
        Assert.Equal(Pcm16(1, 2, 3, 4), output.ToArray());

        // A negative 32-bit sample keeps its sign and is halved exactly.
        var volume32 = new VolumeFilter { Volume = 0.5f };
        volume32.SetInputFormat(new WaveFormat(1, 32, 48000));
        output.SetLength(0);
        // Halving -1000000 gives -500000.
        volume32.Apply(new MemoryStream(BitConverter.GetBytes(-1000000)), output, 1);
        Assert.Equal(-500000, BitConverter.ToInt32(output.ToArray(), 0));
    }

    [Fact]
    public void AFilteredStreamTranslatesLengthsAndPositionsAndHoldsPartBlocks()
    {
        var chain = new FilterCollection();
        chain.SetInputFormat(new WaveFormat(1, 16, 48000));
        chain.Add(new MonoToStereoFilter());
        // Four mono samples, 8 bytes, read back as 16 bytes once each is doubled to stereo.
        var read = new FilteredStream(chain, new MemoryStream(Pcm16(1, 2, 3, 4)), true);
        Assert.Equal(16, read.Length);
        read.Seek(8, SeekOrigin.Begin);
        // Position 8 in the filtered stream maps back to base position 4, since every 2 base bytes
        // become 4.
        Assert.Equal(4, read.BaseStream.Position);
        var buffer = new byte[6];
        Assert.Equal(6, read.Read(buffer, 0, 6));
        // Reading from filtered position 8 converts base samples 3 and 4 into 8 bytes; 6 are
        // returned and 2 stay buffered, which puts the position at 14.
        Assert.Equal(new byte[] { 3, 0, 3, 0, 4, 0 }, buffer);
        Assert.Equal(2, read.BytesRemainingInBuffer);
        Assert.Equal(14, read.Position);
        Assert.Equal(4, read.TranslateToBaseStreamLen(8));

        var target = new MemoryStream();
        var write = new FilteredStream(false) { Filter = chain };
        write.SetBaseStream(target);
        // Only the complete block 7,0 can be converted; the lone byte 9 is held until its block is
        // complete.
        write.Write(new byte[] { 7, 0, 9 }, 0, 3);
        Assert.Equal(new byte[] { 7, 0, 7, 0 }, target.ToArray());
        Assert.Equal(1, write.BytesRemainingInBuffer);
        // This direction halves the length: 4 base bytes come from 2 written bytes.
        Assert.Equal(2, write.TranslateBaseStreamLen(4));
        // The single byte completes the held sample 9,0, which is then written to both channels.
        write.Write(new byte[] { 0 }, 0, 1);
        Assert.Equal(new byte[] { 7, 0, 7, 0, 9, 0, 9, 0 }, target.ToArray());
        Assert.False(new FilteredStream(false) { Filter = chain }.CanSeek && new CircularBuffer(16).CanSeek);
    }

    [Fact]
    public void EveryNotificationTheReadPassesIsRaised()
    {
        var buffer = new CircularBuffer(1000) { NonConfiningReaderThread = true };
        var raised = new List<object>();
        buffer.Notify += (s, e) => raised.Add(e.Handle.UserData);
        buffer.Write(new byte[300], 0, 300);
        // Each offset appears to count back from the written end, as the labels say: 300 - 0 =
        // 300, 300 - 200 = 100 and 300 - 150 = 150.
        buffer.SetNotification(0, "at 300");
        buffer.SetNotification(200, "at 100");
        buffer.SetNotification(150, "at 150");
        Assert.Equal(150, buffer.Read(new byte[150], 0, 150));
        // Notifications are raised in the order the read passes them, not the order they were set,
        // and one exactly at the read's end is included.
        Assert.Equal(new object[] { "at 100", "at 150" }, raised.ToArray());
        Assert.Equal(150, buffer.Read(new byte[150], 0, 150));
        Assert.Equal(new object[] { "at 100", "at 150", "at 300" }, raised.ToArray());
    }

    [Fact]
    public void AnUndoIsNotHeldUpByAWaitingReadOrAFailedSkip()
    {
        // A reader waiting for data lets the writer undo bytes and then write what it waits for.
        var buffer = new CircularBuffer(1000) { ReaderBusyWaitingSleepDuration = 5 };
        buffer.Write(new byte[10], 0, 10);
        // Only 10 bytes are present, so the read of 100 waits, polling every 5 ms.
        var read = System.Threading.Tasks.Task.Run(() => buffer.Read(new byte[100], 0, 100));
        Thread.Sleep(100);
        Assert.True(System.Threading.Tasks.Task.Run(() => buffer.UndoWrittenBytes(10)).Wait(2000));
        // After the undo removes the 10 bytes, these 100 new bytes are what the waiting read
        // returns.
        buffer.Write(new byte[100], 0, 100);
        Assert.True(read.Wait(2000));
        Assert.Equal(100, read.Result);

        // A skip over a held notification fails, and gives the undo lock back.
        var held = new CircularBuffer(1000) { NonConfiningReaderThread = true };
        held.Write(new byte[300], 0, 300);
        // The notification's handle is locked, and the pending skip lies in the way of the next
        // read.
        Assert.True(held.LockNotificationHandle(held.SetNotification(200)));
        held.SkipBytes(50);
        Assert.Throws<InvalidOperationException>(() => held.Read(new byte[10], 0, 10));
        // The undo must still finish within two seconds after the read failed.
        Assert.True(System.Threading.Tasks.Task.Run(() => held.UndoWrittenBytes(10)).Wait(2000));
    }

    [Fact]
    public void AResetDropsASkipNotYetApplied()
    {
        var buffer = new CircularBuffer(100) { NonConfiningReaderThread = true };
        buffer.Write(new byte[50], 0, 50);
        // The skip of 10 bytes is still pending when the reset happens.
        buffer.SkipBytes(10);
        buffer.Reset();
        var data = new byte[60];
        for (int i = 0; i < data.Length; i++)
            data[i] = (byte)i;
        buffer.Write(data, 0, 60);
        var read = new byte[10];
        Assert.Equal(10, buffer.Read(read, 0, 10));
        // The read starts at byte 0 of the new data, not 10, so the reset dropped the pending
        // skip.
        Assert.Equal(new byte[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 }, read);
    }

    [Fact]
    public void ALevelRisesAtOnceOrByItsFactorAndFallsToItsFloor()
    {
        // -100 is the floor the level falls to, and G sets how fast it falls.
        var level = new FreeFallNumber(-100) { G = 0.01f };
        level.SetValue(-10);
        // A value above the current level is taken at once.
        Assert.Equal(-10, level.GetCurrentNumber());
        level.SetValue(-1000);
        Thread.Sleep(50);
        float first = level.GetCurrentNumber();
        Thread.Sleep(50);
        float second = level.GetCurrentNumber();
        // A lower value is reached gradually, and each later reading is lower than the one before.
        Assert.True(first < -10 && second < first);
        Thread.Sleep(500);
        // After enough time the level rests at the floor of -100, not at the requested -1000.
        Assert.Equal(-100, level.GetCurrentNumber());

        var slow = new FreeFallNumber(-100) { FastRiseFactor = 4 };
        slow.SetValue(-20);
        // With FastRiseFactor 4, the rise covers a quarter of the distance: -100 + (-20 - -100) /
        // 4 = -80.
        Assert.Equal(-80, slow.GetCurrentNumber());
    }

    [Fact]
    public void AFileThatIsNoWaveIsMarkedCorrupt()
    {
        // Sixty-four zero bytes carry no RIFF header.
        Assert.True(WaveInfo.OpenWave(new MemoryStream(new byte[64])).IsFormatCorrupt);
        byte[] wav = File.ReadAllBytes(Audio.Write(Path.Combine(Audio.TempFolder(), "w.wav"), 48000, 16, 2, 10));
        // Cutting a valid file to 30 bytes leaves its header incomplete.
        Array.Resize(ref wav, 30);
        Assert.True(WaveInfo.OpenWave(new MemoryStream(wav)).IsFormatCorrupt);

        // An odd-sized chunk before the samples is followed by its pad byte, which is stepped over.
        byte[] odd = { (byte)'j', (byte)'u', (byte)'n', (byte)'k', 3, 0, 0, 0, 1, 2, 3, 0 };
        WaveInfo padded = WaveInfo.OpenWave(new MediaURI(Audio.Write(Path.Combine(Audio.TempFolder(), "odd.wav"), 48000, 16, 2, 10, null, odd)));
        Assert.False(padded.IsFormatCorrupt);
        // 56 = the 12-byte RIFF header + the 24-byte fmt chunk + the 12-byte junk chunk with its
        // pad byte + the 8-byte data chunk header.
        Assert.Equal(56u, padded.FirstSamplePosInStream);
    }
}
