namespace Witness.WitnessPresenter {
    partial class ServerSettings {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerSettings));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            this.grdAutoExport = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
            this.EnabledColumn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewCheckBoxColumn();
            this.radioIDDataGridViewTextBoxColumn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.scheduleHourDataGridViewTextBoxColumn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewMaskedTextBoxColumn();
            this.destinationWAVFolderDataGridViewTextBoxColumn = new Witness.WitnessPresenter.DataGridViewPathColumn();
            this.destinationMP3FolderDataGridViewTextBoxColumn = new Witness.WitnessPresenter.DataGridViewPathColumn();
            this.autoExportBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnOK = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.grdBackup = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
            this.ComputerName = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.enabledDataGridViewCheckBoxColumn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewCheckBoxColumn();
            this.radioIDDataGridViewTextBoxColumn1 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.scheduleHourDataGridViewTextBoxColumn1 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewMaskedTextBoxColumn();
            this.BackupFolder = new Witness.WitnessPresenter.DataGridViewPathColumn();
            this.radioBackupConfigBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.dataGridView2 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
            this.directoryDataGridViewTextBoxColumn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.userNameDataGridViewTextBoxColumn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.passwordDataGridViewTextBoxColumn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewMaskedTextBoxColumn();
            this.domainDataGridViewTextBoxColumn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.dirPathBSource = new System.Windows.Forms.BindingSource(this.components);
            this.label3 = new ComponentFactory.Krypton.Toolkit.KryptonWrapLabel();
            this.dataGridView1 = new Galrovel.Common.BoundDataGridView();
            this.iDDataGridViewTextBoxColumn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.titleDataGridViewTextBoxColumn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.radioBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.btnDeleteRadio = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.kryptonPage3 = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kryptonNavigator1 = new ComponentFactory.Krypton.Navigator.KryptonNavigator();
            this.tbAutoRebuild = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.tbBackup = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.tbNetworkAccess = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.tbRadioList = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.btnExportRadioList = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.dataGridViewPathColumn1 = new Witness.WitnessPresenter.DataGridViewPathColumn();
            this.dataGridViewPathColumn2 = new Witness.WitnessPresenter.DataGridViewPathColumn();
            this.dataGridViewPathColumn3 = new Witness.WitnessPresenter.DataGridViewPathColumn();
            this.dataGridViewPathColumn4 = new Witness.WitnessPresenter.DataGridViewPathColumn();
            this.dataGridViewPathColumn5 = new Witness.WitnessPresenter.DataGridViewPathColumn();
            this.dataGridViewPathColumn6 = new Witness.WitnessPresenter.DataGridViewPathColumn();
            ((System.ComponentModel.ISupportInitialize)(this.grdAutoExport)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.autoExportBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdBackup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioBackupConfigBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dirPathBSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPage3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonNavigator1)).BeginInit();
            this.kryptonNavigator1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbAutoRebuild)).BeginInit();
            this.tbAutoRebuild.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbBackup)).BeginInit();
            this.tbBackup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbNetworkAccess)).BeginInit();
            this.tbNetworkAccess.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbRadioList)).BeginInit();
            this.tbRadioList.SuspendLayout();
            this.SuspendLayout();
            // 
            // grdAutoExport
            // 
            this.grdAutoExport.AllowUserToAddRows = false;
            this.grdAutoExport.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.grdAutoExport, "grdAutoExport");
            this.grdAutoExport.AutoGenerateColumns = false;
            this.grdAutoExport.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdAutoExport.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
            this.grdAutoExport.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.EnabledColumn,
            this.radioIDDataGridViewTextBoxColumn,
            this.scheduleHourDataGridViewTextBoxColumn,
            this.destinationWAVFolderDataGridViewTextBoxColumn,
            this.destinationMP3FolderDataGridViewTextBoxColumn});
            this.grdAutoExport.DataSource = this.autoExportBindingSource;
            this.grdAutoExport.MultiSelect = false;
            this.grdAutoExport.Name = "grdAutoExport";
            this.grdAutoExport.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.grdAutoExport.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.grdAutoExport_CellFormatting);
            this.grdAutoExport.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.grdAutoExport_CellValidating);
            this.grdAutoExport.Validating += new System.ComponentModel.CancelEventHandler(this.grdAutoExport_Validating);
            // 
            // EnabledColumn
            // 
            this.EnabledColumn.DataPropertyName = "Enabled";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.NullValue = false;
            this.EnabledColumn.DefaultCellStyle = dataGridViewCellStyle1;
            this.EnabledColumn.FalseValue = null;
            this.EnabledColumn.FillWeight = 27.67513F;
            resources.ApplyResources(this.EnabledColumn, "EnabledColumn");
            this.EnabledColumn.IndeterminateValue = null;
            this.EnabledColumn.Name = "EnabledColumn";
            this.EnabledColumn.TrueValue = null;
            // 
            // radioIDDataGridViewTextBoxColumn
            // 
            this.radioIDDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.radioIDDataGridViewTextBoxColumn.DataPropertyName = "RadioID";
            this.radioIDDataGridViewTextBoxColumn.FillWeight = 61.97628F;
            resources.ApplyResources(this.radioIDDataGridViewTextBoxColumn, "radioIDDataGridViewTextBoxColumn");
            this.radioIDDataGridViewTextBoxColumn.Name = "radioIDDataGridViewTextBoxColumn";
            this.radioIDDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // scheduleHourDataGridViewTextBoxColumn
            // 
            this.scheduleHourDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.scheduleHourDataGridViewTextBoxColumn.DataPropertyName = "ScheduleHour";
            this.scheduleHourDataGridViewTextBoxColumn.FillWeight = 95.44347F;
            resources.ApplyResources(this.scheduleHourDataGridViewTextBoxColumn, "scheduleHourDataGridViewTextBoxColumn");
            this.scheduleHourDataGridViewTextBoxColumn.Mask = "00";
            this.scheduleHourDataGridViewTextBoxColumn.Name = "scheduleHourDataGridViewTextBoxColumn";
            this.scheduleHourDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.scheduleHourDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // destinationWAVFolderDataGridViewTextBoxColumn
            // 
            this.destinationWAVFolderDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.destinationWAVFolderDataGridViewTextBoxColumn.DataPropertyName = "DestinationWAVFolder";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.destinationWAVFolderDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle2;
            this.destinationWAVFolderDataGridViewTextBoxColumn.FillWeight = 123.9526F;
            resources.ApplyResources(this.destinationWAVFolderDataGridViewTextBoxColumn, "destinationWAVFolderDataGridViewTextBoxColumn");
            this.destinationWAVFolderDataGridViewTextBoxColumn.Name = "destinationWAVFolderDataGridViewTextBoxColumn";
            this.destinationWAVFolderDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // destinationMP3FolderDataGridViewTextBoxColumn
            // 
            this.destinationMP3FolderDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.destinationMP3FolderDataGridViewTextBoxColumn.DataPropertyName = "DestinationMP3Folder";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.destinationMP3FolderDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle3;
            this.destinationMP3FolderDataGridViewTextBoxColumn.FillWeight = 123.9526F;
            resources.ApplyResources(this.destinationMP3FolderDataGridViewTextBoxColumn, "destinationMP3FolderDataGridViewTextBoxColumn");
            this.destinationMP3FolderDataGridViewTextBoxColumn.Name = "destinationMP3FolderDataGridViewTextBoxColumn";
            this.destinationMP3FolderDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // autoExportBindingSource
            // 
            this.autoExportBindingSource.DataSource = typeof(Witness.Common.RadioAutoExportConfig);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.label1.Values.Text = resources.GetString("label1.Values.Text");
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Values.Text = resources.GetString("btnCancel.Values.Text");
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Values.Text = resources.GetString("btnOK.Values.Text");
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // grdBackup
            // 
            this.grdBackup.AllowUserToAddRows = false;
            this.grdBackup.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.grdBackup, "grdBackup");
            this.grdBackup.AutoGenerateColumns = false;
            this.grdBackup.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdBackup.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
            this.grdBackup.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ComputerName,
            this.enabledDataGridViewCheckBoxColumn,
            this.radioIDDataGridViewTextBoxColumn1,
            this.scheduleHourDataGridViewTextBoxColumn1,
            this.BackupFolder});
            this.grdBackup.DataSource = this.radioBackupConfigBindingSource;
            this.grdBackup.MultiSelect = false;
            this.grdBackup.Name = "grdBackup";
            this.grdBackup.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.grdBackup.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.grdBackup_CellFormatting);
            this.grdBackup.Validating += new System.ComponentModel.CancelEventHandler(this.grdBackup_Validating);
            // 
            // ComputerName
            // 
            this.ComputerName.DataPropertyName = "ComputerName";
            this.ComputerName.FillWeight = 40F;
            resources.ApplyResources(this.ComputerName, "ComputerName");
            this.ComputerName.Name = "ComputerName";
            this.ComputerName.ReadOnly = true;
            // 
            // enabledDataGridViewCheckBoxColumn
            // 
            this.enabledDataGridViewCheckBoxColumn.DataPropertyName = "Enabled";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.NullValue = false;
            this.enabledDataGridViewCheckBoxColumn.DefaultCellStyle = dataGridViewCellStyle4;
            this.enabledDataGridViewCheckBoxColumn.FalseValue = null;
            this.enabledDataGridViewCheckBoxColumn.FillWeight = 15F;
            resources.ApplyResources(this.enabledDataGridViewCheckBoxColumn, "enabledDataGridViewCheckBoxColumn");
            this.enabledDataGridViewCheckBoxColumn.IndeterminateValue = null;
            this.enabledDataGridViewCheckBoxColumn.Name = "enabledDataGridViewCheckBoxColumn";
            this.enabledDataGridViewCheckBoxColumn.TrueValue = null;
            // 
            // radioIDDataGridViewTextBoxColumn1
            // 
            this.radioIDDataGridViewTextBoxColumn1.DataPropertyName = "RadioID";
            this.radioIDDataGridViewTextBoxColumn1.FillWeight = 45F;
            resources.ApplyResources(this.radioIDDataGridViewTextBoxColumn1, "radioIDDataGridViewTextBoxColumn1");
            this.radioIDDataGridViewTextBoxColumn1.Name = "radioIDDataGridViewTextBoxColumn1";
            this.radioIDDataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // scheduleHourDataGridViewTextBoxColumn1
            // 
            this.scheduleHourDataGridViewTextBoxColumn1.DataPropertyName = "ScheduleHour";
            this.scheduleHourDataGridViewTextBoxColumn1.FillWeight = 49F;
            resources.ApplyResources(this.scheduleHourDataGridViewTextBoxColumn1, "scheduleHourDataGridViewTextBoxColumn1");
            this.scheduleHourDataGridViewTextBoxColumn1.Mask = "00";
            this.scheduleHourDataGridViewTextBoxColumn1.Name = "scheduleHourDataGridViewTextBoxColumn1";
            this.scheduleHourDataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.scheduleHourDataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // BackupFolder
            // 
            this.BackupFolder.DataPropertyName = "BackupFolder";
            this.BackupFolder.FillWeight = 90F;
            resources.ApplyResources(this.BackupFolder, "BackupFolder");
            this.BackupFolder.Name = "BackupFolder";
            this.BackupFolder.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // radioBackupConfigBindingSource
            // 
            this.radioBackupConfigBindingSource.DataSource = typeof(Witness.Common.RecorderBackupConfig);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.label2.Values.Text = resources.GetString("label2.Values.Text");
            // 
            // dataGridView2
            // 
            this.dataGridView2.AllowUserToAddRows = false;
            this.dataGridView2.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.dataGridView2, "dataGridView2");
            this.dataGridView2.AutoGenerateColumns = false;
            this.dataGridView2.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.directoryDataGridViewTextBoxColumn,
            this.userNameDataGridViewTextBoxColumn,
            this.passwordDataGridViewTextBoxColumn,
            this.domainDataGridViewTextBoxColumn});
            this.dataGridView2.DataSource = this.dirPathBSource;
            this.dataGridView2.Name = "dataGridView2";
            this.dataGridView2.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridView2_CellFormatting);
            // 
            // directoryDataGridViewTextBoxColumn
            // 
            this.directoryDataGridViewTextBoxColumn.DataPropertyName = "Directory";
            resources.ApplyResources(this.directoryDataGridViewTextBoxColumn, "directoryDataGridViewTextBoxColumn");
            this.directoryDataGridViewTextBoxColumn.Name = "directoryDataGridViewTextBoxColumn";
            this.directoryDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // userNameDataGridViewTextBoxColumn
            // 
            this.userNameDataGridViewTextBoxColumn.DataPropertyName = "UserName";
            resources.ApplyResources(this.userNameDataGridViewTextBoxColumn, "userNameDataGridViewTextBoxColumn");
            this.userNameDataGridViewTextBoxColumn.Name = "userNameDataGridViewTextBoxColumn";
            // 
            // passwordDataGridViewTextBoxColumn
            // 
            this.passwordDataGridViewTextBoxColumn.DataPropertyName = "Password";
            resources.ApplyResources(this.passwordDataGridViewTextBoxColumn, "passwordDataGridViewTextBoxColumn");
            this.passwordDataGridViewTextBoxColumn.Name = "passwordDataGridViewTextBoxColumn";
            this.passwordDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.passwordDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.passwordDataGridViewTextBoxColumn.UseSystemPasswordChar = true;
            // 
            // domainDataGridViewTextBoxColumn
            // 
            this.domainDataGridViewTextBoxColumn.DataPropertyName = "Domain";
            resources.ApplyResources(this.domainDataGridViewTextBoxColumn, "domainDataGridViewTextBoxColumn");
            this.domainDataGridViewTextBoxColumn.Name = "domainDataGridViewTextBoxColumn";
            // 
            // dirPathBSource
            // 
            this.dirPathBSource.DataSource = typeof(Witness.Common.DirectoryPath);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(57)))), ((int)(((byte)(91)))));
            this.label3.Name = "label3";
            // 
            // dataGridView1
            // 
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.AutoGenerateColumns = false;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.iDDataGridViewTextBoxColumn,
            this.titleDataGridViewTextBoxColumn});
            this.dataGridView1.DataSource = this.radioBindingSource;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridView1_CellFormatting);
            this.dataGridView1.Validating += new System.ComponentModel.CancelEventHandler(this.dataGridView1_Validating);
            // 
            // iDDataGridViewTextBoxColumn
            // 
            this.iDDataGridViewTextBoxColumn.DataPropertyName = "ID";
            resources.ApplyResources(this.iDDataGridViewTextBoxColumn, "iDDataGridViewTextBoxColumn");
            this.iDDataGridViewTextBoxColumn.Name = "iDDataGridViewTextBoxColumn";
            this.iDDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // titleDataGridViewTextBoxColumn
            // 
            this.titleDataGridViewTextBoxColumn.DataPropertyName = "Title";
            resources.ApplyResources(this.titleDataGridViewTextBoxColumn, "titleDataGridViewTextBoxColumn");
            this.titleDataGridViewTextBoxColumn.Name = "titleDataGridViewTextBoxColumn";
            // 
            // radioBindingSource
            // 
            this.radioBindingSource.DataSource = typeof(Witness.Common.Radio);
            this.radioBindingSource.AddingNew += new System.ComponentModel.AddingNewEventHandler(this.radioBindingSource_AddingNew);
            this.radioBindingSource.ListChanged += new System.ComponentModel.ListChangedEventHandler(this.radioBindingSource_ListChanged);
            // 
            // btnDeleteRadio
            // 
            resources.ApplyResources(this.btnDeleteRadio, "btnDeleteRadio");
            this.btnDeleteRadio.Name = "btnDeleteRadio";
            this.btnDeleteRadio.Values.Text = resources.GetString("btnDeleteRadio.Values.Text");
            this.btnDeleteRadio.Click += new System.EventHandler(this.btnDeleteRadio_Click);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.FileName = "AudioLoggerRadioList.bin";
            resources.ApplyResources(this.saveFileDialog1, "saveFileDialog1");
            // 
            // kryptonPage3
            // 
            this.kryptonPage3.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.kryptonPage3.Flags = 65534;
            this.kryptonPage3.LastVisibleSet = true;
            this.kryptonPage3.MinimumSize = new System.Drawing.Size(50, 50);
            this.kryptonPage3.Name = "kryptonPage3";
            resources.ApplyResources(this.kryptonPage3, "kryptonPage3");
            this.kryptonPage3.UniqueName = "B5AF3F7D6727445F2CB83E7C0A7123D4";
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.kryptonNavigator1);
            this.kryptonPanel1.Controls.Add(this.btnOK);
            this.kryptonPanel1.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.kryptonPanel1, "kryptonPanel1");
            this.kryptonPanel1.Name = "kryptonPanel1";
            // 
            // kryptonNavigator1
            // 
            resources.ApplyResources(this.kryptonNavigator1, "kryptonNavigator1");
            this.kryptonNavigator1.Bar.TabBorderStyle = ComponentFactory.Krypton.Toolkit.TabBorderStyle.SlantEqualFar;
            this.kryptonNavigator1.Button.ButtonDisplayLogic = ComponentFactory.Krypton.Navigator.ButtonDisplayLogic.None;
            this.kryptonNavigator1.Button.CloseButtonAction = ComponentFactory.Krypton.Navigator.CloseButtonAction.None;
            this.kryptonNavigator1.Button.CloseButtonDisplay = ComponentFactory.Krypton.Navigator.ButtonDisplay.Hide;
            this.kryptonNavigator1.Name = "kryptonNavigator1";
            this.kryptonNavigator1.Pages.AddRange(new ComponentFactory.Krypton.Navigator.KryptonPage[] {
            this.tbAutoRebuild,
            this.tbBackup,
            this.tbNetworkAccess,
            this.tbRadioList});
            this.kryptonNavigator1.SelectedIndex = 0;
            this.kryptonNavigator1.Deselecting += new System.EventHandler<ComponentFactory.Krypton.Navigator.KryptonPageCancelEventArgs>(this.kryptonNavigator1_Deselecting);
            this.kryptonNavigator1.Selecting += new System.EventHandler<ComponentFactory.Krypton.Navigator.KryptonPageCancelEventArgs>(this.kryptonNavigator1_Selecting);
            // 
            // tbAutoRebuild
            // 
            this.tbAutoRebuild.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.tbAutoRebuild.Controls.Add(this.label1);
            this.tbAutoRebuild.Controls.Add(this.grdAutoExport);
            this.tbAutoRebuild.Flags = 65534;
            this.tbAutoRebuild.LastVisibleSet = true;
            this.tbAutoRebuild.MinimumSize = new System.Drawing.Size(50, 50);
            this.tbAutoRebuild.Name = "tbAutoRebuild";
            resources.ApplyResources(this.tbAutoRebuild, "tbAutoRebuild");
            this.tbAutoRebuild.UniqueName = "723171D9203149DF169939BCD6ED81E6";
            // 
            // tbBackup
            // 
            this.tbBackup.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.tbBackup.Controls.Add(this.grdBackup);
            this.tbBackup.Controls.Add(this.label2);
            this.tbBackup.Flags = 65534;
            this.tbBackup.LastVisibleSet = true;
            this.tbBackup.MinimumSize = new System.Drawing.Size(50, 50);
            this.tbBackup.Name = "tbBackup";
            resources.ApplyResources(this.tbBackup, "tbBackup");
            this.tbBackup.UniqueName = "EF29E5FA1B654059ABA095ABFC669425";
            // 
            // tbNetworkAccess
            // 
            this.tbNetworkAccess.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.tbNetworkAccess.Controls.Add(this.dataGridView2);
            this.tbNetworkAccess.Controls.Add(this.label3);
            this.tbNetworkAccess.Flags = 65534;
            this.tbNetworkAccess.LastVisibleSet = true;
            this.tbNetworkAccess.MinimumSize = new System.Drawing.Size(50, 50);
            this.tbNetworkAccess.Name = "tbNetworkAccess";
            resources.ApplyResources(this.tbNetworkAccess, "tbNetworkAccess");
            this.tbNetworkAccess.UniqueName = "046DF5EAD3F54A778892A53D3B51C9FA";
            // 
            // tbRadioList
            // 
            this.tbRadioList.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.tbRadioList.Controls.Add(this.dataGridView1);
            this.tbRadioList.Controls.Add(this.btnExportRadioList);
            this.tbRadioList.Controls.Add(this.btnDeleteRadio);
            this.tbRadioList.Flags = 65534;
            this.tbRadioList.LastVisibleSet = true;
            this.tbRadioList.MinimumSize = new System.Drawing.Size(50, 50);
            this.tbRadioList.Name = "tbRadioList";
            resources.ApplyResources(this.tbRadioList, "tbRadioList");
            this.tbRadioList.UniqueName = "8CFD4A88E4ED447EEDAE59CB704CAC37";
            // 
            // btnExportRadioList
            // 
            resources.ApplyResources(this.btnExportRadioList, "btnExportRadioList");
            this.btnExportRadioList.Name = "btnExportRadioList";
            this.btnExportRadioList.Values.Text = resources.GetString("btnExportRadioList.Values.Text");
            this.btnExportRadioList.Click += new System.EventHandler(this.btnExportRadioList_Click);
            // 
            // dataGridViewPathColumn1
            // 
            this.dataGridViewPathColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewPathColumn1.DataPropertyName = "DestinationWAVFolder";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.dataGridViewPathColumn1.DefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridViewPathColumn1.FillWeight = 124.0332F;
            resources.ApplyResources(this.dataGridViewPathColumn1, "dataGridViewPathColumn1");
            this.dataGridViewPathColumn1.Name = "dataGridViewPathColumn1";
            this.dataGridViewPathColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewPathColumn2
            // 
            this.dataGridViewPathColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewPathColumn2.DataPropertyName = "DestinationMP3Folder";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.dataGridViewPathColumn2.DefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridViewPathColumn2.FillWeight = 124.0332F;
            resources.ApplyResources(this.dataGridViewPathColumn2, "dataGridViewPathColumn2");
            this.dataGridViewPathColumn2.Name = "dataGridViewPathColumn2";
            this.dataGridViewPathColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewPathColumn3
            // 
            this.dataGridViewPathColumn3.DataPropertyName = "BackupFolder";
            this.dataGridViewPathColumn3.FillWeight = 90.18832F;
            resources.ApplyResources(this.dataGridViewPathColumn3, "dataGridViewPathColumn3");
            this.dataGridViewPathColumn3.Name = "dataGridViewPathColumn3";
            this.dataGridViewPathColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewPathColumn4
            // 
            this.dataGridViewPathColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewPathColumn4.DataPropertyName = "DestinationWAVFolder";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.dataGridViewPathColumn4.DefaultCellStyle = dataGridViewCellStyle7;
            this.dataGridViewPathColumn4.FillWeight = 124.0332F;
            resources.ApplyResources(this.dataGridViewPathColumn4, "dataGridViewPathColumn4");
            this.dataGridViewPathColumn4.Name = "dataGridViewPathColumn4";
            this.dataGridViewPathColumn4.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewPathColumn5
            // 
            this.dataGridViewPathColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewPathColumn5.DataPropertyName = "DestinationMP3Folder";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.dataGridViewPathColumn5.DefaultCellStyle = dataGridViewCellStyle8;
            this.dataGridViewPathColumn5.FillWeight = 124.0332F;
            resources.ApplyResources(this.dataGridViewPathColumn5, "dataGridViewPathColumn5");
            this.dataGridViewPathColumn5.Name = "dataGridViewPathColumn5";
            this.dataGridViewPathColumn5.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewPathColumn6
            // 
            this.dataGridViewPathColumn6.DataPropertyName = "BackupFolder";
            this.dataGridViewPathColumn6.FillWeight = 97.11561F;
            resources.ApplyResources(this.dataGridViewPathColumn6, "dataGridViewPathColumn6");
            this.dataGridViewPathColumn6.Name = "dataGridViewPathColumn6";
            this.dataGridViewPathColumn6.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // ServerSettings
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.kryptonPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ServerSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.grdAutoExport)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.autoExportBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdBackup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioBackupConfigBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dirPathBSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPage3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonNavigator1)).EndInit();
            this.kryptonNavigator1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbAutoRebuild)).EndInit();
            this.tbAutoRebuild.ResumeLayout(false);
            this.tbAutoRebuild.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbBackup)).EndInit();
            this.tbBackup.ResumeLayout(false);
            this.tbBackup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbNetworkAccess)).EndInit();
            this.tbNetworkAccess.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbRadioList)).EndInit();
            this.tbRadioList.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonDataGridView grdAutoExport;
        private System.Windows.Forms.BindingSource autoExportBindingSource;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel label1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnCancel;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnOK;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn iDDataGridViewTextBoxColumn;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn titleDataGridViewTextBoxColumn;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnDeleteRadio;
        private Galrovel.Common.BoundDataGridView dataGridView1;
        private System.Windows.Forms.BindingSource radioBindingSource;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridView grdBackup;
        private System.Windows.Forms.BindingSource radioBackupConfigBindingSource;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel label2;
        private ComponentFactory.Krypton.Toolkit.KryptonWrapLabel label3;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridView dataGridView2;
        private System.Windows.Forms.BindingSource dirPathBSource;
        private ComponentFactory.Krypton.Navigator.KryptonPage kryptonPage3;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private ComponentFactory.Krypton.Navigator.KryptonNavigator kryptonNavigator1;
        private ComponentFactory.Krypton.Navigator.KryptonPage tbAutoRebuild;
        private ComponentFactory.Krypton.Navigator.KryptonPage tbBackup;
        private ComponentFactory.Krypton.Navigator.KryptonPage tbNetworkAccess;
        private ComponentFactory.Krypton.Navigator.KryptonPage tbRadioList;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnExportRadioList;
        private Witness.WitnessPresenter.DataGridViewPathColumn dataGridViewPathColumn1;
        private Witness.WitnessPresenter.DataGridViewPathColumn dataGridViewPathColumn2;
        private Witness.WitnessPresenter.DataGridViewPathColumn dataGridViewPathColumn3;
        private Witness.WitnessPresenter.DataGridViewPathColumn dataGridViewPathColumn4;
        private Witness.WitnessPresenter.DataGridViewPathColumn dataGridViewPathColumn5;
        private Witness.WitnessPresenter.DataGridViewPathColumn dataGridViewPathColumn6;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewCheckBoxColumn EnabledColumn;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn radioIDDataGridViewTextBoxColumn;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewMaskedTextBoxColumn scheduleHourDataGridViewTextBoxColumn;
        private Witness.WitnessPresenter.DataGridViewPathColumn destinationWAVFolderDataGridViewTextBoxColumn;
        private Witness.WitnessPresenter.DataGridViewPathColumn destinationMP3FolderDataGridViewTextBoxColumn;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn ComputerName;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewCheckBoxColumn enabledDataGridViewCheckBoxColumn;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn radioIDDataGridViewTextBoxColumn1;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewMaskedTextBoxColumn scheduleHourDataGridViewTextBoxColumn1;
        private Witness.WitnessPresenter.DataGridViewPathColumn BackupFolder;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn directoryDataGridViewTextBoxColumn;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn userNameDataGridViewTextBoxColumn;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewMaskedTextBoxColumn passwordDataGridViewTextBoxColumn;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn domainDataGridViewTextBoxColumn;
    }
}
