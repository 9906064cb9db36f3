/*
 * Holds per-user login history, a last username and a map from long keys to int values, as one
 * lazily loaded instance kept in the assembly's isolated user storage with BinaryFormatter. The
 * first read of Default deserializes the stored file, or creates an empty instance if there is
 * none. It then hooks property changes and dictionary changes so that each one rewrites the whole
 * file. Callers get the object's BindableEntity, and every save serializes that object's
 * SerializableEntity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization.Formatters.Binary;
using Galrovel.Common;
using Witness.Common;

namespace Witness.WitnessPresenter
{

    [Serializable]
    public class History:BaseEntity<History>
    {

        /// <summary>
        /// One formatter instance serves both loading and saving.
        /// </summary>
        private static BinaryFormatter formatter = new BinaryFormatter();
        private static History history = null;
        private String lastUsername;

        public static History Default
        {
            get
            {
                if (history == null)
                {
                    IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly();
                    // The name has no wildcard, so an empty result means no history has been saved
                    // yet.
                    string[] existingFiles = store.GetFileNames("AudioLoggerLoginHistory");
                    if (existingFiles == null || existingFiles.Length == 0)
                        history = new History();
                    else
                    {
                        using (IsolatedStorageFileStream fs = new IsolatedStorageFileStream(existingFiles[0], FileMode.Open, store))
                        {
                            history = (History)formatter.Deserialize(fs);
                        }
                    }
                    // The handlers are attached to the loaded or new object before the field is
                    // replaced by its BindableEntity; both handlers read the static field, so they
                    // save whatever it holds when the event fires.
                    history.PropertyChanged += new PropertyChangedEventHandler(history_PropertyChanged);
                    // Since the UserLastRadioSelected property won't raise the property changed event..
                    // we should handle it separately.
                    history.userLastRadioSelected.Changed += new EventHandler<DictionaryChangedEventArgs<long, int>>(userLastRadioSelected_Changed);
                    // From here on the static field, and so every caller of Default, holds the
                    // bindable object.
                    history = history.BindableEntity;
                }
                return history;
            }
        }

        private static void userLastRadioSelected_Changed(object sender, DictionaryChangedEventArgs<long, int> e)
        {
            SaveHistory(history.SerializableEntity);
        }

        private static void history_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            SaveHistory(history.SerializableEntity);
        }

        private static void SaveHistory(History h)
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly();
            // FileMode.Create truncates any earlier file, so each save replaces the whole history.
            using (IsolatedStorageFileStream fs = new IsolatedStorageFileStream("AudioLoggerLoginHistory", FileMode.Create, store))
            {
                formatter.Serialize(fs, h);
            }
        }
     
        /// <summary>
        /// Edits here are reported through its Changed event rather than PropertyChanged, which is
        /// why Default subscribes to that event separately.
        /// </summary>
        private ObservableDictionary<long, int> userLastRadioSelected = new ObservableDictionary<long, int>();
        public IDictionary<long, int> UserLastRadioSelected
        {
            get { return userLastRadioSelected; }
        }

        public String LastUsername
        {
            get { return lastUsername; }
            // The setter raises no event itself, so a save depends on the bindable object returned
            // by Default reporting the change.
            set { lastUsername = value; }
        }
    }
}
