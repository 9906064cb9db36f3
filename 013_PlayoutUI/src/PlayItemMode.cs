namespace Playout.UI
{
    /// <summary>Where a row's item stands in its fader's playlist.</summary>
    public enum PlayItemMode
    {
        Current,
        InQueue,
        Next,
        Played
    }

    /// <summary>
    /// The program's own settings, read from its config file's appSettings; both off unless set there.
    /// </summary>
    public sealed class Settings
    {
        static readonly Settings defaultInstance = new Settings();

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>A played item may be removed from the playlist.</summary>
        public bool AllowRemovePlayedItems
        {
            get { return Read("AllowRemovePlayedItems"); }
        }

        /// <summary>The current item may be paused from its row while its fader is open.</summary>
        public bool AllowPauseWhenFaderOpen
        {
            get { return Read("AllowPauseWhenFaderOpen"); }
        }

        static bool Read(string name)
        {
            bool value;
            return bool.TryParse(System.Configuration.ConfigurationManager.AppSettings[name], out value) && value;
        }
    }
}
