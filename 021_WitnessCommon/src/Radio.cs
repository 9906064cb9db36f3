using System;

namespace Witness.Common
{
    /// <summary>
    /// A radio station the server records. Two instances are the same radio when their IDs match,
    /// as lists fetched at different times hold different instances.
    /// </summary>
    [Serializable]
    public class Radio
    {
        public int ID { get; set; }
        public string Title { get; set; }

        public override bool Equals(object obj)
        {
            Radio other = obj as Radio;
            return other != null && other.ID == ID;
        }

        public override int GetHashCode()
        {
            return ID;
        }
    }
}
