using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization.Formatters.Binary;

namespace Witness.WitnessPresenter
{
    /// <summary>
    /// The client's settings: the witness server, the folder extractions are saved in, and the
    /// culture. Current is the one in use; it is kept in the user's isolated store, as History is.
    /// </summary>
    [Serializable]
    public class Settings
    {
        private const string FileName = "AudioLoggerSettings";
        private static Settings current;

        public string ServerName { get; set; }
        public string WorkingFolder { get; set; }
        public string Culture { get; set; }

        public static Settings Current
        {
            get { return current; }
        }

        /// <summary>Makes the saved settings current; false when there are none.</summary>
        public static bool ReadSettingsFromFile()
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly();
            if (store.GetFileNames(FileName).Length == 0)
            {
                return false;
            }
            using (IsolatedStorageFileStream fs = new IsolatedStorageFileStream(FileName, FileMode.Open, store))
            {
                current = (Settings)new BinaryFormatter().Deserialize(fs);
            }
            return true;
        }

        /// <summary>Makes settings current, and saves them when persist is set.</summary>
        public static void SetSettings(Settings settings, bool persist)
        {
            current = settings;
            if (!persist)
            {
                return;
            }
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly();
            using (IsolatedStorageFileStream fs = new IsolatedStorageFileStream(FileName, FileMode.Create, store))
            {
                new BinaryFormatter().Serialize(fs, settings);
            }
        }

        public Settings Clone()
        {
            return (Settings)MemberwiseClone();
        }
    }
}
