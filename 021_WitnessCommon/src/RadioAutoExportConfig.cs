/*
 * A serializable settings record for one radio's daily export, with a WAV and an MP3 destination.
 * Each destination is stored as a DirectoryPath, and the folder properties read and write only its
 * directory string.
 */
using System;

namespace Witness.Common
{
    /// <summary>The daily export of a radio's programs, as WAV and MP3, at ScheduleHour.</summary>
    [Serializable]
    public class RadioAutoExportConfig
    {
        public bool Enabled { get; set; }
        public int RadioID { get; set; }
        public int ScheduleHour { get; set; }
        public DirectoryPath DestinationWAVDirectoryPath { get; set; }
        public DirectoryPath DestinationMP3DirectoryPath { get; set; }

        public string DestinationWAVFolder
        {
            // A missing path reads as null. Setting passes the current path, which may be null, to
            // DirectoryPath.WithDirectory and stores what that returns.
            get { return DestinationWAVDirectoryPath == null ? null : DestinationWAVDirectoryPath.Directory; }
            set { DestinationWAVDirectoryPath = DirectoryPath.WithDirectory(DestinationWAVDirectoryPath, value); }
        }

        public string DestinationMP3Folder
        {
            get { return DestinationMP3DirectoryPath == null ? null : DestinationMP3DirectoryPath.Directory; }
            set { DestinationMP3DirectoryPath = DirectoryPath.WithDirectory(DestinationMP3DirectoryPath, value); }
        }
    }
}
