/*
 * CheckPosition compares each checked sample position with SamplePosition and uses one flag so
 * that Reached fires a single time per pass. Handlers run through the synchronizer when one is
 * given, otherwise directly. Dispose makes every later check a no-op.
 */
using System;
using System.ComponentModel;

namespace DaldaRa
{
    /// <summary>
    /// A notification registered on a play item: Reached is raised once when playback passes SamplePosition, and again
    /// after playback has gone back before it.
    /// </summary>
    public class PositionNotificationHandle : IDisposable
    {
        /// <summary>
        /// raised is cleared whenever a checked position is below SamplePosition; disposed ends all
        /// checking.
        /// </summary>
        bool raised, disposed;

        public PositionNotificationHandle(uint samplePosition, TimeSpan duration)
        {
            SamplePosition = samplePosition;
            Duration = duration;
        }

        public uint SamplePosition { get; private set; }

        public TimeSpan Duration { get; private set; }

        public event EventHandler Reached;

        internal void CheckPosition(ISynchronizeInvoke eventSynchronizer, uint samplePos)
        {
            if (disposed)
                return;
            // A position below the mark re-arms the handle, so seeking back and playing past it
            // raises Reached again.
            if (samplePos < SamplePosition)
            {
                raised = false;
                return;
            }
            if (raised)
                return;
            raised = true;
            EventHandler handler = Reached;
            if (handler == null)
                return;
            // BeginInvoke queues the handler on the synchronizer's thread and returns at once;
            // without a synchronizer, the handler runs on the calling thread before CheckPosition
            // returns.
            if (eventSynchronizer != null)
                eventSynchronizer.BeginInvoke(handler, new object[] { this, EventArgs.Empty });
            else
                handler(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            disposed = true;
            // Clearing Reached drops all handlers, and disposed keeps later checks from raising
            // anything.
            Reached = null;
        }
    }
}
