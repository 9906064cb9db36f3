using System;
using System.Collections.Generic;

namespace Witness.Common
{
    /// <summary>
    /// A user of the witness server. Users are the same user when their UserIDs match, as the
    /// logged-on user and the users listed by the server are separate instances.
    /// </summary>
    [Serializable]
    public class User
    {
        private IList<Radio> radios = new List<Radio>();

        public long UserID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public Gender Gender { get; set; }
        public UserType Type { get; set; }
        public bool Enabled { get; set; }

        /// <summary>The radios the user may work on.</summary>
        public IList<Radio> Radios
        {
            get { return radios; }
            set { radios = value; }
        }

        /// <summary>True for a system administrator, who works on every radio.</summary>
        public static bool IsDefaultAdmin(User user)
        {
            return user != null && user.Type == UserType.DefaultAdmin;
        }

        public override bool Equals(object obj)
        {
            User other = obj as User;
            return other != null && other.UserID == UserID;
        }

        public override int GetHashCode()
        {
            return UserID.GetHashCode();
        }
    }
}
