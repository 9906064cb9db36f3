/*
 * Pairs one ASIO channel's driver buffer information with a managed host buffer of fixed length.
 * FillHostBuffer copies from the driver half chosen by doubleBufferIndex into the host buffer, and
 * FillSoundcardBuffer copies the other way. Both then feed the meter if GetMeterOutput has been
 * called. Equality uses only direction and channel number, which is how ChannelStreamBinding finds
 * packs and removes duplicates.
 */
using DaldaRa.ManagedAsio;
namespace DaldaRa
{
    public class InputOutputChannelPack:System.IEquatable<InputOutputChannelPack>
    {
        BufferInfo bufferInfo;
        public SampleType SampleType;

        public bool IsEngaged;    
        private MeterOutput meterOutput;

        private byte[] hostBuffer;
         
        public InputOutputChannelPack(BufferInfo bfInfo, SampleType sampleType, int hostBufferLength)
        {
            // The host buffer's length sets how many bytes every fill, copy and clear moves.
            this.hostBuffer   = new byte[hostBufferLength];
            this.bufferInfo   = bfInfo;
            this.SampleType   = sampleType;
            this.IsEngaged    = false;
            this.meterOutput  = null;
        }

        public bool     IsInput { get { return bufferInfo.IsInput; } }
        public int      ChannelNumber { get { return bufferInfo.ChannelNum; } }
        public byte[]   HostBuffer { get { return hostBuffer; } }

        public void FillHostBuffer(int doubleBufferIndex)
        {
            ManagedAsio.ManagedAsio.Copy(bufferInfo.GetBufferPointer(doubleBufferIndex), hostBuffer, 0, hostBuffer.Length);
            CopyHostBufferToMeter(doubleBufferIndex);
        }

        public void FillSoundcardBuffer(int doubleBufferIndex)
        {
            ManagedAsio.ManagedAsio.Copy(hostBuffer, bufferInfo.GetBufferPointer(doubleBufferIndex), 0, hostBuffer.Length);
            CopyHostBufferToMeter(doubleBufferIndex);
        }

        private void CopyHostBufferToMeter(int doubleBufferIndex)
        {
            // Writes the host buffer whatever the value of doubleBufferIndex; nothing is metered
            // until GetMeterOutput has created a meter.
            if (meterOutput != null)
            {
                meterOutput.WriteToBufferHalf(hostBuffer, 0, AsioAudioManager.SamplesInEachBufferHalf, 1, 4);
            }
        }

        public void ClearSoundcardBuffer(int doubleBufferIndex)
        {
            ManagedAsio.ManagedAsio.ClearPointerArray(bufferInfo.GetBufferPointer(doubleBufferIndex), hostBuffer.Length);
        }

        public void ClearHostBuffer()
        {
            System.Array.Clear(hostBuffer, 0, hostBuffer.Length);
        }

        public MeterOutput GetMeterOutput(int bytesPerSample, int windowLengthSampleCount)
        {
            // Each call creates a new meter and replaces the previous one, so only the latest
            // returned MeterOutput is fed by the copy methods.
            meterOutput = new MeterOutput();
            meterOutput.SetParameters(bytesPerSample, 48000, AsioAudioManager.SamplesInEachBufferHalf, windowLengthSampleCount);
            return meterOutput;
        }

        #region IEquatable<InputOutputChannelPack> Members
        public bool Equals(InputOutputChannelPack other)
        {
            // Buffers, sample type and meter are ignored, so two packs for the same channel and
            // direction are equal.
            return this.IsInput == other.IsInput && other.ChannelNumber == this.ChannelNumber;
        }
        #endregion
    }
}
