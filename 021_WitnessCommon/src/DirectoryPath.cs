using System;

namespace Witness.Common
{
    /// <summary>A folder the server writes to, with the credentials of its share when it is on the network.</summary>
    [Serializable]
    public class DirectoryPath
    {
        public string Directory { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Domain { get; set; }

        public bool IsUNCPath
        {
            get { return Directory != null && Directory.StartsWith(@"\\"); }
        }

        /// <summary>
        /// The path after a folder is typed: null for an empty folder, else the path with that
        /// folder, keeping its credentials.
        /// </summary>
        internal static DirectoryPath WithDirectory(DirectoryPath path, string directory)
        {
            if (string.IsNullOrEmpty(directory))
                return null;
            if (path == null)
                path = new DirectoryPath();
            path.Directory = directory;
            return path;
        }
    }
}
