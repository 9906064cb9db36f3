// Part of the Witness server stand-in (see Program.cs): the services of Witness.Common over Store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Witness.Common;

namespace Witness.Server
{
    public class Service : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    public class RadiosService : Service, IRadiosService
    {
        public IList<Radio> GetAllRadios()
        {
            lock (Store.Lock)
                return Store.Radios.ToList();
        }

        public IList<Radio> GetRadiosIfAssociatedWithRecorder(int[] radioIDs)
        {
            lock (Store.Lock)
                return Store.Radios.Where(r => radioIDs.Contains(r.ID) && Store.Recorders.ContainsKey(r.ID)).ToList();
        }

        public SilenceRange[] GetSilencesForTimeRange(int radioID, DateTime start, DateTime end)
        {
            lock (Store.Lock)
                return Store.Silences.Where(s => s.Key == radioID && s.Value.Start < end && s.Value.End > start).Select(s => s.Value).ToArray();
        }

        public Stream GetLiveStream(int radioID, int sampleRate, int bitsPerSample, out int channels, out DateTime baseDate)
        {
            baseDate = DateTime.Now;
            return GetContinuousStream(baseDate, radioID, sampleRate, bitsPerSample, out channels);
        }

        public Stream GetContinuousStream(DateTime start, int radioID, int sampleRate, int bitsPerSample, out int channels)
        {
            channels = 0;
            lock (Store.Lock)
                if (!Store.Recorders.ContainsKey(radioID))
                    return null;
            channels = 2;
            return new ToneStream(radioID, start, sampleRate, bitsPerSample, channels, true);
        }

        public void RemoveRadio(int radioID)
        {
            lock (Store.Lock)
            {
                // Its schedule and auto-export go with it, so a radio added later under its ID starts anew.
                Store.Radios.RemoveAll(r => r.ID == radioID);
                Store.Schedules.Remove(radioID);
                Store.AutoExports.RemoveAll(c => c.RadioID == radioID);
            }
            Store.Log("Radio " + radioID + " removed");
        }

        public void UpdateRadioTitle(int radioID, string title)
        {
            lock (Store.Lock)
                Store.Radios.First(r => r.ID == radioID).Title = title;
            Store.Log("Radio " + radioID + " renamed " + title);
        }

        public void AddRadio(string title)
        {
            lock (Store.Lock)
            {
                int id = Store.Radios.Count == 0 ? 1 : Store.Radios.Max(r => r.ID) + 1;
                Store.Radios.Add(new Radio { ID = id, Title = title });
                Store.Schedules[id] = new List<DbScheduleAppointment>();
                Store.AutoExports.Add(new RadioAutoExportConfig { RadioID = id });
            }
            Store.Log("Radio " + title + " added");
        }
    }

    public class UserManagementService : Service, IUserManagementService
    {
        public User PerformLogon(string userName, string password)
        {
            lock (Store.Lock)
            {
                User user = Store.Users.FirstOrDefault(u => u.UserName == userName && u.Password == password && u.Enabled);
                Store.Log(user == null ? "Log-on of " + userName + " refused" : userName + " logged on");
                if (user != null)
                    Store.LoggedOn.Add(user.UserID);
                return user;
            }
        }

        public void PerformLogoff(User user)
        {
            lock (Store.Lock)
                Store.LoggedOn.Remove(user.UserID);
            Store.Log(user.UserName + " logged off");
        }

        /// <summary>All users for the default admin, else the users sharing a radio with user.</summary>
        public IList<User> GetRelativeRadioUsers(User user)
        {
            lock (Store.Lock)
            {
                if (User.IsDefaultAdmin(user))
                    return Store.Users.ToList();
                return Store.Users.Where(u => u.Equals(user) || u.Radios.Any(r => user.Radios.Contains(r))).ToList();
            }
        }

        public UserDeleteResult DeleteUser(User user)
        {
            lock (Store.Lock)
            {
                if (Store.FindUser(user.UserID) == null)
                    return UserDeleteResult.Failure;
                if (Store.LoggedOn.Contains(user.UserID))
                    return UserDeleteResult.Locked;
                Store.Users.RemoveAll(u => u.UserID == user.UserID);
            }
            Store.Log("User " + user.UserName + " deleted");
            return UserDeleteResult.Success;
        }

        public UpdateUserResult UpdateUser(User user)
        {
            lock (Store.Lock)
            {
                int index = Store.Users.FindIndex(u => u.UserID == user.UserID);
                if (index < 0)
                    return UpdateUserResult.NotFound;
                if (Store.Users.Any(u => u.UserID != user.UserID && u.UserName == user.UserName))
                    return UpdateUserResult.UserNameDupplicate;
                Store.Users[index] = user;
            }
            Store.Log("User " + user.UserName + " updated");
            return UpdateUserResult.Ok;
        }

