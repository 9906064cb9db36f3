/*
 * Exposes the response to a WebRequest as a read-only stream. It tracks the read position itself
 * because the response stream may not report one. Seeking uses the response stream's own Seek when
 * it supports one. Otherwise the old response is closed and the request is sent again, resuming at
 * the new offset through FTP ContentOffset or an HTTP Range header. After Close, reads and seeks
 * throw.
 */
using System;
using System.IO;
using System.Net;

namespace XStreams
{
	public class StreamWrapper :Stream
	{
		public StreamWrapper(WebRequest req)
		{
			this.request = req;
			// The request is sent in the constructor, and Length is fixed to the response's
			// ContentLength.
			WebResponse response = req.GetResponse();
			this.length = response.ContentLength;
			this.responseStream = response.GetResponseStream();
		}

		public override bool CanRead
		{
			get{return !this.isClosed;}
		}

		public override bool CanSeek
		{
			// Always reports seekable, since a non-seekable response is re-requested from the new
			// offset instead.
			get{return true;}
		}

		public override bool CanWrite
		{
			get{return false;}
		}

		public override void Flush()
		{
			throw new NotSupportedException();
		}

		public override long Length
		{
			get{return this.length;}
		}

		public override long Position
		{
			get
			{
				return this.position;
			}
			set
			{
				if(this.isClosed)
				{
					throw new InvalidOperationException("Cannot Seek while stream is closed");
				}
				// A non-seekable response goes through Seek, which may send a new request.
				if(this.responseStream.CanSeek)
				{
					this.responseStream.Position = value;
					this.position = value;
				}
				else
				{
					this.Seek(value,SeekOrigin.Begin);
				}
			}
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if(this.isClosed)
			{
				throw new InvalidOperationException("Cannot Read while stream is closed");
			}
			if(!this.responseStream.CanRead)
			{
				return 0;
			}

			int curOffSet = offset;
			int leftToRead = count;
			long pos = this.position;

			int totalRead = 0;
			int read;
			// Loops because a response stream may return fewer bytes than asked: for count 1000,
			// reads of 400 and 600 return 1000 and advance the position by 1000. A read of 0 ends
			// the loop early.
			do
			{
				read= this.responseStream.Read(buffer,curOffSet,leftToRead);
				curOffSet += read;
				totalRead +=read;
				pos += read;
				leftToRead -=read;
			}while(read!=0 && leftToRead!=0);
			this.position = pos;
			return totalRead;

		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			if(this.isClosed)
			{
				throw new InvalidOperationException("Cannot Seek while stream is closed");
			}
			if(this.responseStream.CanSeek)
			{
				this.position = this.responseStream.Seek(offset,origin);
				return this.position;
			}
			// With length 5000 and position 1200, Current +300 gives 1500 and End -100 gives 4900.
			long newPosition = offset;
			switch(origin)
			{
				case SeekOrigin.Begin:
					newPosition = offset;
					break;
				case SeekOrigin.Current:
					newPosition = this.position + offset;
					break;
				case SeekOrigin.End:
					newPosition = this.length + offset;
					break;
			}
			// The current response is closed first. At or past Length no new request is made, and
			// the target offset is simply returned.
			this.responseStream.Close();
			if(newPosition >= this.length)
			{
				return newPosition;
			}

			// A new request for the same URI; only FTP and HTTP requests can resume at an offset,
			// and any other kind throws NotSupportedException.
			this.request = WebRequest.Create(this.request.RequestUri);
			FtpWebRequest fReq = this.request as FtpWebRequest;
			HttpWebRequest hReq = this.request as HttpWebRequest;

			if(fReq==null && hReq==null)
				throw new NotSupportedException("Stream Must be Http or FTP. Or it must be seekable.");

			// FTP resumes through ContentOffset, HTTP through a Range header from the new position
			// to the end.
			if(fReq != null)
				fReq.ContentOffset = newPosition;
			if(hReq != null)
				AddRangeToRequest(hReq,newPosition);
			
			this.responseStream = this.request.GetResponse().GetResponseStream();
			this.position = newPosition;
			return newPosition;
		}

		public override void SetLength(long value)
		{
			this.responseStream.SetLength(value);
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}

		public override void Close()
		{
			base.Close();
			this.responseStream.Close();
			this.position = 0;
			this.isClosed=true;
		}



		private void AddRangeToRequest(HttpWebRequest httpReq,long newPosition )
		{
			// A range from the new position to the end; the start can be a long.
			httpReq.AddRange(newPosition);
		}

		private Stream responseStream;
		private WebRequest request;
		private long length;
		/// <summary>
		/// Advanced by Read and set by Seek, independent of the response stream.
		/// </summary>
		private long position;
		private bool isClosed;
	}
}
