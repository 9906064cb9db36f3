/*
 * Sound filter that turns mono audio into stereo by writing each input sample block twice, once
 * per channel; input with any other channel count is copied through unchanged. SetInputFormat
 * derives the output format and must run before Apply, which reads the requested blocks. The
 * length queries depend on both formats.
 */
using System;
using System.IO;

namespace DaldaRa
{
	public class MonoToStereoFilter : ISoundFilter
	{
		#region Methods
		public void SetInputFormat(WaveFormat inputSampleFormat)
		{
			if (inputFormat.Equals(inputSampleFormat))
				return;
			inputFormat = inputSampleFormat;

			WaveFormat o;
			if (inputFormat.Channels == 1)
				o = new WaveFormat(
					2,
					inputSampleFormat.BitsPerSample,
					inputSampleFormat.SamplesPerSecond);
			else
				o = inputFormat;
			// OutputFormatChanged is raised only when the derived output format differs from the
			// current one.
			if (o.Equals(outputFormat))
				return;
			
			outputFormat = o;

			if (OutputFormatChanged != null)
				OutputFormatChanged(this, EventArgs.Empty);
			return;
		}
		public int Apply(Stream input, Stream output, int inputSampleBlockCountToProcess)
		{
			blockAlign = inputFormat.BlockAlign;
			bytesToReadFromInput = inputSampleBlockCountToProcess * blockAlign;

			if (bytesToReadFromInput == 0)
				return 0;

			if (internalBuffer == null || internalBuffer.Length < bytesToReadFromInput)
				internalBuffer = new byte[bytesToReadFromInput];

			totalBytesRead = 0;
			// Reading repeats until the requested bytes arrive or Read returns 0 at end of stream,
			// so fewer bytes than requested may be processed.
			do
			{
				len = input.Read(internalBuffer, totalBytesRead, bytesToReadFromInput - totalBytesRead);
				totalBytesRead += len;
			}
			while (len != 0 && totalBytesRead < bytesToReadFromInput);
			if (inputFormat.Channels != 1)
				output.Write(internalBuffer, 0, totalBytesRead);
			else
			{
				// Writing each mono block twice gives identical left and right samples.
				for (int i = 0; i < totalBytesRead; i += blockAlign)
				{
					output.Write(internalBuffer, i, blockAlign);
					output.Write(internalBuffer, i, blockAlign);
				}
			}

			// Returns the number of input blocks consumed; a trailing partial block is not
			// counted.
			return totalBytesRead / blockAlign;
		}
		public long QueryOutputLength(long inputByteLength)
		{
			if (inputFormat.Channels != 1)
				return inputByteLength;
			// For 16-bit mono, 100 bytes are 50 blocks of 2, which become 200 output bytes at 4
			// per block; QueryInputLength maps 200 back to 100.
			return (inputByteLength / inputFormat.BlockAlign) * outputFormat.BlockAlign;
		}
		public long QueryInputLength(long outputByteLength)
		{
			if (inputFormat.Channels != 1)
				return outputByteLength;
			return ((outputByteLength * inputFormat.BlockAlign) / outputFormat.BlockAlign);
		}
		#endregion
		#region Properties
		public WaveFormat InputFormat
		{
			get { return inputFormat; }
		}
		public WaveFormat OutputFormat
		{
			get { return outputFormat; }
		}
		#endregion
		#region Fields
		WaveFormat inputFormat;
		WaveFormat outputFormat;

		byte[] internalBuffer;
		int len;
		short blockAlign;

		int bytesToReadFromInput;
		int totalBytesRead;
		#endregion
		#region Events
		public event EventHandler OutputFormatChanged;
		#endregion

		#region ISoundFilter Members


		public uint QueryInputSampleCount(uint outputSampleCount)
		{
			return outputSampleCount;
		}

		public uint QueryOutputSampleCount(uint inputSampleCount)
		{
			return inputSampleCount;
		}

		#endregion
	}
}
