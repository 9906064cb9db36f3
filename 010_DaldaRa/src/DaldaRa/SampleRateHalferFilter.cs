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
            outputFormat = new WaveFormat(inputSampleFormat.Channels, inputSampleFormat.BitsPerSample, inputSampleFormat.SamplesPerSecond / 2);
            if (OutputFormatChanged != null)
                OutputFormatChanged(this, EventArgs.Empty);
        }

        public int Apply(Stream input, Stream output, int inputSampleBlockCountToProcess)
        {
            int align = inputFormat.BlockAlign;
            int wanted = inputSampleBlockCountToProcess * align;
            if (buffer == null || buffer.Length < wanted)
                buffer = new byte[wanted];
            int read = 0, len;
            do
            {
                len = input.Read(buffer, read, wanted - read);
                read += len;
            }
            while (len != 0 && read < wanted);

            int bytes = inputFormat.BitsPerSample / 8;
            int blocks = read / align;
            for (int b = 0; b + 1 < blocks; b += 2)
            {
                for (int c = 0; c < inputFormat.Channels; c++)
                {
                    int first = b * align + c * bytes;
                    long mean = (Sample(first, bytes) + Sample(first + align, bytes)) / 2;
                    for (int i = 0; i < bytes; i++)
                        buffer[first + i] = (byte)(mean >> (8 * i));
                }
                output.Write(buffer, b * align, align);
            }
            return blocks;
        }

        long Sample(int offset, int bytes)
        {
            long value = 0;
            for (int i = bytes - 1; i >= 0; i--)
                value = (value << 8) | buffer[offset + i];
            int shift = 64 - 8 * bytes;
            return (value << shift) >> shift;
        }

        public long QueryInputLength(long outputByteLength)
        {
            return outputByteLength * 2;
        }

        public long QueryOutputLength(long inputByteLength)
        {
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
