/*
 * Describes a PCM format and derives the byte rate and block size from channels, bit depth and
 * sample rate; equality compares all five fields.
 */
using System;

namespace DaldaRa
{
    [Serializable]
    public struct WaveFormat
    {
        public int SamplesPerSecond;
        public short BitsPerSample;
        public short Channels;
        public int ByteRate;
        public short BlockAlign;

        public WaveFormat(short channels, short bitsPerSample, int samplePerSecond)
        {
            this.Channels = channels;
            this.SamplesPerSecond = samplePerSecond;
            // 2 channels, 16 bits and 44100 Hz give ByteRate 176400 and BlockAlign 4. Division by
            // 8 truncates, so widths that are not a multiple of 8 round down.
            this.ByteRate = samplePerSecond * channels * bitsPerSample / 8;
            this.BlockAlign = (short)(channels * bitsPerSample / 8);
            this.BitsPerSample = bitsPerSample;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is WaveFormat))
                return false;
            WaveFormat format = (WaveFormat)obj;

            return format.BitsPerSample == this.BitsPerSample &&
                   format.BlockAlign == this.BlockAlign &&
                   format.ByteRate == this.ByteRate &&
                   format.Channels == this.Channels &&
                   format.SamplesPerSecond == this.SamplesPerSecond;
        }
    }
}
