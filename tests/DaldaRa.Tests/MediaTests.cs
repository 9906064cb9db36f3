using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DaldaRa;
using Xunit;

public class MediaTests
{
    readonly string folder = Audio.TempFolder();

    public MediaTests()
    {
        Environment.SetEnvironmentVariable("RADIO_AUDIO_OUT", folder);
    }

    int[] PlayToEnd(Channel channel, PlayItem item, string device, out int rate, bool live = false)
    {
        Player player = Player.CreatePlayer(16384, 32, channel);
        int bits, channels;
        if (live)
        {
            Assert.True(player.LoadLiveFeed((LivePlayItem)item));
            player.Play();
            Assert.True(Audio.WaitFor(() => File.Exists(Path.Combine(folder, device)) && Audio.Read(Path.Combine(folder, device), out _, out _, out _).Length >= 2 * 30000));
            player.Stop(false);
        }
        else
        {
            bool ended = false;
            player.MediaReachedEnd += delegate { ended = true; };
            Assert.True(player.Load(item));
            // Cued first, as a playout does: the graph decodes at its clock's pace, so an item played at once can underrun
            // at its start, and ASIO then fades in anew.
            Thread.Sleep(200);
            player.Play();
            Assert.True(Audio.WaitFor(() => ended && player.Status == AudioUnitStatus.Stopped));
        }
        player.Dispose();
        return Audio.Read(Path.Combine(folder, device), out rate, out bits, out channels);
    }

    [Fact]
    public void OtherRatesAreDecodedThroughTheGraphAndHalvedForAsio()
    {
        int rate;
        string file44 = Audio.Write(Path.Combine(folder, "44k.wav"), 44100, 16, 2, 44100);
        int[] played = PlayToEnd(WMPlayer.GetOutputChannels(false)[0], new PlayItem(new MediaURI(file44)), "waveout-out.wav", out rate);
        Assert.Equal(44100, rate);
        // The graph's first samples may come a device half late.
        Assert.InRange(Audio.Find(played, 2, (f, c) => Audio.Signal(f, c, 16), 2, 0, 30000), 0, 2 * 4096);

        // An item made from a stream has no URI for the graph: its stream is read as it is.
        played = PlayToEnd(WMPlayer.GetOutputChannels(false)[0], new PlayItem(File.OpenRead(file44)), "waveout-out.wav", out rate);
        Assert.Equal(44100, rate);
        Assert.Equal(0, Audio.Find(played, 2, (f, c) => Audio.Signal(f, c, 16), 2, 0, 30000));

        AsioAudioManager.InitializeAudioDriver(AsioAudioManager.DriverManager.GetDriverNames()[0]);
        try
        {
            string file96 = Audio.Write(Path.Combine(folder, "96k.wav"), 96000, 24, 2, 96000);
            played = PlayToEnd(AsioPlayer.GetOutputChannels(false)[0], new PlayItem(new MediaURI(file96)), "asio-out.wav", out rate);
            Assert.Equal(48000, rate);
            Func<int, int, int> halved = (f, c) => (Audio.Signal(2 * f, c, 24) + Audio.Signal(2 * f + 1, c, 24)) / 2;
            Assert.NotEqual(-1, Audio.Find(played, 2, halved, 2, 10000, 30000, 8));
        }
        finally
        {
            AsioAudioManager.CloseAudioDriver();
        }
    }

    [Fact]
    public void ALiveFeedIsPlayedAsItComes()
    {
        int rate;
        byte[] wav = File.ReadAllBytes(Audio.Write(Path.Combine(folder, "live.wav"), 48000, 16, 2, 48000));
        var feed = new MemoryStream(wav, 44, wav.Length - 44);
        int[] played = PlayToEnd(WMPlayer.GetOutputChannels(false)[0], new LivePlayItem(feed, new WaveFormat(2, 16, 48000)), "waveout-out.wav", out rate, true);
        Assert.Equal(0, Audio.Find(played, 2, (f, c) => Audio.Signal(f, c, 16), 2, 0, 30000));
    }

    class FailingFeed : MemoryStream
    {
        public FailingFeed() : base(new byte[48000]) { }
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (Position >= Length) throw new IOException("feed lost");
            return base.Read(buffer, offset, count);
        }
    }

    [Fact]
    public void AMediaThatCannotBeOpenedOrGoesOnReadingIsReported()
    {
        Player player = Player.CreatePlayer(16384, 32, WMPlayer.GetOutputChannels(false)[0]);
        LoadFailedEventArgs failed = null;
        PlayerErrorEventArgs readError = null;
        player.LoadFailed += (s, e) => failed = e;
        player.ReadSourceError += (s, e) => readError = e;
        try
        {
            Assert.False(player.Load(new PlayItem(new MediaURI(Path.Combine(folder, "missing.wav")))));
            Assert.Contains("missing.wav", failed.ProcessResult.CustomMessage);

            var live = new LivePlayItem(new FailingFeed(), new WaveFormat(2, 16, 48000));
            Assert.True(player.LoadLiveFeed(live));
            player.Play();
            Assert.True(Audio.WaitFor(() => readError != null));
            Assert.Same(live, readError.Item);
            Assert.Equal("feed lost", readError.Error.Message);
        }
        finally
        {
            player.Stop(false);
            player.Dispose();
        }
    }

    [Fact]
    public void AFileOverHttpIsPlayedWithRangeRequests()
    {
        byte[] wav = File.ReadAllBytes(Audio.Write(Path.Combine(folder, "net.wav"), 48000, 16, 2, 48000));
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var http = new HttpListener();
        http.Prefixes.Add("http://127.0.0.1:" + port + "/");
        http.Start();
        int ranges = 0;
        var server = new Thread(() =>
        {
            while (http.IsListening)
            {
                HttpListenerContext context;
                try { context = http.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                long from = 0;
                string range = context.Request.Headers["Range"];
                if (range != null)
                {
                    from = long.Parse(range.Substring("bytes=".Length).TrimEnd('-'));
                    context.Response.StatusCode = 206;
                    context.Response.AddHeader("Content-Range", "bytes " + from + "-" + (wav.Length - 1) + "/" + wav.Length);
                    Interlocked.Increment(ref ranges);
                }
                context.Response.ContentLength64 = wav.Length - from;
                try { context.Response.OutputStream.Write(wav, (int)from, (int)(wav.Length - from)); context.Response.Close(); }
                catch (Exception) { }
            }
        }) { IsBackground = true };
        server.Start();
        try
        {
            int rate;
            int[] played = PlayToEnd(WMPlayer.GetOutputChannels(false)[0], new PlayItem(new MediaURI("http://127.0.0.1:" + port + "/net.wav")), "waveout-out.wav", out rate);
            // What the first device half asks for may not have arrived yet.
            Assert.InRange(Audio.Find(played, 2, (f, c) => Audio.Signal(f, c, 16), 2, 0, 36000), 0, 2 * 4096);
            Assert.True(ranges > 0);
        }
        finally
        {
            http.Stop();
        }
    }
}
