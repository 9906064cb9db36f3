/*
 * Wraps one media path on a channel and keeps its status in step with a local player and, when the
 * kernel runs paired, with a twin item on the remote system. Construction reads the file's wave
 * header, subscribes to file-system transactions and kernel mode changes, then derives a
 * MediaStatus. When a remote counterpart is set, the statuses of both sides decide whether the
 * file is copied to or from the remote system. SetPlayer must come before AttachToPlayer, which
 * subscribes to the assigned player's events, and DetachFromPlayer undoes those subscriptions
 * under the lock that TimerTick also holds. Player and transfer-monitor events are raised again as
 * this item's own events.
 */
using System;
using System.Linq;
using DaldaRa;
using System.Threading;
using System.IO;

namespace Playout.Kernel
{
    /// <summary>
    /// An instance of this class represents a media on a channel in a sequence.
    /// </summary>
    [Serializable]
   public class PlayItem:IDisposable
    {
        #region instance fields

        /// <summary>
        /// The setter pushes Continuous and fader-close changes into the APL item, when one is set.
        /// </summary>
        private SoundPlaybackInfo playbackInfo;
        /// <summary>
        /// Holds the wave header read from path. It stays null until a successful open, and
        /// DeduceLocalMediaStatus treats null as missing or unreachable media.
        /// </summary>
        private WaveInfo soundInfo;
        /// <summary>
        /// Written through the MediaStatus property so that changes raise IsCorruptChanged.
        /// CheckForCorruptness and Monitor_ProgressChanged read the field directly to compare
        /// before and after.
        /// </summary>
        private MediaStatus mediaStatus;
        private int index;
        /// <summary>
        /// The runtime links to players, the APL item and the transfer monitor are marked
        /// NonSerialized, so a deserialized copy has them null while path, infos, status and
        /// counterpart are kept.
        /// </summary>
        [NonSerialized]
        private Player player;

        [NonSerialized]
        private DaldaRa.Player underlyingPlayer;

        [NonSerialized]
        private AplItem correspondingAplItem;
        [NonSerialized]
        private DaldaRa.PlayItem underlyingPlayItem;
        /// <summary>
        /// The twin item on the other system. Set through RemoteCounterpart, it makes this item's
        /// isOriginator the inverse of its own.
        /// </summary>
        private PlayItem remoteCounterpart;

        private string path;
        private bool isOriginator;

        private bool isDisposed = false;

        [NonSerialized]
        private FileCopyProgressMonitor inTransactionMonitor;

        private int currentPlayCount;

        /// <summary>
        /// Shared by DetachFromPlayer and TimerTick, so that a tick never reads underlyingPlayer
        /// while a detach is clearing it.
        /// </summary>
        private object lockForDetach = new object();
        #endregion

        #region ctor

        internal PlayItem(string path, SoundPlaybackInfo info)
            : this(path, info, null)
        {
        }

        internal PlayItem(string path, SoundPlaybackInfo info, PlayItem remoteCounterpart)
        {
            this.path = path;
            this.playbackInfo = info;
            this.remoteCounterpart = remoteCounterpart;

            // An item with no counterpart is its own originator. One built against a counterpart
            // takes the opposite role: a counterpart with IsOriginator true gives false here.
            isOriginator = remoteCounterpart == null || !remoteCounterpart.IsOriginator;
            // The header must be read before CheckForCorruptness at the end, which derives the
            // status from soundInfo.
            UpdatePlayItemForFileChanged();

            // These two subscriptions stay until Dispose removes them.
            SyncKernel.FileSystem.FileTransaction += FileSystem_FileTransaction;
            SyncKernel.Kernel.CurrentModeChanged += Kernel_CurrentModeChanged;
            
            CheckForCorruptness();
        }

        #endregion

        #region properties

        public DaldaRa.PlayItem UnderlyingPlayItem
        {
            get { return this.underlyingPlayItem; }
        }

