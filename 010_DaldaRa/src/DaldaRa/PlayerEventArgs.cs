/*
 * Event data for the player: the base args carry one PlayItem, and the derived types add seek
 * positions, a cancel flag, load-failure details or the thrown exception. SeekingEventArgs extends
 * SeekedEventArgs, so both expose the same sample positions and their time conversion.
 * NextItemLoadFailedEventArgs and PlayItemEventArgs stand apart and carry the next item, or the
 * current and previous items.
 */
using System;

namespace DaldaRa
{
    public class PlayerEventArgs : EventArgs
    {
        private PlayItem item;

        public PlayerEventArgs(PlayItem item)
        {
            this.item = item;
        }

        public PlayItem Item 
        {
            get { return this.item; }
        }
    }

    public class SeekedEventArgs : PlayerEventArgs
    {
        private int samplesPerSecond;

        /// <summary>
        /// Positions are sample counts; samplesPerSecond is kept so they can be turned into time.
        /// </summary>
        public SeekedEventArgs(PlayItem item, uint previousPos, uint nextPos, int samplesPerSecond)
            : base(item)
        {
            PreviousSamplePosition = previousPos;
            NextSamplePosition = nextPos;
            this.samplesPerSecond = samplesPerSecond;
        }

        /// <summary>
        /// The setters are internal, so code in the same assembly can change the positions after
        /// the args are built.
        /// </summary>
        public uint PreviousSamplePosition { get; internal set; }
        public uint NextSamplePosition { get; internal set; }
        /// <summary>
        /// Milliseconds = samples × 1000 / rate, computed in double; for example, 66150 samples at
        /// 44100 per second gives 1500 ms.
        /// </summary>
        public TimeSpan PrevousPositionDuration
        {
            get { return TimeSpan.FromMilliseconds((PreviousSamplePosition * 1000.0) / (double)samplesPerSecond); }
        }
        public TimeSpan NextPositionDuration
        {
            get { return TimeSpan.FromMilliseconds((NextSamplePosition * 1000.0) / (double)samplesPerSecond); }
        }
    }

    public class SeekingEventArgs : SeekedEventArgs
    {
        /// <summary>
        /// Any handler can set Cancel; the constructor starts it at false.
        /// </summary>
        public bool Cancel { get; set; }

        public SeekingEventArgs(PlayItem item, uint previousPos, uint nextPos, int samplesPerSecond) : base(item, previousPos, nextPos, samplesPerSecond)
        {
            this.Cancel = false;
        }
    }

    /// <summary>
    /// Why an item could not be loaded; CustomMessage is the failure's message, or null.
    /// </summary>
    public class ProcessResult
    {
        public ProcessResult(string customMessage)
        {
            CustomMessage = customMessage;
        }

        public string CustomMessage { get; private set; }
    }

    public class LoadFailedEventArgs : PlayerEventArgs
    {
        public LoadFailedEventArgs(PlayItem item, ProcessResult processResult)
            : base(item)
        {
            ProcessResult = processResult;
        }

        public ProcessResult ProcessResult { get; private set; }
    }

    /// <summary>
    /// Raised when reading the buffering item's source throws; the item is then ended.
    /// </summary>
    public class PlayerErrorEventArgs : PlayerEventArgs
    {
        public PlayerErrorEventArgs(PlayItem item, Exception error)
            : base(item)
        {
            Error = error;
        }

        public Exception Error { get; private set; }
    }

    public class NextItemLoadFailedEventArgs : EventArgs
    {
        private PlayItem nextItem;

        public PlayItem NextItem
        {
            get { return this.nextItem; }
        }

        public NextItemLoadFailedEventArgs(PlayItem nextItem)
        {
            this.nextItem = nextItem;
        }
    }

    public class PlayItemEventArgs : EventArgs
    {
        private PlayItem currentItem;

        private PlayItem previousItem;

        public PlayItem PreviousItem
        {
            get { return this.previousItem; }
        }

        public PlayItem CurrentItem
        {
            get { return this.currentItem; }
        }

        /// <summary>
        /// Arguments come current first, then previous, the reverse of the property order above.
        /// </summary>
        public PlayItemEventArgs(PlayItem currentItem, PlayItem previousItem)
        {
            this.currentItem = currentItem;
            this.previousItem = previousItem;
        }
    }
}
