using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Xml.Serialization;
using DaldaRa;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Playout.Kernel.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Playout.UI")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Playout.UI.Tests")]

namespace Playout.Kernel
{
    /// <summary>
    /// How an item is played: what closing the fader does, whether it plays on into the next item, its speed step
    /// and its marked part (a MarkOut of TimeSpan.MaxValue means no mark-out).
    /// </summary>
    [Serializable]
    public struct SoundPlaybackInfo
    {
        public SoundPlaybackInfo(FaderCloseBehavior faderCloseBehavior, bool continuous, int frequency, TimeSpan markIn, TimeSpan markOut)
            : this()
        {
            FaderCloseBehavior = faderCloseBehavior;
            Continuous = continuous;
            Frequency = frequency;
            MarkIn = markIn;
            MarkOut = markOut;
        }

        /// <summary>Pause on fader close, no continuation, normal speed, the whole item.</summary>
        public static SoundPlaybackInfo CreateNew()
        {
            return new SoundPlaybackInfo(FaderCloseBehavior.Pause, false, 0, TimeSpan.Zero, TimeSpan.MaxValue);
        }

        public FaderCloseBehavior FaderCloseBehavior { get; set; }
        public bool Continuous { get; set; }
        /// <summary>The speed step, -5 to 5.</summary>
        public int Frequency { get; private set; }
        public TimeSpan MarkIn { get; set; }
        public TimeSpan MarkOut { get; set; }

        public override string ToString()
        {
            return string.Format("FaderClose:{0}, Continuous:{1}, Frequency:{2}, MarkIn:{3}, MarkOut:{4}", FaderCloseBehavior, Continuous, Frequency, MarkIn,
                MarkOut == TimeSpan.MaxValue ? "none" : MarkOut.ToString());
        }
    }

    /// <summary>
    /// The kernel's settings of this machine, read from KernelSettings.xml beside the kernel's assembly; the defaults
    /// stand for what the file leaves out.
    /// </summary>
    [Serializable]
    public class KernelSettings
    {
        static KernelSettings settings;

        public KernelSettings()
        {
            AplFileSourceMatchString = "(?<path>.*)";
            AplFileSourceBuild = "{0};path";
            BufferBlockSizeKBs = 16;
            BufferBlockCount = 32;
            DebounceTimeInterval = 50;
            PinOrder = new[] { FaderOnPin.CD, FaderOnPin.DSR, FaderOnPin.CTS };
            ChangeoverTimeout = 1000;
            LegitimateBitsPerSample = new List<int> { 16, 24 };
            LegitimateSampleRates = new List<int> { 48000, 96000 };
            LocalAddress = "127.0.0.1";
            RemotingPort = 8085;
        }

        /// <summary>Where the settings are read from.</summary>
        public static string FilePath
        {
            get { return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "KernelSettings.xml"); }
        }

        public static KernelSettings Settings
        {
            get
            {
                if (settings == null)
                {
                    settings = new KernelSettings();
                    if (File.Exists(FilePath))
                        using (var file = File.OpenRead(FilePath))
                            settings = (KernelSettings)new XmlSerializer(typeof(KernelSettings)).Deserialize(file);
                }
                return settings;
            }
        }

        /// <summary>A pattern matched against an APL item's source when its file is not here.</summary>
        public string AplFileSourceMatchString { get; set; }
        /// <summary>A format string, then the names of the groups of the match that fill it: "fmt;group;group".</summary>
        public string AplFileSourceBuild { get; set; }
        public bool AllowOverNetworkPlayback { get; set; }
        public int BufferBlockSizeKBs { get; set; }
        public int BufferBlockCount { get; set; }
        /// <summary>Milliseconds a fader contact must stay changed before it counts.</summary>
        public int DebounceTimeInterval { get; set; }
        /// <summary>The serial-port pins of the faders, in player order.</summary>
        public FaderOnPin[] PinOrder { get; set; }
        /// <summary>Milliseconds the output switch between the two machines takes.</summary>
        public int ChangeoverTimeout { get; set; }
        public List<int> LegitimateBitsPerSample { get; set; }
        public List<int> LegitimateSampleRates { get; set; }
        /// <summary>The address this kernel publishes itself on for its partner.</summary>
        public string LocalAddress { get; set; }
        public int RemotingPort { get; set; }
    }

    public class CurrentItemChangedEventArgs : EventArgs
    {
        public CurrentItemChangedEventArgs(int previousIndex)
        {
            PreviousIndex = previousIndex;
        }

        public int PreviousIndex { get; private set; }
    }

    public class PlaylistUpdateEventArgs : EventArgs
    {
        public PlaylistUpdateEventArgs(int start, int count)
        {
            Start = start;
            Count = count;
        }

        public int Start { get; private set; }
        public int Count { get; private set; }
    }

    public class PlaylistModifyEventArgs : EventArgs
    {
        public PlaylistModifyEventArgs(PlayItem item)
            : this(item, -1)
        {
        }

        public PlaylistModifyEventArgs(PlayItem item, int oldIndex)
        {
            Item = item;
            OldIndex = oldIndex;
        }

        public PlayItem Item { get; private set; }
        /// <summary>The index the item had before it moved; -1 when it did not move.</summary>
        public int OldIndex { get; private set; }
    }

    public class PlaylistLoadedEventArgs : EventArgs
    {
        public PlaylistLoadedEventArgs(bool fromApl)
        {
            FromApl = fromApl;
        }

        public bool FromApl { get; private set; }
    }

    /// <summary>
    /// Starts the kernel: publishes it and the file system for the partner machine at
    /// tcp://{address}:{port}/SyncKernel.rem and /FileSystem.rem, then lets the kernel find its partner.
    /// </summary>
    public static class SystemInitializer
    {
        public static int port = KernelSettings.Settings.RemotingPort;
        static TcpChannel channel;

        public static bool Initialize()
        {
            if (channel == null)
            {
                var properties = new Dictionary<string, object> { { "port", port }, { "bindTo", KernelSettings.Settings.LocalAddress }, { "name", "PlayoutKernel" } };
                channel = new TcpChannel(properties, null, new BinaryServerFormatterSinkProvider { TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full });
                ChannelServices.RegisterChannel(channel, false);
                RemotingServices.Marshal(SyncKernel.Kernel, "SyncKernel.rem");
                RemotingServices.Marshal(SyncKernel.FileSystem, "FileSystem.rem");
            }
            return SyncKernel.Kernel.InitializeKernel();
        }
    }
}
