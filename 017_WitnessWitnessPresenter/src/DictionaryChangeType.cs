/*
 * Kinds of dictionary change: an item added, removed or value-replaced, or all items cleared.
 */
namespace Witness.WitnessPresenter
{
    public enum DictionaryChangeType
    {
        ItemAdded,
        ItemRemoved,
        ItemValueReplaced,
        Cleared,
    }
}
