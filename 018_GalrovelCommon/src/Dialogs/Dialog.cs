using System.Drawing;
using System.Windows.Forms;

namespace Galrovel.Common.Dialogs
{
    /// <summary>
    /// The message dialog of the maker's programs: the text, read right to left, with the buttons asked for.
    /// </summary>
    public static class Dialog
    {
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // With no owner the dialog is centred on the screen and shown without a parent.
            using (var form = new Form { Name = "GalrovelDialog", Text = caption, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false,
                StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent, ShowInTaskbar = false, RightToLeft = RightToLeft.Yes,
                RightToLeftLayout = true, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Padding = new Padding(12) })
            {
                var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill };
                var message = new Label { Name = "message", Text = text, AutoSize = true, MaximumSize = new Size(400, 0), Margin = new Padding(0, 0, 0, 12) };
                // Any icon other than None puts an image beside the text.
                if (icon != MessageBoxIcon.None)
                    message.Image = SystemIcons.Information.ToBitmap();
                var row = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.LeftToRight };
                foreach (DialogResult result in Results(buttons))
                {
                    // The button's text and name come from the result's enum name: Yes gives "Yes"
                    // and "btnYes".
                    var button = new Button { Name = "btn" + result, Text = result.ToString(), DialogResult = result };
                    row.Controls.Add(button);
                    // Enter presses the first button: OK, Yes, Retry or Abort.
                    if (form.AcceptButton == null)
                        form.AcceptButton = button;
                    // Escape is the last Cancel or No button; for YesNoCancel, No is set first and
                    // then replaced by Cancel. A lone OK is both the accept and the cancel button.
                    // AbortRetryIgnore sets no cancel button.
                    if (result == DialogResult.Cancel || result == DialogResult.No || buttons == MessageBoxButtons.OK)
                        form.CancelButton = button;
                }
                layout.Controls.Add(message);
                layout.Controls.Add(row);
                form.Controls.Add(layout);
                return owner == null ? form.ShowDialog() : form.ShowDialog(owner);
            }
        }

        /// <summary>
        /// Gives the buttons in display order; any value not listed gets a single OK.
        /// </summary>
        static DialogResult[] Results(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                    return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.YesNo:
                    return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.YesNoCancel:
                    return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.RetryCancel:
                    return new[] { DialogResult.Retry, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore:
                    return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                default:
                    return new[] { DialogResult.OK };
            }
        }
    }
}
