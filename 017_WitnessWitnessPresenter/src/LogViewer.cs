/*
 * Shows the server's log read-only in a scrolling, unwrapped text box. The text is fetched once,
 * in the constructor, and the viewer does not refresh it while open.
 */
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace Witness.WitnessPresenter
{
    /// <summary>Shows the server's log, read from the log service when the viewer is made.</summary>
    public class LogViewer : KryptonForm
    {
        private KryptonTextBox txtLog;

        public LogViewer()
        {
            txtLog = new KryptonTextBox { Name = "txtLog", Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
            // The call to the log service happens while the form is built, so a slow or failing
            // service delays or stops the viewer's creation.
            txtLog.Text = ServiceLocator.Locator.LogService.GetLog();
            Controls.Add(txtLog);
            ClientSize = new Size(640, 400);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            Name = "LogViewer";
        }
    }
}
