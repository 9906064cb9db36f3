/*
 * Opens the server settings dialog twice from the presenter menu and answers each opening with the
 * next case of a step counter. In the first pass, OK is pressed too early on the export and backup
 * tabs to draw their checks, and the fields are then corrected. The same pass sets credentials on
 * a share, exports the radio list, adds and renames radios, and saves. The second pass deletes a
 * radio. Message boxes are captured instead of shown, and after the presenter closes, each setting
 * is read back through the server's remoting services.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Galrovel.Common.Remoting;
using Witness.Common;
using Witness.WitnessPresenter;
using Xunit;

[Collection("Witness")]
public class ServerSettingsTests
{
    readonly WitnessServer server;

    public ServerSettingsTests(WitnessServer server)
    {
        this.server = server;
    }

    /// <summary>
    /// Gets a client for the named service on port 4001 of the local server through
    /// ActivatorHelper.
    /// </summary>
    static T Service<T>(string name)
    {
        return ActivatorHelper.GetService<T>("tcp://{0}:4001/{1}", "localhost", name);
    }

    /// <summary>
    /// Returns the first item matching `which` in the list behind the form's named BindingSource.
    /// First throws if nothing matches.
    /// </summary>
    static T Bound<T>(Form form, string source, Func<T, bool> which)
    {
        return ((IEnumerable<T>)Ui.Field<BindingSource>(form, source).DataSource).First(which);
    }

    [Fact]
    public void ExportBackupSharesAndRadiosAreSavedOnOkAfterTheirChecks()
    {
        WitnessPresentorUI presenter = PresenterTests.Open();
        var messages = new List<string>();
        string export = Path.Combine(server.Folder, "radios.bin");
        int step = 0;
        bool busy = false;
        using (Ui.AnswerMessages(messages))
        using (Ui.Answer(f => f.GetType().Name == "DialogForm", dialog =>
        {
            // The save dialog opened by the export button is answered by replacing its default
            // file name with a path in the server folder and pressing Save.
            Ui.AllControls(dialog).OfType<ComboBox>().First(c => c.Text == "AudioLoggerRadioList.bin").Text = export;
            Ui.AllControls(dialog).OfType<Button>().First(b => b.Text == "Save").PerformClick();
        }))
        using (Ui.Answer("ServerSettings", form =>
        {
            // busy stops a nested call from starting another step while one is running. step++
            // gives each opening of the dialog its own case.
            if (busy)
                return;
            busy = true;
            var navigator = Ui.Find<TabControl>(form, "kryptonNavigator1");
            var ok = Ui.Find<Button>(form, "btnOK");
            switch (step++)
            {
                case 0:
                    Bound<RadioAutoExportConfig>(form, "autoExportBindingSource", c => c.RadioID == 1).Enabled = true;
                    // OK with auto export enabled but no WAV folder raises the first captured
                    // message and keeps the dialog open, so the folder is filled in afterwards.
                    ok.PerformClick();
                    Bound<RadioAutoExportConfig>(form, "autoExportBindingSource", c => c.RadioID == 1).DestinationWAVFolder = @"\\archive\wav";
                    navigator.SelectedIndex = 1;
                    RecorderBackupConfig backup = Bound<RecorderBackupConfig>(form, "radioBackupConfigBindingSource", c => c.RadioID == 1);
                    backup.Enabled = true;
                    backup.BackupFolder = @"D:\backup";
                    // A local backup folder is refused with the second message, and the network
                    // path set next is accepted.
                    ok.PerformClick();
                    backup.BackupFolder = @"\\archive\backup";
                    navigator.SelectedIndex = 2;
                    // The third tab lists the WAV folder just entered as a share. Its user name is
                    // read back through the radio's auto-export config.
                    DirectoryPath share = Bound<DirectoryPath>(form, "dirPathBSource", p => p.Directory == @"\\archive\wav");
                    share.UserName = "recorder";
                    share.Password = "secret";
                    navigator.SelectedIndex = 3;
                    Ui.Find<Button>(form, "btnExportRadioList").PerformClick();
                    var radios = Ui.Field<BindingSource>(form, "radioBindingSource");
                    ((Radio)radios.AddNew()).Title = "Radio 4";
                    radios.EndEdit();
                    Bound<Radio>(form, "radioBindingSource", r => r.ID == 3).Title = "Radio Three";
                    ok.PerformClick();
                    break;
                case 1:
                    navigator.SelectedIndex = 3;
                    var list = Ui.Field<BindingSource>(form, "radioBindingSource");
                    // The list is positioned on the renamed radio so the delete button acts on it,
                    // and its confirmation is the third captured message.
                    list.Position = list.IndexOf(Bound<Radio>(form, "radioBindingSource", r => r.Title == "Radio Three"));
                    Ui.Find<Button>(form, "btnDeleteRadio").PerformClick();
                    ok.PerformClick();
                    break;
            }
            busy = false;
        }))
        {
            Ui.Field<ToolStripMenuItem>(presenter, "mnuServerConfig").PerformClick();
            // Between the two openings the server already holds four radios, so the first OK saved
            // them.
            Assert.Equal(new[] { "Radio 1", "Radio 2", "Radio Three", "Radio 4" }, Service<IRadiosService>("RadiosService.rem").GetAllRadios().Select(r => r.Title));
            Ui.Field<ToolStripMenuItem>(presenter, "mnuServerConfig").PerformClick();
        }
        presenter.FindForm().Close();

        Assert.Equal(new[] { "مقدار پوشه ذخيره سازي WAV ميبايست وارد شود.", "مسير ذخيره سازي مي بايست روي شبكه انتخاب شود.", "آيا از حدف آيتم انتخاب شده اطمينان داريد؟" }, messages);
        Assert.Equal(@"\\archive\wav", Service<IAutoExportService>("AutoExportService.rem").GetAutoExportWaveFolder(1));
        RadioAutoExportConfig saved = Service<IAutoExportService>("AutoExportService.rem").GetRadioSettings(1).First(c => c.RadioID == 1);
        Assert.Equal("recorder", saved.DestinationWAVDirectoryPath.UserName);
        Assert.Equal(@"\\archive\backup", Service<IBackupService>("BackupService.rem").GetRadioSettings(1).First(c => c.RadioID == 1).BackupFolder);
        Assert.Equal(new[] { "Radio 1", "Radio 2", "Radio 4" }, Service<IRadiosService>("RadiosService.rem").GetAllRadios().Select(r => r.Title));
        using (var file = File.OpenRead(export))
            Assert.Equal(3, ((Radio[])new BinaryFormatter().Deserialize(file)).Length);
    }
}
