/*
 * Plays through the presenter's continuous-play window twice: first the default choice, then radio
 * 2 from two o'clock yesterday. It checks that the meters were on and the clock was laid out, and
 * that sound reached the output file. The handler runs repeatedly on the ContinuousPlayUI form and
 * tells its state from which button is enabled, with since marking when the current play began.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Witness.WitnessPresenter;
using Xunit;

[Collection("Witness")]
public class ListeningTests
{
    readonly WitnessServer server;

    public ListeningTests(WitnessServer server)
    {
        this.server = server;
    }

    [Fact]
    public void TheRadioIsHeardLiveAndFromAPastTimeWithItsMeters()
    {
        WitnessPresentorUI presenter = PresenterTests.Open();
        int step = 0;
        // MaxValue means no play is under way.
        DateTime since = DateTime.MaxValue;
        bool metersOn = false, clockShown = false;
        using (Ui.Answer("ContinuousPlayUI", form =>
        {
            var start = Ui.Find<Button>(form, "btnStart");
            var stop = Ui.Find<Button>(form, "btnStop");
            // Play has just begun: note the time and whether both meters are on.
            if (stop.Enabled && since == DateTime.MaxValue)
            {
                since = DateTime.Now;
                metersOn = Ui.Find<DaldaRa.Meter>(form, "lMeter").Enabled && Ui.Find<DaldaRa.Meter>(form, "rMeter").Enabled;
            }
            else if (stop.Enabled && DateTime.Now - since > TimeSpan.FromSeconds(1.5))
            {
                // After 1.5 seconds of play the clock label is checked, then play is stopped.
                Label date = Ui.Find<Label>(form, "lblDate");
                // The date wraps in its width and keeps clear of the meters, within its group.
                clockShown = date.Text.Contains(":") && date.Bottom <= date.Parent.ClientSize.Height && date.Height >= date.PreferredHeight
                    && !date.Bounds.IntersectsWith(Ui.Find<DaldaRa.Meter>(form, "lMeter").Bounds) && !date.Bounds.IntersectsWith(Ui.Find<DaldaRa.Meter>(form, "rMeter").Bounds);
                stop.PerformClick();
            }
            else if (start.Enabled && since != DateTime.MaxValue)
            {
                since = DateTime.MaxValue;
                // step counts finished plays. After the second, the window closes.
                if (step++ == 1)
                {
                    form.Close();
                    return;
                }
                // Then the second radio from a past time.
                Ui.Find<RadioButton>(form, "rdoContinuous").Checked = true;
                Ui.Find<ComboBox>(form, "cmbRadio").SelectedValue = 2;
                // Continuous play of radio 2, starting yesterday at two o'clock.
                Ui.Find<DateTimePicker>(form, "dpkStartDate").Value = DateTime.Today.AddDays(-1).AddHours(2);
                start.PerformClick();
            }
        }))
            Ui.Field<ToolStripMenuItem>(presenter, "mnuContinuous").PerformClick();
        presenter.FindForm().Close();

        Assert.Equal(2, step);
        Assert.True(metersOn, "meters");
        Assert.True(clockShown, "clock");
        int rate, bits, channels;
        // The server fixture writes the played sound to this file.
        int[] played = Audio.Read(Path.Combine(server.Folder, "directsound-out.wav"), out rate, out bits, out channels);
        Assert.Equal(48000, rate);
        // More than two seconds of samples across the channels.
        Assert.True(played.Length > 2 * rate * channels, "length " + played.Length);
        Assert.True(played.Max() > 0, "silent");
    }
}
