/*
 * Event data for one change to a dictionary: the kind of change, the key and new value, and for a
 * replacement the previous value.
 */
using System;

namespace Witness.WitnessPresenter
{
    public class DictionaryChangedEventArgs<T, V> : System.EventArgs
    {
        private DictionaryChangeType changeType;
        private T key;
        private V value;
        private V oldValue;
        public T Key
        {
            get { return key; }
        }
        public V Value
        {
            get { return value; }
        }
        /// <summary>
        /// The parameterless form describes a clear, so key and value keep their type defaults.
        /// </summary>
        public DictionaryChangedEventArgs() : base()
        {
            changeType = DictionaryChangeType.Cleared;
        }

        public DictionaryChangedEventArgs(DictionaryChangeType changeType, T key, V value)
            : this()
        {
            this.key = key;
            this.value = value;
            this.changeType = changeType;
        }

        /// <summary>
        /// This form always marks the change as ItemValueReplaced and keeps the previous value in
        /// oldValue.
        /// </summary>
        public DictionaryChangedEventArgs(T key, V value, V oldValue)
            : this(DictionaryChangeType.ItemValueReplaced, key, value)
        {
            this.oldValue = oldValue;
        }
        public DictionaryChangeType ChangeType { get { return changeType; } }
    }
}
