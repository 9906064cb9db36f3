using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DaldaRa;
using Xunit;

public class PlaybackTests
{
    /// <summary>Plays a file on a channel to its end and returns what the stand-in device played.</summary>
    static int[] PlayToEnd(Channel channel, string output, string file, out int rate, out int bits, out int channels, Action<Player> setUp = null)
    {
        using (var form = new Form())
        {
            form.CreateControl();
            IntPtr handle = form.Handle;
            Player player = Player.CreatePlayer(16384, 32, channel, form);
            bool ended = false;
            player.MediaReachedEnd += delegate { ended = true; };
            Assert.True(player.Load(new PlayItem(new MediaURI(file))));
            if (setUp != null)
                setUp(player);
            player.Play();
            Assert.True(Audio.WaitFor(() => ended && player.Status == AudioUnitStatus.Stopped));
            // What the device still holds plays out.
            Thread.Sleep(300);
            player.Dispose();
        }
        return Audio.Read(output, out rate, out bits, out channels);
    }

    [Fact]
    public void EachBindingPlaysTheFilesSamples()
    {
        string folder = Audio.TempFolder();
        Environment.SetEnvironmentVariable("RADIO_AUDIO_OUT", folder);
        int rate, bits, channels;

        string stereo16 = Audio.Write(Path.Combine(folder, "stereo16.wav"), 48000, 16, 2, 48000);
        int[] played = PlayToEnd(WMPlayer.GetOutputChannels(false)[0], Path.Combine(folder, "waveout-out.wav"), stereo16, out rate, out bits, out channels);
        Assert.Equal(new[] { 48000, 16, 2 }, new[] { rate, bits, channels });
        // The end is reached when the device has taken the last samples, and it stops with what it still holds.
        Assert.Equal(0, Audio.Find(played, 2, (f, c) => Audio.Signal(f, c, 16), 2, 0, 36000));

        string mono24 = Audio.Write(Path.Combine(folder, "mono24.wav"), 48000, 24, 1, 48000);
        played = PlayToEnd(DirectSoundPlayer.GetOutputChannels(false)[0], Path.Combine(folder, "directsound-out.wav"), mono24, out rate, out bits, out channels);
        Assert.Equal(new[] { 48000, 24, 1 }, new[] { rate, bits, channels });
        Assert.Equal(0, Audio.Find(played, 1, (f, c) => Audio.Signal(f, c, 24), 1, 0, 48000));

        AsioAudioManager.InitializeAudioDriver(AsioAudioManager.DriverManager.GetDriverNames()[0]);
        try
        {
            // The ASIO output fades in over its first 9600 samples; the samples are left-aligned in 32 bits.
            string mono16 = Audio.Write(Path.Combine(folder, "mono16.wav"), 48000, 16, 1, 48000);
            played = PlayToEnd(AsioPlayer.GetOutputChannels(false)[0], Path.Combine(folder, "asio-out.wav"), mono16, out rate, out bits, out channels);
            Assert.Equal(new[] { 48000, 32, 2 }, new[] { rate, bits, channels });
            Assert.NotEqual(-1, Audio.Find(played, 2, (f, c) => Audio.Signal(f, 0, 16), 1, 10000, 30000, 16));

            string stereo24 = Audio.Write(Path.Combine(folder, "stereo24.wav"), 48000, 24, 2, 48000);
            played = PlayToEnd(AsioPlayer.GetOutputChannels(false)[0], Path.Combine(folder, "asio-out.wav"), stereo24, out rate, out bits, out channels);
            Assert.NotEqual(-1, Audio.Find(played, 2, (f, c) => Audio.Signal(f, c, 24), 2, 10000, 30000, 8));
        }
        finally
        {
            AsioAudioManager.CloseAudioDriver();
        }
    }

    [Fact]
    public void AThirtyTwoBitAsioOutputFadesANegativeSampleInAsNegative()
    {
        string folder = Audio.TempFolder();
        Environment.SetEnvironmentVariable("RADIO_AUDIO_OUT", folder);
        var samples = new MemoryStream();
        for (int i = 0; i < 48000; i++)
            samples.Write(BitConverter.GetBytes(-1000000), 0, 4);
        samples.Position = 0;
        AsioAudioManager.InitializeAudioDriver(AsioAudioManager.DriverManager.GetDriverNames()[0]);
        try
        {
            AsioOutputProcessor output = AsioAudioManager.CreateMonoPlayer(0, 1, 32, 48000);
            output.Streams["Mono"].UnderlyingStream = samples;
            output.Status = ProcessorStatus.Processing;
            Thread.Sleep(500);
            output.Status = ProcessorStatus.Stopped;
            output.Dispose();
        }
        finally
        {
            AsioAudioManager.CloseAudioDriver();
        }
        int rate, bits, channels;
        int[] played = Audio.Read(Path.Combine(folder, "asio-out.wav"), out rate, out bits, out channels);
        Assert.Contains(played, s => s < 0 && s > -1000000);
        Assert.DoesNotContain(played, s => s > 0);
    }
}
