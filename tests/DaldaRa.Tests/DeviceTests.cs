using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DaldaRa;
using Xunit;

public class DeviceTests
{
    [Fact]
    public void EachBindingListsItsDevice()
    {
        Assert.Single(WMPlayer.GetOutputChannels(false));
        Assert.Equal(new[] { -1, 0 }, Array.ConvertAll(WMPlayer.GetOutputChannels(true), c => c.DeviceID));
        Assert.Equal(new[] { -1, 0 }, Array.ConvertAll(WMRecorder.GetInputChannels(true), c => c.DeviceID));
        Assert.True(WMRecorder.GetInputChannels(false)[0].IsInput);
        Assert.Equal(Guid.Empty, DirectSoundPlayer.GetOutputChannels(true)[0].DeviceGuid);
        Assert.NotEqual(Guid.Empty, DirectSoundPlayer.GetOutputChannels(false)[0].DeviceGuid);
        Assert.Single(DirectSoundRecorder.GetInputChannels(false));

        Assert.Equal(-1, AsioAudioManager.DriverManager.GetCurrentDriverIndex());
        Assert.Empty(AsioPlayer.GetOutputChannels());
        string driver = AsioAudioManager.DriverManager.GetDriverNames()[0];
        Assert.True(AsioAudioManager.DriverManager.LoadDriver(driver));
        try
        {
            AsioChannel output = AsioPlayer.GetOutputChannels(false)[0];
            Assert.Equal(new[] { 0, 1 }, new[] { output.LeftChannel, output.RightChannel });
            Assert.Equal(driver, output.DriverName);
            Assert.Single(AsioRecorder.GetInputChannels());
        }
        finally
        {
            AsioAudioManager.CloseAudioDriver();
        }
        Assert.False(AsioAudioManager.DriverManager.LoadDriver("No such driver"));
    }

    [Fact]
    public void TheMetersFollowWhatIsPlayedAndTheMeterShowsIt()
    {
        string folder = Audio.TempFolder();
        Environment.SetEnvironmentVariable("RADIO_AUDIO_OUT", folder);
        string loud = Audio.Write(Path.Combine(folder, "loud.wav"), 48000, 16, 2, 96000, (f, c) => c == 0 ? (f % 2 == 0 ? 20000 : -20000) : 0);
        using (var form = new Form { ClientSize = new Size(60, 200) })
        {
            var meter = new Meter { Dock = DockStyle.Fill };
            form.Controls.Add(meter);
            form.Show();
            Player player = Player.CreatePlayer(16384, 32, WMPlayer.GetOutputChannels(false)[0], form);
            Assert.True(player.Load(new PlayItem(new MediaURI(loud))));
            meter.Initialize(player.LeftMeter);
            player.Play();
            Assert.True(Audio.WaitFor(() => player.LeftMeter.GetRmsValue() > 10000));
            // The silent channel peaks at 0 once its meter has taken a window.
            Assert.True(Audio.WaitFor(() => player.RightMeter.GetMaxPeak() == 0));

            // The meter is lit in its normal range, below the critical one.
            Assert.True(Audio.WaitFor(() =>
            {
                using (var shot = new Bitmap(meter.Width, meter.Height))
                {
                    meter.DrawToBitmap(shot, new Rectangle(0, 0, meter.Width, meter.Height));
                    return shot.GetPixel(meter.Width / 2, meter.Height * 3 / 4).G > 200;
                }
            }));
            player.Stop(false);
            Assert.True(Audio.WaitFor(() => player.LeftMeter.GetRmsValue() == 0));
            meter.UnInitialize();

            // Below full volume the meters read each sample scaled as a whole: a square of 500 at 0.3 reads 150.
            player.Volume = 0.3f;
            Assert.True(player.Load(new PlayItem(new MediaURI(Audio.Write(Path.Combine(folder, "quiet.wav"), 48000, 16, 2, 96000, (f, c) => f % 2 == 0 ? 500 : -500)))));
            player.Play();
            Assert.True(Audio.WaitFor(() => player.LeftMeter.GetRmsValue() > 0));
            Thread.Sleep(300);
            Assert.InRange(player.LeftMeter.GetRmsValue(), 145, 155);
            player.Dispose();
        }
    }

    [Fact]
    public void AMeterTakesAResetBeforeItsFormatASmallerBlockAfterDataAndThirtyTwoBitSamples()
    {
        Player player = Player.CreatePlayer(16384, 32, WMPlayer.GetOutputChannels(false)[0]);
        MeterOutput meter = player.LeftMeter;
        // Before a format has been set there is no window for the reset to clear; the meter's thread takes the
        // reset all the same.
        FieldInfo resetting = typeof(MeterOutput).GetField("requestReset", BindingFlags.NonPublic | BindingFlags.Instance);
        meter.Reset();
        Assert.True(Audio.WaitFor(() => !(bool)resetting.GetValue(meter)));

        meter.SetParameters(2, 48000, 1024, 576);
        meter.Enabled = true;
        meter.WriteToBufferHalf(new byte[2048], 0, 1024);
        meter.WriteToBufferHalf(new byte[2048], 0, 1024);
        meter.Enabled = false;
        // A smaller buffer after data was written starts its writes anew.
        meter.SetParameters(2, 48000, 256, 576);
        meter.Enabled = true;
        meter.WriteToBufferHalf(new byte[512], 0, 256);

        // A negative 32-bit sample reads as its magnitude.
        meter.Enabled = false;
        meter.SetParameters(4, 48000, 256, 576);
        meter.Enabled = true;
        byte[] samples = new byte[1024];
        for (int i = 0; i < samples.Length; i += 4)
            BitConverter.GetBytes(-1000000).CopyTo(samples, i);
        meter.WriteToBufferHalf(samples, 0, 256);
        Assert.True(Audio.WaitFor(() => meter.GetMaxPeak() == 1000000));
        player.Dispose();
    }
}
