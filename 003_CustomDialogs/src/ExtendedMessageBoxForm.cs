/*
 * Implements a message box dialog that shows a text, a caption, an icon and an optional
 * collapsible details box. It can also show a report button, a "don't show again" or auto-answer
 * checkbox, and a progress bar. The constructor builds the controls, checks that progress is only
 * used with OK-only buttons, and sets up visibility and buttons through SetupButtons. The message
 * properties only store values; UpdateForm copies them onto the controls, first on Load through
 * ResetFormControls and then on each progress call. StartProgress must run before UpdateProgress
 * or EndProgress. While progress runs, the form refuses to close.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using MyDataGridViewControls;

namespace CustomDialogs
{
    internal class ExtendedMessageBoxForm : Form
    {
        #region Components

        private IContainer components;
        private TableLayoutPanel paneMain;
        private Button button1;
        private Button button2;
        private Button btnDetails;
        private Label message;
        private FlowLayoutPanel flowLayoutPanel2;
        private TextBox details;
        private PictureBox icon;
        private TableLayoutPanel tableLayoutPanel1;
        private Button btnReport;
        private TableLayoutPanel tableLayoutPanel2;
        private Button button3;
        private CheckBox chkDontShow;
        private Separator separatorLine;
        private ProgressBar progressBar;

        /// <summary>
        /// Disposes the designer component container only on an explicit dispose, then lets the
        /// base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control and takes each one's text, size and layout from the form's
        /// resources, keyed by the control name given in ApplyResources. Layout stays suspended
        /// until all controls are added and configured.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(
                typeof (ExtendedMessageBoxForm));
            this.paneMain = new System.Windows.Forms.TableLayoutPanel();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.btnReport = new System.Windows.Forms.Button();
            this.btnDetails = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.icon = new System.Windows.Forms.PictureBox();
            this.message = new System.Windows.Forms.Label();
            this.details = new System.Windows.Forms.TextBox();
            this.separatorLine = new MyDataGridViewControls.Separator();
            this.chkDontShow = new System.Windows.Forms.CheckBox();
            this.paneMain.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.icon)).BeginInit();
            this.SuspendLayout();
            // 
            // paneMain
            // 
            resources.ApplyResources(this.paneMain, "paneMain");
            this.paneMain.Controls.Add(this.progressBar, 0, 2);
            this.paneMain.Controls.Add(this.tableLayoutPanel2, 0, 2);
            this.paneMain.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this.paneMain.Controls.Add(this.message, 1, 0);
            this.paneMain.Controls.Add(this.details, 0, 3);
            this.paneMain.Controls.Add(this.separatorLine, 0, 4);
            this.paneMain.Controls.Add(this.chkDontShow, 0, 5);
            this.paneMain.Name = "paneMain";
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.paneMain.SetColumnSpan(this.progressBar, 2);
            this.progressBar.Name = "progressBar";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.paneMain.SetColumnSpan(this.tableLayoutPanel2, 2);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel2, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.button1);
            this.flowLayoutPanel2.Controls.Add(this.button2);
            this.flowLayoutPanel2.Controls.Add(this.button3);
            this.flowLayoutPanel2.Controls.Add(this.btnReport);
            this.flowLayoutPanel2.Controls.Add(this.btnDetails);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // button3
            // 
            resources.ApplyResources(this.button3, "button3");
            this.button3.Name = "button3";
            this.button3.UseVisualStyleBackColor = true;
            // 
            // btnReport
            // 
            resources.ApplyResources(this.btnReport, "btnReport");
            this.btnReport.Image = Resources.Resources.eventlog;
            this.btnReport.Name = "btnReport";
            this.btnReport.UseVisualStyleBackColor = true;
            this.btnReport.Click += new System.EventHandler(this.btnReport_Click);
            // 
            // btnDetails
            // 
            resources.ApplyResources(this.btnDetails, "btnDetails");
            this.btnDetails.Name = "btnDetails";
            this.btnDetails.UseVisualStyleBackColor = true;
            this.btnDetails.Click += new System.EventHandler(this.btnDetails_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.icon, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // icon
            // 
            resources.ApplyResources(this.icon, "icon");
            this.icon.Name = "icon";
            this.icon.TabStop = false;
            // 
            // message
            // 
            resources.ApplyResources(this.message, "message");
            this.message.Name = "message";
            // 
            // details
            // 
            resources.ApplyResources(this.details, "details");
            this.paneMain.SetColumnSpan(this.details, 2);
            this.details.Name = "details";
            this.details.ReadOnly = true;
            // 
            // separatorLine
            // 
            resources.ApplyResources(this.separatorLine, "separatorLine");
            this.paneMain.SetColumnSpan(this.separatorLine, 2);
            this.separatorLine.Name = "separatorLine";
            // 
            // chkDontShow
            // 
            resources.ApplyResources(this.chkDontShow, "chkDontShow");
            this.paneMain.SetColumnSpan(this.chkDontShow, 2);
            this.chkDontShow.Name = "chkDontShow";
            this.chkDontShow.UseVisualStyleBackColor = true;
            // 
            // ExtendedMessageBoxForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.paneMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExtendedMessageBoxForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ExtendedMessageBox_Load);
            this.paneMain.ResumeLayout(false);
            this.paneMain.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.icon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Fields

        /// <summary>
        /// Message state is only pushed onto the controls by UpdateForm, so assigning a property
        /// has no visible effect until Load or a progress call runs it.
        /// </summary>
        private string messageText;
        private string messageCaption;
        private string messageDetails;
        private MessageBoxIcon messageIcon;
        /// <summary>
        /// These readonly flags and the callback are fixed by the constructor for the life of the
        /// form.
        /// </summary>
        private readonly bool autoAnswerEnabled;
        private readonly SendReportCallback sendReportCallback;
        private readonly bool progressEnabled;
        private readonly bool autoScrollDetails;
        /// <summary>
        /// True from StartProgress until the end of EndProgress; while it is set, OnFormClosing
        /// cancels every close attempt.
        /// </summary>
        private bool progressing;
        /// <summary>
        /// Both progress values start at 0 and 1 and reach the progress bar only through
        /// UpdateForm.
        /// </summary>
        private int progressValue;
        private int progressUpperBound;
        #endregion

        #region Properties

        public string MessageText
        {
            get { return messageText; }
            set { messageText = value; }
        }

        public string MessageCaption
        {
            get { return messageCaption; }
            set { messageCaption = value; }
        }

        public string MessageDetails
        {
            get { return messageDetails; }
            set { messageDetails = value; }
        }

        public MessageBoxIcon MessageIcon
        {
            get { return messageIcon; }
            set { messageIcon = value; }
        }

        public bool AutoAnswerEnabled
        {
            get { return autoAnswerEnabled; }
        }

        /// <summary>
        /// Is false whenever auto-answer is disabled, even if the hidden checkbox is checked. It is
        /// also false after the dialog closes with Cancel, because OnFormClosing clears the check.
        /// </summary>
        public bool AutoAnswerChecked
        {
            get { return AutoAnswerEnabled && chkDontShow.Checked; }
        }

        public bool AutoScrollDetails
        {
            get { return autoScrollDetails; }
        }

        public bool ProgressEnabled
        {
            get { return progressEnabled; }
        }

        public bool Progressing
        {
            get { return progressing; }
        }

        public int ProgressValue
        {
            get { return progressValue; }
        }

        public int ProgressUpperBound
        {
            get { return progressUpperBound; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Throws ArgumentException when progress is requested with any buttons other than OK. The
        /// controls already exist at that point because InitializeComponent runs first.
        /// </summary>
        internal ExtendedMessageBoxForm(MessageBoxButtons buttons, MessageBoxIcon msgIcon, 
            MessageBoxDefaultButton defaultButton, SendReportCallback sendReportCallback, 
            bool enableAutoAnswer, bool enableProgress, bool autoScrollDetails)
        {
            InitializeComponent();
            if (enableProgress && buttons != MessageBoxButtons.OK)
                throw new ArgumentException(
                    "Progress can be enabled for OK-only message boxes.", "enableProgress");
            SuspendLayout();
            try
            {
                this.messageIcon = msgIcon;
                this.sendReportCallback = sendReportCallback;
                this.autoScrollDetails = autoScrollDetails;
                autoAnswerEnabled = enableAutoAnswer;
                separatorLine.Visible = enableAutoAnswer;
                chkDontShow.Visible = enableAutoAnswer;
                chkDontShow.Enabled = true;
                chkDontShow.Checked = false;
                progressEnabled = enableProgress;
                progressBar.Visible = enableProgress;
                // Value is set to 0 before Maximum becomes 1. The value 0 stays inside the range
                // at every step, so ProgressBar never gets an out-of-range value.
                progressBar.Value = progressValue = 0;
                progressBar.Minimum = 0;
                progressBar.Maximum = progressUpperBound = 1;
                // Must come after the callback and progress flag are stored, because SetupButtons
                // reads both.
                SetupButtons(buttons, defaultButton);
            }
            finally
            {
                ResumeLayout(true);
            }
        }

        #endregion

        /// <summary>
        /// Reveals the details once and then hides its own button, so the details cannot be
        /// collapsed again. Focus returns to the default button.
        /// </summary>
        private void btnDetails_Click(object sender, EventArgs e)
        {
            details.Visible = !details.Visible;
            btnDetails.Visible = false;
            if (AcceptButton != null)
                ActiveControl = (Button) AcceptButton;
        }

        #region Button Helpers

        /// <summary>
        /// Sets the captions and DialogResult values of up to three buttons, and counts the visible
        /// buttons so that a default button that does not exist is refused. For example, YesNo with
        /// Button3 gives a buttonCount of 2, and since 2 &lt; 3 there is no AcceptButton.
        /// </summary>
        protected void SetupButtons(MessageBoxButtons buttons,
            MessageBoxDefaultButton defaultButton)
        {
            // The report button is shown only when a callback was supplied.
            btnReport.Enabled = sendReportCallback != null;
            btnReport.Visible = sendReportCallback != null;
            var buttonCount = 0;
            switch (buttons)
            {
                case MessageBoxButtons.OK:
                    button1.Text = Resources.ExMessageBoxStrings.OK_TEXT;
                    button2.Visible = false;
                    button3.Visible = false;
                    buttonCount = 1;
                    button1.DialogResult = DialogResult.OK;
                    // With a single OK button, Escape also triggers OK.
                    CancelButton = button1;
                    break;
                case MessageBoxButtons.OKCancel:
                    button1.Text = Resources.ExMessageBoxStrings.OK_TEXT;
                    button2.Text = Resources.ExMessageBoxStrings.CANCEL_TEXT;
                    button3.Visible = false;
                    buttonCount = 2;
                    button1.DialogResult = DialogResult.OK;
                    button2.DialogResult = DialogResult.Cancel;
                    CancelButton = button2;
                    break;
                case MessageBoxButtons.YesNo:
                    button1.Text = Resources.ExMessageBoxStrings.YES_TEXT;
                    button2.Text = Resources.ExMessageBoxStrings.NO_TEXT;
                    button3.Visible = false;
                    buttonCount = 2;
                    button1.DialogResult = DialogResult.Yes;
                    button2.DialogResult = DialogResult.No;
                    // YesNo and AbortRetryIgnore leave Escape unmapped, so the user must pick an
                    // explicit answer.
                    CancelButton = null;
                    break;
                case MessageBoxButtons.YesNoCancel:
                    button1.Text = Resources.ExMessageBoxStrings.YES_TEXT;
                    button2.Text = Resources.ExMessageBoxStrings.NO_TEXT;
                    button3.Text = Resources.ExMessageBoxStrings.CANCEL_TEXT;
                    buttonCount = 3;
                    button1.DialogResult = DialogResult.Yes;
                    button2.DialogResult = DialogResult.No;
                    button3.DialogResult = DialogResult.Cancel;
                    CancelButton = button3;
                    break;
                case MessageBoxButtons.RetryCancel:
                    button1.Text = Resources.ExMessageBoxStrings.RETRY_TEXT;
                    button2.Text = Resources.ExMessageBoxStrings.CANCEL_TEXT;
                    button3.Visible = false;
                    buttonCount = 2;
                    button1.DialogResult = DialogResult.Retry;
                    button2.DialogResult = DialogResult.Cancel;
                    CancelButton = button2;
                    break;
                case MessageBoxButtons.AbortRetryIgnore:
                    button1.Text = Resources.ExMessageBoxStrings.ABORT_TEXT;
                    button2.Text = Resources.ExMessageBoxStrings.RETRY_TEXT;
                    button3.Text = Resources.ExMessageBoxStrings.IGNORE_TEXT;
                    buttonCount = 3;
                    button1.DialogResult = DialogResult.Abort;
                    button2.DialogResult = DialogResult.Retry;
                    button3.DialogResult = DialogResult.Ignore;
                    CancelButton = null;
                    break;
            }
            switch (defaultButton)
            {
                case MessageBoxDefaultButton.Button1:
                    AcceptButton = button1;
                    break;
                case MessageBoxDefaultButton.Button2:
                    AcceptButton = buttonCount < 2 ? (IButtonControl) null : button2;
                    break;
                case MessageBoxDefaultButton.Button3:
                    AcceptButton = buttonCount < 3 ? (IButtonControl) null : button3;
                    break;
                // Any default button value other than Button1 to Button3 leaves the dialog without
                // an accept button.
                default:
                    AcceptButton = null;
                    break;
            }
            // Chooses the checkbox caption by mode. Progress dialogs get the auto-close text,
            // single-button dialogs get the don't-show text, and all others get the auto-answer
            // text.
            if (progressEnabled)
                chkDontShow.Text = Resources.ExMessageBoxStrings.AUTO_CLOSE_TEXT;
            else if (buttonCount == 1)
                chkDontShow.Text = Resources.ExMessageBoxStrings.DONT_SHOW_TEXT;
            else chkDontShow.Text = Resources.ExMessageBoxStrings.AUTO_ANSWER_TEXT;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Passes details, text and caption to the callback, then returns focus to the default
        /// button so Enter still answers the dialog.
        /// </summary>
        private void btnReport_Click(object sender, EventArgs e)
        {
            if (sendReportCallback != null)
            {
                var e2 = new SendReportCallbackArgs(MessageDetails, MessageText, MessageCaption);
                sendReportCallback(this, e2);
                if (AcceptButton != null)
                    ActiveControl = (Button) AcceptButton;
            }
        }

        /// <summary>
        /// Resets the controls at load so that property values set after construction are displayed
        /// and the details box starts collapsed.
        /// </summary>
        private void ExtendedMessageBox_Load(object sender, EventArgs e)
        {
            ResetFormControls();
        }

        #endregion

        #region Progress Support

        /// <summary>
        /// Disables button1, which is the only button in progress mode, and resets the value but
        /// not the upper bound. Refresh forces an immediate repaint so the change shows at once.
        /// </summary>
        public void StartProgress()
        {
            progressing = true;
            button1.Enabled = false;
            progressValue = 0;
            Cursor = Cursors.WaitCursor;
            UpdateForm();
            Refresh();
        }

        /// <summary>
        /// Example: UpdateProgress(5, 10) stores 5 and 10, and UpdateForm then sets Maximum to 10
        /// before Value to 5, showing a half-filled bar. Throws if StartProgress has not run first.
        /// </summary>
        public void UpdateProgress(int current, int upperBound)
        {
            if (!progressing)
                throw new InvalidOperationException(
                    "Progress must be started before.");
            progressUpperBound = upperBound;
            progressValue = current;
            UpdateForm();
            Refresh();
        }

        /// <summary>
        /// Re-enables the button and restores the cursor. The progressing flag is cleared before
        /// Close, otherwise OnFormClosing would cancel that close.
        /// </summary>
        public void EndProgress(bool successful)
        {
            if (!progressing)
                throw new InvalidOperationException(
                    "Progress must be started before.");
            button1.Enabled = true;
            Cursor = Cursors.Default;
            UpdateForm();
            Refresh();
            progressing = false;
            // Closes on its own only when the checkbox is checked and the work succeeded. It then
            // uses the default button's DialogResult, or leaves the result unset if there is no
            // default button.
            if (chkDontShow.Checked && successful)
            {
                if (AcceptButton != null)
                    DialogResult = ((Button) AcceptButton).DialogResult;
                Close();
            }
        }

        #endregion

        #region UI Setup Routines

        /// <summary>
        /// Hides the details first, so UpdateForm then shows the Details button whenever there is
        /// details text.
        /// </summary>
        internal void ResetFormControls()
        {
            details.Hide();
            UpdateForm();
            if (AcceptButton != null)
                ActiveControl = (Button) AcceptButton;
        }

        /// <summary>
        /// Copies the stored message, caption, details, icon and progress values onto the controls
        /// while layout is suspended.
        /// </summary>
        internal void UpdateForm()
        {
            SuspendLayout();
            try
            {
                icon.Image = IconFactory.GetIconImage(messageIcon);
                // The separator is undocked and narrowed to 1 pixel during the update, and is
                // docked to the top again only after ResumeLayout.
                separatorLine.Dock = DockStyle.None;
                separatorLine.Width = 1;
                message.Text = MessageText;
                Text = MessageCaption;
                details.Text = MessageDetails;
                // With null or empty details, both the details box and its button are hidden.
                // Otherwise the button is shown only while the box is collapsed.
                if (!string.IsNullOrEmpty(MessageDetails))
                {
                    btnDetails.Visible = !details.Visible;
                    if (autoScrollDetails)
                    {
                        // Putting the caret after the last character and scrolling to it keeps the
                        // newest lines of the details in view.
                        details.SelectionStart = MessageDetails.Length;
                        details.ScrollToCaret();
                    }
                }
                else
                {
                    details.Hide();
                    btnDetails.Visible = false;
                }
                // Maximum is assigned before Value so that a new value above the old maximum is
                // accepted.
                progressBar.Maximum = progressUpperBound;
                progressBar.Value = progressValue;
            }
            finally
            {
                ResumeLayout(true);
                separatorLine.Dock = DockStyle.Top;
            }
        }

        /// <summary>
        /// Blocks every close, including the window's close button, while progress runs. Closing
        /// with Cancel clears the checkbox, so a cancelled answer is never remembered as an
        /// auto-answer.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (progressing)
                e.Cancel = true;
            else if (DialogResult == DialogResult.Cancel)
                chkDontShow.Checked = false;
            base.OnFormClosing(e);
        }

        #endregion
    }
}
