/*
 * Wait modes for CircularBuffer; ThreadBlock equals WaitForEventThread (0), and ThreadBusyWaiting
 * equals BusyWaiting (1).
 */
namespace XStreams
{
    public enum SynchronizationMode
    {
        WaitForEventThread,

        BusyWaiting,

        ThreadBlock = 0,
        ThreadBusyWaiting = 1
    }
}
