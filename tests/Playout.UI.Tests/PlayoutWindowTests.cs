/*
 * Drives the Playout program's main window end to end. PlayoutWindow is a collection fixture: it
 * sends audio output to a temp folder, writes three 10-second waves and answers the modal login,
 * first with a wrong password and then the right one. After that it opens an APL playlist. The Ui
 * helpers answer modal dialogs from a polling WinForms timer and raise protected click handlers by
 * reflection. All tests share the one window, so each test that plays or changes items first calls
 * OpenFresh to start again from the same playlist.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DaldaRa;
using Playout.CommonComponents;
using Playout.Kernel;
using Playout.UI;
using Xunit;
using KernelPlayer = Playout.Kernel.Player;

/// <summary>The Playout program's window, logged in as Admin after one refused try, with an APL open.</summary>
public class PlayoutWindow : IDisposable
{
    public readonly string Folder = Audio.TempFolder();
    public readonly Main Main;
    /// <summary>
    /// The login window's message at its second showing, after the first password was refused.
    /// </summary>
    public string Refusal;

    public PlayoutWindow()
    {
        // The playback test later looks for the written output file in this folder.
        Environment.SetEnvironmentVariable("RADIO_AUDIO_OUT", Folder);
        // 10 s items: the window rebuilds its rows when an item starts (up to 1.5 s under Mono), and the current row's
        // times are read while its item still plays.
        string[] waves = Enumerable.Range(0, 3).Select(i => Audio.Write(Path.Combine(Folder, "w" + i + ".wav"), 48000, 16, 2, 480000,
            (f, c) => Audio.Signal(f + 100000 * i, c, 16))).ToArray();
        this.waves = waves;
        // Counts the login window's showings: the first is answered with "wrong", every later one
        // with "admin".
        int tries = 0;
        // The answering timer runs only while the window is built and the login completes, and is
        // disposed after that.
        using (Ui.Answer("LoginForm", login =>
        {
            if (tries == 1)
                Refusal = login.Controls["lblMessage"].Text;
            login.Controls["txtUserName"].Text = "Admin";
            login.Controls["txtPassword"].Text = tries++ == 0 ? "wrong" : "admin";
            ((Button)login.Controls["btnOK"]).PerformClick();
        }))
        {
            Main = new Main();
            Main.Show();
            // The main window shows the login itself; up to 20 seconds are allowed for a user to
            // be set.
            Assert.True(Audio.WaitFor(() => SyncKernel.Kernel.CurrentUser != null, 20));
        }
        OpenFresh();
    }

    readonly string[] waves;

    /// <summary>Opens a new APL playlist: three items on the first fader, one on the second, none played.</summary>
    public void OpenFresh()
    {
        // A new GUID-named file each time, so no test reopens a playlist another test has changed.
        Main.Open(Apl.Write(Path.Combine(Folder, Guid.NewGuid().ToString("N") + ".apl"), new UTF8Encoding(false), waves, new[] { waves[2] }));
    }

    public PlayItemUI[] Rows(int fader)
    {
        // Rows are the children of the control named "fader" plus the number; the cast throws if
        // any child is not a PlayItemUI.
        return Main.Controls.Find("fader" + fader, true)[0].Controls.Cast<PlayItemUI>().ToArray();
    }

    public PlayItemUI Row(int fader, PlayItemMode mode)
    {
        // Throws if no row on that fader is in the given mode.
        return Rows(fader).First(r => r.Mode == mode);
    }

    public void Dispose()
    {
        // The window is hidden rather than disposed when the collection ends.
        Main.Hide();
    }
}

static class Ui
{
    /// <summary>Answers each showing of a modal window of that name while the result is not disposed.</summary>
    public static IDisposable Answer(string name, Action<Form> answer)
    {
        // A WinForms timer ticks on the UI thread's message loop, which keeps running inside a
        // modal dialog's own loop.
        var timer = new Timer { Interval = 100 };
        timer.Tick += delegate
        {
            // Only a visible modal form with exactly this name is answered; the answer is called
            // on every tick while it shows, so it must close or accept the dialog.
            Form shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == name && f.Visible && f.Modal);
            if (shown != null)
                answer(shown);
        };
        timer.Start();
        // Disposing the returned timer stops the answering.
        return timer;
    }

    public static void Click(Control control)
    {
        // Raises Click through the protected OnClick, which also works for controls that have no
        // PerformClick.
        control.GetType().GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
    }

    public static T Find<T>(Control parent, string name) where T : Control
    {
        // Searches all descendants and takes the first match; it throws if there is none.
        return (T)parent.Controls.Find(name, true)[0];
    }
}

/// <summary>
/// Gives every test in the "Window" collection the same PlayoutWindow instance.
/// </summary>
[CollectionDefinition("Window")]
public class WindowCollection : ICollectionFixture<PlayoutWindow>
{
}

[Collection("Window")]
public class PlayoutWindowTests
{
    readonly PlayoutWindow window;

    public PlayoutWindowTests(PlayoutWindow window)
    {
        this.window = window;
    }

    static SoundDeskAdapter Adapter
    {
        // Reads the private static fader adapter from Player so tests can act as the fader
        // hardware.
        get { return (SoundDeskAdapter)typeof(KernelPlayer).GetField("faderAdapter", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
    }

    [Fact]
    public void AUserLogsInAfterARefusalAndTheFadersShowTheirRows()
    {
        Assert.Equal("Login refused.", window.Refusal);
        // Fader 0 shows its three items in order as current, next and queued; fader 1 shows its
        // single item as current.
        Assert.Equal(new[] { PlayItemMode.Current, PlayItemMode.Next, PlayItemMode.InQueue }, window.Rows(0).Select(r => r.Mode).ToArray());
        Assert.Equal(new[] { PlayItemMode.Current }, window.Rows(1).Select(r => r.Mode).ToArray());
        Assert.Equal("w1.wav", Path.GetFileName(window.Row(0, PlayItemMode.Next).Item.Path));

        // A playlist that isn't there is reported in the status bar, and the rows stay.
        window.Main.Open(Path.Combine(window.Folder, "missing.apl"));
        var status = (ToolStripStatusLabel)typeof(Main).GetField("status", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window.Main);
        Assert.Contains("missing.apl could not be opened: Apl file not found", status.Text);
        // The earlier playlist's three rows stay.
        Assert.Equal(3, window.Rows(0).Length);
    }

    [Fact]
    public void TheCurrentRowPlaysShowsItsTimesAndMetersPausesSeeksStopsAndMoves()
    {
        window.OpenFresh();
        Func<PlayItemUI> current = () => window.Row(0, PlayItemMode.Current);
        KernelPlayer fader = KernelPlayer.Players[0];
        Ui.Click(Ui.Find<Button>(current(), "btnPlayPause"));
        Assert.True(Audio.WaitFor(() => fader.IsPlaying));
        // Waits until the current row's elapsed time has passed 300 ms.
        Assert.True(Audio.WaitFor(() => Ui.Find<LanroTia.TimeViewer>(current(), "tmvPlayingElapsed").Duration > TimeSpan.FromMilliseconds(300)));
        Assert.True(Audio.WaitFor(() => fader.LeftMeter.GetRmsValue() > 0));
        var output = Path.Combine(window.Folder, "waveout-out.wav");
        // The audio output written under the fixture's folder must have grown past 100000 bytes.
        Assert.True(Audio.WaitFor(() => File.Exists(output) && new FileInfo(output).Length > 100000));

        // A second click on the same button pauses playback.
        Ui.Click(Ui.Find<Button>(current(), "btnPlayPause"));
        Assert.True(Audio.WaitFor(() => !fader.IsPlaying));
        // A click at three quarters of the paused item's bar moves it there.
        var bar = Ui.Find<LanroTia.ColorProgressBar>(current(), "cpbPlaying");
        // OnMouseClick is protected, so the click at three quarters of the bar's width is raised
        // through reflection.
        bar.GetType().GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bar,
            new object[] { new MouseEventArgs(MouseButtons.Left, 1, bar.Width * 3 / 4, 5, 0) });
        Assert.True(Audio.WaitFor(() => fader.GetPlayPosition() >= 60000));
        // Stop first; Next then makes item 1 current in both the kernel and the window.
        Ui.Click(Ui.Find<Button>(current(), "btnStop"));
        Ui.Click(Ui.Find<Button>(current(), "btnNext"));
        Assert.True(Audio.WaitFor(() => fader.CurrentItem.Index == 1 && window.Row(0, PlayItemMode.Current).Item.Index == 1));
        Ui.Click(Ui.Find<Button>(window.Row(0, PlayItemMode.Current), "btnPrevious"));
        Assert.True(Audio.WaitFor(() => fader.CurrentItem.Index == 0));
    }

    [Fact]
    public void AnItemIsRemovedAfterItsQuestionAndMadeCurrentOnlyWithTheFaderClosed()
    {
        window.OpenFresh();
        KernelPlayer fader = KernelPlayer.Players[0];
        int asked = 0;
        // The remove question is answered Yes and counted, so the test sees it was asked exactly
        // once.
        using (Ui.Answer("GalrovelDialog", dialog => { asked++; Ui.Click(Ui.Find<Button>(dialog, "btnYes")); }))
        {
            Ui.Click(Ui.Find<Button>(window.Row(0, PlayItemMode.InQueue), "btnRemove"));
            // Removing the queued row leaves 2 of the 3 items.
            Assert.True(Audio.WaitFor(() => fader.PlaylistCount == 2));
        }
        Assert.Equal(1, asked);

        // The adapter's debounce interval is set to 20 so the pin changes below take effect
        // quickly.
        Adapter.DebounceTimeInterval = 20;
        // Acts as the CD pin going high, which opens fader 0.
        Adapter.OnPinChanged(FaderOnPin.CD, true);
        Assert.True(Audio.WaitFor(() => fader.IsFaderOpen));
        // With the fader open, activating the next row only brings up a message, answered OK; the
        // current item stays 0.
        using (Ui.Answer("GalrovelDialog", dialog => { asked++; Ui.Click(Ui.Find<Button>(dialog, "btnOK")); }))
        {
            Ui.Click(Ui.Find<Button>(window.Row(0, PlayItemMode.Next), "btnActivate"));
            Assert.True(Audio.WaitFor(() => asked == 2));
        }
        Assert.Equal(0, fader.CurrentItem.Index);
        // The pin going low closes the fader again.
        Adapter.OnPinChanged(FaderOnPin.CD, false);
        Assert.True(Audio.WaitFor(() => !fader.IsFaderOpen));
        // With the fader closed, the same click makes item 1 current.
        Ui.Click(Ui.Find<Button>(window.Row(0, PlayItemMode.Next), "btnActivate"));
        Assert.True(Audio.WaitFor(() => fader.CurrentItem.Index == 1));
    }

    [Fact]
    public void ARowChangesItsItemsPlayInfoPreviewsItAndThePlaylistIsSaved()
    {
        window.OpenFresh();
        PlayItemUI next = window.Row(0, PlayItemMode.Next);
        // Clicking the toggle sets item 1's fader-close behaviour to JumpToNext in the kernel.
        Ui.Click(Ui.Find<LanroTia.TogglePicturebox>(next, "tglFaderCloseAction"));
        Assert.True(Audio.WaitFor(() => KernelPlayer.Players[0].GetPlayItems()[1].PlaybackInfo.FaderCloseBehavior == FaderCloseBehavior.JumpToNext));
        // Setting Checked raises the box's change handler, which updates the item.
        Ui.Find<CheckBox>(next, "chkContinuous").Checked = true;
        Assert.True(Audio.WaitFor(() => KernelPlayer.Players[0].GetPlayItems()[1].PlaybackInfo.Continuous));

        Ui.Click(Ui.Find<Button>(next, "btnPreview"));
        // The preview player is a direct child of the main window.
        var preview = (LanroTia.SmallPlayer)window.Main.Controls.Cast<Control>().First(c => c is LanroTia.SmallPlayer);
        Assert.True(Audio.WaitFor(() => preview.AudioPlayer != null && preview.AudioPlayer.Status == AudioUnitStatus.Playing));
        Assert.True(next.IsActiveInPreview);
        // Stopped so the preview does not keep playing into later tests.
        preview.Stop();

        string saved = Path.Combine(window.Folder, "saved.apl");
        // Saved and read back through AplHandler, so the checks see what was written to the file.
        Assert.True(window.Main.Save(saved));
        AplFaderPlayList playlist = AplHandler.OpenApl(saved).FaderPlayList[0];
        Assert.Equal(FaderCloseActionInAPL.JumpToNext, playlist.Items[1].FaderClose);
        Assert.True(playlist.Items[1].IsContinuous);
        // Item 0 is saved as current, since nothing has been played from this fresh playlist.
        Assert.Equal(ItemStatus.Current, playlist.Items[0].Status);
    }
}
