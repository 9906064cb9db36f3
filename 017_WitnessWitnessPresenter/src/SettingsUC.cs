/*
 * A settings panel that edits a Settings object through WinForms data binding. SetSettings points
 * bindingSource1 at what settings.Clone() returns. The server, save-path and culture controls then
 * edit that object through their bindings. GetSettings commits pending edits, validates the fields
 * and returns the bound object, or null if a check fails. SetSettings must run before GetSettings,
 * because until then the binding source holds only the Settings type, not an instance.
 */
#region USING_DIRECTIVES

using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using ComponentFactory.Krypton.Toolkit;
using MultiLang;

#endregion USING_DIRECTIVES

namespace Witness.WitnessPresenter {
	public class SettingsUC : UserControl {
		#region Fields
		private IContainer components;
		private BindingSource bindingSource1;
		private FolderBrowserDialog folderBrowserDialog1;
		private KryptonComboBox cmbCulture;
		private KryptonButton btnTest;
		private KryptonButton btnBrowse;
		private KryptonTextBox txtServer;
		private KryptonTextBox txtSavePath;
		private KryptonLabel label1;
		private KryptonLabel label3;
		private KryptonLabel label2;
		#endregion

		#region Constructors
		/// <summary>
		/// FillCultureComboBox must follow InitializeComponent, since it needs cmbCulture to exist.
		/// </summary>
		public SettingsUC() {
			InitializeComponent();
			FillCultureComboBox();
		}
		#endregion

		#region Overrides
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Matches the Transparent color set in InitializeComponent, so the designer treats that
		/// color as the default and does not serialize it.
		/// </summary>
		[DefaultValue(typeof(Color), "Transparent")]
		public override Color BackColor {
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}
		#endregion

