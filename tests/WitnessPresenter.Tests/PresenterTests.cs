/*
 * Tests the presenter's window-level behaviour: first start and log-on, keeping the last radio
 * across log-off and restart, and the log and about boxes. Open builds a presenter on a form of
 * its own and logs it on through Ui.LogOn. Choose selects a radio and raises the commit event a
 * user's pick would raise. The first-start test deletes any stored settings, then answers the
 * settings, login and message forms in turn until the presenter's Exit closes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Witness.Common;
using Witness.WitnessPresenter;
using Xunit;

[Collection("Witness")]
public class PresenterTests
{
    static string[] RadioTitles(WitnessPresentorUI presenter)
    {
        return Ui.Field<ToolStripComboBox>(presenter, "cmbRadios").ComboBox.Items.Cast<Radio>().Select(r => r.Title).ToArray();
    }

    [Fact]
    public void TheErpWitnessWindowLogsOnAfterARefusalShowsTheRecordedRadiosAndClosesOnExit()
    {
        var messages = new List<string>();
        string[] radios = null;
        string user = null;
        int tries = 0;
        // The first start: no settings saved yet, so the settings dialog asks for them.
        Settings saved = Settings.Current;
        string stores = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        // Deleting every stored settings file makes this run look like a first start.
        foreach (string file in System.IO.Directory.GetFiles(stores, "AudioLoggerSettings", System.IO.SearchOption.AllDirectories))
            System.IO.File.Delete(file);
        Assert.False(Settings.ReadSettingsFromFile());
        int settingsTries = 0;
        using (Ui.Answer("SettingsUI", form =>
        {
            // While a message box is open over the settings form, the handler waits.
            if (Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "MessageBoxForm"))
                return;
            // A folder that isn't there is refused; the language box, where the focus is then, has the host's culture,
            // so the corrected folder is taken.
            Ui.Find<Control>(form, "cmbCulture").Focus();
            Ui.Type(form, "txtServer", saved.ServerName);
            // The first try gives a folder that doesn't exist and is refused; the second gives the
            // real folder.
            Ui.Type(form, "txtSavePath", settingsTries++ == 0 ? saved.WorkingFolder + "-missing" : saved.WorkingFolder);
            Ui.Find<Button>(form, "btnOK").PerformClick();
        }))
        using (Ui.AnswerMessages(messages))
        using (Ui.Answer("Login", login =>
        {
            Ui.Find<TextBox>(login, "txtUsername").Text = "admin";
            // The first log-on uses a wrong password; the second succeeds.
            Ui.Find<TextBox>(login, "txtPassword").Text = tries++ == 0 ? "wrong" : "admin";
            Ui.Find<Button>(login, "btnOK").PerformClick();
        }))
        using (Ui.Answer(f => f.Controls.OfType<WitnessPresentorUI>().Any(), window =>
        {
            var presenter = window.Controls.OfType<WitnessPresentorUI>().First();
            // Until a user has logged on there is nothing to read.
            if (presenter.User == null)
                return;
            radios = RadioTitles(presenter);
            user = Ui.Field<ToolStripStatusLabel>(presenter, "lblUserName").Text;
            // Exit closes the window after the radios and user name are read.
            Ui.Field<ToolStripMenuItem>(presenter, "mnuExit2").PerformClick();
        }))
        {
            Microsoft.Module.Forms.Witness.ShowWitness();
        }
        // One message per refusal, in order: the folder, then the log-on.
        Assert.Equal(new[] { "مسير ذخيره سازي وارد شده وجود ندارد.", "نام كاربري يا كلمه عبور نادرست است." }, messages);
        Assert.Equal(2, settingsTries);
        Assert.Equal(new[] { "Radio 1", "Radio 2" }, radios);
        Assert.Equal("System Administrator", user);
        Assert.True(Settings.ReadSettingsFromFile());
        Assert.Equal(saved.WorkingFolder, Settings.Current.WorkingFolder);
        // The culture saved is fa-IR, as taken from the language box.
        Assert.Equal("fa-IR", Settings.Current.Culture);
    }

    /// <summary>The presenter on a window of its own, logged on as user, as a host that lets it log its user on.</summary>
    internal static WitnessPresentorUI Open(string user = "admin", string password = "admin")
    {
        var window = new Form { ClientSize = new System.Drawing.Size(800, 550) };
        var presenter = new WitnessPresentorUI { Dock = DockStyle.Fill };
        window.Controls.Add(presenter);
        window.Show();
        // Ui.LogOn supplies the credentials for the log-on that Initialize performs.
        using (Ui.LogOn(user, password))
            Assert.True(presenter.Initialize(null, null, null, "fa-IR"));
        return presenter;
    }

    static void Choose(WitnessPresentorUI presenter, string title)
    {
        ComboBox combo = Ui.Field<ToolStripComboBox>(presenter, "cmbRadios").ComboBox;
        combo.SelectedItem = combo.Items.Cast<Radio>().First(r => r.Title == title);
        // SelectionChangeCommitted is raised by reflection, since setting SelectedItem in code
        // doesn't raise it the way a user's choice does.
        typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(combo, new object[] { EventArgs.Empty });
    }

    static string Chosen(WitnessPresentorUI presenter)
    {
        return ((Radio)Ui.Field<ToolStripComboBox>(presenter, "cmbRadios").ComboBox.SelectedItem).Title;
    }

    [Fact]
    public void LoggingOffAndOnAgainComesBackToTheUsersLastRadio()
    {
        WitnessPresentorUI presenter = Open();
        Choose(presenter, "Radio 2");
        using (Ui.LogOn("admin", "admin"))
            Ui.Field<ToolStripMenuItem>(presenter, "mnuLogoff2").PerformClick();
        Assert.Equal("admin", presenter.User.UserName);
        Assert.Equal("Radio 2", Chosen(presenter));
        // History keeps the last chosen radio per user id, and radio 2 was chosen before the
        // log-off.
        Assert.Equal(2, History.Default.UserLastRadioSelected[presenter.User.UserID]);
        Choose(presenter, "Radio 1");
        presenter.FindForm().Close();

        // A new presenter, as after a restart, opens on the radio last chosen.
        presenter = Open();
        // Radio 1 was chosen last before closing, so the new presenter opens on it.
        Assert.Equal("Radio 1", Chosen(presenter));
        presenter.FindForm().Close();
    }

    [Fact]
    public void TheServerLogAndTheAboutBoxAreShownFromTheMenus()
    {
        WitnessPresentorUI presenter = Open();
        string log = null, about = null;
        using (Ui.Answer("LogViewer", form => { log = Ui.Find<TextBox>(form, "txtLog").Text; form.Close(); }))
            Ui.Field<ToolStripMenuItem>(presenter, "toolStrMnuServerLog").PerformClick();
        using (Ui.Answer("AboutDialog", form => { about = Ui.Find<Label>(form, "name").Text; form.Close(); }))
            Ui.Field<ToolStripMenuItem>(presenter, "btnAbout").PerformClick();
        presenter.FindForm().Close();
        // The log shows the admin's log-on.
        Assert.Contains("admin logged on", log);
        Assert.Equal("Audio Logger", about);
    }
}
