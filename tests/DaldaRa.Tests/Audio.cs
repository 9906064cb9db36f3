/*
 * Helpers shared by the device tests: fresh temporary folders, a deterministic test signal, a PCM
 * WAV writer and reader, a wait that pumps messages, and a search for a run of expected frames in
 * captured output. Write lays out the fmt chunk, an optional extra chunk and then the data chunk.
 * Read walks the chunks, so any chunk between fmt and data is skipped. The assembly attribute
 * turns off parallel test collections, so tests that set process-wide state, such as environment
 * variables or a loaded driver, never overlap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>WAV files made and read by the tests, and the stand-in devices' folders.</summary>
static class Audio
{
    public static string TempFolder()
    {
        // The GUID in "N" format is 32 hex digits with no hyphens, so every call gets a new, empty
        // folder.
        string folder = Path.Combine(Path.GetTempPath(), "daldara-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>A test signal: a distinct value for each frame (over 60000 frames) and channel.</summary>
    public static int Signal(int frame, int channel, int bits)
    {
        // 37 shares no factor with 60000, so frames 0 to 59999 all get different values, in the
        // range -30000 to 29999. For example, frame 1 on channel 1 gives (37 + 5003) % 60000 -
        // 30000 = -24960.
        int value = ((frame * 37 + channel * 5003) % 60000) - 30000;
        // For 24 bits the value moves up one byte and the channel fills the low byte. The largest
        // value, 29999 * 256 + channel, still fits the signed 24-bit range.
        return bits == 24 ? value * 256 + channel : value;
    }

    public static string Write(string path, int rate, int bits, int channels, int frames, Func<int, int, int> sample = null, byte[] extraChunk = null)
    {
        sample = sample ?? ((f, c) => Signal(f, c, bits));
        int bytes = bits / 8;
        // For example, 96000 stereo frames at 16 bits take 96000 * 2 * 2 = 384000 bytes.
        var data = new byte[frames * channels * bytes];
        for (int f = 0; f < frames; f++)
            for (int c = 0; c < channels; c++)
            {
                int v = sample(f, c);
                for (int b = 0; b < bytes; b++)
                    data[(f * channels + c) * bytes + b] = (byte)(v >> (8 * b));
            }
        using (var w = new BinaryWriter(File.Create(path)))
        {
            int extra = extraChunk == null ? 0 : extraChunk.Length;
            // 36 counts "WAVE" (4 bytes), the whole fmt chunk (24) and the data chunk header (8).
            // extraChunk must be a complete chunk, header included, because it is written as is
            // between fmt and data.
            w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + extra + data.Length); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            // fmt body: size 16, format 1 (PCM), channels, sample rate, byte rate, then block
            // align and bits on the next line.
            w.Write(16); w.Write((short)1); w.Write((short)channels); w.Write(rate); w.Write(rate * channels * bytes);
            w.Write((short)(channels * bytes)); w.Write((short)bits);
            if (extraChunk != null) w.Write(extraChunk);
            w.Write(Encoding.ASCII.GetBytes("data")); w.Write(data.Length); w.Write(data);
        }
        return path;
    }

    /// <summary>The format and samples (interleaved, sign-extended) of a PCM WAV file.</summary>
    public static int[] Read(string path, out int rate, out int bits, out int channels)
    {
        byte[] wav;
        // FileShare.ReadWrite lets this open a file that another handle still holds open for
        // writing.
        using (var s = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
            wav = new byte[s.Length];
            s.Read(wav, 0, wav.Length);
        }
        rate = bits = channels = 0;
        // Chunks start at 12, after "RIFF", its size and "WAVE", and a chunk header needs 8 bytes
        // to be read.
        for (int i = 12; i + 8 <= wav.Length; )
        {
            string id = Encoding.ASCII.GetString(wav, i, 4);
            int size = BitConverter.ToInt32(wav, i + 4);
            if (id == "fmt ")
            {
                // Offsets count from the chunk id: 8 bytes of header and 2 of format tag put
                // channels at +10, the rate at +12 and bits at +22.
                channels = BitConverter.ToInt16(wav, i + 10);
                rate = BitConverter.ToInt32(wav, i + 12);
                bits = BitConverter.ToInt16(wav, i + 22);
            }
            else if (id == "data")
            {
                // This relies on fmt coming before data. Otherwise bits is still 0 and the
                // division below throws.
                int bytes = bits / 8;
                // The Min clips a declared size that exceeds the bytes actually present, so a
                // truncated file yields only its complete samples.
                int count = Math.Min(size, wav.Length - i - 8) / bytes;
                var samples = new int[count];
                for (int n = 0; n < count; n++)
                {
                    int v = 0;
                    for (int b = bytes - 1; b >= 0; b--)
                        v = (v << 8) | wav[i + 8 + n * bytes + b];
                    // Sign-extends from the sample width. For 16 bits, 0xFFFF is shifted left 16
                    // to 0xFFFF0000, then arithmetically right 16 to -1.
                    samples[n] = (v << (32 - 8 * bytes)) >> (32 - 8 * bytes);
                }
                return samples;
            }
            // Chunk bodies of odd size are followed by a pad byte, which is skipped here.
            i += 8 + size + (size & 1);
        }
        throw new InvalidDataException("No data chunk in " + path);
    }

    /// <summary>Pumps the message loop until the condition holds or the time runs out.</summary>
    public static bool WaitFor(Func<bool> condition, int seconds = 10)
    {
        // The deadline is measured on the wall clock.
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!condition())
        {
            if (DateTime.Now > end)
                return false;
            // DoEvents runs pending messages, so timers, playback callbacks and repaints on this
            // thread progress while the test waits.
            Application.DoEvents();
            Thread.Sleep(10);
        }
        return true;
    }

    /// <summary>Where the expected run of frames starts in what a device played, or -1.</summary>
    public static int Find(int[] played, int playedChannels, Func<int, int, int> expected, int expectedChannels, int from, int length, int shift = 0)
    {
        int frames = played.Length / playedChannels;
        // Tries every start at which length frames still fit and returns the first that matches,
        // so the cost is about frames times length comparisons.
        for (int start = 0; start + length <= frames; start++)
        {
            bool match = true;
            for (int f = 0; f < length && match; f++)
                for (int c = 0; c < playedChannels && match; c++)
                    match = played[(start + f) * playedChannels + c] == expected(from + f, Math.Min(c, expectedChannels - 1)) << shift;
            if (match)
                return start;
        }
        return -1;
    }
}