        public UserType[] GetEnabledUserTypes()
        {
            return new[] { UserType.DefaultAdmin, UserType.SuperUser, UserType.Operator, UserType.ReadOnlyUser };
        }

        public User CreateDefaultUser()
        {
            return new User { UserID = -1, Type = UserType.ReadOnlyUser, Enabled = true };
        }

        public InsertUserResult InsertUser(User user, out long userID)
        {
            lock (Store.Lock)
            {
                userID = 0;
                if (Store.Users.Any(u => u.UserName == user.UserName))
                    return InsertUserResult.UserNameDupplicate;
                userID = Store.Users.Max(u => u.UserID) + 1;
                user.UserID = userID;
                Store.Users.Add(user);
            }
            Store.Log("User " + user.UserName + " added");
            return InsertUserResult.Ok;
        }
    }

    public class RemoteScheduleProviderFactory : Service, IRemoteScheduleProviderFactory
    {
        public IRemoteScheduleProvider CreateInstace(int radioID)
        {
            return new RemoteScheduleProvider(radioID);
        }
    }

    /// <summary>One radio's schedule; it lives while the client uses it, as remoting leases allow.</summary>
    public class RemoteScheduleProvider : MarshalByRefObject, IRemoteScheduleProvider
    {
        private readonly int radioID;

        public RemoteScheduleProvider(int radioID)
        {
            this.radioID = radioID;
        }

        public DbScheduleAppointmentList GetList(DateTime start, DateTime end)
        {
            var list = new DbScheduleAppointmentList();
            lock (Store.Lock)
                foreach (DbScheduleAppointment appointment in Store.Schedules[radioID].Where(a => a.StartTime >= start && a.StartTime < end))
                    list.Add(appointment);
            return list;
        }

        /// <summary>A program is refused (-1) when it doesn't end after its start, or no longer exists.</summary>
        public int[] Synchronize(DbScheduleAppointmentList modified, DbScheduleAppointmentList deleted)
        {
            lock (Store.Lock)
            {
                List<DbScheduleAppointment> schedule = Store.Schedules[radioID];
                foreach (DbScheduleAppointment appointment in deleted)
                    schedule.RemoveAll(a => a.UniqueID == appointment.UniqueID);
                var ids = new int[modified.Count];
                for (int i = 0; i < modified.Count; i++)
                {
                    DbScheduleAppointment appointment = modified[i];
                    int index = schedule.FindIndex(a => a.UniqueID == appointment.UniqueID);
                    if (appointment.EndTime <= appointment.StartTime || (appointment.UniqueID != -1 && index < 0))
                    {
                        ids[i] = -1;
                        continue;
                    }
                    if (appointment.UniqueID == -1)
                        appointment.UniqueID = Store.NextAppointmentID++;
                    appointment.Dirty = false;
                    if (index < 0)
                        schedule.Add(appointment);
                    else
                        schedule[index] = appointment;
                    ids[i] = appointment.UniqueID;
                }
                Store.Log("Schedule of radio " + radioID + ": " + modified.Count + " saved, " + deleted.Count + " deleted");
                return ids;
            }
        }
    }

    public class AutoExportService : Service, IAutoExportService
    {
        public string GetAutoExportWaveFolder(int radioID)
        {
            lock (Store.Lock)
                return Store.AutoExports.Where(c => c.RadioID == radioID).Select(c => c.DestinationWAVFolder).FirstOrDefault();
        }

        public IList<RadioAutoExportConfig> GetRadioSettings(long userID)
        {
            lock (Store.Lock)
                return Store.AutoExports.Where(c => Store.RadiosOf(userID).Contains(c.RadioID)).ToList();
        }

        public void UpdateConfig(IList<RadioAutoExportConfig> configs)
        {
            lock (Store.Lock)
                foreach (RadioAutoExportConfig config in configs)
                {
                    Store.AutoExports.RemoveAll(c => c.RadioID == config.RadioID);
                    Store.AutoExports.Add(config);
                }
            Store.Log("Auto-export settings updated");
        }
    }

    public class BackupService : Service, IBackupService
    {
        public IList<RecorderBackupConfig> GetRadioSettings(long userID)
        {
            lock (Store.Lock)
                return Store.Backups.Where(c => Store.RadiosOf(userID).Contains(c.RadioID)).ToList();
        }

        public void UpdateConfig(IList<RecorderBackupConfig> configs)
        {
            lock (Store.Lock)
                foreach (RecorderBackupConfig config in configs)
                {
                    Store.Backups.RemoveAll(c => c.ComputerName == config.ComputerName);
                    Store.Backups.Add(config);
                }
            Store.Log("Backup settings updated");
        }
    }

    public class LogService : Service, ILogService
    {
        public string GetLog()
        {
            return Store.LogText();
        }
    }
}
