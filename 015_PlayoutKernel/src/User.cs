/*
 * Describes a user account identified by its UserName. Its name, family, password, profession,
 * permission and employee ID are each wrapped in a time stamp; it also holds a folder list and a
 * bumper list. Clone copies the stamped fields together with their stamps, and MakeMergeNeutral
 * lowers all stamps, including the bumpers'. MergeWith starts from a clone, takes the other user's
 * value wherever that stamp is later, unions the folders and merges bumpers by media path.
 * Settings.MergeWith drives this when two machines combine their user lists.
 */
using System;
using System.Collections.Generic;

namespace Playout.Kernel
{
    [Serializable]
    public class User:ICloneable, IMergable<User>
    {
        TimeStamped<string> name = new TimeStamped<string>("");
        TimeStamped<string> family = new TimeStamped<string>("");
        TimeStamped<string> password = new TimeStamped<string>("");
        TimeStamped<string> proffession = new TimeStamped<string>("");
        /// <summary>
        /// Starts at the first value UserType declares.
        /// </summary>
        TimeStamped<UserType> permission = new TimeStamped<UserType>(
            (UserType)Enum.GetValues(typeof(UserType)).GetValue(0));

        /// <summary>
        /// The merge key. It is not time-stamped, so a merge never changes it.
        /// </summary>
        string userName;
        List<string> folders = new List<string>();
        List<Bumper> bumpers = new List<Bumper>();
        TimeStamped<string> empID = new TimeStamped<string>("");

        public List<Bumper> Bumpers
        {
            get { return bumpers; }
            internal set { bumpers = value; }
        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }
        public string EmpID
        {
            get { return empID.Value; }
            set { empID.Value = value; }
        }

        public UserType Permission
        {
            get { return permission.Value; }
            set { permission.Value = value; }
        }
        public string Proffession
        {
            get { return proffession.Value; }
            set { proffession.Value = value; }
        }
        public string Password
        {
            get { return password.Value; }
            set { password.Value = value; }
        }
        public string Family
        {
            get { return family.Value; }
            set { family.Value = value; }
        }
        public string Name
        {
            get { return name.Value; }
            set { name.Value = value; }
        }
        
        public string[] Folders
        {
            // Returns a copy, so edits to the array do not reach the user; use AddFolder and
            // RemoveFolder instead.
            get { return folders.ToArray(); }
        }

        public void AddFolder(string path)
        {
            folders.Add(path);
        }

        public void RemoveFolder(int index)
        {
            folders.RemoveAt(index);
        }

        /// <summary>
        /// Compares user names only, so any two accounts with the same name count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return ((User)obj).userName == userName;
        }

        #region ICloneable Members

        public virtual object Clone()
        {
            User ret = new User();
            // Struct assignment copies value and stamp together, so the clone keeps the original
            // stamps.
            ret.empID = empID;
            ret.family = family;
            foreach (string folder in folders)
                ret.folders.Add(folder);
            ret.name = name; ret.password = password;
            ret.permission = permission;
            ret.proffession = proffession;
            ret.userName = userName;
            foreach (Bumper bumper in bumpers)
                ret.bumpers.Add((Bumper)bumper.Clone());
            return ret;
        }

        #endregion

        /// <summary>
        /// MinimizeTimeStamp is called on the fields themselves, so the stamps stored in this
        /// object change, not copies of them.
        /// </summary>
        public void MakeMergeNeutral()
        {
            name.MinimizeTimeStamp();
            family.MinimizeTimeStamp();
            password.MinimizeTimeStamp();
            proffession.MinimizeTimeStamp();
            permission.MinimizeTimeStamp();
            empID.MinimizeTimeStamp();
            
            foreach (Bumper bumper in bumpers)
                bumper.MakeMergeNeutral();
        }

        public User MergeWith(User obj)
        {
            if (!this.Equals(obj))
                throw new ArgumentException("Could not merge items while the keys are not equal.");

            User ret = (User)Clone();

            // On equal stamps this user's value stays. For example, two names set at the same
            // instant leave the clone's name.
            if (ret.name.TimeStamp < obj.name.TimeStamp)
                ret.name = obj.name;

            if (ret.family.TimeStamp < obj.family.TimeStamp)
                ret.family = obj.family;


            if (ret.password.TimeStamp < obj.password.TimeStamp)
                ret.password = obj.password;

            if (ret.proffession.TimeStamp < obj.proffession.TimeStamp)
                ret.proffession = obj.proffession;

            if (ret.permission.TimeStamp < obj.permission.TimeStamp)
                ret.permission = obj.permission;

            if (ret.empID.TimeStamp < obj.empID.TimeStamp)
                ret.empID = obj.empID;

            // Folders are unioned by exact string match. Paths only obj has are appended in obj's
            // order.
            foreach (string path in obj.folders)
            {
                bool exists = false;
                foreach (string localPath in ret.folders)
                    if (localPath == path)
                    {
                        exists = true;
                        break;
                    }

                if (!exists)
                    ret.folders.Add(path);
            }
            Bumper localBumper;
            // Bumpers are matched by media path and merged. Bumpers only obj has are added as the
            // same objects, not clones.
            foreach (Bumper bumper in obj.bumpers)
            {
                bool merged = false;
                for (int i = 0; i < ret.bumpers.Count; i++)
                {
                    localBumper = ret.bumpers[i];

                    if (localBumper.Equals(bumper))
                    {
                        ret.bumpers[i] = localBumper.MergeWith(bumper);                        
                        merged = true;
                        break;
                    }
                }
                if (!merged)
                    ret.bumpers.Add(bumper);
            }
            return ret;
        }
    }
}