        public AplItem CorrespondingAplItem
        {
            get { return correspondingAplItem; }
            set { correspondingAplItem = value; }
        }

        public Player Player
        {
            get { return this.player; }
        }

        /// <summary>
        /// Gets or sets the current reapeat count of this media.
        /// </summary>
        /// <remarks>The value of -1 indicates an infinite loop.</remarks>
        public int CurrentPlayCount
        {
            get { return this.currentPlayCount; }
            internal set
            {
                // Equal values return early, so listeners hear only real changes.
                if (this.currentPlayCount == value)
                {
                    return;
                }
                this.currentPlayCount = value;

                if(this.CurrentPlayCountChanged!=null)
                {
                    CurrentPlayCountChanged.Invoke(this, EventArgs.Empty);
                }
            }
        }
        
        /// <summary>
        ///Gets a value indicating whether this instance is already disposed.
        /// </summary>
        public bool IsDisposed
        {
            get { return this.isDisposed; }        
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance belogs to the system who its created.
        /// </summary>
        /// <remarks>
        /// Playitems are created in pairs,one on each system running kernel.
        /// </remarks>
        public bool IsOriginator
        {
            get { return this.isOriginator; }
            internal set { this.isOriginator = value; }
        }

        public WaveInfo SoundInfo
        {
            get { return this.soundInfo; }
            private set
            {
                // Reference equality covers two nulls. A null value against a non-null soundInfo
                // is treated as a change and raises SoundInfoChanged.
                if (value == this.soundInfo || (value != null && value.Equals(soundInfo)))
                {
                    return;
                }
                this.soundInfo = value;
                if (this.SoundInfoChanged != null)
                {
                    this.SoundInfoChanged(this, EventArgs.Empty);
                }
            }
        }

        public SoundPlaybackInfo PlaybackInfo
        {
            get { return this.playbackInfo; }
            internal set
            {
                // Only fields that differ from the stored info are pushed to the APL item. The new
                // value is stored last, so each comparison sees the old one.
                if (this.correspondingAplItem != null)
                {
                    if (this.playbackInfo.Continuous != value.Continuous)
                    {
                        this.correspondingAplItem.IsContinuous = value.Continuous;
                    }
                    if (this.playbackInfo.FaderCloseBehavior != value.FaderCloseBehavior)
                    {
                        // A FaderCloseBehavior outside the three cases leaves the APL item's
                        // FaderClose unchanged.
                        switch (value.FaderCloseBehavior)
                        {
                            case FaderCloseBehavior.JumpToNext:
                                this.correspondingAplItem.FaderClose = FaderCloseActionInAPL.JumpToNext;
                                break;
                            case FaderCloseBehavior.Loop:
                                this.correspondingAplItem.FaderClose = FaderCloseActionInAPL.Loop;
                                break;
                            case FaderCloseBehavior.Pause:
                                this.correspondingAplItem.FaderClose = FaderCloseActionInAPL.Continue;
                                break;
                        }
                    }

                }
                this.playbackInfo = value; 
            }
        }

        public string Path
        {
            get { return this.path; }
        }
 
        /// <summary>
        /// Gets the index of this item in the list.
        /// </summary>
        public int Index
        {
            get { return this.index; }
            internal set
            {
                if (this.index == value)
                {
                    return;
                }
                this.index = value;
                if (this.IndexChanged != null)
                {
                    this.IndexChanged(this, EventArgs.Empty);
                }
            }
        }

        public MediaStatus MediaStatus
        {
            get { return this.mediaStatus; }
            private set
            {
                if (value == this.mediaStatus)
                {
                    return;
                }
                this.mediaStatus = value;
                // Each real status change is logged and raises IsCorruptChanged.
                OnIsCorruptChanged();
            }
        }

        public PlayItem RemoteCounterpart
        {
            get { return this.remoteCounterpart; }
            private set
            {
                // Setting null leaves isOriginator as it was. A non-null counterpart sets this
                // side to the opposite of the counterpart's role.
                this.remoteCounterpart = value;
                if(this.remoteCounterpart!=null)
                {
                    this.isOriginator = !this.remoteCounterpart.isOriginator;
                }
                SyncKernel.Trace.Verbose("Remote counterpart of item:{0}\r\n was set to:{1}", this, this.remoteCounterpart);
                if (this.RemoteCounterpartUpdated != null)
                {
                    this.RemoteCounterpartUpdated(this, EventArgs.Empty);
                }
            }
        }

        public bool IsOverNetworkMedia
        {
            // The test is only a case-insensitive prefix check: any path whose text begins with
            // http or ftp counts as network media.
            get { return this.path.StartsWith("http", StringComparison.OrdinalIgnoreCase) || this.path.StartsWith("ftp", StringComparison.OrdinalIgnoreCase); }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Returns the monitor of the transfer tracked for this path, or null when none is tracked.
        /// </summary>
        public FileCopyProgressMonitor IsInTransaction()
        {
            return this.inTransactionMonitor;
        }

        public override string ToString()
        {
            return string.Format("MediaPath:{0},Index:{1},PlayInfo({2}),isCorrupt:{3},isOriginator:{4},IsInTransaction:{5},HasCounterpart:{6}"
                , path, index , playbackInfo, mediaStatus , isOriginator ,!(inTransactionMonitor==null),!(remoteCounterpart==null));
        }
        #endregion

        #region private methods

        /// <summary>
        /// Refreshes the transfer monitor and the wave header for path. A transfer of type
        /// FileToBeTransferedToRemoteSystem sets the status to RecievingFromRemoteSystem and
        /// returns before the header is read, so SoundInfo keeps its previous value.
        /// </summary>
        private void UpdatePlayItemForFileChanged()
        {
            FileCopyProgressMonitor monitor = SyncKernel.FileSystem.GetTransactionMonitor(path);
            if (monitor != null)
            {
                inTransactionMonitor = monitor;
                // Completion of the transfer comes back through Monitor_ProgressChanged, which
                // calls this method again.
                monitor.ProgressChanged += Monitor_ProgressChanged;
                if (monitor.TransactionType == TransactionType.FileToBeTransferedToRemoteSystem)
                {
                    this.MediaStatus = MediaStatus.RecievingFromRemoteSystem;
                    return;
                }
            }
            else
            {
                inTransactionMonitor = null;
            }
            
            WaveInfo info = null;
            try
            {
                // With network playback disabled, an http or ftp path is not opened and SoundInfo
                // keeps its old value.
                if (this.IsOverNetworkMedia && !KernelSettings.Settings.AllowOverNetworkPlayback)
                {
                    SyncKernel.Trace.Error("Preventing network item from being load:{0}", path);
                    return;
                }
                info = WaveInfo.OpenWave(new MediaURI(path));
            }
            catch (Exception ex)
            {
                // Any exception leaves info null, so SoundInfo becomes null and the status check
                // reports the file as missing or unreachable.
                SyncKernel.Trace.Error("Unable to access media file:{0}", ex, path);
            }
            this.SoundInfo = info;
 
        }

        private void OnIsCorruptChanged()
        {
            SyncKernel.Trace.Information("Corruptness of Item at index:{0} was set to:{1}", index, mediaStatus);
            EventArgs e = EventArgs.Empty;
            if(IsCorruptChanged!=null)
            {
                this.IsCorruptChanged(this, e);
            }
        }

        /// <summary>
        /// Derives the local status and, when a counterpart exists and this system does not hold
        /// the output, compares both sides to decide whether a copy starts and in which direction.
        /// </summary>
        private void CheckForCorruptness()
        {
            MediaStatus localStatus = DeduceLocalMediaStatus();
            SyncKernel.Trace.Verbose("local media status check result is:{0} for media:{1}", localStatus,this.path);
            // Without a counterpart, or while ChangeOver.IsOutputOnMe, the local result is taken
            // as it is and no copy is queued.
            if (this.remoteCounterpart == null || ChangeOver.IsOutputOnMe)
            {
                this.MediaStatus = localStatus;
                return;
            }
            // A monitor that reports IsDisposed is dropped and the comparison goes on. A live one
            // means a transfer is under way, so the local status is taken and no second copy is
            // queued.
            if(this.inTransactionMonitor != null )
            {
                if (this.inTransactionMonitor.IsDisposed)
                {
                    this.inTransactionMonitor = null;
                }
                else
                {
                    this.MediaStatus = localStatus;
                    return;
                }
            }
            try
            {
                // Local bad and remote Ok pulls the remote file. Local Ok and remote bad pushes
                // the local file. Both Ok with different headers lets the originator push. Any
                // other case, such as both bad, just stores the local status.
                if (localStatus != MediaStatus.Ok && remoteCounterpart.MediaStatus == MediaStatus.Ok)
                {
                    SyncKernel.Trace.Information("Madia on local system is corrupt, receiving from remote system:{0}"
                        , this.path);
                    this.MediaStatus = MediaStatus.RecievingFromRemoteSystem;
                    RecieveRemoteVersionOfFile();
                }
                else if (localStatus == MediaStatus.Ok && remoteCounterpart.MediaStatus != MediaStatus.Ok)
                {
                    SyncKernel.Trace.Information("Madia on Remote system is corrupt, Sending to remote system:{0}",
                        this.path);
                    this.MediaStatus = localStatus;
                    SendLocalVersionOfFile();
                }
                else if (localStatus == MediaStatus.Ok && remoteCounterpart.mediaStatus == MediaStatus.Ok && !this.soundInfo.Equals(remoteCounterpart.soundInfo))
                {
                    // The direction follows the originator role, so the pair agrees on it. The
                    // non-originator marks itself receiving and pulls, while its twin, as
                    // originator, sends.
                    if (!isOriginator)
                    {
                        SyncKernel.Trace.Information("Different healthy files on systems detected, remote system is originator. recieving remote system's file:{0}",
                              this.path);
                        this.MediaStatus = MediaStatus.RecievingFromRemoteSystem;
                        RecieveRemoteVersionOfFile();
                    }
                    else
                    {
                        SyncKernel.Trace.Information("Different healthy files on systems detected, Local system is originator. sending file:{0}",
                             this.path);
                        this.MediaStatus = localStatus;
                        SendLocalVersionOfFile();
                    }
                }
                else
                {
                    this.MediaStatus = localStatus;
                }
            }
            catch (Exception ex)
            {
               // An exception from the copy helpers is logged, and MediaStatus keeps whatever was
               // set before the throw.
               SyncKernel.Trace.Error("Error occured while trying to check corruptness of item:{0}",ex,this);
            }
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure wins. For a file whose bit depth and
        /// sample rate are both unlisted, the result is BitsPerSampleNotAllowed, because that check
        /// comes before the rate check.
        /// </summary>
        private MediaStatus DeduceLocalMediaStatus()
        {
            if (this.soundInfo == null)
            {
                // A null header on a network path gives UnableToReachMedia when network playback
                // is allowed and OverNetworkDisabled when it is not. On any other path it gives
                // FileNotFound.
                if (this.IsOverNetworkMedia)
                {
                    if (KernelSettings.Settings.AllowOverNetworkPlayback)
                    {
                        return MediaStatus.UnableToReachMedia;
                    }
                    return MediaStatus.OverNetworkDisabled;
                }
                return MediaStatus.FileNotFound;
            }
            if (this.soundInfo.IsFormatCorrupt)
            {
                return MediaStatus.FormatIsCorrupt;
            }
            if (!KernelSettings.Settings.LegitimateBitsPerSample.Contains((int)soundInfo.BitsPerSample))
            {
                return MediaStatus.BitsPerSampleNotAllowed;
            }
            if(!soundInfo.IsLengthValid)
            {
                return MediaStatus.MediaLengthMismatch;
            }
            // The loop returns Ok at the first rate that matches. An empty LegitimateSampleRates
            // list always yields SampleRateNotAllowed.
            foreach (int i in KernelSettings.Settings.LegitimateSampleRates)
            {
                if (i == soundInfo.SamplesPerSecond)
                {
                    return MediaStatus.Ok;
                }
            }
            return MediaStatus.SampleRateNotAllowed;
        }

        /// <summary>
        /// Opens the local file and creates a remote file of the same length, then hands both
        /// streams to FileCopier's queue, and closes neither of them after that. If either step
        /// throws, whatever was opened is closed and nothing is queued, with no log entry.
        /// </summary>
        private void SendLocalVersionOfFile()
        {
            FileStream localFile = null;
            FileStream remoteFile = null;
            try
            {
                localFile = SyncKernel.FileSystem.OpenRead(this.path);
                remoteFile = SyncKernel.RemoteFileSystem.CreateFile(this.path, localFile.Length);
            }
            catch
            {
                if (localFile != null)
                {
                    localFile.Close();
                }
                if (remoteFile != null)
                {
                    remoteFile.Close();
                }
                return;
            }
            FileCopier.AddToCopyQueue(localFile, remoteFile);
        }

        /// <summary>
        /// Opens the remote file first and creates the local file with the remote length only after
        /// that succeeds. An exception from CreateFile reaches the caller, where
        /// CheckForCorruptness logs it.
        /// </summary>
        private void RecieveRemoteVersionOfFile()
        {
            FileStream localFile = null;
            FileStream remoteFile = null;
            try
            {
                remoteFile = SyncKernel.RemoteFileSystem.OpenRead(this.path);
            }
            catch (Exception ex)
            {
                SyncKernel.Trace.Error("Unable to open remote media file:{0}", ex, this.path);
                if (localFile != null)
                {
                    localFile.Close();
                }
                if (remoteFile != null)
                {
                    remoteFile.Close();
                }
                // Replaces the RecievingFromRemoteSystem status set by the caller with the locally
                // deduced one.
                this.MediaStatus = DeduceLocalMediaStatus();
                return;
            }
            localFile = SyncKernel.FileSystem.CreateFile(this.path, remoteFile.Length);
            FileCopier.AddToCopyQueue(remoteFile, localFile);
       }
        #endregion

        #region interior interface

        /// <summary>
        /// The comparison is run again right after linking, since the counterpart's status can
        /// start a copy in either direction.
        /// </summary>
        internal void SetRemoteCounterpart(PlayItem remoteC)
        {
            this.RemoteCounterpart = remoteC;
            CheckForCorruptness();
        }

        /// <summary>
        /// SetPlayer must already have been called, because this.player's events are subscribed at
        /// the end. With loadIntoPlayer false, the item adopts the media the player already holds
        /// instead of loading path.
        /// </summary>
        internal void AttachToPlayer(DaldaRa.Player underlyingPlayer, bool loadIntoPlayer)
        {
            this.underlyingPlayer = underlyingPlayer;
            if (loadIntoPlayer)
            {
                LoadIntoPlayer();
            }
            else
            {
                // The media the player went on to, or is about to.
                underlyingPlayItem = underlyingPlayer.NextItem ?? underlyingPlayer.CurrentPlayingItem;
            }
            
            underlyingPlayer.MediaReachedEnd += underlyingPlayer_MediaReachedEnd;
            underlyingPlayer.StatusChanged += underlyingPlayer_StatusChanged;
            this.player.FaderStatusChanged += new EventHandler(Player_FaderStatusChanged);
            this.player.AfterSeek += player_AfterSeek;

        }

        /// <summary>
        /// Only an item whose status is Ok is loaded. A false return or an exception from Load
        /// marks it UnableToLoadMediaOnPlayer, which raises IsCorruptChanged.
        /// </summary>
        internal void LoadIntoPlayer()
        {
            if (MediaStatus == MediaStatus.Ok)
            {
                try
                {
                    underlyingPlayItem = new DaldaRa.PlayItem(new MediaURI(path));
                    if (!underlyingPlayer.Load(underlyingPlayItem))
                    {
                        this.MediaStatus = MediaStatus.UnableToLoadMediaOnPlayer;
                        SyncKernel.Trace.Warning("Player {0} Could not be Attached to:{1}",
                            this.player.Index, path);
                    }
                    else
                    {
                        SyncKernel.Trace.Verbose("Player {0} Attached to:{1}",
                           this.player.Index, path);
                    }
                }
                catch (Exception ex)
                {
                    SyncKernel.Trace.Error("Couldn't load media to player {0}", ex, this.player.Index);
                    this.MediaStatus = MediaStatus.UnableToLoadMediaOnPlayer;
                }
            }
            else
            {
                SyncKernel.Trace.Information("Not Loading media into player {0}, because Media status is not ok.", this.player.Index);
            }
        }

        /// <summary>
        /// Returns at once when no player is attached, so a second call does nothing.
        /// </summary>
        internal void DetachFromPlayer(bool stopPlayer = true)
        {
            lock (lockForDetach)
            {
                if (underlyingPlayer == null)
                {
                    return;
                }
                // Playback is stopped before unsubscribing, so no end or status event reaches an
                // item that has let go of the player; a player that went on to the next item plays on.
                if (stopPlayer)
                    underlyingPlayer.Stop(false);
                underlyingPlayer.MediaReachedEnd -= underlyingPlayer_MediaReachedEnd;
                underlyingPlayer.StatusChanged -= underlyingPlayer_StatusChanged;
                this.player.FaderStatusChanged -= new EventHandler(Player_FaderStatusChanged);
                this.player.AfterSeek -= new EventHandler(player_AfterSeek);
                // Clearing both references inside the lock makes TimerTick and later detach calls
                // see the item as unattached.
                underlyingPlayItem = null;
                underlyingPlayer = null;
                SyncKernel.Trace.Verbose("Player {0} Detached from:{1}",
                          this.player.Index, path);
            }
        }

        internal void SetPlayer(Player p)
        {
            player = p;
        }
#endregion

        #region dispatcher
        /// <summary>
        /// Meant to be called periodically. It raises UpdateUI with the player's status and
        /// position only while a player is attached and reports loaded media.
        /// </summary>
        internal void TimerTick()
        {
            lock(lockForDetach)
            {
                if (underlyingPlayer != null && underlyingPlayer.HasMediaLoaded)
                {
                    OnUpdateUI(new PlayerEventArgs(underlyingPlayer, null));
                }
            }
        }

        /// <summary>
        /// The events are marked NonSerialized on their backing fields, so subscribers are not
        /// serialized with the item.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<PlayerEventArgs> CycleReached;

        [field: NonSerialized]
        public event EventHandler<PlayerEventArgs> PlaybackStateChanged;

        [field: NonSerialized]
        public event EventHandler<PlayerEventArgs> UpdateUI;

        [field: NonSerialized]
        public event EventHandler IsCorruptChanged;

        [field: NonSerialized]
        public event EventHandler IndexChanged;

        [field: NonSerialized]
        public event EventHandler CurrentPlayCountChanged;

        [field: NonSerialized]
        public event EventHandler SoundInfoChanged;

        [field: NonSerialized]
        public event EventHandler RemoteCounterpartUpdated;

        [field: NonSerialized]
        public event EventHandler<TransactionEventArgs> TransactionStarted;

        [field: NonSerialized]
        public event EventHandler<TransactionEventArgs> TransactionEnd;

        [field: NonSerialized]
        public event EventHandler FaderStatusChanged;
#endregion

        #region event handling
        /// <summary>
        /// Status changes are forwarded with their previous and current states. Elapsed in these
        /// args is TimeSpan.MinValue rather than the player's position.
        /// </summary>
        private void underlyingPlayer_StatusChanged(object sender, StatusChangedEventArgs e)
        {
            if (this.PlaybackStateChanged != null)
            {
                this.PlaybackStateChanged(this, new PlayerEventArgs((DaldaRa.Player)sender, e));
            }
        }

        private void underlyingPlayer_MediaReachedEnd(object sender, DaldaRa.PlayerEventArgs e)
        {
            // A report whose item differs from underlyingPlayItem is ignored. When no item is
            // recorded, every report is forwarded.
            if (this.underlyingPlayItem != null && !this.underlyingPlayItem.Equals(e.Item))
            {
                return;
            }
            if (this.CycleReached != null)
            {
                this.CycleReached(this, new PlayerEventArgs((DaldaRa.Player)sender, null));
            }
        }

        private void Kernel_CurrentModeChanged(object sender, CurrentModeChangedEventArgs e)
        {
            if (SyncKernel.Kernel.CurrentMode == SynchronizationMode.Standalone)
            {
                // Dropping the counterpart leaves isOriginator unchanged and raises
                // RemoteCounterpartUpdated.
                RemoteCounterpart = null;
            }
        }

        private void FileSystem_FileTransaction(object sender, FileTransactionEventArgs e)
        {
            // Only a monitored transaction whose path exactly matches this item's path is adopted
            // (ordinal, case-sensitive string comparison).
            if (e.Monitor == null || e.Path != this.path)
            {
                return;
            }
            this.inTransactionMonitor = e.Monitor;
            e.Monitor.ProgressChanged += new EventHandler(Monitor_ProgressChanged);
            if (this.TransactionStarted != null)
            {
                this.TransactionStarted(this, new TransactionEventArgs(e.Monitor));
            }
        }

        /// <summary>
        /// Waits for IsTransactionCompleted, then unsubscribes. For a
        /// FileToBeTransferedToRemoteSystem transfer it re-reads the header and re-checks the
        /// status. TransactionEnd is raised before the monitor reference is cleared, so handlers
        /// still see it through IsInTransaction.
        /// </summary>
        private void Monitor_ProgressChanged(object sender, EventArgs e)
        {
            FileCopyProgressMonitor monitor = (FileCopyProgressMonitor)sender;
            if (monitor.IsTransactionCompleted)
            {
                monitor.ProgressChanged -= Monitor_ProgressChanged;
                if (monitor.TransactionType == TransactionType.FileToBeTransferedToRemoteSystem)
                {
                    // This re-fetches the monitor from the file system, so the re-check below sees
                    // whatever transaction state is reported at that moment.
                    UpdatePlayItemForFileChanged();
                    MediaStatus previousStatus = this.mediaStatus;
                    CheckForCorruptness();
                    if (this.mediaStatus != previousStatus)
                    {
                        // The remote kernel is told only when the re-check changed the status. It
                        // needs a player assigned through SetPlayer, whose index identifies the
                        // item.
                        SyncKernel.RemoteKernel.UpdatePlayItemCounterpart(this.player.Index,this);
                    }
                }
                if (this.TransactionEnd != null)
                {
                    this.TransactionEnd(this, new TransactionEventArgs(monitor));
                }
                this.inTransactionMonitor = null;
            }
        }

        /// <summary>
        /// Fader status changes from the assigned player are raised again as this item's event,
        /// with the original args.
        /// </summary>
        private void Player_FaderStatusChanged(object sender, EventArgs e)
        {
            if(this.FaderStatusChanged!=null)
            {
                this.FaderStatusChanged(this, e);
            }
        }

        private void player_AfterSeek(object sender, EventArgs e)
        {
            // After a seek, the new position is pushed at once instead of waiting for the next
            // TimerTick.
            OnUpdateUI(new PlayerEventArgs(this.underlyingPlayer, null));
        }
        protected virtual void OnUpdateUI(PlayerEventArgs e)
        {
            if (this.UpdateUI != null)
            {
                this.UpdateUI(this, e);
            }
        }
        #endregion

        /// <summary>
        /// Only marks the item disposed and removes the two subscriptions made in the constructor.
        /// Player handlers are removed by DetachFromPlayer, and monitor handlers when a transfer
        /// completes.
        /// </summary>
        public void Dispose()
        {
            this.isDisposed = true;
            SyncKernel.FileSystem.FileTransaction -= FileSystem_FileTransaction;
            SyncKernel.Kernel.CurrentModeChanged -= Kernel_CurrentModeChanged;
        }
    }

    /// <summary>
    /// Contains methods used to notify handlers of events that occur on playitems.
    /// </summary>
    public class TransactionEventArgs : EventArgs
    {
        private FileCopyProgressMonitor monitor;
        
        /// <summary>
        /// Gets the monitor tracking the file transfer.
        /// </summary>
        public FileCopyProgressMonitor Monitor
        {
            get { return this.monitor; }
        }

        internal TransactionEventArgs(FileCopyProgressMonitor mon)
        {
            this.monitor = mon;
        }
    }

    /// <summary>
    /// Contains methods used to notify handlers of events that occur on playitems.
    /// </summary>
    public class PlayerEventArgs : EventArgs
    {
        #region instance fields

        private PlaybackStatus state;
        private PlaybackStatus previousState;
        private TimeSpan elapsed;
        #endregion


        #region ctor
        /// <summary>
        /// With status event args, both states come from the event and Elapsed is set to
        /// TimeSpan.MinValue. Without them, both states equal the player's current status and
        /// Elapsed is its current position.
        /// </summary>
        internal PlayerEventArgs(DaldaRa.Player p, StatusChangedEventArgs e)
        {
            AudioUnitStatus uState, prevState;
            if (e != null)
            {
                uState = e.CurrentStatus;
                prevState = e.PreviousStatus;
                elapsed = TimeSpan.MinValue;
            }
            else
            {
                uState = prevState = p.Status;
                elapsed = p.GetPositionDuration();
            }
            // An AudioUnitStatus other than the three listed leaves the state at its default,
            // Stopped.
            switch (uState)
            {
                case DaldaRa.AudioUnitStatus.Paused:
                    state = PlaybackStatus.Paused;
                    break;
                case DaldaRa.AudioUnitStatus.Playing:
                    state = PlaybackStatus.Playing;
                    break;
                case DaldaRa.AudioUnitStatus.Stopped:
                    state = PlaybackStatus.Stopped;
                    break;
            }

            switch (prevState)
            {
                case DaldaRa.AudioUnitStatus.Paused:
                    previousState = PlaybackStatus.Paused;
                    break;
                case DaldaRa.AudioUnitStatus.Playing:
                    previousState = PlaybackStatus.Playing;
                    break;
                case DaldaRa.AudioUnitStatus.Stopped:
                    previousState = PlaybackStatus.Stopped;
                    break;
            }
        }
        #endregion

        public PlaybackStatus PreviousState
        {
            get { return this.previousState; }        
        }
        #region properties

        public PlaybackStatus State
        {
            get { return this.state; }
        }

        public TimeSpan Elapsed
        {
            get { return this.elapsed; }
        }

        #endregion
    }


    /// <summary>
    /// Started shares Playing's value, so the two names compare equal.
    /// </summary>
    public enum PlaybackStatus
    {
        Stopped,
        Playing,
        Paused,
        Started = Playing
    }
}
