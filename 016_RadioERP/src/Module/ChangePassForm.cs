using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Module.Forms
{
    /// <summary>
    /// Changes the logged-on character's password: the old one, the new one and its confirmation.
    /// A mismatch or a wrong old password is refused and the window stays open.
    /// </summary>
    public class ChangePassForm : Form
    {
        private TextBox txtOld;
        private TextBox txtNew;
        private TextBox txtConfirm;
        private Label lblMessage;
        private Button btnOK;
        private Button btnCancel;

        public ChangePassForm()
        {
            txtOld = new TextBox { Name = "txtOld", Location = new Point(130, 12), Width = 150, UseSystemPasswordChar = true };
            txtNew = new TextBox { Name = "txtNew", Location = new Point(130, 42), Width = 150, UseSystemPasswordChar = true };
            txtConfirm = new TextBox { Name = "txtConfirm", Location = new Point(130, 72), Width = 150, UseSystemPasswordChar = true };
            lblMessage = new Label { Name = "lblMessage", Location = new Point(12, 100), Size = new Size(270, 20), ForeColor = Color.Red };
            btnOK = new Button { Name = "btnOK", Text = "OK", Location = new Point(124, 126) };
            btnCancel = new Button { Name = "btnCancel", Text = "Cancel", Location = new Point(205, 126), DialogResult = DialogResult.Cancel };
            btnOK.Click += new EventHandler(btnOK_Click);
            Controls.AddRange(new Control[] {
                new Label { Text = "Old password", Location = new Point(12, 15), AutoSize = true }, txtOld,
                new Label { Text = "New password", Location = new Point(12, 45), AutoSize = true }, txtNew,
                new Label { Text = "Confirm", Location = new Point(12, 75), AutoSize = true }, txtConfirm,
                lblMessage, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(294, 161);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Change password";
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (txtNew.Text != txtConfirm.Text)
            {
                lblMessage.Text = "The new password and its confirmation differ.";
                txtConfirm.Focus();
                return;
            }
            if (!DataModule.Execute("UPDATE Character SET Password = @New WHERE Id = @Id AND Password = @Old",
                new[] { "@New", "@Id", "@Old" }, new object[] { txtNew.Text, DataModule.UserState.Id, txtOld.Text }))
            {
                lblMessage.Text = "The old password is wrong.";
                txtOld.SelectAll();
                txtOld.Focus();
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
