using System.Drawing;
using System.Windows.Forms;

namespace CustomDialogs
{
    /// <summary>
    /// The window behind SplashScreen: the background image, the program's version, and the progress of the
    /// start with its message.
    /// </summary>
    internal class SplashDialog : Form
    {
        private readonly Label lblVersion;
        private readonly Label lblMessage;
        private readonly ProgressBar progressBar;

        public SplashDialog()
        {
            lblVersion = new Label { Name = "lblVersion", Dock = DockStyle.Top, Height = 20, TextAlign = ContentAlignment.MiddleRight, BackColor = Color.Transparent };
            lblMessage = new Label { Name = "lblMessage", Dock = DockStyle.Bottom, Height = 20, BackColor = Color.Transparent };
            progressBar = new ProgressBar { Name = "progressBar", Dock = DockStyle.Bottom, Height = 12 };
            Controls.Add(lblVersion);
            Controls.Add(lblMessage);
            Controls.Add(progressBar);
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(400, 250);
        }

        public string ProgramVersion
        {
            get { return lblVersion.Text; }
            set { lblVersion.Text = value; }
        }

        /// <summary>
        /// Shows step current of upperBound with its message, and repaints at once.
        /// </summary>
        public void UpdateProgressInfo(int current, int upperBound, string message)
        {
            progressBar.Maximum = upperBound;
            progressBar.Value = current;
            lblMessage.Text = message;
            Refresh();
            // Under Mono the form's repaint leaves its labels, whose windows paint on their own, until
            // the caller's busy thread gets back to the message loop.
            lblVersion.Update();
            lblMessage.Update();
        }
    }
}
