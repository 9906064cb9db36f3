using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Module.Forms
{
    /// <summary>
    /// The characters (users): name, user name, roles, FTP space (GB) and whether they may log in.
    /// New, edited and deleted rows are written to the database on Save; what it refuses stays unsaved.
    /// </summary>
    public class UserManagementForm : Form
    {
        private DataGridView grdUsers;
        private Button btnSave;
        private Button btnClose;

        public UserManagementForm()
        {
            grdUsers = new Galrovel.Common.BoundDataGridView { Name = "grdUsers", Dock = DockStyle.Fill, DataSource = new DataModule.EditView(DataModule.the.@global.Character, "", "") };
            btnSave = new Button { Name = "btnSave", Text = "Save", Dock = DockStyle.Right };
            btnClose = new Button { Name = "btnClose", Text = "Close", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            btnSave.Click += new EventHandler(btnSave_Click);
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.AddRange(new Control[] { btnSave, btnClose });
            Controls.AddRange(new Control[] { grdUsers, buttons });
            CancelButton = btnClose;
            ClientSize = new Size(700, 400);
            StartPosition = FormStartPosition.CenterParent;
            Text = "User management";
            grdUsers.DataBindingComplete += delegate { grdUsers.Columns["Id"].ReadOnly = true; };
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            DataModule.EndEdit(grdUsers);
            DataModule.Save(DataModule.the.@global.Character);
        }
    }
}
