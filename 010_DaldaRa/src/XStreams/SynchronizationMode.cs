namespace XStreams
{
    /// <summary>
    /// Chooses how a blocked reader or writer waits for the other side.
    /// </summary>
    public enum SynchronizationMode
    {
        /// <summary>
        /// Waits on AutoResetEvents that the other side sets.
        /// </summary>
        WaitForEventThread,

        /// <summary>
        /// Sleeps and polls; a zero sleep polls without pausing.
        /// </summary>
        BusyWaiting
    }
}
