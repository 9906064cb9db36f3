/*
 * Outcomes a kernel configuration step can report: success, or the part that failed.
 */
namespace Playout.Kernel
{
    public enum ConfigurationResult
    {
        Ok,
        ChangeOverError,
        FaderError,
        PlayerError,
        NoOutputSelected,
        KernelError
    }
}
