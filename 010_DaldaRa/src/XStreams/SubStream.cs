/*
 * Exposes a window of a base stream, from startIndex for length bytes, as a stream of its own.
 * Positions are translated by startIndex and share the base stream's cursor, so reads and seeks
 * move the base stream too. Reads stop at the window end, writes pass straight through and can
 * grow the window, and Close closes the base stream as well.
 */
using System;
using System.IO;

namespace XStreams {
	public class SubStream : Stream {
		private long startIndex;
		private long length;
		private Stream baseStream;

		public SubStream(Stream baseStream, long startIndex, long length) {
			// Clamps the window to the base stream: with base length 100, start 150 gives start
			// 100 and length 0, and start 80 with length 50 gives length 20.
			if (startIndex>baseStream.Length) {
				startIndex = baseStream.Length;
			}
			this.length = Math.Min(length,baseStream.Length-startIndex);
			this.startIndex = startIndex;
			this.baseStream = baseStream;
		}

		public long StartIndex {
			get {
				return startIndex;
			}
		}

		public Stream BaseStream {
			get {
				return baseStream;
			}
		}

		public override bool CanRead {
			get {
				return baseStream.CanRead;
			}
		}

		public override bool CanSeek {
			get {
				return baseStream.CanSeek;
			}
		}

		public override bool CanWrite {
			get {
				return baseStream.CanWrite;
			}
		}

		public override void Flush() {
			this.baseStream.Flush();
		}

		public override long Length {
			get {
				return length;
			}
		}

		public override long Position {
			get {
				// Negative when the base cursor sits before the window.
				return this.baseStream.Position - startIndex;
			}
			set {
				this.baseStream.Position = value + this.startIndex;
			}
		}

		public override int Read(byte[] buffer, int offset, int count) {
			long p=this.Position;
			// A cursor before the window is first moved to its start.
			if (p<0L) {
				p=this.Seek(0L,SeekOrigin.Begin);
			}
			// Trims the request at the window end; e.g. length 20, position 15 and count 10 reads
			// at most 5 bytes.
			if (p+count>this.length) {
				count=(int)(this.length-p);
			}
			if (count<=0) {
				return 0;
			}
			return baseStream.Read (buffer, offset, count);
		}

		public override long Seek(long offset, System.IO.SeekOrigin origin) {
			switch (origin) {
				case SeekOrigin.Begin:
					if (offset>this.length) {
						throw new ArgumentOutOfRangeException();
					}
					this.BaseStream.Seek(this.startIndex+offset,SeekOrigin.Begin);
					break;
				case SeekOrigin.Current:
					if (this.Position+offset>this.length) {
						throw new ArgumentOutOfRangeException();
					}
					this.BaseStream.Seek(this.baseStream.Position+offset,SeekOrigin.Begin);
					break;
				case SeekOrigin.End:
					// Offset is relative to the window end, so a negative value moves toward the
					// start.
					offset = this.length + offset;
					if (offset<0) {
						throw new ArgumentOutOfRangeException();
					}
					this.BaseStream.Seek(this.startIndex+offset,SeekOrigin.Begin);
					break;
			}
			return this.Position;
		}

		/// <summary>
		/// Changes only the window length; the base stream's length is untouched.
		/// </summary>
		public override void SetLength(long value) {
			this.length = value;
		}

		public override void Write(byte[] buffer, int offset, int count) {
			this.baseStream.Write(buffer,offset,count);

			// Writing past the window end grows the window to the new position.
			long p=this.Position;
			if (p > this.length) {
				this.length = p;
			}
		}

		public override void Close() {
			this.baseStream.Close();
			base.Close ();
		}
	}
}
