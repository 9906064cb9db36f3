using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

using Microsoft.Module.Forms;
using Zallavia.Utility.Windows.Forms;

namespace Radio_ERP
{
	public class ServerConfigurationForm : BaseForm
	{
		protected Microsoft.Module.Forms.Character[] m_characters;

		#region UI Controls

		private System.Windows.Forms.Label lblProductionManager;
		private System.Windows.Forms.Label lblProdChannel;
		private System.Windows.Forms.Label lblPlayChannel;
		private System.Windows.Forms.ComboBox cmbProductionManager;
		private System.Windows.Forms.ComboBox cmbPlayoutManager;
		private System.Windows.Forms.ComboBox cmbArchiveManager;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblLive;
		private System.Windows.Forms.Label lblMedia;
		private System.Windows.Forms.Label lblSyncManager;
		private System.Windows.Forms.Label lblSystemAdmin;
		private System.Windows.Forms.ComboBox cmbSyncManager;
		private System.Windows.Forms.ComboBox cmbSystemAdmin;
		private System.Windows.Forms.TextBox txtMediaPath;
		private System.Windows.Forms.TextBox txtHost;
		private System.Windows.Forms.Label lblFTPLimit;
		private System.Windows.Forms.Label lblHost;
		private System.Windows.Forms.NumericUpDown nudUserFtpLimit;
		private System.Windows.Forms.Label lblLivePath;
		private System.Windows.Forms.TextBox txtLivePath;

		#endregion

		private System.ComponentModel.Container m_components = null;

		public ServerConfigurationForm(XmlDocument xml)
		{
			InitializeComponent();
			// Each list gets its own DataView so each has its own binding position; sharing one
			// source would make choosing in one list move the others.
			cmbProductionManager.DataSource=new System.Data.DataView(DataModule.the.@global.Character);
			cmbPlayoutManager.DataSource=new System.Data.DataView(DataModule.the.@global.Character);
			cmbArchiveManager.DataSource=new System.Data.DataView(DataModule.the.@global.Character);
			cmbSyncManager.DataSource=new System.Data.DataView(DataModule.the.@global.Character);
			cmbSystemAdmin.DataSource=new System.Data.DataView(DataModule.the.@global.Character);

			// Selection must follow binding, because SelectedValue is matched against the Id
			// column of the rows just bound.
			cmbProductionManager.SelectedValue=DataModule.ProductionManagerId;
			cmbPlayoutManager.SelectedValue=DataModule.PlayoutManagerId;
			cmbArchiveManager.SelectedValue=DataModule.ArchiveManagerId;
			cmbSyncManager.SelectedValue=DataModule.SyncManagerId;
			cmbSystemAdmin.SelectedValue=DataModule.SystemAdminId;
			txtMediaPath.Text=DataModule.MediaPath;
			txtHost.Text=DataModule.Host;
			// Values below the Minimum of 10 set in InitializeComponent make this setter throw.
			nudUserFtpLimit.Value=DataModule.UserFTPLimit;
			txtLivePath.Text=DataModule.LivePath;
		}

