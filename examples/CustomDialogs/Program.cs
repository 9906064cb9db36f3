// Example: CustomDialogs' splash screen with its progress, then the extended message box with details,
// a report callback and the "always do this" answer.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CustomDialogs;

static class Program
{
    [STAThread]
    static void Main()
    {
        using (var splash = new SplashScreen())
        {
            splash.BackgroundImage = new Bitmap(400, 250);
            splash.ProgramVersion = "Version 1.0";
            splash.Show();
            // Five steps of 300 ms each keep the splash up for about 1.5 seconds before the using
            // block disposes it.
            for (int i = 1; i <= 5; i++)
            {
                splash.UpdateProgressInfo(i, 5, "Loading part " + i + " of 5");
                Thread.Sleep(300);
            }
        }

        using (var box = new ExtendedMessageBox(MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1,
            (sender, e) => MessageBox.Show(e.Details, "Report of: " + e.Caption), true))
        {
            box.Text = "The playlist has changed. Save it?";
            box.Caption = "Playlist";
            box.Details = "3 items added\r\n1 item removed";
            DialogResult first = box.ShowDialog();
            // The same instance is shown a second time. The printed line marks the answers as
            // given for the user only when AutoAnswerChecked is true.
            DialogResult second = box.ShowDialog();
            Console.WriteLine("First answer: " + first + ", second: " + second + (box.AutoAnswerChecked ? " (answered for you)" : ""));
        }
    }
}
