/*
 * Captures audio from a waveIn device for the DaldaRa recorder base. A status change to Armed or
 * Recording builds the device for the current MediaInfo format if needed and starts it, while
 * Paused or Stopped stop it. The device is rebuilt only when the format differs from the one it
 * was opened with; the old device is unhooked and closed first. Each half-buffer the device fills
 * arrives through DataAvailable and is appended to the base's InBufferStream while the base allows
 * writing.
 */
using System;
using System.ComponentModel;
using DaldaRa.ManagedWM;

namespace DaldaRa
{
    /// <summary>
    /// A recorder on a waveIn device: each buffer half the device records is written to the input stream.
    /// </summary>
    public class WMRecorder : Recorder
    {
        /// <summary>
        /// Used both as ProcessDataSampleCount and as the half-buffer size the device is created
        /// with, which keeps the two in step.
        /// </summary>
        private const int bufferHalfSampleSize = 4096;
        private WaveInDevice waveInDevice;
        /// <summary>
        /// The MediaInfo the current device was built for; UpdateWaveInDevice compares against it
        /// to decide whether a rebuild is needed.
        /// </summary>
        private WaveFormat formatOfWaveInDevice;

        public WMRecorder(int bufferDrainBlockSize, int bufferDrainBlockCount, WMChannel channel, ISynchronizeInvoke eventSynchronizer)
            : base(bufferDrainBlockSize, bufferDrainBlockCount, channel, eventSynchronizer)
        {
            ProcessDataSampleCount = bufferHalfSampleSize;
        }

        public WMChannel Channel
        {
            get { return (WMChannel)base.Channel; }
        }

        protected override bool ImplementorHandlesMonitorInternally
        {
            get { return false; }
        }

        protected override void OnStatusChanged(StatusChangedEventArgs e)
        {
            switch (e.CurrentStatus)
            {
                case AudioUnitStatus.Armed:
                case AudioUnitStatus.Recording:
                    // The device is refreshed before Start, so audio reaches DataAvailable from
                    // Armed on; CanWriteDateOnBuffer decides whether it is kept.
                    UpdateWaveInDevice();
                    waveInDevice.Start();
                    break;
                case AudioUnitStatus.Paused:
                case AudioUnitStatus.Stopped:
                    // The device is only created on the first Armed or Recording, so Paused or
                    // Stopped can come before any device exists.
                    if (waveInDevice != null)
                        waveInDevice.Stop();
                    break;
            }
            base.OnStatusChanged(e);
        }

        private void UpdateWaveInDevice()
        {
            // The open device is reused when the format is unchanged; the null check comes first
            // because formatOfWaveInDevice is unset until a device has been built.
            if (waveInDevice != null && formatOfWaveInDevice.Equals(MediaInfo))
                return;
            if (waveInDevice != null)
            {
                // The handler is unhooked before Close, so a late buffer of the old device is not
                // written to the stream.
                waveInDevice.DataAvailable -= new DateRequestEventHandler(waveInDevice_DataAvailable);
                waveInDevice.Close();
            }
            ManagedWM.WaveFormat format = new ManagedWM.WaveFormat();
            format.BitsPerSample = MediaInfo.BitsPerSample;
            format.Channels = MediaInfo.Channels;
            format.SamplesPerSec = MediaInfo.SamplesPerSecond;
            // DeviceID -1, the sound mapper in GetInputChannels, uses the constructor without an
            // id; any other id is passed as uint.
            waveInDevice = Channel.DeviceID == -1
                ? new WaveInDevice(format, bufferHalfSampleSize)
                : new WaveInDevice((uint)Channel.DeviceID, format, bufferHalfSampleSize);
            formatOfWaveInDevice = MediaInfo;
            waveInDevice.DataAvailable += new DateRequestEventHandler(waveInDevice_DataAvailable);
        }

        private void waveInDevice_DataAvailable(object sender, DataRequestEventArgs e)
        {
            // Buffers that arrive while the base refuses writes are dropped, not queued.
            if (CanWriteDateOnBuffer)
                InBufferStream.Write(e.BufferHalf, 0, e.BufferHalf.Length);
        }

        /// <param name="includePrimary">whether the sound mapper comes first, with device id -1</param>
        public static WMChannel[] GetInputChannels(bool includePrimary)
        {
            // With the mapper included, every real device shifts up one slot. For example, 2
            // devices with includePrimary give an array of 3: slots 1 and 2 hold ids 0 and 1, and
            // slot 0 holds the -1 mapper.
            int firstIndex = includePrimary ? 1 : 0;
            WMChannel[] channels = new WMChannel[ManagedWM.ManagedWM.GetWaveinDevNum() + firstIndex];
            for (int i = firstIndex; i < channels.Length; i++)
                channels[i] = new WMChannel(i - firstIndex, true, ManagedWM.ManagedWM.GetWaveInDevName(i - firstIndex));
            if (includePrimary)
                channels[0] = new WMChannel(-1, true, ManagedWM.ManagedWM.GetWaveInDevName(-1));
            return channels;
        }
    }
}
