namespace Playout.UI.Properties
{
    /// <summary>
    /// The program's images.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("Playout.UI.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static global::System.Drawing.Bitmap AlertBlack
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("AlertBlack", Culture); }
        }

        internal static global::System.Drawing.Bitmap AlertGray
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("AlertGray", Culture); }
        }

        internal static global::System.Drawing.Bitmap Close
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Close", Culture); }
        }

        internal static global::System.Drawing.Bitmap CloseH
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("CloseH", Culture); }
        }

        internal static global::System.Drawing.Bitmap Next
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Next", Culture); }
        }

        internal static global::System.Drawing.Bitmap NextH
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("NextH", Culture); }
        }

        internal static global::System.Drawing.Bitmap Pause
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Pause", Culture); }
        }

        internal static global::System.Drawing.Bitmap PauseH
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("PauseH", Culture); }
        }

        internal static global::System.Drawing.Bitmap Play
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Play", Culture); }
        }

        internal static global::System.Drawing.Bitmap PlayH
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("PlayH", Culture); }
        }

        internal static global::System.Drawing.Bitmap Preview
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Preview", Culture); }
        }

        internal static global::System.Drawing.Bitmap PreviewH
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("PreviewH", Culture); }
        }

        internal static global::System.Drawing.Bitmap PreviewActive
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("PreviewActive", Culture); }
        }

        internal static global::System.Drawing.Bitmap PreviewActiveH
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("PreviewActiveH", Culture); }
        }

        internal static global::System.Drawing.Bitmap Previous
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Previous", Culture); }
        }

        internal static global::System.Drawing.Bitmap PreviousH
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("PreviousH", Culture); }
        }

        internal static global::System.Drawing.Bitmap Stop
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Stop", Culture); }
        }

        internal static global::System.Drawing.Bitmap StopH
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("StopH", Culture); }
        }

        internal static global::System.Drawing.Bitmap DefaultSoundIcon
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("DefaultSoundIcon", Culture); }
        }

        internal static global::System.Drawing.Bitmap ReadonlyPauseOnFader
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("ReadonlyPauseOnFader", Culture); }
        }

        internal static global::System.Drawing.Bitmap ReadonlyJumpNext
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("ReadonlyJumpNext", Culture); }
        }

        internal static global::System.Drawing.Bitmap ReadonlyLoop
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("ReadonlyLoop", Culture); }
        }

        internal static global::System.Drawing.Bitmap ReadonlyPlayOnFaderCommand
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("ReadonlyPlayOnFaderCommand", Culture); }
        }

        internal static global::System.Drawing.Bitmap ReadonlyPlayOnActivate
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("ReadonlyPlayOnActivate", Culture); }
        }

        internal static global::System.Drawing.Bitmap SReadonlyPauseOnFader
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("SReadonlyPauseOnFader", Culture); }
        }

        internal static global::System.Drawing.Bitmap SReadonlyJumpNext
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("SReadonlyJumpNext", Culture); }
        }

        internal static global::System.Drawing.Bitmap SReadonlyLoop
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("SReadonlyLoop", Culture); }
        }

        internal static global::System.Drawing.Bitmap SReadonlyPlayOnFaderCommand
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("SReadonlyPlayOnFaderCommand", Culture); }
        }

        internal static global::System.Drawing.Bitmap SReadonlyPlayOnActivate
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("SReadonlyPlayOnActivate", Culture); }
        }
    }
}
