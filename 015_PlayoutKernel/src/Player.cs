namespace Playout.Kernel {
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Windows.Forms;
    using DaldaRa;
    using System.Linq;
    using System.IO.Ports;
    using System.IO;
    using System.Text.RegularExpressions;
    using Playout.CommonComponents;

    /// <summary>
    /// Represents a sound player.
    /// </summary>
    public class Player
    {


        #region
        static Player[] availablePlayers;
        const int timerinterval = 100;
        
        static bool isInBroadcastMode;
        static Control owner;
        static bool isInitiallized;

        /// <summary>
        /// Fired after playback start in broadcast mode.
        /// </summary>
        public static event MethodInvoker BroadcastStarted;

        /// <summary>
        /// Fired after playback stop in broadcast mode.
        /// </summary>
        public static event MethodInvoker BroadcastStopped;
        static SoundDeskAdapter faderAdapter;
        static FaderOnPin[] pinsToBind;
        static string currentDriverName;
        static AplPlayList currentLoadedApl;
        static bool isFaderAdapterInitialized;
        #endregion
       

        readonly FaderOnPin faderPin;
        readonly int index;

        List<PlayItem> playlist = new List<PlayItem>();
        Mutex mutex = new Mutex(false);
        object currentObjectLock = new object();

        DaldaRa.Player underlyingPlayer;
        PlayItem currentItem;
        PlayItem nextLoadedItem;
        bool isPlaylistFinished;
        System.Threading.Timer tmr;
        Channel channel;
        Regex fileNameReplaceRegEx;
        string[] fileSourceBuildTokens;

        bool itemPlayedToEnd = false;
        /// <summary>
        /// One instance per fader channel; only InitializePlayers creates them, so each player's
        /// index matches its slot in the static array and in pinsToBind.
        /// </summary>
        Player(FaderOnPin pin, int index)
        {
            faderPin = pin;
            this.index = index;
            // The pattern and the build string come from settings once per player; ResolveFilePath
            // reuses both for every playlist item it resolves.
            fileNameReplaceRegEx = new Regex(KernelSettings.Settings.AplFileSourceMatchString, RegexOptions.Compiled | RegexOptions.Singleline);
            // Token 0 is a format string and every later token names a regex group; group i+1
            // fills placeholder {i} of token 0.
            fileSourceBuildTokens = KernelSettings.Settings.AplFileSourceBuild.Split(';');
        }


        #region Public Properties
        /// <summary>
        /// index of the player in static Players array.
        /// </summary>
        public int Index { get { return index; } }

        /// <summary>
        /// The serial port that the fader adapter works on.
        /// </summary>
        public static SerialPort FaderSerialPort { get { return faderAdapter.Port; } }

        /// <summary>
        /// Returns whether player is ready to issue commands and responde to requests.
        /// </summary>
        /// <remarks>If this method equals false, some operations will throw exceptions.</remarks>
        public static bool IsInitiallized { get { return isInitiallized; } }

        /// <summary>
        /// The invoker for all UI access.
        /// </summary>
        public Control Owner { get { return owner; } }

        /// <summary>
        /// The driver that the player is working with.
        /// </summary>
        public static string CurrentDriverName { get { return currentDriverName; } }


        /// <summary>
        /// Available Players Collection
        /// </summary>
        /// <value>An arry of players available.</value>
        /// <exception cref="InvalidOperationException">If the player is not initiallized.</exception>
        public static Player[] Players
        {
            get
            {
                if (!Player.isInitiallized)
                    throw new InvalidOperationException("Player Module not yet initialized");

                return availablePlayers;
            }
        }

        /// <summary>
        /// Returns whether the player system is currently in broadcast mode.
        /// </summary>
        public static bool IsInBroadcastMode { get { return isInBroadcastMode; } }

        /// <summary>
        /// Returns whether or not the fader adapter is currently iniitalized.
        /// </summary>
        public static bool IsFaderAdapterInitialized { get { return isFaderAdapterInitialized; } }


        /// <summary>
        /// Indiciates whether any player is currently playing back.
        /// </summary>
        /// <returns>true if any player is currently playing back and false otherwise.</returns>
        public static bool IsAnyPlayerPlaying()
        {
            foreach (var p in availablePlayers)
                if (p.IsPlaying)
                    return true;

            return false;
        }

        /// <summary>
        /// Indicates whether any fader is currently open.
        /// </summary>
        /// <returns>true if any fader is currently open and false otherwise.</returns>
        public static bool IsAnyFaderOpen()
        {
            foreach (var p in availablePlayers)
                if (p.IsFaderOpen)
                    return true;

            return false;
        }

        /// <summary>
        /// The currently loaded playlist.
        /// </summary>
        public static AplPlayList CurrentLoadedApl { get { return Player.currentLoadedApl; } }

        /// <summary>
        /// Saves current playlist into the apl file specified in path.
        /// </summary>
        /// <param name="path">The path that the apl file will be saved to.</param>
        /// <returns>True if operation succeded.</returns>
        public static bool SavePlaylist(string path)
        {
            try
            {
                var apl = AplHandler.CreateApl(path, true);

                foreach (var p in availablePlayers)
                {
                    var faderPlaylist = apl.NewFaderPlaylist();
                    foreach (var item in p.playlist)
                    {
                        var pbInfo = item.PlaybackInfo;
                        var aplItem = faderPlaylist.NewItem(item.Path);

                        switch (pbInfo.FaderCloseBehavior)
                        {
                            case FaderCloseBehavior.Pause:
                                aplItem.FaderClose = FaderCloseActionInAPL.Pause;
                                break;
                            case FaderCloseBehavior.JumpToNext:
                                aplItem.FaderClose = FaderCloseActionInAPL.Switch;
                                break;
                            case FaderCloseBehavior.Loop:
                                aplItem.FaderClose = FaderCloseActionInAPL.Loop;
                                break;
                            default:
                                break;
                        }
                        aplItem.IsContinuous = pbInfo.Continuous;
                        aplItem.MarkIn = pbInfo.MarkIn;
                        // An item without a mark-out (TimeSpan.MaxValue) is written as the APL's 0.
                        aplItem.MarkOut = pbInfo.MarkOut == TimeSpan.MaxValue ? TimeSpan.Zero : pbInfo.MarkOut;
                        item.CorrespondingAplItem = aplItem;
                    }
                    p.UpdateAplStatus();
                }
                currentLoadedApl = apl;
                return true;

            }
            catch (Exception ex)
            {

                SyncKernel.Trace.Error("Erro while Saving current playlist with {0} players to:{1}", ex, availablePlayers.Length, path);
                return false;
            }
        }
        #endregion


        #region Internal
        internal static bool GotoBroadcast()
        {
            try
            {
               
                SyncKernel.Trace.Information("Entering Broadcast Mode...");
                isInBroadcastMode = true;

                for (int i = 0; i < availablePlayers.Length; i++)
                {
                    availablePlayers[i].isPlaylistFinished = false;
                    // In broadcast mode every player starts again at its first item; this only
                    // takes effect on the system that holds the output.
                    availablePlayers[i].SetIndexAsCurrent(0);
                }

                // Subscribers are called on the owner's UI thread through BeginInvoke and are not
                // awaited.
                if (BroadcastStarted != null)
                    owner.BeginInvoke(new MethodInvoker(() => BroadcastStarted()));


                return true;
            }
            catch (Exception ex)
            {
                SyncKernel.Trace.Error("Error While entering Broadcast mode.", ex);
                return false;
            }
        }

        internal static void DisableBroadcast()
        {
            try
            {
               
                SyncKernel.Trace.Information("Returning From Broadcast Mode.");

                // All faders are disabled before each player is stopped, so a fader moving during
                // the shutdown triggers nothing.
                for (int i = 0; i < availablePlayers.Length; i++)
                {
                    faderAdapter.SetAllFadersDisabled();
                    // false is passed here where Stop passes true; in Stop, true keeps the
                    // player's callback from being raised.
                    availablePlayers[i].underlyingPlayer.Stop(false);

                    if (availablePlayers[i].CurrentItem != null)
                        availablePlayers[i].CurrentItem.DetachFromPlayer();

                    availablePlayers[i].currentItem = null;
                    availablePlayers[i].isPlaylistFinished = false;
                    availablePlayers[i].nextLoadedItem = null;
                }
                isInBroadcastMode = false;
                if (BroadcastStopped != null)
                    owner.BeginInvoke(new MethodInvoker(() => BroadcastStopped()));


                //in the end, we check if playmode was switched when we were not ready.
                SyncKernel.Kernel.PerformSwitchIfNeeded();

            }
            catch (Exception ex)
            {
                SyncKernel.Trace.Error("Error While Exiting Broadcast mode.", ex);
                throw ex;
            }
        }

        
        internal static bool InitializePlayers(Control owner, string driverName, params Channel[] channels)
        {
            // Players are bound to pins from KernelSettings.PinOrder, and only two channels are
            // accepted here.
            if (channels.Length > 2)
                throw new ArgumentException("System Currently supports only two faders while request has been made for creating more PLAYERs.");
                        
            //If we are already in service mode of the player and someone attempts to change driver, not yet allowd.

            if (isInitiallized)
            {
                // A null driver name while a driver is open closes the ASIO driver before the
                // players are rebuilt.
                if (driverName == null && currentDriverName != null)
                    AsioAudioManager.CloseAudioDriver();

                else if (currentDriverName == driverName)
                    throw new InvalidOperationException("Player System is already initialized on selected driver: " + driverName);


                //stop all playback / end all events relating to previous driver.
                foreach (var p in availablePlayers)
                    SyncKernel.Kernel.Stop(p.index);


                //binded pins are remaining fixed.

            }
            else
                //bind corresponding pin to each player.
                pinsToBind = GetPinsToBind(channels.Length);
                

            Player.owner = owner;

            //if driver is in the known asio list, we init asio driver. otherwise we operate over wavedrivers.
            if (driverName != null && DeviceEnumerator.AsioInputDrivers.ContainsKey(driverName) && !InitializeAsioSystem(driverName))
                return false;


            currentDriverName = driverName;


            bool success = true;   //indicate overall success of the process.

            availablePlayers = new Player[channels.Length];
            for (int i = 0; i < channels.Length; i++)
            {
                availablePlayers[i] = new Player(pinsToBind[i], i);
                // The && short-circuit means players after the first failure are created but not
                // initialized.
                success = success && availablePlayers[i].Initialize(owner, channels[i]);
            }

            if (!success)
                return isInitiallized = false;


            
            var players = GetUnderlyingPlayers(availablePlayers);

            // The fader adapter and its event handlers are created once; a later initialization
            // only passes it the new audio units, so handlers are never attached twice.
            if (faderAdapter == null)
            {
                faderAdapter = new SoundDeskAdapter(pinsToBind, players);
                faderAdapter.FaderClosed += new FaderChangedHandler(faderAdapter_FaderClosed);
                faderAdapter.FaderOpened += new FaderChangedHandler(faderAdapter_FaderOpened);
                //driver is now attached, we set binded pins, pins and faders are connected.
            }
            else
                faderAdapter.AttachNewAudioUnits(players);

            return isInitiallized = true;
        }

        internal static bool LoadApl(string aplPath)
        {
            if (!File.Exists(aplPath))
                throw new FileNotFoundException("Apl file not found", aplPath);

            try
            {
                var apl = AplHandler.OpenApl(aplPath);
                // A playlist file may hold more or fewer fader playlists than there are players;
                // extra fader playlists are ignored.
                int loadedCount = Math.Min(apl.FaderPlayList.Count, Players.Length);

                for (int i = 0; i < loadedCount; i++)
                    Players[i].LoadPlaylist(apl.FaderPlayList[i]);

                //players without a corresponding fader playlist get emptied.
                for (int i = loadedCount; i < Players.Length; i++)
                    Players[i].ClearPlaylist();

                currentLoadedApl = apl;
                SyncKernel.Trace.Information("Playlist Loaded with Apl file at:{0}", aplPath);
                return true;
            }
            catch
            {
                return false;
            }
        }

        internal static List<AplItem[]> RecollectItemsFromApl()
        {
            if (currentLoadedApl == null)
                return null;

            currentLoadedApl.RecollectFromFile();
            SyncKernel.Trace.Information("Recollecting Items of player from apl {0}", currentLoadedApl);

            var result = new List<AplItem[]>();
            var newItems = new List<AplItem>();

            try
            {
                for (int i = 0; i < availablePlayers.Length; i++)
                {
                    var player = availablePlayers[i];
                    SyncKernel.Trace.Verbose("Working on player {0}", i);

                    // A player that has items but no current item gets nothing new from the file,
                    // yet still gets an empty entry, so result stays aligned with player indexes.
                    if (player.currentItem == null && player.PlaylistCount != 0)
                    {
                        SyncKernel.Trace.Verbose("no current item in this player while there are items in list., so no item will be added");
                        result.Add(new AplItem[0]);
                        continue;
                    }

                    if (i >= currentLoadedApl.FaderPlayList.Count)
                    {
                        SyncKernel.Trace.Verbose("apl holds no fader playlist for this player, so no item will be added to this player.");
                        result.Add(new AplItem[0]);
                        continue;
                    }

                    //keep current and loaded items, replace the rest.
                    int insertIndex;
                    // New items go after the current item and the item already loaded as next, so
                    // neither is unloaded. With 5 items and current at 1, items 3 and 4 are
                    // replaced; when current is the last item, new items are appended.
                    if (player.PlaylistCount == 0)
                        insertIndex = 0;
                    else if (player.currentItem.Index + 1 < player.PlaylistCount)
                        insertIndex = player.currentItem.Index + 2;
                    else
                        insertIndex = player.currentItem.Index + 1;

                    if (player.PlaylistCount > 0 && insertIndex < player.PlaylistCount)
                        player.RemovePlayItems(insertIndex, player.PlaylistCount - insertIndex);

                    var faderPlaylist = currentLoadedApl.FaderPlayList[i];
                    if (faderPlaylist.Items.Count == 0)
                    {
                        SyncKernel.Trace.Verbose("apl of this player contains no item, so no item will be added to this player.");
                        result.Add(new AplItem[0]);
                        continue;
                    }

                    bool anyInQueue = false;
                    newItems.Clear();
                    for (int j = 0; j < faderPlaylist.Items.Count; j++)
                        if (faderPlaylist.Items[j].Status == ItemStatus.InQueue)
                        {
                            newItems.Add(faderPlaylist.Items[j]);
                            anyInQueue = true;
                        }

                    if (anyInQueue)
                        player.InsertPlayItems(insertIndex, newItems.ToArray());
                    else
                        SyncKernel.Trace.Verbose("no item with inqueue status in aplList found, so no items will be added to this player.");

                    // newItems is reused for every player; ToArray takes a copy so earlier entries
                    // in result are not changed by the next Clear.
                    result.Add(newItems.ToArray());
                }
            }
            catch (Exception ex)
            {
                SyncKernel.Trace.Error("Error while trying to recollect items from apl in path:{0}", ex, currentLoadedApl);
                return null;
            }

            return result;
        }

        internal static void ReplaceItemsAfterCurrentItems(List<AplItem[]> itemsForEachPlayer)
        {
            for (int i = 0; i < availablePlayers.Length; i++)
            {
                var player = availablePlayers[i];
                if (player.currentItem == null)
                    continue;

                // Everything after the current item is replaced, including any item already loaded
                // as next.
                if (player.currentItem.Index + 1 < player.PlaylistCount)
                    player.RemovePlayItems(player.currentItem.Index + 1, player.PlaylistCount - player.currentItem.Index - 1);

                // itemsForEachPlayer must hold one entry per player, in player order, like the
                // list RecollectItemsFromApl returns.
                if (itemsForEachPlayer[i].Length > 0)
                    player.InsertPlayItems(player.currentItem.Index + 1, itemsForEachPlayer[i]);
            }
        }

        internal static bool ReInitializeFaders(SerialPort basePort)
        {
            isFaderAdapterInitialized = false;

            if (faderAdapter == null)
                throw new InvalidOperationException("Cannot Initialize fader while player is not initialized.");

            bool success = faderAdapter.Initialize(basePort);
            faderAdapter.DebounceTimeInterval = KernelSettings.Settings.DebounceTimeInterval;

            // Each bound fader always opens to play; close actions are set per item by
            // SetFaderCloseAction.
            foreach (var pin in pinsToBind)
                faderAdapter.SetOpenAction(pin, FaderAction.Play);

            if (success)
                SyncKernel.Trace.Information("Fader Adapter Initialized On port:{0},Debounce:{2}", basePort.PortName, pinsToBind, faderAdapter.DebounceTimeInterval);
            else
                SyncKernel.Trace.Critical("Calling FaderAdapter Initialize Method Failed");

            return isFaderAdapterInitialized = success;
        }

        internal static bool ReadFaderOpen(FaderOnPin faderPin)
        {
            return faderAdapter.IsFaderOpen(faderPin);
        }

        internal static void CloseAplList()
        {
            if (!isInitiallized)
                return;

            foreach (var p in availablePlayers)
            {
                if (p.currentItem == null)
                    continue;

                //items from current on are put back in queue, unless corrupt.
                for (int i = p.currentItem.Index; i < p.playlist.Count && p.playlist[i].CorrespondingAplItem != null; i++)
                    if (p.playlist[i].CorrespondingAplItem.Status != ItemStatus.Corrupt)
                        p.playlist[i].CorrespondingAplItem.Status = ItemStatus.InQueue;
            }
        }

        internal static void ClearPlaylist(bool closeAPL)
        {
            foreach (var p in availablePlayers)
                p.ClearPlaylist();

            if (closeAPL)
            {
                CloseAplList();
                currentLoadedApl = null;
            }
        }

        static FaderOnPin[] GetPinsToBind(int playersCount)
        {
            var pins = new FaderOnPin[playersCount];
            Array.Copy(KernelSettings.Settings.PinOrder, 0, pins, 0, playersCount);
            return pins;
        }

        static bool InitializeAsioSystem(string driverName)
        {
            try
            {
                AsioAudioManager.InitializeAudioDriver(driverName);
                SyncKernel.Trace.Information("Asio was initialized on device: {0}", driverName);
            }
            catch (Exception ex)
            {
                SyncKernel.Trace.Error("Error while initializing asio system.", ex);
                return false;
            }
            return true;
        }

        static DaldaRa.Player[] GetUnderlyingPlayers(Player[] availablePlayers)
        {
            var players = new DaldaRa.Player[availablePlayers.Length];
            for (int i = 0; i < availablePlayers.Length; i++)
                players[i] = availablePlayers[i].underlyingPlayer;

            return players;
        }

        #endregion

        #region Events

        //notifies local UI the currentItem was changed.
        public event EventHandler<CurrentItemChangedEventArgs> CurrentItemChanged;

        //notifies local UI that the playlist was modified.
        public event EventHandler<PlaylistUpdateEventArgs> ItemsInserted;
        
        //notifies local UI that item was reordered.
        public event EventHandler<PlaylistModifyEventArgs> ItemReordered;

        //notifies local UI that the playlist was modified.
        public event EventHandler<PlaylistUpdateEventArgs> ItemsRemoved;

        //notifies local UI that playlist was modified.
        public event EventHandler<PlaylistModifyEventArgs> ItemPlayInfoUpdated;

        //notifies local UI that the playlist was cleared.
        public event EventHandler PlaylistCleared;

        //notifies local UI that some change in fader state has been done.
        public event EventHandler FaderStatusChanged;

        //notifies local UI that playlist was completely loaded.
        public event EventHandler<PlaylistLoadedEventArgs> PlaylistLoaded;


        public event EventHandler AfterSeek;




        static void faderAdapter_FaderClosed(object sender, FaderChangedEventArgs e)
        {
            if (pinsToBind == null)
                return;

            for (int i = 0; i < Player.availablePlayers.Length; i++)
                if (e.Pin == pinsToBind[i])
                    Player.availablePlayers[i].FaderClosed();
        }


        static void faderAdapter_FaderOpened(object sender, FaderChangedEventArgs e)
        {
            if (pinsToBind == null)
                return;

            for (int i = 0; i < Player.availablePlayers.Length; i++)
                if (e.Pin == pinsToBind[i])
                    Player.availablePlayers[i].FaderOpened();
        }

        #endregion


        #region Fader
        /// <summary>
        /// Checks if the fader is currently open or closed.
        /// </summary>
        /// <returns>True if fader is open and false otherwise.</returns>
        public bool IsFaderOpen { get { return ReadFaderOpen(faderPin); } }

        #endregion
        #region Playlist
        /// <summary>
        /// Gets or sets playing item in the sound player.
        /// </summary>
        /// <remarks>Set accessor can accept a null reference for playing nothing.</remarks>
        public PlayItem CurrentItem
        {
            get { return currentItem; }
            private set
            {
                if (currentItem != null && currentItem.Equals(value))
                    return;

                var preIndex = currentItem == null ? -1 : currentItem.Index;

                if (currentItem != null)
                    currentItem.DetachFromPlayer();

                currentItem = value;

                OnCurrentItemChanged(preIndex);
            }
        }

        /// <summary>
        /// Gets ID of the device that the player is based on.
        /// </summary>
        public Channel DeviceID { get { return channel; } }

        /// <summary>
        /// Gets a value indicating whether or not the player is currently playing.
        /// </summary>
        /// <value>True if player is playing and false otherwise.</value>
        public bool IsPlaying { get { return underlyingPlayer.Status == AudioUnitStatus.Playing; } }

        /// <summary>
        /// Gets a value in <see cref="PlaybackStatus"/> enum indicating the current playing status of the player.
        /// </summary>
        public PlaybackStatus PlaybackStatus
        {
            get
            {
                if (underlyingPlayer != null)
                    switch (underlyingPlayer.Status)
                    {
                        case AudioUnitStatus.Paused:
                            return PlaybackStatus.Paused;
                        case AudioUnitStatus.Playing:
                            return PlaybackStatus.Playing;
                        case AudioUnitStatus.Stopped:
                            return PlaybackStatus.Stopped;
                    }
                return PlaybackStatus.Stopped;
            }
        }


        /// <summary>
        /// Gets the count of the items in playlist.
        /// </summary>
        public int PlaylistCount { get { return playlist.Count; } }


        /// <summary>
        /// the meter data for the left output channel.
        /// </summary>
        public MeterOutput LeftMeter { get { return underlyingPlayer.LeftMeter; } }

        /// <summary>
        /// the meter data for the right output channel.
        /// </summary>
        public MeterOutput RightMeter { get { return underlyingPlayer.RightMeter; } }


        /// <summary>
        /// re-sets specified index as playing item. independant of that if rov is open or closed.
        /// </summary>
        /// <param name="index">The index to be set as current playing item.</param>
        /// <remarks>This method directly sets specified index as current even if other items are playing back or if output is on other system.</remarks>
        internal void ForceSetIndexAsCurrent(int index)
        {
            PlayItem newItem;

            // A finished playlist has no current item, so the player is first brought out of the
            // finished state and then comes back here.
            if (isPlaylistFinished)
            {
                RestoreAfterPlaylistFinished(index);
                return;
            }

            try
            {
                // The mutex is owned per thread, so calls that re-enter this method on the same
                // thread, such as RemovePlayItems, do not block themselves.
                mutex.WaitOne();
                faderAdapter.BeginCritical();
                
                // Returning here still runs finally, so the mutex is released and the critical
                // section ended.
                if (index < 0 || index >= playlist.Count || (currentItem != null && index == currentItem.Index))
                    return;

                SyncKernel.Trace.Information("Forcibly Setting Index As Current:{0}", index);

                newItem = playlist[index];
                // The player goes on by itself to the queued next item: it has when it plays another
                // item than the current one's, and is about to when the current one has just played to
                // its end with the next still queued. It is left playing it, and the item is not reloaded.
                bool playerWentOn = currentItem != null && index == currentItem.Index + 1 && underlyingPlayer.CurrentPlayingItem != null &&
                    (underlyingPlayer.CurrentPlayingItem != currentItem.UnderlyingPlayItem || (itemPlayedToEnd && underlyingPlayer.HasNextItem));

                if (currentItem != null)
                {
                    // The handler is moved from the old current item to the new one, so only the
                    // current item's corrupt state enables or disables the fader.
                    currentItem.IsCorruptChanged -= item_IsCorruptChanged;
                    currentItem.DetachFromPlayer(!playerWentOn);
                }

                newItem.IsCorruptChanged += item_IsCorruptChanged;

                newItem.AttachToPlayer(underlyingPlayer, !playerWentOn);

                // The new item's media in the player, playing or about to be.
                DaldaRa.PlayItem media = newItem.UnderlyingPlayItem;
                if (media != null && (media == underlyingPlayer.CurrentPlayingItem || media == underlyingPlayer.NextItem))
                {
                    // Mark positions are stored as sample counts, e.g. a 2.5 s mark-in at 44100
                    // samples per second becomes sample 110250.
                    media.MarkInSamplePos = (uint)(newItem.PlaybackInfo.MarkIn.TotalSeconds * media.SampleStreamFormat.SamplesPerSecond);
                    // TimeSpan.MaxValue marks an item with no mark-out, so the mark-out sample
                    // position is left as the player set it.
                    if (!newItem.PlaybackInfo.MarkOut.Equals(TimeSpan.MaxValue))
                        media.MarkOutSamplePos = (uint)(newItem.PlaybackInfo.MarkOut.TotalSeconds * media.SampleStreamFormat.SamplesPerSecond);
                }


                // Looping is left to the audio player only for continuous items whose fader close
                // action is Loop; other loop items are reloaded in MediaReachedEnd.
                underlyingPlayer.Loop = newItem.PlaybackInfo.FaderCloseBehavior == FaderCloseBehavior.Loop && newItem.PlaybackInfo.Continuous;
                // The play count restarts whenever an item becomes current.
                newItem.CurrentPlayCount = 0;
                CurrentItem = newItem;

                LoadNextItem();
                SetFaderAdapterEnableness();
                SyncKernel.Trace.Verbose("faderAdapter Enabled:{0}", faderAdapter.GetEnabled(faderPin));

                // Only the system that holds the output sends the new index to its partner; a
                // failed send marks the remote system as corrupt and is not rethrown.
                if (ChangeOver.IsOutputOnMe)
                    if (SyncKernel.Kernel.CurrentMode == SynchronizationMode.Master || SyncKernel.Kernel.CurrentMode == SynchronizationMode.Slave)
                        //we need to sync with subordinate that index has changed.
                        try
                        {
                            SyncKernel.Trace.Verbose("Forcibly setting index on remote system.");
                            SyncKernel.RemoteKernel.SetIndexAsCurrent(this.index, index);
                        }
                        catch (Exception ex)
                        {
                            SyncKernel.Kernel.RemoteSystemIsCorrupt();
                            SyncKernel.Trace.Error("Setting index as current on remote system failed.", ex);
                        }
                

                UpdateAplStatus();
            }
            catch (Exception ex)
            {
                SyncKernel.Trace.Error("Error while setting index as current..", ex);
            }
            finally
            {
                this.mutex.ReleaseMutex();
                faderAdapter.EndCritical();
            }
        }

        private void LoadNextItem()
        {
            //we don't wanna load item while we are not in broadcast mode.
            if (!isInBroadcastMode)
                return;


            if (currentItem == null)
            {
                nextLoadedItem = null;
                return;
            }


            var currentIndex = currentItem.Index;
            var nextItem = currentIndex < playlist.Count - 1 ? playlist[currentIndex + 1] : null;
            bool isNextItemSet = false;

            if (nextItem != null)
            {
                var playInfo = nextItem.PlaybackInfo;
                if (playInfo.Continuous)
                {
                    // The next item is queued only when it is continuous, the current item does
                    // not loop on fader close, and media is already loaded in the player.
                    if (currentItem.PlaybackInfo.FaderCloseBehavior != FaderCloseBehavior.Loop && underlyingPlayer.HasMediaLoaded)
                    {
                        //avoiding double loadups
                        if (!nextItem.Equals(nextLoadedItem))
                        {
                            // The queued item carries its marks, in the file's samples, so it is heard
                            // from its mark-in to its mark-out.
                            WaveInfo sound = nextItem.SoundInfo;
                            underlyingPlayer.SetNextItem(sound == null ? new DaldaRa.PlayItem(new MediaURI(nextItem.Path))
                                : new DaldaRa.PlayItem(new MediaURI(nextItem.Path), (uint)(playInfo.MarkIn.TotalSeconds * sound.SamplesPerSecond),
                                    playInfo.MarkOut.Equals(TimeSpan.MaxValue) ? uint.MaxValue : (uint)(playInfo.MarkOut.TotalSeconds * sound.SamplesPerSecond)));
                            nextLoadedItem = nextItem;
                        }
                        isNextItemSet = true;
                    }
                }
            }


            if (!isNextItemSet)
            {
                // When no item may follow on its own, any queued item is cleared so playback stops
                // at the end of the current one.
                if (underlyingPlayer.HasNextItem)
                    underlyingPlayer.SetNextItem(null);

                nextLoadedItem = null;
            }

            SetFaderCloseAction();
        }

        private void SetFaderCloseAction()
        {
            //as soon as Current element set on player, fader's close action would not be changing.
            if (currentItem == null)
                return;

            if (currentItem.PlaybackInfo.FaderCloseBehavior == FaderCloseBehavior.JumpToNext)
            {
                // JumpToNext rewinds and moves on only when the next item is already queued;
                // otherwise closing the fader pauses.
                if (nextLoadedItem != null)
                    faderAdapter.SetCloseAction(faderPin, FaderAction.RewindCounterClockWiseThenNext);
                else
                    faderAdapter.SetCloseAction(faderPin, FaderAction.Pause);
            }
            else
                faderAdapter.SetCloseAction(faderPin, FaderAction.Nothing);

        }


        /// <summary>
        /// Updates remote counterpart of specified item.
        /// </summary>
        /// <param name="item">The item whose remote counterpart is supposed to be updated.</param>
        internal void UpdateplayItemCounterpart(PlayItem item)
        {
            try
            {
                playlist[item.Index].SetRemoteCounterpart(item);
                SyncKernel.Trace.Verbose("Playitem Counterpart Was Updated");
            }
            catch (Exception ex)
            {
                SyncKernel.Trace.Error("Error While updating remote counterpart of item:{0}", ex, item);
            }
        }

        /// <summary>
        /// sets the device for underlying sound player.
        /// </summary>
        /// <param name="deviceId">The new device ID of the underlying sound player.</param>
        internal void SetDevice(Channel deviceId) { }

        /// <summary>
        /// Updates play info of item in specified index with specifed new one.
        /// </summary>
        /// <param name="index">The index of item to refresh its playback info.</param>
        /// <param name="info">The new playback info to be set.</param>
        internal void UpdatePlayInfo(int index, SoundPlaybackInfo info)
        {
            try
            {
                if (index < 0 || index >= playlist.Count)
                {
                    SyncKernel.Trace.Verbose("Invalid Index for playinfo Update, index is:{0}, Total:{1}", index, playlist.Count);
                    return;
                }


                // Changes to the current item's playback info are also pushed to the live audio
                // player; other items take them when they become current.
                if (isInBroadcastMode && currentItem != null && index == currentItem.Index)
                {
                    if (info.FaderCloseBehavior == FaderCloseBehavior.JumpToNext)
                        faderAdapter.SetCloseAction(faderPin, FaderAction.Pause);
                    else
                        faderAdapter.SetCloseAction(faderPin, FaderAction.Nothing);

                    //change loop only for the item that is currently playing.
                    underlyingPlayer.Loop = info.FaderCloseBehavior == FaderCloseBehavior.Loop && info.Continuous;

                    underlyingPlayer.CurrentPlayingItem.MarkInSamplePos = (uint)(info.MarkIn.TotalSeconds * underlyingPlayer.CurrentPlayingItem.SampleStreamFormat.SamplesPerSecond);
                    // MaxValue marks an item with no mark-out, which the player takes as uint.MaxValue,
                    // as for the queued next item.
                    underlyingPlayer.CurrentPlayingItem.MarkOutSamplePos = info.MarkOut.Equals(TimeSpan.MaxValue) ? uint.MaxValue
                        : (uint)(info.MarkOut.TotalSeconds * underlyingPlayer.CurrentPlayingItem.SampleStreamFormat.SamplesPerSecond);
                }


                SyncKernel.Trace.Verbose("Old Playinfo:{0}, new PlayInfo:{1}", playlist[index].PlaybackInfo, info);
                playlist[index].PlaybackInfo = info;
                SyncKernel.Trace.Information("PlayInfo of index \"{0}\" updated.", index);

                LoadNextItem();

                if (ItemPlayInfoUpdated != null)
                    owner.BeginInvoke(new MethodInvoker(() => ItemPlayInfoUpdated(this, new PlaylistModifyEventArgs(playlist[index]))));

            }
            catch (Exception ex)
            {
                SyncKernel.Trace.Error("Error While Trying to Update Playinfo", ex);
                throw ex;
            }
        }

        /// <summary>
        /// inserts new playitem into the specified index.
        /// </summary>
        /// <param name="startIndex"> Zero-based index where new item is to be inserted.</param>
        /// <param name="items"> New playitems to be inserted.</param>
        internal void InsertPlayItems(int startIndex, params PlayItem[] items)
        {
            int totalBeforeInsert = playlist.Count;
            CoreInsertPlayItems(startIndex, items, true);
            // Inserting into an empty playlist in broadcast mode makes the first item current;
            // otherwise only playlist-file statuses are refreshed.
            if (isInBroadcastMode && totalBeforeInsert == 0)
                SetIndexAsCurrent(0);
            else
                UpdateAplStatus();

            LoadNextItem();
        }

        /// <summary>
        /// inserts new playitem into the specified index.
        /// </summary>
        /// <param name="startIndex"> Zero-based index where new item is to be inserted.</param>
        /// <param name="items"> New apl items to be inserted.</param>
        internal void InsertPlayItems(int startIndex, params AplItem[] items)
        {
            var newItems = CreatePlayItemFromAplItem(items);

            InsertPlayItems(startIndex, newItems);

        }


        /// <summary>
        /// Reorders PlayItem from <paramref name="oldIndex"/> to <paramref name="newIndex"/>
        /// </summary>
        /// <param name="oldIndex">index of the target item to be reordered.</param>
        /// <param name="newIndex">index to which the item is to be placed.</param>
        internal void ReorderPlayItem(int oldIndex, int newIndex)
        {
            try
            {
                // newIndex is the position before removal, so moving an item down shifts it by
                // one. Moving from 1 to 4 places it at 3 in the list after removal.
                if (oldIndex < newIndex)
                    newIndex--;

                PlayItem item = playlist[oldIndex]; //save Item in ToMoveUp index
                playlist.RemoveAt(oldIndex);
                playlist.Insert(newIndex, item);

                RefreshItemIndexes();
                SyncKernel.Trace.Information("Playitem reordered from:{0} to {1}", oldIndex, newIndex);

                if (ItemReordered != null)
                    owner.BeginInvoke(new MethodInvoker(() =>
                    {
                        ItemReordered(this, new PlaylistModifyEventArgs(item, oldIndex));
                    }));

                LoadNextItem();
            }
            catch (Exception ex)
            {

                SyncKernel.Trace.Error("Error While Trying to Reorder Item:{0} to {1}", ex, oldIndex, newIndex);
                throw ex;
            }
        }

        /// <summary>
        /// removes playitem(s) from the playlist.
        /// </summary>
        /// <param name="startIndex">The zero-based index of item to start removing from.</param>
        /// <param name="count">The count of playitems to be removed.</param>
        internal void RemovePlayItems(int startIndex, int count)
        {
            Action removePending = null;


            try
            {
                // This indexing check throws ArgumentOutOfRangeException for a bad start index
                // before anything is changed.
                var dummy = playlist[startIndex];


                // The current item is moved off the removed range first: to the item after the
                // range, else the item before it, else none.
                if (currentItem != null && currentItem.Index >= startIndex && currentItem.Index < startIndex + count)
                {
                    if (startIndex + count < playlist.Count)
                        //try selecting next if item being removed is current item.
                        ForceSetIndexAsCurrent(startIndex + count);
                    else
                        if (startIndex > 0)
                        //try selecting previous item, so select after index is not accessible
                        ForceSetIndexAsCurrent(startIndex - 1);
                    else
                        //we have to be in mute state.
                        CurrentItem = null;
                }

                for (int i = startIndex; i < startIndex + count; i++)
                {
                    //remove item from playlist will cause the next item to be unloaded.
                    if (playlist[i].Equals(nextLoadedItem))
                        underlyingPlayer.SetNextItem(null);


                    playlist[i].SetPlayer(null);
                    playlist[i].Dispose();
                }
                playlist.RemoveRange(startIndex, count);

                SyncKernel.Trace.Information("Playitems removed starting at index:{0} , count:{1}", startIndex, count);

                RefreshItemIndexes();

                if (ItemsRemoved != null)
                    owner.Invoke(removePending = () => { ItemsRemoved(this, new PlaylistUpdateEventArgs(startIndex, count)); });

                LoadNextItem();
            }
            catch (Exception ex)
            {
                SyncKernel.Trace.Error("Error While Trying to Remove Playitem:{0}", ex, startIndex);
                throw ex;
            }
        }
        /// <summary>
        /// Clears all items in the playlist.
        /// </summary>
        internal void ClearPlaylist()
        {

            // Items are dropped without being detached or disposed, unlike in RemovePlayItems.
            playlist.Clear();
            CurrentItem = null;
            SyncKernel.Trace.Information("Playlist was cleared.");

            if (PlaylistCleared != null)
                owner.BeginInvoke (new MethodInvoker (() => PlaylistCleared(this, EventArgs.Empty)));  
        }

        /// <summary>
        /// Plays back current item. should be called only when seek action is completed.
        /// </summary>
        /// <returns></returns>
        internal bool Play()
        {
            if (!isInBroadcastMode)
                return false;

            // Nothing is played when there is no current item, as in a finished playlist.
            if (currentItem == null || currentItem.MediaStatus != MediaStatus.Ok)
                return false;

            try
            {
                underlyingPlayer.Play();
            }
            catch (Exception ex)
            {
                SyncKernel.Trace.Error("Error While trying to play, player {0}.", ex, index);
                return false;
            }

            SyncKernel.Trace.Information("Played itemindex \"{0}\" successfully.", currentItem.Index);
            return true;
        }

        /// <summary>
        /// Stops current playing item.
        /// </summary>
        /// <returns>True if operation succeeded.</returns>
        internal bool Stop()
        {
            try
            {
                //we will not allow callback to get called. we will reset all states explicitely.
                underlyingPlayer.Stop(true);
            }
            catch (Exception ex)
            {
                SyncKernel.Trace.Error("Error While trying to stop player {0}.", ex, index);
                return false;
            }
            SyncKernel.Trace.Information("Player {0} Stopped", index);
            return true;
        }

        /// <summary>
        /// Pauses current playing item.
        /// </summary>
        /// <returns>True if operation succeeded.</returns>
        internal bool Pause()
        {
            if (underlyingPlayer.Status == AudioUnitStatus.Stopped)
            {
                SyncKernel.Trace.Verbose("Cannot pause sound while it is stopped. player {0}", index);
                return false;
            }

            try
            {
                underlyingPlayer.Pause();
            }
            catch (Exception)
            {
                return false;
            }
            SyncKernel.Trace.Information("Player {0} Paused.", index);

            return true;
        }

        /// <summary>
        /// Plays next sound item.
        /// </summary>
        /// <returns>True if operation succeeded.</returns>
        internal bool Next()
        {
            if (!isInBroadcastMode)
                return false;

            // On the last item no next exists; when there is no current item, currentItem.Index
            // throws and the catch returns false.
            if (currentItem != null && currentItem.Index == playlist.Count - 1)
            {
                SyncKernel.Trace.Verbose("Next Commmand rejected. in player {0}", index);
                return false;
            }

            try
            {
                SetIndexAsCurrent(currentItem.Index + 1);
                SyncKernel.Trace.Information("Next Command Performed. player {0}", index);
                return true;

            }
            catch (Exception ex)
            {
                SyncKernel.Trace.Error("Error While trying to Next(). in player {0}", ex, index);
                return false;
            }
        }

        /// <summary>
        /// Plays previous sound item.
        /// </summary>
        /// <returns>True if operation succeeded.</returns>
        internal bool Previous()
        {
            if (!isInBroadcastMode)
                return false;

            if (currentItem != null && currentItem.Index == 0)
            {
                SyncKernel.Trace.Verbose("Previous Commmand rejected. in player {0}", index);
                return false;
            }


            try
            {
                // In a finished playlist Previous brings back the last item instead of stepping
                // back from a current item.
                if (isPlaylistFinished)
                    RestoreAfterPlaylistFinished(playlist.Count - 1);
                else
                    SetIndexAsCurrent(currentItem.Index - 1);

                SyncKernel.Trace.Information("Previous Command Performed. in player {0}", index);
                return true;
            }
            catch
            {
                return false;
            }
        }


        internal void LoadPlaylist(PlayItem[] counterpartItems)
        {
            playlist.Clear();
            CurrentItem = null;

            foreach (var item in counterpartItems)
                playlist.Add(new PlayItem(item.Path, item.PlaybackInfo, item));
            foreach (var item in playlist)
                item.SetPlayer(this);

            RefreshItemIndexes();
            SyncKernel.Trace.Information("Playlist Loaded with counterpart items.");

            OnPlaylistLoaded(false);
        }

        internal void LoadPlaylist(AplFaderPlayList aplPlayList)
        {
            playlist.Clear();
            CurrentItem = null;


            var playInfo = SoundPlaybackInfo.CreateNew();
            var playPos = -1;

            var aplItems = new AplItem[aplPlayList.Items.Count];
            aplPlayList.Items.CopyTo(aplItems, 0);

            PlayItem[] newItems = CreatePlayItemFromAplItem(aplItems);
            
            
            // Playback resumes at the first item not marked Played in the file; if every item was
            // played, the playlist is finished as soon as it loads.
            for (int i = 0; i < newItems.Length; i++)
                if (aplPlayList.Items[i].Status != ItemStatus.Played)
                {
                    playPos = i;
                    break;
                }

            // No inserted event is raised here; OnPlaylistLoaded(true) tells the UI about the
            // whole list instead.
            CoreInsertPlayItems(0, newItems, false);


            OnPlaylistLoaded(true);


            if (playlist.Count > 0 && isInBroadcastMode)
            {
                if (playPos != -1)
                {
                    SetIndexAsCurrent(playPos);
                    return;
                }
                else
                    PlaylistFinished();
            }
        }

        #endregion

        internal bool Seek(uint position)
        {
            try
            {
                // position is in milliseconds.
                underlyingPlayer.Seek(TimeSpan.FromMilliseconds(position));
            }
            catch (Exception ex)
            {
                SyncKernel.Trace.Error("Error While trying to Seek. in player {0}", ex, index);
                return false;
            }

            return true;
        }

        void CoreInsertPlayItems(int startIndex, PlayItem[] items, bool raiseEvent)
        {
            try
            {
                // An index past the end is logged and ignored, not thrown; an index equal to Count
                // appends.
                if (startIndex > playlist.Count)
                {
                    SyncKernel.Trace.Critical("Player {0}:Requesting for item insert in index:{1}, while Total is:{2}", index, startIndex, playlist.Count);
                    return;
                }

                playlist.InsertRange(startIndex, items);

                foreach (var i in items)
                    i.SetPlayer(this);

                SyncKernel.Trace.Information("Player {0}:Playitems with length:{1} was inserted at:{2}", index, items.Length, startIndex);

                RefreshItemIndexes();

                if (raiseEvent && ItemsInserted != null)
                    owner.BeginInvoke(ItemsInserted, this, new PlaylistUpdateEventArgs(startIndex, items.Length));

                // Inserting into a finished playlist makes the new last item current again.
                if (isPlaylistFinished)
                    RestoreAfterPlaylistFinished(playlist.Count-1);
            }
            catch (Exception ex)
            {

                SyncKernel.Trace.Error("Error While Trying to InsertPlayItem", ex);
                throw ex;
            }
        }
        string ResolveFilePath(AplItem item)
        {
            string tmpPath = item.FilePath;

            // The stored path wins when network playback is off or the file exists; only otherwise
            // is a path rebuilt from the item's source.
            if (!KernelSettings.Settings.AllowOverNetworkPlayback || (!string.IsNullOrEmpty(tmpPath) && File.Exists(tmpPath)))
                return tmpPath;

            var match = fileNameReplaceRegEx.Match(item.Source);

            // One group for each token after the format string, e.g. a build string
            // "{0}\{1};dir;name" yields two groups that fill {0} and {1}.
            var groups = new Group[fileSourceBuildTokens.Length - 1];

            for (int i = 0; i < groups.Length; i++)
                groups[i] = match.Groups[fileSourceBuildTokens[i + 1]];

            return string.Format(fileSourceBuildTokens[0], groups);
        }

        //this method uses currentItem, thus should be called after the item has been loaded.
        void UpdateAplStatus()
        {

            // Statuses are written only when the first item has a playlist-file entry, which
            // stands for the whole list.
            if (playlist.Count == 0 || playlist[0].CorrespondingAplItem == null)
                return;

            if (currentItem == null)
            {
                // With no current item, every item is Played once the playlist has finished and
                // Playing otherwise.
                var status = isPlaylistFinished ? ItemStatus.Played : ItemStatus.Playing;
                foreach (var item in playlist)
                    SetAplStatusToItem(item, status);
            }
            else
            {
                for (int i = 0; i < currentItem.Index; i++)
                    SetAplStatusToItem(playlist[i], ItemStatus.Played);

                SetAplStatusToItem(currentItem, ItemStatus.Playing);

                // Only the item directly after the current one is Loaded; later items are InQueue.
                if (currentItem.Index != playlist.Count - 1)
                SetAplStatusToItem(playlist[currentItem.Index + 1], ItemStatus.Loaded);

                for (int i = currentItem.Index + 2; i < playlist.Count; i++)
                    SetAplStatusToItem(playlist[i], ItemStatus.InQueue);
            }
        }

        void SetAplStatusToItem(PlayItem item, ItemStatus status)
        {
            //no correspondings.
            if (item.CorrespondingAplItem == null)
                return;

            // An item with bad media is always written as Corrupt, whatever status was asked for.
            if (item.MediaStatus != MediaStatus.Ok)
                item.CorrespondingAplItem.Status = ItemStatus.Corrupt;

            else
                item.CorrespondingAplItem.Status = status;
        }

        void SetFaderAdapterEnableness()
        {
            // The fader is enabled only for media that is Ok, and when this system does not hold
            // the output the remote copy must be Ok too.
            faderAdapter.SetEnabled(faderPin, currentItem.MediaStatus == MediaStatus.Ok);

            if (!ChangeOver.IsOutputOnMe)
            {
                // This is only logged; a missing remote copy then throws at the next line.
                if (currentItem.RemoteCounterpart == null)
                    SyncKernel.Trace.Critical("SetIndexAsCurrent:Output is not on this system and an item was found without remote counterpart.");

                faderAdapter.SetEnabled(faderPin, faderAdapter.GetEnabled(faderPin) && currentItem.RemoteCounterpart.MediaStatus == MediaStatus.Ok);
            }
        }
        void RestoreAfterPlaylistFinished(int itemToActivate)
        {
            SyncKernel.Trace.Verbose("Restoring after playlist finish to index:{0}", itemToActivate);

            isPlaylistFinished = false;
            ForceSetIndexAsCurrent(itemToActivate);


            SetFaderAdapterEnableness();
        }

        /// <summary>
        /// Sets a playing item in the sound player.
        /// </summary>
        /// <param name="index">index of playitem to be assigned as current play item.</param>
        /// <remarks>Use This method as alternative to <see cref="CurrentItem"/> property if you need the change notifying event to fire.</remarks>
        void SetIndexAsCurrent(int index)
        {
            // Only the system holding the output changes items; the other system follows through
            // ForceSetIndexAsCurrent from remote calls.
            if (ChangeOver.IsOutputOnMe)
                ForceSetIndexAsCurrent(index);
        }

        #region
        void RefreshItemIndexes()
        {
            //Write all indexes to new location
            for (int i = 0; i < playlist.Count; i++)
                playlist[i].Index = i;

        }

        void TimerTick(object state)
        {
            MethodInvoker abc = null;

            // Skipping a disposed owner avoids Invoke throwing while the window closes.
            if (Owner.IsDisposed)
                return;

            try
            {
                // The tick runs on a thread-pool thread and calls the item's TimerTick on the UI
                // thread; errors are swallowed so the timer keeps running.
                Owner.Invoke(abc = () =>
                     {
                         try
                         {
                             if (CurrentItem == null || currentItem.IsDisposed)
                                 return;
                             CurrentItem.TimerTick();
                         }
                         catch { }
                     });
            }
            catch
            { }


        }

        void PlaylistFinished()
        {
            SyncKernel.Trace.Verbose("Playlist finished.");
            isPlaylistFinished = true;
            // The fader is disabled so opening it cannot start anything until new items arrive or
            // an index is set.
            faderAdapter.SetEnabled(faderPin, false);

            if (currentItem != null)
                CurrentItem.DetachFromPlayer();

            CurrentItem = null;
        }

        private void OnCurrentItemChanged(int preIndex)
        {
            var args = new CurrentItemChangedEventArgs(preIndex);
            if (CurrentItemChanged != null)
                owner.BeginInvoke(new MethodInvoker(() => { CurrentItemChanged(this, args); }));
        }

        private void OnFaderStatusChanged()
        {
            owner.BeginInvoke(new MethodInvoker(() =>
            {
                if (FaderStatusChanged != null)
                    FaderStatusChanged(this, EventArgs.Empty);
            }));
        }

        private void OnPlaylistLoaded(bool fromApl)
        {
            if (PlaylistLoaded != null)
                owner.Invoke(PlaylistLoaded, this, new PlaylistLoadedEventArgs(fromApl));
        }

        bool Initialize(Control owner, Channel channel)
        {
            try
            {
                this.channel = channel;

                // The buffer block size setting is in kilobytes, e.g. 64 gives 65536-byte blocks.
                underlyingPlayer = DaldaRa.Player.CreatePlayer(1024 * KernelSettings.Settings.BufferBlockSizeKBs, KernelSettings.Settings.BufferBlockCount, channel, owner);
                underlyingPlayer.SetNextItemFunctionality(true);

                underlyingPlayer.MediaReachedEnd += new EventHandler<DaldaRa.PlayerEventArgs>(underlyingPlayer_MediaReachedEnd);
                underlyingPlayer.StatusChanged += new EventHandler<StatusChangedEventArgs>(underlyingPlayer_StatusChanged);
                underlyingPlayer.Seeked += new EventHandler<SeekedEventArgs>(underlyingPlayer_Seeked);

                // The audio player does not load on its own after an item ends; MediaReachedEnd
                // decides the next step.
                underlyingPlayer.AutoLoadAfterReachedEnd = false;
                // The timer is created stopped; StatusChanged starts it at a 100 ms interval while
                // playing and stops it otherwise.
                tmr = new System.Threading.Timer(TimerTick, null, Timeout.Infinite, Timeout.Infinite);
                SyncKernel.Trace.Verbose("Player UpdateUI timer started.");
            }
            catch (Exception ex)
            {
                SyncKernel.Trace.Error("Player Initialization Failed", ex);
                return false;
            }
            return true;
        }

        void FaderClosed()
        {
            var previousItem = currentItem;

            OnFaderStatusChanged();

            if (!isInBroadcastMode)
                return;

            SyncKernel.Trace.Information("Fader closed In broadcast mode.");

            // When media ended on its own, that end already counted a play and moved on; the fader
            // close that follows is ignored once.
            if (itemPlayedToEnd)
            {
                //prevent double count of playcounts.

                SyncKernel.Trace.Verbose("Fader close Ignored.");
                itemPlayedToEnd = false;
                return;
            }

            if (isPlaylistFinished)
                return;

            try
            {
                lock (currentObjectLock)
                {
                    // If a media-end event changed the item while this handler waited for the
                    // lock, this close belongs to the old item and is dropped.
                    if (previousItem != null && !previousItem.Equals(currentItem))
                        return;

                    if (currentItem != null)
                        if (currentItem.PlaybackInfo.FaderCloseBehavior == FaderCloseBehavior.JumpToNext || CurrentItem.MediaStatus != MediaStatus.Ok)
                        {
                            if (CurrentItem.MediaStatus == MediaStatus.Ok)
                            {
                                currentItem.CurrentPlayCount += 1;
                                SyncKernel.Trace.Information("Playcount Incremented to:{0}", currentItem.CurrentPlayCount);
                            }


                            if (this.currentItem.PlaybackInfo.FaderCloseBehavior == FaderCloseBehavior.JumpToNext || CurrentItem.MediaStatus != MediaStatus.Ok)
                                if (this.currentItem.Index != playlist.Count - 1)
                                    SetIndexAsCurrent(currentItem.Index + 1);
                                else
                                    PlaylistFinished();
                        }
                }
            }
            catch (Exception ex)
            {
                SyncKernel.Trace.Error("Error while trying to handle faderclose itemchange.action on fader was:{0}.", ex, currentItem.PlaybackInfo.FaderCloseBehavior);
            }

            // On the system without the output, pausing on fader close jumps to the remote play
            // position so both stay aligned; a failed query marks the remote system corrupt.
            if (!ChangeOver.IsOutputOnMe && CurrentItem != null && CurrentItem.MediaStatus == MediaStatus.Ok)
                if (faderAdapter.GetEnabled(faderPin))
                    if (currentItem.PlaybackInfo.FaderCloseBehavior == FaderCloseBehavior.Pause)
                    {
                        //this has been added to avoid that little drift of half a second after fader pause that happens in slave system.
                        uint playPos;
                        try
                        {
                            playPos = SyncKernel.RemoteKernel.CurrentPlayPosition(index);
                        }
                        catch (Exception ex)
                        {
                            SyncKernel.Trace.Error("Error while trying to get remote system's playback position for exact synchronization.", ex);
                            SyncKernel.Kernel.RemoteSystemIsCorrupt();
                            return;
                        }

                        underlyingPlayer.Seek(playPos);
                        SyncKernel.Trace.Verbose("Item play position aligned with master output system on:{0}ms", playPos);
                    }
        }

        void FaderOpened()
        {
            // Opening the fader clears the flag, so a later close is handled even when no close
            // followed the last media end.
            itemPlayedToEnd = false;
            OnFaderStatusChanged();

            if (isInBroadcastMode)
                SyncKernel.Trace.Information("Fader opended in Broadcast mode.");
        }
        PlayItem[] CreatePlayItemFromAplItem(params AplItem[] aplItems)
        {
            string path;
            PlayItem newPlayItem;

            // A single playback info object is reused for every item; each field is reassigned on
            // every pass, and an unmatched fader-close value keeps whatever the previous item set.
            var playInfo = SoundPlaybackInfo.CreateNew();
            List<PlayItem> result = new List<PlayItem>(aplItems.Length);

            
            for (int i = 0; i < aplItems.Length; i++)
            {
                var aplItem = aplItems[i];
                var tmpPath = ResolveFilePath(aplItem);

                path = tmpPath;

                playInfo.Continuous = aplItem.IsContinuous;
                switch (aplItem.FaderClose)
                {
                    case FaderCloseActionInAPL.Switch:
                        playInfo.FaderCloseBehavior = FaderCloseBehavior.JumpToNext;
                        break;
                    case FaderCloseActionInAPL.Loop:
                        playInfo.FaderCloseBehavior = FaderCloseBehavior.Loop;
                        break;
                    case FaderCloseActionInAPL.Pause:
                        playInfo.FaderCloseBehavior = FaderCloseBehavior.Pause;
                        break;
                    default:
                        break;
                }
                playInfo.MarkIn = aplItem.MarkIn;
                playInfo.MarkOut = aplItem.MarkOut;

                // A zero mark-out in the playlist file means no mark-out, so it becomes
                // TimeSpan.MaxValue, the value the rest of the player checks for.
                if (playInfo.MarkOut.Equals(TimeSpan.Zero))
                    playInfo.MarkOut = TimeSpan.MaxValue;


                newPlayItem = new PlayItem(path, playInfo);

                newPlayItem.SetPlayer(this);
                newPlayItem.CorrespondingAplItem = aplItem;
                newPlayItem.IsOriginator = true;
                result.Add(newPlayItem);
            }
            return result.ToArray();
        }
        #endregion

        #region Internal Methods
        public PlayItem[] GetPlayItems()
        {
            return playlist.ToArray();
        }

        public void GetPlayItems(int firstItemIndex, PlayItem[] items, int arrayStartIndex, int count)
        {
            playlist.CopyTo(firstItemIndex, items, arrayStartIndex, count);
        }

         /// <summary>
        /// Gets current playing position of currentItem in the underlying player.
        /// </summary>
        /// <returns>A value indicating the current playing position.</returns>
        public uint GetPlayPosition()
        {
          return underlyingPlayer.GetSamplePosition();
        }
        
        #endregion

        #region Player Events'
        private void underlyingPlayer_StatusChanged(object sender, StatusChangedEventArgs e)
        {
            if (e.CurrentStatus == AudioUnitStatus.Playing)
                tmr.Change(0, timerinterval);
            else
                tmr.Change(Timeout.Infinite, Timeout.Infinite);

            if (e.CurrentStatus == AudioUnitStatus.Stopped)
                nextLoadedItem = null;
        }

        void underlyingPlayer_MediaReachedEnd(object sender, DaldaRa.PlayerEventArgs e)
        {
            //player has played to end while current item is null! This should not happen.

            if (currentItem == null)
                return;


            lock (currentObjectLock)
            {
                // An end event for an item other than the current one, such as a queued item, is
                // ignored.
                if (currentItem.UnderlyingPlayItem != null && !currentItem.UnderlyingPlayItem.Equals(e.Item))
                    return;

                try
                {
                    // The flag makes the next fader close be ignored so the play is not counted
                    // twice.
                    itemPlayedToEnd = true;
                    currentItem.CurrentPlayCount += 1;

                    if (CurrentItem.PlaybackInfo.FaderCloseBehavior == FaderCloseBehavior.Loop)
                    {
                        // Continuous loop items repeat inside the audio player; others are
                        // reloaded here to rewind.
                        if (!CurrentItem.PlaybackInfo.Continuous)
                            currentItem.LoadIntoPlayer();

                        SyncKernel.Trace.Information("Played {0} times, rewinding.", currentItem.CurrentPlayCount);
                        return;
                    }

                    SyncKernel.Trace.Information("Current Item playback finished.");
                    if (currentItem.Index == playlist.Count - 1)
                        PlaylistFinished();

                    else
                    {
                        var currentIdx = currentItem.Index;

                        try
                        {
                            SetIndexAsCurrent(currentIdx + 1);
                            // A continuous next item keeps playing without a fader move, so the
                            // next fader close must be handled normally.
                            if (currentItem.PlaybackInfo.Continuous)
                                itemPlayedToEnd = false;
                        }
                        catch (Exception ex)
                        {
                            SyncKernel.Trace.Error("Error when trying to set next item (index {0}) as active, when current item playback finished. total items:{1}", ex, currentIdx, playlist.Count);
                        }

                    }
                }
                catch (Exception ex)
                {
                    SyncKernel.Trace.Error("Error Occured when current item finished.", ex);
                }
            }
        }

        void underlyingPlayer_Seeked(object sender, SeekedEventArgs e)
        {
            if (AfterSeek != null)
                AfterSeek(this, EventArgs.Empty);
        }
        void item_IsCorruptChanged(object sender, EventArgs e)
        {

            // Only the current item has this handler, so the fader follows that item's media
            // state.
            faderAdapter.SetEnabled(faderPin, ((PlayItem)sender).MediaStatus == MediaStatus.Ok);

            SyncKernel.Trace.Verbose("faderAdapter Enabled:{0}", faderAdapter.GetEnabled(faderPin));
        }
        #endregion
    }
}
