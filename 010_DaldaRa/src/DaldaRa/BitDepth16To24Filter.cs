/*
 * Widens 16-bit PCM to 24-bit and passes any other bit depth through unchanged. SetInputFormat
 * derives the output format and raises OutputFormatChanged when it changes. Apply reads a count of
 * input blocks and puts a zero byte before each 16-bit sample. The length queries scale byte
 * counts by 3/2 while sample counts stay equal.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
namespace DaldaRa
{
    public class BitDepth16To24Filter : ISoundFilter
    {
        private WaveFormat inputFormat;
        private WaveFormat outputFormat;

        private byte[] internalBuffer;
        private int len;
        private int bytesToReadFromInput;
        private int totalBytesRead;
        
        #region ISoundFilter Members

        public void SetInputFormat(WaveFormat inputSampleFormat)
        {            
            // An identical format returns early, so repeated calls raise no event.
            if (inputFormat.Equals(inputSampleFormat))
            {
               return;
            }
            else
            {
                inputFormat = inputSampleFormat;
            }
            
            //Check if we need to update output format
            WaveFormat newOutputFormat = inputFormat.BitsPerSample == 16 ?
                 new WaveFormat(inputFormat.Channels, 24, inputSampleFormat.SamplesPerSecond) :
                 inputFormat;

            // Only 16-bit input changes the output, to 24 bits with the same channels and rate.
            // The event fires only when the derived format differs from the previous one.
            if (!newOutputFormat.Equals(outputFormat))
            {
                outputFormat = newOutputFormat;
                //Check if we need to rise OutputFormatChangedEvent
                if (OutputFormatChangedEvent != null)
                {
                    OutputFormatChangedEvent(this, EventArgs.Empty);
                }
            }            
        }

        private EventHandler OutputFormatChangedEvent;
        public event EventHandler OutputFormatChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                OutputFormatChangedEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                OutputFormatChangedEvent -= value;
            }
        }

        private int bytesPerSample;
        private short blockAlign;

        public int Apply(Stream input, Stream output, int inputSampleBlockCountToProcess)
        {
            // The block size comes from the input format, so SetInputFormat must run before Apply.
            // A zero count returns 0 without reading.
            blockAlign = inputFormat.BlockAlign;
            bytesToReadFromInput = inputSampleBlockCountToProcess * blockAlign;
            if (bytesToReadFromInput == 0)
            {
                return 0;
            }

            // The buffer is reused across calls and grows only when a larger request arrives.
            if (internalBuffer == null || internalBuffer.Length < bytesToReadFromInput)
            {
                internalBuffer = new byte[bytesToReadFromInput];
            }

            totalBytesRead = 0;
            // Reads until the requested bytes arrive or Read returns 0 at end of stream, so a
            // short stream yields fewer bytes.
            do
            {
                len = input.Read(internalBuffer, totalBytesRead, bytesToReadFromInput - totalBytesRead);
                totalBytesRead += len;
            } while (len != 0 && totalBytesRead < bytesToReadFromInput);

            if (inputFormat.BitsPerSample != 16)
            {
               output.Write(internalBuffer, 0, totalBytesRead);
            }
            else
            {
                bytesPerSample = inputFormat.BitsPerSample / 8;
                for (int i = 0; i < totalBytesRead; i += bytesPerSample)
                {
                    // A zero byte before each 2-byte sample makes it the upper two bytes of a
                    // little-endian 24-bit sample. For example, one 4-byte stereo block becomes 6
                    // output bytes.
                    output.WriteByte((byte)0);
                    output.Write(internalBuffer, i, bytesPerSample);
                }
            }

            // Returns the input blocks consumed, which equals the output blocks because widening
            // keeps the sample count.
            return totalBytesRead / blockAlign;
        }

        public long QueryOutputLength(long inputByteLength)
        {
            if (inputFormat.BitsPerSample != 16)
            {
                return inputByteLength;
            }
            else
            {
                int BYTESPERSAMPLE = inputFormat.BitsPerSample / 8;
                // Every 2 input bytes become 3, so 4096 bytes give 4096 / 2 * 3 = 6144.
                return inputByteLength / BYTESPERSAMPLE * (BYTESPERSAMPLE + 1);
            }
        }

        public long QueryInputLength(long outputByteLength)
        {
            if (inputFormat.BitsPerSample != 16)
            {
                return outputByteLength;
            }
            else
            {
                int BYTESPERSAMPLE = inputFormat.BitsPerSample / 8;
                // The inverse: 6144 output bytes need 6144 * 2 / 3 = 4096 input bytes.
                return outputByteLength * BYTESPERSAMPLE / (BYTESPERSAMPLE + 1);
            }
        }

        public uint QueryInputSampleCount(uint outputSampleCount)
        {
            return outputSampleCount;
        }

        public uint QueryOutputSampleCount(uint inputSampleCount)
        {
            return inputSampleCount;
        }

        public WaveFormat InputFormat
        {
            get { return inputFormat; }
        }

        public WaveFormat OutputFormat
        {
            get { return outputFormat; }
        }

        #endregion
    }
}
