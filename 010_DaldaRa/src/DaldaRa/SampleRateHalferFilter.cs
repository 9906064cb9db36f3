/*
 * Apply reads the requested number of input blocks, averages each pair channel by channel, and
 * writes one output block per pair. An odd block left at the end of a call is kept and paired with
 * the first block of the next call, so pairs stay aligned across calls. SetInputFormat must come
 * before Apply, since Apply's block sizes come from the input format. The Query methods convert
 * lengths and counts by the same factor of two.
 */
using System;
using System.IO;

namespace DaldaRa
{
    /// <summary>
    /// Halves the sample rate (96 kHz to 48 kHz): each output sample is the mean of two input samples of its channel.
    /// </summary>
    public class SampleRateHalferFilter : ISoundFilter
    {
        WaveFormat inputFormat;
        WaveFormat outputFormat;
        byte[] buffer;
        byte[] carry;
        bool carried;

        public event EventHandler OutputFormatChanged;

        public WaveFormat InputFormat
        {
            get { return inputFormat; }
        }

        public WaveFormat OutputFormat
        {
            get { return outputFormat; }
        }

        public void SetInputFormat(WaveFormat inputSampleFormat)
        {
            if (inputFormat.Equals(inputSampleFormat))
                return;
            inputFormat = inputSampleFormat;
            // Channels and bit depth stay the same; 96000 gives 48000, and an odd rate is rounded
            // down.
            outputFormat = new WaveFormat(inputSampleFormat.Channels, inputSampleFormat.BitsPerSample, inputSampleFormat.SamplesPerSecond / 2);
            if (OutputFormatChanged != null)
                OutputFormatChanged(this, EventArgs.Empty);
        }

        public int Apply(Stream input, Stream output, int inputSampleBlockCountToProcess)
        {
            int align = inputFormat.BlockAlign;
            int wanted = inputSampleBlockCountToProcess * align;
            // One block more than requested leaves room for a carried block ahead of the new data.
            if (buffer == null || buffer.Length < wanted + align)
                buffer = new byte[wanted + align];
            // A block left over from the last call, whose pair comes first now.
            int start = carried ? align : 0;
            if (carried)
                Array.Copy(carry, buffer, align);
            int read = start, len;
            // Reads until the requested bytes are in or the stream returns 0, since one Read may
            // return less.
            do
            {
                len = input.Read(buffer, read, start + wanted - read);
                read += len;
            }
            while (len != 0 && read < start + wanted);

            int bytes = inputFormat.BitsPerSample / 8;
            // For example, 5 blocks read with none carried make 2 output blocks and carry the
            // fifth; the next call with 5 more starts with it, has 6, and writes 3.
            int blocks = read / align;
            for (int b = 0; b + 1 < blocks; b += 2)
            {
                for (int c = 0; c < inputFormat.Channels; c++)
                {
                    int first = b * align + c * bytes;
                    // Integer division truncates toward zero, so samples -3 and 0 give -1.
                    long mean = (Sample(first, bytes) + Sample(first + align, bytes)) / 2;
                    // The mean is written over the first block of the pair in place, and that
                    // block is what goes to output.
                    for (int i = 0; i < bytes; i++)
                        buffer[first + i] = (byte)(mean >> (8 * i));
                }
                output.Write(buffer, b * align, align);
            }
            carried = blocks % 2 == 1;
            if (carried)
            {
                if (carry == null || carry.Length < align)
                    carry = new byte[align];
                Array.Copy(buffer, (blocks - 1) * align, carry, 0, align);
            }
            // Counts only the blocks read from input in this call, not the carried one.
            return (read - start) / align;
        }

        long Sample(int offset, int bytes)
        {
            long value = 0;
            for (int i = bytes - 1; i >= 0; i--)
                value = (value << 8) | buffer[offset + i];
            // Shifting the top byte's sign bit up to bit 63 and back extends it: with 2 bytes, the
            // shift is 48 and 0xFFFF becomes -1.
            int shift = 64 - 8 * bytes;
            return (value << shift) >> shift;
        }

        public long QueryInputLength(long outputByteLength)
        {
            return outputByteLength * 2;
        }

        public long QueryOutputLength(long inputByteLength)
        {
            // Rounds down to whole input blocks before halving: at BlockAlign 4, both 1000 and
            // 1004 bytes give 500.
            return inputByteLength / inputFormat.BlockAlign / 2 * inputFormat.BlockAlign;
        }

        public uint QueryInputSampleCount(uint outputSampleCount)
        {
            return outputSampleCount * 2;
        }

        public uint QueryOutputSampleCount(uint inputSampleCount)
        {
            return inputSampleCount / 2;
        }
    }
}
