using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Playout.Kernel
{
    /// <summary>
    /// Apl Playlist class defines the contents of an apl file.
    /// </summary>
    public class AplPlayList
    {
        private ReadOnlyCollection<AplFaderPlayList> readonlyFaderPlayList;

        /// <summary>
        /// Gets the read-only list of fader playlists in the .apl file.
        /// </summary>
        public IList<AplFaderPlayList> FaderPlayList
        {
            get { return readonlyFaderPlayList; }

        }

        /// <summary>
        /// FileName of the apl
        /// </summary>
        private string filePath;

        private List<AplFaderPlayList> faderPlayList = new List<AplFaderPlayList>();

        /// <summary>
        /// Private constructor with no parameters
        /// </summary>
        private AplPlayList()
        {
            // The read-only view wraps the live list, so it reflects every later add and remove.
            readonlyFaderPlayList = new ReadOnlyCollection<AplFaderPlayList>(faderPlayList);
        }

        /// <summary>
        /// Initializes an instance of the object.
        /// </summary>
        /// <param name="filePath">Apl file path to work on</param>
        public AplPlayList(string filePath)
            : this()
        {
            this.filePath = filePath;
            // Writes the [Count] section, which also creates the file when it does not exist.
            AplHandler.WriteKeyValue(filePath, "Count", "Record", "0");
        }

        /// <summary>
        /// Creates a new fader to playlist.
        /// </summary>
        /// <returns>A new AplFaderPlaylist instance to be worked on</returns>
        public AplFaderPlayList NewFaderPlaylist()
        {
            // Fader indices are zero-based positions in the list, and the new fader takes the next
            // one.
            AplFaderPlayList aplFader = new AplFaderPlayList(filePath, faderPlayList.Count);
            faderPlayList.Add(aplFader);
            return aplFader;
        }

        /// <summary>
        /// Removes and clears a fader playlist from playlist.
        /// </summary>
        /// <param name="index">Index of the fader playlist to be removed</param>
        public void RemoveAplPlayList(int index)
        {
            AplFaderPlayList aplFader = faderPlayList[index];
            // The fader is cleared from the file before it is removed. The faders after it are
            // then renumbered so each FaderIndex equals its position again. An index out of range
            // throws from the list indexer.
            aplFader.ClearFromFile();
            this.faderPlayList.Remove(aplFader);
            for (int i = index; i < faderPlayList.Count; i++)
            {
                faderPlayList[i].FaderIndex = i;
            }
        }

        /// <summary>
        /// Removes all fader playlists and re-reads the file.
        /// </summary>
        public void RecollectFromFile()
        {
            this.faderPlayList.Clear();
            AplFaderPlayList loadedList;
            string countValue;
            int i = 0;
            while (true)
            {
                // Counts are keyed Fader1, Fader2 and so on in [Count]. The scan stops at the
                // first missing key, so with only Fader1 and Fader3 present one fader is loaded.
                countValue = AplHandler.GetKeyValue(this.filePath, "Count", "Fader" + (i + 1));
                if (countValue == null)
                {
                    return;
                }
                loadedList = new AplFaderPlayList(this.filePath, i);
                this.faderPlayList.Add(loadedList);
                i++;
            }
        }

        /// <summary>
        /// Reads an APL file and creates object.
        /// </summary>
        /// <param name="filePath">Path of the file</param>
        /// <returns>Apl Playlist object</returns>
        /// <exception cref="System.IO.FileNotFoundException">If file does not exist</exception>
        public static AplPlayList Read(string filePath)
        {
            if (!System.IO.File.Exists(filePath))
            {
                throw new System.IO.FileNotFoundException("Apl file not found", filePath);
            }
            // The parameterless constructor is used so the existing [Count] section is not
            // overwritten.
            AplPlayList apl = new AplPlayList();
            apl.filePath = filePath;
            apl.RecollectFromFile();
            return apl;
        }
    }

   
}
