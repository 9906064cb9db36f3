using System;
using System.IO;

namespace DaldaRa
{
    /// <summary>
    /// A stream over a base stream that passes its samples through a filter: on the read side (filterOnRead) what is
    /// read comes from the base stream through the filter; on the write side what is written goes through the filter
    /// into the base stream. Lengths and positions on this side are in filtered bytes and are translated to the base
    /// stream's. Seekable when the base stream is (a circular buffer is not).
    /// </summary>
    public class FilteredStream : Stream
    {
        readonly bool filterOnRead;
        readonly MemoryStream filtered = new MemoryStream();
        Stream baseStream;
        int filteredPosition;
        byte[] pending = new byte[0];
        int pendingCount;

        public FilteredStream(bool filterOnRead)
        {
            this.filterOnRead = filterOnRead;
        }

        public FilteredStream(FilterCollection filters, Stream baseStream, bool filterOnRead)
            : this(filterOnRead)
        {
            Filter = filters;
            this.baseStream = baseStream;
        }

        public ISoundFilter Filter { get; set; }

        public Stream BaseStream
        {
            get { return baseStream; }
        }

        public event EventHandler<ProcessSamplesEventArgs> ProcessSamples;

        public void SetBaseStream(Stream stream)
        {
            baseStream = stream;
            BeginWritingANewSoundStream();
        }

        /// <summary>
        /// Bytes on this side not yet handed on: filtered bytes not yet read, or written bytes short of a whole sample
        /// block that wait for the rest of it.
        /// </summary>
        public long BytesRemainingInBuffer
        {
            get { return filterOnRead ? filtered.Length - filteredPosition : pendingCount; }
        }

        /// <summary>
        /// Drops what is held from the previous sound stream, so the next one starts on a block boundary.
        /// </summary>
        public void BeginWritingANewSoundStream()
        {
            filtered.SetLength(0);
            filteredPosition = 0;
            pendingCount = 0;
        }

        /// <summary>A length of the base stream as a length on this side.</summary>
        public long TranslateBaseStreamLen(long length)
        {
            return filterOnRead ? Filter.QueryOutputLength(length) : Filter.QueryInputLength(length);
        }

        /// <summary>A length on this side as a length of the base stream.</summary>
        public long TranslateToBaseStreamLen(long length)
        {
            return filterOnRead ? Filter.QueryInputLength(length) : Filter.QueryOutputLength(length);
        }

        public override bool CanRead
        {
            get { return filterOnRead && baseStream != null && baseStream.CanRead; }
        }

        public override bool CanWrite
        {
            get { return !filterOnRead && baseStream != null && baseStream.CanWrite; }
        }

        public override bool CanSeek
        {
            get { return baseStream != null && baseStream.CanSeek; }
        }

        public override long Length
        {
            get { return TranslateBaseStreamLen(baseStream.Length); }
        }

        public override long Position
        {
            get { return TranslateBaseStreamLen(baseStream.Position) + (filterOnRead ? -BytesRemainingInBuffer : BytesRemainingInBuffer); }
            set { Seek(value, SeekOrigin.Begin); }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            if (origin == SeekOrigin.Current)
                offset += Position;
            else if (origin == SeekOrigin.End)
                offset += Length;
            baseStream.Position = TranslateToBaseStreamLen(offset);
            BeginWritingANewSoundStream();
            return Position;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (!filterOnRead)
                throw new NotSupportedException("The write side of a filtered stream can't be read.");
            int total = 0;
            while (total < count)
            {
                if (filteredPosition >= filtered.Length && !Fill(count - total))
                    break;
                int n = (int)Math.Min(count - total, filtered.Length - filteredPosition);
                Array.Copy(filtered.GetBuffer(), filteredPosition, buffer, offset + total, n);
                filteredPosition += n;
                total += n;
            }
            if (total > 0)
                OnProcessSamples(new ProcessSamplesEventArgs(buffer, offset, total));
            return total;
        }

        /// <summary>Filters enough whole input blocks of the base stream to give at least wanted bytes, if it has them.</summary>
        bool Fill(int wanted)
        {
            filtered.SetLength(0);
            filteredPosition = 0;
            int align = Filter.InputFormat.BlockAlign;
            long input = Filter.QueryInputLength(wanted);
            Filter.Apply(baseStream, filtered, (int)Math.Max(1, (input + align - 1) / align));
            return filtered.Length > 0;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (filterOnRead)
                throw new NotSupportedException("The read side of a filtered stream can't be written.");
            int align = Filter.InputFormat.BlockAlign;
            if (pending.Length < pendingCount + count)
                Array.Resize(ref pending, pendingCount + count);
            Array.Copy(buffer, offset, pending, pendingCount, count);
            pendingCount += count;
            int whole = pendingCount / align * align;
            if (whole == 0)
                return;
            filtered.SetLength(0);
            Filter.Apply(new MemoryStream(pending, 0, whole), filtered, whole / align);
            pendingCount -= whole;
            Array.Copy(pending, whole, pending, 0, pendingCount);
            OnProcessSamples(new ProcessSamplesEventArgs(filtered.GetBuffer(), 0, (int)filtered.Length));
            baseStream.Write(filtered.GetBuffer(), 0, (int)filtered.Length);
        }

        protected virtual void OnProcessSamples(ProcessSamplesEventArgs e)
        {
            EventHandler<ProcessSamplesEventArgs> handler = ProcessSamples;
            if (handler != null)
                handler(this, e);
        }

        public override void Flush()
        {
            if (baseStream != null)
                baseStream.Flush();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException("A filtered stream's length follows its base stream.");
        }

        public override void Close()
        {
            if (baseStream != null)
                baseStream.Close();
            base.Close();
        }
    }
}
