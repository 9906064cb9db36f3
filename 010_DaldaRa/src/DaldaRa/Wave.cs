using System;
using System.Text;
using System.IO;

namespace DaldaRa
{
    /// <summary>
    /// Builds and edits RIFF/WAVE files: the header and fmt chunk, the data preamble, and inserting
    /// or removing whole chunks in place.
    /// </summary>
    public static class Wave
    {
        /// <summary>
        /// Returns the 36-byte header; the '-' characters only reserve space that is overwritten
        /// below. The RIFF size excludes the 8-byte RIFF preamble: samples + 8 + 36 + custom − 8.
        /// </summary>
        public static byte[] CreateRiffAndFormatChunks(long totalBytesAfterFirstSample, long customChunksLength, int sampleRate, short channels, short bitsPerSample)
        {
            string s = "RIFF----WAVEfmt --------------------";
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(s);
            //Write total sample byte size
            Helper.WriteNumber(bytes, 4, 4, totalBytesAfterFirstSample + Wave.DataChunkPreambleLength + Wave.RiffAndFormatChunksLength + customChunksLength - 8);
            //fmt chunk
            //write block byte length
            Helper.WriteNumber(bytes, 16, 4, 16);
            //write compression code
            Helper.WriteNumber(bytes, 20, 2, 1);
            //number of channels(mono/stereo)
            Helper.WriteNumber(bytes, 22, 2, channels);
            //samples per seconds
            Helper.WriteNumber(bytes, 24, 4, sampleRate);
            // Byte rate, for example 48000 × 2 × 24 / 8 = 288000 bytes per second.
            Helper.WriteNumber(bytes, 28, 4, sampleRate * channels * bitsPerSample / 8);
            // Block align, the bytes in one sample frame: 2 channels × 24 bits / 8 = 6.
            Helper.WriteNumber(bytes, 32, 2, channels * bitsPerSample / 8);
            //bits per sample
            Helper.WriteNumber(bytes, 34, 2, bitsPerSample);
            return bytes;
        }
        public static byte[] CreateRiffAndFormatChunks(long totalBytesAfterFirstSample, int sampleRate, short channels, short bitsPerSample)
        {
            return CreateRiffAndFormatChunks(totalBytesAfterFirstSample, 0, sampleRate, channels, bitsPerSample);
        }
        /// <summary>
        /// Gets the number of bytes measured from the beggining of a wave
        /// file to the begginning of «data» 'chunk'.
        /// </summary>
        public static int RiffAndFormatChunksLength { get { return 36; } }
        /// <summary>
        /// Gets the number of bytes required to write the preamle to the [sub-]'chunk' containing samples.
        /// </summary>
        public static int DataChunkPreambleLength { get { return 8; } }
        public static byte[] CreateDataChunkPreamble(long samplesByteLength)
        {
            if (samplesByteLength < 0)
                throw new ArgumentException("Sample bytelength cannot be less than zero.");
            // "data" followed by a 4-byte length; samples follow directly after it.
            byte[] sampleAreaDescriptor = new byte[8];
            Helper.WriteString(sampleAreaDescriptor, 0, "data");
            Helper.WriteNumber(sampleAreaDescriptor, 4, 4, samplesByteLength);
            return sampleAreaDescriptor;
        }
        /// <summary>
        /// Removes a chunk with the specified id.
        /// </summary>
        /// <param name="filePath">The complete path to the file containing the chunk to remove.</param>
        /// <param name="chunkID">The identifier of the chunk.</param>
        public static void RemoveChunkFromFile(string filePath, string chunkID)
        {
            FileStream wave = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite);
            try
            {
                //reading section
                WaveInfo info = WaveInfo.OpenWave(wave);
                if (info.IsFormatCorrupt)
                    throw new InvalidWaveFormatException("Not vaid wave file to add chunk.");
                // -1 means the chunk is absent, and the file is then left unchanged.
                int chunkOffset = info.GetChunkOffset(chunkID);

                //file does not have the chunk.
                if (chunkOffset == -1)
                    return;
                wave.Seek(chunkOffset + 4, SeekOrigin.Begin);
                byte[] lengthData = new byte[4];
                wave.Read(lengthData, 0, 4);
                // The stored length covers only the chunk body, so the 4-byte id and the 4-byte
                // length are added.
                int chunkLength = BitConverter.ToInt32(lengthData, 0) + 8 /*data of chunk section*/;

                //Cut-off the stream from length. Note that we start the scanning from the location of the End of the chunk
                //to the begining of the data and truncate them towards the start of chunk until we reach the data start.
                TruncateStream(wave, chunkOffset, chunkLength);

                //we have deleted the chunk - reset size(first section of file) 
                wave.Seek(4, SeekOrigin.Begin);
                // The RIFF size is rewritten from the actual file length after the edit. The int
                // cast limits this to files under 2 GB.
                wave.Write(BitConverter.GetBytes((int)wave.Length - 8), 0, 4);
            }
            finally
            {
                wave.Close();
            }
        }
        /// <summary>
        /// Inserts the specified chunk into the file, replacing an existing chunk with the same id
        /// or placing it immediately before the data chunk.
        /// </summary>
        /// <param name="filePath">Complete path to the file.</param>
        /// <param name="chunk">The chunk to write.</param>
        public static void InsertChunkToFile(string filePath, Chunk chunk)
        {
            FileStream wave = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite);
            try
            {
                //reading section
                WaveInfo info = WaveInfo.OpenWave(wave);

                if (info.IsFormatCorrupt)
                    throw new InvalidWaveFormatException("Not vaid wave file to add chunk.");
                // An existing chunk with the same id is overwritten in place, and the file is
                // resized to fit it.
                int chunkOffset = info.GetChunkOffset(chunk);

                //file does not have a chunk corresponding to this chunk
                //write it immediately before data chunk.
                if (chunkOffset == -1)
                {
                    //open cavity in that start location
                    chunkOffset = info.GetChunkOffset("data");
                    // The new chunk goes before "data", so the samples move forward by its size.
                    OpenCavityInStream(wave, chunkOffset, chunk.TotalChunkByteSize);

                }
                else //there is already a chunk with this id
                {
                    wave.Seek(chunkOffset + 4, SeekOrigin.Begin);
                    byte[] lengthData = new byte[4];
                    wave.Read(lengthData, 0, 4);
                    int chunkLength = BitConverter.ToInt32(lengthData, 0) + 8 /*data of chunk section*/;
                    // The gap is widened or narrowed at the end of the old chunk, so the bytes
                    // that follow keep their order.
                    if (chunkLength < chunk.TotalChunkByteSize)
                        OpenCavityInStream(wave, chunkOffset + chunkLength, chunk.TotalChunkByteSize - chunkLength);
                    else if (chunkLength > chunk.TotalChunkByteSize)
                        TruncateStream(wave, chunkOffset + chunk.TotalChunkByteSize, chunkLength - chunk.TotalChunkByteSize);
                    //chunkLength == chunk total byte size -> do nothing
                }

                //write the chunk we wanted to write at the chunk offset we calculated above.
                wave.Seek(chunkOffset, SeekOrigin.Begin);
                // The chunk is written only after the gap has exactly TotalChunkByteSize bytes.
                wave.Write(chunk.CreateChunk(), 0, chunk.TotalChunkByteSize);

                //resize the file
                //we have to add the new chunk length to the file size.
                wave.Seek(4, SeekOrigin.Begin);
                wave.Write(BitConverter.GetBytes((int)wave.Length - 8), 0, 4);
            }
            finally
            {
                wave.Close();
            }
        }

        /// <summary>
        /// Gets the number of bytes that a jwave file can accomodate according
        /// to the WAV format used in this class.
        /// </summary>
        public static uint GetMaxWaveSampleBytes()
        {
            return GetMaxWaveSampleBytes(0);
        }
        /// <summary>
        /// Gets the number of bytes that a jwave file can accomodate according
        /// to the WAV format used in this class if we want to put an extra chunk
        /// of the specified length in the file.
        /// </summary>
        /// <param name="customChunkLength">the length of the custom chunk already in the file.</param>
        public static uint GetMaxWaveSampleBytes(int customChunkLength)
        {
            // The RIFF size field holds at most uint.MaxValue, and adding 8 accounts for the RIFF
            // id and size that the field does not cover, so the result is the sample bytes that
            // remain after the headers and any custom chunk.
            return (uint)(((long)uint.MaxValue + 8) - RiffAndFormatChunksLength - customChunkLength - DataChunkPreambleLength);
        }

        /// <summary>
        /// Gets the maximum length of a wave file if it accomodes all the spcefified maximum number of
        /// samples at the time.
        /// </summary>
        public static TimeSpan GetMaxWaveTimeSpan(WaveFormat format)
        {
            return GetMaxWaveTimeSpan(format, 0);
        }
        public static TimeSpan GetMaxWaveTimeSpan(WaveFormat format, int customChunkLengh)
        {
            //now we should calculate the amount of wave file in seconds!
            //there is a problem here theat threatens to be percise. The convesion from bytes to seconds
            //is a critical following procees based on precise conversion to the audio device because it copied directly
            //to the sound device.
            //The result of this procedure is number of seconds in fraction. It should be converted to integer using
            //method ceiling but the return type of this procedure must be 'TimeSpan'. In conversion from a numerical type
            //to TimeSpan the numerical value is always the millisecond equivalent of the TimeSpan. But because we don't have
            //any idea about the magnitude of the fraction, it could be much more than a single millisecond; for example this
            //framework does not garantee that the resultant fraction would be a multipier/0.xxx of milliseconds. So it is
            //not correct again to just call the 'Ceiling()'.
            //Contradicting to what 1st and seconsd paragraphs says, it can truncate the fraction substancially. The exact
            //implementation is like this:
            //TimeSpan.FromSeconds = TimeSpan.FromMilliseconds(c# rounds double(the millisecond representation of the timespan)
            //) - an integral value.
            //Note: we cannot change the output of this procedure because quite a few other parts of the program use it.

            double bytesPerSecond = Wave.GetMaxWaveSampleBytes(customChunkLengh);
            // Bytes divided by BlockAlign give frames, and frames divided by SamplesPerSecond give
            // seconds. FromSeconds rounds the result to whole milliseconds.
            return TimeSpan.FromSeconds(bytesPerSecond / format.BlockAlign / format.SamplesPerSecond);

        }
        /// <summary>
        /// Truncates a stream between the 2 specified points to the left, therefore making stream length shorter at that point.
        /// </summary>
        /// <param name="f">the stream to truncate</param>
        /// <param name="startIndex">the start index of destination truncation area</param>
        /// <param name="length">bytes to truncate the stream at the specified destination</param>
        private static void TruncateStream(System.IO.FileStream f, int startIndex, int length)
        {
            //go to the point where we should truncate.
            int byteHolder;
            // Moves the tail left in blocks of length bytes; the blocks are read in ascending
            // order, so no unread byte is overwritten.
            long sourcePos = startIndex + length;
            long destPos = startIndex;
            byte[] buf = new byte[length];
            do
            {
                //store the buffer
                f.Seek(sourcePos, SeekOrigin.Begin);
                byteHolder = f.Read(buf, 0, length);
                f.Seek(destPos, SeekOrigin.Begin);
                f.Write(buf, 0, byteHolder);
                sourcePos += length;
                destPos += length;
            } while (byteHolder == length);
            // The last length bytes are now duplicates and are cut off.
            f.SetLength(f.Length - length);
        }
        /// <summary>
        /// Opens a cavity in the specified stream at the specified location with the specified length.
        /// </summary>
        /// <param name="f">the stream to open cavity at</param>
        /// <param name="startIndex">the index in the stream to open the cavity at</param>
        /// <param name="length">The size of the open cavity</param>
        private static void OpenCavityInStream(System.IO.FileStream f, int startIndex, int length)
        {
            // Widens the file by length bytes at startIndex by shifting the tail right, starting
            // at the end, so no source block is overwritten before it is copied.
            int bytesRead;
            byte[] buf = new byte[length];
            //plan:
            //move a chunk of data from the end of the file to the start of the data length(from start point to finish
            //it will be more easl) with the length given.
            long sourcePos = f.Length - length;
            long destPos = f.Length;
            // Each pass copies the block length bytes further right. Writing past the end extends
            // the FileStream.
            while (sourcePos > startIndex)
            {
                f.Seek(sourcePos, SeekOrigin.Begin);
                f.Read(buf, 0, length);
                f.Seek(destPos, SeekOrigin.Begin);
                f.Write(buf, 0, length);
                sourcePos -= length;
                destPos -= length;
            }
            //we have cut off the length, let us move whatever is left in the cutting region(ususally below the length)
            //to the bottom of the stream.
            bytesRead = (int)(destPos - startIndex);
            //copy the last bytesRead from the start index until we reach the end of the stream and inc the start by lenght.

            if (bytesRead == 0)
                return;
            // The remainder smaller than one block is moved to sit directly after the shifted
            // blocks.
            destPos += length - bytesRead;
            
            f.Seek(startIndex, SeekOrigin.Begin);
            f.Read(buf, 0, bytesRead);
            f.Seek(destPos, SeekOrigin.Begin);
            f.Write(buf, 0, bytesRead);

            // The gap is zero-filled so that no stale bytes remain in the new space.
            Array.Clear(buf, 0, length);
            f.Seek(startIndex, SeekOrigin.Begin);
            f.Write(buf, 0, length);
            //done
        }
    }
}
