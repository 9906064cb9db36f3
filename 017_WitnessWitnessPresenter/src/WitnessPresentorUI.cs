/*
 * Hosts a day-view schedule of a radio's recordings, where users can save edits, switch radios,
 * extract a date range, play continuously and open user, settings and server dialogs. After
 * construction the host must call Initialize, which settles the settings, logs a user in when no
 * user type is given, sets the calendar culture, loads a radio and applies the user's access
 * rights. Each radio load builds a new ServerScheduleDataProvider and moves the IsDirtyChanged
 * subscription to it, so the Save menu item and button follow unsaved changes. Refresh, radio
 * switches and logoff first go through SaveWithQuestion, and SetParametersToPlayer passes the
 * radio, server and rights to Player whenever they change.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting;
using System.Resources;
using Witness.Common;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Schedule;
using Galrovel.Common.Dialogs;
using Syncfusion.Schedule;
using System.Collections.Generic;
using System.Linq;
using Galrovel.Common.Remoting;
using ComponentFactory.Krypton.Toolkit;
using MultiLang;

namespace Witness.WitnessPresenter
{
    public partial class WitnessPresentorUI : UserControl
    {
        #region Fields
        /// <summary>
        /// Static, so every instance shares it; it is written only through the User setter, which
        /// keeps it equal to the last user set on any instance.
        /// </summary>
        private static User loggedOnUser;
        /// <summary>
        /// Written by ApplyUserAccessLevel and after a new login, and read by SetParametersToPlayer
        /// to work out the player's rights.
        /// </summary>
        private UserType userType;
        private User user;
        /// <summary>
        /// The radio currently shown; ApplyRadio compares against it by reference to skip reloading
        /// the same object.
        /// </summary>
        private Radio radio;
        /// <summary>
        /// Created on the first About click and reused after that.
        /// </summary>
        private AboutDialog about;
        /// <summary>
        /// Reused across clicks of the continuous play item until LogOff disposes it and sets it
        /// back to null.
        /// </summary>
        private ContinuousPlayUI continuousPlayUI;
        /// <summary>
        /// Keeps later calls to Initialize from adding a second Player.SilenceQuery handler.
        /// </summary>
        private bool isInitialized;

        #endregion Fields

        #region Constructors

        public WitnessPresentorUI()
        {
            // Must run first, because the schedule control, combo box and menu items set below are
            // created there.
            this.InitializeComponent();
            scheduleControl1.Calendar.ShowWeekNumbers = false;
            // The bracketed tokens are filled in for each appointment; the text comes from
            // language table entry 143, with the given text as fallback.
            scheduleControl1.Appearance.DayItemFormat = ml.ml_string(143, "از [starttime] تا [endtime] \t[subject]");
            scheduleControl1.Appearance.TimeFormat = "HH:mm:ss";
            scheduleControl1.Appearance.VisualStyle = GridVisualStyles.Office2007Blue;
            scheduleControl1.Appearance.ScheduleAppointmentTipFormat = "[subject]";
            // Prime time runs from hour 0 to hour 24, so it spans the whole day.
            scheduleControl1.Appearance.PrimeTimeStart = 0;
            scheduleControl1.Appearance.PrimeTimeEnd = 24;
            scheduleControl1.Appearance.Hours24 = true;
            scheduleControl1.Calendar.CalenderGrid.Font = new System.Drawing.Font("Tahoma", 8f);
            // The navigation calendar opens on the previous month, and today becomes the only
            // selected date, which is what the day view and ShowExtractRangeForm read.
            scheduleControl1.Calendar.DateValue = DateTime.Now.Date.AddMonths(-1);
            scheduleControl1.Calendar.SelectedDates.Clear();
            scheduleControl1.Calendar.SelectedDates.Add(DateTime.Now.Date);
            scheduleControl1.HeaderLabel.Font = new System.Drawing.Font("Tahoma", 10, System.Drawing.FontStyle.Bold);
            scheduleControl1.Appearance.FullWeekHeaderFormat = "dddd";
            
            // SelectionChangeCommitted fires only for a user's choice, so the SelectedItem
            // assignments in ForceApplyRadio and the radio switch handler do not re-enter the
            // handler.
            this.cmbRadios.ComboBox.SelectionChangeCommitted += new EventHandler(ComboBox_SelectionChangeCommitted);

            // Logs the user off when the application exits.
            Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
        }

        /// <summary>
        /// Returns false only when the user cancels the settings dialog or the login, and true
        /// otherwise. A non-null userType means the host has already settled the user, so the login
        /// is skipped, and a non-null radioID fixes one radio and hides the radio picker.
        /// </summary>
        public bool Initialize(Settings settings, UserType? userType, int? radioID,string cultureName)
        {
            if (!isInitialized)
            {
                // Player asks for silence ranges through this event, and Player_SilenceQuery
                // answers it.
                Player.SilenceQuery += new EventHandler<SilenceQueryEventArgs>(Player_SilenceQuery);
            }
            if (settings == null)
            {
                // With no passed-in settings they are read from file. If the file fails and a
                // userType is given, the host answers for the settings and startup continues
                // without the dialog; a control that logs its user in asks for them.
                if (!Settings.ReadSettingsFromFile())
                {
                    if (userType.HasValue)
                    {
                        // Settings stays null here, and the later code reads Settings.Current.
                        settings = null;
                    }
                    else
                    {
                        // A first start has the host's culture chosen, else the first language.
                        settings = new Settings { Culture = String.IsNullOrEmpty(cultureName) ? "fa-IR" : cultureName };
                        // SettingsUI.ShowDialog returns null when the dialog is cancelled, which
                        // ends Initialize with false.
                        SettingsUI sui = new SettingsUI();
                        settings = sui.ShowDialog(this, settings);
                        if (settings == null)
                        {
                            return false;
                        }
                        Settings.SetSettings(settings, true);
                    }
                }
                else
                {
                    settings = Settings.Current;
                }
            }
            else
            {
                // Settings passed in by the host are applied with false as the second argument,
                // unlike the dialog paths, which pass true, and the settings menu item is hidden.
                Settings.SetSettings(settings, false);
                this.mnuSettings.Visible = false;
            }

            if (!userType.HasValue)
            {
                // Only the path that logs its own user in shows the logoff and user management
                // items.
                mnuLogoff2.Visible = true;
                mnuUserManagement.Visible = true;
                Login login = new Login();
                ExitRequestedEventArgs e = new ExitRequestedEventArgs();
                if (login.ShowDialog(this) == DialogResult.Cancel)
                {
                    return false;
                }
                // The User setter also updates the static LoggedOnUser and the status bar name.
                this.User = login.User;
                userType = login.User.Type;
            }


            if (!String.IsNullOrEmpty(cultureName))
            {
                // "fa-IR" is matched case-insensitively and gets the PersianCulture from
                // Galrovel.Common. Other names use CultureInfo, and an empty name falls back to the
                // thread's UI culture.
                if (String.Compare(cultureName, "fa-IR", true) == 0)
                {
                    this.scheduleControl1.Culture = new Galrovel.Common.PersianCulture("fa-IR", true);
                }
                else
                {
                    this.scheduleControl1.Culture = new System.Globalization.CultureInfo(cultureName, true);

                }
            }
            else
            {
                this.scheduleControl1.Culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            }
            // Set only after settings and login have succeeded, since both cancel paths return
            // earlier.
            isInitialized = true;
            this.scheduleControl1.ScheduleType = ScheduleViewType.Day;
            if( radioID.HasValue)
            {
                // Only the ID of this radio is used when loading data and passing parameters to
                // the player, so the title is left empty.
                ApplyRadio(new Radio() { ID = (int)radioID, Title = string.Empty });
                this.toolStripLabel1.Visible = this.cmbRadios.Visible = false;
            }
            else
            {
                FillUserRadiosComboBox();
            }
            // userType is non-null here, because it was either passed in or taken from the
            // logged-in user.
            ApplyUserAccessLevel(userType.Value);
            // The designer interval is 500 ms, so the date label refreshes about twice a second
            // from now on.
            this.tmrDateUpdate.Enabled = true;
            return true;
        }
        private void Player_SilenceQuery(object sender, SilenceQueryEventArgs e)
        {
            // Answers the query synchronously from the radios service for the event's radio and
            // time range.
            e.SilenceRanges = ServiceLocator.Locator.RadiosService.GetSilencesForTimeRange(e.RadioID, e.Start, e.End);
        }
        /// <summary>
        /// The default admin gets every radio and other users get their own, narrowed by ID to
        /// radios linked to a recorder. The first radio is selected unless History remembers
        /// another one for this user that is still in the list. For example, with IDs 3, 7 and 9
        /// and a remembered 7, radio 7 is loaded; with a remembered 5, radio 3 stays.
        /// </summary>
        private void FillUserRadiosComboBox()
        {
            IList<Radio> radios;
            if (User.IsDefaultAdmin(User))
            {
                radios = ServiceLocator.Locator.RadiosService.GetAllRadios();
            }
            else
            {
                radios = User.Radios;
            }
            radios = ServiceLocator.Locator.RadiosService.GetRadiosIfAssociatedWithRecorder(radios.Select(p => p.ID).ToArray());
            
            this.cmbRadios.ComboBox.DisplayMember = "Title";
            this.cmbRadios.ComboBox.ValueMember = "ID";
            // DisplayMember and ValueMember are set before DataSource, so the combo shows titles
            // as soon as it binds.
            this.cmbRadios.ComboBox.DataSource = radios;
            this.cmbRadios.SelectedIndex = 0;
            Radio lastRadio = (Radio)cmbRadios.ComboBox.SelectedItem;
            if (History.Default.UserLastRadioSelected.ContainsKey(User.UserID))
            {
                int selectedRadioID=History.Default.UserLastRadioSelected[User.UserID];
                foreach (Radio r in radios)
                {
                    if (r.ID == selectedRadioID) 
                    {
                        lastRadio = r;
                        break;
                    }
                }
            }
            // ApplyRadio skips the reload when this same radio object is already shown with a data
            // source.
            ApplyRadio(lastRadio);
        }

        #endregion Constructors
        #region Properties

        /// <summary>
        /// Static read-only view of the last user set on any instance.
        /// </summary>
        public static User LoggedOnUser
        {
            get { return loggedOnUser; }
        }

        public User User
        {
            get { return user; }
            set
            {
                // A null user hides the name and its caption in the status bar; otherwise both are
                // shown with the first and last name.
                this.user = value;
                loggedOnUser = value;
                if (this.user == null)
                {
                    lblUserName.Visible = false;
                    lblUsernameCaption.Visible = false;
                    return;
                }
                this.lblUserName.Visible = true;
                this.lblUsernameCaption.Visible = true;
                this.lblUserName.Text = String.Format("{0} {1}", user.FirstName, user.LastName);
            }
        }

        #endregion Properties
        #region Event Handers

        /// <summary>
        /// Subscribed only to the current data provider by ForceApplyRadio.
        /// </summary>
        private void WitnessPresentorUI_IsDirtyChanged(object sender, EventArgs e)
        {
            this.mnuSave.Enabled = btnSave.Enabled = this.scheduleControl1.DataSource.IsDirty;
        }

        /// <summary>
        /// LogOff can still show the save question here, and any exception from it is swallowed so
        /// the exit goes on.
        /// </summary>
        private void Application_ApplicationExit(object sender, EventArgs e)
        {
            try
            {
                LogOff();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Has the same action as the rebuild menu item; a cancelled service call simply ends the
        /// action, as in the other handlers.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            try
            {
                ShowExtractRangeForm();
            }
            catch (ServiceCallCancelledException)
            {
            }
        }

        private void btnUserManagement_Click(object sender, EventArgs e)
        {
            try
            {
                UserManager form = new UserManager();
                form.ShowDialog(this);
            }
            catch (ServiceCallCancelledException)
            {
            }
        }

        private void btnSettings_Click(object sender, EventArgs e)
        {
            try
            {
                SettingsUI settings_sendform = new SettingsUI();
                Settings settings = settings_sendform.ShowDialog(this, Settings.Current);
                if (settings == null)
                {
                    return;
                }
                Settings.SetSettings(settings, true);
            }
            catch (ServiceCallCancelledException)
            {
            }
        }

        /// <summary>
        /// If LogOff leaves the user set because the save question was cancelled, the session is
        /// kept. After a real logoff the login dialog loops: each Cancel raises ExitRequested with
        /// ExitConfirmed preset to true, and a host that clears it reopens the login.
        /// </summary>
        private void btnLogOut_Click(object sender, EventArgs e)
        {
            if (this.User == null)
            {
                return;
            }
            try
            {
                LogOff();
                if (this.User != null)
                {
                    return;
                }
                Login login = new Login();
                ExitRequestedEventArgs exitEventArgs = new ExitRequestedEventArgs();
                while (login.ShowDialog(this) == DialogResult.Cancel)
                {
                    // Preset to true, so with no subscriber a Cancel ends the handler with no user
                    // logged in.
                    exitEventArgs.ExitConfirmed = true;
                    OnExitRequested(exitEventArgs);
                    if (exitEventArgs.ExitConfirmed)
                    {
                        return;
                    }
                }
                this.User = login.User;
                // A new login reloads the radios and rights for the new user.
                this.userType = this.User.Type;
                FillUserRadiosComboBox();
                ApplyUserAccessLevel(User.Type);
            }
            catch (ServiceCallCancelledException)
            {
            }
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            try
            {
                // Only raises ExitRequested; closing is left to the host.
                OnExitRequested(new ExitRequestedEventArgs());
            }
            catch (ServiceCallCancelledException)
            {
            }
        }

        private void btnRebuild_Click(object sender, EventArgs e)
        {
            try
            {
                ShowExtractRangeForm();
            }
            catch (ServiceCallCancelledException)
            {
            }
        }
        private void btnAbout_Click(object sender, EventArgs e)
        {
            if (about == null)
            {
                about = new AboutDialog();
                about.SoftwareName = "Audio Logger";
                about.SoftwareImage = Witness.WitnessPresenter.Properties.Resources.About;
                about.PackageVersion = "2.04";
                about.LicenseInfo = "مجوز استفاده از اين نرم افزار در اختيار مراكز مشتري، به همراه نرم افزار اتوماسيون جامع راديو مي\u200Cباشد.";
            }
            about.ShowDialog(this);
        }
        /// <summary>
        /// When nothing is unsaved it tells the user so and syncs both save controls with IsDirty
        /// before returning.
        /// </summary>
        private void mnuItmSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (!scheduleControl1.DataSource.IsDirty)
                {
                    KryptonMessageBox.Show(this, ml.ml_string(149, "تغييراتي براي ذخيره سازي وجود ندارد."), ml.ml_string(150, "دخيره"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    mnuSave.Enabled = btnSave.Enabled = scheduleControl1.DataSource.IsDirty;
                    return;
                }
                Save();
            }
            catch (ServiceCallCancelledException)
            {
            }
        }

        /// <summary>
        /// Returns true when the caller may go on: there is no data source, nothing is unsaved, the
        /// user answers No (changes dropped) or Yes (saved first). It returns false on Cancel or on
        /// a cancelled service call, and callers then abort.
        /// </summary>
        private bool SaveWithQuestion()
        {
            try
            {
                if (this.scheduleControl1.DataSource == null)
                {
                    return true;
                }
                if (!this.scheduleControl1.DataSource.IsDirty)
                {
                    return true;
                }
                switch (KryptonMessageBox.Show(this, ml.ml_string(203, "آيا تمايل به ذخيره سازي تغييرات اعمال شده داريد."), ml.ml_string(204, "ذخيره"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Cancel:
                        return false;
                    case DialogResult.Yes:
                        Save();
                        break;
                }
                return true;
            }
            catch (ServiceCallCancelledException)
            {
                return false;
            }
        }
        /// <summary>
        /// Commits through the data provider, then sets both save controls from IsDirty, which
        /// should now be false.
        /// </summary>
        private void Save()
        {
            scheduleControl1.DataSource.CommitChanges();
            mnuSave.Enabled = btnSave.Enabled = scheduleControl1.DataSource.IsDirty;
        }
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                if (!SaveWithQuestion())
                {
                    return;
                }
                // ForceApplyRadio builds a new provider even for the same radio, so the schedule
                // reloads from the server, where ApplyRadio would have skipped it.
                ForceApplyRadio(this.radio);
            }
            catch (ServiceCallCancelledException)
            {
            }
        }
        private void tmrDateUpdate_Tick(object sender, EventArgs e)
        {
            // Uses the schedule control's culture, so the day and month names follow the culture
            // chosen in Initialize.
            lblDate.Text = DateTime.Now.ToString("dddd dd MMMM yyyy, HH:mm:ss ",this.scheduleControl1.Culture);
        }
        private void mnuAutoExportConfig_Click(object sender, EventArgs e)
        {
            try
            {
                ServerSettings.Show(this);
                // The player parameters are refreshed after the dialog, since they include the
                // auto-export folder read from the service.
                SetParametersToPlayer();
            }
            catch (ServiceCallCancelledException)
            {
            }
        }
        private void mnuContinuous_Click(object sender, EventArgs e)
        {
            try
            {
                if (continuousPlayUI == null)
                {
                    continuousPlayUI = new ContinuousPlayUI();
                }
                // The same dialog is reused each time, started in live mode for the radio
                // currently shown.
                continuousPlayUI.AutoStart = true;
                continuousPlayUI.EnableLiveMode(radio.ID);
                continuousPlayUI.ShowDialog(this);
            }
            catch (ServiceCallCancelledException)
            {
            }
        }
        private void toolStrMnuServerLog_Click(object sender, EventArgs e)
        {
            try
            {
                LogViewer lv = new LogViewer();
                lv.ShowDialog(this);
                lv.Dispose();
            }
            catch (ServiceCallCancelledException)
            {
            }
        }
        private void ComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                if (!SaveWithQuestion())
                {
                    // On Cancel the combo is set back to the radio still shown, so the picker and
                    // the schedule agree.
                    this.cmbRadios.ComboBox.SelectedItem = radio;
                    return;
                }
                ApplyRadio((Radio)this.cmbRadios.ComboBox.SelectedItem);
                SetParametersToPlayer();
            }
            catch (ServiceCallCancelledException)
            {
            }
        }
        private void btnFile_DropDownOpening(object sender, EventArgs e)
        {
            // Only the menu item is updated here; the toolbar button follows IsDirtyChanged.
            mnuSave.Enabled = this.scheduleControl1.DataSource.IsDirty;
        }
        #endregion Event Handers
        #region Event Raisers

        /// <summary>
        /// Raised when exit action was performed
        /// </summary>
        [Category("Action")]
        [Description("Raised when exit action was performed")]
        public event EventHandler<ExitRequestedEventArgs> ExitRequested;

        /// <summary>
        /// Copies nothing and raises the event only when there is a subscriber.
        /// </summary>
        protected virtual void OnExitRequested(ExitRequestedEventArgs e)
        {
            if (ExitRequested != null)
            {
                ExitRequested(this, e);
            }
        }

        #endregion Event Raisers
        #region Methods
        /// <summary>
        /// The reload is skipped only when a data source exists and the same radio object is passed
        /// again.
        /// </summary>
        private void ApplyRadio(Radio radio)
        {
            if (this.scheduleControl1.DataSource != null && this.radio == radio)
            {
                return;
            }
            ForceApplyRadio(radio);
        }

        private void ForceApplyRadio(Radio radio)
        {
            this.radio = radio;

            // A new provider is built for each load, bound to the server from the current settings
            // and this radio's ID.
            ServerScheduleDataProvider ds = new ServerScheduleDataProvider(Settings.Current.ServerName, radio.ID);
            // Unhooks the old provider so its dirty state no longer drives the save controls.
            if (this.scheduleControl1.DataSource != null)
            {
                ((ServerScheduleDataProvider)this.scheduleControl1.DataSource).IsDirtyChanged -= new EventHandler(WitnessPresentorUI_IsDirtyChanged);
            }
            ds.IsDirtyChanged += new EventHandler(WitnessPresentorUI_IsDirtyChanged);
            this.mnuSave.Enabled = btnSave.Enabled = false;
            try
            {
                // Any failure is rethrown as a ServerException that carries the original as inner
                // exception.
                this.scheduleControl1.SetDataSource(ds);
            }
            catch (Exception ex)
            {
                throw new ServerException("Unable to set data source to schedule", ex);
            }

            // Disabled again after binding, since freshly loaded data has no unsaved changes.
            this.mnuSave.Enabled = this.btnSave.Enabled = false;
            this.cmbRadios.ComboBox.SelectedItem = radio;
            if (User != null)
            {
                // Remembered per user, so FillUserRadiosComboBox can select it after the next
                // login.
                History.Default.UserLastRadioSelected[User.UserID] = radio.ID;
            }
        }

        /// <summary>
        /// Read-only users get no context menu and NoSave on close; other users get SaveChanges.
        /// Only DefaultAdmin gets settings, server log and server config, and SuperUser or
        /// DefaultAdmin get user management. A data source must already be set.
        /// </summary>
        private void ApplyUserAccessLevel(UserType userType)
        {
            this.userType = userType;
            SetParametersToPlayer();
            this.scheduleControl1.ShowContextMenu = userType != UserType.ReadOnlyUser;
            if (userType == UserType.ReadOnlyUser)
            {
                this.scheduleControl1.DataSource.SaveOnCloseBehaviorAction = SaveOnCloseBehavior.NoSave;
            }
            else
            {
                this.scheduleControl1.DataSource.SaveOnCloseBehaviorAction = SaveOnCloseBehavior.SaveChanges;
            }
            mnuSettings.Enabled = userType == UserType.DefaultAdmin;
            mnuUserManagement.Enabled = userType == UserType.SuperUser || userType == UserType.DefaultAdmin;
            mnuRebuild.Enabled = true;
            toolStrMnuServerLog.Visible 
                = userType == UserType.DefaultAdmin;
            mnuServerConfig.Visible = userType == UserType.DefaultAdmin;

            
        }
        private void SetParametersToPlayer()
        {
            // The third and sixth arguments are true for every user who is not read-only, and the
            // fifth for DefaultAdmin and SuperUser; the wave folder is fetched from the service
            // for the current radio.
            Player.SetParameters(radio, Settings.Current.ServerName, Settings.Current.WorkingFolder, userType != UserType.ReadOnlyUser
                , userType == UserType.DefaultAdmin || userType == UserType.SuperUser,
                userType != UserType.ReadOnlyUser, ServiceLocator.Locator.AutoExportService.GetAutoExportWaveFolder(radio.ID));
        }

        private void ShowExtractRangeForm()
        {
            // The range runs from the first selected date at midnight to the last one at 23:59:59.
            // For example, with the 5th and the 7th selected it runs from the 5th 00:00:00 to the
            // 7th 23:59:59.
            DateTime[] selectedDates = (DateTime[])((ArrayList)scheduleControl1.Calendar.SelectedDates).ToArray(typeof(DateTime));

            ExtractWitness.ShowDialog(this, selectedDates[0].Date, selectedDates[selectedDates.Length - 1].Date.AddHours(23).AddMinutes(59).AddSeconds(59), scheduleControl1.Culture, Settings.Current.ServerName, radio, Settings.Current.WorkingFolder, scheduleControl1.DataSource);
        }
        /// <summary>
        /// Does nothing when no user is logged in or the save question is cancelled, and then
        /// leaves User set, which the callers check. Otherwise it logs off on the server, clears
        /// the user and disposes the continuous play dialog.
        /// </summary>
        private void LogOff()
        {
            if (this.User == null)
            {
                return;
            }
            if (!SaveWithQuestion())
            {
                return;
            }
            ServiceLocator.Locator.UserManagementService.PerformLogoff(this.User);
            this.User = null;
            if (continuousPlayUI != null)
            {
                continuousPlayUI.Dispose();
                continuousPlayUI = null;
            }
        }

        /// <summary>
        /// Disposes the designer's component container, which owns the timer and the Krypton
        /// manager and palette.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion  Methods
    }
}
