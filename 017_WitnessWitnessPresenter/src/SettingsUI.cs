/*
 * Hosts SettingsUC above right-aligned OK and Cancel buttons. Callers use the ShowDialog overload
 * that takes the settings. OK closes the dialog only when SettingsUC.GetSettings returns a
 * non-null result, which then becomes the return value.
 */
using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace Witness.WitnessPresenter
{
    /// <summary>The settings dialog: SettingsUC with OK and Cancel.</summary>
    public class SettingsUI : KryptonForm
    {
        private SettingsUC settingsUC;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;
        /// <summary>
        /// The value ShowDialog(owner, settings) returns; it stays null unless OK succeeds.
        /// </summary>
        private Settings result;

        public SettingsUI()
        {
            settingsUC = new SettingsUC { Name = "settingsUC", Dock = DockStyle.Top };
            btnOK = new KryptonButton { Name = "btnOK", Text = "OK", Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnCancel = new KryptonButton { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnOK.Click += new EventHandler(btnOK_Click);
            // The form is as wide as the user control and 40 pixels taller, leaving a strip for
            // the buttons.
            ClientSize = new System.Drawing.Size(settingsUC.Width, settingsUC.Height + 40);
            // Cancel sits 8 pixels from the bottom-right corner, and OK sits 8 pixels to its left.
            btnCancel.Location = new System.Drawing.Point(ClientSize.Width - btnCancel.Width - 8, ClientSize.Height - btnCancel.Height - 8);
            btnOK.Location = new System.Drawing.Point(btnCancel.Left - btnOK.Width - 8, btnCancel.Top);
            Controls.AddRange(new Control[] { btnOK, btnCancel, settingsUC });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "SettingsUI";
        }

        /// <summary>Edits a copy of settings; returns it on OK, or null when cancelled.</summary>
        public Settings ShowDialog(IWin32Window owner, Settings settings)
        {
            // Reset first so a cancelled dialog returns null and not the result of an earlier
            // showing.
            result = null;
            settingsUC.SetSettings(settings);
            ShowDialog(owner);
            return result;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // GetSettings has shown why when it returns null, and the dialog stays open.
            result = settingsUC.GetSettings();
            if (result != null)
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}
