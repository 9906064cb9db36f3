using System;
namespace Playout.UI
{
    public partial class PlayItemUI
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayItemUI));
            this.panel1 = new System.Windows.Forms.Panel();
            this.shpBtnActivate = new LanroTia.ShapedContainer();
            this.btnActivate = new System.Windows.Forms.Button();
            this.lMeter = new DaldaRa.Meter();
            this.rMeter = new DaldaRa.Meter();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.btnPreview = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.shapedContainer2 = new LanroTia.ShapedContainer();
            this.lblFileName = new System.Windows.Forms.Label();
            this.tblInfoSection = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.grpBoxPlayInfo = new LanroTia.ShapedContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlReadonlyPlaybackInfo = new System.Windows.Forms.Panel();
            this.tglFaderStart = new LanroTia.TogglePicturebox();
            this.tglFaderStop = new LanroTia.TogglePicturebox();
            this.lblPlaySpeed = new System.Windows.Forms.Label();
            this.pnlEditablePlaybackInfo = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.chkContinuous = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tglFaderCloseAction = new LanroTia.TogglePicturebox();
            this.numFreq = new System.Windows.Forms.NumericUpDown();
            this.grpPlayed = new LanroTia.ShapedContainer();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.cpbPlayed = new LanroTia.ColorProgressBar();
            this.tmvPlayedRemaining = new LanroTia.TimeViewer();
            this.tmvPlayedElapsed = new LanroTia.TimeViewer();
            this.shapedContainer6 = new LanroTia.ShapedContainer();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.picBoxRemoteCorrupt = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.pnlSoundInfo = new System.Windows.Forms.FlowLayoutPanel();
            this.lblSampleRate = new System.Windows.Forms.Label();
            this.lblBitPerSample = new System.Windows.Forms.Label();
            this.lblDataStatus = new System.Windows.Forms.Label();
            this.lblChannelCount = new System.Windows.Forms.Label();
            this.prgBar = new LanroTia.ProgressBar();
            this.tmvTotal = new LanroTia.TimeViewer();
            this.button1 = new System.Windows.Forms.Button();
            this.lblTimesPlayed = new System.Windows.Forms.Label();
            this.shapedContainer4 = new LanroTia.ShapedContainer();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.picBoxIcon = new System.Windows.Forms.PictureBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblIndex = new System.Windows.Forms.Label();
            this.tblPlayingInfo = new System.Windows.Forms.TableLayoutPanel();
            this.shpPlayingRemaining = new LanroTia.ShapedContainer();
            this.tmvPlayingRemainig = new LanroTia.TimeViewer();
            this.pnlProgressbarContainer = new System.Windows.Forms.Panel();
            this.tglLeftIcon = new LanroTia.TogglePicturebox();
            this.tglRightIcon = new LanroTia.TogglePicturebox();
            this.cpbPlaying = new LanroTia.ColorProgressBar();
            this.shpPlayingElapsed = new LanroTia.ShapedContainer();
            this.tmvPlayingElapsed = new LanroTia.TimeViewer();
            this.tblControls = new System.Windows.Forms.TableLayoutPanel();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnPrevious = new System.Windows.Forms.Button();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnPlayPause = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.timBlink = new System.Windows.Forms.Timer(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.shpBtnActivate.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.shapedContainer2.SuspendLayout();
            this.tblInfoSection.SuspendLayout();
            this.panel2.SuspendLayout();
            this.grpBoxPlayInfo.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            this.pnlReadonlyPlaybackInfo.SuspendLayout();
            this.pnlEditablePlaybackInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFreq)).BeginInit();
            this.grpPlayed.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.shapedContainer6.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxRemoteCorrupt)).BeginInit();
            this.pnlSoundInfo.SuspendLayout();
            this.shapedContainer4.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxIcon)).BeginInit();
            this.panel3.SuspendLayout();
            this.tblPlayingInfo.SuspendLayout();
            this.shpPlayingRemaining.SuspendLayout();
            this.pnlProgressbarContainer.SuspendLayout();
            this.shpPlayingElapsed.SuspendLayout();
            this.tblControls.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackgroundImage = null;
            this.panel1.Controls.Add(this.shpBtnActivate);
            this.panel1.Controls.Add(this.lMeter);
            this.panel1.Controls.Add(this.rMeter);
            this.panel1.Controls.Add(this.tableLayoutPanel2);
            this.panel1.Controls.Add(this.tblInfoSection);
            this.panel1.Controls.Add(this.lblTimesPlayed);
            this.panel1.Controls.Add(this.shapedContainer4);
            this.panel1.Controls.Add(this.tblPlayingInfo);
            this.panel1.Controls.Add(this.tblControls);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            this.toolTip1.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
            this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // shpBtnActivate
            // 
            resources.ApplyResources(this.shpBtnActivate, "shpBtnActivate");
            this.shpBtnActivate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.shpBtnActivate.BackgroundImage = null;
            this.shpBtnActivate.BorderColor = System.Drawing.Color.Red;
            this.shpBtnActivate.BorderWidth = 1;
            this.shpBtnActivate.Controls.Add(this.btnActivate);
            this.shpBtnActivate.Font = null;
            this.shpBtnActivate.HorizontalPincushion = 0F;
            this.shpBtnActivate.Name = "shpBtnActivate";
            this.shpBtnActivate.ShapePadding = new System.Windows.Forms.Padding(4);
            this.toolTip1.SetToolTip(this.shpBtnActivate, resources.GetString("shpBtnActivate.ToolTip"));
            this.shpBtnActivate.VerticalPincushion = 0F;
            // 
            // btnActivate
            // 
            resources.ApplyResources(this.btnActivate, "btnActivate");
            this.btnActivate.BackgroundImage = null;
            this.btnActivate.FlatAppearance.BorderSize = 0;
            this.btnActivate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnActivate.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnActivate.Name = "btnActivate";
            this.toolTip1.SetToolTip(this.btnActivate, resources.GetString("btnActivate.ToolTip"));
            this.btnActivate.UseVisualStyleBackColor = false;
            this.btnActivate.MouseLeave += new System.EventHandler(this.btnActivate_MouseLeave);
            this.btnActivate.Click += new System.EventHandler(this.button2_Click);
            this.btnActivate.MouseEnter += new System.EventHandler(this.btnActivate_MouseEnter);
            // 
            // lMeter
            // 
            this.lMeter.Acceleration = 0.005118791F;
            resources.ApplyResources(this.lMeter, "lMeter");
            this.lMeter.BackgroundImage = null;
            this.lMeter.CriticalRange = -18;
            this.lMeter.MinimumSize = new System.Drawing.Size(20, 81);
            this.lMeter.Name = "lMeter";
            this.lMeter.PickDelayColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(166)))), ((int)(((byte)(3)))));
            this.lMeter.Range = -48;
            this.lMeter.ScaleNumberPositionOffset = -4;
            this.lMeter.TickCount = 4;
            this.lMeter.TickOnLeft = true;
            this.toolTip1.SetToolTip(this.lMeter, resources.GetString("lMeter.ToolTip"));
            // 
            // rMeter
            // 
            this.rMeter.Acceleration = 0.005118791F;
            resources.ApplyResources(this.rMeter, "rMeter");
            this.rMeter.BackgroundImage = null;
            this.rMeter.CriticalRange = -18;
            this.rMeter.MinimumSize = new System.Drawing.Size(20, 81);
            this.rMeter.Name = "rMeter";
            this.rMeter.PickDelayColor = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(166)))), ((int)(((byte)(3)))));
            this.rMeter.Range = -48;
            this.rMeter.ScaleNumberPositionOffset = -4;
            this.rMeter.TickCount = 4;
            this.toolTip1.SetToolTip(this.rMeter, resources.GetString("rMeter.ToolTip"));
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.BackgroundImage = null;
            this.tableLayoutPanel2.Controls.Add(this.btnPreview, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnRemove, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.shapedContainer2, 1, 0);
            this.tableLayoutPanel2.Font = null;
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.toolTip1.SetToolTip(this.tableLayoutPanel2, resources.GetString("tableLayoutPanel2.ToolTip"));
            // 
            // btnPreview
            // 
            resources.ApplyResources(this.btnPreview, "btnPreview");
            this.btnPreview.BackgroundImage = global::Playout.UI.Properties.Resources.Preview;
            this.btnPreview.FlatAppearance.BorderColor = System.Drawing.SystemColors.MenuHighlight;
            this.btnPreview.FlatAppearance.BorderSize = 0;
            this.btnPreview.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnPreview.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnPreview.Font = null;
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.TabStop = false;
            this.btnPreview.Tag = "Preview";
            this.toolTip1.SetToolTip(this.btnPreview, resources.GetString("btnPreview.ToolTip"));
            this.btnPreview.UseVisualStyleBackColor = false;
            this.btnPreview.MouseLeave += new System.EventHandler(this.btnRemove_MouseLeave);
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            this.btnPreview.MouseEnter += new System.EventHandler(this.btnRemove_MouseEnter);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.BackgroundImage = global::Playout.UI.Properties.Resources.Close;
            this.btnRemove.FlatAppearance.BorderColor = System.Drawing.SystemColors.MenuHighlight;
            this.btnRemove.FlatAppearance.BorderSize = 0;
            this.btnRemove.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnRemove.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnRemove.Font = null;
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.TabStop = false;
            this.btnRemove.Tag = "Close";
            this.toolTip1.SetToolTip(this.btnRemove, resources.GetString("btnRemove.ToolTip"));
            this.btnRemove.UseVisualStyleBackColor = false;
            this.btnRemove.MouseLeave += new System.EventHandler(this.btnRemove_MouseLeave);
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            this.btnRemove.MouseEnter += new System.EventHandler(this.btnRemove_MouseEnter);
            // 
            // shapedContainer2
            // 
            resources.ApplyResources(this.shapedContainer2, "shapedContainer2");
            this.shapedContainer2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(253)))), ((int)(((byte)(255)))));
            this.shapedContainer2.BackgroundImage = null;
            this.shapedContainer2.BorderColor = System.Drawing.SystemColors.MenuHighlight;
            this.shapedContainer2.BorderWidth = 1;
            this.shapedContainer2.Controls.Add(this.lblFileName);
            this.shapedContainer2.Font = null;
            this.shapedContainer2.HorizontalPincushion = 0F;
            this.shapedContainer2.Name = "shapedContainer2";
            this.shapedContainer2.ShapePadding = new System.Windows.Forms.Padding(5);
            this.toolTip1.SetToolTip(this.shapedContainer2, resources.GetString("shapedContainer2.ToolTip"));
            this.shapedContainer2.VerticalPincushion = 0F;
            // 
            // lblFileName
            // 
            resources.ApplyResources(this.lblFileName, "lblFileName");
            this.lblFileName.ForeColor = System.Drawing.Color.Sienna;
            this.lblFileName.Name = "lblFileName";
            this.toolTip1.SetToolTip(this.lblFileName, resources.GetString("lblFileName.ToolTip"));
            this.lblFileName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // tblInfoSection
            // 
            resources.ApplyResources(this.tblInfoSection, "tblInfoSection");
            this.tblInfoSection.BackgroundImage = null;
            this.tblInfoSection.Controls.Add(this.panel2, 0, 0);
            this.tblInfoSection.Controls.Add(this.shapedContainer6, 2, 0);
            this.tblInfoSection.Controls.Add(this.button1, 1, 0);
            this.tblInfoSection.Font = null;
            this.tblInfoSection.Name = "tblInfoSection";
            this.toolTip1.SetToolTip(this.tblInfoSection, resources.GetString("tblInfoSection.ToolTip"));
            this.tblInfoSection.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            this.tblInfoSection.Resize += new System.EventHandler(this.tblInfoSection_Resize);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackgroundImage = null;
            this.panel2.Controls.Add(this.grpBoxPlayInfo);
            this.panel2.Controls.Add(this.grpPlayed);
            this.panel2.Font = null;
            this.panel2.Name = "panel2";
            this.toolTip1.SetToolTip(this.panel2, resources.GetString("panel2.ToolTip"));
            // 
            // grpBoxPlayInfo
            // 
            resources.ApplyResources(this.grpBoxPlayInfo, "grpBoxPlayInfo");
            this.grpBoxPlayInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.grpBoxPlayInfo.BackgroundImage = null;
            this.grpBoxPlayInfo.BorderWidth = 1;
            this.grpBoxPlayInfo.Controls.Add(this.tableLayoutPanel1);
            this.grpBoxPlayInfo.Font = null;
            this.grpBoxPlayInfo.HorizontalPincushion = 0F;
            this.grpBoxPlayInfo.Name = "grpBoxPlayInfo";
            this.grpBoxPlayInfo.ShapePadding = new System.Windows.Forms.Padding(5);
            this.toolTip1.SetToolTip(this.grpBoxPlayInfo, resources.GetString("grpBoxPlayInfo.ToolTip"));
            this.grpBoxPlayInfo.VerticalPincushion = 0F;
            this.grpBoxPlayInfo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackgroundImage = null;
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel5, 0, 0);
            this.tableLayoutPanel1.Font = null;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.toolTip1.SetToolTip(this.tableLayoutPanel1, resources.GetString("tableLayoutPanel1.ToolTip"));
            this.tableLayoutPanel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // flowLayoutPanel5
            // 
            resources.ApplyResources(this.flowLayoutPanel5, "flowLayoutPanel5");
            this.flowLayoutPanel5.BackgroundImage = null;
            this.flowLayoutPanel5.Controls.Add(this.pnlReadonlyPlaybackInfo);
            this.flowLayoutPanel5.Controls.Add(this.pnlEditablePlaybackInfo);
            this.flowLayoutPanel5.Font = null;
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            this.toolTip1.SetToolTip(this.flowLayoutPanel5, resources.GetString("flowLayoutPanel5.ToolTip"));
            // 
            // pnlReadonlyPlaybackInfo
            // 
            resources.ApplyResources(this.pnlReadonlyPlaybackInfo, "pnlReadonlyPlaybackInfo");
            this.pnlReadonlyPlaybackInfo.BackgroundImage = null;
            this.pnlReadonlyPlaybackInfo.Controls.Add(this.tglFaderStart);
            this.pnlReadonlyPlaybackInfo.Controls.Add(this.tglFaderStop);
            this.pnlReadonlyPlaybackInfo.Controls.Add(this.lblPlaySpeed);
            this.pnlReadonlyPlaybackInfo.Font = null;
            this.pnlReadonlyPlaybackInfo.Name = "pnlReadonlyPlaybackInfo";
            this.toolTip1.SetToolTip(this.pnlReadonlyPlaybackInfo, resources.GetString("pnlReadonlyPlaybackInfo.ToolTip"));
            this.pnlReadonlyPlaybackInfo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // tglFaderStart
            // 
            resources.ApplyResources(this.tglFaderStart, "tglFaderStart");
            this.tglFaderStart.AllowUserClick = false;
            this.tglFaderStart.BackgroundImage = null;
            this.tglFaderStart.Font = null;
            this.tglFaderStart.Name = "tglFaderStart";
            this.toolTip1.SetToolTip(this.tglFaderStart, resources.GetString("tglFaderStart.ToolTip"));
            this.tglFaderStart.ToolTips = new string[] {
        "Start By Fader",
        "Auto Start"};
            // 
            // tglFaderStop
            // 
            resources.ApplyResources(this.tglFaderStop, "tglFaderStop");
            this.tglFaderStop.AllowUserClick = false;
            this.tglFaderStop.BackgroundImage = null;
            this.tglFaderStop.Font = null;
            this.tglFaderStop.Name = "tglFaderStop";
            this.toolTip1.SetToolTip(this.tglFaderStop, resources.GetString("tglFaderStop.ToolTip"));
            this.tglFaderStop.ToolTips = new string[] {
        "Pause On Fader",
        "Next On Fader",
        "Loop On End"};
            // 
            // lblPlaySpeed
            // 
            resources.ApplyResources(this.lblPlaySpeed, "lblPlaySpeed");
            this.lblPlaySpeed.Name = "lblPlaySpeed";
            this.toolTip1.SetToolTip(this.lblPlaySpeed, resources.GetString("lblPlaySpeed.ToolTip"));
            this.lblPlaySpeed.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // pnlEditablePlaybackInfo
            // 
            resources.ApplyResources(this.pnlEditablePlaybackInfo, "pnlEditablePlaybackInfo");
            this.pnlEditablePlaybackInfo.BackgroundImage = null;
            this.pnlEditablePlaybackInfo.Controls.Add(this.label2);
            this.pnlEditablePlaybackInfo.Controls.Add(this.chkContinuous);
            this.pnlEditablePlaybackInfo.Controls.Add(this.label3);
            this.pnlEditablePlaybackInfo.Controls.Add(this.tglFaderCloseAction);
            this.pnlEditablePlaybackInfo.Controls.Add(this.numFreq);
            this.pnlEditablePlaybackInfo.Font = null;
            this.pnlEditablePlaybackInfo.Name = "pnlEditablePlaybackInfo";
            this.toolTip1.SetToolTip(this.pnlEditablePlaybackInfo, resources.GetString("pnlEditablePlaybackInfo.ToolTip"));
            this.pnlEditablePlaybackInfo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Name = "label2";
            this.toolTip1.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            this.label2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // chkContinuous
            // 
            resources.ApplyResources(this.chkContinuous, "chkContinuous");
            this.chkContinuous.BackColor = System.Drawing.Color.Transparent;
            this.chkContinuous.BackgroundImage = null;
            this.chkContinuous.FlatAppearance.BorderColor = System.Drawing.SystemColors.MenuHighlight;
            this.chkContinuous.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.chkContinuous.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.chkContinuous.Name = "chkContinuous";
            this.chkContinuous.TabStop = false;
            this.toolTip1.SetToolTip(this.chkContinuous, resources.GetString("chkContinuous.ToolTip"));
            this.chkContinuous.UseVisualStyleBackColor = false;
            this.chkContinuous.CheckedChanged += new System.EventHandler(this.chkContinuous_CheckedChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = null;
            this.label3.Name = "label3";
            this.toolTip1.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            this.label3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // tglFaderCloseAction
            // 
            resources.ApplyResources(this.tglFaderCloseAction, "tglFaderCloseAction");
            this.tglFaderCloseAction.BackgroundImage = null;
            this.tglFaderCloseAction.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tglFaderCloseAction.Font = null;
            this.tglFaderCloseAction.Name = "tglFaderCloseAction";
            this.tglFaderCloseAction.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.toolTip1.SetToolTip(this.tglFaderCloseAction, resources.GetString("tglFaderCloseAction.ToolTip"));
            this.tglFaderCloseAction.ToolTips = null;
            this.tglFaderCloseAction.SelectedIndexChanged += new System.EventHandler(this.tglFaderCloseAction_SelectedIndexChanged);
            // 
            // numFreq
            // 
            resources.ApplyResources(this.numFreq, "numFreq");
            this.numFreq.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numFreq.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            -2147483648});
            this.numFreq.Name = "numFreq";
            this.numFreq.TabStop = false;
            this.toolTip1.SetToolTip(this.numFreq, resources.GetString("numFreq.ToolTip"));
            this.numFreq.ValueChanged += new System.EventHandler(this.num_ValueChanged);
            // 
            // grpPlayed
            // 
            resources.ApplyResources(this.grpPlayed, "grpPlayed");
            this.grpPlayed.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(232)))), ((int)(((byte)(235)))));
            this.grpPlayed.BackgroundImage = null;
            this.grpPlayed.BorderWidth = 1;
            this.grpPlayed.Controls.Add(this.tableLayoutPanel3);
            this.grpPlayed.Font = null;
            this.grpPlayed.HorizontalPincushion = 0F;
            this.grpPlayed.Name = "grpPlayed";
            this.grpPlayed.ShapePadding = new System.Windows.Forms.Padding(5);
            this.toolTip1.SetToolTip(this.grpPlayed, resources.GetString("grpPlayed.ToolTip"));
            this.grpPlayed.VerticalPincushion = 0F;
            this.grpPlayed.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.BackgroundImage = null;
            this.tableLayoutPanel3.Controls.Add(this.cpbPlayed, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.tmvPlayedRemaining, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.tmvPlayedElapsed, 2, 0);
            this.tableLayoutPanel3.Font = null;
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.toolTip1.SetToolTip(this.tableLayoutPanel3, resources.GetString("tableLayoutPanel3.ToolTip"));
            // 
            // cpbPlayed
            // 
            resources.ApplyResources(this.cpbPlayed, "cpbPlayed");
            this.cpbPlayed.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(232)))), ((int)(((byte)(235)))));
            this.cpbPlayed.BackgroundImage = null;
            this.cpbPlayed.BorderWidth = 0;
            this.cpbPlayed.ElapsedColor = System.Drawing.Color.Black;
            this.cpbPlayed.Font = null;
            this.cpbPlayed.MaxValue = ((uint)(100u));
            this.cpbPlayed.MinValue = ((uint)(0u));
            this.cpbPlayed.Name = "cpbPlayed";
            this.cpbPlayed.RemainingColor = System.Drawing.Color.LightGray;
            this.toolTip1.SetToolTip(this.cpbPlayed, resources.GetString("cpbPlayed.ToolTip"));
            this.cpbPlayed.Value = ((uint)(100u));
            this.cpbPlayed.YOffsetFactor = 0.2F;
            this.cpbPlayed.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // tmvPlayedRemaining
            // 
            resources.ApplyResources(this.tmvPlayedRemaining, "tmvPlayedRemaining");
            this.tmvPlayedRemaining.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(232)))), ((int)(((byte)(235)))));
            this.tmvPlayedRemaining.BackgroundImage = null;
            this.tmvPlayedRemaining.DarkForColor = System.Drawing.Color.LightGray;
            this.tmvPlayedRemaining.ForeColor = System.Drawing.Color.Black;
            this.tmvPlayedRemaining.MinimumSize = new System.Drawing.Size(81, 25);
            this.tmvPlayedRemaining.Name = "tmvPlayedRemaining";
            this.tmvPlayedRemaining.TimeFormat = LanroTia.TimeFormats.Millisecond;
            this.toolTip1.SetToolTip(this.tmvPlayedRemaining, resources.GetString("tmvPlayedRemaining.ToolTip"));
            this.tmvPlayedRemaining.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // tmvPlayedElapsed
            // 
            resources.ApplyResources(this.tmvPlayedElapsed, "tmvPlayedElapsed");
            this.tmvPlayedElapsed.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(232)))), ((int)(((byte)(235)))));
            this.tmvPlayedElapsed.BackgroundImage = null;
            this.tmvPlayedElapsed.DarkForColor = System.Drawing.Color.LightGray;
            this.tmvPlayedElapsed.ForeColor = System.Drawing.Color.Black;
            this.tmvPlayedElapsed.MinimumSize = new System.Drawing.Size(81, 25);
            this.tmvPlayedElapsed.Name = "tmvPlayedElapsed";
            this.tmvPlayedElapsed.RoundingMode = LanroTia.RoundingMode.Round;
            this.tmvPlayedElapsed.TimeFormat = LanroTia.TimeFormats.Millisecond;
            this.toolTip1.SetToolTip(this.tmvPlayedElapsed, resources.GetString("tmvPlayedElapsed.ToolTip"));
            this.tmvPlayedElapsed.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // shapedContainer6
            // 
            resources.ApplyResources(this.shapedContainer6, "shapedContainer6");
            this.shapedContainer6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(166)))), ((int)(((byte)(192)))), ((int)(((byte)(142)))));
            this.shapedContainer6.BackgroundImage = null;
            this.shapedContainer6.BorderWidth = 1;
            this.shapedContainer6.Controls.Add(this.flowLayoutPanel2);
            this.shapedContainer6.Font = null;
            this.shapedContainer6.HorizontalPincushion = 0F;
            this.shapedContainer6.MinimumSize = new System.Drawing.Size(0, 41);
            this.shapedContainer6.Name = "shapedContainer6";
            this.shapedContainer6.ShapePadding = new System.Windows.Forms.Padding(4);
            this.toolTip1.SetToolTip(this.shapedContainer6, resources.GetString("shapedContainer6.ToolTip"));
            this.shapedContainer6.VerticalPincushion = 0F;
            this.shapedContainer6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanel2.BackgroundImage = null;
            this.flowLayoutPanel2.Controls.Add(this.picBoxRemoteCorrupt);
            this.flowLayoutPanel2.Controls.Add(this.label4);
            this.flowLayoutPanel2.Controls.Add(this.pnlSoundInfo);
            this.flowLayoutPanel2.Controls.Add(this.tmvTotal);
            this.flowLayoutPanel2.Font = null;
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.toolTip1.SetToolTip(this.flowLayoutPanel2, resources.GetString("flowLayoutPanel2.ToolTip"));
            // 
            // picBoxRemoteCorrupt
            // 
            resources.ApplyResources(this.picBoxRemoteCorrupt, "picBoxRemoteCorrupt");
            this.picBoxRemoteCorrupt.BackgroundImage = null;
            this.picBoxRemoteCorrupt.Font = null;
            this.picBoxRemoteCorrupt.ImageLocation = null;
            this.picBoxRemoteCorrupt.Name = "picBoxRemoteCorrupt";
            this.picBoxRemoteCorrupt.TabStop = false;
            this.toolTip1.SetToolTip(this.picBoxRemoteCorrupt, resources.GetString("picBoxRemoteCorrupt.ToolTip"));
            this.picBoxRemoteCorrupt.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.Color.Black;
            this.label4.Font = null;
            this.label4.Name = "label4";
            this.toolTip1.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // pnlSoundInfo
            // 
            resources.ApplyResources(this.pnlSoundInfo, "pnlSoundInfo");
            this.pnlSoundInfo.BackgroundImage = null;
            this.pnlSoundInfo.Controls.Add(this.lblSampleRate);
            this.pnlSoundInfo.Controls.Add(this.lblBitPerSample);
            this.pnlSoundInfo.Controls.Add(this.lblDataStatus);
            this.pnlSoundInfo.Controls.Add(this.lblChannelCount);
            this.pnlSoundInfo.Controls.Add(this.prgBar);
            this.pnlSoundInfo.Font = null;
            this.pnlSoundInfo.Name = "pnlSoundInfo";
            this.toolTip1.SetToolTip(this.pnlSoundInfo, resources.GetString("pnlSoundInfo.ToolTip"));
            this.pnlSoundInfo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // lblSampleRate
            // 
            resources.ApplyResources(this.lblSampleRate, "lblSampleRate");
            this.lblSampleRate.Name = "lblSampleRate";
            this.toolTip1.SetToolTip(this.lblSampleRate, resources.GetString("lblSampleRate.ToolTip"));
            this.lblSampleRate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // lblBitPerSample
            // 
            resources.ApplyResources(this.lblBitPerSample, "lblBitPerSample");
            this.lblBitPerSample.Name = "lblBitPerSample";
            this.toolTip1.SetToolTip(this.lblBitPerSample, resources.GetString("lblBitPerSample.ToolTip"));
            this.lblBitPerSample.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // lblDataStatus
            // 
            resources.ApplyResources(this.lblDataStatus, "lblDataStatus");
            this.lblDataStatus.Name = "lblDataStatus";
            this.toolTip1.SetToolTip(this.lblDataStatus, resources.GetString("lblDataStatus.ToolTip"));
            this.lblDataStatus.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // lblChannelCount
            // 
            resources.ApplyResources(this.lblChannelCount, "lblChannelCount");
            this.lblChannelCount.Name = "lblChannelCount";
            this.toolTip1.SetToolTip(this.lblChannelCount, resources.GetString("lblChannelCount.ToolTip"));
            this.lblChannelCount.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // prgBar
            // 
            resources.ApplyResources(this.prgBar, "prgBar");
            this.prgBar.BackgroundImage = null;
            this.prgBar.BlockCount = ((byte)(20));
            this.prgBar.DarkBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.prgBar.Font = null;
            this.prgBar.Name = "prgBar";
            this.prgBar.Style = LanroTia.ProgressStyle.Block;
            this.toolTip1.SetToolTip(this.prgBar, resources.GetString("prgBar.ToolTip"));
            this.prgBar.Value = 0;
            this.prgBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // tmvTotal
            // 
            resources.ApplyResources(this.tmvTotal, "tmvTotal");
            this.tmvTotal.BackgroundImage = null;
            this.tmvTotal.DarkForColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tmvTotal.Duration = System.TimeSpan.Parse("01:39:00");
            this.tmvTotal.ForeColor = System.Drawing.Color.Black;
            this.tmvTotal.MinimumSize = new System.Drawing.Size(81, 25);
            this.tmvTotal.Name = "tmvTotal";
            this.tmvTotal.RoundingMode = LanroTia.RoundingMode.Round;
            this.tmvTotal.TimeFormat = LanroTia.TimeFormats.Millisecond;
            this.toolTip1.SetToolTip(this.tmvTotal, resources.GetString("tmvTotal.ToolTip"));
            this.tmvTotal.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.BackgroundImage = null;
            this.button1.Font = null;
            this.button1.Name = "button1";
            this.toolTip1.SetToolTip(this.button1, resources.GetString("button1.ToolTip"));
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // lblTimesPlayed
            // 
            resources.ApplyResources(this.lblTimesPlayed, "lblTimesPlayed");
            this.lblTimesPlayed.Name = "lblTimesPlayed";
            this.toolTip1.SetToolTip(this.lblTimesPlayed, resources.GetString("lblTimesPlayed.ToolTip"));
            this.lblTimesPlayed.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // shapedContainer4
            // 
            resources.ApplyResources(this.shapedContainer4, "shapedContainer4");
            this.shapedContainer4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.shapedContainer4.BackgroundImage = null;
            this.shapedContainer4.BorderColor = System.Drawing.Color.White;
            this.shapedContainer4.BorderWidth = 1;
            this.shapedContainer4.Controls.Add(this.flowLayoutPanel3);
            this.shapedContainer4.Font = null;
            this.shapedContainer4.HorizontalPincushion = 0F;
            this.shapedContainer4.Name = "shapedContainer4";
            this.shapedContainer4.ShapePadding = new System.Windows.Forms.Padding(4);
            this.toolTip1.SetToolTip(this.shapedContainer4, resources.GetString("shapedContainer4.ToolTip"));
            this.shapedContainer4.VerticalPincushion = 0F;
            this.shapedContainer4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.BackgroundImage = null;
            this.flowLayoutPanel3.Controls.Add(this.picBoxIcon);
            this.flowLayoutPanel3.Controls.Add(this.panel3);
            this.flowLayoutPanel3.Font = null;
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.toolTip1.SetToolTip(this.flowLayoutPanel3, resources.GetString("flowLayoutPanel3.ToolTip"));
            // 
            // picBoxIcon
            // 
            resources.ApplyResources(this.picBoxIcon, "picBoxIcon");
            this.picBoxIcon.BackgroundImage = null;
            this.picBoxIcon.Font = null;
            this.picBoxIcon.Name = "picBoxIcon";
            this.picBoxIcon.TabStop = false;
            this.toolTip1.SetToolTip(this.picBoxIcon, resources.GetString("picBoxIcon.ToolTip"));
            this.picBoxIcon.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.BackgroundImage = null;
            this.panel3.Controls.Add(this.lblIndex);
            this.panel3.Font = null;
            this.panel3.Name = "panel3";
            this.toolTip1.SetToolTip(this.panel3, resources.GetString("panel3.ToolTip"));
            // 
            // lblIndex
            // 
            resources.ApplyResources(this.lblIndex, "lblIndex");
            this.lblIndex.ForeColor = System.Drawing.Color.White;
            this.lblIndex.Name = "lblIndex";
            this.toolTip1.SetToolTip(this.lblIndex, resources.GetString("lblIndex.ToolTip"));
            this.lblIndex.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // tblPlayingInfo
            // 
            resources.ApplyResources(this.tblPlayingInfo, "tblPlayingInfo");
            this.tblPlayingInfo.BackgroundImage = null;
            this.tblPlayingInfo.Controls.Add(this.shpPlayingRemaining, 0, 0);
            this.tblPlayingInfo.Controls.Add(this.pnlProgressbarContainer, 1, 0);
            this.tblPlayingInfo.Controls.Add(this.shpPlayingElapsed, 2, 0);
            this.tblPlayingInfo.Font = null;
            this.tblPlayingInfo.Name = "tblPlayingInfo";
            this.toolTip1.SetToolTip(this.tblPlayingInfo, resources.GetString("tblPlayingInfo.ToolTip"));
            this.tblPlayingInfo.VisibleChanged += new System.EventHandler(this.tblPlayingInfo_VisibleChanged);
            this.tblPlayingInfo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            this.tblPlayingInfo.Resize += new System.EventHandler(this.tblPlayingInfo_Resize);
            // 
            // shpPlayingRemaining
            // 
            resources.ApplyResources(this.shpPlayingRemaining, "shpPlayingRemaining");
            this.shpPlayingRemaining.BackColor = System.Drawing.Color.Black;
            this.shpPlayingRemaining.BackgroundImage = null;
            this.shpPlayingRemaining.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(211)))), ((int)(((byte)(250)))));
            this.shpPlayingRemaining.BorderWidth = 2;
            this.shpPlayingRemaining.Controls.Add(this.tmvPlayingRemainig);
            this.shpPlayingRemaining.Font = null;
            this.shpPlayingRemaining.HorizontalPincushion = 0F;
            this.shpPlayingRemaining.MinimumSize = new System.Drawing.Size(107, 45);
            this.shpPlayingRemaining.Name = "shpPlayingRemaining";
            this.shpPlayingRemaining.ShapePadding = new System.Windows.Forms.Padding(10);
            this.toolTip1.SetToolTip(this.shpPlayingRemaining, resources.GetString("shpPlayingRemaining.ToolTip"));
            this.shpPlayingRemaining.VerticalPincushion = 2F;
            this.shpPlayingRemaining.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // tmvPlayingRemainig
            // 
            resources.ApplyResources(this.tmvPlayingRemainig, "tmvPlayingRemainig");
            this.tmvPlayingRemainig.BackColor = System.Drawing.Color.Black;
            this.tmvPlayingRemainig.BackgroundImage = null;
            this.tmvPlayingRemainig.DarkForColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tmvPlayingRemainig.ForeColor = System.Drawing.Color.Red;
            this.tmvPlayingRemainig.MinimumSize = new System.Drawing.Size(96, 30);
            this.tmvPlayingRemainig.Name = "tmvPlayingRemainig";
            this.tmvPlayingRemainig.TimeFormat = LanroTia.TimeFormats.Millisecond;
            this.toolTip1.SetToolTip(this.tmvPlayingRemainig, resources.GetString("tmvPlayingRemainig.ToolTip"));
            this.tmvPlayingRemainig.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // pnlProgressbarContainer
            // 
            resources.ApplyResources(this.pnlProgressbarContainer, "pnlProgressbarContainer");
            this.pnlProgressbarContainer.BackgroundImage = null;
            this.pnlProgressbarContainer.Controls.Add(this.tglLeftIcon);
            this.pnlProgressbarContainer.Controls.Add(this.tglRightIcon);
            this.pnlProgressbarContainer.Controls.Add(this.cpbPlaying);
            this.pnlProgressbarContainer.Font = null;
            this.pnlProgressbarContainer.Name = "pnlProgressbarContainer";
            this.toolTip1.SetToolTip(this.pnlProgressbarContainer, resources.GetString("pnlProgressbarContainer.ToolTip"));
            // 
            // tglLeftIcon
            // 
            resources.ApplyResources(this.tglLeftIcon, "tglLeftIcon");
            this.tglLeftIcon.AllowUserClick = false;
            this.tglLeftIcon.BackgroundImage = null;
            this.tglLeftIcon.Font = null;
            this.tglLeftIcon.Name = "tglLeftIcon";
            this.toolTip1.SetToolTip(this.tglLeftIcon, resources.GetString("tglLeftIcon.ToolTip"));
            this.tglLeftIcon.ToolTips = new string[] {
        "Start By Fader",
        "Auto Start"};
            // 
            // tglRightIcon
            // 
            resources.ApplyResources(this.tglRightIcon, "tglRightIcon");
            this.tglRightIcon.AllowUserClick = false;
            this.tglRightIcon.BackgroundImage = null;
            this.tglRightIcon.Font = null;
            this.tglRightIcon.Name = "tglRightIcon";
            this.toolTip1.SetToolTip(this.tglRightIcon, resources.GetString("tglRightIcon.ToolTip"));
            this.tglRightIcon.ToolTips = new string[] {
        "Pause On Fader",
        "Next On Fader",
        "Loop On End"};
            // 
            // cpbPlaying
            // 
            resources.ApplyResources(this.cpbPlaying, "cpbPlaying");
            this.cpbPlaying.BackColor = System.Drawing.Color.Transparent;
            this.cpbPlaying.BackgroundImage = null;
            this.cpbPlaying.BorderWidth = 0;
            this.cpbPlaying.Font = null;
            this.cpbPlaying.MaxValue = ((uint)(100u));
            this.cpbPlaying.MinValue = ((uint)(0u));
            this.cpbPlaying.Name = "cpbPlaying";
            this.cpbPlaying.OutOfMarkNotPlayedColor = System.Drawing.SystemColors.GrayText;
            this.cpbPlaying.OutOfMarkPlayedColor = System.Drawing.Color.Gray;
            this.toolTip1.SetToolTip(this.cpbPlaying, resources.GetString("cpbPlaying.ToolTip"));
            this.cpbPlaying.UserClickGeneratesRequest = true;
            this.cpbPlaying.Value = ((uint)(0u));
            this.cpbPlaying.XOffset = 60;
            this.cpbPlaying.YOffsetFactor = 0.2F;
            this.cpbPlaying.ValueChangeRequested += new System.EventHandler<LanroTia.ValueChangeRequestedEventArgs>(this.cpbPlaying_ValueChangeRequested);
            this.cpbPlaying.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // shpPlayingElapsed
            // 
            resources.ApplyResources(this.shpPlayingElapsed, "shpPlayingElapsed");
            this.shpPlayingElapsed.BackColor = System.Drawing.Color.Black;
            this.shpPlayingElapsed.BackgroundImage = null;
            this.shpPlayingElapsed.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(211)))), ((int)(((byte)(250)))));
            this.shpPlayingElapsed.BorderWidth = 2;
            this.shpPlayingElapsed.Controls.Add(this.tmvPlayingElapsed);
            this.shpPlayingElapsed.Font = null;
            this.shpPlayingElapsed.HorizontalPincushion = 0F;
            this.shpPlayingElapsed.MinimumSize = new System.Drawing.Size(107, 45);
            this.shpPlayingElapsed.Name = "shpPlayingElapsed";
            this.shpPlayingElapsed.ShapePadding = new System.Windows.Forms.Padding(10);
            this.toolTip1.SetToolTip(this.shpPlayingElapsed, resources.GetString("shpPlayingElapsed.ToolTip"));
            this.shpPlayingElapsed.VerticalPincushion = 2F;
            this.shpPlayingElapsed.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // tmvPlayingElapsed
            // 
            resources.ApplyResources(this.tmvPlayingElapsed, "tmvPlayingElapsed");
            this.tmvPlayingElapsed.BackColor = System.Drawing.Color.Black;
            this.tmvPlayingElapsed.BackgroundImage = null;
            this.tmvPlayingElapsed.DarkForColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.tmvPlayingElapsed.ForeColor = System.Drawing.Color.LimeGreen;
            this.tmvPlayingElapsed.MinimumSize = new System.Drawing.Size(96, 30);
            this.tmvPlayingElapsed.Name = "tmvPlayingElapsed";
            this.tmvPlayingElapsed.RoundingMode = LanroTia.RoundingMode.Round;
            this.tmvPlayingElapsed.TimeFormat = LanroTia.TimeFormats.Millisecond;
            this.toolTip1.SetToolTip(this.tmvPlayingElapsed, resources.GetString("tmvPlayingElapsed.ToolTip"));
            this.tmvPlayingElapsed.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // tblControls
            // 
            resources.ApplyResources(this.tblControls, "tblControls");
            this.tblControls.BackgroundImage = null;
            this.tblControls.Controls.Add(this.btnNext, 0, 0);
            this.tblControls.Controls.Add(this.btnPrevious, 2, 0);
            this.tblControls.Controls.Add(this.flowLayoutPanel4, 1, 0);
            this.tblControls.Font = null;
            this.tblControls.Name = "tblControls";
            this.toolTip1.SetToolTip(this.tblControls, resources.GetString("tblControls.ToolTip"));
            this.tblControls.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.BackgroundImage = global::Playout.UI.Properties.Resources.Next;
            this.btnNext.FlatAppearance.BorderColor = System.Drawing.SystemColors.MenuHighlight;
            this.btnNext.FlatAppearance.BorderSize = 0;
            this.btnNext.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnNext.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnNext.Font = null;
            this.btnNext.Name = "btnNext";
            this.btnNext.TabStop = false;
            this.btnNext.Tag = "Next";
            this.toolTip1.SetToolTip(this.btnNext, resources.GetString("btnNext.ToolTip"));
            this.btnNext.UseVisualStyleBackColor = false;
            this.btnNext.MouseLeave += new System.EventHandler(this.btnRemove_MouseLeave);
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            this.btnNext.MouseEnter += new System.EventHandler(this.btnRemove_MouseEnter);
            // 
            // btnPrevious
            // 
            resources.ApplyResources(this.btnPrevious, "btnPrevious");
            this.btnPrevious.BackgroundImage = global::Playout.UI.Properties.Resources.Previous;
            this.btnPrevious.FlatAppearance.BorderColor = System.Drawing.SystemColors.MenuHighlight;
            this.btnPrevious.FlatAppearance.BorderSize = 0;
            this.btnPrevious.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnPrevious.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnPrevious.Font = null;
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.TabStop = false;
            this.btnPrevious.Tag = "Previous";
            this.toolTip1.SetToolTip(this.btnPrevious, resources.GetString("btnPrevious.ToolTip"));
            this.btnPrevious.UseVisualStyleBackColor = false;
            this.btnPrevious.MouseLeave += new System.EventHandler(this.btnRemove_MouseLeave);
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            this.btnPrevious.MouseEnter += new System.EventHandler(this.btnRemove_MouseEnter);
            // 
            // flowLayoutPanel4
            // 
            resources.ApplyResources(this.flowLayoutPanel4, "flowLayoutPanel4");
            this.flowLayoutPanel4.BackgroundImage = null;
            this.flowLayoutPanel4.Controls.Add(this.btnPlayPause);
            this.flowLayoutPanel4.Controls.Add(this.btnStop);
            this.flowLayoutPanel4.Font = null;
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.toolTip1.SetToolTip(this.flowLayoutPanel4, resources.GetString("flowLayoutPanel4.ToolTip"));
            // 
            // btnPlayPause
            // 
            resources.ApplyResources(this.btnPlayPause, "btnPlayPause");
            this.btnPlayPause.BackgroundImage = global::Playout.UI.Properties.Resources.Play;
            this.btnPlayPause.FlatAppearance.BorderColor = System.Drawing.SystemColors.MenuHighlight;
            this.btnPlayPause.FlatAppearance.BorderSize = 0;
            this.btnPlayPause.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnPlayPause.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnPlayPause.Font = null;
            this.btnPlayPause.Name = "btnPlayPause";
            this.btnPlayPause.TabStop = false;
            this.btnPlayPause.Tag = "Play";
            this.toolTip1.SetToolTip(this.btnPlayPause, resources.GetString("btnPlayPause.ToolTip"));
            this.btnPlayPause.UseVisualStyleBackColor = false;
            this.btnPlayPause.MouseLeave += new System.EventHandler(this.btnRemove_MouseLeave);
            this.btnPlayPause.Click += new System.EventHandler(this.btnPlayPause_Click);
            this.btnPlayPause.MouseEnter += new System.EventHandler(this.btnRemove_MouseEnter);
            // 
            // btnStop
            // 
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.BackgroundImage = global::Playout.UI.Properties.Resources.Stop;
            this.btnStop.FlatAppearance.BorderColor = System.Drawing.SystemColors.MenuHighlight;
            this.btnStop.FlatAppearance.BorderSize = 0;
            this.btnStop.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnStop.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnStop.Font = null;
            this.btnStop.Name = "btnStop";
            this.btnStop.TabStop = false;
            this.btnStop.Tag = "Stop";
            this.toolTip1.SetToolTip(this.btnStop, resources.GetString("btnStop.ToolTip"));
            this.btnStop.UseVisualStyleBackColor = false;
            this.btnStop.MouseLeave += new System.EventHandler(this.btnRemove_MouseLeave);
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            this.btnStop.MouseEnter += new System.EventHandler(this.btnRemove_MouseEnter);
            // 
            // timBlink
            // 
            this.timBlink.Interval = 900;
            this.timBlink.Tick += new System.EventHandler(this.timBlink_Tick);
            // 
            // PlayItemUI
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.Name = "PlayItemUI";
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.PlayListItem_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.PlayListItem_Paint);
            this.BackColorChanged += new System.EventHandler(this.PlayItemUI_BackColorChanged);
            this.SizeChanged += new System.EventHandler(this.PlayListItem_SizeChanged);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.shpBtnActivate.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.shapedContainer2.ResumeLayout(false);
            this.tblInfoSection.ResumeLayout(false);
            this.tblInfoSection.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.grpBoxPlayInfo.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            this.pnlReadonlyPlaybackInfo.ResumeLayout(false);
            this.pnlEditablePlaybackInfo.ResumeLayout(false);
            this.pnlEditablePlaybackInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFreq)).EndInit();
            this.grpPlayed.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.shapedContainer6.ResumeLayout(false);
            this.shapedContainer6.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxRemoteCorrupt)).EndInit();
            this.pnlSoundInfo.ResumeLayout(false);
            this.shapedContainer4.ResumeLayout(false);
            this.shapedContainer4.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxIcon)).EndInit();
            this.panel3.ResumeLayout(false);
            this.tblPlayingInfo.ResumeLayout(false);
            this.tblPlayingInfo.PerformLayout();
            this.shpPlayingRemaining.ResumeLayout(false);
            this.shpPlayingRemaining.PerformLayout();
            this.pnlProgressbarContainer.ResumeLayout(false);
            this.shpPlayingElapsed.ResumeLayout(false);
            this.shpPlayingElapsed.PerformLayout();
            this.tblControls.ResumeLayout(false);
            this.tblControls.PerformLayout();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private LanroTia.TimeViewer tmvTotal;
        private LanroTia.ShapedContainer shapedContainer6;
        private LanroTia.ShapedContainer shapedContainer4;
        private LanroTia.ShapedContainer shapedContainer2;
        private LanroTia.ColorProgressBar cpbPlayed;
        private LanroTia.TimeViewer tmvPlayedRemaining;
        private LanroTia.TimeViewer tmvPlayedElapsed;
        private LanroTia.ShapedContainer grpPlayed;
        private LanroTia.ShapedContainer grpBoxPlayInfo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numFreq;
        private System.Windows.Forms.CheckBox chkContinuous;
        private LanroTia.ColorProgressBar cpbPlaying;
        private LanroTia.ShapedContainer shpPlayingRemaining;
        private LanroTia.TimeViewer tmvPlayingRemainig;
        private LanroTia.ShapedContainer shpPlayingElapsed;
        private LanroTia.TimeViewer tmvPlayingElapsed;
        private System.Windows.Forms.Button btnPlayPause;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnPrevious;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblSampleRate;
        private System.Windows.Forms.Label lblBitPerSample;
        private System.Windows.Forms.Label lblDataStatus;
        private System.Windows.Forms.Label lblChannelCount;
        private System.Windows.Forms.Timer timBlink;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Label label4;
        private LanroTia.ProgressBar prgBar;
        private System.Windows.Forms.Label lblIndex;
        private System.Windows.Forms.PictureBox picBoxIcon;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.Label lblTimesPlayed;
        private System.Windows.Forms.Button btnPreview;
        private System.Windows.Forms.FlowLayoutPanel pnlSoundInfo;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tblPlayingInfo;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.TableLayoutPanel tblControls;
        private System.Windows.Forms.Panel pnlReadonlyPlaybackInfo;
        private System.Windows.Forms.Panel pnlEditablePlaybackInfo;
        private System.Windows.Forms.Label lblPlaySpeed;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TableLayoutPanel tblInfoSection;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.PictureBox picBoxRemoteCorrupt;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.Button btnActivate;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private DaldaRa.Meter lMeter;
        private DaldaRa.Meter rMeter;
        private LanroTia.TogglePicturebox tglFaderCloseAction;
        private System.Windows.Forms.Panel pnlProgressbarContainer;
        private LanroTia.TogglePicturebox tglRightIcon;
        private LanroTia.TogglePicturebox tglLeftIcon;
        private System.Windows.Forms.ToolTip toolTip1;
        private LanroTia.TogglePicturebox tglFaderStart;
        private LanroTia.TogglePicturebox tglFaderStop;
        private LanroTia.ShapedContainer shpBtnActivate;
    }
}
