/*
 * Wraps a DaldaRa player in a preview control. Open creates the player on first use for the
 * host-set Channel, links its status to the play and pause labels and its meters to the two Meter
 * controls, then loads the file and fills the labels, position bar and speed range. While playing,
 * a 100 ms timer refreshes the bar and both times from the player's position, and clicks on the
 * bar come back as requests that become seeks. Changing Channel or disposing closes the player, so
 * the next Open builds one on the current channel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DaldaRa;

namespace LanroTia
{
    /// <summary>
    /// A small preview player: it loads a media file and plays it through DaldaRa on the channel the host gives,
    /// with play, pause and stop, a position bar to seek with, volume, the two meters and the elapsed and
    /// remaining times. The left slider sets the playback speed where the device can change it.
    /// </summary>
    public class Player : UserControl
    {
        protected ShapedContainer shapedContainer1;
        protected GroupBox groupBox1;
        protected Label lblName, lblDuration, lblFrequency, lblAverage, lblChannelCount, lblBitsPerSample;
        protected Label lblPlay, lblStop, lblPause, label1, label2, label3, label4;
        protected TrackBar trkBar, trkBarVolume;
        protected NumericUpDown numericUpDown1, numVolum;
        protected Meter meterLeft, meterRight;
        protected ColorProgressBar cpbPlaying;
        protected TimeViewer tmvElapsed, tmvRemaining;
        /// <summary>
        /// The timer is enabled only while the status is Playing (see ShowStatus), so the position
        /// is polled just during playback.
        /// </summary>
        private readonly Timer positionTimer = new Timer { Interval = 100 };
        private DaldaRa.Player player;
        private Channel channel;
        private string mediaPath;

        public Player()
        {
            InitializeComponent();
        }

        /// <summary>The output the preview plays on; set by the host before a file is opened.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Channel Channel
        {
            get { return channel; }
            set
            {
                // The old player was built for the old channel, so it is closed, and the next Open
                // creates one for the new channel.
                ClosePlayer();
                channel = value;
            }
        }

        [Browsable(false)]
        public string MediaPath
        {
            get { return mediaPath; }
        }

        [Browsable(false)]
        public DaldaRa.Player AudioPlayer
        {
            get { return player; }
        }

        /// <summary>Loads a media file and shows what it is; false when it can't be loaded.</summary>
        public bool Open(string path)
        {
            if (channel == null)
                throw new InvalidOperationException("No channel is set for the preview.");
            if (player == null)
            {
                // The player is created on the first Open and reused afterwards; status and meters
                // are hooked only here, so they are never attached twice.
                player = DaldaRa.Player.CreatePlayer(16384, 32, channel, this);
                player.StatusChanged += (s, e) => ShowStatus();
                meterLeft.Initialize(player.LeftMeter);
                meterRight.Initialize(player.RightMeter);
            }
            else
                player.Stop(false);
            mediaPath = path;
            var item = new PlayItem(new MediaURI(path));
            if (!player.Load(item))
            {
                // On failure the name is still shown and the duration is cleared, while the bar
                // and speed range keep the values of the previous file.
                lblName.Text = Path.GetFileName(path);
                lblDuration.Text = "";
                return false;
            }
            // The device takes a volume once an item is loaded.
            player.Volume = (float)numVolum.Value / 100;
            WaveFormat format = player.MediaInfo;
            lblName.Text = Path.GetFileName(path);
            lblDuration.Text = item.Duration.ToString(@"hh\:mm\:ss");
            lblFrequency.Text = format.SamplesPerSecond + " Hz";
            // ByteRate is bytes per second, and multiplying by 8 bits then dividing by 1000 equals
            // dividing by 125; 176400 B/s, for example, shows as 1411 kbps.
            lblAverage.Text = format.ByteRate / 125 + " kbps";
            lblBitsPerSample.Text = format.BitsPerSample + " bit";
            lblChannelCount.Text = format.Channels > 1 ? "\u00B3\u00B3" : "\u00B3";
            cpbPlaying.MinValue = 0;
            // The bar works in milliseconds, the same unit ShowPosition and the seek handler use.
            cpbPlaying.MaxValue = (uint)item.Duration.TotalMilliseconds;
            cpbPlaying.Value = 0;
            // Speeds are shown as percentages: a player range of 0.5 to 2.0 becomes 50 to 200, and
            // the box is reset to 100, a speed of 1.
            trkBar.Minimum = (int)(player.MinSpeed * 100);
            trkBar.Maximum = (int)(player.MaxSpeed * 100);
            numericUpDown1.Minimum = trkBar.Minimum;
            numericUpDown1.Maximum = trkBar.Maximum;
            numericUpDown1.Value = 100;
            ShowPosition();
            ShowStatus();
            return true;
        }

        public void Play()
        {
            if (player != null && player.HasMediaLoaded)
                player.Play();
        }

        public void Pause()
        {
            if (player != null && player.HasMediaLoaded)
                player.Pause();
        }

        public new void Stop()
        {
            if (player != null)
                player.Stop(true);
        }

        private void ShowStatus()
        {
            // Without a player, the controls show the Stopped state.
            AudioUnitStatus status = player == null ? AudioUnitStatus.Stopped : player.Status;
            lblPlay.Visible = status != AudioUnitStatus.Playing;
            lblPause.Visible = status == AudioUnitStatus.Playing;
            positionTimer.Enabled = status == AudioUnitStatus.Playing;
            ShowPosition();
        }

        private void ShowPosition()
        {
            if (player == null || !player.HasMediaLoaded)
                return;
            TimeSpan elapsed = player.GetPositionDuration();
            TimeSpan total = TimeSpan.FromMilliseconds(cpbPlaying.MaxValue);
            // Value clamps the position into the bar's range; the remaining time is the loaded
            // duration minus the elapsed time.
            cpbPlaying.Value = (uint)elapsed.TotalMilliseconds;
            tmvElapsed.Duration = elapsed;
            tmvRemaining.Duration = total - elapsed;
        }

        private void cpbPlaying_ValueChangeRequested(object sender, ValueChangeRequestedEventArgs e)
        {
            if (player != null && player.HasMediaLoaded)
                player.Seek(TimeSpan.FromMilliseconds(e.RequestedValue));
            // The bar is moved even when nothing is loaded, so it follows the click at once;
            // ShowPosition later replaces this with the player's own position.
            cpbPlaying.Value = e.RequestedValue;
        }

        private void ClosePlayer()
        {
            if (player == null)
                return;
            // The meters are uninitialized before the player that feeds them is disposed, and the
            // field is cleared so the next Open creates a new player.
            player.Stop(false);
            meterLeft.UnInitialize();
            meterRight.UnInitialize();
            player.Dispose();
            player = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                positionTimer.Dispose();
                ClosePlayer();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and wires the controls in code. The labels call Play, Pause and Stop, the bar
        /// reports clicks as requests, and each slider and box copy their value to the other; the
        /// copying ends after one round because ValueChanged fires only on an actual change. Volume
        /// and speed reach the player only from the numeric boxes, and speed only when a file is
        /// loaded and the player's speed range is more than one value.
        /// </summary>
        private void InitializeComponent()
        {
            shapedContainer1 = new ShapedContainer { Dock = DockStyle.Fill };
            groupBox1 = new GroupBox();
            lblName = new Label { AutoSize = false };
            lblDuration = new Label { AutoSize = true };
            lblFrequency = new Label();
            lblAverage = new Label();
            lblBitsPerSample = new Label();
            lblChannelCount = new Label { AutoSize = true };
            Font webdings = new Font("Webdings", 12F);
            lblPlay = new Label { Text = "4", Font = webdings, AutoSize = true, Cursor = Cursors.Hand };
            lblPause = new Label { Text = ";", Font = webdings, AutoSize = true, Cursor = Cursors.Hand, Visible = false };
            lblStop = new Label { Text = "<", Font = webdings, AutoSize = true, Cursor = Cursors.Hand };
            label1 = new Label { Text = "%", AutoSize = true };
            label2 = new Label { Text = "%", AutoSize = true };
            label3 = new Label { AutoSize = true };
            label4 = new Label { AutoSize = true };
            trkBar = new TrackBar { Minimum = 100, Maximum = 100, Value = 100 };
            trkBarVolume = new TrackBar { Minimum = 0, Maximum = 100, Value = 100 };
            numericUpDown1 = new NumericUpDown { Minimum = 100, Maximum = 100, Value = 100 };
            numVolum = new NumericUpDown { Minimum = 0, Maximum = 100, Value = 100 };
            meterLeft = new Meter();
            meterRight = new Meter();
            cpbPlaying = new ColorProgressBar { UserClickGeneratesRequest = true, AllowUserClick = true };
            tmvElapsed = new TimeViewer();
            tmvRemaining = new TimeViewer();

            groupBox1.Controls.AddRange(new Control[] { lblName, lblDuration, lblFrequency, lblAverage, lblBitsPerSample, lblChannelCount });
            shapedContainer1.Controls.AddRange(new Control[] { groupBox1, lblPlay, lblPause, lblStop, trkBar, numericUpDown1, label1, trkBarVolume, numVolum,
                label2, label3, label4, meterLeft, meterRight, cpbPlaying, tmvElapsed, tmvRemaining });
            Controls.Add(shapedContainer1);

            lblPlay.Click += delegate { Play(); };
            lblPause.Click += delegate { Pause(); };
            lblStop.Click += delegate { Stop(); };
            cpbPlaying.ValueChangeRequested += new EventHandler<ValueChangeRequestedEventArgs>(cpbPlaying_ValueChangeRequested);
            trkBarVolume.ValueChanged += delegate { numVolum.Value = trkBarVolume.Value; };
            numVolum.ValueChanged += delegate
            {
                trkBarVolume.Value = (int)numVolum.Value;
                if (player != null)
                    player.Volume = (float)numVolum.Value / 100;
            };
            trkBar.ValueChanged += delegate { numericUpDown1.Value = Math.Max(numericUpDown1.Minimum, Math.Min(numericUpDown1.Maximum, trkBar.Value)); };
            numericUpDown1.ValueChanged += delegate
            {
                trkBar.Value = Math.Max(trkBar.Minimum, Math.Min(trkBar.Maximum, (int)numericUpDown1.Value));
                if (player != null && player.HasMediaLoaded && player.MaxSpeed > player.MinSpeed)
                    player.Speed = (float)numericUpDown1.Value / 100;
            };
            positionTimer.Tick += delegate { ShowPosition(); };
            Size = new Size(408, 162);
        }
    }
}
