namespace Witness.WitnessPresenter {
    partial class ContinuousPlayUI {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContinuousPlayUI));
            this.kryptonGroup1 = new ComponentFactory.Krypton.Toolkit.KryptonGroup();
            this.lblDate = new ComponentFactory.Krypton.Toolkit.KryptonWrapLabel();
            this.lMeter = new DaldaRa.Meter();
            this.rMeter = new DaldaRa.Meter();
            this.rdoLive = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.rdoContinuous = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.dpkStartDate = new ComponentFactory.Krypton.Toolkit.KryptonDateTimePicker();
            this.btnStart = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnStop = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.tmrUpdateDateLabel = new System.Windows.Forms.Timer(this.components);
            this.label2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.cmbRadio = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonGroup1.Panel)).BeginInit();
            this.kryptonGroup1.Panel.SuspendLayout();
            this.kryptonGroup1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbRadio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonGroup1
            // 
            this.kryptonGroup1.GroupBorderStyle = ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.NoBorder;
            resources.ApplyResources(this.kryptonGroup1, "kryptonGroup1");
            this.kryptonGroup1.Name = "kryptonGroup1";
            // 
            // kryptonGroup1.Panel
            // 
            this.kryptonGroup1.Panel.Controls.Add(this.lblDate);
            this.kryptonGroup1.Panel.Controls.Add(this.lMeter);
            this.kryptonGroup1.Panel.Controls.Add(this.rMeter);
            // 
            // lblDate
            // 
            resources.ApplyResources(this.lblDate, "lblDate");
            this.lblDate.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(57)))), ((int)(((byte)(91)))));
            this.lblDate.Name = "lblDate";
            this.lblDate.StateCommon.Font = new System.Drawing.Font("Arial Black", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // lMeter
            // 
            this.lMeter.Acceleration = 0.01036717F;
            resources.ApplyResources(this.lMeter, "lMeter");
            this.lMeter.BackColor = System.Drawing.Color.White;
            this.lMeter.Name = "lMeter";
            this.lMeter.PickDelayColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(166)))), ((int)(((byte)(3)))));
            this.lMeter.Range = -47;
            this.lMeter.ScaleNumberPositionOffset = -8;
            this.lMeter.TickCount = 8;
            this.lMeter.TickOnLeft = true;
            // 
            // rMeter
            // 
            this.rMeter.Acceleration = 0.01036717F;
            resources.ApplyResources(this.rMeter, "rMeter");
            this.rMeter.BackColor = System.Drawing.Color.White;
            this.rMeter.Name = "rMeter";
            this.rMeter.PickDelayColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(166)))), ((int)(((byte)(3)))));
            this.rMeter.Range = -47;
            this.rMeter.ScaleNumberPositionOffset = -8;
            this.rMeter.TickCount = 8;
            // 
            // rdoLive
            // 
            this.rdoLive.Checked = true;
            resources.ApplyResources(this.rdoLive, "rdoLive");
            this.rdoLive.Name = "rdoLive";
            this.rdoLive.Values.ExtraText = null;
            this.rdoLive.Values.Text = resources.GetString("rdoLive.Values.Text");
            this.rdoLive.CheckedChanged += new System.EventHandler(this.rdoLive_CheckedChanged);
            // 
            // rdoContinuous
            // 
            resources.ApplyResources(this.rdoContinuous, "rdoContinuous");
            this.rdoContinuous.Name = "rdoContinuous";
            this.rdoContinuous.Values.ExtraText = null;
            this.rdoContinuous.Values.Text = resources.GetString("rdoContinuous.Values.Text");
            // 
            // dpkStartDate
            // 
            resources.ApplyResources(this.dpkStartDate, "dpkStartDate");
            this.dpkStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dpkStartDate.Name = "dpkStartDate";
            this.dpkStartDate.ValueNullable = new System.DateTime(2009, 8, 26, 14, 5, 43, 750);
            // 
            // btnStart
            // 
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.Name = "btnStart";
            this.btnStart.Values.ExtraText = null;
            this.btnStart.Values.Text = resources.GetString("btnStart.Values.Text");
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnStop
            // 
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Name = "btnStop";
            this.btnStop.Values.ExtraText = null;
            this.btnStop.Values.Text = resources.GetString("btnStop.Values.Text");
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Values.ExtraText = null;
            this.btnCancel.Values.Text = resources.GetString("btnCancel.Values.Text");
            // 
            // tmrUpdateDateLabel
            // 
            this.tmrUpdateDateLabel.Interval = 500;
            this.tmrUpdateDateLabel.Tick += new System.EventHandler(this.tmrUpdateDateLabel_Tick);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.label2.Values.ExtraText = null;
            this.label2.Values.Text = resources.GetString("label2.Values.Text");
            // 
            // cmbRadio
            // 
            this.cmbRadio.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRadio.DropDownWidth = 241;
            this.cmbRadio.FormattingEnabled = true;
            resources.ApplyResources(this.cmbRadio, "cmbRadio");
            this.cmbRadio.Name = "cmbRadio";
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.kryptonGroup1);
            this.kryptonPanel1.Controls.Add(this.cmbRadio);
            this.kryptonPanel1.Controls.Add(this.btnCancel);
            this.kryptonPanel1.Controls.Add(this.btnStop);
            this.kryptonPanel1.Controls.Add(this.btnStart);
            this.kryptonPanel1.Controls.Add(this.label2);
            this.kryptonPanel1.Controls.Add(this.dpkStartDate);
            this.kryptonPanel1.Controls.Add(this.rdoContinuous);
            this.kryptonPanel1.Controls.Add(this.rdoLive);
            resources.ApplyResources(this.kryptonPanel1, "kryptonPanel1");
            this.kryptonPanel1.Name = "kryptonPanel1";
            // 
            // ContinuousPlayUI
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.kryptonPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ContinuousPlayUI";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.ContinuousPlayUI_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ContinuousPlayUI_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonGroup1.Panel)).EndInit();
            this.kryptonGroup1.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonGroup1)).EndInit();
            this.kryptonGroup1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cmbRadio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private DaldaRa.Meter rMeter;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton rdoLive;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton rdoContinuous;
        private ComponentFactory.Krypton.Toolkit.KryptonDateTimePicker dpkStartDate;
        private DaldaRa.Meter lMeter;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnStart;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnStop;
        private ComponentFactory.Krypton.Toolkit.KryptonWrapLabel lblDate;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnCancel;
        private System.Windows.Forms.Timer tmrUpdateDateLabel;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel label2;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbRadio;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonGroup kryptonGroup1;
    }
}
