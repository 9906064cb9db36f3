/*
 * Shows one playlist entry as a user control that mirrors a kernel PlayItem and passes user
 * actions to SyncKernel.Kernel. The item constructor subscribes to the item's events and fills the
 * display. Those handlers, some through BeginInvoke, keep labels, timers, progress bars and meters
 * in step with playback, media status and file transfers. The Mode property chooses which sections
 * show and the colour, and resize handlers switch between a wide and a compact layout through
 * UpdateLayoutToConformProperties. Playback-setting edits are read back from the controls and sent
 * to the kernel, except while isUpdatingPlayinfoInternally marks the UI being filled from the
 * item; painting uses paths and brushes rebuilt on every size or back-colour change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using Playout.Kernel;
using System.Reflection;
using Playout.UI.Properties;
using System.Threading;
using System.Text.RegularExpressions;


namespace Playout.UI
{
    public partial class PlayItemUI : UserControl, LanroTia.IPreviewable
    {        
        /// <summary>
        /// Current display role; only meaningful once noMode is false, since the enum default is
        /// never applied until the Mode setter runs.
        /// </summary>
        PlayItemMode mode;
       
        /// <summary>
        /// The kernel item this control mirrors; set only by the item constructor, and nearly every
        /// method dereferences it.
        /// </summary>
        Playout.Kernel.PlayItem item;

        /// <summary>
        /// Painting state built by UpdateBackPaintVariables; PlayListItem_Paint reads the paths and
        /// brushes, so they must exist before the first paint.
        /// </summary>
        LinearGradientBrush brTotal;

        LinearGradientBrush topBrush;
        PathGradientBrush pGBrush;
        GraphicsPath pClient;
        GraphicsPath pBottom;
        GraphicsPath pTop;

        /// <summary>
        /// True while RefreshPlayInfoUI copies item settings into the editable controls, so their
        /// change handlers don't echo those values back to the kernel through UpdateInfo.
        /// </summary>
        bool isUpdatingPlayinfoInternally = false;

        /// <summary>
        /// Set by tblInfoSection_Resize when the info section is narrower than its threshold;
        /// switches UpdateLayoutToConformProperties to the compact, collapsible layout.
        /// </summary>
        bool isUpperSectionInMinimumMode;

        /// <summary>
        /// Background colours picked by AdjustBackColor: corruptColor when media status is not Ok,
        /// otherwise one per mode.
        /// </summary>
        static readonly Color corruptColor = Color.FromArgb(0xff, 0xff, 0xd2, 0xff);
        static readonly Color currentColor = Color.FromArgb(0xff, 0xff, 0xa0, 0xa0);
        static readonly Color inQueueColor = Color.FromArgb(0xff, 0xdc, 0xff, 0xdc);
        static readonly Color nextColor = Color.FromArgb(0xff, 0xff, 0xff, 0xb4);
        static readonly Color playedColor = Color.FromArgb(0xff, 0xdc, 0xdc, 0xdc);                
        /// <summary>
        /// Alternates with currentColor on grpBoxPlayInfo at each timBlink tick while playing.
        /// </summary>
        static readonly Color blinkColor = Color.FromArgb(0xff, 0xff, 0x64, 0x64);

        /// <summary>
        /// Makes the first Mode assignment run fully even when the value equals the field's
        /// default.
        /// </summary>
        bool noMode = true;
        bool readOnlyPlayInfo;
        bool canNavigate;
        /// <summary>
        /// Starts collapsed; it only affects layout while isUpperSectionInMinimumMode is true.
        /// </summary>
        bool isInfoSectionCollapsed = true;
        bool showRedundancyInfo = true;
        bool showSetAsCurrentButton = true;

        /// <summary>
        /// Bevel size in pixels for the painted background; every path point and gradient stop in
        /// UpdateBackPaintVariables is derived from it.
        /// </summary>
        int factor = 10;

        /// <summary>
        /// Matches any Arabic-block character; UpdateNameLabel uses it to choose right-to-left
        /// display for a description.
        /// </summary>
        Regex arabicRecognizerRegx = new Regex(@"[\p{IsArabic}]", RegexOptions.Compiled | RegexOptions.Multiline);

        /// <summary>
        /// Builds only the designer controls and leaves item unset; members that read item need the
        /// item constructor.
        /// </summary>
        public PlayItemUI()
        {
            InitializeComponent();
        }

        public PlayItemUI(PlayItem item)
            : this()
        {
            // Runs before RefreshPlayInfoUI so the toggle boxes already hold their images when
            // SelectedIndex is set from the item's settings.
            FillTogglePictureBoxes();

            this.item = item;
            item.PlaybackStateChanged += new EventHandler<PlayerEventArgs>(item_PlaybackStateChanged);
            item.UpdateUI += new EventHandler<PlayerEventArgs>(item_UpdateUI);
            item.TransactionStarted += new EventHandler<TransactionEventArgs>(item_TransactionStarted);
            item.TransactionEnd += new EventHandler<TransactionEventArgs>(item_TransactionEnd);
            item.FaderStatusChanged += new EventHandler(item_FaderStatusChanged);
            item.IsCorruptChanged += new EventHandler(item_IsCorruptChanged);
            item.SoundInfoChanged += new EventHandler(item_SoundInfoChanged);
            item.RemoteCounterpartUpdated += new EventHandler(item_RemoteCounterpartUpdated);
            item.IndexChanged += new EventHandler(item_IndexChanged);
            item.CurrentPlayCountChanged += new EventHandler(item_CurrentPlayCountChanged);

            // Index is zero-based in the kernel and shown one-based, so index 0 shows as "1".
            lblIndex.Text = (item.Index + 1).ToString();
            picBoxIcon.Image = GetIcon(item.Path);
            UpdateNameLabel();
            UpdateSoundInfoLCD(item.SoundInfo);
            RefreshPlayInfoUI();
            UpdateSoundCorruptnessText();
            CheckRemoteCounterpart();
        }
        #region public properties
        /// <summary>
        /// Applying a mode stops blinking, shows or hides the playing, info and played sections,
        /// recolours, resizes and finally raises ModeChanged; a repeated value is ignored after the
        /// first assignment.
        /// </summary>
        public PlayItemMode Mode
        {
            get { return mode; }
            set
            {
                if (mode == value  && !noMode)
                    return;
                
                mode = value;
                noMode = false;
                // Meters stay disabled unless the Current branch turns them back on.
                rMeter.Enabled = lMeter.Enabled = false;

                // Layout is suspended across all visibility and size changes and resumed once at
                // the end.
                this.SuspendLayout();
                timBlink.Enabled = false;
                btnRemove.Enabled = true;
                if (value != PlayItemMode.Current)
                    SetRestrict(false);// this must be prior to AdjustBackColor
                switch (value)
                {
                    case PlayItemMode.Current:
                        AttachMeters();
                        grpBoxPlayInfo.Visible = true;                        
                        grpPlayed.Visible = false;
                        tblPlayingInfo.Visible = tblControls.Visible = true;
                        // Entering Current resets the position display: bar at 0, elapsed 0,
                        // remaining equal to the full duration, or zero when the sound info is
                        // missing or corrupt.
                        cpbPlaying.Value = 0;
                        if (item.SoundInfo != null && !item.SoundInfo.IsFormatCorrupt)
                            tmvPlayingRemainig.Duration = item.SoundInfo.Duration;
                        else
                            tmvPlayingRemainig.Duration = TimeSpan.Zero;
                        tmvPlayingElapsed.Duration = TimeSpan.Zero;
                        rMeter.Enabled = lMeter.Enabled = true;
                        UpdateReadonlyPlayInfo();
                        UpdateCurrentPlayCountCue();
                        CheckFaderOpenRestrictions();
                        // Syncs buttons and blinking with whatever state the player is already in,
                        // since an item can become current while it is playing or paused.
                        ReflectPlaybackState(item.Player.PlaybackStatus);
                        break;
                    case PlayItemMode.InQueue:
                        grpBoxPlayInfo.Visible = true;                        
                        grpPlayed.Visible = false;
                        tblPlayingInfo.Visible = tblControls.Visible = false;
                        break;
                    case PlayItemMode.Next:
                        grpBoxPlayInfo.Visible = true;                        
                        grpPlayed.Visible = false;
                        tblPlayingInfo.Visible = tblControls.Visible = false;
                        break;
                    case PlayItemMode.Played:
                        // Played items are removable only when the application setting allows it.
                        btnRemove.Enabled = Settings.Default.AllowRemovePlayedItems;                        
                        grpBoxPlayInfo.Visible = false;                        
                        tblPlayingInfo.Visible = tblControls.Visible = false;
                        btnPlayPause.BackgroundImage = Resources.Play;
                        grpPlayed.Visible = true;
                        break;
                }

                AdjustBackColor();
                AdjustHeight();
                ProcessSetAsCurrentButtonVisibility();
                this.ResumeLayout();

                // Raised after ResumeLayout so listeners see the final size and colour.
                if (ModeChanged != null)
                    ModeChanged(this, EventArgs.Empty);
                }
        }

        public Playout.Kernel.PlayItem Item
        {
            get { return item; }
        }

        public bool ReadOnlyPlayInfo
        {
            get { return readOnlyPlayInfo; }
            set
            {
                if (readOnlyPlayInfo == value)
                    return;
                readOnlyPlayInfo = value;
                // Re-evaluates which playback-info panel is visible.
                UpdateLayoutToConformProperties();
            }
        }

        public bool ShowRedundancyInfo
        {
            get { return showRedundancyInfo; }
            set
            {
                if (showRedundancyInfo == value)
                    return;
                showRedundancyInfo = value;
                // Refreshes status text as well as layout, since lblDataStatus is shown only with
                // redundancy info.
                UpdateSoundCorruptnessText();
                UpdateLayoutToConformProperties();
            }
        }

        /// <summary>
        /// Reports collapsed only in compact mode; in the wide layout the section is always shown
        /// expanded, whatever the stored flag.
        /// </summary>
        public bool IsInfoSectionCollapsed
        {
            get { return isInfoSectionCollapsed && isUpperSectionInMinimumMode; }
            set
            {
                if (isInfoSectionCollapsed == value)
                    return;
                isInfoSectionCollapsed = value;
                // The stored flag is always updated, but layout changes only in compact mode; in
                // wide mode the value takes effect on the next switch to compact.
                if (isUpperSectionInMinimumMode)
                    UpdateLayoutToConformProperties();
                button1.Text = isInfoSectionCollapsed ? ">" : "<";
            }
        }
        
        /// <summary>
        /// One format is applied to all five time viewers; the getter reads just one, so they stay
        /// equal only when set through this property.
        /// </summary>
        [DefaultValue(LanroTia.TimeFormats.Millisecond)]
        public LanroTia.TimeFormats TimeFormat
        {
            get { return tmvPlayedElapsed.TimeFormat; }
            set 
            {                
                tmvPlayedElapsed.TimeFormat = tmvPlayedRemaining.TimeFormat = tmvPlayingElapsed.TimeFormat = tmvPlayingRemainig.TimeFormat = tmvTotal.TimeFormat = value;                   
            }
        }

        public bool ShowIcon
        {
            get { return picBoxIcon.Visible; }
            set { picBoxIcon.Visible = value; }
        }

        /// <summary>
        /// No equality check: every set recomputes the activate button's visibility, which also
        /// depends on mode.
        /// </summary>
        public bool ShowSetAsCurrentButton
        {
            get { return showSetAsCurrentButton; }
            set
            {
                showSetAsCurrentButton = value;
                ProcessSetAsCurrentButtonVisibility();
            }
        }

        /// <summary>
        /// Enables seeking and the stop button; seeking also needs the media status to be Ok.
        /// </summary>
        public bool CanNavigate
        {
            get { return canNavigate; }
            set
            {
                if (canNavigate == value)
                    return;
                canNavigate = value;
                cpbPlaying.AllowUserClick = canNavigate && item.MediaStatus == MediaStatus.Ok;
                btnStop.Visible = value;
                // The designer attaches panel1_MouseDown to the bar, so it is removed while
                // navigation is on, letting clicks seek instead of only focusing. The equality
                // check above keeps it from being attached twice: the first set to false is a
                // no-op.
                if (value)
                    cpbPlaying.MouseDown -= panel1_MouseDown;
                else
                    cpbPlaying.MouseDown += panel1_MouseDown;
            }
        }

        public bool CanRemoveItem
        {
            get
            {
                return btnRemove.Visible;
            }
            set
            {
                btnRemove.Visible = value;
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Copies the item's playback settings into the editable controls, the mark-in/out
        /// positions of both progress bars and the read-only icons.
        /// </summary>
        public void RefreshPlayInfoUI()
        {
                // Suppresses the change handlers, which would otherwise send every value straight
                // back through UpdateInfo.
                isUpdatingPlayinfoInternally = true;
                numFreq.Value = item.PlaybackInfo.Frequency;
                tglFaderCloseAction.SelectedIndex = (int)item.PlaybackInfo.FaderCloseBehavior;
                chkContinuous.Checked = item.PlaybackInfo.Continuous;
                // The end mark is clamped to the sound's duration when it is known: MarkOut 200000
                // ms with a 180000 ms duration gives 180000. Without sound info MarkOut is used as
                // is.
                uint starm = (uint)item.PlaybackInfo.MarkIn.TotalMilliseconds,
                    endm = item.SoundInfo == null ? (uint)item.PlaybackInfo.MarkOut.TotalMilliseconds : (uint)Math.Min(item.PlaybackInfo.MarkOut.TotalMilliseconds, item.SoundInfo.Duration.TotalMilliseconds);

                cpbPlaying.SetMark(starm, LanroTia.MarkType.Start);
                cpbPlaying.SetMark(endm, LanroTia.MarkType.End);


                cpbPlayed.SetMark(starm, LanroTia.MarkType.Start);
                cpbPlayed.SetMark(endm, LanroTia.MarkType.End);
                UpdateReadonlyPlayInfo();

                isUpdatingPlayinfoInternally = false;
                UpdateCurrentPlayCountCue();
        }
        #endregion       

        #region private methods
        /// <summary>
        /// Maps a player state onto the stop and play/pause buttons, the blink timer and the
        /// position display. The play/pause Tag is updated with the image so hover handlers load
        /// the matching resource.
        /// </summary>
        private void ReflectPlaybackState(PlaybackStatus status)
        {
            switch (status)
            {
                case PlaybackStatus.Stopped:
                    timBlink.Enabled = false;
                    btnStop.Enabled = false;
                    cpbPlaying.AllowUserClick = canNavigate;
                    // Stopped rewinds the display to the start: elapsed 0 and remaining the full
                    // duration, or zero without sound info.
                    cpbPlaying.Value = 0;
                    tmvPlayingElapsed.Duration = TimeSpan.Zero;
                    tmvPlayingRemainig.Duration = item.SoundInfo == null ? TimeSpan.Zero : item.SoundInfo.Duration;;
                    btnPlayPause.BackgroundImage = Resources.Play;
                    btnPlayPause.Tag = "Play";
                    break;
                case PlaybackStatus.Paused:
                    btnStop.Enabled = true;
                    timBlink.Enabled = false;
                    this.BackColor = currentColor;
                    btnPlayPause.BackgroundImage = Resources.Play;
                    btnPlayPause.Tag = "Play";
                    break;
                case PlaybackStatus.Started:
                    // While the fader is open, stop stays disabled during playback.
                    btnStop.Enabled = !item.Player.IsFaderOpen;
                    timBlink.Enabled = false;
                    this.BackColor = currentColor;
                    btnPlayPause.BackgroundImage = Resources.Pause;
                    btnPlayPause.Tag = "Pause";
                    // Blinking runs only while playing; every other state turns the timer off.
                    timBlink.Enabled = true;
                    break;
            }
        }

        /// <summary>
        /// Prefers the broadcast-wave description as the visible name and moves the file name into
        /// the tooltip; otherwise shows the file name, clears the tooltip and uses left-to-right.
        /// </summary>
        private void UpdateNameLabel()
        {
            string fileName = Path.GetFileName(item.Path);
            if (item.SoundInfo != null && !item.SoundInfo.IsFormatCorrupt && item.SoundInfo.HasBwfInformation && !string.IsNullOrEmpty(item.SoundInfo.BwfInformation.Description))
            {
                lblFileName.Text = item.SoundInfo.BwfInformation.Description;
                // Any single Arabic-script character switches the label to right-to-left.
                lblFileName.RightToLeft = (arabicRecognizerRegx.IsMatch(lblFileName.Text)) ? RightToLeft.Yes : RightToLeft.No;
                toolTip1.SetToolTip(lblFileName, "File: " + fileName);
            }
            else
            {
                lblFileName.Text = fileName;
                toolTip1.SetToolTip(lblFileName, null);
                lblFileName.RightToLeft = RightToLeft.No;
            }
        }

        /// <summary>
        /// Fixed heights: 96 when the playing section is hidden, otherwise 179 if that section is
        /// at most 60 px tall and 211 if taller, e.g. when the progress bar has wrapped to a second
        /// row.
        /// </summary>
        private void AdjustHeight()
        {
            this.Height = (tblPlayingInfo.Visible == true) ? ((tblPlayingInfo.Height <= 60) ? 179 : 211) : 96;
        }

        /// <summary>
        /// Image order must follow the enum values, because SelectedIndex is used as
        /// (int)FaderCloseBehavior both when reading and when writing. Start toggles hold two
        /// images: 0 for start by fader, 1 for continuous.
        /// </summary>
        private void FillTogglePictureBoxes()
        {
            tglFaderCloseAction.Images.Add(
                Resources.SReadonlyPauseOnFader);
            tglFaderCloseAction.Images.Add(
                Resources.SReadonlyJumpNext);
            tglFaderCloseAction.Images.Add(
                Resources.SReadonlyLoop);
            
            tglRightIcon.Images.Add(
                Resources.ReadonlyPauseOnFader);
            tglRightIcon.Images.Add(
                Resources.ReadonlyJumpNext);
            tglRightIcon.Images.Add(
                Resources.ReadonlyLoop);

            tglFaderStop.Images.Add(
                Resources.SReadonlyPauseOnFader);
            tglFaderStop.Images.Add(
                Resources.SReadonlyJumpNext);
            tglFaderStop.Images.Add(
                Resources.SReadonlyLoop);

            tglLeftIcon.Images.Add(
                Resources.ReadonlyPlayOnFaderCommand);
            tglLeftIcon.Images.Add(
                Resources.ReadonlyPlayOnActivate);

            tglFaderStart.Images.Add(
                Resources.SReadonlyPlayOnFaderCommand);
            tglFaderStart.Images.Add(
                Resources.SReadonlyPlayOnActivate);
        }

        /// <summary>
        /// Binds both meter controls to the player's meters; nothing is attached when the left
        /// meter is null.
        /// </summary>
        private void AttachMeters()
        {
            if (item.Player.LeftMeter != null)
            {
                lMeter.Initialize(item.Player.LeftMeter);
                rMeter.Initialize(item.Player.RightMeter);
            }
        }

        /// <summary>
        /// The activate button is hidden for the current item, which is already current.
        /// </summary>
        private void ProcessSetAsCurrentButtonVisibility()
        {
            shpBtnActivate.Visible = showSetAsCurrentButton && mode != PlayItemMode.Current;
        }

        /// <summary>
        /// Chooses which info panels are visible from readOnlyPlayInfo, compact mode, collapsed
        /// state and showRedundancyInfo. Example: compact, collapsed, editable gives the toggle
        /// button, the read-only panel and the sound info, with the editable panel hidden. Compact
        /// and expanded swaps them: editable panel shown, sound info hidden.
        /// </summary>
        private void UpdateLayoutToConformProperties()
        {
            // Child layouts are suspended so the visibility changes reflow once.
            foreach (Control c in tblInfoSection.Controls)
                c.SuspendLayout();
            
            button1.Visible = isUpperSectionInMinimumMode && !readOnlyPlayInfo;
            pnlEditablePlaybackInfo.Visible = !readOnlyPlayInfo && !(isUpperSectionInMinimumMode && isInfoSectionCollapsed);
            pnlReadonlyPlaybackInfo.Visible = readOnlyPlayInfo || (isUpperSectionInMinimumMode && isInfoSectionCollapsed);
            prgBar.Visible = lblDataStatus.Visible = showRedundancyInfo;
            label4.Visible = picBoxRemoteCorrupt.Visible = showRedundancyInfo && (!isUpperSectionInMinimumMode || isInfoSectionCollapsed);
            pnlSoundInfo.Visible = !isUpperSectionInMinimumMode || isInfoSectionCollapsed;
            // 235 px leaves room for the transfer progress bar and status label; 96 px fits only
            // the format labels.
            pnlSoundInfo.Width = (showRedundancyInfo) ? 235 : 96;

            foreach (Control c in tblInfoSection.Controls)
                c.ResumeLayout();
        }

        private void UpdateCurrentPlayCountCue()
        {
        }

        /// <summary>
        /// Shows the black alert icon only when the local media is Ok but the remote copy exists
        /// and is not Ok; every other case shows the gray icon.
        /// </summary>
        private void CheckRemoteCounterpart()
        {
            if (item.RemoteCounterpart != null && item.RemoteCounterpart.MediaStatus != MediaStatus.Ok && item.MediaStatus == MediaStatus.Ok)
                picBoxRemoteCorrupt.Image = Resources.AlertBlack;
            else
                picBoxRemoteCorrupt.Image = Resources.AlertGray;
        }

        /// <summary>
        /// Sets the file-name tooltip and short status text for the item's media status. Loading
        /// and PlayerError change only the tooltip and leave the previous status text in place.
        /// </summary>
        private void UpdateSoundCorruptnessText()
        {            
            switch (item.MediaStatus)
            {
                case MediaStatus.CorruptBitsPerSample:                    
                    toolTip1.SetToolTip(lblFileName, "Invalid bits per sample");
                    lblDataStatus.Text = "Bad Format";
                    break;
                case MediaStatus.FileNotFound:                    
                    toolTip1.SetToolTip(lblFileName, "File Not Found");
                    lblDataStatus.Text = "No File";
                    break;
                case MediaStatus.CorruptFormat:                    
                    toolTip1.SetToolTip(lblFileName, "File Is Corrupt or Invalid");
                    lblDataStatus.Text = "Bad File";
                    break;
                case MediaStatus.Ok:                    
                    // Ok restores the normal name and tooltip through UpdateNameLabel, overwriting
                    // an error tooltip set earlier.
                    UpdateNameLabel();
                    lblDataStatus.Text = "Format OK";
                    break;
                case MediaStatus.NetworkShareMode:                    
                    toolTip1.SetToolTip(lblFileName, "Over Network not allowed.");
                    lblDataStatus.Text = "No File";
                    break;
                case MediaStatus.Loading:
                    toolTip1.SetToolTip(lblFileName, "Recieving media");
                    break;
                case MediaStatus.CorruptSampleRate:                    
                    toolTip1.SetToolTip(lblFileName, "Sample rate not allowed.");
                    lblDataStatus.Text = "Bad Format";
                    break;
                case MediaStatus.PlayerError:                    
                    toolTip1.SetToolTip(lblFileName, "Player Error");
                    break;
                case MediaStatus.FileNotFoundOnNetwork:                    
                    toolTip1.SetToolTip(lblFileName, "File not found on network.");
                    lblDataStatus.Text = "No File";
                    break;
                case MediaStatus.IncompleteData:
                    toolTip1.SetToolTip(lblFileName, "File length is less than duration. Incomplete file");
                    lblDataStatus.Text = "Incomplete";
                    break;
            }         
        }

        /// <summary>
        /// Fills the format labels and gives both progress bars a maximum equal to the duration in
        /// milliseconds, which matches the millisecond values written by UpdateUI.
        /// </summary>
        private void UpdateSoundInfoLCD(DaldaRa.WaveInfo soundInf)
        {
            if (soundInf != null)
            {
                cpbPlayed.MaxValue = cpbPlaying.MaxValue = (uint)soundInf.Duration.TotalMilliseconds;
                tmvTotal.Duration = soundInf.Duration;
                // Zero values show dashes instead of a number; a sample rate of 44100 shows as
                // "44.1 KHZ".
                if (soundInf.BitsPerSample == 0)
                    lblBitPerSample.Text = "-- BIT";
                else
                    lblBitPerSample.Text = soundInf.BitsPerSample + " BIT";

                if (soundInf.SamplesPerSecond == 0)
                    lblSampleRate.Text = "--- KHZ";
                else
                    lblSampleRate.Text = ((float)soundInf.SamplesPerSecond / 1000).ToString() + " KHZ";
                // A corrupt format shows dashes; otherwise one marker string is used for mono and
                // another for every other channel layout.
                if (soundInf.IsFormatCorrupt)
                    lblChannelCount.Text = "--";
                else
                {
                    if (soundInf.Channels == DaldaRa.Channels.Mono)
                        lblChannelCount.Text = "X";
                    else
                        lblChannelCount.Text = "WX";
                }
            }
            else
            {
                tmvTotal.Duration = TimeSpan.Zero;
                lblBitPerSample.Text = "-- BIT";
                lblSampleRate.Text = "--- KHZ";
                lblChannelCount.Text = "--";
            }
        }

        /// <summary>
        /// Fraction of Total, used as a gradient stop: 2 px of a 400 px maximum gives 0.005.
        /// </summary>
        private float PixelToPercent(int pixel, int Total)
        {
            return (float)pixel / (float)Total;
        }

        /// <summary>
        /// Rebuilds the painting paths and brushes for the current size and back colour. pc1
        /// outlines a factor-wide band along the left and bottom edges; pc2 a thin strip along the
        /// top edge.
        /// </summary>
        private void UpdateBackPaintVariables()
        {
            Color c = this.BackColor;
            Point[] pc1 = new Point[] {new Point(0,0), new Point(factor,factor), 
                new Point(factor,this.Size.Height-factor), new Point(this.Size.Width-factor,
                    this.Size.Height-factor), new Point(this.Size.Width,this.Size.Height), new Point(0,this.Size.Height)};
            // With factor 10 the strip runs from (5,0) to (width-5,0) and down to y = 7, since
            // 3*10/4 is 7 in integer division.
            Point[] pc2 = new Point[] { new Point(factor / 2, 0), new Point(this.Size.Width - factor / 2, 0), new Point(this.Size.Width - 3 * factor / 4, 3 * factor / 4), new Point(factor, 3 * factor / 4) };

            int max = Math.Max(this.Size.Width, this.Size.Height);

            Color[] Colors = new Color[] {Color.Transparent,Color.Transparent,c,c};
            pClient = new GraphicsPath();
            pClient.AddRectangle(new Rectangle(new Point(0, 0), this.Size));
            pClient.CloseFigure();
            pBottom = new GraphicsPath();
            pBottom.AddPolygon(pc1);
            pTop = new GraphicsPath();
            pTop.AddPolygon(pc2);
            // Stops at 0, 2/max, 12/max and 1. A 400x96 control gives 0, 0.005, 0.03, 1:
            // transparent at the outline, fading into the back colour within about 12 px, then
            // solid toward the centre.
            float[] f = new float[] { 0f, PixelToPercent(factor / 5, max),PixelToPercent(6*factor/5,max), 1f };
            pGBrush = new PathGradientBrush(pClient);

            // The centre is placed max/2 above the bottom edge, e.g. (200, -104) for 400x96.
            pGBrush.CenterPoint = new Point(max / 2, this.Size.Height - max / 2);
            
            ColorBlend cb = new ColorBlend();
            cb.Positions = f; cb.Colors = Colors;
            pGBrush.InterpolationColors = cb;

            // Vertical fade over 3 px, from transparent to translucent white, repeated with
            // flipping across the width.
            topBrush = new LinearGradientBrush(pc2[0], new Point(factor / 2, 3 * factor / 8), Color.Transparent, Color.FromArgb(100, Color.White));
            topBrush.WrapMode = WrapMode.TileFlipX;
            brTotal = new LinearGradientBrush(this.ClientRectangle, Color.FromArgb(100, Color.White), Color.Transparent, 45);
        }

        /// <summary>
        /// Builds a playback-settings object from the current controls and marks and sends it to
        /// the kernel for this player and item index. The fader toggle index is cast straight to
        /// the enum.
        /// </summary>
        private void UpdateInfo()
        {
            SoundPlaybackInfo info = new SoundPlaybackInfo(
                    (FaderCloseBehavior)tglFaderCloseAction.SelectedIndex, chkContinuous.Checked,
                        (int)numFreq.Value, TimeSpan.FromMilliseconds(cpbPlaying.GetMarkPos(LanroTia.MarkType.Start)),
                            TimeSpan.FromMilliseconds(cpbPlaying.GetMarkPos(LanroTia.MarkType.End)));
            SyncKernel.Kernel.UpdatePlayInfo(item.Player.Index, item.Index, info);
        }

        /// <summary>
        /// Toggles on the player's current state: pause while playing, otherwise play.
        /// </summary>
        private void PausePlay()
        {
            if (item.Player.IsPlaying)
                SyncKernel.Kernel.Pause(item.Player.Index);
            else
                SyncKernel.Kernel.Play(item.Player.Index);
        }

        /// <summary>
        /// Looks up a bitmap resource by name; the hover handlers build names from button tags, so
        /// every tag value needs both a plain and an "H" resource.
        /// </summary>
        private Image GetImageResource(string name)
        {
            object obj = Resources.ResourceManager.GetObject(name, Resources.Culture);
            return (Bitmap)obj;
        }

        /// <summary>
        /// Applies or lifts the fader-open restrictions from the player's current fader state.
        /// </summary>
        private void CheckFaderOpenRestrictions()
        {
            SetRestrict(item.Player.IsFaderOpen);
        }

        /// <summary>
        /// Fader open disables next, previous, remove, stop and seeking, and keeps play/pause only
        /// when the setting allows pausing with the fader open. Lifting re-enables all of them and
        /// restores seeking to the CanNavigate value.
        /// </summary>
        private void SetRestrict(bool value)
        {
            if (value)
            {
                btnNext.Enabled = btnPrevious.Enabled = false;
                btnRemove.Enabled = false;
                cpbPlaying.AllowUserClick = false;
                btnStop.Enabled = false;
                btnPlayPause.Enabled = Settings.Default.AllowPauseWhenFaderOpen;
            }
            else
            {
                btnNext.Enabled = btnPrevious.Enabled = true;
                btnRemove.Enabled = true;
                btnStop.Enabled = btnPlayPause.Enabled = true;
                cpbPlaying.AllowUserClick = canNavigate;
            }
        }

        /// <summary>
        /// Corrupt media overrides the mode colour except in the designer. The info group copies
        /// the final colour, which also clears any blink colour.
        /// </summary>
        private void AdjustBackColor()
        {
            if (!DesignMode && item.MediaStatus != MediaStatus.Ok)
                BackColor = corruptColor;            
            else
            {
                switch (mode)
                {
                    case PlayItemMode.Current:
                        BackColor = currentColor;
                        break;
                    case PlayItemMode.InQueue:
                        BackColor = inQueueColor;
                        break;
                    case PlayItemMode.Next:
                        BackColor = nextColor;
                        break;
                    case PlayItemMode.Played:
                        BackColor = playedColor;
                        break;
                }
            }
            shapedContainer6.BackColor = Color.FromArgb(100, Color.White);
            grpBoxPlayInfo.BackColor = this.BackColor;

        }
        #endregion        
      
        #region Transaction

        /// <summary>
        /// Subscribes to transfer progress and posts the direction text to the UI thread, passing
        /// the monitor as the delegate's argument.
        /// </summary>
        void TransactionStarted(FileCopyProgressMonitor mon)
        {
            mon.ProgressChanged += new EventHandler(Monitor_ProgressChanged);
            
            this.BeginInvoke(new ParameterizedThreadStart(monitor =>
            {
                FileCopyProgressMonitor monit = (FileCopyProgressMonitor)monitor;
                if (monit.TransactionType == TransactionType.Receive)
                    lblDataStatus.Text = "Recieving...";
                else
                    lblDataStatus.Text = "Sending...";                
            }), mon);
        }

        /// <summary>
        /// Updates the read-only speed label and icons from the item's stored settings, not from
        /// the editable controls.
        /// </summary>
        void UpdateReadonlyPlayInfo()
        {

            // Frequency is an offset from 100 percent: -5 shows "Speed95%", 5 shows "Speed105%".
            lblPlaySpeed.Text = string.Format("Speed{0}%", item.PlaybackInfo.Frequency + 100);
            // Continuous selects image 1, otherwise image 0, in the same order
            // FillTogglePictureBoxes added them.
            tglLeftIcon.SelectedIndex = tglFaderStart.SelectedIndex = item.PlaybackInfo.Continuous ? 1 : 0;
                tglRightIcon.SelectedIndex = tglFaderStop.SelectedIndex = (int)item.PlaybackInfo.FaderCloseBehavior;
        }

        /// <summary>
        /// Drives both the played and playing views from one position. With a 3:00 duration and
        /// 1:00 elapsed, remaining shows 2:00 and both bars get 60000 ms. Nothing changes without
        /// sound info.
        /// </summary>
        void UpdateUI(PlayerEventArgs e)
        {
            if (item.SoundInfo != null)
            {
                tmvPlayedElapsed.Duration = tmvPlayingElapsed.Duration = e.Elapsed;
                tmvPlayedRemaining.Duration = tmvPlayingRemainig.Duration = item.SoundInfo.Duration.Subtract(e.Elapsed);
                cpbPlayed.Value = cpbPlaying.Value = (uint)e.Elapsed.TotalMilliseconds;
            }
        }

        /// <summary>
        /// Uses the first bumper of the current user whose media path equals the item path,
        /// ignoring case; otherwise the default sound icon.
        /// </summary>
        private static Image GetIcon(string path)
        {            
            foreach (Bumper b in SyncKernel.Kernel.CurrentUser.Bumpers)
                if (string.Compare(b.MediaPath, path, true) == 0)
                    return b.Image;
            return Resources.DefaultSoundIcon;
        }

        #endregion
        #region PlayItem events

        /// <summary>
        /// After reflecting the new state, swaps in the hover variant of the play/pause image when
        /// the pointer is over that button, so the image matches the state without a mouse move.
        /// Any exception is caught and ignored.
        /// </summary>
        void item_PlaybackStateChanged(object sender, PlayerEventArgs e)
        {
            try
            {   
                ReflectPlaybackState(e.State);
                Point pt = Control.MousePosition;
                if (e.State == PlaybackStatus.Started)
                {
                    if (btnPlayPause.ClientRectangle.Contains(btnPlayPause.PointToClient(pt)))
                        btnPlayPause.BackgroundImage = Resources.PauseH;
                }
                else
                {
                    // Any state other than Started resets the info group to the current colour,
                    // ending a blink cycle that may have left it highlighted.
                    grpBoxPlayInfo.BackColor = currentColor;
                    if (btnPlayPause.ClientRectangle.Contains(btnPlayPause.PointToClient(pt)))
                        btnPlayPause.BackgroundImage = Resources.PlayH;
                }
            }
            catch {
            }
        }

        /// <summary>
        /// A new play count resets the position display to the start and stops blinking.
        /// </summary>
        void item_CurrentPlayCountChanged(object sender, EventArgs e)
        {
            cpbPlaying.Value = 0;
            tmvPlayingElapsed.Duration = TimeSpan.Zero;
            tmvPlayingRemainig.Duration = item.SoundInfo == null ? TimeSpan.Zero : item.SoundInfo.Duration;
            timBlink.Enabled = false;
            grpBoxPlayInfo.BackColor = currentColor;
            UpdateCurrentPlayCountCue();
        }

        void item_IndexChanged(object sender, EventArgs e)
        {
            // These handlers marshal their work with BeginInvoke before touching controls.
            this.BeginInvoke(new MethodInvoker(() => { lblIndex.Text = (item.Index + 1).ToString(); }));
        }

        void item_RemoteCounterpartUpdated(object sender, EventArgs e)
        {
            this.BeginInvoke(new MethodInvoker(() => { this.CheckRemoteCounterpart(); }));
        }

        void item_SoundInfoChanged(object sender, EventArgs e)
        {
            this.BeginInvoke(new MethodInvoker(() =>
            {
                UpdateSoundInfoLCD(item.SoundInfo);
                UpdateSoundCorruptnessText();
            }));
        }

        void item_IsCorruptChanged(object sender, EventArgs e)
        {
            this.BeginInvoke(new MethodInvoker(() =>
            {
                AdjustBackColor();
                UpdateSoundCorruptnessText();
                UpdateCurrentPlayCountCue();
                // Seeking stays allowed only while navigation is on and the media is Ok.
                cpbPlaying.AllowUserClick = canNavigate && item.MediaStatus == MediaStatus.Ok;
            }));
        }

        void item_TransactionStarted(object sender, TransactionEventArgs e)
        {
            FileCopyProgressMonitor monitor = e.Monitor;
            TransactionStarted(monitor);
        }

        /// <summary>
        /// Unsubscribes progress updates and clears the bar; only after a send is the status text
        /// recomputed from the media status.
        /// </summary>
        void item_TransactionEnd(object sender, TransactionEventArgs e)
        {
            FileCopyProgressMonitor mon = e.Monitor;
            this.BeginInvoke(new MethodInvoker(() =>
            {
                mon.ProgressChanged -= new EventHandler(Monitor_ProgressChanged);
                prgBar.Value = 0;
                if (mon.TransactionType == TransactionType.Send)
                    UpdateSoundCorruptnessText();
            }));
        }

        void item_UpdateUI(object sender, PlayerEventArgs e)
        {
            UpdateUI(e);
        }

        void item_FaderStatusChanged(object sender, EventArgs e)
        {
            CheckFaderOpenRestrictions();
        }


        #endregion

        #region File Transfer Events

        /// <summary>
        /// Progress as a whole percentage: 512 of 2048 gives 25. Reports that arrive after
        /// completion are ignored.
        /// </summary>
        void Monitor_ProgressChanged(object sender, EventArgs e)
        {
            FileCopyProgressMonitor monitor = (FileCopyProgressMonitor)sender;
            if (monitor.IsTransactionCompleted)
                return;
            prgBar.Value = (int)(monitor.CurrentProgress * 100 / monitor.TotalLength);
        }

        #endregion             

        /// <summary>
        /// Interval is 900 ms, so the group alternates colour about once a second while playing.
        /// </summary>
        private void timBlink_Tick(object sender, EventArgs e)
        {
            grpBoxPlayInfo.BackColor = grpBoxPlayInfo.BackColor == currentColor ? blinkColor : currentColor;
        }

        /// <summary>
        /// Painting order matters: solid back colour, a 70-alpha dark band on the left and bottom
        /// edges, the path gradient that fades back to the solid colour inward, then a highlight
        /// strip shifted down by factor/10 px (1 px).
        /// </summary>
        private void PlayListItem_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SetClip(e.ClipRectangle);
            g.FillPath(new SolidBrush(this.BackColor), pClient);

            g.FillPath(new SolidBrush(Color.FromArgb(70, Color.Black)), pBottom);
            g.FillPath(pGBrush, pClient);
            g.TranslateTransform(0, (float)(factor / 10));
            g.FillPath(topBrush, pTop);
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (chkContinuous.Checked)
                chkContinuous.ForeColor = Color.Red;
            else
                chkContinuous.ForeColor = Color.Black;
        }

        /// <summary>
        /// Paths depend on the size, so they are rebuilt and the control repainted on every resize.
        /// </summary>
        private void PlayListItem_SizeChanged(object sender, EventArgs e)
        {
            UpdateBackPaintVariables();
            this.Invalidate();
        }

        /// <summary>
        /// Enables custom double-buffered painting and builds the paint state before the first
        /// paint. Outside the designer it also picks up a transfer already running for the item,
        /// which would otherwise show no progress.
        /// </summary>
        private void PlayListItem_Load(object sender, EventArgs e)
        {
            SetStyle(ControlStyles.ContainerControl | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            UpdateBackPaintVariables();
            UpdateLayoutToConformProperties();

            if (DesignMode)
                return;

            FileCopyProgressMonitor monitor = item.IsInTransaction();
            if (monitor != null)
                TransactionStarted(monitor);
        }

        /// <summary>
        /// The gradient colours come from BackColor, so brushes are rebuilt whenever it changes.
        /// </summary>
        private void PlayItemUI_BackColorChanged(object sender, EventArgs e)
        {
            UpdateBackPaintVariables();
            this.Invalidate();
        }

        #region panel events
        /// <summary>
        /// Child controls wired here move focus to panel1 and raise this control's own MouseDown,
        /// so a click anywhere in the item counts as a click on it.
        /// </summary>
        private void panel1_MouseDown(object sender, MouseEventArgs e)
        {
            this.ActiveControl = panel1;
            base.OnMouseDown(e);
        }
        #endregion
        #region control events
        private void btnPlayPause_Click(object sender, EventArgs e)
        {
            PausePlay();
        }

        /// <summary>
        /// Updates the buttons and bar immediately after asking the kernel to stop, without waiting
        /// for the state event.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            SyncKernel.Kernel.Stop(item.Player.Index);
            btnPlayPause.BackgroundImage = Resources.Play;
            cpbPlaying.Value = 0;
            btnStop.Enabled = false;
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // Handed to Main.QueueWorkItem instead of calling the kernel directly.
            Main.QueueWorkItem(new MethodInvoker(() => SyncKernel.Kernel.Next(item.Player.Index)));
        }

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            Main.QueueWorkItem(new MethodInvoker(() => SyncKernel.Kernel.Previous(item.Player.Index)));
        }

        /// <summary>
        /// Asks for confirmation, with a warning-style text for the next item and a question-style
        /// text otherwise, then removes exactly one item at this index.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (Mode == PlayItemMode.Next)
            {
                if (Galrovel.Common.Dialogs.Dialog.Show(this, MultiLang.ml.ml_string(169, "شما اقدام به حذف آيتم بعدي بخش نموده ايد.\r\n آيا از حذف آيتم بعدي بخش اطمينان داريد؟"), MultiLang.ml.ml_string(83, "حذف"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    return; ;
            }
            else
            {
                if (Galrovel.Common.Dialogs.Dialog.Show(this, MultiLang.ml.ml_string(170, "آيا از حذف آيتم انتخاب شده اطمينان داريد؟"), MultiLang.ml.ml_string(83, "حذف"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return; ;
            }
            
            SyncKernel.Kernel.RemovePlayItems(item.Player.Index, item.Index, 1);
        }

        private void num_ValueChanged(object sender, EventArgs e)
        {
            // Settings pushed from RefreshPlayInfoUI are not sent back; user edits refresh the
            // read-only view and go to the kernel.
            if (isUpdatingPlayinfoInternally)
                return;
            UpdateReadonlyPlayInfo();
            UpdateInfo();
        }

        private void chkContinuous_CheckedChanged(object sender, EventArgs e)
        {
            if (isUpdatingPlayinfoInternally)
                return;
            UpdateReadonlyPlayInfo();
            UpdateInfo();
        }

        /// <summary>
        /// Shared hover handler for the image buttons: Tag names the resource, with "H" appended
        /// for the hovered image, e.g. "Play" becomes "PlayH".
        /// </summary>
        private void btnRemove_MouseEnter(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            btn.BackgroundImage = GetImageResource(btn.Tag.ToString() + "H");
        }

        private void btnRemove_MouseLeave(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            btn.BackgroundImage = GetImageResource(btn.Tag.ToString());
        }

        #region Preview

        /// <summary>
        /// ModeChanged is raised at the end of the Mode setter; the preview events implement the
        /// preview interface.
        /// </summary>
        public event EventHandler ModeChanged;
        public event EventHandler<LanroTia.PreviewRequestedEventArgs> PreviewRequested;
        public event EventHandler DetachedFromPreview;

        /// <summary>
        /// Items without sound info can't be previewed. Setting Tag to "PreviewActive" makes hover
        /// use the active images and makes IsActiveInPreview true.
        /// </summary>
        private void btnPreview_Click(object sender, EventArgs e)
        {
            if (item.SoundInfo == null)
                return;

            if (PreviewRequested != null)
                PreviewRequested(this, new LanroTia.PreviewRequestedEventArgs(item.Path));
            this.btnPreview.BackgroundImage = Resources.PreviewActiveH;
            this.btnPreview.Tag = "PreviewActive";
            
        }

        /// <summary>
        /// Returns the preview button to its idle tag and image and notifies listeners.
        /// </summary>
        public void DetachFromPreview()
        {
            this.btnPreview.Tag = "Preview";
            this.btnPreview.BackgroundImage = Resources.Preview;
            if (DetachedFromPreview != null)
                DetachedFromPreview(this, EventArgs.Empty);
        }

        public string GetMediaURI()
        {
            return item.Path;
        }
        
        /// <summary>
        /// Active means any tag other than the idle "Preview".
        /// </summary>
        public bool IsActiveInPreview
        {
            get { return ((string)this.btnPreview.Tag != "Preview"); }
        }

        #endregion

        #endregion

        /// <summary>
        /// When less than 300 px remains between the two time displays, moves the progress bar to
        /// row 1 spanning all three columns; at 300 px or more it goes back to column 1 of row 0.
        /// Example: width 500 with two 107 px displays leaves 286, so the bar wraps. The column
        /// checks keep each move from repeating on every resize.
        /// </summary>
        private void tblPlayingInfo_Resize(object sender, EventArgs e)
        {
            if ((tblPlayingInfo.Width - (shpPlayingElapsed.Width + shpPlayingRemaining.Width)) < 300 && tblPlayingInfo.GetColumn(pnlProgressbarContainer) == 1)
            {
                tblPlayingInfo.SetRow(pnlProgressbarContainer, 1);
                tblPlayingInfo.SetColumn(pnlProgressbarContainer, 0);
                tblPlayingInfo.SetColumnSpan(pnlProgressbarContainer, 3);
            }

            if ((tblPlayingInfo.Width - (shpPlayingElapsed.Width + shpPlayingRemaining.Width)) >= 300 && tblPlayingInfo.GetColumn(pnlProgressbarContainer) == 0)
            {
                tblPlayingInfo.SetColumnSpan(pnlProgressbarContainer, 1);
                tblPlayingInfo.SetColumn(pnlProgressbarContainer, 1);
                tblPlayingInfo.SetRow(pnlProgressbarContainer, 0);
            }
        }

        /// <summary>
        /// Compact mode starts below 610 px with redundancy info, or below 439 px without. Layout
        /// is recomputed only when the width crosses that threshold, e.g. going from 650 to 500
        /// with redundancy shown.
        /// </summary>
        private void tblInfoSection_Resize(object sender, EventArgs e)
        {
            if (isUpperSectionInMinimumMode != (tblInfoSection.Width < (showRedundancyInfo ? 610 : 439)))
            {
                isUpperSectionInMinimumMode = !isUpperSectionInMinimumMode;
                UpdateLayoutToConformProperties();
            }
        }

        /// <summary>
        /// Height depends on this section's visibility, so it is recalculated whenever the section
        /// is shown or hidden.
        /// </summary>
        private void tblPlayingInfo_VisibleChanged(object sender, EventArgs e)
        {
            AdjustHeight();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            IsInfoSectionCollapsed = !isInfoSectionCollapsed;
        }

        /// <summary>
        /// The activate button refuses while the fader is open and shows a localized message;
        /// otherwise it queues making this index current.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (item.Player.IsFaderOpen)
            {
                Galrovel.Common.Dialogs.Dialog.Show(this, MultiLang.ml.ml_string(171, "لطفاً ابتدا فيدر را ببنديد."), String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            Main.QueueWorkItem(new MethodInvoker(() => SyncKernel.Kernel.SetIndexAsCurrent(item.Player.Index, item.Index)));
        }

        private void cpbPlaying_ValueChangeRequested(object sender, LanroTia.ValueChangeRequestedEventArgs e)
        {
            // Seek requests from the bar are ignored without valid sound info; the requested value
            // is sent as it stands.
            if (item.SoundInfo != null && !item.SoundInfo.IsFormatCorrupt)
                SyncKernel.Kernel.Seek(item.Player.Index, e.RequestedValue);
        }

        /// <summary>
        /// Darkens the activate button's frame on hover; leaving restores the designer colour.
        /// </summary>
        private void btnActivate_MouseEnter(object sender, EventArgs e)
        {
            shpBtnActivate.BackColor = Color.FromArgb(255, 128, 128);
        }

        private void btnActivate_MouseLeave(object sender, EventArgs e)
        {
            shpBtnActivate.BackColor = Color.FromArgb(255, 192, 192);
        }

        /// <summary>
        /// Same guard as the other editors: only user changes to the fader-close toggle are sent to
        /// the kernel.
        /// </summary>
        private void tglFaderCloseAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isUpdatingPlayinfoInternally)
                return;
            UpdateReadonlyPlayInfo();
            UpdateInfo();
        }
    }
}
