namespace XStreams
{
    /// <summary>
    /// How a waiting thread waits: ThreadBlock sleeps on a wait handle, while ThreadBusyWaiting
    /// spins.
    /// </summary>
    public enum SynchronizationMode
    {
        ThreadBlock = 0,
        ThreadBusyWaiting = 1
    }
}
