/*
 * A right-to-left log-on dialog that requires both a user name and a password before it asks the
 * user management service to log on. A failed log-on keeps the dialog open with the password
 * selected. A successful one sets User, stores the user name in History for the next time, and
 * closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Galrovel.Common.Remoting;
using Witness.Common;
using MultiLang;

namespace Witness.WitnessPresenter
{
    /// <summary>
    /// The log-on dialog: the server checks the user name and password and gives the user. The
    /// last user name is remembered in History.
    /// </summary>
    public class Login : KryptonForm
    {
        private KryptonLabel lblUsername;
        private KryptonLabel lblPassword;
        private KryptonTextBox txtUsername;
        private KryptonTextBox txtPassword;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;

        public Login()
        {
            lblUsername = new KryptonLabel { Name = "lblUsername", Text = "نام كاربري", Location = new Point(200, 15) };
            lblPassword = new KryptonLabel { Name = "lblPassword", Text = "كلمه عبور", Location = new Point(200, 45) };
            // The user name box starts with the last name that logged on successfully.
            txtUsername = new KryptonTextBox { Name = "txtUsername", Bounds = new Rectangle(12, 12, 180, 20), Text = History.Default.LastUsername };
            txtPassword = new KryptonTextBox { Name = "txtPassword", Bounds = new Rectangle(12, 42, 180, 20), UseSystemPasswordChar = true };
            btnOK = new KryptonButton { Name = "btnOK", Text = "OK", Bounds = new Rectangle(12, 80, 85, 25) };
            // Cancel and Escape close with Cancel, and User stays null.
            btnCancel = new KryptonButton { Name = "btnCancel", Text = "Cancel", Bounds = new Rectangle(107, 80, 85, 25), DialogResult = DialogResult.Cancel };
            btnOK.Click += new EventHandler(btnOK_Click);
            Controls.AddRange(new Control[] { lblUsername, lblPassword, txtUsername, txtPassword, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(290, 117);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            RightToLeft = RightToLeft.Yes;
            Name = "Login";
        }

        /// <summary>The user logged on, after OK.</summary>
        public User User { get; private set; }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only an exactly empty box is rejected; spaces alone pass on to the service.
            if (txtUsername.Text == String.Empty)
            {
                KryptonMessageBox.Show(this, ml.ml_string(94, "نام كاربري وارد نشده است"), ml.ml_string(89, "نقص اطلاعات"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                txtUsername.Focus();
                return;
            }
            if (txtPassword.Text == String.Empty)
            {
                KryptonMessageBox.Show(this, ml.ml_string(95, "كلمه عبور وارد نشده است"), ml.ml_string(89, "نقص اطلاعات"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                txtPassword.Focus();
                return;
            }
            User user;
            try
            {
                // ServiceCallCancelledException is the exception ActivatorHelper's proxies throw
                // when a failure handler cancels the call. It ends the attempt silently and leaves
                // the dialog open.
                user = ServiceLocator.Locator.UserManagementService.PerformLogon(txtUsername.Text, txtPassword.Text);
            }
            catch (ServiceCallCancelledException)
            {
                return;
            }
            // A null user means the service refused the name and password; the password is
            // selected so it can be typed again.
            if (user == null)
            {
                KryptonMessageBox.Show(this, "نام كاربري يا كلمه عبور نادرست است.", ml.ml_string(111, "خطا"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                txtPassword.SelectAll();
                txtPassword.Focus();
                return;
            }
            User = user;
            // The name stored is the one the service returns, which may differ from what was
            // typed.
            History.Default.LastUsername = user.UserName;
            DialogResult = DialogResult.OK;
        }
    }
}
