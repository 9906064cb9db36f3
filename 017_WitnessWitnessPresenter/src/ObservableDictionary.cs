/*
 * Wraps a Dictionary and raises Changed after each add, replace, removal or clear, so listeners
 * see the dictionary already in its new state. Every write path runs through Add, Remove, Clear or
 * the indexer, so each change raises exactly one event. Reads pass straight to the inner
 * dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Witness.WitnessPresenter
{
    /// <summary>A dictionary that raises Changed when an item is added, replaced or removed, or it is cleared.</summary>
    [Serializable]
    public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> items = new Dictionary<TKey, TValue>();

        /// <summary>
        /// The attribute goes on the event's backing field, so subscribers are not serialized with
        /// the dictionary.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<DictionaryChangedEventArgs<TKey, TValue>> Changed;

        protected virtual void OnChanged(DictionaryChangedEventArgs<TKey, TValue> e)
        {
            if (Changed != null)
            {
                Changed(this, e);
            }
        }

        public TValue this[TKey key]
        {
            get { return items[key]; }
            set
            {
                TValue oldValue;
                // An existing key raises a change carrying both the new and the old value; a new
                // key goes through Add and raises ItemAdded.
                if (items.TryGetValue(key, out oldValue))
                {
                    items[key] = value;
                    OnChanged(new DictionaryChangedEventArgs<TKey, TValue>(key, value, oldValue));
                }
                else
                {
                    Add(key, value);
                }
            }
        }

        public void Add(TKey key, TValue value)
        {
            // A duplicate key throws here, before the event, so a failed add raises nothing.
            items.Add(key, value);
            OnChanged(new DictionaryChangedEventArgs<TKey, TValue>(DictionaryChangeType.ItemAdded, key, value));
        }

        public bool Remove(TKey key)
        {
            TValue value;
            // A missing key returns false and raises no event.
            if (!items.TryGetValue(key, out value))
            {
                return false;
            }
            items.Remove(key);
            OnChanged(new DictionaryChangedEventArgs<TKey, TValue>(DictionaryChangeType.ItemRemoved, key, value));
            return true;
        }

        public void Clear()
        {
            items.Clear();
            // Clear raises its event even when the dictionary was already empty.
            OnChanged(new DictionaryChangedEventArgs<TKey, TValue>());
        }

        public ICollection<TKey> Keys { get { return items.Keys; } }
        public ICollection<TValue> Values { get { return items.Values; } }
        public int Count { get { return items.Count; } }
        public bool IsReadOnly { get { return false; } }
        public bool ContainsKey(TKey key) { return items.ContainsKey(key); }
        public bool TryGetValue(TKey key, out TValue value) { return items.TryGetValue(key, out value); }
        public void Add(KeyValuePair<TKey, TValue> item) { Add(item.Key, item.Value); }
        public bool Contains(KeyValuePair<TKey, TValue> item) { return ((ICollection<KeyValuePair<TKey, TValue>>)items).Contains(item); }
        /// <summary>
        /// The pair is removed only when its key and value both match, so a key that holds another
        /// value is left in place.
        /// </summary>
        public bool Remove(KeyValuePair<TKey, TValue> item) { return Contains(item) && Remove(item.Key); }
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) { ((ICollection<KeyValuePair<TKey, TValue>>)items).CopyTo(array, arrayIndex); }
        /// <summary>
        /// Enumerating and then changing the dictionary inside a Changed handler throws, just as it
        /// does for a plain Dictionary.
        /// </summary>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }
}
