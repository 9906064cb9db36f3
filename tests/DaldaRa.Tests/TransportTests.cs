/*
 * Exercises the player's transport on the WaveOut binding: mark-in and mark-out, the next item,
 * seek, volume, pause, loop and stops racing an item's end, plus one circular buffer edge case.
 * Each test builds its player with NewPlayer, which points RADIO_AUDIO_OUT at the test's folder
 * first, writes 48 kHz 16-bit stereo signal files with File, and reads the device output back with
 * Played. A file written with an offset carries the signal from that frame on, so Audio.Find can
 * tell which item, and which part of it, a stretch of output came from.
 */
using System;
using System.IO;
using System.Threading;
using DaldaRa;
using Xunit;

public class TransportTests
{
    readonly string folder = Audio.TempFolder();
    string Output { get { return Path.Combine(folder, "waveout-out.wav"); } }

    Player NewPlayer()
    {
        Environment.SetEnvironmentVariable("RADIO_AUDIO_OUT", folder);
        return Player.CreatePlayer(16384, 32, WMPlayer.GetOutputChannels(false)[0]);
    }

    string File(string name, int frames, int offset = 0)
    {
        // With offset 100000, frame 0 of the file holds Signal(100000), so its frames never match
        // a file written without offset.
        return Audio.Write(Path.Combine(folder, name), 48000, 16, 2, frames, (f, c) => Audio.Signal(f + offset, c, 16));
    }

    int[] Played()
    {
        int rate, bits, channels;
        return Audio.Read(Output, out rate, out bits, out channels);
    }

    [Fact]
    public void MarkInOutBoundTheItemAndTheNextItemFollowsWithoutAGap()
    {
        Player player = NewPlayer();
        int ends = 0;
        player.MediaReachedEnd += delegate { ends++; };
        // Marks 6000 and 30000 bound item a to its frames from 6000 up to 30000, 24000 frames in
        // all.
        Assert.True(player.Load(new PlayItem(new MediaURI(File("a.wav", 48000)), 6000, 30000)));
        var next = new PlayItem(new MediaURI(File("b.wav", 48000, 100000)));
        player.SetNextItem(next);
        player.Play();
        Assert.True(Audio.WaitFor(() => ends == 2 && player.Status == AudioUnitStatus.Stopped, 15));
        player.Dispose();
        // Item a from its mark-in to its mark-out, then item b in full.
        int[] played = Played();
        Assert.Equal(0, Audio.Find(played, 2, (f, c) => Audio.Signal(f, c, 16), 2, 6000, 24000));
        // Item b follows within one device half (4096 frames) of the end of item a.
        Assert.InRange(Audio.Find(played, 2, (f, c) => Audio.Signal(f, c, 16), 2, 100000, 48000), 24000, 24000 + 4096);
    }

    [Fact]
    public void SeekAndVolumeShapeWhatIsPlayed()
    {
        Player player = NewPlayer();
        Assert.True(player.Load(new PlayItem(new MediaURI(File("a.wav", 96000)))));
        bool seeked = false;
        player.Seeked += delegate { seeked = true; };
        // Seek takes a sample position; Seeked is raised once the seek is done.
        player.Seek((uint)12000);
        Assert.True(Audio.WaitFor(() => seeked));
        player.Volume = 0.5f;
        player.Play();
        Assert.True(Audio.WaitFor(() => Audio.Read(Output, out _, out _, out _).Length >= 2 * 24000));
        player.Stop(false);
        Assert.True(Audio.WaitFor(() => player.Status == AudioUnitStatus.Stopped));
        player.Dispose();
        int[] played = Played();
        for (int i = 0; i < 2 * 24000; i++)
            Assert.InRange(played[i] - Audio.Signal(12000 + i / 2, i % 2, 16) / 2, -1, 1);
    }

