/*
 * Declares enumerations for unit status, channel count, fader actions, fader pins and processor
 * status, plus the FaderChangedHandler delegate type.
 */
using System.Windows.Forms;

namespace DaldaRa
{
#region Enumerations
    public enum AudioUnitStatus
    {
        Stopped = 0,
        Paused = 1,
        Playing = 2,
        Armed = 3,
        Recording = 4,
        /// <summary>
        /// These aliases share values with earlier members, so NotActive == Stopped and Started ==
        /// Playing are true, and a value's name may print as either.
        /// </summary>
        NotActive = Stopped,
        Cleaned = Stopped,
        Started = Playing
    }

    public enum Channels
    {
        Mono = 1,
        Stereo = 2
    }

    public enum FaderAction
    {
        None = 0,
        Play = 1,
        Pause = 2,
        Stop = 3,
        Next = 4,
        PauseOnNext = 5,
        Record = 6,
        Nothing = None,
        RewindCounterClockWiseThenNext = PauseOnNext
    }

    public enum FaderOnPin
    {
        CD = 0,
        DSR = 1,
        CTS = 2
    }

    public enum ProcessorStatus
    {
        Stopped = 0,
        Paused = 1,
        Processing = 2
    }
#endregion

#region Delegates
    public delegate void FaderChangedHandler(object sender, FaderChangedEventArgs e);
#endregion
    }
