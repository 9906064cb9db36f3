/*
 * Carries the data of the audio events: samples just processed, a status change, a moved mark and
 * a fader change, each read-only after construction.
 */
using System;

namespace DaldaRa
{
    /// <summary>
    /// Samples a filtered stream has just handed on: Count bytes of Samples from StartPos.
    /// </summary>
    public class ProcessSamplesEventArgs : EventArgs
    {
        /// <summary>
        /// Keeps the caller's array itself rather than a copy; the handed-on bytes run from
        /// StartPos for Count bytes.
        /// </summary>
        public ProcessSamplesEventArgs(byte[] samples, int startPos, int count)
        {
            Samples = samples;
            StartPos = startPos;
            Count = count;
        }

        public byte[] Samples { get; private set; }
        public int StartPos { get; private set; }
        public int Count { get; private set; }
    }

    public class StatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both statuses are given, so a handler can tell a resume from Paused from a start from
        /// Stopped, as DirectSoundPlayer does.
        /// </summary>
        public StatusChangedEventArgs(AudioUnitStatus previousStatus, AudioUnitStatus currentStatus)
        {
            PreviousStatus = previousStatus;
            CurrentStatus = currentStatus;
        }

        public AudioUnitStatus PreviousStatus { get; private set; }
        public AudioUnitStatus CurrentStatus { get; private set; }
    }

    public class MarkInOutChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The mark's old and new positions, as uint sample positions.
        /// </summary>
        public MarkInOutChangedEventArgs(uint previousMarkSamplePos, uint newMarkSamplePos)
        {
            PreviousMarkSamplePos = previousMarkSamplePos;
            NewMarkSamplePos = newMarkSamplePos;
        }

        public uint PreviousMarkSamplePos { get; private set; }
        public uint NewMarkSamplePos { get; private set; }
    }

    public class FaderChangedEventArgs : EventArgs
    {
        public FaderChangedEventArgs(FaderOnPin pin)
        {
            Pin = pin;
        }

        public FaderOnPin Pin { get; private set; }
    }
}
