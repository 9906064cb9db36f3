/*
 * Contract for a value that can be combined with another of its type and reset to a state that is
 * neutral for merging.
 */
namespace Playout.Kernel
{
    interface IMergable<T>
    {
        T MergeWith(T obj);
        void MakeMergeNeutral();
    }
}