		protected override void Dispose( bool disposing ) 
		{
			if( disposing )
				if(m_components != null)
					m_components.Dispose();
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerConfigurationForm));
			this.lblProductionManager = new System.Windows.Forms.Label();
			this.cmbProductionManager = new System.Windows.Forms.ComboBox();
			this.cmbPlayoutManager = new System.Windows.Forms.ComboBox();
			this.lblProdChannel = new System.Windows.Forms.Label();
			this.cmbArchiveManager = new System.Windows.Forms.ComboBox();
			this.lblPlayChannel = new System.Windows.Forms.Label();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmbSyncManager = new System.Windows.Forms.ComboBox();
			this.lblLive = new System.Windows.Forms.Label();
			this.cmbSystemAdmin = new System.Windows.Forms.ComboBox();
			this.lblMedia = new System.Windows.Forms.Label();
			this.txtMediaPath = new System.Windows.Forms.TextBox();
			this.lblSyncManager = new System.Windows.Forms.Label();
			this.lblSystemAdmin = new System.Windows.Forms.Label();
			this.txtHost = new System.Windows.Forms.TextBox();
			this.nudUserFtpLimit = new System.Windows.Forms.NumericUpDown();
			this.lblFTPLimit = new System.Windows.Forms.Label();
			this.lblHost = new System.Windows.Forms.Label();
			this.lblLivePath = new System.Windows.Forms.Label();
			this.txtLivePath = new System.Windows.Forms.TextBox();
			this.pnlButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudUserFtpLimit)).BeginInit();
			this.SuspendLayout();
			// 
			// lblProductionManager
			// 
			this.lblProductionManager.AccessibleDescription = null;
			this.lblProductionManager.AccessibleName = null;
			resources.ApplyResources(this.lblProductionManager, "LQDV7EuAM");
			this.lblProductionManager.Font = null;
			this.lblProductionManager.Name = "LQDV7EuAM";
			// 
			// cmbProductionManager
			// 
			this.cmbProductionManager.AccessibleDescription = null;
			this.cmbProductionManager.AccessibleName = null;
			resources.ApplyResources(this.cmbProductionManager, "HWuSbLIK2");
			this.cmbProductionManager.BackgroundImage = null;
			this.cmbProductionManager.DisplayMember = "Name";
			this.cmbProductionManager.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbProductionManager.Font = null;
			this.cmbProductionManager.Name = "HWuSbLIK2";
			this.cmbProductionManager.ValueMember = "Id";
			// 
			// cmbPlayoutManager
			// 
			this.cmbPlayoutManager.AccessibleDescription = null;
			this.cmbPlayoutManager.AccessibleName = null;
			resources.ApplyResources(this.cmbPlayoutManager, "WdYJ8w1lR");
			this.cmbPlayoutManager.BackgroundImage = null;
			this.cmbPlayoutManager.DisplayMember = "Name";
			this.cmbPlayoutManager.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPlayoutManager.Font = null;
			this.cmbPlayoutManager.Name = "WdYJ8w1lR";
			this.cmbPlayoutManager.ValueMember = "Id";
			// 
			// lblProdChannel
			// 
			this.lblProdChannel.AccessibleDescription = null;
			this.lblProdChannel.AccessibleName = null;
			resources.ApplyResources(this.lblProdChannel, "lblProdChannel");
			this.lblProdChannel.Font = null;
			this.lblProdChannel.Name = "lblProdChannel";
			// 
			// cmbArchiveManager
			// 
			this.cmbArchiveManager.AccessibleDescription = null;
			this.cmbArchiveManager.AccessibleName = null;
			resources.ApplyResources(this.cmbArchiveManager, "p77AcMhKd");
			this.cmbArchiveManager.BackgroundImage = null;
			this.cmbArchiveManager.DisplayMember = "Name";
			this.cmbArchiveManager.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbArchiveManager.Font = null;
			this.cmbArchiveManager.Name = "p77AcMhKd";
			this.cmbArchiveManager.ValueMember = "Id";
			// 
			// lblPlayChannel
			// 
			this.lblPlayChannel.AccessibleDescription = null;
			this.lblPlayChannel.AccessibleName = null;
			resources.ApplyResources(this.lblPlayChannel, "lblPlayChannel");
			this.lblPlayChannel.Font = null;
			this.lblPlayChannel.Name = "lblPlayChannel";
			// 
			// pnlButtons
			// 
			this.pnlButtons.AccessibleDescription = null;
			this.pnlButtons.AccessibleName = null;
			resources.ApplyResources(this.pnlButtons, "E6mvPCt6P");
			this.pnlButtons.BackgroundImage = null;
			this.pnlButtons.Controls.Add(this.btnOk);
			this.pnlButtons.Controls.Add(this.btnCancel);
			this.pnlButtons.Font = null;
			this.pnlButtons.Name = "E6mvPCt6P";
			// 
			// btnOk
			// 
			this.btnOk.AccessibleDescription = null;
			this.btnOk.AccessibleName = null;
			resources.ApplyResources(this.btnOk, "cu");
			this.btnOk.BackColor = System.Drawing.Color.NavajoWhite;
			this.btnOk.BackgroundImage = null;
			this.btnOk.Font = null;
			this.btnOk.ForeColor = System.Drawing.Color.MidnightBlue;
			this.btnOk.Name = "cu";
			this.btnOk.UseVisualStyleBackColor = false;
			this.btnOk.Click += new System.EventHandler(this.OnOkClick);
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleDescription = null;
			this.btnCancel.AccessibleName = null;
			resources.ApplyResources(this.btnCancel, "pOriO4KIH");
			this.btnCancel.BackColor = System.Drawing.Color.NavajoWhite;
			this.btnCancel.BackgroundImage = null;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = null;
			this.btnCancel.ForeColor = System.Drawing.Color.MidnightBlue;
			this.btnCancel.Name = "pOriO4KIH";
			this.btnCancel.UseVisualStyleBackColor = false;
			this.btnCancel.Click += new System.EventHandler(this.OnCancelClick);
			// 
			// cmbSyncManager
			// 
			this.cmbSyncManager.AccessibleDescription = null;
			this.cmbSyncManager.AccessibleName = null;
			resources.ApplyResources(this.cmbSyncManager, "BH0lrZsGR");
			this.cmbSyncManager.BackgroundImage = null;
			this.cmbSyncManager.DisplayMember = "Name";
			this.cmbSyncManager.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSyncManager.Font = null;
			this.cmbSyncManager.Name = "BH0lrZsGR";
			this.cmbSyncManager.ValueMember = "Id";
			// 
			// lblLive
			// 
			this.lblLive.AccessibleDescription = null;
			this.lblLive.AccessibleName = null;
			resources.ApplyResources(this.lblLive, "lblLive");
			this.lblLive.Font = null;
			this.lblLive.Name = "lblLive";
			// 
			// cmbSystemAdmin
			// 
			this.cmbSystemAdmin.AccessibleDescription = null;
			this.cmbSystemAdmin.AccessibleName = null;
			resources.ApplyResources(this.cmbSystemAdmin, "tFs6dalSU");
			this.cmbSystemAdmin.BackgroundImage = null;
			this.cmbSystemAdmin.DisplayMember = "Name";
			this.cmbSystemAdmin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSystemAdmin.Font = null;
			this.cmbSystemAdmin.Name = "tFs6dalSU";
			this.cmbSystemAdmin.ValueMember = "Id";
			// 
			// lblMedia
			// 
			this.lblMedia.AccessibleDescription = null;
			this.lblMedia.AccessibleName = null;
			resources.ApplyResources(this.lblMedia, "lblMedia");
			this.lblMedia.Font = null;
			this.lblMedia.Name = "lblMedia";
			// 
			// txtMediaPath
			// 
			this.txtMediaPath.AccessibleDescription = null;
			this.txtMediaPath.AccessibleName = null;
			resources.ApplyResources(this.txtMediaPath, "uuyoOeqQr");
			this.txtMediaPath.BackgroundImage = null;
			this.txtMediaPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtMediaPath.Font = null;
			this.txtMediaPath.Name = "uuyoOeqQr";
			// 
			// lblSyncManager
			// 
			this.lblSyncManager.AccessibleDescription = null;
			this.lblSyncManager.AccessibleName = null;
			resources.ApplyResources(this.lblSyncManager, "E3ec0lUpd");
			this.lblSyncManager.Font = null;
			this.lblSyncManager.Name = "E3ec0lUpd";
			// 
			// lblSystemAdmin
			// 
			this.lblSystemAdmin.AccessibleDescription = null;
			this.lblSystemAdmin.AccessibleName = null;
			resources.ApplyResources(this.lblSystemAdmin, "UcfIoukGr");
			this.lblSystemAdmin.Font = null;
			this.lblSystemAdmin.Name = "UcfIoukGr";
			// 
			// txtHost
			// 
			this.txtHost.AccessibleDescription = null;
			this.txtHost.AccessibleName = null;
			resources.ApplyResources(this.txtHost, "R7Ma9OUBq");
			this.txtHost.BackgroundImage = null;
			this.txtHost.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtHost.Font = null;
			this.txtHost.Name = "R7Ma9OUBq";
			// 
			// nudUserFtpLimit
			// 
			this.nudUserFtpLimit.AccessibleDescription = null;
			this.nudUserFtpLimit.AccessibleName = null;
			resources.ApplyResources(this.nudUserFtpLimit, "q1apoQBef");
			this.nudUserFtpLimit.Font = null;
			this.nudUserFtpLimit.Minimum = new decimal(new int[] {
																										 10,
																										 0,
																										 0,
																										 0});
			this.nudUserFtpLimit.Name = "q1apoQBef";
			this.nudUserFtpLimit.Value = new decimal(new int[] {
																											 10,
																											 0,
																											 0,
																											 0});
			// 
			// lblFTPLimit
			// 
			this.lblFTPLimit.AccessibleDescription = null;
			this.lblFTPLimit.AccessibleName = null;
			resources.ApplyResources(this.lblFTPLimit, "lblFTPLimit");
			this.lblFTPLimit.Font = null;
			this.lblFTPLimit.Name = "lblFTPLimit";
			// 
			// lblHost
			// 
			this.lblHost.AccessibleDescription = null;
			this.lblHost.AccessibleName = null;
			resources.ApplyResources(this.lblHost, "lblHost");
			this.lblHost.Font = null;
			this.lblHost.Name = "lblHost";
			// 
			// lblLivePath
			// 
			this.lblLivePath.AccessibleDescription = null;
			this.lblLivePath.AccessibleName = null;
			resources.ApplyResources(this.lblLivePath, "TLJN5XYJP");
			this.lblLivePath.Font = null;
			this.lblLivePath.Name = "TLJN5XYJP";
			// 
			// txtLivePath
			// 
			this.txtLivePath.AccessibleDescription = null;
			this.txtLivePath.AccessibleName = null;
			resources.ApplyResources(this.txtLivePath, "msFrNGh1J");
			this.txtLivePath.BackgroundImage = null;
			this.txtLivePath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtLivePath.Font = null;
			this.txtLivePath.Name = "msFrNGh1J";
			// 
			// ServerConfigurationForm
			// 
			this.AcceptButton = this.btnOk;
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.txtLivePath);
			this.Controls.Add(this.txtHost);
			this.Controls.Add(this.txtMediaPath);
			this.Controls.Add(this.lblLivePath);
			this.Controls.Add(this.lblHost);
			this.Controls.Add(this.lblFTPLimit);
			this.Controls.Add(this.nudUserFtpLimit);
			this.Controls.Add(this.lblSystemAdmin);
			this.Controls.Add(this.lblSyncManager);
			this.Controls.Add(this.cmbSystemAdmin);
			this.Controls.Add(this.lblMedia);
			this.Controls.Add(this.cmbSyncManager);
			this.Controls.Add(this.lblLive);
			this.Controls.Add(this.pnlButtons);
			this.Controls.Add(this.cmbArchiveManager);
			this.Controls.Add(this.lblPlayChannel);
			this.Controls.Add(this.cmbPlayoutManager);
			this.Controls.Add(this.lblProdChannel);
			this.Controls.Add(this.cmbProductionManager);
			this.Controls.Add(this.lblProductionManager);
			this.Icon = null;
			this.Name = "ServerConfigurationForm";
			this.pnlButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudUserFtpLimit)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// Keeps the button panel horizontally centred, for example a 400-wide form with a 200-wide
		/// panel gives Left 100.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			if(Created)
				pnlButtons.Left=(Width-pnlButtons.Width)/2;
		}

		private void OnOkClick(object sender, EventArgs e)
		{
			// When a list has no selection, the saved value falls back to the current DataModule
			// id. The cast to long assumes Id values are boxed longs.
			DataModule.SaveServerConfig((long)(cmbProductionManager.SelectedValue ?? DataModule.ProductionManagerId), (long)(cmbPlayoutManager.SelectedValue ?? DataModule.PlayoutManagerId), (long)(cmbArchiveManager.SelectedValue ?? DataModule.ArchiveManagerId), (long)(cmbSyncManager.SelectedValue ?? DataModule.SyncManagerId), (long)(cmbSystemAdmin.SelectedValue ?? DataModule.SystemAdminId), txtMediaPath.Text, txtHost.Text, "", "", "", (long)nudUserFtpLimit.Value, txtLivePath.Text);
			Close();
		}
		private void OnCancelClick(object sender, EventArgs e)
		{
			// Escape also reaches this handler, since btnCancel is the form's CancelButton.
			Close();
		}
	}
}
