/*
 * Abstract base for serializable chunks that build their bytes with CreateChunk and read them back
 * with Populate.
 */
using System;

namespace DaldaRa
{
    [Serializable]
    public abstract class Chunk
    {
        string chunkId;

        public string ChunkId
        {
            get { return chunkId; }
            protected set { chunkId = value; }
        }

        public int TotalChunkByteSize
        {
            // Adds 8 to the payload size; for example, a ChunkSize of 16 gives 24.
            get { return ChunkSize + 8; }
        }

        public abstract int ChunkSize
        {
            get;
        }
        
        public abstract byte[] CreateChunk();

        public abstract bool Populate(byte[] chunk);
    }
}
