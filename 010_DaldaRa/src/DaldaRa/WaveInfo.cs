/*
 * Parses the header of a RIFF WAVE stream. It checks the RIFF and WAVE tags, then walks the chunks
 * to find fmt, data and an optional bext chunk, recording their offsets. The PCM format comes from
 * fmt, the sample byte length from data, and broadcast-wave data from bext. Parsing leaves the
 * stream at the first sample, whose offset the constructor stores for CreateSampleStream. A parse
 * that returns false is flagged through IsFormatCorrupt rather than thrown.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using XStreams;

namespace DaldaRa
{
    /// <summary>
    /// Describes the description of a wave stream.
    /// </summary>
    [Serializable]
    public class WaveInfo
    {
        private uint samplesByteLength;
        /// <summary>
        /// Offsets of the fmt, data and bext chunks, the only IDs recorded. A second chunk with the
        /// same ID makes Dictionary.Add throw ArgumentException.
        /// </summary>
        private Dictionary<string, int> chunkPositions = new Dictionary<string, int>();
        private bool isCorrupt;
        private WaveFormat mediaFormat;
        private BWFChunk bwfInformation;
        private uint firstSamplePosInStream;
        private bool isLengthValid;

        public static WaveInfo OpenWave(Stream s)
        {
            // Parsing expects the RIFF header at offset 0, so the stream must be seekable. The
            // stream is left open and, on success, positioned at the first sample.
            if(s.Position != 0)
            {
                s.Seek(0, SeekOrigin.Begin);
            }
            return new WaveInfo(s);
        }

        public static WaveInfo OpenWave(MediaURI mediaURI)
        {
            Stream mediaStream = mediaURI.CreateStream();
            try
            {
                WaveInfo wi = new WaveInfo(mediaStream);
				return wi;
            }
            finally
            {
                // The stream is closed even after a successful parse, so the result keeps only
                // offsets and format; CreateSampleStream then needs a newly opened stream.
                mediaStream.Close();
            }
        }

        private WaveInfo(Stream st)
        {
            isCorrupt = !Read(st);
            // Read leaves the stream at the first sample on success, so this records the data
            // offset. After a failed parse it is just where reading stopped.
            firstSamplePosInStream = (uint)st.Position;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            WaveInfo other = obj as WaveInfo;
            if (other == null)
            {
                return false;
            }
            else
            {
                // Two infos are equal when their formats are equal, regardless of length, offsets
                // or BWF data.
                return other.mediaFormat.Equals(mediaFormat);
            }
        }

        public int GetChunkOffset(Chunk chunk)
        {
            return GetChunkOffset(chunk.ChunkId);
        }

        public int GetChunkOffset(string chunkID)
        {
            int pos;
            if (chunkPositions.TryGetValue(chunkID, out pos))
            {
                return pos;
            }
            return -1;
        }

        public Stream CreateSampleStream(Stream mediaStream)
        {
            // Exposes only the samples: samplesByteLength bytes starting at the stored
            // first-sample offset of the given stream.
            return new SubStream(mediaStream, firstSamplePosInStream, samplesByteLength);
        }

        private bool PopulateWaveFormat(byte[] header)
        {
            // The array mirrors the chunk from its ID on: the size at offset 4, then format code,
            // channels, sample rate, byte rate, block align and bits per sample at 8, 10, 12, 16,
            // 20 and 22. Only code 1, PCM, is accepted.
            uint fmtCode = Helper.ExtractNumberFromRange(header, 8, 2);
            if (fmtCode != 1)
            {
                return false;
            }

            //Basic audio information
            try
            {
                mediaFormat.Channels = (short)Helper.ExtractNumberFromRange(header, 10, 2);

                mediaFormat.SamplesPerSecond = (int)Helper.ExtractNumberFromRange(header, 12, 4);
                mediaFormat.ByteRate = (int)Helper.ExtractNumberFromRange(header, 16, 4);
                mediaFormat.BlockAlign = (short)Helper.ExtractNumberFromRange(header, 20, 2);
                mediaFormat.BitsPerSample = (short)Helper.ExtractNumberFromRange(header, 22, 2);
            }
            catch
            {
                // Any failure while extracting a field reports a bad format instead of throwing.
                return false;
            }
            return true;
        }

        private bool Read(Stream s)
        {
            // The 12-byte RIFF header holds the RIFF tag, the declared size of the rest, and the
            // WAVE tag.
            byte[] chunkBufSmall = new byte[12];
            if (s.Read(chunkBufSmall, 0, 12) < 12)
            {
                return false;
            }
            if (Helper.ExtractString(chunkBufSmall, 0, 4) != "RIFF")
            {
                return false;
            }
            long maxLength;
            unchecked
            {
                // The declared size excludes the 8 bytes of tag and size field, hence the
                // addition; a size of 36 means 44 bytes in all.
                maxLength = Helper.ExtractNumberFromRange(chunkBufSmall, 4, 4) + (uint)8;
            }
            // Only records whether the declared length fits in the stream; the chunk walk is then
            // bounded by the stream's real length.
            isLengthValid = maxLength <= s.Length;
            maxLength = s.Length;
            if (Helper.ExtractString(chunkBufSmall, 8, 4) != "WAVE")
            {
                return false;
            }

            byte[] fmtChunk = null;
            byte[] dataChunk = null;
            byte[] bwChunk = null; 
            long dataStartPosition = 0;
            foreach (long chunkPos in ChunksInStream(s, maxLength))
            {
                //Let's continue reading chunks at least FMT and DATA is ok.
                if (s.Read(chunkBufSmall, 0, 4) != 4)
                {
                    break;
                }
                string chunkCode = Helper.ExtractString(chunkBufSmall, 0, 4);
                switch (chunkCode)
                {
                    case "fmt ":
                        chunkPositions.Add("fmt ", (int)chunkPos);
                        fmtChunk = new byte[24];
                        // Reads the size field and the 16-byte PCM format body; any shorter read
                        // fails the parse. Unknown IDs fall through the switch and are skipped by
                        // the iterator.
                        if (s.Read(fmtChunk, 4, 20) != 20)
                        {
                            return false;
                        }
                        break;
                    case "data":
                        {
                            chunkPositions.Add("data", (int)chunkPos);
                            dataStartPosition = chunkPos;
                            dataChunk = new byte[8];
                            if (s.Read(dataChunk, 4, 4) != 4)
                            {
                                return false;
                            }
                            break;
                        }

                    case "bext":
                        chunkPositions.Add("bext", (int)chunkPos);
                        //BroadcastWave Information
                        bwChunk = new byte[4];
                        if (s.Read(bwChunk, 0, 4) != 4)
                        {
                            return false;
                        }
                        // The 32-bit chunk size; the first 8 bytes of bwChunk stay zero for the header.
                        int chunkRemains = (int)BitConverter.ToUInt32(bwChunk, 0);
                        bwChunk = new byte[8+chunkRemains];
                        if (s.Read(bwChunk, 8, chunkRemains) != chunkRemains)
                        {
                            return false;
                        }
                        break;
                }
            }
            // Both fmt and data must have been seen; bext is optional.
            if (fmtChunk == null || dataChunk == null)
            {
                return false;
            }
            //Seek to first sample
            s.Seek(dataStartPosition + 8, SeekOrigin.Begin);
            // The seek past the data chunk's ID and size happens before this check, so the stream
            // sits at the first sample even if the format is rejected.
            if (!PopulateWaveFormat(fmtChunk))
            {
                return false;
            }
            samplesByteLength = Helper.ExtractNumberFromRange(dataChunk, 4, 4);
            // BWFChunk takes the sample rate, so the format must be filled before this runs.
            if (bwChunk != null)
            {
                //BroadcastWave Information
                bwfInformation = new BWFChunk(SamplesPerSecond);
                bwfInformation.Populate(bwChunk);
            }
            return true;
        }

        private IEnumerable ChunksInStream(Stream strm, long maxLengthInStream)
        {
            long currentPos = strm.Position;
            byte[] buffer = new byte[4];
            while (true)
            {
                // A last odd-sized chunk may lack its pad byte, which puts the next position past the end.
                if (strm.Length <= currentPos)
                {
                    yield break;
                }

                yield return currentPos;
                // Stops when no 4-byte size field fits after the ID.
                if (currentPos + 4 >= strm.Length)
                {
                    yield break;
                }
                // Seeks back to the size field, because the caller may have read past it.
                strm.Seek(currentPos + 4, SeekOrigin.Begin);
                if (strm.Read(buffer, 0, 4) != 4)
                {
                    yield break;
                }
                // Adds the chunk size, and the RIFF pad byte after an odd-sized chunk, to the position
                // after the size field.
                currentPos = (long)(uint)Helper.ExtractNumberFromRange(buffer, 0, 4);
                // A chunk that claims at least the stream's whole length ends the walk after it
                // has been yielded.
                if (currentPos >= maxLengthInStream)
                {
                    yield break;
                }
                // For a 16-byte fmt chunk at 12, the size is read from 16 to 20, so the next chunk
                // starts at 20 + 16 = 36. A size of 17 would skip one more pad byte, to 38.
                currentPos = strm.Seek(currentPos + (currentPos & 1), SeekOrigin.Current);
            }
        }

        #region Basic Format Information

        public bool IsLengthValid
        {
            get
            {
                return isLengthValid;
            }
        }

        public uint FirstSamplePosInStream
        {
            get
            {
                return firstSamplePosInStream;
            }
        }

        public WaveFormat MediaFormat
        {
            get
            {
                return mediaFormat;
            }
        }

        public int SamplesPerSecond
        {
            get
            {
                return mediaFormat.SamplesPerSecond;
            }
        }

        public Channels Channels
        {
            get
            {
                return (Channels)mediaFormat.Channels;
            }
        }
        
        public short BlockAlign
        {
            get
            {
                return mediaFormat.BlockAlign;
            }
        }

        public int ByteRate
        {
            get
            {
                return mediaFormat.ByteRate;
            }
        }

        public short BitsPerSample
        {
            get
            {
                return mediaFormat.BitsPerSample;
            }
        }

        public uint SamplesByteLength
        {
            get
            {
                return samplesByteLength;
            }
        }

        public bool IsFormatCorrupt
        {
            get
            {
                return isCorrupt;
            }
        }

        public TimeSpan Duration
        {
            get
            {
                // For example, 176400 bytes at 176400 bytes per second (16-bit stereo at 44100 Hz)
                // last one second. A zero byte rate gives zero.
                if(ByteRate == 0)//Divided by zero detection
                {
                    return TimeSpan.Zero;
                }
                return TimeSpan.FromSeconds((double)samplesByteLength/(double)ByteRate);
            }
        }

        public uint TotalSamples
        {
            get
            {
                // Counts blocks, one per sample frame across all channels: 176400 bytes with
                // BlockAlign 4 give 44100. A zero BlockAlign throws DivideByZeroException.
                return (uint)(samplesByteLength/mediaFormat.BlockAlign);
            }
        }

        public BWFChunk BwfInformation
        {
            get
            {
                return bwfInformation;
            }
        }

        public bool HasBwfInformation
        {
            get
            {
                // Set only when a bext chunk was parsed.
                return !(bwfInformation == null);
            }
        }

        #endregion
    }
}
