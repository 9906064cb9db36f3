/*
 * Runs the playout kernel's two faders against real output devices and checks what they play.
 * BroadcastKernel, created once for the Kernel collection, makes three two-second WAVs from one
 * signal at different offsets, initializes the players on the first waveOut and DirectSound
 * channels, and starts broadcast. Because output goes to waveout-out.wav in its folder, each test
 * counts the samples captured before it plays, slices off the new ones and uses Audio.Find to
 * locate which file, and which frames of it, were played. Other tests load APL files, edit them
 * and drive the transport.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DaldaRa;
using Playout.Kernel;
using Xunit;
using KernelPlayer = Playout.Kernel.Player;

/// <summary>The kernel's two players, on the stand-in waveOut and DirectSound devices, in broadcast mode.</summary>
public class BroadcastKernel : IDisposable
{
    /// <summary>
    /// Holds the test WAVs, the APL files and the captured output.
    /// </summary>
    public readonly string Folder = Audio.TempFolder();
    public readonly string A, B, C;
    readonly Form owner = new Form();

    public BroadcastKernel()
    {
        // Each run starts as the kernel's first start, without the settings an earlier run saved beside it.
        File.Delete(Path.Combine(Path.GetDirectoryName(typeof(SyncKernel).Assembly.Location), "Settings.bin"));
        // Set before the players are initialized, so their output is captured in Folder.
        Environment.SetEnvironmentVariable("RADIO_AUDIO_OUT", Folder);
        // Reading Handle creates the form's window without showing it, giving the players a live
        // owner.
        IntPtr handle = owner.Handle;
        // Offsets 0, 100000 and 200000 into one signal make each file's frames distinct: frame f
        // of b is signal frame f + 100000.
        A = Wave("a.wav", 0);
        B = Wave("b.wav", 100000);
        C = Wave("c.wav", 200000);
        Assert.True(KernelPlayer.InitializePlayers(owner, null, WMPlayer.GetOutputChannels(false)[0], DirectSoundPlayer.GetOutputChannels(false)[0]));
        Assert.True(SyncKernel.Kernel.StartBroadcast());
    }

    public string Output { get { return Path.Combine(Folder, "waveout-out.wav"); } }

    public int[] Played()
    {
        // Samples captured so far, or none before anything has played.
        return File.Exists(Output) ? Audio.Read(Output, out _, out _, out _) : new int[0];
    }

    public string Wave(string name, int offset)
    {
        // 48 kHz, 16-bit stereo, 96000 frames (two seconds), sample values taken from the signal
        // at frame plus offset.
        return Audio.Write(Path.Combine(Folder, name), 48000, 16, 2, 96000, (f, c) => Audio.Signal(f + offset, c, 16));
    }

    public void Dispose()
    {
        owner.Dispose();
    }
}

/// <summary>
/// xUnit creates the fixture once for all classes in the Kernel collection and runs them one after
/// another, so they share its players.
/// </summary>
[CollectionDefinition("Kernel")]
public class KernelCollection : ICollectionFixture<BroadcastKernel>
{
}

[Collection("Kernel")]
public class KernelPlaybackTests
{
    readonly BroadcastKernel kernel;
    readonly string a, b, c;

    public KernelPlaybackTests(BroadcastKernel kernel)
    {
        this.kernel = kernel;
        a = kernel.A;
        b = kernel.B;
        c = kernel.C;
    }

    static string[] Paths()
    {
        // File names of the first fader's items, in playlist order.
        return Array.ConvertAll(KernelPlayer.Players[0].GetPlayItems(), i => Path.GetFileName(i.Path));
    }

    [Fact]
    public void AnAplIsLoadedIntoTheFadersPlayedAndItsStatusWrittenBack()
    {
        // The first fader gets a and b, the second gets c.
        string apl = Apl.Write(Path.Combine(kernel.Folder, "list.apl"), new UTF8Encoding(false), new[] { a, b }, new[] { c });
        Assert.True(KernelPlayer.LoadApl(apl));
        Assert.Equal(new[] { "a.wav", "b.wav" }, Paths());
        Assert.Equal(1, KernelPlayer.Players[1].PlaylistCount);
        // Samples captured before this play, so the comparison only looks at new output.
        int before = kernel.Played().Length;
        Assert.True(SyncKernel.Kernel.Play(0));
        // 2 * 30000 samples is 30000 stereo frames.
        Assert.True(Audio.WaitFor(() => kernel.Played().Length >= before + 2 * 30000));
        int[] played = kernel.Played();
        int[] fresh = new int[played.Length - before];
        Array.Copy(played, before, fresh, 0, fresh.Length);
        // Searches the new output for 20000 frames of a's signal from its start.
        Assert.NotEqual(-1, Audio.Find(fresh, 2, (f, ch) => Audio.Signal(f, ch, 16), 2, 0, 20000, 8));
        SyncKernel.Kernel.Pause(0);

        // Reopening the file shows the status the kernel wrote back: the first item Current and
        // the second Next.
        AplFaderPlayList fader = AplHandler.OpenApl(apl).FaderPlayList[0];
        Assert.Equal(ItemStatus.Current, fader.Items[0].Status);
        Assert.Equal(ItemStatus.Next, fader.Items[1].Status);
    }

    [Fact]
    public void APlaylistIsSavedToANewFileThatTakesTheStatusAndLosesAnItemInItsOwnEncoding()
    {
        // A file name outside ASCII, copied from a, to check that paths survive the encoding.
        string persian = Path.Combine(kernel.Folder, "\u062E\u0628\u0631.wav");
        File.Copy(a, persian, true);
        // Windows code page 1256 for the APL text.
        Encoding ansi = Encoding.GetEncoding(1256);
        Assert.True(KernelPlayer.LoadApl(Apl.Write(Path.Combine(kernel.Folder, "ansi.apl"), ansi, new[] { persian, b })));
        Assert.Equal(new[] { Path.GetFileName(persian), "b.wav" }, Paths());

        string saved = Path.Combine(kernel.Folder, "saved.apl");
        Assert.True(KernelPlayer.SavePlaylist(saved));
        AplFaderPlayList fader = AplHandler.OpenApl(saved).FaderPlayList[0];
        Assert.Equal(persian, fader.Items[0].FilePath);
        Assert.Equal(ItemStatus.Current, fader.Items[0].Status);
        // An item without a mark-out is saved as the APL's 0, so it plays whole when opened again.
        Assert.Equal(TimeSpan.Zero, fader.Items[1].MarkOut);

        // Rewrites the saved file from UTF-8 into code page 1256, so RemoveItem has to write it
        // back in that encoding.
        File.WriteAllText(saved, File.ReadAllText(saved, Encoding.UTF8), ansi);
        fader = AplHandler.OpenApl(saved).FaderPlayList[0];
        fader.RemoveItem(1);
        Assert.Equal(persian, AplHandler.OpenApl(saved).FaderPlayList[0].Items[0].FilePath);
        Assert.Equal(1, AplHandler.OpenApl(saved).FaderPlayList[0].Items.Count);
        // The path must still decode under code page 1256 after the removal.
        Assert.Contains(persian, ansi.GetString(File.ReadAllBytes(saved)));
    }

    [Fact]
    public void ContinuousItemsFollowEachOtherAndEachPlaysWhole()
    {
        string apl = Apl.Write(Path.Combine(kernel.Folder, "continuous.apl"), new UTF8Encoding(false), new[] { a, b, c });
        // gtState=1 marks every item continuous.
        File.WriteAllText(apl, File.ReadAllText(apl).Replace("gtState=0", "gtState=1"));
        Assert.True(KernelPlayer.LoadApl(apl));
        KernelPlayer fader = KernelPlayer.Players[0];
        int before = kernel.Played().Length;
        Assert.True(SyncKernel.Kernel.Play(0));
        // Waits until the third item is current and three files' worth of output, 2 * 3 * 96000
        // samples, is captured.
        Assert.True(Audio.WaitFor(() => fader.CurrentItem.Index == 2 && kernel.Played().Length >= before + 2 * 3 * 96000, 20));
        int[] played = kernel.Played();
        int[] fresh = new int[played.Length - before];
        Array.Copy(played, before, fresh, 0, fresh.Length);
        foreach (int offset in new[] { 0, 100000, 200000 })
            Assert.NotEqual(-1, Audio.Find(fresh, 2, (f, ch) => Audio.Signal(f, ch, 16), 2, offset, 96000, 8));
        SyncKernel.Kernel.Stop(0);
    }

    /// <summary>Plays a list of a and a continuous b with the marks given (seconds, 0 for none) and what it played.</summary>
    int[] PlayMarked(double aIn, double aOut, double bIn, double bOut)
    {
        // A new file name for each call, so APL files from earlier calls are never reused.
        string apl = Apl.Write(Path.Combine(kernel.Folder, Guid.NewGuid().ToString("N") + ".apl"), new UTF8Encoding(false), new[] { a, b });
        var items = AplHandler.OpenApl(apl).FaderPlayList[0].Items;
        items[0].MarkIn = TimeSpan.FromSeconds(aIn);
        items[0].MarkOut = TimeSpan.FromSeconds(aOut);
        items[1].MarkIn = TimeSpan.FromSeconds(bIn);
        items[1].MarkOut = TimeSpan.FromSeconds(bOut);
        items[1].IsContinuous = true;
        // LoadApl reads the file after the setters above, so the marks reach the kernel through
        // it.
        Assert.True(KernelPlayer.LoadApl(apl));
        KernelPlayer fader = KernelPlayer.Players[0];
        int before = kernel.Played().Length;
        Assert.True(SyncKernel.Kernel.Play(0));
        // Playback is over once nothing is current, or b is current and has stopped.
        Assert.True(Audio.WaitFor(() => (fader.CurrentItem == null || fader.CurrentItem.Index == 1) && !fader.IsPlaying, 20));
        SyncKernel.Kernel.Stop(0);
        int[] played = kernel.Played();
        int[] fresh = new int[played.Length - before];
        Array.Copy(played, before, fresh, 0, fresh.Length);
        return fresh;
    }

    [Fact]
    public void AContinuousNextItemPlaysFromItsMarkInToItsMarkOut()
    {
        // At 48 kHz the marks 0.5 s and 1.0 s are frames 24000 and 48000, so a plays 24000 frames.
        // b must start exactly 24000 frames after a's found start, at its own frame 24000 (signal
        // 124000), and stop at 1.5 s, frame 72000, so signal 172000 must be missing.
        int[] played = PlayMarked(0.5, 1.0, 0.5, 1.5);
        // b follows a at once, from its mark-in.
        int aAt = Audio.Find(played, 2, (f, ch) => Audio.Signal(f, ch, 16), 2, 24000, 24000, 8);
        Assert.NotEqual(-1, aAt);
        Assert.Equal(aAt + 24000, Audio.Find(played, 2, (f, ch) => Audio.Signal(f, ch, 16), 2, 100000 + 24000, 47000, 8));
        Assert.Equal(-1, Audio.Find(played, 2, (f, ch) => Audio.Signal(f, ch, 16), 2, 100000 + 72000, 1000, 8));
    }

    [Fact]
    public void AContinuousNextItemPlaysAfterAnItemWithAMarkIn()
    {
        int[] played = PlayMarked(1.5, 0, 0, 0);
        // a starts at 1.5 s, frame 72000, and plays its last 24000 frames; b then plays whole,
        // 95000 of its 96000 frames.
        Assert.NotEqual(-1, Audio.Find(played, 2, (f, ch) => Audio.Signal(f, ch, 16), 2, 72000, 24000, 8));
        Assert.NotEqual(-1, Audio.Find(played, 2, (f, ch) => Audio.Signal(f, ch, 16), 2, 100000, 95000, 8));
    }

    [Fact]
    public void TheTransportMovesThroughTheFadersPlaylist()
    {
        Assert.True(KernelPlayer.LoadApl(Apl.Write(Path.Combine(kernel.Folder, "moves.apl"), new UTF8Encoding(false), new[] { a, b, c })));
        // The second fader has no playlist in the file, so no current item to play.
        Assert.False(SyncKernel.Kernel.Play(1));
        KernelPlayer fader = KernelPlayer.Players[0];
        Assert.Equal(0, fader.CurrentItem.Index);
        Assert.True(SyncKernel.Kernel.Play(0));
        Assert.True(Audio.WaitFor(() => fader.IsPlaying));
        Assert.True(SyncKernel.Kernel.Pause(0));
        Assert.True(Audio.WaitFor(() => !fader.IsPlaying));
        Assert.True(SyncKernel.Kernel.Next(0));
        Assert.Equal(1, fader.CurrentItem.Index);
        Assert.True(SyncKernel.Kernel.Previous(0));
        Assert.Equal(0, fader.CurrentItem.Index);
        SyncKernel.Kernel.SetIndexAsCurrent(0, 2);
        Assert.True(Audio.WaitFor(() => fader.CurrentItem.Index == 2));
        Assert.True(SyncKernel.Kernel.Seek(0, 1000));
        // 1000 ms at 48 kHz is frame 48000.
        Assert.True(Audio.WaitFor(() => fader.GetPlayPosition() == 48000));
        SyncKernel.Kernel.Stop(0);
        Assert.False(fader.IsPlaying);
    }

    [Fact]
    public void ThePlaylistTakesInsertsMovesRemovalsAndIsCleared()
    {
        Assert.True(KernelPlayer.LoadApl(Apl.Write(Path.Combine(kernel.Folder, "edit.apl"), new UTF8Encoding(false), new[] { a, b })));
        // Inserts c at index 1 of the first fader with fresh playback info.
        SyncKernel.Kernel.InsertPlayItems(0, new[] { c }, 1, new[] { SoundPlaybackInfo.CreateNew() });
        Assert.Equal(new[] { "a.wav", "c.wav", "b.wav" }, Paths());
        // Moves the item at 2 back to 1.
        SyncKernel.Kernel.ReorderPlayItem(0, 2, 1);
        Assert.Equal(new[] { "a.wav", "b.wav", "c.wav" }, Paths());
        SyncKernel.Kernel.RemovePlayItems(0, 1, 1);
        Assert.Equal(new[] { "a.wav", "c.wav" }, Paths());
        // Indexes are renumbered from 0 after the removal.
        Assert.Equal(new[] { 0, 1 }, Array.ConvertAll(KernelPlayer.Players[0].GetPlayItems(), i => i.Index));
        SyncKernel.Kernel.ClearPlaylist(false);
        Assert.Equal(0, KernelPlayer.Players[0].PlaylistCount);
    }
}
