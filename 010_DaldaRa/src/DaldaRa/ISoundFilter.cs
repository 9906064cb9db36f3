using System;
using System.IO;
namespace DaldaRa
{
    public interface ISoundFilter
    {
        /// <summary>
        /// Sets the format that the input passed to Apply is read in.
        /// </summary>
        void SetInputFormat(WaveFormat inputSampleFormat);

        /// <returns>old position of output stream, used for computational simplicity.</returns>
        int Apply(Stream input, Stream output, int inputSampleBlockCountToProcess);

        WaveFormat InputFormat
        {
            get;
        }

        WaveFormat OutputFormat
        {
            get;
        }

        /// <summary>
        /// Provide a way to estimate the inputLength needed for perform an operation.
        /// The pseudo code should be the following:
        /// p = outputSampleCount;
        /// while (p-- != 0)
        ///    Apply state transition on sampleLevel overflow condition
        /// return inputSampleCount
        /// </summary>
        long QueryInputLength(long outputByteLength);
        /// <summary>
        /// Inverse of QueryInputLength: the output bytes produced from a given input length.
        /// </summary>
        long QueryOutputLength(long inputByteLength);

        uint QueryInputSampleCount(uint outputSampleCount);
        uint QueryOutputSampleCount(uint inputSampleCount);

        event EventHandler OutputFormatChanged;
    }
}
