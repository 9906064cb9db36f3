namespace Witness.WitnessPresenter
{
    partial class WitnessPresentorUI
    {
        private System.ComponentModel.IContainer components;
        private Syncfusion.Windows.Forms.Schedule.ScheduleControl scheduleControl1;
        private System.Windows.Forms.MenuStrip menuStr;
        private System.Windows.Forms.ToolStripMenuItem btnFile;
        private System.Windows.Forms.ToolStripMenuItem btnHelp;
        private System.Windows.Forms.ToolStripMenuItem btnAbout;
        private System.Windows.Forms.ToolStripButton btnSave;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnuSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem mnuSettings;
        private System.Windows.Forms.ToolStripMenuItem mnuUserManagement;
        private System.Windows.Forms.ToolStripButton btnRefresh;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel lblDate;
        private System.Windows.Forms.ToolStripStatusLabel lblUsernameCaption;
        private System.Windows.Forms.ToolStripStatusLabel lblUserName;
        private System.Windows.Forms.Timer tmrDateUpdate;
        private System.Windows.Forms.ToolStripMenuItem mnuServerConfig;
        private System.Windows.Forms.ToolStripMenuItem mnuLogoff2;
        private System.Windows.Forms.ToolStripMenuItem mnuExit2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mnuRebuild;
        private System.Windows.Forms.ToolStripMenuItem mnuContinuous;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripComboBox cmbRadios;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripMenuItem toolStrMnuServerLog;
        private ComponentFactory.Krypton.Toolkit.KryptonManager kryptonManager1;
        private ComponentFactory.Krypton.Toolkit.KryptonPalette kryptonPalette1;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WitnessPresentorUI));
            this.menuStr = new System.Windows.Forms.MenuStrip();
            this.btnFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUserManagement = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuServerConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrMnuServerLog = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuLogoff2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExit2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRebuild = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuContinuous = new System.Windows.Forms.ToolStripMenuItem();
            this.btnHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.btnAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.scheduleControl1 = new Syncfusion.Windows.Forms.Schedule.ScheduleControl();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.cmbRadios = new System.Windows.Forms.ToolStripComboBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblDate = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblUsernameCaption = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblUserName = new System.Windows.Forms.ToolStripStatusLabel();
            this.tmrDateUpdate = new System.Windows.Forms.Timer(this.components);
            this.kryptonManager1 = new ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
            this.kryptonPalette1 = new ComponentFactory.Krypton.Toolkit.KryptonPalette(this.components);
            this.menuStr.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStr
            // 
            resources.ApplyResources(this.menuStr, "menuStr");
            this.menuStr.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnFile,
            this.toolStripMenuItem1,
            this.btnHelp});
            this.menuStr.Name = "menuStr";
            // 
            // btnFile
            // 
            this.btnFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSave,
            this.toolStripSeparator2,
            this.mnuSettings,
            this.mnuUserManagement,
            this.mnuServerConfig,
            this.toolStrMnuServerLog,
            this.toolStripSeparator1,
            this.mnuLogoff2,
            this.mnuExit2});
            resources.ApplyResources(this.btnFile, "btnFile");
            this.btnFile.Name = "btnFile";
            this.btnFile.DropDownOpening += new System.EventHandler(this.btnFile_DropDownOpening);
            // 
            // mnuSave
            // 
            resources.ApplyResources(this.mnuSave, "mnuSave");
            this.mnuSave.Image = global::Witness.WitnessPresenter.Properties.Resources.Save;
            this.mnuSave.Name = "mnuSave";
            this.mnuSave.Click += new System.EventHandler(this.mnuItmSave_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // mnuSettings
            // 
            resources.ApplyResources(this.mnuSettings, "mnuSettings");
            this.mnuSettings.Name = "mnuSettings";
            this.mnuSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // mnuUserManagement
            // 
            resources.ApplyResources(this.mnuUserManagement, "mnuUserManagement");
            this.mnuUserManagement.Name = "mnuUserManagement";
            this.mnuUserManagement.Click += new System.EventHandler(this.btnUserManagement_Click);
            // 
            // mnuServerConfig
            // 
            resources.ApplyResources(this.mnuServerConfig, "mnuServerConfig");
            this.mnuServerConfig.Name = "mnuServerConfig";
            this.mnuServerConfig.Click += new System.EventHandler(this.mnuAutoExportConfig_Click);
            // 
            // toolStrMnuServerLog
            // 
            resources.ApplyResources(this.toolStrMnuServerLog, "toolStrMnuServerLog");
            this.toolStrMnuServerLog.Name = "toolStrMnuServerLog";
            this.toolStrMnuServerLog.Click += new System.EventHandler(this.toolStrMnuServerLog_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // mnuLogoff2
            // 
            resources.ApplyResources(this.mnuLogoff2, "mnuLogoff2");
            this.mnuLogoff2.Name = "mnuLogoff2";
            this.mnuLogoff2.Click += new System.EventHandler(this.btnLogOut_Click);
            // 
            // mnuExit2
            // 
            resources.ApplyResources(this.mnuExit2, "mnuExit2");
            this.mnuExit2.Name = "mnuExit2";
            this.mnuExit2.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuRebuild,
            this.mnuContinuous});
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // mnuRebuild
            // 
            resources.ApplyResources(this.mnuRebuild, "mnuRebuild");
            this.mnuRebuild.Image = global::Witness.WitnessPresenter.Properties.Resources.Extract;
            this.mnuRebuild.Name = "mnuRebuild";
            this.mnuRebuild.Click += new System.EventHandler(this.btnRebuild_Click);
            // 
            // mnuContinuous
            // 
            resources.ApplyResources(this.mnuContinuous, "mnuContinuous");
            this.mnuContinuous.Name = "mnuContinuous";
            this.mnuContinuous.Click += new System.EventHandler(this.mnuContinuous_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAbout});
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            // 
            // btnAbout
            // 
            resources.ApplyResources(this.btnAbout, "btnAbout");
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
            // 
            // scheduleControl1
            // 
            resources.ApplyResources(this.scheduleControl1, "scheduleControl1");
            this.scheduleControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(201)))), ((int)(((byte)(219)))));
            this.scheduleControl1.Culture = new System.Globalization.CultureInfo("");
            this.scheduleControl1.Name = "scheduleControl1";
            this.scheduleControl1.NavigationPanelPosition = Syncfusion.Schedule.CalendarNavigationPanelPosition.Right;
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSave,
            this.toolStripButton1,
            this.btnRefresh,
            this.toolStripLabel1,
            this.cmbRadios});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSave.Image = global::Witness.WitnessPresenter.Properties.Resources.Save;
            this.btnSave.Margin = new System.Windows.Forms.Padding(3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Click += new System.EventHandler(this.mnuItmSave_Click);
            // 
            // toolStripButton1
            // 
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.BackColor = System.Drawing.Color.Transparent;
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = global::Witness.WitnessPresenter.Properties.Resources.Extract;
            this.toolStripButton1.Margin = new System.Windows.Forms.Padding(3);
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // toolStripLabel1
            // 
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            this.toolStripLabel1.Name = "toolStripLabel1";
            // 
            // cmbRadios
            // 
            this.cmbRadios.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRadios.Name = "cmbRadios";
            resources.ApplyResources(this.cmbRadios, "cmbRadios");
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblDate,
            this.lblUsernameCaption,
            this.lblUserName});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            // 
            // lblDate
            // 
            this.lblDate.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.lblDate.Name = "lblDate";
            resources.ApplyResources(this.lblDate, "lblDate");
            // 
            // lblUsernameCaption
            // 
            this.lblUsernameCaption.Name = "lblUsernameCaption";
            resources.ApplyResources(this.lblUsernameCaption, "lblUsernameCaption");
            // 
            // lblUserName
            // 
            this.lblUserName.Name = "lblUserName";
            resources.ApplyResources(this.lblUserName, "lblUserName");
            // 
            // tmrDateUpdate
            // 
            this.tmrDateUpdate.Interval = 500;
            this.tmrDateUpdate.Tick += new System.EventHandler(this.tmrDateUpdate_Tick);
            // 
            // kryptonManager1
            // 
            this.kryptonManager1.GlobalPalette = this.kryptonPalette1;
            this.kryptonManager1.GlobalPaletteMode = ComponentFactory.Krypton.Toolkit.PaletteModeManager.Custom;
            this.kryptonManager1.GlobalStrings.Abort = resources.GetString("kryptonManager1.GlobalStrings.Abort");
            this.kryptonManager1.GlobalStrings.Cancel = resources.GetString("kryptonManager1.GlobalStrings.Cancel");
            this.kryptonManager1.GlobalStrings.Close = resources.GetString("kryptonManager1.GlobalStrings.Close");
            this.kryptonManager1.GlobalStrings.Ignore = resources.GetString("kryptonManager1.GlobalStrings.Ignore");
            this.kryptonManager1.GlobalStrings.No = resources.GetString("kryptonManager1.GlobalStrings.No");
            this.kryptonManager1.GlobalStrings.OK = resources.GetString("kryptonManager1.GlobalStrings.OK");
            this.kryptonManager1.GlobalStrings.Retry = resources.GetString("kryptonManager1.GlobalStrings.Retry");
            this.kryptonManager1.GlobalStrings.Yes = resources.GetString("kryptonManager1.GlobalStrings.Yes");
            // 
            // kryptonPalette1
            // 
            this.kryptonPalette1.Common.StateCommon.Content.LongText.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.kryptonPalette1.Common.StateCommon.Content.ShortText.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.kryptonPalette1.ContextMenu.StateCommon.ItemTextStandard.ShortText.Font = new System.Drawing.Font("Tahoma", 9F);
            // 
            // WitnessPresentorUI
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStr);
            this.Controls.Add(this.scheduleControl1);
            this.Name = "WitnessPresentorUI";
            this.menuStr.ResumeLayout(false);
            this.menuStr.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