    [Fact]
    public void PauseHoldsThePlaceAndPlayGoesOnFromItStopEnds()
    {
        Player player = NewPlayer();
        Assert.True(player.Load(new PlayItem(new MediaURI(File("a.wav", 96000)))));
        player.Play();
        Assert.True(Audio.WaitFor(() => Audio.Read(Output, out _, out _, out _).Length >= 2 * 12000));
        player.Pause();
        Assert.True(Audio.WaitFor(() => player.Status == AudioUnitStatus.Paused));
        int paused = Played().Length;
        Thread.Sleep(300);
        // No frames are added while paused.
        Assert.Equal(paused, Played().Length);
        player.Play();
        Assert.True(Audio.WaitFor(() => Played().Length >= paused + 2 * 24000));
        player.Stop(false);
        Assert.True(Audio.WaitFor(() => player.Status == AudioUnitStatus.Stopped));
        int stopped = Played().Length;
        Thread.Sleep(300);
        Assert.Equal(stopped, Played().Length);
        player.Dispose();
        // The output before and after the pause forms one unbroken run from frame 0: paused / 2
        // frames before it plus at least 24000 after.
        Assert.Equal(0, Audio.Find(Played(), 2, (f, c) => Audio.Signal(f, c, 16), 2, 0, paused / 2 + 24000));
    }

    [Fact]
    public void ALoopedItemPlaysItsMarkedPartAgain()
    {
        Player player = NewPlayer();
        // The marked part is frames 0 up to 20000.
        Assert.True(player.Load(new PlayItem(new MediaURI(File("a.wav", 48000)), 0, 20000)));
        player.Loop = true;
        player.Play();
        // 45000 frames is more than two passes of 20000.
        Assert.True(Audio.WaitFor(() => Played().Length >= 2 * 45000, 15));
        player.Stop(false);
        player.Dispose();
        // The marked part, and the same part again within two device halves (4096 frames each) of its end.
        int[] played = Played();
        Assert.Equal(0, Audio.Find(played, 2, (f, c) => Audio.Signal(f, c, 16), 2, 0, 20000));
        // Drops the first pass of 20000 frames so the search below finds the second.
        int[] after = new int[played.Length - 2 * 20000];
        Array.Copy(played, 2 * 20000, after, 0, after.Length);
        Assert.InRange(Audio.Find(after, 2, (f, c) => Audio.Signal(f, c, 16), 2, 0, 20000), 0, 2 * 4096);
    }

    [Fact]
    public void LoopTurnedOnOnceTheNextItemIsBufferedPlaysTheItemAgain()
    {
        Player player = NewPlayer();
        Assert.True(player.Load(new PlayItem(new MediaURI(File("a.wav", 96000)))));
        player.SetNextItem(new PlayItem(new MediaURI(File("b.wav", 48000, 100000))));
        player.Play();
        Assert.True(Audio.WaitFor(() => player.HasNextItemLoaded));
        // Loop is turned on only after the next item is already buffered.
        player.Loop = true;
        Assert.True(Audio.WaitFor(() => Played().Length >= 2 * 140000, 15));
        player.Stop(false);
        player.Dispose();
        // Item a from its start again, within two device halves of where its first pass ends.
        int[] played = Played();
        // Item a has 96000 frames; the output from frame 90000 on covers the end of its first pass
        // and the start of its second.
        int[] after = new int[played.Length - 2 * 90000];
        Array.Copy(played, 2 * 90000, after, 0, after.Length);
        // The second pass may start after the 6000 frames left of the first (96000 - 90000) plus
        // up to two device halves.
        Assert.InRange(Audio.Find(after, 2, (f, c) => Audio.Signal(f, c, 16), 2, 0, 20000), 0, 6000 + 2 * 4096);
    }

    [Fact]
    public void AMarkOutMovedOnceTheNextItemIsBufferedPlaysTheItemOnToIt()
    {
        Player player = NewPlayer();
        int ends = 0;
        player.MediaReachedEnd += delegate { ends++; };
        var item = new PlayItem(new MediaURI(File("a.wav", 96000)), 0, 60000);
        Assert.True(player.Load(item));
        player.SetNextItem(new PlayItem(new MediaURI(File("b.wav", 48000, 100000))));
        player.Play();
        Assert.True(Audio.WaitFor(() => player.HasNextItemLoaded));
        // Moved from 60000 to 90000 while item b is already queued.
        item.MarkOutSamplePos = 90000;
        Assert.True(Audio.WaitFor(() => ends == 2 && player.Status == AudioUnitStatus.Stopped, 15));
        player.Dispose();
        // Item a with no skip on to its new mark-out (its frames repeat after 60000), then item b.
        int[] played = Played();
        // The first 59000 frames play without a break.
        Assert.Equal(0, Audio.Find(played, 2, (f, c) => Audio.Signal(f, c, 16), 2, 0, 59000));
        int b = Audio.Find(played, 2, (f, c) => Audio.Signal(f, c, 16), 2, 100000, 48000);
        // Item b starts near the new mark-out, from 1000 frames before frame 90000 up to one
        // device half after it.
        Assert.InRange(b, 89000, 90000 + 4096);
        int[] before = new int[2 * 30000];
        // The 30000 output frames just before item b.
        Array.Copy(played, 2 * (b - 30000), before, 0, before.Length);
        // Item a's frames from 60000 on appear within their first 5000 frames, so play went on
        // across the old mark-out.
        Assert.InRange(Audio.Find(before, 2, (f, c) => Audio.Signal(f, c, 16), 2, 60000, 25000), 0, 5000);
    }

