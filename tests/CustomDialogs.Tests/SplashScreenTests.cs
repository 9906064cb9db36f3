/*
 * Checks that SplashScreen opens one SplashDialog form whose progress bar, message label and
 * version label reflect ProgramVersion and UpdateProgressInfo(value, maximum, message), and that
 * Close removes that form from Application.OpenForms.
 */
using System.Linq;
using System.Windows.Forms;
using CustomDialogs;
using Xunit;

public class SplashScreenTests
{
    [Fact]
    public void SplashShowsTheVersionAndProgressUntilClosed()
    {
        var splash = new SplashScreen();
        splash.ProgramVersion = "2.0";
        splash.Show();
        splash.UpdateProgressInfo(2, 4, "Loading playlists");
        // Single throws unless exactly one SplashDialog is open.
        Form dialog = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "SplashDialog");
        var bar = (ProgressBar)dialog.Controls["progressBar"];
        Assert.Equal(2, bar.Value);
        Assert.Equal(4, bar.Maximum);
        Assert.Equal("Loading playlists", dialog.Controls["lblMessage"].Text);
        Assert.Equal("2.0", dialog.Controls["lblVersion"].Text);
        splash.Close();
        Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.GetType().Name == "SplashDialog");
    }
}
