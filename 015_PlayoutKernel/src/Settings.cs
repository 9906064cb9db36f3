/*
 * Holds this machine's playout settings and keeps one shared instance. That instance is loaded
 * lazily with BinaryFormatter from Settings.bin beside the assembly, or built as defaults when the
 * file is missing or unreadable. ApplySettings replaces either the whole instance or just its user
 * list and raises SettingsChanged; SaveCurrentSettings writes the shared instance back. Clone,
 * MakeMergeNeutral and MergeWith let two machines combine settings. Only the user lists are
 * merged, each user field by field through its time stamps; every other setting comes from the
 * instance MergeWith is called on.
 */
using System;

using DaldaRa;

using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

using System;
using System.Collections.Generic;

using System.Reflection;

namespace Playout.Kernel
{
    [Serializable]
    public class Settings:ICloneable, IMergable<Settings>
    {
        /// <summary>
        /// This static string is also the lock object for loading and saving, so all callers share
        /// one lock.
        /// </summary>
        static string settingsPath =
            Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Settings.bin";
        static Settings currentSetting;

        private List<User> users = new List<User>();
        private SystemType type;
        private string remoteUrl;
        private string asioDriverName;
        private Channel[] broadcastOutputDevice;
        private Channel localPlayOutputChannel;
        private Channel inputMonitorChannel;
        private Channel[] recorderChannels;
        private int faderPort;

        /// <summary>
        /// Both arrays always have ten slots, and Clone relies on them being the same length.
        /// </summary>
        private Settings()
        {
            broadcastOutputDevice = new Channel[10];
            recorderChannels = new Channel[10];
        }

        public int FaderPort
        {
            get { return faderPort; }
            set { faderPort = value; }
        }

        public Channel[] BroadcastOutputDevice
        {
            get { return broadcastOutputDevice; }
        }

        public Channel InputMonitorChannel
        {
            get { return inputMonitorChannel; }
            set { inputMonitorChannel = value; }
        }

        public Channel[] RecorderChannels
        {
            get { return recorderChannels; }
        }

        public string RemoteUrl
        {
            get { return remoteUrl; }
            set { remoteUrl = value; }
        }

        public string AsioDriverName
        {
            get { return asioDriverName; }
            set { asioDriverName = value; }
        }

        public List<User> Users
        {
            get { return users; }
            internal set { users = value; }
        }

        public SystemType Type
        {
            get { return type; }
            set { type = value; }
        }

        public Channel LocalPlayOutputChannel
        {
            get { return localPlayOutputChannel; }
            set { localPlayOutputChannel = value; }
        }

        public static Settings CurrentSetting
        {
            get
            {
                // The null check, the load and the assignment run under one lock, so concurrent
                // first readers load the file only once.
                lock (settingsPath)
                {
                    if (currentSetting != null) return currentSetting;
                    if (!File.Exists(settingsPath))
                    {
                        SyncKernel.Trace.Information("No setting file found, Creating defualt settings.");
                        return currentSetting = CreateEmptySettings();
                    }
                    BinaryFormatter bf = new BinaryFormatter();

                    // The stream is closed in finally on both the success and the failure path.
                    FileStream fs = File.OpenRead(settingsPath);
                    try
                    {
                        currentSetting = (Settings)bf.Deserialize(fs);
                    }
                    catch (Exception e)
                    {
                        SyncKernel.Trace.Error("Could not load settings, Creating default settings.", e);                        
                        // Any deserialization error yields default settings instead of an
                        // exception for the caller.
                        return currentSetting = CreateEmptySettings();
                    }
                    finally
                    {
                        fs.Close();
                    }
                    SyncKernel.Trace.Information("Settings loaded successfully.");
                }
                return currentSetting;
            }
        }

       
        /// <summary>
        /// With onlyCommon, the current instance keeps its own device, mode and URL settings and
        /// takes only the given user list; this requires currentSetting to be loaded already.
        /// Otherwise the given object becomes the current instance. In both cases SettingsChanged
        /// fires with a null sender.
        /// </summary>
        internal static void ApplySettings(Settings newSettings, bool onlyCommon)
        {
            if (onlyCommon)
                currentSetting.users = newSettings.users;
            else
                currentSetting = newSettings;

            if (SettingsChanged != null)
                SettingsChanged(null, EventArgs.Empty);
        }

        public static event EventHandler SettingsChanged;

        /// <summary>
        /// Defaults are one Admin account and Master mode. MakeMergeNeutral gives the Admin fields
        /// the minimum stamp, so a same-named user from the other machine wins every field in a
        /// merge. The fader port is set after that call because it is not stamped.
        /// </summary>
        private static Settings CreateEmptySettings()
        {
            Settings ret = new Settings();

            User admin = new User();
            admin.Name = "-";
            admin.Family = "-";
            admin.Proffession = "-";
            admin.Permission = UserType.Admin;
            admin.UserName = "Admin";
            admin.Password = "admin";            
            ret.users.Add(admin);
          
            ret.Type = SystemType.Master;
            ret.MakeMergeNeutral();
            ret.faderPort = 1;
            return ret;
        }

        /// <summary>
        /// Write errors are logged, not thrown.
        /// </summary>
        internal static void SaveCurrentSettings()
        {
            BinaryFormatter bf = new BinaryFormatter();
            lock (settingsPath)
            {
                try
                {
                    FileStream fs = File.OpenWrite(settingsPath);
                    bf.Serialize(fs, currentSetting);
                    fs.Close();
                    SyncKernel.Trace.Information("Settings was saved successfully;");
                }
                catch (Exception e)
                {
                    SyncKernel.Trace.Error("Could not Save Settings.", e);
                }
            }
        }       

        #region ICloneable Members

        /// <summary>
        /// Users are cloned one by one, but Channel objects are copied as references, so both
        /// instances share them.
        /// </summary>
        public object Clone()
        {
            Settings ret = new Settings();
            foreach (User user in users)
                ret.users.Add((User)user.Clone());

            ret.type = type;

            ret.remoteUrl = remoteUrl;
            ret.localPlayOutputChannel = localPlayOutputChannel;
            ret.inputMonitorChannel = inputMonitorChannel;
            for (int i = 0; i < broadcastOutputDevice.Length; i++)
            {
                ret.broadcastOutputDevice[i] = broadcastOutputDevice[i];
                ret.recorderChannels[i] = recorderChannels[i];
            }
            ret.faderPort = faderPort;
            ret.asioDriverName = asioDriverName;
            return ret;
        }

        #endregion

        public void MakeMergeNeutral()
        {
            foreach (User user in users)            
                user.MakeMergeNeutral();
            
        }

        /// <summary>
        /// Users from obj are matched to local ones by UserName and merged. Unmatched users are
        /// appended as the same objects obj holds. Example: local users {Admin, op1} and remote
        /// users {Admin, op2} give {merged Admin, op1, op2}.
        /// </summary>
        public Settings MergeWith(Settings obj)
        {
            Settings ret = (Settings)this.Clone();
            User localUser;
            foreach (User user in obj.users)
            {
                bool merged = false;
                for (int i = 0; i < ret.users.Count; i++)
                {
                    localUser = ret.users[i];
                    if (localUser.Equals(user))
                    {
                        ret.users[i] = localUser.MergeWith(user);
                        merged = true;
                        break;
                    }
                }
                if (!merged)
                    ret.users.Add(user);
            }
            return ret;
        }
    }
}
