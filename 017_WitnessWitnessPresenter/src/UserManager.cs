/*
 * A dialog that lists the radio users related to the logged-on user and lets them be added,
 * edited, deleted, enabled or disabled through UserDetails and the locator's user management
 * service. OnLoad fetches the list, moves the logged-on user to the top and fills the list view,
 * whose items carry their User in Tag. Selection changes decide which buttons are enabled and what
 * the enable button says. Each action updates only the affected row. A cancelled service call
 * closes the dialog during load and quietly abandons any other action.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Galrovel.Common.Remoting;
using Witness.Common;
using ComponentFactory.Krypton.Toolkit;
using static Witness.WitnessPresenter.ServiceLocator;

namespace Witness.WitnessPresenter
{
    public class UserManager : KryptonForm
    {
        private System.ComponentModel.IContainer components = null;
        private KryptonLabel label1;
        private ListView lstUsers;
        private KryptonButton btnNewUser;
        private KryptonButton btnEditUser;
        private KryptonButton btnDeleteUser;
        private KryptonButton btnOK;
        private ColumnHeader colUserName;
        private ColumnHeader colName;
        private ColumnHeader colFamily;
        private ColumnHeader colRole;
        private KryptonButton btnEnabled;
        private ColumnHeader colEnabled;
        private KryptonPanel kryptonPanel1;
        /// <summary>
        /// This list is only read while filling the view; later adds and deletes change the list
        /// view, not this list.
        /// </summary>
        private IList<User> users;

        public UserManager()
        {
            InitializeComponent();    
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserManager));
            this.label1 = new KryptonLabel();
            this.lstUsers = new ListView();
            this.colUserName = new ColumnHeader();
            this.colName = new ColumnHeader();
            this.colFamily = new ColumnHeader();
            this.colRole = new ColumnHeader();
            this.colEnabled = new ColumnHeader();
            this.btnNewUser = new KryptonButton();
            this.btnEditUser = new KryptonButton();
            this.btnDeleteUser = new KryptonButton();
            this.btnOK = new KryptonButton();
            this.btnEnabled = new KryptonButton();
            this.kryptonPanel1 = new KryptonPanel();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.SuspendLayout();
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.label1.Values.Text = resources.GetString("label1.Values.Text");
            resources.ApplyResources(this.lstUsers, "lstUsers");
            this.lstUsers.Columns.AddRange(new ColumnHeader[] {
                this.colUserName,
                this.colName,
                this.colFamily,
                this.colRole,
                this.colEnabled});
            this.lstUsers.FullRowSelect = true;
            this.lstUsers.GridLines = true;
            this.lstUsers.HideSelection = false;
            this.lstUsers.Name = "lstUsers";
            this.lstUsers.ShowItemToolTips = true;
            this.lstUsers.UseCompatibleStateImageBehavior = false;
            this.lstUsers.View = View.Details;
            this.lstUsers.SelectedIndexChanged += new EventHandler(this.lstUsers_SelectedIndexChanged);
            resources.ApplyResources(this.colUserName, "colUserName");
            resources.ApplyResources(this.colName, "colName");
            resources.ApplyResources(this.colFamily, "colFamily");
            resources.ApplyResources(this.colRole, "colRole");
            resources.ApplyResources(this.colEnabled, "colEnabled");
            resources.ApplyResources(this.btnNewUser, "btnNewUser");
            this.btnNewUser.Name = "btnNewUser";
            this.btnNewUser.Values.Text = resources.GetString("btnNewUser.Values.Text");
            this.btnNewUser.Click += new EventHandler(this.btnNewUser_Click);
            resources.ApplyResources(this.btnEditUser, "btnEditUser");
            this.btnEditUser.Name = "btnEditUser";
            this.btnEditUser.Values.Text = resources.GetString("btnEditUser.Values.Text");
            this.btnEditUser.Click += new EventHandler(this.btnEditUser_Click);
            resources.ApplyResources(this.btnDeleteUser, "btnDeleteUser");
            this.btnDeleteUser.Name = "btnDeleteUser";
            this.btnDeleteUser.Values.Text = resources.GetString("btnDeleteUser.Values.Text");
            this.btnDeleteUser.Click += new EventHandler(this.btnDeleteUser_Click);
            this.btnOK.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Values.Text = resources.GetString("btnOK.Values.Text");
            resources.ApplyResources(this.btnEnabled, "btnEnabled");
            this.btnEnabled.Name = "btnEnabled";
            this.btnEnabled.Values.Text = resources.GetString("btnEnabled.Values.Text");
            this.btnEnabled.Click += new EventHandler(this.btnEnabled_Click);
            this.kryptonPanel1.Controls.Add(this.btnEditUser);
            this.kryptonPanel1.Controls.Add(this.btnOK);
            this.kryptonPanel1.Controls.Add(this.btnEnabled);
            this.kryptonPanel1.Controls.Add(this.btnDeleteUser);
            this.kryptonPanel1.Controls.Add(this.btnNewUser);
            this.kryptonPanel1.Controls.Add(this.lstUsers);
            this.kryptonPanel1.Controls.Add(this.label1);
            resources.ApplyResources(this.kryptonPanel1, "kryptonPanel1");
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.AutoScaleMode = AutoScaleMode.None;
            this.CancelButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.kryptonPanel1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserManager";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                users = Locator.UserManagementService.GetRelativeRadioUsers(WitnessPresentorUI.LoggedOnUser);
                // Remove returns true only when the logged-on user is present, so the user is
                // moved to index 0, never added; matching follows User's own equality.
                if (users.Remove(WitnessPresentorUI.LoggedOnUser))
                {
                    users.Insert(0, WitnessPresentorUI.LoggedOnUser);
                }              
                FillListView();
            }
            catch (ServiceCallCancelledException)
            {
                // A cancelled fetch closes the form and skips base.OnLoad, so the Load event is
                // not raised.
                this.Close();
                return;
            }
            base.OnLoad(e);
        }

        private void FillListView()
        {
            lstUsers.Items.Clear();
            // This return keeps the selection of index 0 below from running on an empty list.
            if (users.Count == 0)
            {
                return;
            }
            ListViewItem item;
            foreach (User u in users)
            {
                item = CreateItemByUser(u);
                lstUsers.Items.Add(item);
            }
            // Selecting the first row raises SelectedIndexChanged, which sets the button states;
            // after OnLoad that row is the logged-on user if they were in the list.
            lstUsers.SelectedIndices.Add(0);
        }

        private ListViewItem CreateItemByUser(User u)
        {
            // The column order here must match SubItems indexes 1 to 4, which the edit and enable
            // handlers update in place.
            ListViewItem item = new ListViewItem(
                new string[] { u.UserName,
                        u.FirstName,
                        u.LastName,
                        GetRoleString(u.Type),
                        GetEnabledString(u.Enabled) });
            item.Tag = u;
            return item;
        }

        private string GetEnabledString(bool p)
        {
            if (!p)
            {
                return global::MultiLang.ml.ml_string(103, "غير\u200Cفعال");
            }
            return global::MultiLang.ml.ml_string(102, "فعال");
        }

        private string GetRoleString(UserType userType)
        {
            switch (userType)
            {
                case UserType.Operator:
                    return global::MultiLang.ml.ml_string(33, "اپراتور");
                case UserType.Administrator:
                    return global::MultiLang.ml.ml_string(32, "مدير");
                case UserType.SystemAdministrator:
                    return global::MultiLang.ml.ml_string(163, "مدير سيستم");
                default:
                    // Any user type other than the three listed gets the generic label.
                    return global::MultiLang.ml.ml_string(71, "عادي");
            }
        }

        private void lstUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedIndexChangedActions();
        }

        private void SelectedIndexChangedActions()
        {
            // With nothing selected, every action button is disabled.
            if (this.lstUsers.SelectedIndices.Count == 0)
            {
                btnDeleteUser.Enabled = btnEditUser.Enabled = btnEnabled.Enabled = false;
                btnEnabled.Text = global::MultiLang.ml.ml_string(103, "غير\u200Cفعال");
            }
            else
            {
                User loggedOnUser = WitnessPresentorUI.LoggedOnUser;
                User u = (User)lstUsers.SelectedItems[0].Tag;
                // The default admin and the logged-on user can be edited but not deleted or
                // toggled.
                if (User.IsDefaultAdmin(u) || loggedOnUser.Equals(u))
                {
                    btnDeleteUser.Enabled = btnEnabled.Enabled = false;
                    btnEditUser.Enabled = true;
                }
                else
                {
                    btnDeleteUser.Enabled = btnEditUser.Enabled = btnEnabled.Enabled = true;
                }
                // The caption names the state the button would switch to: an enabled user shows
                // the disabled label, and a disabled user shows the enabled label.
                btnEnabled.Text = u.Enabled ? global::MultiLang.ml.ml_string(103, "غير\u200Cفعال") : global::MultiLang.ml.ml_string(102, "فعال");
            }
        }

        private void btnEditUser_Click(object sender, EventArgs e)
        {
            // A selection exists here because the edit button is enabled only when one does.
            ListViewItem item = lstUsers.SelectedItems[0];
            User u = (User)item.Tag;
            u = UserDetails.Modify(this, u);
            // A null result from Modify means the edit was abandoned, and the row is left
            // unchanged.
            if (u == null)
            {
                return;
            }
            item.Text = u.UserName;
            item.SubItems[1].Text = u.FirstName;
            item.SubItems[2].Text = u.LastName;
            item.SubItems[3].Text = GetRoleString(u.Type);
            item.SubItems[4].Text = GetEnabledString(u.Enabled);
            // The returned object replaces the Tag because it may not be the instance that was
            // passed in.
            item.Tag = u;

            // Button states are refreshed because the edit may have changed the user's enabled
            // state.
            SelectedIndexChangedActions();
        }

        private void btnNewUser_Click(object sender, EventArgs e)
        {
            User u = UserDetails.Insert(this);
            if (u == null)
            {
                return;
            }
            ListViewItem item = CreateItemByUser(u);
            lstUsers.Items.Add(item);
            // The new row is appended at the end and becomes the only selection.
            lstUsers.SelectedItems.Clear();
            lstUsers.SelectedIndices.Add(lstUsers.Items.Count - 1);
        }

        private void btnDeleteUser_Click(object sender, EventArgs e)
        {
            if (lstUsers.SelectedIndices.Count == 0)
            {
                return;
            }
            if (KryptonMessageBox.Show(this, global::MultiLang.ml.ml_string(105, "آيا از حذف كاربر انتخاب شده اطمينان داريد؟"),
                global::MultiLang.ml.ml_string(62, "حذف كاربر"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            ListViewItem item = lstUsers.SelectedItems[0];
            User u = (User)item.Tag;
            UserDeleteResult uderr;
            try
            {
                uderr = Locator.UserManagementService.DeleteUser(u);
            }
            catch (ServiceCallCancelledException)
            {
                return;
            }

            // Any result other than these three cases does nothing.
            switch (uderr)
            {
                case UserDeleteResult.Success:
                    // The index is read before removal so the row above gets selected: deleting
                    // row 3 selects row 2, and deleting row 0 gives -1, which Math.Max raises to
                    // 0.
                    int indexToSelect = lstUsers.SelectedIndices[0]-1;
                    this.lstUsers.Items.Remove(item);
                    lstUsers.SelectedIndices.Clear();
                    if (lstUsers.Items.Count > 0)
                    {
                        lstUsers.SelectedIndices.Add(Math.Max(indexToSelect,0));
                    }
                    break;

                case UserDeleteResult.Failure:
                    // On Failure the row is kept and the user is told the selected user does not
                    // exist.
                    KryptonMessageBox.Show(this, global::MultiLang.ml.ml_string(100, "كاربر انتخاب شده وجود ندارد."),
                                global::MultiLang.ml.ml_string(101, "كاربر يافت نشد"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                // Locked leaves the row in place and shows an error instead of deleting.
                case UserDeleteResult.Locked:
                    KryptonMessageBox.Show(this, global::MultiLang.ml.ml_string(106, "كاربر قبلاً به سيستم ديگري (يا سيستم جاري( وارد شده است. \r\n امكان حذف كاربر انتخاب شده وجود ندارد."),
                                global::MultiLang.ml.ml_string(107, "كاربر فعال"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
        }

        private void btnEnabled_Click(object sender, EventArgs e)
        {
            if (KryptonMessageBox.Show(this, global::MultiLang.ml.ml_string(108, "آيا از تغيير وضعيت كاربر انتخاب شده اطمينان داريد؟"),
                global::MultiLang.ml.ml_string(109, "وضعيت كاربر"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            // The enable button is enabled only when a row is selected, so index 0 exists.
            ListViewItem item = lstUsers.SelectedItems[0];
            User u = (User)item.Tag;
            // Enabled is flipped before the update and flipped back when the service returns
            // anything but Success or the call is cancelled.
            u.Enabled = !u.Enabled;
            try
            {
                UpdateUserResult uuse = Locator.UserManagementService.UpdateUser(u);
                if (uuse != UpdateUserResult.Success)
                {
                    u.Enabled = !u.Enabled;
                    KryptonMessageBox.Show(this, global::MultiLang.ml.ml_string(110, "به دليل اشكال نامشخص، تغيير وضعيت كاربر امكانپذير نمي باشد."),
                                global::MultiLang.ml.ml_string(111, "خطا"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            catch (ServiceCallCancelledException)
            {
                u.Enabled = !u.Enabled;
                return;
            }
            // This is reached only on Success, where the row and the button caption are refreshed
            // from the new state.
            item.SubItems[4].Text = GetEnabledString(u.Enabled);
            SelectedIndexChangedActions();
        }
    }
}
