/*
 * Tests of the secondary windows: password change, user management, messages, message query, FTP
 * folder, work list, scheduling table, conductor, archive, program order and suspended programs.
 * xUnit builds a new instance for each test, so the constructor runs before every test. It clears
 * the shared global dataset, logs on user 7, points DataModule at the FTP fixture, seeds two
 * characters and two programs, and accepts these rows as unchanged. Each test opens a window with
 * the empty settings document, drives controls found by name, and checks what the window shows.
 * Row states in the dataset and the messages gathered show what a refused save sent and what it
 * kept.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Module.Forms;
using Radio_ERP;
using Xunit;
using File = System.IO.File;

/// <summary>
/// The windows behind the licence: the libraries stay unregistered, so the database answers
/// nothing; each test sets the logged-on character and the tables the windows show.
/// </summary>
public class WindowsTests : IClassFixture<FtpServer>
{
    readonly FtpServer ftp;
    /// <summary>
    /// Loaded with an empty Settings root in the constructor and passed to most windows.
    /// </summary>
    readonly XmlDocument settings = new XmlDocument();
    /// <summary>
    /// Aliases the shared global dataset, so tests can seed rows and inspect row states directly.
    /// </summary>
    readonly GlobalData data = DataModule.the.@global;

    public WindowsTests(FtpServer ftp)
    {
        this.ftp = ftp;
        settings.LoadXml("<Settings/>");
        // The dataset is shared across tests, so rows from an earlier test would otherwise show up
        // in this one.
        foreach (DataTable table in data.Tables)
            table.Clear();
        DataModule.UserState = new UserState { Id = 7, UserName = "sara", AllowedSpace = 1 };
        DataModule.Host = "127.0.0.1:" + ftp.Port;
        DataModule.FtpUserName = "radio";
        DataModule.FtpPassword = "secret";
        data.Character.Rows.Add(7L, "Sara", "sara", false, true, false, 1, true);
        data.Character.Rows.Add(8L, "Reza", "reza", true, false, false, 1, true);
        // Two programs, ids 1 and 2; the suspended-programs test reads program 2 back as the
        // suspended one.
        data.Program.Rows.Add(1L, "News", 8L, false);
        data.Program.Rows.Add(2L, "Music", 8L, true);
        // Accepting makes every seed row Unchanged, so any Added, Modified or Deleted state a test
        // sees comes from the window.
        data.AcceptChanges();
    }

    /// <summary>
    /// Shorthand for Ui.Find, which looks up a child control by name.
    /// </summary>
    static T Find<T>(Control parent, string name) where T : Control
    {
        return Ui.Find<T>(parent, name);
    }

    [Fact]
    public void ChangingThePasswordRefusesAMismatchAndAnOldPasswordTheDatabaseDoesNotConfirm()
    {
        using (var form = new ChangePassForm())
        {
            form.Show();
            Find<TextBox>(form, "txtOld").Text = "old";
            Find<TextBox>(form, "txtNew").Text = "new";
            Find<TextBox>(form, "txtConfirm").Text = "neu";
            // The mismatch is expected to be caught in the window itself, with the text shown in
            // lblMessage.
            Find<Button>(form, "btnOK").PerformClick();
            Assert.Equal("The new password and its confirmation differ.", Find<Label>(form, "lblMessage").Text);
            Find<TextBox>(form, "txtConfirm").Text = "new";
            // With matching fields, the old password is checked next; the database answers
            // nothing, so the check fails.
            Find<Button>(form, "btnOK").PerformClick();
            Assert.Equal("The old password is wrong.", Find<Label>(form, "lblMessage").Text);
            Assert.NotEqual(DialogResult.OK, form.DialogResult);
        }
    }

    [Fact]
    public void UsersAreListedAndAnEditTheDatabaseRefusesStaysUnsaved()
    {
        var messages = new List<string>();
        using (var form = new UserManagementForm())
        using (Ui.AnswerMessages(messages))
        {
            form.Show();
            var grid = Find<DataGridView>(form, "grdUsers");
            // The placeholder new row is skipped, so only the two seeded characters are compared,
            // in table order.
            Assert.Equal(new[] { "Sara", "Reza" }, grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells["Name"].Value));
            grid.Rows[0].Cells["Name"].Value = "Sarah";
            Find<Button>(form, "btnSave").PerformClick();
        }
        Assert.Equal(new[] { "The database did not take the change." }, messages);
        // The refused save leaves the edited row Modified, so the change is still pending in the
        // dataset.
        Assert.Equal(DataRowState.Modified, data.Character.Rows.Find(7L).RowState);
    }

    [Fact]
    public void TheMessagesButtonCountsTheNewMessagesAndAMessageShowsItsText()
    {
        // Messages 1 and 2 go from 8 to 7, and only message 1 is unread; message 3 goes from 7 to
        // 8.
        data.Message.Rows.Add(1L, 8L, 7L, "Today", "The news at eight.", DateTime.Now, false);
        data.Message.Rows.Add(2L, 8L, 7L, "Yesterday", "Done.", DateTime.Now.AddDays(-1), true);
        data.Message.Rows.Add(3L, 7L, 8L, "Mine", "To Reza.", DateTime.Now, false);
        var button = new Button { Text = "Messages" };
        using (var form = new MessagesForm(settings, button))
        {
            form.Show();
            // Only message 1 is unread and addressed to user 7, so the button counts one.
            Assert.Equal("Messages (1)", button.Text);
            var list = Find<ListView>(form, "lstMessages");
            // The list holds only messages addressed to user 7, so message 3 is left out.
            Assert.Equal(new[] { "Today", "Yesterday" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
            // An unread message is drawn in bold.
            Assert.True(list.Items[0].Font.Bold);
            list.Items[0].Selected = true;
            Assert.Equal("The news at eight.", Find<TextBox>(form, "txtBody").Text);
        }
    }

    [Fact]
    public void TheMessageQueryFindsTheMessagesOfASenderBetweenTwoDates()
    {
        // Only Recent is from sender 8 and inside the window's default date range; Reply has
        // sender 7, and Old lies thirty days back.
        data.Message.Rows.Add(1L, 8L, 7L, "Old", "", DateTime.Today.AddDays(-30), true);
        data.Message.Rows.Add(2L, 8L, 7L, "Recent", "", DateTime.Today.AddDays(-1), true);
        data.Message.Rows.Add(3L, 7L, 8L, "Reply", "", DateTime.Today, true);
        using (var form = new MessageQueryForm())
        {
            form.Show();
            Find<ComboBox>(form, "cmbSender").SelectedValue = 8L;
            Find<Button>(form, "btnQuery").PerformClick();
            Assert.Equal(new[] { "Recent" }, Find<ListView>(form, "lstResult").Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text));
        }
    }

    [Fact]
    public void TheFtpFolderSendsReceivesAndDeletesFilesAndRefusesOneThatPassesTheSpace()
    {
        // Files put under the fixture's Root in the user's folder are what the window sees on the
        // server.
        string remote = Path.Combine(ftp.Root, DataModule.UserFolder);
        Directory.CreateDirectory(remote);
        File.WriteAllBytes(Path.Combine(remote, "there.wav"), new byte[300]);
        string local = Path.Combine(Path.GetTempPath(), "local-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(local);
        File.WriteAllBytes(Path.Combine(local, "here.wav"), new byte[500]);
        var messages = new List<string>();
        using (var form = new UserFTPForm(settings))
        using (Ui.AnswerMessages(messages))
        {
            form.Show();
            Find<TextBox>(form, "txtLocalFolder").Text = local;
            // FillLocal is called after the folder text changes so the local list reflects the new
            // folder.
            form.FillLocal();
            var remoteList = Find<ListView>(form, "lstRemote");
            Assert.Equal(new[] { "there.wav" }, remoteList.Items.Cast<ListViewItem>().Select(i => i.Text));

            Find<ListView>(form, "lstLocal").Items[0].Selected = true;
            Find<Button>(form, "btnSend").PerformClick();
            Assert.Equal(500, new FileInfo(Path.Combine(remote, "here.wav")).Length);
            // UsedSpace adds the 300-byte file already on the server and the 500-byte file just
            // sent: 300 + 500 = 800.
            Assert.Equal(800ul, DataModule.UserState.UsedSpace);

            remoteList.Items.Cast<ListViewItem>().First(i => i.Text == "there.wav").Selected = true;
            Find<Button>(form, "btnReceive").PerformClick();
            Assert.Equal(300, new FileInfo(Path.Combine(local, "there.wav")).Length);

            remoteList.Items.Cast<ListViewItem>().First(i => i.Text == "there.wav").Selected = true;
            Find<Button>(form, "btnDelete").PerformClick();
            Assert.False(File.Exists(Path.Combine(remote, "there.wav")));

            // With no space allowed, sending here.wav again must be refused.
            DataModule.UserState.AllowedSpace = 0;
            Find<ListView>(form, "lstLocal").Items.Cast<ListViewItem>().First(i => i.Text == "here.wav").Selected = true;
            Find<Button>(form, "btnSend").PerformClick();
        }
        Assert.Equal(2, messages.Count);
        // messages[1] is the refusal text and must mention the allowed space.
        Assert.Contains("allowed space", messages[1]);
    }

    [Fact]
    public void TheWorkListReceivesAWorkFileAndKeepsOneTheDatabaseDoesNotDelete()
    {
        Directory.CreateDirectory(Path.Combine(ftp.Root, DataModule.UserFolder));
        File.WriteAllBytes(Path.Combine(ftp.Root, DataModule.UserFolder, "intro.wav"), new byte[200]);
        // Work file 1 belongs to user 7 and work file 2 to user 8, so only the first is listed.
        data.WorkFile.Rows.Add(1L, 7L, "Intro", "intro.wav");
        data.WorkFile.Rows.Add(2L, 8L, "Not mine", "other.wav");
        data.AcceptChanges();
        var messages = new List<string>();
        using (var form = new CharacterJobsForm(settings))
        using (Ui.AnswerMessages(messages))
        {
            form.Show();
            WorkFileControl[] files = Find<FlowLayoutPanel>(form, "pnlFiles").Controls.Cast<WorkFileControl>().ToArray();
            Assert.Equal(new[] { "Intro" }, files.Select(f => f.lblTitle.Text));
            // Receive returns true once the 200-byte file has been copied into
            // CharacterJobsForm.LocalFolder.
            Assert.True(form.Receive(files[0].File));
            Assert.Equal(200, new FileInfo(Path.Combine(CharacterJobsForm.LocalFolder, "intro.wav")).Length);
            // The received copy is deleted so the local folder does not keep it.
            File.Delete(Path.Combine(CharacterJobsForm.LocalFolder, "intro.wav"));
            // A work file the server lacks is reported by the window.
            Assert.False(form.Receive(new Microsoft.Module.Forms.File { FileName = "missing.wav" }));
            // The link is enabled and OnLinkClicked, which is protected, is invoked by reflection
            // to act as a click.
            files[0].lnkDelete.Links[0].Enabled = true;
            typeof(LinkLabel).GetMethod("OnLinkClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(files[0].lnkDelete, new object[] { new LinkLabelLinkClickedEventArgs(files[0].lnkDelete.Links[0]) });
            // The database refused the delete, so the control for the work file stays in the
            // panel.
            Assert.Single(Find<FlowLayoutPanel>(form, "pnlFiles").Controls);
        }
        // The missing-file report comes first, then the delete confirmation, which was answered so
        // the delete went on to the database, then the refusal.
        Assert.Equal(new[] { "missing.wav could not be received.", "Delete Intro from your work list?", "The database did not take the change." }, messages);
        // The refused delete leaves work file 1 Unchanged, not Deleted.
        Assert.Equal(DataRowState.Unchanged, data.WorkFile.Rows.Find(1L).RowState);
    }

    [Fact]
    public void TheSchedulingTableShowsTheChosenDayAndANewRowStartsOnIt()
    {
        DateTime day = new DateTime(2026, 3, 21);
        // Row 1 starts at 08:00 on the chosen day and row 2 on the next day, so setting Day leaves
        // only row 1.
        data.Schedule.Rows.Add(1L, 1L, day.AddHours(8), 30, 0);
        data.Schedule.Rows.Add(2L, 2L, day.AddDays(1).AddHours(9), 60, 0);
        using (var form = new SchedulingTableForm(settings))
        {
            form.Show();
            form.Day = day;
            var grid = Find<DataGridView>(form, "grdSchedule");
            Assert.Equal(new object[] { 1L }, grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells["ProgramId"].Value));
            // AddNew on the grid's DataView shows the defaults the window gives a new row.
            DataRowView added = ((DataView)grid.DataSource).AddNew();
            // A new row starts at midnight of the chosen day.
            Assert.Equal(day, added["StartTime"]);
            Assert.Equal((int)CondactorListMode.Master, added["Mode"]);
            // CancelEdit drops the trial row so it does not reach the table.
            added.CancelEdit();

            // Programs show by title and modes by name; a chosen program is kept by its id.
            Assert.Equal("News", grid.Rows[0].Cells["ProgramId"].FormattedValue);
            Assert.Equal("Master", grid.Rows[0].Cells["Mode"].FormattedValue);
            grid.CurrentCell = grid.Rows[0].Cells["ProgramId"];
            grid.BeginEdit(true);
            ((ComboBox)grid.EditingControl).SelectedItem = "Music";
            grid.NotifyCurrentCellDirty(true);
            grid.EndEdit();
            Assert.Equal(2L, grid.Rows[0].Cells["ProgramId"].Value);
        }
    }

    [Fact]
    public void TheConductorShowsADaysModeSliceBySliceAndIsReadOnlyForOthersThanThePlayManager()
    {
        DateTime day = new DateTime(2026, 3, 21);
        // Both rows are on the same day, so the mode alone decides which one each window shows.
        data.Schedule.Rows.Add(1L, 1L, day.AddHours(8), 30, (int)CondactorListMode.Master);
        data.Schedule.Rows.Add(2L, 2L, day.AddHours(9), 45, (int)CondactorListMode.Live);
        data.AcceptChanges();
        var messages = new List<string>();
        using (var readOnly = new CondactorForm(settings, true))
        using (var form = new CondactorForm(settings, false))
        using (Ui.AnswerMessages(messages))
        {
            readOnly.Show();
            form.Show();
            // The form built with true is the read-only view.
            readOnly.ShowOrder(day, CondactorListMode.Live);
            // The date input and the mode combo must not overlap.
            Assert.False(Find<Control>(readOnly, "dateInput").Bounds.IntersectsWith(Find<ComboBox>(readOnly, "cmbMode").Bounds));
            Assert.True(Find<DataGridView>(readOnly, "grdOrder").ReadOnly);
            Assert.False(Find<Button>(readOnly, "btnSave").Visible);
            // In Live mode only row 2 shows: program 2 with 45 minutes.
            Assert.Equal(new object[] { "Music", 45 }, new[] { Find<DataGridView>(readOnly, "grdOrder").Rows[0].Cells["Program"].Value, Find<DataGridView>(readOnly, "grdOrder").Rows[0].Cells["Minutes"].Value });

            form.ShowOrder(day, CondactorListMode.Master);
            var grid = Find<DataGridView>(form, "grdOrder");
            Assert.Equal("News", grid.Rows[0].Cells["Program"].Value);
            // The minutes of the Master row are changed from 30 to 40 before the save.
            grid.Rows[0].Cells["Minutes"].Value = 40;
            Find<Button>(form, "btnSave").PerformClick();
            // After the refused save the cell shows 30 again, so the edit was not kept.
            Assert.Equal(30, grid.Rows[0].Cells["Minutes"].Value);
        }
        Assert.Equal(new[] { "The database did not take the change." }, messages);
    }

    [Fact]
    public void TheArchiveFindsProgramsByTitle()
    {
        data.Archive.Rows.Add(1L, 1L, "News at eight", "news8.wav", DateTime.Today);
        data.Archive.Rows.Add(2L, 2L, "Morning music", "music.wav", DateTime.Today);
        using (var form = new ArchiveForm(settings))
        {
            form.Show();
            // "news" is expected to match the title "News at eight" and not "Morning music".
            Find<TextBox>(form, "txtSearch").Text = "news";
            Find<Button>(form, "btnSearch").PerformClick();
            Assert.Equal(new[] { "news8.wav" }, Find<ListView>(form, "lstArchive").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
        }
    }

    [Fact]
    public void AProgramOrderNeedsATitleAndIsNotKeptWhenTheDatabaseRefusesIt()
    {
        var messages = new List<string>();
        using (var form = new ProgramOrderForm(null))
        using (Ui.AnswerMessages(messages))
        {
            form.Show();
            // The first click has no title and is stopped by the validation message; the second
            // has one and reaches the database.
            Find<Button>(form, "btnOK").PerformClick();
            Find<TextBox>(form, "txtTitle").Text = "Evening talk";
            Find<Button>(form, "btnOK").PerformClick();
            Assert.NotEqual(DialogResult.OK, form.DialogResult);
        }
        Assert.Equal(new[] { "A program order needs a title and a producer.", "The database did not take the change." }, messages);
        // The refused order is not kept, so only the two seeded programs remain.
        Assert.Equal(2, data.Program.Rows.Count);
    }

    [Fact]
    public void SuspendedProgramsAreShownAsSuch()
    {
        using (var form = new SuspendProgramsForm(settings))
        {
            form.Show();
            var grid = Find<DataGridView>(form, "grdPrograms");
            // Music comes before News although News was added first, so the grid is not in table
            // order; each title appears with its suspended flag.
            Assert.Equal(new object[] { "Music", true, "News", false }, grid.Rows.Cast<DataGridViewRow>().SelectMany(r => new[] { r.Cells["Title"].Value, r.Cells["Suspended"].Value }));
        }
    }

    [Fact]
    public void ARowTypedIntoTheNewRowOfTheSortedSchedulingTableIsSavedOnce()
    {
        DateTime day = new DateTime(2026, 3, 21);
        data.Schedule.Rows.Add(1L, 1L, day.AddHours(8), 30, 0);
        data.AcceptChanges();
        using (Ui.AnswerMessages(new List<string>()))
        using (var form = new SchedulingTableForm(settings))
        {
            form.Show();
            form.Day = day;
            var grid = Find<DataGridView>(form, "grdSchedule");
            // The current cell moves to the placeholder new row, so typing there starts a new
            // record.
            grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells["Duration"];
            grid.BeginEdit(true);
            grid.EditingControl.Text = "45";
            grid.NotifyCurrentCellDirty(true);
            // ProcessTabKey is non-public and is invoked by reflection to act as Tab, which
            // commits the typed row.
            typeof(DataGridView).GetMethod("ProcessTabKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { Keys.Tab });
            // The committed 45 row comes after the 30 row, followed by a fresh empty new row.
            Assert.Equal(new object[] { 30, 45, null }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Duration"].Value));
            Find<Button>(form, "btnSave").PerformClick();
        }
        // Single fails if the 45 row reached the table twice; it is Added and takes the chosen day
        // as its start.
        DataRow added = data.Schedule.Select("Duration = 45").Single();
        Assert.Equal(new object[] { DataRowState.Added, day }, new[] { added.RowState, added["StartTime"] });
        Assert.Equal(2, data.Schedule.Rows.Count);
    }

    [Fact]
    public void DeletingTheLastRowOfTheSchedulingTableLeavesTheRowsAboveAndAddsNone()
    {
        DateTime day = new DateTime(2026, 3, 21);
        data.Schedule.Rows.Add(1L, 1L, day.AddHours(8), 30, 0);
        // Three rows at 08:00, 09:30 and 11:00, all on the chosen day.
        data.Schedule.Rows.Add(2L, 2L, day.AddHours(9.5), 30, 0);
        data.Schedule.Rows.Add(3L, 1L, day.AddHours(11), 30, 0);
        data.AcceptChanges();
        using (Ui.AnswerMessages(new List<string>()))
        using (var form = new SchedulingTableForm(settings))
        {
            form.Show();
            form.Day = day;
            var grid = Find<DataGridView>(form, "grdSchedule");
            grid.CurrentCell = grid.Rows[2].Cells["StartTime"];
            grid.Rows[2].Selected = true;
            // ProcessDeleteKey is non-public and is invoked by reflection to act as the Delete key
            // on the selected last row.
            typeof(DataGridView).GetMethod("ProcessDeleteKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { Keys.Delete });
            // The two rows above stay in place, and only the empty new row follows them.
            Assert.Equal(new object[] { 1L, 2L, null }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ProgramId"].Value));
            Assert.Equal(new[] { grid.CurrentCell }, grid.SelectedCells.Cast<DataGridViewCell>());
            // The current cell moves up to the row above the deleted one, and it is the only
            // selected cell.
            Assert.Equal(1, grid.CurrentCell.RowIndex);
            Find<Button>(form, "btnSave").PerformClick();
        }
        // Only the third row is Deleted; the refused save leaves it pending, and no row was added.
        Assert.Equal(new[] { DataRowState.Unchanged, DataRowState.Unchanged, DataRowState.Deleted }, data.Schedule.Rows.Cast<DataRow>().Select(r => r.RowState).ToArray());
    }

    [Fact]
    public void SavingWithTheNewRowEnteredCommitsItOnlyOnceFilled()
    {
        DateTime day = new DateTime(2026, 3, 21);
        data.Schedule.Rows.Add(1L, 1L, day.AddHours(8), 30, 0);
        data.AcceptChanges();
        var messages = new List<string>();
        using (Ui.AnswerMessages(messages))
        using (var schedule = new SchedulingTableForm(settings))
        using (var users = new UserManagementForm())
        using (var suspended = new SuspendProgramsForm(settings))
        {
            schedule.Show();
            schedule.Day = day;
            var grid = Find<DataGridView>(schedule, "grdSchedule");
            // Only moving into the new row, without typing, must not create a record on save.
            grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells["Duration"];
            Find<Button>(schedule, "btnSave").PerformClick();
            Assert.Equal(1, data.Schedule.Rows.Count);
            // Giving the new row a value makes the next save commit it.
            grid.CurrentCell.Value = 45;
            Find<Button>(schedule, "btnSave").PerformClick();
            Assert.Equal(new object[] { 30, 45 }, data.Schedule.Rows.Cast<DataRow>().Select(r => r["Duration"]));

            users.Show();
            grid = Find<DataGridView>(users, "grdUsers");
            // The user grid is checked the same way: entering its new row alone adds no character.
            grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells["Name"];
            Find<Button>(users, "btnSave").PerformClick();
            Assert.Equal(2, data.Character.Rows.Count);
            // A filled new user takes the schema's defaults.
            grid.CurrentCell.Value = "Ali";
            Find<Button>(users, "btnSave").PerformClick();
            DataRow ali = data.Character.Select("Name = 'Ali'").Single();
            Assert.Equal(new object[] { false, false, false, 1, true }, new[] { ali["IsProductionManager"], ali["IsPlayManager"], ali["IsSystemAdmin"], ali["AllowedSpace"], ali["Active"] });

            suspended.Show();
            grid = Find<DataGridView>(suspended, "grdPrograms");
            // Grid row 1 is News, since the grid lists Music first; this marks it suspended.
            grid.Rows[1].Cells["Suspended"].Value = true;
            Find<Button>(suspended, "btnSave").PerformClick();
            // Suspending a program changes the existing row and adds none.
            Assert.Equal(2, data.Program.Rows.Count);
        }
        // Only the filled rows and the suspension were sent, and the unregistered database refused each.
        Assert.Equal(3, messages.Count);
    }

    [Fact]
    public void AComboColumnShowsTheNameOfItsValueAndAnEmptyCellBlank()
    {
        var names = new DataTable();
        names.Columns.Add("Id", typeof(long));
        names.Columns.Add("Name", typeof(string));
        names.Rows.Add(1L, "Reza");
        var rows = new DataTable();
        rows.Columns.Add("Manager", typeof(long));
        rows.Rows.Add(1L);
        rows.Rows.Add(DBNull.Value);
        // A combo column showing Name for each Id, built over a two-column lookup table.
        var column = new Radio_ERP.VER_3_0.MyComboColumn(names, "Name", "Id", true);
        // The BindingContext supplies the CurrencyManager that Paint reads row values from.
        var source = (CurrencyManager)new BindingContext()[rows];
        column.PropertyDescriptor = source.GetItemProperties()["Manager"];
        // Paint is non-public, so it is found by its exact parameter types and invoked by
        // reflection.
        MethodInfo paint = typeof(Radio_ERP.VER_3_0.MyComboColumn).GetMethod("Paint", BindingFlags.NonPublic | BindingFlags.Instance,
            null, new[] { typeof(System.Drawing.Graphics), typeof(System.Drawing.Rectangle), typeof(CurrencyManager), typeof(int), typeof(System.Drawing.Brush), typeof(System.Drawing.Brush), typeof(bool) }, null);
        // Paints one row into an 80 × 20 bitmap with a white background and black text, then
        // counts pixels whose red value is below 128 as drawn text.
        Func<int, int> inked = row =>
        {
            using (var cell = new System.Drawing.Bitmap(80, 20))
            using (var g = System.Drawing.Graphics.FromImage(cell))
            {
                paint.Invoke(column, new object[] { g, new System.Drawing.Rectangle(0, 0, 80, 20), source, row, System.Drawing.Brushes.White, System.Drawing.Brushes.Black, false });
                int count = 0;
                for (int x = 0; x < 80; x++)
                    for (int y = 0; y < 20; y++)
                        if (cell.GetPixel(x, y).R < 128)
                            count++;
                return count;
            }
        };
        // Row 0 holds Id 1, so the name is drawn; row 1 holds DBNull, so its cell stays blank.
        Assert.True(inked(0) > 0);
        Assert.Equal(0, inked(1));
    }
}
