/*
 * Plays audio from the Monitor base through a DirectSound secondary buffer split into two halves.
 * The end of each half is a notification position tied to one AutoResetEvent. A pool thread waits
 * on both events and uses ReadBytes to refill whichever half just finished while the other half
 * plays. Enabling creates the device on first use, rebuilds the buffer only when the format
 * changed, prefills both halves and starts looping playback; disabling stops it. fillLock keeps
 * the refill loop from writing while enable swaps or refills the buffer.
 */
using System;

using System.Threading;
using DaldaRa.ManagedDirectX;
namespace DaldaRa
{
#region DirectSoundMonitor
    public class DirectSoundMonitor : Monitor
    {
        /// <summary>
        /// Each half holds this many sample blocks; with BlockAlign 4, a half is 16384 bytes and
        /// the whole buffer 32768.
        /// </summary>
        private const int bufferHalfSampleSize = 4096;
        private SecondaryBuffer secondaryBuffer;
        private WaveFormat    formatOfSecondaryBuffer;
        private int           bufferHalfLength;

        private PlaybackDevice  dxDevice;

        private byte[]          buffer;
        private bool             isThreadStarted;

        /// <summary>
        /// Guards buffer, bufferHalfLength and secondaryBuffer between the fill thread and enable.
        /// </summary>
        private readonly object fillLock = new object();

        private AutoResetEvent[]  aResetEvent = new AutoResetEvent[] { new AutoResetEvent(false),
                                                          new AutoResetEvent(false) };


    	public DirectSoundMonitor(Channel channel, WaveFormat format , int bufferSize, IntPtr ownerHandle)
            :base(channel, format, bufferSize, ownerHandle)
        {
		}

        public DirectSoundMonitor(Channel channel, WaveFormat format, IntPtr ownerHandle)
            :base(channel, format, ownerHandle)
        {
        }


        protected override void OnEnableChanged(EventArgs e)
        {
            if (Enabled)
            {
                if (dxDevice == null)
                {
                    // Channel must be a DirectSoundChannel, since the cast throws otherwise. An
                    // empty GUID selects the default playback device.
                    DirectSoundChannel dsChannel = (DirectSoundChannel)Channel;
                    if (dsChannel.DeviceGuid.Equals(Guid.Empty))
                        dxDevice = new PlaybackDevice();
                    else
                        dxDevice = new PlaybackDevice(dsChannel.DeviceGuid);
                }

                dxDevice.SetCooperativeLevel(OwnerHandle, CooprativeLevel.Priority);

                lock (fillLock)
                {
                    UpdateSecondaryBuffer();
                    RefillSecondaryBuffer();
                }

                // The fill loop is started only once and keeps running across later disable and
                // enable cycles.
                if (!isThreadStarted)
                {
                    isThreadStarted = true;
                    ThreadPool.QueueUserWorkItem(new WaitCallback(FillSecondaryBuffer));
                }
                secondaryBuffer.Play(0, true);
            }
            else
            {
                secondaryBuffer.Stop();
            }

            base.OnEnableChanged(e);
        }

        private void RefillSecondaryBuffer()
        {
            // Rewinds to the start and writes both halves, so playback begins on fresh data rather
            // than on whatever the last run left behind.
            secondaryBuffer.SetPosition(0);
            
            ReadBytes(buffer, 0, bufferHalfLength);
            secondaryBuffer.Write(0, buffer, 0, bufferHalfLength);
            
            ReadBytes(buffer, 0, bufferHalfLength);
            secondaryBuffer.Write(bufferHalfLength, buffer, 0, bufferHalfLength);
        }

        /// <summary>
        /// Appropriate the secondary buffer according to media format.
        /// </summary>
        private void UpdateSecondaryBuffer() 
        {
            // Keeps the current buffer when its format equals Format, so re-enabling with the same
            // format reuses it.
            if (secondaryBuffer != null && formatOfSecondaryBuffer.Equals(Format) )
                return;

            SecondaryBufferDescription desc;
            WaveFormat format = Format;

            // Create new buffer
            desc.BitsPerSample = format.BitsPerSample;
            bufferHalfLength = bufferHalfSampleSize * format.BlockAlign;
            desc.BufferBytes = bufferHalfLength * 2;
            buffer = new byte[bufferHalfLength];
            desc.Channels = format.Channels;
            desc.Flags = SecondaryBufferCaps.Position | SecondaryBufferCaps.GlobalFocus;
            desc.SamplesPerSec = format.SamplesPerSecond;
            desc.ThDAlgorithm = ThreeDAlgorithm.Default;
            
            secondaryBuffer = dxDevice.CreateSoundBuffer(desc);
            
            // Setup notification region
            PositionNotify[] aNotify = new PositionNotify[] { new PositionNotify(),
                                                              new PositionNotify()};
            // Notifications fire on the last byte of each half. Reaching the end of half 0 means
            // playback has moved into half 1, so half 0 is free to refill.
            aNotify[0].dwOffset = bufferHalfLength - 1;
            aNotify[1].dwOffset = bufferHalfLength * 2 - 1;
            aNotify[0].hEventNotify = aResetEvent[0].SafeWaitHandle.DangerousGetHandle();
            aNotify[1].hEventNotify = aResetEvent[1].SafeWaitHandle.DangerousGetHandle();
                
            secondaryBuffer.SetNotificationPositions(aNotify);
            
            this.formatOfSecondaryBuffer = format;
        }

        /// <summary>
        /// This function should runs under  background thread in a device based event manner
        /// </summary>
        private void FillSecondaryBuffer(object dummy)
        {
            while (true)
            {
                // The WaitAny index names the half that just finished playing, so index 0 writes
                // at offset 0 and index 1 at bufferHalfLength.
                int index = WaitHandle.WaitAny(aResetEvent);
                
                lock (fillLock)
                {
                    ReadBytes(buffer, 0, bufferHalfLength);
                    secondaryBuffer.Write(index * bufferHalfLength, buffer, 0, bufferHalfLength);
                }
            }
        }
    }  
    #endregion
}
