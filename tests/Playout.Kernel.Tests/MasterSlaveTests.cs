using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DaldaRa;
using Playout.Kernel;
using Xunit;
using KernelPlayer = Playout.Kernel.Player;

/// <summary>A kernel of its own, in the AppDomain it is made in: the partner machine.</summary>
public class PartnerKernel : MarshalByRefObject
{
    const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static;
    Form owner;

    /// <summary>What the changeover switch tells this machine: whether its partner, of the other type, is there (the output stays on the master).</summary>
    public static void PartnerPresent(SystemType type, bool present)
    {
        SwitchSays(type, present ? (type == SystemType.Master ? "11" : "12") : "10");
    }

    /// <summary>A status from the changeover switch: the machine with the output (1 the master), then the partner's type (1 slave, 2 master, 0 away).</summary>
    public static void SwitchSays(SystemType type, string status)
    {
        Type changeOver = typeof(ChangeOver);
        if (changeOver.GetField("responseFrame", Hidden).GetValue(null) == null)
            changeOver.GetField("responseFrame", Hidden).SetValue(null, changeOver.GetMethod("CreateResponseFrame", Hidden).Invoke(null, null));
        changeOver.GetField("systemType", Hidden).SetValue(null, type);
        changeOver.GetField("isCorrupt", Hidden).SetValue(null, (bool?)false);
        ConstructorInfo frame = typeof(ZenvoLix.FrameRecievedEventArgs).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(byte[]) }, null);
        changeOver.GetMethod("portMan_FrameRecieved", Hidden).Invoke(null, new object[] { null, frame.Invoke(new object[] { Encoding.ASCII.GetBytes(status + "0000") }) });
    }

    /// <summary>Sets this kernel up as the given machine and publishes it, as the Playout program does.</summary>
    public static void Start(SystemType type, string address, int port, string partner, bool partnerPresent, Form owner, params string[] extraUsers)
    {
        KernelSettings.Settings.LocalAddress = address;
        SystemInitializer.port = port;
        Settings.CurrentSetting.Type = type;
        Settings.CurrentSetting.RemoteUrl = partner;
        foreach (string user in extraUsers)
            Settings.CurrentSetting.Users.Add(new User { UserName = user });
        if (!KernelPlayer.IsInitiallized)
            Assert.True(KernelPlayer.InitializePlayers(owner, null, WMPlayer.GetOutputChannels(false)[0], DirectSoundPlayer.GetOutputChannels(false)[0]));
        PartnerPresent(type, partnerPresent);
        Assert.True(SystemInitializer.Initialize());
    }

    public void StartHere(SystemType type, string address, int port, string partner, string user)
    {
        owner = new Form();
        IntPtr handle = owner.Handle;
        Start(type, address, port, partner, true, owner, user);
    }

    public SynchronizationMode Mode { get { return SyncKernel.Kernel.CurrentMode; } }

    public string[] Users { get { return Settings.CurrentSetting.Users.Select(u => u.UserName).ToArray(); } }

    public string[] Playlist(int fader)
    {
        return KernelPlayer.Players[fader].GetPlayItems().Select(i => Path.GetFileName(i.Path)).ToArray();
    }

    public int CurrentIndex(int fader)
    {
        Playout.Kernel.PlayItem current = KernelPlayer.Players[fader].CurrentItem;
        return current == null ? -1 : current.Index;
    }
}

[Collection("Kernel")]
public class MasterSlaveTests
{
    readonly BroadcastKernel kernel;

    public MasterSlaveTests(BroadcastKernel kernel)
    {
        this.kernel = kernel;
    }

    [Fact]
    public void TwoKernelsFindEachOtherMergeSettingsAndMirrorPlaylistsOrStayAlone()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();

        // This machine, the master, starts while its partner is away.
        Assert.True(KernelPlayer.LoadApl(Apl.Write(Path.Combine(kernel.Folder, "shared.apl"), new UTF8Encoding(false), new[] { kernel.A, kernel.B }, new[] { kernel.C })));
        PartnerKernel.Start(SystemType.Master, "127.0.0.1", port, "127.0.0.2", false, null, "masteruser");
        Assert.Equal(SynchronizationMode.Standalone, SyncKernel.Kernel.CurrentMode);

        // The partner, the slave, starts in a domain of its own, based in a copy of this folder.
        string slaveBase = Audio.TempFolder();
        foreach (string file in Directory.GetFiles(Path.GetDirectoryName(typeof(PartnerKernel).Assembly.Location)))
            File.Copy(file, Path.Combine(slaveBase, Path.GetFileName(file)));
        AppDomain slaveDomain = AppDomain.CreateDomain("slave", null, new AppDomainSetup { ApplicationBase = slaveBase });
        try
        {
            var slave = (PartnerKernel)slaveDomain.CreateInstanceAndUnwrap(typeof(PartnerKernel).Assembly.FullName, typeof(PartnerKernel).FullName);
            slave.StartHere(SystemType.Slave, "127.0.0.2", port, "127.0.0.1", "slaveuser");
            Assert.Equal(SynchronizationMode.Slave, slave.Mode);

            // The switch now tells the master its partner has come.
            PartnerKernel.PartnerPresent(SystemType.Master, true);
            Assert.True(Audio.WaitFor(() => SyncKernel.Kernel.CurrentMode == SynchronizationMode.Master, 15));
            Assert.True(Audio.WaitFor(() => Settings.CurrentSetting.Users.Any(u => u.UserName == "slaveuser")));
            Assert.True(Audio.WaitFor(() => slave.Users.Contains("masteruser")));
            Assert.Equal(new[] { "a.wav", "b.wav" }, slave.Playlist(0));
            Assert.Equal(new[] { "c.wav" }, slave.Playlist(1));

            SyncKernel.Kernel.InsertPlayItems(0, new[] { kernel.C }, 2, new[] { SoundPlaybackInfo.CreateNew() });
            Assert.Equal(new[] { "a.wav", "b.wav", "c.wav" }, slave.Playlist(0));
            SyncKernel.Kernel.SetIndexAsCurrent(0, 1);
            Assert.True(Audio.WaitFor(() => slave.CurrentIndex(0) == 1));

            // The partner goes away.
            PartnerKernel.PartnerPresent(SystemType.Master, false);
            Assert.True(Audio.WaitFor(() => SyncKernel.Kernel.CurrentMode == SynchronizationMode.Standalone, 15));

            // A partner that the switch reports as a master too (a crash) is not taken as the partner.
            PartnerKernel.SwitchSays(SystemType.Master, "22");
            Assert.False(Audio.WaitFor(() => SyncKernel.Kernel.CurrentMode != SynchronizationMode.Standalone, 3));
        }
        finally
        {
            AppDomain.Unload(slaveDomain);
        }
    }
}
