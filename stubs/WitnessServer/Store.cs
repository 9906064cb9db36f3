// Part of the Witness server stand-in (see Program.cs): its data, in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Witness.Common;

namespace Witness.Server
{
    /// <summary>
    /// Users (the default admin admin/admin), three radios of which the first two have a recorder
    /// that has recorded them from a week before the start on, their schedules, silences, export
    /// and backup settings, and the log.
    /// </summary>
    public static class Store
    {
        public static readonly object Lock = new object();
        public static readonly DateTime RecordedSince = DateTime.Now.Date.AddDays(-7);
        public static readonly List<User> Users = new List<User>();
        public static readonly List<Radio> Radios = new List<Radio>();
        /// <summary>The recorder computer of each recorded radio.</summary>
        public static readonly Dictionary<int, string> Recorders = new Dictionary<int, string>();
        public static readonly Dictionary<int, List<DbScheduleAppointment>> Schedules = new Dictionary<int, List<DbScheduleAppointment>>();
        public static readonly List<KeyValuePair<int, SilenceRange>> Silences = new List<KeyValuePair<int, SilenceRange>>();
        public static readonly List<RadioAutoExportConfig> AutoExports = new List<RadioAutoExportConfig>();
        public static readonly List<RecorderBackupConfig> Backups = new List<RecorderBackupConfig>();
        public static readonly HashSet<long> LoggedOn = new HashSet<long>();
        private static readonly List<string> log = new List<string>();
        public static int NextAppointmentID = 1;

        static Store()
        {
            Users.Add(new User { UserID = 1, UserName = "admin", Password = "admin", FirstName = "System", LastName = "Administrator", Type = UserType.DefaultAdmin, Enabled = true });
            for (int id = 1; id <= 3; id++)
            {
                Radios.Add(new Radio { ID = id, Title = "Radio " + id });
                Schedules[id] = new List<DbScheduleAppointment>();
                AutoExports.Add(new RadioAutoExportConfig { RadioID = id, ScheduleHour = 2 });
            }
            Recorders[1] = "RECORDER1";
            Recorders[2] = "RECORDER2";
            foreach (var recorder in Recorders)
                Backups.Add(new RecorderBackupConfig { ComputerName = recorder.Value, RadioID = recorder.Key, ScheduleHour = 3 });
            // The second radio fell silent for a minute at 03:00 yesterday.
            Silences.Add(new KeyValuePair<int, SilenceRange>(2, new SilenceRange { Start = DateTime.Now.Date.AddDays(-1).AddHours(3), End = DateTime.Now.Date.AddDays(-1).AddHours(3).AddMinutes(1) }));
        }

        public static void Log(string text)
        {
            lock (log)
                log.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text);
        }

        public static string LogText()
        {
            lock (log)
                return string.Join(Environment.NewLine, log);
        }

        public static User FindUser(long id)
        {
            return Users.FirstOrDefault(u => u.UserID == id);
        }

        /// <summary>The radios a user works on: all of them for the default admin.</summary>
        public static IEnumerable<int> RadiosOf(long userID)
        {
            User user = FindUser(userID);
            if (User.IsDefaultAdmin(user))
                return Radios.Select(r => r.ID).ToList();
            return user == null ? Enumerable.Empty<int>() : user.Radios.Select(r => r.ID).ToList();
        }

        /// <summary>True when the recorder of the radio recorded all of start..end.</summary>
        public static bool IsRecorded(int radioID, DateTime start, DateTime end)
        {
            return Recorders.ContainsKey(radioID) && start >= RecordedSince && end <= DateTime.Now && start < end;
        }

        public static bool IsSilent(int radioID, DateTime time)
        {
            return Silences.Any(s => s.Key == radioID && time >= s.Value.Start && time < s.Value.End);
        }
    }
}
