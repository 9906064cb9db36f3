/*
 * Sound filter that scales little-endian signed integer samples by a volume factor between 0 and 1
 * and passes the format through unchanged. Apply reads the requested blocks into a reused buffer
 * and rescales each sample in place unless the factor is 1. It then writes the result. Volume can
 * also be set in dBFS through DbfsAttenuationVolume.
 */
using System;
using System.IO;

namespace DaldaRa
{
	public class VolumeFilter : ISoundFilter, IVolumeable
	{
		#region Ctor
		public VolumeFilter()
		{
		}
		#endregion
		#region Methods
		public void SetInputFormat(WaveFormat inputSampleFormat)
		{
			if (inputFormat.Equals(inputSampleFormat))
				return;
			inputFormat = inputSampleFormat;
			outputFormat = inputSampleFormat;
			if (OutputFormatChanged != null)
				OutputFormatChanged(this, EventArgs.Empty);
		}

		public int Apply(Stream input, Stream output, int inputSampleBlockCountToProcess)
		{
			bytesToReadFromInput = inputSampleBlockCountToProcess * inputFormat.BlockAlign;

			if (bytesToReadFromInput == 0)
				return 0;

			bytesPerSample = (short)(inputFormat.BitsPerSample / 8);
			
			if (internalBuffer == null || internalBuffer.Length < bytesToReadFromInput)
				internalBuffer = new byte[bytesToReadFromInput];

			totalBytesRead = 0;
			// Reading repeats until the requested bytes arrive or Read returns 0 at end of stream.
			do
			{
				len = input.Read(internalBuffer, totalBytesRead, bytesToReadFromInput - totalBytesRead);
				totalBytesRead += len;
			}
			while (len != 0 && totalBytesRead < bytesToReadFromInput);

			// At a factor of 1 the bytes pass through untouched.
			if (volumeFactor < 1)
			{
				for (int i = 0; i < internalBuffer.Length; i += bytesPerSample)
				{
					sum = 0;

					// A set top bit in the highest byte marks a negative sample. Its unsigned
					// value is subtracted from 256^n to get the magnitude, which is scaled and
					// turned back into two's complement. For example, 16-bit -1000 is 64536,
					// magnitude 1000, halved to 500, stored as 65536 - 500 = 65036.
					if(internalBuffer[i + bytesPerSample - 1]>=128)
					{
						powHolder = 1;

						for (int j = i + bytesPerSample - 1; j >= i; --j)
						{
							sum = sum * 256 + internalBuffer[j];
							powHolder *= 256;
						}
						sum = powHolder - (int)((powHolder - sum) * volumeFactor);
						for (int j = i; j < i + bytesPerSample; ++j)
						{
							internalBuffer[j] = (byte)(sum % 256);
							sum = sum / 256;
						}
					}
					else
					{
						// Positive samples are assembled from the highest byte down, scaled
						// directly and written back lowest byte first.
						for (int j = i + bytesPerSample - 1; j >= i; --j)
						{
							sum = sum * 256 + internalBuffer[j];
						}
						sum = (int)(sum * volumeFactor);
						for (int j = i; j < i + bytesPerSample; ++j)
						{
							internalBuffer[j] = (byte)(sum % 256);
							sum = sum / 256;
						}
					}
				}
			}

			output.Write(internalBuffer, 0, totalBytesRead);

			return totalBytesRead / inputFormat.BlockAlign;
		}
		public long QueryOutputLength(long inputByteLength)
		{
			return inputByteLength;
		}
		public long QueryInputLength(long outputByteLength)
		{
			return outputByteLength;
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
		public uint QueryInputSampleCount(uint outputSampleCount)
		{
			return outputSampleCount;
		}

		public uint QueryOutputSampleCount(uint inputSampleCount)
		{
			return inputSampleCount;
		}
		public float Volume
		{
			get { return volumeFactor; }
			set
			{
				// Values outside 0 to 1 are rejected.
				if (value < 0 || value > 1)
					throw new ArgumentException("Invalid Volume value", "value");
				volumeFactor = value;
			}
		}
		public float DbfsAttenuationVolume
		{
			get
			{
				// Factors at or below 0.00001 report -100 dB instead of a very large negative or
				// infinite logarithm.
				if (volumeFactor > 0.00001f)
					return 20 * (float)Math.Log10(volumeFactor);
				return -100f;
			}
			set
			{
				if (value > 0)
					throw new ArgumentException("DbfsAttenuation only accepts negative values.", "value");
				// For example, -6 dB gives 10^(-0.3), about 0.501.
				Volume = (float)Math.Pow(10, value / 20);
			}
		}
		#endregion
		#region Fields
		WaveFormat inputFormat;
		WaveFormat outputFormat;

		byte[] internalBuffer;
		int len;
		short bytesPerSample;

		long sum;
		long powHolder;

		int bytesToReadFromInput;
		int totalBytesRead;

		float volumeFactor = 1;
		#endregion
		#region Events
		public event EventHandler OutputFormatChanged;
		#endregion

	}
}
