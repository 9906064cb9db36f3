/*
 * Tests of the main window, the step after login that opens it, and the server configuration
 * window, each run against a shared local FTP server fixture. xUnit builds a new instance for each
 * test, so the constructor runs before every test. It empties the shared global dataset, seeds two
 * characters, and sets the static DataModule state: logged-on user, unit names, and an FTP host on
 * the fixture's port. Tests reach controls through Ui.Field or Ui.Find and call protected or
 * private handlers by reflection. Ui.AnswerMessages gathers the texts of messages shown inside its
 * scope into a list the test checks afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Module.Forms;
using Radio_ERP;
using Radio_ERP.VER_2_0;
using Zallavia.Utility.Windows.Forms;
using Xunit;

/// <summary>
/// The main window behind the licence: made, as after a login, with the user the test sets. The
/// libraries stay unregistered, so the database answers nothing and its windows can't close.
/// </summary>
public class MainFormTests : IClassFixture<FtpServer>
{
    /// <summary>
    /// The class fixture makes one FTP server serve every test in this class; its Port is written
    /// into DataModule.Host below.
    /// </summary>
    readonly FtpServer ftp;

    public MainFormTests(FtpServer ftp)
    {
        this.ftp = ftp;
        // DataModule.the.@global outlives each test instance, so every table is emptied before
        // this test's rows go in.
        foreach (DataTable table in DataModule.the.@global.Tables)
            table.Clear();
        // Characters 7 and 8; user 7 is the default logged-on user, and user 8 is the manager the
        // configuration test preselects.
        DataModule.the.@global.Character.Rows.Add(7L, "Sara", "sara", false, true, false, 1, true);
        DataModule.the.@global.Character.Rows.Add(8L, "Reza", "reza", true, false, true, 1, true);
        // AcceptChanges marks the seed rows Unchanged, so only a test's own edits show up as
        // pending changes.
        DataModule.the.@global.AcceptChanges();
        // User 7 is a play manager only, so the first test expects the play pane shown and the
        // admin and production panes and menus hidden.
        DataModule.UserState = new UserState { Id = 7, UserName = "sara", IsPlayManager = true, AllowedSpace = 1 };
        DataModule.LocalUnitName = "Radio Ava";
        DataModule.BaseUnitName = "Province";
        DataModule.ProductionGroupText = "Morning team";
        // Loopback plus the fixture's port sends every FTP call from the windows to the test
        // server.
        DataModule.Host = "127.0.0.1:" + ftp.Port;
        DataModule.FtpUserName = "radio";
        DataModule.FtpPassword = "secret";
    }

    /// <summary>
    /// Shorthand for Ui.Field, used to reach the form's designer controls by their field names.
    /// </summary>
    static T Field<T>(MainForm form, string name)
    {
        return Ui.Field<T>(form, name);
    }

    [Fact]
    public void TheMainWindowShowsTheUserTheDateTheRolesPanesAndTheWorkListAndKeepsItsClockByTheMinute()
    {
        var messages = new List<string>();
        // Every message shown while the main window lives goes into messages; the test ends by
        // asserting none appeared.
        using (Ui.AnswerMessages(messages))
        {
            var form = new MainForm();
            form.Show();
            // The title is expected to begin with the local unit name and end with the base unit
            // name.
            Assert.StartsWith("Radio Ava", form.Text);
            Assert.EndsWith("Province", form.Text);
            Assert.Equal("sara", Field<Label>(form, "lblUserName").Text);
            Assert.Contains(Field<Panel>(form, "pnlUserInfo").Controls.OfType<Label>(), l => l.Text == "Morning team");
            // Day and date depend on today's date, so only their being filled is checked.
            Assert.NotEqual("", Field<Label>(form, "lblDay").Text);
            Assert.NotEqual("", Field<Label>(form, "lblDate").Text);
            Assert.True(Field<ExplorerPane>(form, "epanPlay").Visible);
            Assert.False(Field<ExplorerPane>(form, "epanAdmin").Visible);
            Assert.False(Field<ExplorerPane>(form, "epanProductionManager").Visible);
            Assert.False(Field<ToolStripMenuItem>(form, "mnuProductionManager").Available);
            Assert.False(Field<ToolStripMenuItem>(form, "mnuAdmin").Available);

            // Each open pane's panel lies below its caption and holds its buttons; a caption click closes the pane.
            foreach (string name in new[] { "epanSpecial", "epanCommon", "epanPlay" })
            {
                var pane = Field<ExplorerPane>(form, name);
                // The panel's top edge sits 25 pixels down, the height of the pane's caption.
                Assert.Equal(25, pane.Panel.Top);
                foreach (Button button in pane.Panel.Controls.OfType<Button>())
                    Assert.True(button.Bottom <= pane.Panel.Height, name + ": " + button.Bounds + " in " + pane.Panel.Bounds);
            }
            var play = Field<ExplorerPane>(form, "epanPlay");
            // OnMouseClick is protected, so it is invoked by reflection; the point (20, 10) lies
            // inside the 25-pixel caption band.
            typeof(Control).GetMethod("OnMouseClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(play, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 20, 10, 0) });
            Assert.False(play.Open);
            // Ordering by type name makes the check independent of the order in which the window
            // opened its two children.
            Assert.Equal(new[] { typeof(CharacterJobsForm), typeof(MessagesForm) }, form.MdiChildren.Select(c => c.GetType()).OrderBy(t => t.Name));

            var clock = Field<Timer>(form, "tmrClock");
            // The first interval may be shorter than a minute; after one tick the test expects
            // exactly 60000 ms.
            Assert.True(clock.Interval <= 60000);
            typeof(MainForm).GetMethod("tmrClock_Tick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, new object[] { clock, EventArgs.Empty });
            Assert.Equal(60000, clock.Interval);

            // Exit asks each window to close, and the work list, unregistered, refuses.
            form.Close();
            Assert.True(form.Visible);
            // The refused close leaves the window open, so Dispose is what tears it down.
            form.Dispose();
        }
        Assert.Empty(messages);
    }

    [Fact]
    public void AMainWindowThatClosedItselfWhenTheFtpServerRefusedItIsNotShown()
    {
        // A wrong password makes the FTP fixture refuse the main window's login.
        DataModule.FtpPassword = "wrong";
        var messages = new List<string>();
        using (Ui.AnswerMessages(messages))
        using (var login = new UserLoginForm())
        {
            login.Show();
            // As after a login the database accepted.
            typeof(UserLoginForm).GetMethod("ShowMainWindow", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(login, null);
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is MainForm);
        }
        // The FTP refusal is reported in exactly one message.
        Assert.Equal(1, messages.Count);
    }

    [Fact]
    public void AnAdministratorSeesTheAdminPaneAndAUserPastTheFtpSpaceIsWarned()
    {
        // User 8 holds the production-manager and admin roles and has no FTP space left
        // (AllowedSpace 0).
        DataModule.UserState = new UserState { Id = 8, UserName = "reza", IsProductionManager = true, IsSystemAdmin = true, AllowedSpace = 0 };
        var messages = new List<string>();
        using (Ui.AnswerMessages(messages))
        {
            var form = new MainForm();
            form.Show();
            Assert.True(Field<ExplorerPane>(form, "epanAdmin").Visible);
            Assert.True(Field<ExplorerPane>(form, "epanProductionManager").Visible);
            Assert.True(Field<ToolStripMenuItem>(form, "mnuProductionManager").Available);
            Assert.True(Field<ToolStripMenuItem>(form, "mnuAdmin").Available);
            // For this user the common pane starts closed.
            Assert.False(Field<ExplorerPane>(form, "epanCommon").Open);
            Assert.Contains(form.MdiChildren, c => c is SuspendProgramsForm);
            form.Dispose();
        }
        // The single message is the space warning.
        Assert.Equal(1, messages.Count);
    }

    [Fact]
    public void TheWindowMenuArrangesTheWindowsAndTheAboutBoxShows()
    {
        var form = new MainForm();
        form.Show();
        // The size of a maximized window on a desktop; without a window manager it stays at its default.
        form.ClientSize = new System.Drawing.Size(1000, 700);
        // Opening the archive adds a child window, so there are several windows to arrange.
        Field<Button>(form, "btnArchive").PerformClick();
        Field<ToolStripMenuItem>(form, "mnuCascade").PerformClick();
        // DoEvents lets the cascade layout run before the child locations are read.
        Application.DoEvents();
        Form[] children = form.MdiChildren.Where(c => c.Visible).ToArray();
        // Cascading is expected to give every visible child its own location.
        Assert.Equal(children.Length, children.Select(c => c.Location).Distinct().Count());
        Field<ToolStripMenuItem>(form, "mnuTileVertical").PerformClick();
        // Tiling vertically is expected to give every visible child its own left edge.
        Assert.Equal(children.Length, children.Select(c => c.Left).Distinct().Count());
        string about = null;
        // Ui.Answer handles the dialog called AboutDialog: it reads the label named "name" and
        // closes the dialog, so PerformClick can return.
        using (Ui.Answer("AboutDialog", dialog => { about = Ui.Find<Label>(dialog, "name").Text; dialog.Close(); }))
            Field<ToolStripMenuItem>(form, "mnuAbout").PerformClick();
        Assert.Equal("Radio_ERP", about);
        form.Dispose();
    }

    [Fact]
    public void TheServerConfigurationChoosesTheManagersFromTheUsersAndIsNotSavedWhileTheDatabaseRefuses()
    {
        // The manager ids are set before the form opens, so its combos start out showing these
        // users.
        DataModule.ProductionManagerId = 8;
        DataModule.PlayoutManagerId = 7;
        DataModule.ArchiveManagerId = 7;
        DataModule.SyncManagerId = 7;
        DataModule.SystemAdminId = 8;
        DataModule.MediaPath = "/media";
        DataModule.UserFTPLimit = 20;
        var settings = new XmlDocument();
        settings.LoadXml("<Settings/>");
        var messages = new List<string>();
        using (var form = new ServerConfigurationForm(settings))
        using (Ui.AnswerMessages(messages))
        {
            form.Show();
            // The combo whose current manager is user 8, the production manager; found by the
            // control name as it stands.
            var production = Ui.Find<ComboBox>(form, "HWuSbLIK2");
            Assert.Equal("Reza", production.Text);
            // Items are DataRowViews over the character table, listed in table order.
            Assert.Equal(new[] { "Sara", "Reza" }, production.Items.Cast<DataRowView>().Select(r => r["Name"]));
            production.SelectedValue = 7L;
            Ui.Find<TextBox>(form, "uuyoOeqQr").Text = "/media2";
            // Button "cu" saves the settings; with no database answering, the save is refused and
            // a message is shown.
            Ui.Find<Button>(form, "cu").PerformClick();
            // A manager with nothing chosen does not stop the save.
            production.SelectedIndex = -1;
            Ui.Find<Button>(form, "cu").PerformClick();
        }
        Assert.Equal(new[] { "The database did not take the change.", "The database did not take the change." }, messages);
        // Both saves failed, so DataModule keeps the production manager and media path set above.
        Assert.Equal(8, DataModule.ProductionManagerId);
        Assert.Equal("/media", DataModule.MediaPath);
    }
}
