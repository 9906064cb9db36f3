/*
 * Kernel pairing modes. PlayItem drops its remote counterpart on Standalone.
 */
namespace Playout.Kernel
{
    public enum SynchronizationMode
    {
        Unknown=0,
        Standalone=1,
        Master=2,
        Slave=3
    }
}
