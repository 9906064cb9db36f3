/*
 * Pairs a value with the local time it was last set, so merge code can keep whichever copy changed
 * later. Because this is a struct, assignment and Clone copy the stamp along with the value.
 * MinimizeTimeStamp therefore changes only the copy it is called on, such as a field accessed
 * directly.
 */
using System;

namespace Playout.Kernel
{
    [Serializable]
    public struct TimeStamped<T> : ICloneable
    {
        T value;
        DateTime timeStamp;

        public DateTime TimeStamp
        {
            get { return timeStamp; }
        }

        public T Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
                timeStamp = DateTime.Now;
            }
        }

        public TimeStamped(T value)
        {
            this.value = value;
            timeStamp = DateTime.Now;
        }

        #region Overriden Members

        public override string ToString()
        {
            return value.ToString();
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return value.Equals(obj);
        }

        #endregion

        /// <summary>
        /// DateTime.MinValue loses to every stamp set through Value or the constructor.
        /// </summary>
        public void MinimizeTimeStamp()
        {
            timeStamp = DateTime.MinValue;
        }

        #region ICloneable Members

        public object Clone()
        {
            return new TimeStamped<T>()
            {
                value = value,
                timeStamp = timeStamp
            };
        }

        #endregion
    }
}
