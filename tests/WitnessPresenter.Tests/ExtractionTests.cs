/*
 * Checks the presenter's extraction of recorded programs into wav files with XML sidecars. Each
 * test adds programs through the schedule's data provider, opens a logged-on presenter and picks a
 * day on its calendar. It then drives the ExtractWitness dialog until its link shows the summary.
 * Extract's handler runs again and again while the dialog is open: the first call checks the
 * rebuild button's layout and starts the run, later calls pass the form to running, and once the
 * link is visible they take its text and close. Output lands in a subfolder of the server folder
 * named by the day formatted with the fa-IR culture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Syncfusion.Windows.Forms.Schedule;
using Witness.Common;
using Witness.WitnessPresenter;
using Xunit;

/// <summary>
/// Sharing the "Witness" collection runs these tests one after another against the one
/// WitnessServer.
/// </summary>
[Collection("Witness")]
public class ExtractionTests
{
    readonly WitnessServer server;

    public ExtractionTests(WitnessServer server)
    {
        this.server = server;
    }

    /// <summary>
    /// Stores a program named Morning on radio radioID, from start for the given seconds, and
    /// commits it at once so the presenter reads it.
    /// </summary>
    static void AddProgram(int radioID, DateTime start, int seconds)
    {
        var provider = new ServerScheduleDataProvider("localhost", radioID);
        var program = (DbScheduleAppointment)provider.NewScheduleAppointment();
        program.Subject = "Morning";
        program.StartTime = start;
        program.EndTime = start.AddSeconds(seconds);
        provider.AddItem(program);
        provider.CommitChanges();
    }

    /// <summary>
    /// Extracts the day's programs of the presenter's radio through its Extract menu, with running called while it
    /// runs; gives the closing text.
    /// </summary>
    static string Extract(WitnessPresentorUI presenter, DateTime day, Action<Form> running = null)
    {
        // The day selected on the calendar decides which day's programs the dialog extracts.
        Ui.Field<ScheduleControl>(presenter, "scheduleControl1").Calendar.CalenderGrid.SetSelectionRange(day, day);
        string result = null;
        bool started = false;
        using (Ui.Answer("ExtractWitness", form =>
        {
            var link = Ui.Find<LinkLabel>(form, "linkLabel1");
            // The flag makes only the first call start the run; later calls just watch it.
            if (!started)
            {
                started = true;
                // The group's panel fills the group, so its buttons lie on it.
                var rebuild = Ui.Find<Button>(form, "btnRebuild");
                // The rebuild button must lie wholly inside its parent's client area.
                Assert.True(rebuild.Parent.ClientRectangle.Contains(rebuild.Bounds), rebuild.Bounds + " on " + rebuild.Parent.Bounds);
                rebuild.PerformClick();
            }
            else if (link.Visible)
            {
                // A visible link means the run is over, and its text is the summary returned to
                // the caller.
                result = link.Text;
                form.Close();
            }
            else if (running != null)
                running(form);
        }))
            Ui.Field<ToolStripMenuItem>(presenter, "mnuRebuild").PerformClick();
        return result;
    }

    [Fact]
    public void ARecordedProgramIsExtractedToWavWithItsXmlAndAnUnrecordedOneIsRefused()
    {
        DateTime yesterday = DateTime.Today.AddDays(-1), tomorrow = DateTime.Today.AddDays(1);
        // Two-second programs on radio 1, one yesterday and one tomorrow.
        AddProgram(1, yesterday.AddHours(10), 2);
        AddProgram(1, tomorrow.AddHours(10), 2);
        WitnessPresentorUI presenter = PresenterTests.Open();
        // The presenter opens on radio 1, the radio the programs were added to.
        Assert.Equal(1, ((Radio)Ui.Field<ToolStripComboBox>(presenter, "cmbRadios").ComboBox.SelectedItem).ID);

        // The summary ends with the number of programs extracted: one.
        Assert.EndsWith("1", Extract(presenter, yesterday));
        string folder = Path.Combine(server.Folder, yesterday.ToString("yyyy-MM-dd", new Galrovel.Common.PersianCulture("fa-IR", true)));
        int rate, bits, channels;
        // The file name carries the radio id, the radio title, and the program's start and end
        // times.
        int[] samples = Audio.Read(Path.Combine(folder, "1-Radio 1-10-00-00~10-00-02.wav"), out rate, out bits, out channels);
        Assert.Equal(new[] { 44100, 16, 2 }, new[] { rate, bits, channels });
        // Two seconds of 44.1 kHz stereo: 2 × 44100 × 2 = 176400 samples.
        Assert.Equal(2 * 44100 * 2, samples.Length);
        Assert.InRange(samples.Max(), 8000, 8192);
        var xml = new XmlDocument();
        xml.Load(Path.Combine(folder, "1-Radio 1-10-00-00~10-00-02.xml"));
        // The sidecar records the file's duration and the program's subject.
        Assert.Equal("00:00:02", xml.SelectSingleNode("/Metadata/File/Duration").InnerText);
        Assert.Equal("Morning", xml.SelectSingleNode("/Metadata/Program/Name").InnerText);

        var messages = new List<string>();
        using (Ui.AnswerMessages(messages))
            Assert.Equal(".هيچ برنامه اي استخراج نشد", Extract(presenter, tomorrow));
        Assert.Equal(new[] { "ضبط شاهدي براي اين راديو وجود ندارد." }, messages);
        presenter.FindForm().Close();
    }

    [Fact]
    public void ACancelledProgramLeavesNeitherItsWavNorItsXmlAndTheOnesBeforeItStay()
    {
        DateTime day = DateTime.Today.AddDays(-2);
        AddProgram(1, day.AddHours(9), 2);
        // A twenty-minute program leaves time to cancel while its wav is still being written.
        AddProgram(1, day.AddHours(12), 20 * 60);
        WitnessPresentorUI presenter = PresenterTests.Open();
        string folder = Path.Combine(server.Folder, day.ToString("yyyy-MM-dd", new Galrovel.Common.PersianCulture("fa-IR", true)));
        string cancelled = Path.Combine(folder, "1-Radio 1-12-00-00~12-20-00");
        var messages = new List<string>();
        bool cancelling = false;
        using (Ui.AnswerMessages(messages))
            Assert.EndsWith("1", Extract(presenter, day, form =>
            {
                // Cancel is pressed only once, as soon as the long program's wav appears.
                if (!cancelling && File.Exists(cancelled + ".wav"))
                {
                    cancelling = true;
                    Ui.Find<Button>(form, "btnCancel").PerformClick();
                }
            }));
        Assert.Single(messages);
        // The two-second program finished before the cancel, so both its files remain. The
        // cancelled program leaves neither file.
        Assert.True(File.Exists(Path.Combine(folder, "1-Radio 1-09-00-00~09-00-02.wav")));
        Assert.True(File.Exists(Path.Combine(folder, "1-Radio 1-09-00-00~09-00-02.xml")));
        Assert.False(File.Exists(cancelled + ".wav"));
        Assert.False(File.Exists(cancelled + ".xml"));
        presenter.FindForm().Close();
    }
}
