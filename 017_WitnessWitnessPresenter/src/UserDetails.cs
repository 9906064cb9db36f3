/*
 * A modal dialog edits one User's first and last name, username, password, gender, role and
 * assigned radios, and a single shared instance of it is reused for every call. Insert asks the
 * user management service for a default user, and both Insert and Modify loop until the service
 * accepts the user or the dialog returns null. Each round shows the dialog through the private
 * Modify, then calls InsertUser or UpdateUser, and shows a message box on a rejected result.
 * SetUser must run before ShowDialog: it binds the text boxes to the user through bindingSource1
 * and fills the role and radio lists. GetUser then copies the combo box selections back into that
 * same object. A ServiceCallCancelledException from the remoting layer ends any of these flows
 * with null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Witness.Common;
using ComponentFactory.Krypton.Toolkit;
using MultiLang;

namespace Witness.WitnessPresenter
{
	public class UserDetails : KryptonForm
	{
		#region declarations
		private User entity;
        /// <summary>
        /// Created on first use by the private Modify and reused for every later dialog, so each
        /// call must reset every setting it depends on.
        /// </summary>
        private static UserDetails ui;

		private System.ComponentModel.IContainer components;
		private KryptonButton btnOK;
		private GroupBox groupBox1;
		private Label label1;
		private ComboBox cmbGender;
		private ListView lstRadios;
		private Label label3;
		private Label label2;
		private KryptonTextBox txtName;
		private KryptonTextBox txtFamily;
		private GroupBox groupBox2;
		private KryptonTextBox txtPassword;
		private KryptonTextBox txtUsername;
		private Label label4;
		private Label label5;
		private GroupBox groupBox3;
		private Label label6;
		private ComboBox cmbRole;
		private Label lblRoleInfo;
		private Label label7;
		private PictureBox pictureBox1;
		private KryptonButton btnCancel;
		private ColumnHeader columnHeader1;
		private BindingSource bindingSource1;
		#endregion

		#region ctors
		public UserDetails()
		{
			InitializeComponent();
            // Sizes the list's one header-less column to fill the list's width.
            columnHeader1.Width = lstRadios.Width - 4;
			// Gender choices do not depend on any user, so they are set once here. Role choices
			// depend on who is logged on, so SetUser refills them each time.
			FillComboBoxes();
		}
		#endregion

		#region private methods
		// فراخوانى همه راديوهاى موجود در سيستم
		private void FillRadiosList()
		{
			lstRadios.Items.Clear();
			IList<Radio> radios;
            // A logged-on default admin can assign any radio in the system; any other user can
            // only assign the radios they have themselves.
            if (User.IsDefaultAdmin(WitnessPresentorUI.LoggedOnUser))
			    radios = ServiceLocator.Locator.RadiosService.GetAllRadios();
            else
                radios = WitnessPresentorUI.LoggedOnUser.Radios;

			ListViewItem lvItem;
			foreach (Radio r in radios)
			{
				lvItem = new ListViewItem(r.Title);
				// The Tag keeps the Radio so that SetUser and lstRadios_ItemChecked can map a
				// ticked item back to its Radio.
				lvItem.Tag = r;
				lstRadios.Items.Add(lvItem);
			}
		}

		// پر کردن مقادیر کمبوها
		private void FillComboBoxes()
		{
			List<Item<Gender>> genderItems = new List<Item<Gender>>(2);
			genderItems.Add(new Item<Gender>(Gender.Male, ml.ml_string(22, "مرد")));
			genderItems.Add(new Item<Gender>(Gender.Female, ml.ml_string(23, "زن")));
			cmbGender.DataSource = genderItems;
			cmbGender.DisplayMember = "Display";
			cmbGender.ValueMember = "Value";
		}

		private void FillUserAccessComboBox()
		{
			UserType[] userTypes = ServiceLocator.Locator.UserManagementService.GetEnabledUserTypes();
			List<Item<UserType>> items = new List<Item<UserType>>(3);

            // The roles offered depend on both the enabled types and the logged-on user. For
            // example, an Admin logged on with all four types enabled gets only Operator and
            // GeneralUser, because the first two checks need a default admin.
            if (User.IsDefaultAdmin(WitnessPresentorUI.LoggedOnUser) && Array.IndexOf(userTypes, UserType.DefaultAdmin) > -1)
                items.Add(new Item<UserType>(UserType.DefaultAdmin, ml.ml_string(163, "مدير سيستم")));
            if (WitnessPresentorUI.LoggedOnUser.Type == UserType.DefaultAdmin && Array.IndexOf(userTypes, UserType.Admin) > -1)
                items.Add(new Item<UserType>(UserType.Admin, ml.ml_string(32, "مدير")));
            if (Array.IndexOf(userTypes, UserType.Operator) > -1)
                items.Add(new Item<UserType>(UserType.Operator, ml.ml_string(33, "اپراتور")));
            if (Array.IndexOf(userTypes, UserType.GeneralUser) > -1)
                items.Add(new Item<UserType>(UserType.GeneralUser, ml.ml_string(71, "عادي")));
            
            // ValueMember is set before DataSource because setting DataSource raises
            // SelectedIndexChanged. With an empty ValueMember, SelectedValue would be the Item
            // itself, and the cast to UserType in cmbRole_SelectedIndexChanged would fail.
            cmbRole.DisplayMember = "Display";
            cmbRole.ValueMember = "Value";
            cmbRole.DataSource = items;
        }

		// اعتبارسنجى فيلدهاى فرم
		private bool ValidateFields()
		{
			// The checks run in order, and only the first missing field is reported and focused.
			// The radio check reads entity.Radios, which lstRadios_ItemChecked keeps in step with
			// the ticks, and the default admin is exempt from it.
			if (txtName.Text == String.Empty)
			{
				KryptonMessageBox.Show(this, ml.ml_string(92, "نام كاربر وارد نشده است"), ml.ml_string(89, "نقص اطلاعات"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
				txtName.Focus();
				return false;
			}
			else if (txtFamily.Text == String.Empty)
			{
				KryptonMessageBox.Show(this, ml.ml_string(93, "نام خانوادگي كاربر وارد نشده است"), ml.ml_string(89, "نقص اطلاعات"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
				txtFamily.Focus();
				return false;
			}
			else if (txtUsername.Text == String.Empty)
			{
				KryptonMessageBox.Show(this, ml.ml_string(94, "نام كاربري وارد نشده است"), ml.ml_string(89, "نقص اطلاعات"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
				txtUsername.Focus();
				return false;
			}
			else if (txtPassword.Text == String.Empty)
			{
				KryptonMessageBox.Show(this, ml.ml_string(95, "كلمه عبور وارد نشده است"), ml.ml_string(89, "نقص اطلاعات"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
				txtPassword.Focus();
				return false;
			}
            else if (entity.Radios.Count == 0 && !User.IsDefaultAdmin(entity))
            {
                KryptonMessageBox.Show(this, ml.ml_string(96, "حداقل يك راديو بايد به كاربر اختصاص داده شود."), ml.ml_string(89, "نقص اطلاعات"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                lstRadios.Focus();
                return false;
            }
            return true;
		}
		#endregion

		#region public

		public void SetUser(User user)
		{
		    // When editing the default admin or your own account, the role group (role combo and
		    // radio list) and the username box are disabled.
		    bool enabled = !User.IsDefaultAdmin(user) && !WitnessPresentorUI.LoggedOnUser.Equals(user);
            groupBox3.Enabled = enabled;
            txtUsername.Enabled = enabled;

            entity = user;
            FillUserAccessComboBox();
			// Binding pushes the user's name, username and password into the text boxes. Edits
			// flow back into this same object when focus leaves a box.
			bindingSource1.DataSource = user;
            cmbRole.SelectedValue = user.Type;
            cmbGender.SelectedValue = user.Gender;
			// The handler is detached so that the ticks set below do not add to or remove from
			// entity.Radios. Otherwise, ticking every item for the default admin would add each
			// radio again to a list that may already hold it.
			lstRadios.ItemChecked -= lstRadios_ItemChecked;
            
			FillRadiosList();
            // The default admin and the logged-on user's own account are shown with every radio
            // ticked. The list cannot be edited in that case because groupBox3 is disabled.
            if (User.IsDefaultAdmin(user) || WitnessPresentorUI.LoggedOnUser.Equals(user))
            {
                foreach (ListViewItem item in lstRadios.Items)
                    item.Checked = true;
            }
            else
            {
                foreach (ListViewItem item in lstRadios.Items)
                    item.Checked = entity.Radios.Contains((Radio)item.Tag);
            }
			// Reattaching here keeps exactly one subscription, the one added in
			// InitializeComponent.
			lstRadios.ItemChecked += lstRadios_ItemChecked;
            
        }

        public User GetUser()
		{
            // Moving focus off the active control validates it, which writes its pending text
            // through its binding into entity before entity is returned.
            GetNextControl(ActiveControl, true).Focus();
			entity.Gender = (Gender)cmbGender.SelectedValue;
            entity.Type = (UserType)cmbRole.SelectedValue;
            // The default admin is returned with an empty radio list, even though every radio was
            // shown ticked.
            if (User.IsDefaultAdmin(entity))
                entity.Radios.Clear();
			return entity;
		}
		#endregion

		#region Events

		/// <summary>
		/// Changes land directly in the User passed to SetUser while the dialog is open, whether or
		/// not OK is later pressed.
		/// </summary>
		void lstRadios_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			if (e.Item.Checked)
				entity.Radios.Add((Radio)e.Item.Tag);
			else
				entity.Radios.Remove((Radio)e.Item.Tag);
		}

		#endregion

		private void UserDetails_VisibleChanged(object sender, EventArgs e)
		{
			txtName.Focus();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			if (!ValidateFields())
				return;
			// Moving focus on commits the active text box's binding to entity before the dialog
			// closes with OK.
			SelectNextControl(ActiveControl, true, true, true, true);
			DialogResult = DialogResult.OK;
		}

		// نمایش فرم ویرایش اطلاعات کاربر
		private static User Modify(IWin32Window owner, User user, string title, bool allowChangeUsername)
		{
            if (ui == null)
                ui = new UserDetails();
			try
			{
				ui.Text = title;
				ui.SetUser(user);

                // The username is editable only when allowChangeUsername is true, as Insert
                // passes. SetUser may also have disabled the box.
                ui.txtUsername.ReadOnly = !allowChangeUsername;

				// Cancel, Escape or closing the window give a result other than OK, so the method
				// falls through to return null.
				if (ui.ShowDialog(owner) == DialogResult.OK)
					return ui.GetUser();
			}
			catch (Galrovel.Common.Remoting.ServiceCallCancelledException)
			{
			}
			return null;
		}

		// نمایش فرم ویرایش اطلاعات کاربر
		// فراخوانی سرویس ذخيره سازی اطلاعات اصلاح شده
		public static User Modify(IWin32Window owner, User user)
		{
			User entity;
			// After a rejected update, the dialog reopens on the same user object, so the values
			// already entered are still there.
			while (true)
			{
				// The entity returned is the same instance as user, because GetUser returns the
				// object that SetUser received.
				entity = Modify(owner, user, ml.ml_string(18,"ويرايش كاربر"), false);
				if (entity == null)
					return null;
				UpdateUserResult result;
				
				try
				{
					result = ServiceLocator.Locator.UserManagementService.UpdateUser(entity);
				}
				catch (Galrovel.Common.Remoting.ServiceCallCancelledException)
				{
					return null;
				}
				
				// Any result other than Ok loops back. Only UserNameDupplicate and NotFound show a
				// message first.
				if (result == UpdateUserResult.Ok)
					break;
				DisplayMessageByResult(result);
			}
            return entity;
		}

        // نمایش فرم ایجاد اطلاعات کاربر
		// فراخوانی سرویس ذخیره سازی اطلاعات
		public static User Insert(IWin32Window owner)
		{
			try
            {
                User entity = ServiceLocator.Locator.UserManagementService.CreateDefaultUser();

				// Each round passes back the object returned by the last, so a rejected insert
				// keeps the values already entered.
				while (true)
				{
					entity = Modify(owner, entity, ml.ml_string(60,"كاربر جديد"), true);
					if (entity == null)
						return null;

                    InsertUserResult result = ServiceLocator.Locator.UserManagementService.InsertUser(entity, out long id);
                    if (result == InsertUserResult.Ok)
					{
                        // The id from the service is copied to the entity only when the insert
                        // succeeds.
                        entity.UserID = id;
						break;
					}
					DisplayMessageByResult(result);
				}
                return entity;
            }
			catch (Galrovel.Common.Remoting.ServiceCallCancelledException)
			{
				return null;
			}
		}

		// نمایش اطلاعیه بر اساس نتیجه فراخوانی سرویس ثبت اطلاعات کاربر جدید
		private static void DisplayMessageByResult(InsertUserResult result)
		{
			// Only a duplicate username has a message. Any other non-Ok result reopens the dialog
			// without explanation.
			switch (result)
			{
				case InsertUserResult.UserNameDupplicate:
					KryptonMessageBox.Show(ml.ml_string(97, "نام كاربري وارد شده قبلاً به كاربر ديگري اختصاص داده شده است"), ml.ml_string(98, "نام كاربري تكراري"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
					break;

			}
		}

		// نمایش اطلاعیه بر اساس نتیجه فراخوانی سرویس اصلاح اطلاعات کاربر
		private static void DisplayMessageByResult(UpdateUserResult result)
		{
			switch (result)
			{
				case UpdateUserResult.UserNameDupplicate:
					KryptonMessageBox.Show(ml.ml_string(97, "نام كاربري وارد شده قبلاً به كاربر ديگري اختصاص داده شده است"), ml.ml_string(98, "نام كاربري تكراري"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
					break;

				case UpdateUserResult.NotFound:
					KryptonMessageBox.Show(ml.ml_string(100, "كاربر انتخاب شده وجود ندارد."), ml.ml_string(101, "كاربر يافت نشد"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
					break;

			}
		}

		#region private class Item
		/// <summary>
		/// Pairs a value with its localised display text. The role and gender combos bind to its
		/// Value and Display properties.
		/// </summary>
		private class Item<T>
		{
			private T value;
			private string display;

			public Item(T value, string display)
			{
				this.display = display;
				this.value = value;
			}

			public T Value
			{
				get { return value; }
				set { this.value = value; }
			}

			public string Display
			{
				get { return display; }
				set { display = value; }
			}
		}
		#endregion

        private void cmbRole_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedValue can be null, for example while the role list is empty or being
            // replaced.
            if (cmbRole.SelectedValue == null)
                return;
            
            UserType role = (UserType)cmbRole.SelectedValue;
            switch (role)
            {
                case UserType.GeneralUser:
                    lblRoleInfo.Text = ml.ml_string(225, "دسترسي به پيش‌شنوايي برنامه‌هاي ايجاد شده. محدود به راديو‌هاي اختصاص داده شده.امكان بازسازي بازه تاريخي."); //Access to pre-hear of created programs. Limited to the assigned radios. Possibility of historical range regeneration.
                    break;

                case UserType.Operator:
                    lblRoleInfo.Text = ml.ml_string(224, "دسترسي به ايجاد، ويرايش، پيش‌شنوايي و بازسازي فايل صوتي برنامه‌هاي ايجاد شده. بازسازي بازه تاريخي. محدود به راديو‌هاي اختصاص داده شده.");
                    break;

                case UserType.Admin:
                    lblRoleInfo.Text = ml.ml_string(223, "دسترسي به ايجاد، ويرايش، پيش‌شنوايي و بازسازي برنامه‌ها. بازسازي بازه تاريخي. دسترسي به ايجاد كاربران سطح پايين‌تر. محدود به راديو‌هاي اختصاص داده شده.");
                    break;

                case UserType.DefaultAdmin:
                    lblRoleInfo.Text = ml.ml_string(222, "كليه دسترسي‌هاي سطح مدير. دسترسي  به تنظيمات بازسازي خودكار مربوط به راديو‌هاي اختصاص داده شده.");
                    break;
                default:
                    lblRoleInfo.Text = String.Empty;
                    break;
            }
            // The indent is added after every case, including default, so an unknown role leaves
            // three spaces.
            lblRoleInfo.Text = "   " + lblRoleInfo.Text;
        }

		#region designer
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// The entries added here to cmbGender and cmbRole are replaced when FillComboBoxes and
		/// FillUserAccessComboBox set their DataSource. The ItemChecked subscription made here is
		/// the one SetUser detaches and reattaches.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserDetails));
			this.btnOK = new KryptonButton();
			this.groupBox1 = new GroupBox();
			this.label3 = new Label();
			this.txtName = new KryptonTextBox();
			this.bindingSource1 = new BindingSource(this.components);
			this.txtFamily = new KryptonTextBox();
			this.cmbGender = new ComboBox();
			this.label2 = new Label();
			this.label1 = new Label();
			this.lstRadios = new ListView();
			this.columnHeader1 = new ColumnHeader();
			this.groupBox2 = new GroupBox();
			this.txtPassword = new KryptonTextBox();
			this.txtUsername = new KryptonTextBox();
			this.label4 = new Label();
			this.label5 = new Label();
			this.groupBox3 = new GroupBox();
			this.pictureBox1 = new PictureBox();
			this.lblRoleInfo = new Label();
			this.label7 = new Label();
			this.label6 = new Label();
			this.cmbRole = new ComboBox();
			this.btnCancel = new KryptonButton();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.txtName);
			this.groupBox1.Controls.Add(this.txtFamily);
			this.groupBox1.Controls.Add(this.cmbGender);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// txtName
			// 
			this.txtName.DataBindings.Add(new Binding("Text", this.bindingSource1, "FirstName", true));
			resources.ApplyResources(this.txtName, "txtName");
			this.txtName.Name = "txtName";
			// 
			// bindingSource1
			// 
			this.bindingSource1.DataSource = typeof(User);
			// 
			// txtFamily
			// 
			this.txtFamily.DataBindings.Add(new Binding("Text", this.bindingSource1, "LastName", true));
			resources.ApplyResources(this.txtFamily, "txtFamily");
			this.txtFamily.Name = "txtFamily";
			// 
			// cmbGender
			// 
			this.cmbGender.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbGender.FormattingEnabled = true;
			this.cmbGender.Items.AddRange(new object[] {
				resources.GetString("cmbGender.Items"),
				resources.GetString("cmbGender.Items1")});
			resources.ApplyResources(this.cmbGender, "cmbGender");
			this.cmbGender.Name = "cmbGender";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// lstRadios
			// 
			this.lstRadios.CheckBoxes = true;
			this.lstRadios.Columns.AddRange(new ColumnHeader[] {
				this.columnHeader1});
			this.lstRadios.HeaderStyle = ColumnHeaderStyle.None;
			resources.ApplyResources(this.lstRadios, "lstRadios");
			this.lstRadios.MultiSelect = false;
			this.lstRadios.Name = "lstRadios";
			this.lstRadios.UseCompatibleStateImageBehavior = false;
			this.lstRadios.View = View.Details;
			this.lstRadios.ItemChecked += new ItemCheckedEventHandler(this.lstRadios_ItemChecked);
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.txtPassword);
			this.groupBox2.Controls.Add(this.txtUsername);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.label5);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// txtPassword
			// 
			this.txtPassword.DataBindings.Add(new Binding("Text", this.bindingSource1, "Password", true));
			resources.ApplyResources(this.txtPassword, "txtPassword");
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.UseSystemPasswordChar = true;
			// 
			// txtUsername
			// 
			this.txtUsername.DataBindings.Add(new Binding("Text", this.bindingSource1, "UserName", true));
			resources.ApplyResources(this.txtUsername, "txtUsername");
			this.txtUsername.Name = "txtUsername";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.pictureBox1);
			this.groupBox3.Controls.Add(this.lblRoleInfo);
			this.groupBox3.Controls.Add(this.label7);
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.Controls.Add(this.lstRadios);
			this.groupBox3.Controls.Add(this.cmbRole);
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// lblRoleInfo
			// 
			resources.ApplyResources(this.lblRoleInfo, "lblRoleInfo");
			this.lblRoleInfo.Name = "lblRoleInfo";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// cmbRole
			// 
			this.cmbRole.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbRole.FormattingEnabled = true;
			this.cmbRole.Items.AddRange(new object[] {
				resources.GetString("cmbRole.Items"),
				resources.GetString("cmbRole.Items1"),
				resources.GetString("cmbRole.Items2")});
			resources.ApplyResources(this.cmbRole, "cmbRole");
			this.cmbRole.Name = "cmbRole";
			this.cmbRole.SelectedIndexChanged += new EventHandler(this.cmbRole_SelectedIndexChanged);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			// 
			// UserDetails
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleMode = AutoScaleMode.None;
			this.CancelButton = this.btnCancel;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UserDetails";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.VisibleChanged += new EventHandler(this.UserDetails_VisibleChanged);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
