using System;

namespace Witness.Common
{
    /// <summary>A stretch of a recording in which the radio was silent.</summary>
    [Serializable]
    public class SilenceRange
    {
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
    }

    public class SilenceQueryEventArgs : EventArgs
    {
        public SilenceQueryEventArgs(int radioID, DateTime start, DateTime end)
        {
            RadioID = radioID;
            Start = start;
            End = end;
        }

        public int RadioID { get; private set; }
        public DateTime Start { get; private set; }
        public DateTime End { get; private set; }
        /// <summary>Set by the handler: the silences in Start..End.</summary>
        public SilenceRange[] SilenceRanges { get; set; }
    }

    /// <summary>
    /// The program player's parameters, set by the presenter for the radio shown, and its
    /// question for the silences of a time range, which the presenter answers from the server.
    /// </summary>
    public static class Player
    {
        public static event EventHandler<SilenceQueryEventArgs> SilenceQuery;

        public static Radio Radio { get; private set; }
        public static string ServerName { get; private set; }
        public static string WorkingFolder { get; private set; }
        public static bool AllowEdit { get; private set; }
        public static bool AllowExportSettings { get; private set; }
        public static bool AllowRebuild { get; private set; }
        public static string AutoExportWaveFolder { get; private set; }

        public static void SetParameters(Radio radio, string serverName, string workingFolder, bool allowEdit, bool allowExportSettings, bool allowRebuild, string autoExportWaveFolder)
        {
            Radio = radio;
            ServerName = serverName;
            WorkingFolder = workingFolder;
            AllowEdit = allowEdit;
            AllowExportSettings = allowExportSettings;
            AllowRebuild = allowRebuild;
            AutoExportWaveFolder = autoExportWaveFolder;
        }
    }
}