    [Fact]
    public void CallsMadeWhileAnItemEndsDoNotEndThePlayer()
    {
        Player player = NewPlayer();
        Assert.True(player.Load(new PlayItem(new MediaURI(File("a.wav", 9600)))));
        // While the item's end cancels what is queued, Next is called over and over.
        int nexts = 0;
        // Started from inside the end event, so its Next calls overlap the item ending.
        var caller = new Thread(() => { for (; nexts < 20000; nexts++) player.Next(false); });
        player.MediaReachedEnd += delegate
        {
            caller.Start();
            // The end event is held until at least 2000 calls have gone through.
            Assert.True(SpinWait.SpinUntil(() => nexts >= 2000, 5000));
        };
        player.Play();
        // The calls must all finish and the player must still reach Stopped.
        Assert.True(Audio.WaitFor(() => !caller.IsAlive && player.Status == AudioUnitStatus.Stopped));
        player.Dispose();
    }

    [Fact]
    public void AStopCancelledByAnItemsEndDoesNotHoldBackTheNextStop()
    {
        Player player = NewPlayer();
        Assert.True(player.Load(new PlayItem(new MediaURI(File("a.wav", 9600)))));
        // Started from inside the end event, which then waits 300 ms, so this Stop overlaps the
        // item ending.
        var stopper = new Thread(() => player.Stop(false));
        player.MediaReachedEnd += delegate
        {
            stopper.Start();
            Thread.Sleep(300);
        };
        player.Play();
        Assert.True(Audio.WaitFor(() => !stopper.IsAlive && player.Status == AudioUnitStatus.Stopped));
        Assert.True(player.Load(new PlayItem(new MediaURI(File("b.wav", 96000)))));
        player.Play();
        player.Stop(false);
        // A later Stop must leave the status Stopped by the time it returns.
        Assert.Equal(AudioUnitStatus.Stopped, player.Status);
        player.Dispose();
    }

    [Fact]
    public void AStopAfterASeekOnAPausedItemLeavesThePlayerWaitingForItsNextLoad()
    {
        Player player = NewPlayer();
        string file = File("a.wav", 480000);
        // Five rounds of play, pause, seek and stop, with short sleeps between the steps.
        for (int pass = 0; pass < 5; pass++)
        {
            Assert.True(player.Load(new PlayItem(new MediaURI(file))));
            player.Play();
            Thread.Sleep(50);
            player.Pause();
            Thread.Sleep(30);
            player.Seek((uint)100000);
            Thread.Sleep(300);
            player.Stop(false);
            Assert.True(Audio.WaitFor(() => player.Status == AudioUnitStatus.Stopped));
        }
        // A load after those stops plays its item.
        int before = Played().Length;
        Assert.True(player.Load(new PlayItem(new MediaURI(file))));
        player.Play();
        // More than 24000 new frames show the last load played.
        Assert.True(Audio.WaitFor(() => Played().Length > before + 2 * 24000));
        player.Stop(false);
        player.Dispose();
    }

    [Fact]
    public void AWriterReleasedJustBeforeItWaitsOnAFullBufferIsReleased()
    {
        var buffer = new XStreams.CircularBuffer(8);
        // The 8-byte buffer is filled, then its writer is released before any writer waits.
        buffer.Write(new byte[8], 0, 8);
        buffer.ReleaseWriterThread();
        // This write finds the buffer full; it must return within 5 seconds instead of waiting for
        // a reader.
        var writer = new Thread(() => buffer.Write(new byte[4], 0, 4));
        writer.Start();
        Assert.True(writer.Join(5000));
    }
}
