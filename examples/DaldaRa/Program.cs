// Example: DaldaRa's recording and WAV/BWF writing, which no program of the suite uses. It records three seconds
// from the waveIn device into the WAV file given as the first argument, writes a broadcast (bext) chunk into it,
// plays it back on the waveOut device and prints the meters' levels while it plays.
using System;
using System.IO;
using System.Threading;
using DaldaRa;

static class Program
{
    static void Main(string[] args)
    {
        string file = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "daldara-example.wav");

        Recorder recorder = Recorder.CreateRecorder(24576, 32, WMRecorder.GetInputChannels(false)[0]);
        recorder.BeginRecord(file, new WaveFormat(2, 16, 48000));
        Thread.Sleep(3000);
        recorder.Stop();
        while (recorder.Status != AudioUnitStatus.Stopped)
            Thread.Sleep(10);
        Thread.Sleep(300);

        Wave.InsertChunkToFile(file, new BWFChunk(48000)
        {
            Description = "DaldaRa example",
            Originator = "DaldaRa",
            OriginatorReference = "EXAMPLE-1",
            Origination = DateTime.Now,
            Version = 1,
        });
        WaveInfo info = WaveInfo.OpenWave(new MediaURI(file));
        Console.WriteLine("Recorded {0}: {1}, {2} bit, {3} Hz, bext \"{4}\" from {5}", file, info.Duration, info.MediaFormat.BitsPerSample,
            info.SamplesPerSecond, info.BwfInformation.Description, info.BwfInformation.Originator);

        Player player = Player.CreatePlayer(16384, 32, WMPlayer.GetOutputChannels(false)[0]);
        bool ended = false;
        player.MediaReachedEnd += delegate { ended = true; };
        if (!player.Load(new PlayItem(new MediaURI(file))))
        {
            Console.WriteLine("The recording could not be loaded.");
            return;
        }
        player.Play();
        while (!ended)
        {
            Console.WriteLine("Left {0,6}  right {1,6}", player.LeftMeter.GetRmsValue(), player.RightMeter.GetRmsValue());
            Thread.Sleep(500);
        }
        player.Dispose();
        recorder.Dispose();
    }
}
