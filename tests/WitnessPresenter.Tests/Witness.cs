/*
 * Starts the Witness server host in an AppDomain of its own, once for every test class in the
 * "Witness" collection, and points the presenter's settings at it. The constructor sets the audio
 * output variable and the settings only after the host has started. Dispose stops the host before
 * unloading its domain. SettingsTests checks the connection test and folder check of the settings
 * dialog against this server.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Witness.WitnessPresenter;
using Xunit;

/// <summary>
/// The Witness server stand-in in an AppDomain of its own, as on another machine, and the
/// presenter's settings pointing at it.
/// </summary>
public class WitnessServer : IDisposable
{
    public readonly string Folder = Audio.TempFolder();
    readonly AppDomain domain;
    readonly Witness.Server.Host host;

    public WitnessServer()
    {
        // The new domain gets the test's base directory so it can load the server assembly from
        // the test output folder.
        domain = AppDomain.CreateDomain("witness server", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
        // CreateInstanceAndUnwrap returns a proxy, so calls on host cross into the server's
        // domain.
        host = (Witness.Server.Host)domain.CreateInstanceAndUnwrap("WitnessServer", "Witness.Server.Host");
        host.Start("localhost");
        Environment.SetEnvironmentVariable("RADIO_AUDIO_OUT", Folder);
        // The settings use the fa-IR culture, which gives the message texts the tests expect.
        Settings.SetSettings(new Settings { ServerName = "localhost", WorkingFolder = Folder, Culture = "fa-IR" }, true);
    }

    public void Dispose()
    {
        // The host is stopped while its domain is still loaded, and the domain is unloaded only
        // after that.
        host.Stop();
        AppDomain.Unload(domain);
    }
}

[CollectionDefinition("Witness")]
public class WitnessCollection : ICollectionFixture<WitnessServer>
{
}

[Collection("Witness")]
public class SettingsTests
{
    [Fact]
    public void TheSettingsDialogTestsTheConnectionAndRefusesAMissingFolder()
    {
        var messages = new System.Collections.Generic.List<string>();
        Settings result;
        using (Ui.AnswerMessages(messages))
        using (Ui.Answer("SettingsUI", form =>
        {
            // All the work happens on the first showing. Once messages have been captured, later
            // calls do nothing.
            if (messages.Count == 0)
            {
                // The first test against the configured server succeeds and the one against an
                // unknown host fails. OK is then refused for the missing folder and accepted with
                // valid values.
                Ui.Find<Button>(form, "btnTest").PerformClick();
                Ui.Type(form, "txtServer", "no-such-server.invalid");
                Ui.Find<Button>(form, "btnTest").PerformClick();
                Ui.Type(form, "txtSavePath", Path.Combine(Settings.Current.WorkingFolder, "missing"));
                Ui.Find<Button>(form, "btnOK").PerformClick();
                Ui.Type(form, "txtServer", "localhost");
                Ui.Type(form, "txtSavePath", Path.GetTempPath());
                Ui.Find<Button>(form, "btnOK").PerformClick();
            }
        }))
        {
            result = new SettingsUI().ShowDialog(null, Settings.Current);
        }
        Assert.Equal(new[] { "ارتباط انجام شد.", "ارتباط ناموفق است.", "مسير ذخيره سازي وارد شده وجود ندارد." }, messages);
        Assert.Equal(Path.GetTempPath(), result.WorkingFolder);
        // ShowDialog returns the edited settings without replacing Settings.Current.
        Assert.NotEqual(Path.GetTempPath(), Settings.Current.WorkingFolder);
    }
}
