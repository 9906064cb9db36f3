/*
 * Builds and reads a Broadcast Wave "bext" chunk. The setters enforce length limits on the text
 * fields. CreateChunk writes each field at a fixed byte offset after the 8-byte id and size
 * header, and Populate reads the same offsets back. ChunkSize depends on CodingHistoryLength, so
 * set that length before CodingHistory, which may not be longer. The sample rate is used only to
 * turn the origination time of day into a sample-count time reference.
 */
using System;
using System.Windows.Forms;

namespace DaldaRa{
	[Serializable]
	public class BWFChunk :Chunk
	{
		public BWFChunk(int sampleRate)
		{
			ChunkId = "bext";
			this.sampleRate = sampleRate;
			
		}

		/// <summary>
		/// At least 1, and it adds directly to ChunkSize.
		/// </summary>
		public int CodingHistoryLength
		{
			get {return codingHistoryLength;}
			set 
			{
				if(value <1)
				{
					throw new System.ArgumentOutOfRangeException("Min value for BwfCodingHistoryLength is 1");
				}
				codingHistoryLength = value;
			}
		}

		/// <summary>
		/// Each string setter checks Length before storing, so a null value throws
		/// NullReferenceException.
		/// </summary>
		public string Description
		{
			get{return description;}
			set
			{
				if(value.Length>255)
				{
					throw new ArgumentException("Invalid Length for description. description's length must be at most 255 charachters.");
				}
				description = value;
			}
		}

		public string OriginatorReference
		{
			get{return originatorReference;}
			set
			{
				if(value.Length>31)
				{
					throw new ArgumentException("Invalid Length for originator reference. originator reference's length must be at most 31 charachters.");
				}
				originatorReference = value;
			}
		}

		public string Originator
		{
			get{return originator;}
			set
			{
				if(value.Length>31)
				{
					throw new ArgumentException("Invalid Length for originator. originator's length must be at most 31 charachters.");
				}
				originator = value;
			}
		}

		public DateTime Origination
		{
			get{return origination;}
			set{origination = value;}
		}

		public short Version
		{
			get{return version;}
			set{version = value;}
		}

		/// <summary>
		/// The length may equal CodingHistoryLength; only longer strings are rejected.
		/// </summary>
		public string CodingHistory
		{
			get{return codingHistory;}
			set
			{
				if(value.Length>codingHistoryLength)
				{
					throw new ArgumentException("Invalid coding history argument. coding history's length must be less than BwfCodingHistoryLength.(adjust it)");
				}
				codingHistory = value;
			}
		}

		public override int ChunkSize
		{
			get
			{
				// 602 fixed bytes plus the history, padded to an even size: a length of 1 gives
				// 603, rounded to 604, and 10 gives 612.
				int size = 602 + codingHistoryLength ;
				return size + (size %2);
			}
		}

		public int SampleRate
		{
			get{return sampleRate;}
			set{sampleRate = value;}
		}

		public override byte[] CreateChunk()
		{
			long sampleRate = this.sampleRate;
			// Sized by the base's TotalChunkByteSize; bytes no field writes stay zero.
			byte[] chunk = new byte[TotalChunkByteSize];

			Helper.WriteString(chunk,0,"bext");//chunk id
			Helper.WriteNumber(chunk,4,4,ChunkSize);//chunk size
			Helper.WriteString(chunk,8,description);//description
			Helper.WriteString(chunk,264,originator);//originator
			Helper.WriteString(chunk,296,originatorReference);//originatorReference
			// The time is written with dashes (HH-mm-ss), and Populate turns them back into colons
			// so the text can be parsed.
			Helper.WriteString(chunk,328,origination.ToString("yyyy-MM-dd"));//origination date
			Helper.WriteString(chunk,338,origination.ToString("HH-mm-ss"));//origination time
			// Samples since midnight: at 48000 Hz and 01:00:00 this is 48000*3600 = 172800000.
			Helper.WriteNumber(chunk,346,8,(long)(sampleRate* origination.TimeOfDay.TotalSeconds));//time reference
			Helper.WriteNumber(chunk,354,2,version);//version
			Helper.WriteString(chunk,610,codingHistory);//codingHistory

			return chunk;
		}

		public override bool Populate(byte[] chunk)
		{
			// Expects the layout CreateChunk writes, header included. Any exception returns false,
			// but fields assigned before the failure keep their new values.
			try 
			{
				// Each text field is read at full width, and zero bytes are trimmed from both
				// ends.
				description = Helper.ExtractString(chunk,8,255).Trim('\0');
				originator = Helper.ExtractString(chunk,264,32).Trim('\0');
				originatorReference = Helper.ExtractString(chunk,296,32).Trim('\0');	
				string originDateTime = Helper.ExtractString(chunk,328,10).Trim('\0') + " " + Helper.ExtractString(chunk,338,8).Trim('\0').Replace('-',':');
				DateTime oDT;
				// A date or time that does not parse sets Origination to DateTime.MinValue instead
				// of failing.
				if(!DateTime.TryParse(originDateTime,out oDT))
				{
					origination = DateTime.MinValue;
				}
				else
				{
					origination = oDT;
				}
				version = (short)Helper.ExtractNumberFromRange(chunk,354,2);
				// The history runs to the end of the chunk (its padding byte trimmed), and its length
				// becomes the new CodingHistoryLength, so ChunkSize follows what was read.
				string history = Helper.ExtractString(chunk,610,chunk.Length-610).Trim('\0');
				codingHistoryLength = history.Length;
				codingHistory = history;
			}
			catch
			{
				return false;
			}

			return true;
		}

		private DateTime origination;
		private short version;
		private int sampleRate;

		private string description = "";
		private string originator = "";
		private string originatorReference ="";
		/// <summary>
		/// The defaults keep CodingHistory within the minimum CodingHistoryLength of 1.
		/// </summary>
		private string codingHistory=" ";
		private int codingHistoryLength = 1;

		}
}
