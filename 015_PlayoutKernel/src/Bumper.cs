/*
 * Holds one bumper, identified by its media path. Its image and title each carry a time stamp, so
 * two copies of the same bumper can be merged field by field. The image is stored as bytes written
 * by BinaryFormatter and is rebuilt into a new Image on every read. User drives MakeMergeNeutral
 * and MergeWith when it merges its bumper lists.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Playout.Kernel
{
    [Serializable]
    public class Bumper:ICloneable,IMergable<Bumper>
    {
        #region Fields

        /// <summary>
        /// Serialized image bytes. Every read of Image deserializes them again, so each caller gets
        /// a separate Image instance.
        /// </summary>
        TimeStamped<byte[]> image;
        TimeStamped<string> title;
        string mediaPath;

        #endregion

        #region Constructors

        public Bumper(Image img, string title, string mediaPath)
        {           
            // Goes through the Image setter, so the bytes are produced at once and stamped with
            // the current time.
            this.Image = img;
            this.title = new TimeStamped<string>(title);
            this.mediaPath = mediaPath;
        }

        #endregion

        #region Properties

        public string Title
        {
            get { return title.Value; }
            set { title.Value = value; }
        }

        public string MediaPath
        {
            get { return mediaPath; }
            set { mediaPath = value; }
        }

        public Image Image
        {
            get
            {
                MemoryStream stream = new MemoryStream(image.Value);
                BinaryFormatter formatter = new BinaryFormatter();
                return (Image)formatter.Deserialize(stream);                
            }
            set
            {
                MemoryStream stream = new MemoryStream();
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, value);
                image.Value = stream.ToArray();
            }
        }

        #endregion

        #region Overriden Members

        /// <summary>
        /// Identity is the media path alone; title and image are ignored. Two bumpers pointing at
        /// the same file therefore match during merges.
        /// </summary>
        public override bool Equals(object obj)
        {
            return ((Bumper)obj).mediaPath == mediaPath;
        }

        #endregion

        #region ICloneable Members

        public virtual object Clone()
        {
            Bumper ret = new Bumper(Image, title.Value, mediaPath);
            return ret;
        }

        #endregion

        /// <summary>
        /// Sets both stamps to the minimum, so any copy whose image or title was set normally wins
        /// in a later merge.
        /// </summary>
        public void MakeMergeNeutral()
        {
            image.MinimizeTimeStamp();
            title.MinimizeTimeStamp();
        }

        public Bumper MergeWith(Bumper obj)
        {
            if (!this.Equals(obj))
                throw new ArgumentException("Could not merge items while the keys are not equal.");

            Bumper ret = (Bumper)Clone();
            // Each field keeps whichever side has the later stamp; on equal stamps the clone's
            // value stays.
            if (ret.image.TimeStamp < obj.image.TimeStamp)
                ret.image = obj.image;
            if (ret.title.TimeStamp < obj.title.TimeStamp)
                ret.title = obj.title;
            return ret;
        }
    }
}
