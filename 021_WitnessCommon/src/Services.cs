using System;
using System.Collections.Generic;
using System.IO;

namespace Witness.Common
{
    /// <summary>The radios, their recordings' silences and their live and recorded audio (RadiosService.rem).</summary>
    public interface IRadiosService
    {
        IList<Radio> GetAllRadios();
        IList<Radio> GetRadiosIfAssociatedWithRecorder(int[] radioIDs);
        SilenceRange[] GetSilencesForTimeRange(int radioID, DateTime start, DateTime end);
        /// <summary>PCM of the radio from now on, or null when no recorder records it.</summary>
        Stream GetLiveStream(int radioID, int sampleRate, int bitsPerSample, out int channels, out DateTime baseDate);
        /// <summary>PCM of the radio's recording from start on, or null when no recorder records it.</summary>
        Stream GetContinuousStream(DateTime start, int radioID, int sampleRate, int bitsPerSample, out int channels);
        void RemoveRadio(int radioID);
        void UpdateRadioTitle(int radioID, string title);
        void AddRadio(string title);
    }

    /// <summary>Log-on and user management (UserManagerService.rem).</summary>
    public interface IUserManagementService
    {
        /// <summary>The user with this user name and password, or null when refused.</summary>
        User PerformLogon(string userName, string password);
        void PerformLogoff(User user);
        IList<User> GetRelativeRadioUsers(User user);
        UserDeleteResult DeleteUser(User user);
        UpdateUserResult UpdateUser(User user);
        UserType[] GetEnabledUserTypes();
        User CreateDefaultUser();
        InsertUserResult InsertUser(User user, out long userID);
    }

    /// <summary>Hands out a schedule provider per radio (RemoteScheduleProviderFactory.rem).</summary>
    public interface IRemoteScheduleProviderFactory
    {
        IRemoteScheduleProvider CreateInstace(int radioID);
    }

    /// <summary>A radio's schedule on the server.</summary>
    public interface IRemoteScheduleProvider
    {
        /// <summary>The programs starting in [start, end).</summary>
        DbScheduleAppointmentList GetList(DateTime start, DateTime end);
        /// <summary>Stores modified and deletes deleted; returns the ID of each modified program, in order, or -1 where it failed.</summary>
        int[] Synchronize(DbScheduleAppointmentList modified, DbScheduleAppointmentList deleted);
    }

    /// <summary>The radios' automatic exports (AutoExportService.rem).</summary>
    public interface IAutoExportService
    {
        string GetAutoExportWaveFolder(int radioID);
        IList<RadioAutoExportConfig> GetRadioSettings(long userID);
        void UpdateConfig(IList<RadioAutoExportConfig> configs);
    }

    /// <summary>The recorders' backups (BackupService.rem).</summary>
    public interface IBackupService
    {
        IList<RecorderBackupConfig> GetRadioSettings(long userID);
        void UpdateConfig(IList<RecorderBackupConfig> configs);
    }

    /// <summary>The server's log (LogService.rem).</summary>
    public interface ILogService
    {
        string GetLog();
    }
}
