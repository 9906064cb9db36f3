/*
 * Coordinates this playout machine with a remote peer over .NET TCP remoting. Each machine
 * publishes a SyncKernel, obtains a proxy to the other's, and mirrors playlist, playback,
 * broadcast, user and settings actions by forwarding them to the static Player instances.
 * ChangeOver events trigger re-acquiring the peer, which sets CurrentMode to Master, Slave or
 * Standalone. Leaving Standalone runs entrance actions that merge settings and push playlists,
 * broadcast state and current items to the peer. The logged-in user is kept only as a user name
 * and looked up in the shared Settings on every read. InitializeKernel must succeed before the
 * ChangeOver handlers act.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Security;
using System.Windows.Forms;
using System.Diagnostics;

using DaldaRa;

namespace Playout.Kernel
{
    public class SyncKernel : MarshalByRefObject
    {
        #region Statics

        internal static readonly TraceHelper Trace = new TraceHelper("PlayoutKernel");
        /// <summary>
        /// Proxy to the peer's kernel. It is set to null whenever the peer cannot be reached.
        /// </summary>
        static SyncKernel remoteKernel = null;        

        #endregion

        #region Fields

        SynchronizationMode currentMode;

        /// <summary>
        /// A public field so the peer can write it through its proxy; ReAcquireRemoteKernel stores
        /// the configured remote address here.
        /// </summary>
        public string Url;
        /// <summary>
        /// Only the user name is kept; CurrentUser resolves it against the current settings on
        /// every read.
        /// </summary>
        string currentUser;       
        /// <summary>
        /// Stays false until InitializeKernel succeeds, and the ChangeOver handlers ignore events
        /// until then.
        /// </summary>
        bool isInitialized ;

        #endregion

        protected SyncKernel()
        {           
            // Subscriptions are made here, but the handlers do nothing before initialization.
            ChangeOver.RemoteSystemStatusChanged += ChangeOver_RemoteSystemStatusChanged;
            ChangeOver.OutputChannelChanged += ChangeOver_OutputChannelChanged;            
        }

        #region Login/Logout

        /// <summary>
        /// In Master or Slave mode the peer's logged-in user is taken over. If there is no peer, or
        /// the peer has nobody logged in, PerformLogin asks the UI to log someone in.
        /// </summary>
        private void Login()
        {
            User newUser = null;
            if (CurrentMode == SynchronizationMode.Master ||
                CurrentMode == SynchronizationMode.Slave)
            {
                newUser = RemoteKernel.CurrentUser;
                if (newUser == null)
                    Trace.Verbose("Remote system doesn't have any user logged in.");
            }
            if (newUser == null)
            {
                Trace.Information("Requesting UI to perform login.");
                if (PerformLogin != null)
                    PerformLogin(this, EventArgs.Empty);
            }
            else
            {
                Trace.Information("User acquired from remote system.");
                ChangeUser(newUser);
            }
        }

        /// <summary>
        /// After logout, a machine that holds the output asks for a new login at once; one that
        /// does not hold it stays logged out.
        /// </summary>
        public void LogoutUser()
        {
            if (currentUser == null)
            {
                Trace.Warning("User logout requested while no user has logged in.");
                return;
            }
            Trace.Information("User:{0} logged out.", currentUser);
            CurrentUser = null;

            if (ChangeOver.IsOutputOnMe)
            {
                Login();
            }
        }
         
        #endregion

        #region Remote Methods

        /// <summary>
        /// Called by the peer before it takes over the output, so this machine tolerates the peer's
        /// silence for the given length.
        /// </summary>
        public void NotifyBeginOutputSwitchTransaction(int transactionLength)
        {
            ChangeOver.AcceptRemoteSystemAbsence(transactionLength);
        }

        /// <summary>
        /// All player methods below index Player.Players directly, so an index out of range throws.
        /// </summary>
        public uint CurrentPlayPosition(int playerIndex)
        {
            return Player.Players[playerIndex].GetPlayPosition();
        }
        public void SetIndexAsCurrent( int playerIndex, int index)
        {
            Player.Players[playerIndex].ForceSetIndexAsCurrent(index);
        }
        public void UpdatePlayItemCounterpart(int playerIndex, PlayItem item)
        {
            Player.Players[playerIndex].UpdateplayItemCounterpart(item);
        }
        /// <summary>
        /// A user with the current UserName is ignored and raises no event. Exceptions from
        /// CurrentUserChanged handlers are logged instead of being passed on.
        /// </summary>
        public void ChangeUser(User user)
        {
            if (CurrentUser != null &&
                CurrentUser.UserName == user.UserName) return;

            try
            {
                this.CurrentUser = user;
                Trace.Information("Logging in as user:{0}", user.UserName);
            }
            catch (Exception e)
            {
                Trace.Error("Error Occured while trying to Change user to:{0}"
                                        , e, user.Name);
            }            
        }
        public bool StartBroadcast()
        {
            return Player.GotoBroadcast();
        }
        public void StopBroadcast()
        {
            Player.DisableBroadcast();           
        }

        public PlayItem[] InsertPlayItems(
            int playerIndex, string[] files, int index, SoundPlaybackInfo[] infos)
        {
            return InsertPlayItems(playerIndex, files, index, infos, null);
        }

        /// <summary>
        /// files and infos are read at the same index, so infos must be at least as long as files.
        /// remoteCounterparts may be null, or hold null entries for items with no peer counterpart.
        /// All items are built first and then inserted together at index.
        /// </summary>
        public PlayItem[] InsertPlayItems(
            int playerIndex, string[] files, int index, SoundPlaybackInfo[] infos, 
                PlayItem[] remoteCounterparts)
        {
            PlayItem[] ret = new PlayItem[files.Length];
            for (int i = 0; i < files.Length; i++)
            {
                if (remoteCounterparts == null || remoteCounterparts[i] == null)
                    ret[i] = new PlayItem(files[i], infos[i]);
                else ret[i] = new PlayItem(files[i], infos[i], remoteCounterparts[i]);
            }

            Player.Players[playerIndex].InsertPlayItems(index, ret);
            return ret;
        }
        /// <summary>
        /// Replaces the playlist from the peer's items and returns the resulting local items. The
        /// peer then links them as counterparts by position.
        /// </summary>
        public PlayItem[] LoadPlayItems(int playerIndex, PlayItem[] counterpartItems)
        {
            Player.Players[playerIndex].LoadPlaylist(counterpartItems);            
            return Player.Players[playerIndex].GetPlayItems();
        }
        public void ReorderPlayItem(int playerIndex, int oldIndex, int newIndex)
        {
            Player.Players[playerIndex].ReorderPlayItem(oldIndex, newIndex); 
        }
        public void RemovePlayItems(int playerIndex, int startIndex, int count)
        {
            Player.Players[playerIndex].RemovePlayItems(startIndex, count);
        }
        public void ClearPlaylist(bool closeAplFile)
        {
            Player.ClearPlaylist(closeAplFile);
        }
        public void UpdatePlayInfo(int playerIndex, int itemIndex, SoundPlaybackInfo info)
        {
            Player.Players[playerIndex].UpdatePlayInfo(itemIndex, info);            
        }

        public bool Play(int playerIndex)
        {
            return Player.Players[playerIndex].Play();            
        }

        public void Stop(int playerIndex)
        {
            Player.Players[playerIndex].Stop();            
        }
        public bool Pause(int playerIndex)
        {
           return Player.Players[playerIndex].Pause();
        }
        public bool Seek(int playerIndex, uint position)
        {
            return Player.Players[playerIndex].Seek(position);
        }
        public bool Next(int playerIndex)
        {
            return Player.Players[playerIndex].Next();
        }
        public bool Previous(int playerIndex)
        {
            return Player.Players[playerIndex].Previous();
        }

        /// <summary>
        /// The public overload applies only the user list, keeping this machine's device and mode
        /// settings.
        /// </summary>
        public void ApplyNewSettings(Settings newSettings)
        {
            ApplyNewSettings(newSettings, true);
        }

        /// <summary>
        /// Settings are saved right after being applied, so the file follows every change made
        /// here.
        /// </summary>
        protected void ApplyNewSettings(Settings newSettings, bool onlyCommonSettings)
        {
            Settings.ApplySettings(newSettings, onlyCommonSettings);
            Settings.SaveCurrentSettings();
            Trace.Verbose("New Settings was Applied. only common settings:{0}", onlyCommonSettings);
        }

        /// <summary>
        /// Called by the peer with its own settings. The local settings are the merge base, and the
        /// result replaces the whole local instance and is saved. The result is returned so the
        /// peer can take over the merged user list.
        /// </summary>
        public Settings MergeWithSettings(Settings settings)
        {
            settings = Settings.CurrentSetting.MergeWith(settings);
            ApplyNewSettings(settings, false);
            Trace.Information("Remote system's settings was acquired, merged and applied.");
            return settings;
        }     

        public void ReplacePlaylistItemsAfterCurrentItems(
            List<AplItem[]> itemsForEachPlayer)
        {
            Player.ReplaceItemsAfterCurrentItems(itemsForEachPlayer);
        }

        public bool IsInBroadcastMode()
        {
            return Player.IsInBroadcastMode;
        }
        #endregion

        #region Switch Logic

        /// <summary>
        /// Only a Slave that holds the output, sees the peer and is not broadcasting hands the
        /// output over. The peer is told to accept an absence 200 longer than the timeout, while
        /// this machine pauses signalling for 100 longer, so the peer's window outlasts the pause.
        /// With a timeout of 1000 the values are 1200 and 1100. Failures are ignored and the output
        /// stays here.
        /// </summary>
        internal void PerformSwitchIfNeeded()
        {
            if (ChangeOver.RemoteSystemAvailable &&
                Settings.CurrentSetting.Type == SystemType.Slave &&
                !Player.IsInBroadcastMode &&
                ChangeOver.IsOutputOnMe)
            {
                Trace.Information("Switching output to other computer.");
                int switchoutDuration = KernelSettings.Settings.ChangeoverTimeout;
                try
                {
                    RemoteKernel.NotifyBeginOutputSwitchTransaction(switchoutDuration + 200);
                    ChangeOver.PauseSignaling(switchoutDuration + 100);
                }
                catch { }
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// The mode is set before login so that Login can ask the peer for its user. Any exception
        /// leaves the kernel uninitialized and returns false.
        /// </summary>
        internal bool InitializeKernel()
        {
            Trace.Information("Initializing SyncKernel");
            
            try
            {
                CurrentMode = ReAcquireRemoteKernel();

                if (CurrentUser == null) Login();
            }
            catch (Exception e)
            {
                Trace.Error("SyncKernel Initialization Failed.",e);
                return isInitialized = false;
            }
            return isInitialized = true;
        }

        /// <summary>
        /// Runs under a lock on this instance, so concurrent re-acquisitions do not interleave
        /// their proxy assignments.
        /// </summary>
        internal SynchronizationMode ReAcquireRemoteKernel()
        {
            SynchronizationMode value = SynchronizationMode.Unknown;

            lock (this)
            {
                if (ChangeOver.RemoteSystemAvailable)
                {
                    try
                    {
                        Trace.Information("Acquiring RemoteKernel");

                        // Activator.GetObject only builds a proxy. The peer is first contacted by
                        // the calls that follow, so an unreachable peer surfaces in the catch
                        // below.
                        RemoteKernel = (SyncKernel)Activator.GetObject(
                                typeof(SyncKernel), 
                                string.Format("tcp://{0}:{1}/SyncKernel.rem", 
                                    Settings.CurrentSetting.RemoteUrl, SystemInitializer.port));

                        Trace.Verbose("RemoteKernel Acquired, Acquiring Remote fileysystem.");

                        remoteFileSystem = (FileSystemMediator)Activator.GetObject(
                            typeof(FileSystemMediator),
                            string.Format("tcp://{0}:{1}/FileSystem.rem",
                                Settings.CurrentSetting.RemoteUrl, SystemInitializer.port));
                        
                        Trace.Verbose("Remote fileysystem acquired.");

                        RemoteKernel.Url = Settings.CurrentSetting.RemoteUrl;

                        // A machine configured as Master becomes Master only while the peer is not
                        // broadcasting; if the peer is on air, this machine becomes Slave. Every
                        // other configuration gives Slave.
                        if (Settings.CurrentSetting.Type == SystemType.Master 
                                && !RemoteKernel.IsInBroadcastMode())
                        {
                            value = SynchronizationMode.Master;
                        }
                        else value = SynchronizationMode.Slave;
                    }
                    catch (Exception e)
                    {
                        // Any failure drops both proxies and falls back to Standalone.
                        Trace.Error("Acquiring RemoteKernel failed:", e);
                        value = SynchronizationMode.Standalone;
                        RemoteKernel = null;
                        remoteFileSystem = null;
                    }
                }
                else
                {
                    Trace.Warning("Changeover Didn't Assert Remotesystem Presence." + 
                                    "RemoteKernel not acquired.");

                    value = SynchronizationMode.Standalone;
                    RemoteKernel = null;
                }
                return value;
            }
        }

        /// <summary>
        /// Going through CurrentMode raises CurrentModeChanged. Because the mode is now Standalone,
        /// the next successful re-acquire runs the entrance actions again.
        /// </summary>
        internal void RemoteSystemIsCorrupt()
        {
            CurrentMode = SynchronizationMode.Standalone; 
            Trace.Warning("Currentmode was forcibly set to Standalone");
            Trace.Verbose("Standalone Forced by:{0}", Environment.StackTrace);
        }        

         /// <summary>
         /// Runs when the mode leaves Standalone, in this order. Settings are merged first. Then
         /// each player's playlist is loaded on the peer and each local item is linked to the peer
         /// item at the same position. Then the peer starts broadcasting if this machine is on air,
         /// and last the current item index is set there. Any failure forces Standalone, but the
         /// user list is still applied if the settings merge had already returned.
         /// </summary>
         private void PerformRemoteSystemEntranceActions()
        {
            Trace.Information("Remote system entrance detected. performing entrance actions.");

            Settings remote = null;
            try
            {
                remote = RemoteKernel.MergeWithSettings(Settings.CurrentSetting);
                Trace.Verbose("Settings was sent to remote system.");

                for (int i = 0; i < Player.Players.Length; i++)
                {
                    PlayItem[] localItems, remoteItems;
                    localItems = Player.Players[i].GetPlayItems();
                    if (localItems.Length >= 0)
                    {
                        remoteItems = remoteKernel.LoadPlayItems(i, localItems);
                        Trace.Verbose(
                            "Playitems of player {0} was sent to remote system, updating Counterparts", i);

                        for (int j = 0;  j < localItems.Length; j++)
                        {
                            localItems[j].SetRemoteCounterpart(remoteItems[j]);
                        }
                    }
                }
                if (Player.IsInBroadcastMode)
                {
                    RemoteKernel.StartBroadcast();
                    Trace.Verbose("Remote system was set to broadcast mode.");   
                }

                for (int i = 0; i < Player.Players.Length; i++)
                {
                    if (Player.Players[i].CurrentItem != null)
                    {
                        RemoteKernel.SetIndexAsCurrent(i, Player.Players[i].CurrentItem.Index);
                        Trace.Verbose(
                            "Current item of player {0} was set to {1} on remote system",
                            i, Player.Players[i].CurrentItem.Index);
                    }
                }
            }
            catch (Exception e)
            {
                Trace.Error("Error occured while trying to perform entrace actions on remote system.", e);
                this.RemoteSystemIsCorrupt(); 
            }
            if (remote != null)
            {
                ApplyNewSettings(remote);
                Trace.Information("Settings was Merged with remote system and synchronized.");
            }
            else Trace.Warning("Settings was not synchronized with remote system.");
        }

        #endregion

        #region IObjectReferenceRemote Members

        /// <summary>
        /// Returning null gives the remoted object an unlimited lease, so the published kernel is
        /// not disconnected after idle time.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        #endregion

        #region Change Over Handling

        /// <summary>
        /// Work is queued to the thread pool so the ChangeOver event source is not held up by
        /// remoting calls. The mode is re-acquired before deciding on a switch.
        /// </summary>
        void ChangeOver_RemoteSystemStatusChanged()
        {
            if (!isInitialized) return;
            ThreadPool.QueueUserWorkItem(delegate(object nul)
            {
                CurrentMode = ReAcquireRemoteKernel();
                PerformSwitchIfNeeded();
            });
        }

        /// <summary>
        /// Also runs on the thread pool. A login is requested only when nobody is logged in and
        /// this machine holds the output.
        /// </summary>
        void ChangeOver_OutputChannelChanged()
        {
            if (!isInitialized) return;

            ThreadPool.QueueUserWorkItem(delegate(object nul)
            {
                // We may be already logged in by remote system
                if (currentUser == null && ChangeOver.IsOutputOnMe)
                    Login();

                PerformSwitchIfNeeded();
            });
        }

        #endregion

        #region Events

        public event EventHandler<CurrentModeChangedEventArgs> CurrentModeChanged;
        public event EventHandler CurrentUserChanged;
        public event EventHandler PerformLogin;

        #endregion

        #region Properties

        public bool IsInitialized { get { return isInitialized; } }
        /// <summary>
        /// The setter returns early on an unchanged value, so events and entrance actions happen
        /// only on a real change.
        /// </summary>
        public SynchronizationMode CurrentMode
        {
            get { return currentMode; }
            private set
            {
                if (currentMode == value) return;
                SynchronizationMode previousMode = currentMode;
                currentMode = value;
                OnRemoteModeChanged(previousMode);
            }
        }

        /// <summary>
        /// Returns null when no name is stored or the name is no longer among the current settings'
        /// users.
        /// </summary>
        public User CurrentUser
        {
            get
            {
                foreach (User user in Settings.CurrentSetting.Users)
                    if (user.UserName == currentUser) return user;
                return null;
            }
            private set
            {
                // Both null, or equal user names, count as no change and raise no event.
                if ((value == null && currentUser == null) ||
                        (value != null && currentUser != null && currentUser == value.UserName)) return;

                if (value == null) currentUser = null;
                else currentUser = value.UserName;

                if (CurrentUserChanged != null)
                    CurrentUserChanged(this, EventArgs.Empty);
            }
        }
        
        /// <summary>
        /// Entrance actions run before CurrentModeChanged is raised, so handlers see the peer
        /// already synchronized, or the mode forced to Standalone if that failed.
        /// </summary>
        private void OnRemoteModeChanged(SynchronizationMode previousMode)
        {
            Trace.Information("Current mode changed from:{0} to {1}", previousMode, currentMode);

            if (previousMode == SynchronizationMode.Standalone)
            {
                PerformRemoteSystemEntranceActions();
            }
            if (CurrentModeChanged != null)
                CurrentModeChanged(this, 
                        new CurrentModeChangedEventArgs(previousMode));
        }

        static BrigedSyncKernel kernel;
        static FileSystemMediator fileSystem;
        static FileSystemMediator remoteFileSystem;

        internal static SyncKernel RemoteKernel
        {
            get { return remoteKernel; }
            set { remoteKernel = value; }
        }

        /// <summary>
        /// The syncronizable kernel for external use.
        /// </summary>
        public static BrigedSyncKernel Kernel
        {
            get
            {
                // Created on first access and reused afterwards.
                if (kernel == null) kernel = new BrigedSyncKernel();
                return kernel;
            }
        }

        /// <summary>
        /// The local filesystem.
        /// </summary>
        public static FileSystemMediator FileSystem
        {
            get
            {
                if (fileSystem == null) fileSystem = new FileSystemMediator();
                return fileSystem;
            }
        }

        /// <summary>
        /// The filesystem of the remote computer.
        /// </summary>
        public static FileSystemMediator RemoteFileSystem
        {
            // Set and cleared together with RemoteKernel by ReAcquireRemoteKernel.
            get { return SyncKernel.remoteFileSystem; }
        }

        #endregion
    }

    /// <summary>
    /// Carries only the mode before the change; the new mode is read from the sender's CurrentMode.
    /// </summary>
    public class CurrentModeChangedEventArgs : EventArgs
    {
        SynchronizationMode previousMode;
        public SynchronizationMode PreviousMode
        {
            get { return previousMode; }
        }
        internal CurrentModeChangedEventArgs(SynchronizationMode previousMode)
        {
           this.previousMode = previousMode;
        }
    }
}