		#region Designer
		private void InitializeComponent() {
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SettingsUC));
			this.folderBrowserDialog1 = new FolderBrowserDialog();
			this.cmbCulture = new KryptonComboBox();
			this.btnTest = new KryptonButton();
			this.btnBrowse = new KryptonButton();
			this.txtServer = new KryptonTextBox();
			this.txtSavePath = new KryptonTextBox();
			this.label1 = new KryptonLabel();
			this.label3 = new KryptonLabel();
			this.label2 = new KryptonLabel();
			this.bindingSource1 = new BindingSource(this.components);
			((ISupportInitialize)(this.cmbCulture)).BeginInit();
			((ISupportInitialize)(this.bindingSource1)).BeginInit();
			this.SuspendLayout();
			// 
			// folderBrowserDialog1
			// 
			resources.ApplyResources(this.folderBrowserDialog1, "folderBrowserDialog1");
			this.folderBrowserDialog1.RootFolder = Environment.SpecialFolder.MyComputer;
			// 
			// cmbCulture
			// 
			resources.ApplyResources(this.cmbCulture, "cmbCulture");
			this.cmbCulture.DataBindings.Add(new Binding("SelectedValue", this.bindingSource1, "Culture", true));
			this.cmbCulture.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbCulture.DropDownWidth = 200;
			this.cmbCulture.Name = "cmbCulture";
			// 
			// btnTest
			// 
			resources.ApplyResources(this.btnTest, "btnTest");
			this.btnTest.Name = "btnTest";
			this.btnTest.Values.Text = resources.GetString("btnTest.Values.Text");
			this.btnTest.Click += new EventHandler(this.btnTest_Click);
			// 
			// btnBrowse
			// 
			resources.ApplyResources(this.btnBrowse, "btnBrowse");
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Values.Text = resources.GetString("btnBrowse.Values.Text");
			this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
			// 
			// txtServer
			// 
			resources.ApplyResources(this.txtServer, "txtServer");
			this.txtServer.DataBindings.Add(new Binding("Text", this.bindingSource1, "ServerName", true));
			this.txtServer.Name = "txtServer";
			this.txtServer.TextChanged += new EventHandler(this.txtServer_TextChanged);
			// 
			// txtSavePath
			// 
			resources.ApplyResources(this.txtSavePath, "txtSavePath");
			this.txtSavePath.DataBindings.Add(new Binding("Text", this.bindingSource1, "WorkingFolder", true));
			this.txtSavePath.Name = "txtSavePath";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.label1.Values.Text = resources.GetString("label1.Values.Text");
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			this.label3.Values.Text = resources.GetString("label3.Values.Text");
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			this.label2.Values.Text = resources.GetString("label2.Values.Text");
			// 
			// bindingSource1
			// 
			this.bindingSource1.DataSource = typeof(Settings);
			// 
			// SettingsUC
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.Transparent;
			this.Controls.Add(this.cmbCulture);
			this.Controls.Add(this.btnTest);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.txtServer);
			this.Controls.Add(this.txtSavePath);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Name = "SettingsUC";
			resources.ApplyResources(this, "$this");
			((ISupportInitialize)(this.cmbCulture)).EndInit();
			((ISupportInitialize)(this.bindingSource1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Methods
		#region Private
		/// <summary>
		/// Because ValueMember is "Value", the bound Culture property receives the code column, so
		/// picking "English" stores "en-US".
		/// </summary>
		private void FillCultureComboBox() {
			var dt = new DataTable();
			dt.Columns.Add("Display", typeof(string));
			dt.Columns.Add("Value", typeof(string));
			dt.Rows.Add(new object[] { "فارسي", "fa-IR" });
			dt.Rows.Add(new object[] { "English", "en-US" });
			cmbCulture.DataSource = dt;
			cmbCulture.DisplayMember = "Display";
			cmbCulture.ValueMember = "Value";
		}

		/// <summary>
		/// Checks run in order and stop at the first failure, focusing the box at fault; a folder
		/// that does not exist also gets its text selected. Only an exactly empty server text fails
		/// here, so whitespace-only text passes.
		/// </summary>
		private bool ValidateFields() {
			if (txtServer.Text == string.Empty) {
				KryptonMessageBox.Show(
					  this,
					  ml.ml_string(88, "آدرس سرويس دهنده وارد نشده است."),
					  ml.ml_string(89, "نقص اطلاعات"),
					  MessageBoxButtons.OK,
					  MessageBoxIcon.Error);
				txtServer.Focus();
				return false;
			}
			if (txtSavePath.Text == string.Empty) {
				KryptonMessageBox.Show(
					  this,
					  ml.ml_string(90, "آدرس ذخيره سازي وارد نشده است."),
					  ml.ml_string(89, "نقص اطلاعات"),
					  MessageBoxButtons.OK,
					  MessageBoxIcon.Error);
				txtSavePath.Focus();
				return false;
			}
			if (!System.IO.Directory.Exists(txtSavePath.Text)) {
				KryptonMessageBox.Show(
					  this,
					  ml.ml_string(91, "مسير ذخيره سازي وارد شده وجود ندارد."),
					  ml.ml_string(89, "نقص اطلاعات"),
					  MessageBoxButtons.OK,
					  MessageBoxIcon.Error);
				txtSavePath.Focus();
				txtSavePath.SelectAll();
				return false;
			}
			return true;
		}
		#endregion

		#region Public
		public void SetSettings(Settings settings) {
			if (settings == null) {
				throw new ArgumentNullException("settings");
			}
			// Binds to what Clone returns rather than to the caller's instance.
			bindingSource1.DataSource = settings.Clone();
			HasSettings = true;
		}

		public Settings GetSettings() {
			// Moving focus off the active control validates it, so its binding writes any pending
			// edit into the data source before the fields are checked.
			this.SelectNextControl(this.ActiveControl, true, true, true, true);
			if (!ValidateFields()) {
				return null;
			}
			return (Settings)bindingSource1.DataSource;
		}
		#endregion
		#endregion

		#region Events Handlers
		private void btnBrowse_Click(object sender, EventArgs e) {
			if (folderBrowserDialog1.ShowDialog(this) == DialogResult.Cancel) {
				return;
			}
			txtSavePath.Text = folderBrowserDialog1.SelectedPath;
			// Setting Text from code does not validate the box, so WriteValue pushes the path to
			// WorkingFolder at once; index 0 is the box's only binding.
			txtSavePath.DataBindings[0].WriteValue();
		}

		private void btnTest_Click(object sender, EventArgs e) {
			if (ServiceLocator.Locator.TestConnectivity(txtServer.Text)) {
				KryptonMessageBox.Show(
					  this,
					  ml.ml_string(195, "ارتباط انجام شد."),
					  ml.ml_string(196, "تست ارتباط"),
					  MessageBoxButtons.OK,
					  MessageBoxIcon.Asterisk);
			} else {
				KryptonMessageBox.Show(
					  this,
					  ml.ml_string(197, "ارتباط ناموفق است."),
					  ml.ml_string(196, "تست ارتباط"),
					  MessageBoxButtons.OK,
					  MessageBoxIcon.Exclamation);
			}
		}

		private void txtServer_TextChanged(object sender, EventArgs e) {
			// Because of Trim, whitespace-only text such as "  " disables Test.
			btnTest.Enabled = txtServer.Text.Trim().Length > 0;
		}
		#endregion

		#region Design (Properties)
		/// <summary>
		/// Only SetSettings sets this, to true.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasSettings { get; private set; }
		#endregion
	}
}
