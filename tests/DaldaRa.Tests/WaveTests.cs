/*
 * Checks the wave helpers by building files and reading them back through WaveInfo. The first test
 * writes the RIFF, format and data headers around random bytes and expects the same format, a
 * sample start of 44 and a matching RIFF size; the second inserts, rereads and removes a bext
 * chunk while the samples stay byte for byte the same. Samples reads a file's sample bytes through
 * the stream WaveInfo creates for it.
 */
using System;
using System.IO;
using DaldaRa;
using Xunit;

public class WaveTests
{
    readonly string folder = Audio.TempFolder();

    static byte[] Samples(string file)
    {
        using (var s = new FileStream(file, FileMode.Open, FileAccess.Read))
        {
            WaveInfo info = WaveInfo.OpenWave(s);
            // The buffer is sized from the parsed header's sample length.
            var samples = new byte[info.SamplesByteLength];
            info.CreateSampleStream(s).Read(samples, 0, samples.Length);
            return samples;
        }
    }

    [Fact]
    public void AWaveBuiltFromItsHeadersIsReadBack()
    {
        var data = new byte[6000];
        // Seeded, so the bytes are the same on every run.
        new Random(1).NextBytes(data);
        string file = Path.Combine(folder, "built.wav");
        using (var s = File.Create(file))
        {
            s.Write(Wave.CreateRiffAndFormatChunks(data.Length, 48000, 2, 24), 0, Wave.RiffAndFormatChunksLength);
            s.Write(Wave.CreateDataChunkPreamble(data.Length), 0, Wave.DataChunkPreambleLength);
            s.Write(data, 0, data.Length);
        }
        WaveInfo info = WaveInfo.OpenWave(new MediaURI(file));
        Assert.False(info.IsFormatCorrupt);
        Assert.Equal(new WaveFormat(2, 24, 48000), info.MediaFormat);
        // 12 bytes of RIFF header, 24 of format chunk and 8 of data preamble put the samples at
        // 44.
        Assert.Equal(44u, info.FirstSamplePosInStream);
        Assert.Equal(data, Samples(file));
        // The RIFF size at byte 4 counts everything after its own 8 bytes.
        Assert.Equal(File.ReadAllBytes(file).Length - 8, BitConverter.ToInt32(File.ReadAllBytes(file), 4));

        // At the largest sample length a wave may hold, its RIFF size is the largest the field holds.
        Assert.Equal((long)uint.MaxValue, Wave.RiffAndFormatChunksLength - 8 + Wave.DataChunkPreambleLength + (long)Wave.GetMaxWaveSampleBytes());
    }

    [Fact]
    public void ABroadcastChunkIsInsertedReadAndRemovedAroundTheSamples()
    {
        string file = Audio.Write(Path.Combine(folder, "bwf.wav"), 48000, 16, 2, 1000);
        byte[] samples = Samples(file);
        var bext = new BWFChunk(48000)
        {
            Description = "Morning news",
            Originator = "Radio",
            OriginatorReference = "REF-1",
            Origination = new DateTime(2026, 12, 14, 8, 30, 15),
            Version = 1,
            CodingHistoryLength = 18,
        };
        // CodingHistoryLength is 18, the character count of this history.
        bext.CodingHistory = "A=PCM,F=48000,W=16";
        // The sample bytes must come through the insert unchanged, as checked below.
        Wave.InsertChunkToFile(file, bext);

        WaveInfo info = WaveInfo.OpenWave(new MediaURI(file));
        Assert.True(info.HasBwfInformation);
        Assert.Equal("Morning news", info.BwfInformation.Description);
        Assert.Equal("Radio", info.BwfInformation.Originator);
        Assert.Equal("REF-1", info.BwfInformation.OriginatorReference);
        Assert.Equal(new DateTime(2026, 12, 14, 8, 30, 15), info.BwfInformation.Origination);
        Assert.Equal(1, info.BwfInformation.Version);
        Assert.Equal("A=PCM,F=48000,W=16", info.BwfInformation.CodingHistory);
        Assert.Equal(samples, Samples(file));

        // A history past 64 KB is read whole.
        bext.CodingHistoryLength = 70000;
        bext.CodingHistory = new string('x', 70000);
        Wave.InsertChunkToFile(file, bext);
        Assert.Equal(70000, WaveInfo.OpenWave(new MediaURI(file)).BwfInformation.CodingHistory.Length);
        Assert.Equal(samples, Samples(file));

        Wave.RemoveChunkFromFile(file, "bext");
        Assert.False(WaveInfo.OpenWave(new MediaURI(file)).HasBwfInformation);
        Assert.Equal(samples, Samples(file));
        // After removal the RIFF size still matches the file's length.
        Assert.Equal(File.ReadAllBytes(file).Length - 8, BitConverter.ToInt32(File.ReadAllBytes(file), 4));
    }
}
