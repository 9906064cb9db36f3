/*
 * A fixed-size about box that stacks an image, a bold name, a version and a right-to-left licence
 * text above an OK button. Callers set the four properties, each of which writes straight into its
 * control, then show the dialog.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Galrovel.Common.Dialogs
{
    /// <summary>
    /// The about box of the maker's programs: the software's image, name, version and licence text.
    /// </summary>
    public class AboutDialog : Form
    {
        private readonly PictureBox picture = new PictureBox { Name = "picture", Dock = DockStyle.Top, Height = 120, SizeMode = PictureBoxSizeMode.Zoom };
        private readonly Label name = new Label { Name = "name", Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
        private readonly Label version = new Label { Name = "version", Dock = DockStyle.Top, Height = 20, TextAlign = ContentAlignment.MiddleCenter };
        /// <summary>
        /// The licence text fills whatever space the other controls leave.
        /// </summary>
        private readonly Label license = new Label { Name = "license", Dock = DockStyle.Fill, TextAlign = ContentAlignment.TopCenter, RightToLeft = RightToLeft.Yes };

        public AboutDialog()
        {
            Name = "AboutDialog";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 260);
            var ok = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            // Docking runs from the end of the collection: OK is placed at the bottom first, then
            // the picture at the top, with the name and version under it, and the licence text
            // fills the rest.
            Controls.AddRange(new Control[] { license, version, name, picture, ok });
            AcceptButton = ok;
        }

        public string SoftwareName
        {
            get { return name.Text; }
            // The name also becomes the window title.
            set { name.Text = value; Text = value; }
        }

        public Image SoftwareImage
        {
            get { return picture.Image; }
            set { picture.Image = value; }
        }

        public string PackageVersion
        {
            get { return version.Text; }
            set { version.Text = value; }
        }

        public string LicenseInfo
        {
            get { return license.Text; }
            set { license.Text = value; }
        }
    }
}
