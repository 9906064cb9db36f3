/*
 * A serializable settings record for one computer's daily backup of a radio's recordings.
 * BackupFolder gives the stored DirectoryPath's directory, or null when there is none, and is set
 * to the path that DirectoryPath.WithDirectory builds from the current one.
 */
using System;

namespace Witness.Common
{
    /// <summary>The daily backup of a recorder computer's recordings of a radio, at ScheduleHour.</summary>
    [Serializable]
    public class RecorderBackupConfig
    {
        public string ComputerName { get; set; }
        public bool Enabled { get; set; }
        public int RadioID { get; set; }
        public int ScheduleHour { get; set; }
        public DirectoryPath BackupFolderDirectoryPath { get; set; }

        public string BackupFolder
        {
            get { return BackupFolderDirectoryPath == null ? null : BackupFolderDirectoryPath.Directory; }
            set { BackupFolderDirectoryPath = DirectoryPath.WithDirectory(BackupFolderDirectoryPath, value); }
        }
    }
}
