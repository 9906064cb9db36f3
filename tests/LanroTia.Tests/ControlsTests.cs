/*
 * Exercises the LanroTia controls without user input: protected handlers such as OnMouseClick,
 * OnClick and a timer's Tick are invoked through reflection, and private fields are read the same
 * way. The tests cover how TimeViewer formats and rounds durations, the marks and click behaviour
 * of ColorProgressBar, TogglePicturebox cycling, Led blinking, DatePicker in Persian mode,
 * ShapedContainer corner painting, and SmallPlayer writing a file to its output channel at the
 * chosen volume.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LanroTia;
using Xunit;

public class ControlsTests
{
    const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

    static void Click(Control control, int x)
    {
        // The event is raised at horizontal position x and vertical position 5, as a single left
        // click.
        control.GetType().GetMethod("OnMouseClick", Hidden).Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, 5, 0) });
    }

    [Fact]
    public void TimesAreShownInTheirFormatAndRounding()
    {
        // 1 h 2 min 3.456 s plus 7000 ticks, which is 0.7 ms, so truncation shows .456 and
        // rounding shows .457.
        var viewer = new TimeViewer { TimeFormat = TimeFormats.Millisecond, Duration = new TimeSpan(0, 1, 2, 3, 456) + TimeSpan.FromTicks(7000) };
        Assert.Equal("01:02:03.456", viewer.Text);
        viewer.RoundingMode = RoundingMode.Round;
        Assert.Equal("01:02:03.457", viewer.Text);
        viewer.TimeFormat = TimeFormats.Second;
        viewer.Duration = TimeSpan.FromSeconds(59.6);
        // Rounding carries 59.6 s up to a whole minute.
        Assert.Equal("00:01:00", viewer.Text);
        viewer.RoundingMode = RoundingMode.Truncate;
        Assert.Equal("00:00:59", viewer.Text);
        viewer.Duration = TimeSpan.FromSeconds(-5);
        Assert.Equal("-00:00:05", viewer.Text);
        viewer.Duration = TimeSpan.FromHours(30);
        // Hours beyond 24 stay in the hour field rather than becoming days.
        Assert.Equal("30:00:00", viewer.Text);
    }

    [Fact]
    public void TheBarKeepsItsMarksAndAClickSetsOrAsksForTheValueUnderIt()
    {
        var bar = new ColorProgressBar { Size = new Size(220, 20), XOffset = 10, MinValue = 0, MaxValue = 1000 };
        bar.SetMark(200, MarkType.Start);
        bar.SetMark(800, MarkType.End);
        Assert.Equal(200u, bar.GetMarkPos(MarkType.Start));
        Assert.Equal(800u, bar.GetMarkPos(MarkType.End));
        // SetMark takes only the Start and End kinds here; Minor is refused.
        Assert.Throws<ArgumentException>(() => bar.SetMark(5, MarkType.Minor));

        Click(bar, 60);
        // Before AllowUserClick is set, a click leaves the value alone.
        Assert.Equal(0u, bar.Value);
        bar.AllowUserClick = true;
        Click(bar, 60);
        // The results fit a track of 220 - 2 × 10 = 200 pixels starting at x = 10: (60 - 10) / 200
        // × 1000 = 250.
        Assert.Equal(250u, bar.Value);
        Click(bar, 500);
        // A click past the end of the track is clamped to the maximum.
        Assert.Equal(1000u, bar.Value);

        uint requested = 0;
        bar.UserClickGeneratesRequest = true;
        bar.ValueChangeRequested += (s, e) => requested = e.RequestedValue;
        Click(bar, 160);
        Assert.Equal(750u, requested);
        // With UserClickGeneratesRequest set, the click at 160 asks for (160 - 10) / 200 × 1000 =
        // 750 but leaves the value at 1000.
        Assert.Equal(1000u, bar.Value);
        // While clicks are not allowed, a click asks for nothing.
        bar.AllowUserClick = false;
        Click(bar, 60);
        Assert.Equal(750u, requested);
    }

    [Fact]
    public void AToggleCyclesItsImagesOnClickWhenAllowed()
    {
        var toggle = new TogglePicturebox { ToolTips = new[] { "a", "b", "c" } };
        for (int i = 0; i < 3; i++)
            toggle.Images.Add(new Bitmap(4, 4));
        int changes = 0;
        toggle.SelectedIndexChanged += delegate { changes++; };
        toggle.SelectedIndex = 1;
        // Setting the index shows the image at that index.
        Assert.Same(toggle.Images[1], toggle.Image);
        toggle.GetType().GetMethod("OnClick", Hidden).Invoke(toggle, new object[] { EventArgs.Empty });
        Assert.Equal(2, toggle.SelectedIndex);
        toggle.GetType().GetMethod("OnClick", Hidden).Invoke(toggle, new object[] { EventArgs.Empty });
        // A click moves to the next image and wraps from the last to the first.
        Assert.Equal(0, toggle.SelectedIndex);
        // Three changes: the assignment and two clicks.
        Assert.Equal(3, changes);
        toggle.AllowUserClick = false;
        toggle.GetType().GetMethod("OnClick", Hidden).Invoke(toggle, new object[] { EventArgs.Empty });
        Assert.Equal(0, toggle.SelectedIndex);
        // With three images, 3 is past the last valid index.
        Assert.Throws<ArgumentOutOfRangeException>(() => toggle.SelectedIndex = 3);
    }

    [Fact]
    public void ALitLedBlinksAndAnOffOneDoesNot()
    {
        var led = new Led { Status = LedStatus.Red, BlinkDuration = 20 };
        MethodInfo tick = typeof(Led).GetMethod("timer1_Tick", Hidden);
        FieldInfo off = typeof(Led).GetField("blinkIsOff", Hidden);
        led.Blink = true;
        // Turning on Blink starts the control's timer.
        Assert.True(((System.Windows.Forms.Timer)typeof(Led).GetField("timer1", Hidden).GetValue(led)).Enabled);
        Image lit = led.Icon;
        tick.Invoke(led, new object[] { null, EventArgs.Empty });
        Assert.True((bool)off.GetValue(led));
        // Each tick toggles blinkIsOff and changes the icon shown.
        Assert.NotSame(lit, led.Icon);
        tick.Invoke(led, new object[] { null, EventArgs.Empty });
        Assert.False((bool)off.GetValue(led));
        led.Status = LedStatus.Off;
        tick.Invoke(led, new object[] { null, EventArgs.Empty });
        // While the status is Off, a tick leaves blinkIsOff false.
        Assert.False((bool)off.GetValue(led));
    }

    [Fact]
    public void ThePersianPickerShowsAndTakesSolarDates()
    {
        var picker = new DatePicker { CultureMode = DatePicker.DatePickerCulture.Persian };
        picker.Value = new DateTime(2024, 3, 20);
        Control persian = picker.Controls[0];
        Assert.IsType<GSD.Windows.Controls.PersianDatePicker>(persian);
        // The Persian control's children are the day, month and year fields, in that order.
        NumericUpDown day = (NumericUpDown)persian.Controls[0], month = (NumericUpDown)persian.Controls[1], year = (NumericUpDown)persian.Controls[2];
        Assert.Equal(new decimal[] { 1403, 1, 1 }, new[] { year.Value, month.Value, day.Value });
        month.Value = 12;
        day.Value = 30;
        // Changing a field writes the converted Gregorian date back into Value at once.
        Assert.Equal(new DateTime(2025, 3, 20), picker.Value);
        year.Value = 1404;
        Assert.Equal(new DateTime(2026, 3, 20), picker.Value);
        picker.CultureMode = DatePicker.DatePickerCulture.Other;
        // Switching back to the other culture mode keeps the date.
        Assert.Equal(new DateTime(2026, 3, 20), picker.Value.Date);
    }

    [Fact]
    public void AnAntiAliasedShapeShowsWhatIsBehindItsCornersOnEveryPaint()
    {
        using (var form = new Form { BackColor = Color.Red, ClientSize = new Size(200, 100) })
        {
            // The shape is blue inside a padding of 20 on a red form, and VerboseAntiAliase is
            // set.
            var shape = new ShapedContainer { Bounds = new Rectangle(20, 20, 100, 50), ShapePadding = new Padding(20), VerboseAntiAliase = true, BackColor = Color.Blue };
            form.Controls.Add(shape);
            form.Show();
            // Drawing twice checks that later paints still show the parent behind the corners.
            for (int paint = 0; paint < 2; paint++)
                using (var shot = new Bitmap(shape.Width, shape.Height))
                {
                    shape.DrawToBitmap(shot, new Rectangle(0, 0, shape.Width, shape.Height));
                    // The corner pixel outside the shape shows the red form behind it, and the
                    // centre pixel shows the shape's blue.
                    Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(1, 1).ToArgb());
                    Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(50, 25).ToArgb());
                }
        }
    }

    [Fact]
    public void TheSmallPlayerPlaysAFileOnTheChannelItIsGiven()
    {
        string folder = Path.Combine(Path.GetTempPath(), "lanrotia-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        // The test expects playback to write waveout-out.wav into this folder.
        Environment.SetEnvironmentVariable("RADIO_AUDIO_OUT", folder);
        string file = Path.Combine(folder, "in.wav");
        // One second of 48 kHz 16-bit stereo is 48000 × 4 bytes, filled with a sawtooth running
        // from -10000 up toward 10000.
        byte[] data = new byte[48000 * 4];
        for (int i = 0; i < data.Length; i += 2)
            BitConverter.GetBytes((short)(i % 20000 - 10000)).CopyTo(data, i);
        using (var w = new BinaryWriter(File.Create(file)))
        {
            // A minimal 44-byte PCM header: the RIFF size is 36 plus the data length, the fmt
            // chunk is 16 bytes, and the format tag is 1.
            w.Write("RIFF".ToCharArray()); w.Write(36 + data.Length); w.Write("WAVEfmt ".ToCharArray()); w.Write(16); w.Write((short)1);
            // 2 channels at 48000 Hz give a byte rate of 192000 and a block size of 4 bytes of 16
            // bits each.
            w.Write((short)2); w.Write(48000); w.Write(192000); w.Write((short)4); w.Write((short)16); w.Write("data".ToCharArray()); w.Write(data.Length); w.Write(data);
        }
        using (var form = new Form())
        {
            var player = new SmallPlayer();
            form.Controls.Add(player);
            form.Show();
            player.Channel = DaldaRa.WMPlayer.GetOutputChannels(false)[0];
            // The volume, moved before anything was opened, is taken by the file opened.
            ((NumericUpDown)typeof(LanroTia.Player).GetField("numVolum", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(player)).Value = 50;
            Assert.True(player.Open(file));
            player.Play();
            string output = Path.Combine(folder, "waveout-out.wav");
            DateTime end = DateTime.Now.AddSeconds(10);
            // Windows messages are pumped while waiting until the output holds its 44-byte header
            // plus 96000 bytes, half a second, or until 10 s have passed.
            while (DateTime.Now < end && (!File.Exists(output) || new FileInfo(output).Length < 44 + 96000))
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            byte[] played = File.ReadAllBytes(output);
            Assert.True(played.Length >= 44 + 96000);
            for (int i = 0; i < 96000; i += 2)
                Assert.InRange(BitConverter.ToInt16(played, 44 + i) - BitConverter.ToInt16(data, i) / 2, -1, 1);
            player.Stop();
        }
    }
}
