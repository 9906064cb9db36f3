/*
 * Plays a chosen radio's audio, either live or continuously from a past moment, through one player
 * that is created lazily and then reused. The constructor fills the radio list. That list holds
 * every radio when nobody is logged on or the user is the default admin, and otherwise the user's
 * own radios; either way the radios service narrows it to those associated with a recorder. Start
 * asks the radios service for a stream, wraps it as a live feed and loads it into the player. The
 * player's status events then switch the buttons, the meters and a timer that shows the running
 * playback clock from baseDate and baseDateStartTime.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Witness.WitnessPresenter.Properties;
using DaldaRa;
using Galrovel.Common.Remoting;
using Player = DaldaRa.Player;
using Witness.Common;

namespace Witness.WitnessPresenter
{
    public partial class ContinuousPlayUI : KryptonForm
    {
        public ContinuousPlayUI()
        {
            InitializeComponent();
            // The picker defaults to now, so continuous mode is refused by btnStart_Click until
            // the user moves the date more than three seconds into the past.
            dpkStartDate.Value = DateTime.Now;

            cmbRadio.DisplayMember = "Title";
            cmbRadio.ValueMember = "ID";

            var radios = WitnessPresentorUI.LoggedOnUser == null || User.IsDefaultAdmin(WitnessPresentorUI.LoggedOnUser) ?
                ServiceLocator.Locator.RadiosService.GetAllRadios() :
                WitnessPresentorUI.LoggedOnUser.Radios; 

            // If no radio has a recorder, nothing is selected, and Start returns without doing
            // anything.
            cmbRadio.DataSource =ServiceLocator.Locator.RadiosService.GetRadiosIfAssociatedWithRecorder(radios.Select(p => p.ID).ToArray());
            if (cmbRadio.Items.Count > 0)
                cmbRadio.SelectedIndex = 0;
        }

        private Player internalPlayer;
        /// <summary>
        /// The audio timestamp at which playback begins: returned by the service in live mode,
        /// taken from the picker in continuous mode.
        /// </summary>
        DateTime baseDate;
        /// <summary>
        /// The wall-clock moment Start began; the timer adds the time elapsed since then to
        /// baseDate.
        /// </summary>
        DateTime baseDateStartTime;
        bool autoStart = false;

        private DateTime GetStartDate()
        {
            return dpkStartDate.Value;
        }

        private void Start()
        {
            if (cmbRadio.SelectedIndex == -1)
                return;

            if (rdoContinuous.Checked)
            {
                // A start date in the future or within the last three seconds falls back to live
                // mode. For example, a picker value two seconds ago switches rdoLive on.
                if (GetStartDate() > DateTime.Now.AddSeconds(-3))
                    rdoLive.Checked = true;
            }

            // Only a cancelled service call is caught, and it ends Start silently; other
            // exceptions reach the caller.
            try
            {
                Stream s;
                int ch;

                baseDateStartTime = DateTime.Now;

                if (rdoLive.Checked)
                {
                    // Requests 48000 Hz, 24-bit audio; the channel count comes back in ch and
                    // feeds the WaveFormat below.
                    s = ServiceLocator.Locator.RadiosService.GetLiveStream((int)cmbRadio.SelectedValue,48000,24, out ch, out baseDate);
                }
                else
                {
                    baseDate = GetStartDate();
                    s = ServiceLocator.Locator.RadiosService.GetContinuousStream(baseDate, (int)cmbRadio.SelectedValue, 48000, 24, out ch);
                }

                // A null stream is treated as the radio having no recorder.
                if (s == null)
                {
                    KryptonMessageBox.Show(this,global::MultiLang.ml.ml_string(201,"راديو انتخاب شده فاقد ضبط كننده مي باشد."), global::MultiLang.ml.ml_string(165,"پخش پيوسته"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                var liveItem = new LivePlayItem(s, new WaveFormat((short)ch, 24, 48000));

                // The player is created once, so its event handlers are attached only once,
                // however many times Start runs.
                if (internalPlayer == null)
                {
                    //buffer size of 32k bytes
                    internalPlayer = Player.CreatePlayer(32768, 8, DirectSoundPlayer.GetOutputChannels(true)[0], this);

                    internalPlayer.AutoLoadAfterReachedEnd = false;
                    rMeter.Initialize(internalPlayer.RightMeter);
                    internalPlayer.StatusChanged += new EventHandler<StatusChangedEventArgs>(internalPlayer_StatusChanged);
                    internalPlayer.ReadSourceError += new EventHandler<PlayerErrorEventArgs>(internalPlayer_ReadSourceError);
                    internalPlayer.LoadFailed += new EventHandler<LoadFailedEventArgs>(internalPlayer_LoadFailed);
                }

                lMeter.UnInitialize();

                // The left meter is bound only for two or more channels; for mono, only the right
                // meter shows a level.
                if (ch > 1)
                    lMeter.Initialize(internalPlayer.LeftMeter);
                else
                    lMeter.UnInitialize();

                internalPlayer.LoadLiveFeed(liveItem);
                internalPlayer.Play();
            }
            catch (ServiceCallCancelledException)
            {
            }
        }
        private void Stop()
        {
            // This relies on Start having already created the player; btnStop is enabled only
            // after a Started status.
            internalPlayer.Stop(false);
        }

        private void internalPlayer_ReadSourceError(object sender, PlayerErrorEventArgs e)
        {
            KryptonMessageBox.Show(this, global::MultiLang.ml.ml_string(277,"عدم توانايي در دريافت اطلاعات صوتي. ادامه پخش امكانپذير نمي باشد.\r\n اين مشكل مي تواند به دليل قطع شدن ارتباط با سرور باشد."), global::MultiLang.ml.ml_string(172,"توقف"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void internalPlayer_LoadFailed(object sender, LoadFailedEventArgs e)
        {
            KryptonMessageBox.Show(this, global::MultiLang.ml.ml_string(278,"سيستم قادر به باز كردن استريم پخش نمي باشد.") + "\r\n" + e.ProcessResult.CustomMessage, global::MultiLang.ml.ml_string(279,"عدم امكان"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            // The same three-second rule as in Start, but here the start is refused rather than
            // switched to live.
            if (rdoContinuous.Checked)
            {
                if (GetStartDate() > DateTime.Now.AddSeconds(-3))
                {
                    KryptonMessageBox.Show(this,global::MultiLang.ml.ml_string(194,"زمان وارد شده از زمان جاري بزرگتر است."), global::MultiLang.ml.ml_string(193,"ورودي نامعتبر"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            Start();
        }

        private void internalPlayer_StatusChanged(object sender, StatusChangedEventArgs e)
        {
            AudioUnitStatus status = e.CurrentStatus;

            // Any status other than Started restores the idle layout.
            if (status == AudioUnitStatus.Started)
            {
                lMeter.Enabled = rMeter.Enabled = true;
                tmrUpdateDateLabel.Enabled = true;
                lblDate.Visible = true;
                btnStop.Enabled = true;
                btnStart.Enabled = false;
                rdoContinuous.Enabled = rdoLive.Enabled = false;
            }
            else
            {
                lMeter.Enabled = rMeter.Enabled = false;
                tmrUpdateDateLabel.Enabled = false;
                lblDate.Visible = false;
                btnStop.Enabled = false;
                btnStart.Enabled = true;
                rdoContinuous.Enabled = rdoLive.Enabled = true;
            }
        }

        private void tmrUpdateDateLabel_Tick(object sender, EventArgs e)
        {
            // The clock is baseDate plus the time since Start. For example, with baseDate
            // 10:00:00, a tick 30 s after Start shows 10:00:30.
            lblDate.Text = string.Format("{0:dddd dd MMMM}\r\n{0:HH:mm:ss}", baseDate.Add(DateTime.Now.Subtract(baseDateStartTime)));
        }

        private void rdoLive_CheckedChanged(object sender, EventArgs e)
        {
            // In a radio-button group, rdoLive changes whenever rdoContinuous does, so this one
            // handler keeps the picker in step with both.
            dpkStartDate.Enabled = rdoContinuous.Checked;
        }

        private void ContinuousPlayUI_Load(object sender, EventArgs e)
        {
            // When AutoStart is set before showing, Start runs directly and skips btnStart_Click's
            // check, so a too-recent start date falls back to live.
            if (autoStart)
                Start();
        }

        public void EnableLiveMode(int radioID)
        {
            rdoLive.Checked = true;
            cmbRadio.SelectedValue = radioID;
        }

        /// <summary>
        /// Call before showing with AutoStart set to begin replay at startDate.
        /// </summary>
        public void SetContinuousMode(int radioID, DateTime startDate)
        {
            rdoContinuous.Checked = true;
            dpkStartDate.Value = startDate;
            cmbRadio.SelectedValue = radioID;
        }

        public bool AutoStart
        {
            get { return autoStart; }
            set { autoStart = value; }
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            Stop();
        }

        private void ContinuousPlayUI_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The status check keeps Stop from running when no player has been created.
            if (internalPlayer != null && internalPlayer.Status == AudioUnitStatus.Started)
                Stop();
        }
    }
}
