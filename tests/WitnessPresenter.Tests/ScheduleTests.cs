/*
 * Drives the presenter's schedule control through its day view context menu and the appointment
 * editor, then reads the day's programs back from the server with a fresh
 * ServerScheduleDataProvider. A third test uses the provider directly to check which days a query
 * loads, how edits mark it dirty, and how many saves and deletions each commit reports. All three
 * tests share the Witness collection fixture, so they run against one local server and its stored
 * data. They use days 10, 20 and 30 ahead of today so their programs do not meet.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Schedule;
using Syncfusion.Windows.Forms.Schedule;
using Witness.Common;
using Witness.WitnessPresenter;
using Xunit;

[Collection("Witness")]
public class ScheduleTests
{
    /// <summary>
    /// A new provider is built on every call, so the result shows what was committed to the server
    /// and not the presenter's in-memory copy.
    /// </summary>
    static IScheduleAppointment[] OnServer(int radioID, DateTime day)
    {
        return new ServerScheduleDataProvider("localhost", radioID).GetScheduleForDay(day).Cast<IScheduleAppointment>().ToArray();
    }

    static void Edit(ListView dayView, string item, string subject, DateTime start, DateTime end)
    {
        // The answer is registered before the menu click because the click opens the
        // AppointmentEditor. The handler fills the subject and times and presses OK, and disposing
        // the registration after the click stops it answering any later editor.
        using (Ui.Answer("AppointmentEditor", editor =>
        {
            Ui.Find<TextBox>(editor, "txtSubject").Text = subject;
            Ui.Find<DateTimePicker>(editor, "dtpStart").Value = start;
            Ui.Find<DateTimePicker>(editor, "dtpEnd").Value = end;
            Ui.Find<Button>(editor, "btnOK").PerformClick();
        }))
            dayView.ContextMenuStrip.Items[item].PerformClick();
    }

    [Fact]
    public void TheDaysProgramsAreAddedEditedDeletedAndSavedToTheServer()
    {
        WitnessPresentorUI presenter = PresenterTests.Open();
        var schedule = Ui.Field<ScheduleControl>(presenter, "scheduleControl1");
        var save = Ui.Field<ToolStripMenuItem>(presenter, "mnuSave");
        var dayView = Ui.Find<ListView>(schedule, "dayView");
        // The radio ID is taken from the item selected in the presenter's radio combo, so the
        // server query reads the radio whose schedule the control shows.
        int radioID = ((Radio)Ui.Field<ToolStripComboBox>(presenter, "cmbRadios").ComboBox.SelectedItem).ID;
        DateTime day = DateTime.Today.AddDays(10);
        // Selecting the day in the calendar grid makes the day view show it, so the new program
        // lands on that day and becomes Items[0].
        schedule.Calendar.CalenderGrid.SetSelectionRange(day, day);

        Edit(dayView, "mnuNew", "News", day.AddHours(8), day.AddHours(8.5));
        Assert.True(save.Enabled);
        save.PerformClick();
        Assert.False(save.Enabled);
        IScheduleAppointment saved = OnServer(radioID, day).Single();
        Assert.Equal("News", saved.Subject);
        Assert.Equal(day.AddHours(8), saved.StartTime);
        // A positive UniqueID shows the server gave the program an identity on save. The edit
        // below must keep the same ID, which proves it updated the row rather than inserting a new
        // one.
        Assert.True(saved.UniqueID > 0);

        // The edit and delete commands act on the selected item, so it is selected before each
        // menu click.
        dayView.Items[0].Selected = true;
        Edit(dayView, "mnuEdit", "Morning news", day.AddHours(8), day.AddHours(9));
        Assert.True(save.Enabled);
        save.PerformClick();
        Assert.Equal("Morning news", OnServer(radioID, day).Single().Subject);
        Assert.Equal(saved.UniqueID, OnServer(radioID, day).Single().UniqueID);

        dayView.Items[0].Selected = true;
        dayView.ContextMenuStrip.Items["mnuDelete"].PerformClick();
        // Delete removes the item from the view at once, but the server loses it only when the
        // save below runs.
        Assert.Equal(0, dayView.Items.Count);
        save.PerformClick();
        Assert.Empty(OnServer(radioID, day));
        presenter.FindForm().Close();
    }

    [Fact]
    public void AReadOnlyUserGetsNoMenuToEditTheSchedule()
    {
        var window = new Form();
        var presenter = new WitnessPresentorUI { Dock = DockStyle.Fill };
        window.Controls.Add(presenter);
        window.Show();
        Assert.True(presenter.Initialize(Settings.Current, UserType.ReadOnlyUser, 1, "en-US"));
        var schedule = Ui.Field<ScheduleControl>(presenter, "scheduleControl1");
        var menu = Ui.Find<ListView>(schedule, "dayView").ContextMenuStrip;
        menu.Show(schedule, 10, 10);
        Assert.False(menu.Visible);
        Assert.Equal(SaveOnCloseBehavior.NoSave, schedule.DataSource.SaveOnCloseBehaviorAction);
        window.Close();
    }

    static string LastLogLine()
    {
        using (var viewer = new LogViewer())
            return Ui.Find<TextBox>(viewer, "txtLog").Text.Split('\n').Last();
    }

    [Fact]
    public void TheProviderLoadsEachProgramOnceTracksEditsAndSendsADeletionOnce()
    {
        // Programs are written to radio 2 here, at 0:00 on this day and on the next day, 30
        // minutes each.
        DateTime day = DateTime.Today.AddDays(20);
        var writer = new ServerScheduleDataProvider("localhost", 2);
        foreach (DateTime start in new[] { day, day.AddDays(1) })
        {
            var program = (DbScheduleAppointment)writer.NewScheduleAppointment();
            program.Subject = "At " + start.Day;
            program.StartTime = start;
            program.EndTime = start.AddMinutes(30);
            writer.AddItem(program);
        }
        writer.CommitChanges();
        Assert.False(writer.IsDirty);

        // A second provider starts with nothing loaded. The day query finds one program, and a
        // range reaching into the next day finds both. MasterList still holds each program once,
        // although both queries loaded the first one.
        var provider = new ServerScheduleDataProvider("localhost", 2);
        Assert.Equal(1, provider.GetScheduleForDay(day).Count);
        Assert.Equal(2, provider.GetSchedule(day.AddDays(-1), day.AddDays(1).AddHours(23)).Count);
        Assert.Equal(2, provider.MasterList.Count);

        int changes = 0;
        // The event counts changes of the dirty state, so two edits to the same program give one
        // event.
        provider.IsDirtyChanged += delegate { changes++; };
        provider.MasterList[1].Subject = "Edited";
        provider.MasterList[1].EndTime = day.AddDays(1).AddMinutes(40);
        Assert.True(provider.IsDirty);
        Assert.Equal(1, changes);

        provider.RemoveItem(provider.MasterList[0]);
        provider.CommitChanges();
        // The first commit saves the edited program and sends the removal. The second commit
        // reports 0 deleted, so the removal is not sent again. LastLogLine reads the final line of
        // the log viewer.
        Assert.EndsWith("1 saved, 1 deleted", LastLogLine());
        provider.MasterList[0].Subject = "Edited again";
        provider.CommitChanges();
        Assert.EndsWith("1 saved, 0 deleted", LastLogLine());
        Assert.Equal("Edited again", OnServer(2, day.AddDays(1)).Single().Subject);

        // A program that starts the day before and ends the day after belongs, once loaded with the day it starts
        // on, to the day between.
        DateTime night = day.AddDays(10);
        var overnight = (DbScheduleAppointment)writer.NewScheduleAppointment();
        overnight.Subject = "Overnight";
        overnight.StartTime = night.AddHours(-2);
        overnight.EndTime = night.AddDays(1).AddHours(2);
        writer.AddItem(overnight);
        writer.CommitChanges();
        // A fresh reader loads the overnight program anew. Each of the three queries below counts
        // it exactly once.
        var reader = new ServerScheduleDataProvider("localhost", 2);
        Assert.Equal(1, reader.GetScheduleForDay(night.AddDays(-1)).Count);
        Assert.Equal(1, reader.GetScheduleForDay(night).Count);
        Assert.Equal(1, reader.GetSchedule(night, night.AddHours(23)).Count);
    }
}
