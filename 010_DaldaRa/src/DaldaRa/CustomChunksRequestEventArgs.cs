namespace DaldaRa
{
using System;

/// <summary>
/// Required by an event handler for <see cref="Recorder.CustomChunksRequest"/> event.
/// </summary>
public class CustomChunksRequestEventArgs : EventArgs {
	/// <summary>
	/// Header bytes for the custom chunk. The recorder requests this on every header update while
	/// recording.
	/// </summary>
	byte[] chunk;
	
	/// <summary>
	/// Recorder uses this chunk to write custom chunk data into a .wav output file.
	/// .wav signature must not be a part of this data. The length of the chunk must be
	/// same as was specified in customChunkLength parameter during a call to
	/// <see cref="Recorder.BeginRecord"/>.
	/// </summary>
	/// <exception cref="ArgumentException" />
	public byte[] Chunk {
		get {
			return this.chunk;
		}
		set {
			// Null is refused here, so a handler can only leave the value unset, which the
			// recorder then rejects.
			if(value == null) {
				throw new ArgumentException("Chunk data cannot be null");
			}
			this.chunk = value;
		}
	}
}
}
