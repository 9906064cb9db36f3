using System;
using System.ComponentModel;

namespace Galrovel.Common
{
    /// <summary>
    /// An entity that tells its property changes. It serves as its own bindable and its own
    /// serializable form.
    /// </summary>
    [Serializable]
    public class BaseEntity<T> : INotifyPropertyChanged where T : BaseEntity<T>
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public T BindableEntity
        {
            get { return (T)this; }
        }

        public T SerializableEntity
        {
            get { return (T)this; }
        }
    }
}
