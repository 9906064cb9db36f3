namespace CustomDialogs.Resources
{
    /// <summary>
    /// The library's images.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("CustomDialogs.Resources.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap eventlog
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("eventlog"); }
        }
    }
}
