/*
 * Builds the Playout window in code and, on Load, starts the kernel. It enumerates devices,
 * initializes the players on the fader channels, optionally opens fader and changeover hardware on
 * a serial port, hooks kernel and fader events, then starts broadcasting. Every kernel and fader
 * event is marshalled to the window's thread with BeginInvoke before it touches controls. Each
 * fader change rebuilds that fader's whole column of PlayItemUI rows, and nothing is listed until
 * a user is logged in. Slow kernel calls go through a single static background thread that runs
 * queued MethodInvokers in order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using DaldaRa;
using Playout.Kernel;
using KernelPlayer = Playout.Kernel.Player;
using KernelSettingsFile = Playout.Kernel.Settings;

namespace Playout.UI
{
    /// <summary>
    /// The Playout program's window: it starts the kernel on the devices of its settings, shows each fader's
    /// playlist as rows, opens and saves APL playlists, asks for a login when the kernel wants one and previews
    /// items. Kernel calls that may take long are queued to a worker thread (QueueWorkItem).
    /// </summary>
    public class Main : Form
    {
        /// <summary>
        /// The queue and worker are shared by every Main instance, and the queue object itself is
        /// the lock that guards them.
        /// </summary>
        static readonly Queue<MethodInvoker> work = new Queue<MethodInvoker>();
        /// <summary>
        /// The worker is created on the first QueueWorkItem and never ends; it runs as a background
        /// thread, so it does not keep the process alive.
        /// </summary>
        static Thread worker;

        readonly FlowLayoutPanel[] faders = new FlowLayoutPanel[2];
        /// <summary>
        /// There is a single preview player; previewed records which row currently owns it.
        /// </summary>
        readonly LanroTia.SmallPlayer preview = new LanroTia.SmallPlayer { Dock = DockStyle.Bottom };
        readonly ToolStripStatusLabel status = new ToolStripStatusLabel();
        readonly ToolStripStatusLabel state = new ToolStripStatusLabel();
        LanroTia.IPreviewable previewed;

        public Main()
        {
            Text = "Playout";
            ClientSize = new Size(1600, 800);
            var menu = new MenuStrip();
            var file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add(new ToolStripMenuItem("&Open playlist...", null, delegate { OpenPlaylist(); }) { Name = "mnuOpen" });
            file.DropDownItems.Add(new ToolStripMenuItem("&Save playlist...", null, delegate { SavePlaylist(); }) { Name = "mnuSave" });
            // Logout is queued to the worker, so the menu click does not wait on the kernel.
            file.DropDownItems.Add(new ToolStripMenuItem("Log &out", null, delegate { QueueWorkItem(SyncKernel.Kernel.LogoutUser); }) { Name = "mnuLogout" });
            file.DropDownItems.Add(new ToolStripMenuItem("E&xit", null, delegate { Close(); }));
            menu.Items.Add(file);
            var split = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            split.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            split.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            // There are only two columns; Start and ShowPlaylist ignore any fader beyond the
            // second.
            for (int i = 0; i < faders.Length; i++)
            {
                faders[i] = new FlowLayoutPanel { Name = "fader" + i, Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
                split.Controls.Add(faders[i], i, 0);
            }
            var statusStrip = new StatusStrip();
            statusStrip.Items.Add(state);
            statusStrip.Items.Add(status);
            // Docked controls are laid out from the last added to the first, so the Fill panel
            // added first gets the space the status strip, menu and preview leave.
            Controls.Add(split);
            Controls.Add(preview);
            Controls.Add(menu);
            Controls.Add(statusStrip);
            MainMenuStrip = menu;
            // Start runs on Load, when the window's handle exists for BeginInvoke; the window
            // itself is passed to InitializePlayers.
            Load += delegate { Start(); };
        }

        /// <summary>Runs a kernel call on the worker thread, in the order queued.</summary>
        public static void QueueWorkItem(MethodInvoker item)
        {
            // Enqueue, the thread start and Pulse all happen under one lock, and Work checks the
            // count under the same lock, so a pulse cannot fall between its check and its Wait.
            lock (work)
            {
                work.Enqueue(item);
                if (worker == null)
                {
                    worker = new Thread(Work) { IsBackground = true, Name = "Kernel work" };
                    worker.Start();
                }
                System.Threading.Monitor.Pulse(work);
            }
        }

        static void Work()
        {
            while (true)
            {
                MethodInvoker item;
                lock (work)
                {
                    // A loop rather than an if makes the thread wait again whenever it wakes to an
                    // empty queue.
                    while (work.Count == 0)
                        System.Threading.Monitor.Wait(work);
                    item = work.Dequeue();
                }
                // The item runs outside the lock, so new items can be queued meanwhile; a failure
                // is only traced, and the thread moves on to the next item.
                try
                {
                    item();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("Kernel call failed: " + ex);
                }
            }
        }

        /// <summary>The channels of the faders: the broadcast outputs of the settings, else the first devices found.</summary>
        static Channel[] FaderChannels(KernelSettingsFile settings)
        {
            // At most two configured channels are taken, with nulls skipped; settings of null, A,
            // B, C give A and B.
            var channels = new List<Channel>();
            foreach (Channel channel in settings.BroadcastOutputDevice)
                if (channel != null && channels.Count < 2)
                    channels.Add(channel);
            // Only when none is configured, the fallback is the first waveOut device twice, or
            // that device and the first DirectSound output when one exists.
            if (channels.Count == 0)
            {
                channels.Add(DeviceEnumerator.WaveoutDevices[0]);
                channels.Add(DeviceEnumerator.DirectsoundOutputDevices.Length > 0 ? DeviceEnumerator.DirectsoundOutputDevices[0] : DeviceEnumerator.WaveoutDevices[0]);
            }
            return channels.ToArray();
        }

        void Start()
        {
            KernelSettingsFile settings = KernelSettingsFile.CurrentSetting;
            DeviceEnumerator.EnumerateDevices();
            // A failed start is only reported in the status bar; the rest of Start still runs.
            if (!KernelPlayer.InitializePlayers(this, settings.AsioDriverName, FaderChannels(settings)))
                status.Text = "The players could not be started.";
            // A port number of 0 or below skips the serial hardware.
            if (settings.FaderPort > 0)
            {
                // The changeover switch talks over the data lines of the port whose pins the faders
                // use; the faders open it.
                var port = new SerialPort("COM" + settings.FaderPort);
                KernelPlayer.ReInitializeFaders(port);
                ChangeOver.ReInitializeChangeover(port);
            }
            preview.Channel = settings.LocalPlayOutputChannel ?? DeviceEnumerator.WaveoutDevices[0];
            SyncKernel.Kernel.PerformLogin += (s, e) => BeginInvoke(new MethodInvoker(Login));
            SyncKernel.Kernel.CurrentUserChanged += (s, e) => BeginInvoke(new MethodInvoker(ShowState));
            SyncKernel.Kernel.CurrentModeChanged += (s, e) => BeginInvoke(new MethodInvoker(ShowState));
            for (int i = 0; i < KernelPlayer.Players.Length && i < faders.Length; i++)
            {
                KernelPlayer fader = KernelPlayer.Players[i];
                // fader is declared inside the loop, so each closure redraws its own column rather
                // than the last fader's.
                EventHandler changed = (s, e) => BeginInvoke(new MethodInvoker(() => ShowPlaylist(fader)));
                fader.PlaylistLoaded += (s, e) => changed(s, e);
                fader.PlaylistCleared += changed;
                fader.CurrentItemChanged += (s, e) => changed(s, e);
                fader.ItemsInserted += (s, e) => changed(s, e);
                fader.ItemsRemoved += (s, e) => changed(s, e);
                fader.ItemReordered += (s, e) => changed(s, e);
            }
            // These run after every handler is attached, so events raised while they run already
            // reach the window.
            SystemInitializer.Initialize();
            SyncKernel.Kernel.StartBroadcast();
            ShowState();
        }

        void ShowState()
        {
            User user = SyncKernel.Kernel.CurrentUser;
            state.Text = SyncKernel.Kernel.CurrentMode + (user == null ? "" : " - " + user.UserName);
        }

        /// <summary>Asks for a user of the settings until one logs in or the program is left.</summary>
        void Login()
        {
            // Nothing happens when a user is already logged in.
            if (SyncKernel.Kernel.CurrentUser != null)
                return;
            using (var login = new LoginForm())
            {
                // Each OK checks the name and password against the users of the settings. A miss
                // shows the refusal and reopens the same form, and Cancel leaves the loop and
                // closes the main window.
                while (login.ShowDialog(this) == DialogResult.OK)
                {
                    User user = KernelSettingsFile.CurrentSetting.Users.Find(u => u.UserName == login.UserName && u.Password == login.Password);
                    if (user != null)
                    {
                        // The playlists are redrawn right away, because ShowPlaylist listed
                        // nothing while no user was logged in.
                        SyncKernel.Kernel.ChangeUser(user);
                        foreach (KernelPlayer fader in KernelPlayer.Players)
                            ShowPlaylist(fader);
                        return;
                    }
                    login.Refused();
                }
            }
            Close();
        }

        /// <summary>The rows of a fader's playlist, each in its mode: played, current, next or in queue.</summary>
        void ShowPlaylist(KernelPlayer fader)
        {
            // Only the first two faders have columns, and without a user nothing is listed.
            if (fader.Index >= faders.Length || SyncKernel.Kernel.CurrentUser == null)
                return;
            FlowLayoutPanel rows = faders[fader.Index];
            rows.SuspendLayout();
            // Controls.Clear only removes rows, so each is disposed first.
            foreach (Control row in rows.Controls)
                row.Dispose();
            rows.Controls.Clear();
            int current = fader.CurrentItem == null ? -1 : fader.CurrentItem.Index;
            foreach (Playout.Kernel.PlayItem item in fader.GetPlayItems())
            {
                var row = new PlayItemUI(item) { CanNavigate = true };
                // The mode follows the index relative to the current item. With current 3, items
                // 0-2 are Played, 3 is Current, 4 is Next and the rest InQueue; with no current
                // item (-1), the first item is Next.
                row.Mode = item.Index < current ? PlayItemMode.Played : item.Index == current ? PlayItemMode.Current
                    : item.Index == current + 1 ? PlayItemMode.Next : PlayItemMode.InQueue;
                row.PreviewRequested += row_PreviewRequested;
                rows.Controls.Add(row);
            }
            rows.ResumeLayout();
        }

        void row_PreviewRequested(object sender, LanroTia.PreviewRequestedEventArgs e)
        {
            // Only one row owns the preview: the previous owner is detached when another row asks,
            // but not when the same row asks again.
            if (previewed != null && previewed != sender)
                previewed.DetachFromPreview();
            previewed = (LanroTia.IPreviewable)sender;
            // The file is played only when it loaded.
            if (preview.Open(e.MediaPath))
                preview.Play();
        }

        void OpenPlaylist()
        {
            using (var dialog = new OpenFileDialog { Filter = "Playlists (*.apl)|*.apl" })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Open(dialog.FileName);
        }

        /// <summary>Loads an APL playlist into the faders.</summary>
        public void Open(string aplPath)
        {
            // A failed load is reported in the status bar, and the columns are left as they were.
            try
            {
                KernelPlayer.LoadApl(aplPath);
            }
            catch (Exception ex)
            {
                status.Text = "The playlist " + aplPath + " could not be opened: " + ex.Message;
                return;
            }
            foreach (KernelPlayer fader in KernelPlayer.Players)
                ShowPlaylist(fader);
        }

        void SavePlaylist()
        {
            using (var dialog = new SaveFileDialog { Filter = "Playlists (*.apl)|*.apl" })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Save(dialog.FileName);
        }

        /// <summary>Saves the faders' playlists to an APL file, which then takes their status.</summary>
        public bool Save(string aplPath)
        {
            return KernelPlayer.SavePlaylist(aplPath);
        }

        /// <summary>The user name and password of a login.</summary>
        class LoginForm : Form
        {
            readonly TextBox userName = new TextBox { Name = "txtUserName", Location = new Point(100, 12), Width = 160 };
            readonly TextBox password = new TextBox { Name = "txtPassword", Location = new Point(100, 42), Width = 160, UseSystemPasswordChar = true };
            readonly Label message = new Label { Name = "lblMessage", Location = new Point(12, 72), Size = new Size(250, 20), ForeColor = Color.Red };

            public LoginForm()
            {
                Name = "LoginForm";
                Text = "Login";
                ClientSize = new Size(274, 133);
                FormBorderStyle = FormBorderStyle.FixedDialog;
                StartPosition = FormStartPosition.CenterParent;
                // The buttons' DialogResult ends the modal dialog with OK or Cancel; a form closed
                // this way is hidden, not disposed, so Login can show it again.
                var ok = new Button { Name = "btnOK", Text = "OK", Location = new Point(104, 98), DialogResult = DialogResult.OK };
                var cancel = new Button { Name = "btnCancel", Text = "Cancel", Location = new Point(185, 98), DialogResult = DialogResult.Cancel };
                Controls.AddRange(new Control[] { new Label { Text = "User name", Location = new Point(12, 15), AutoSize = true }, userName,
                    new Label { Text = "Password", Location = new Point(12, 45), AutoSize = true }, password, message, ok, cancel });
                AcceptButton = ok;
                CancelButton = cancel;
            }

            public new string UserName { get { return userName.Text; } }
            public string Password { get { return password.Text; } }

            /// <summary>
            /// The password is selected so the next attempt can simply be typed over it.
            /// </summary>
            public void Refused()
            {
                message.Text = "Login refused.";
                password.SelectAll();
            }
        }
    }
}
