using System;
using FluentFTP;

namespace Zallavia.Network.FTP
{
    public delegate void FTPEventHandler(object sender, FTPEventArgs e);

    /// <summary>
    /// How an FTPClient starts: Login connects and logs in at once.
    /// </summary>
    public enum InitializeType
    {
        None,
        Login
    }

    /// <summary>
    /// A client of the media FTP server.
    /// </summary>
    public class FTPClient : IDisposable
    {
        private FtpClient client;
        private bool logged;

        public FTPClient(string host, int port, string userName, string password, InitializeType initializeType)
        {
            client = new FtpClient(host, userName, password, port);
            if (initializeType == InitializeType.Login)
                Login();
        }

        /// <summary>
        /// Connects and logs in; Logged tells whether the server took the user.
        /// </summary>
        public bool Login()
        {
            try
            {
                client.Connect();
                logged = client.IsAuthenticated;
            }
            catch (Exception)
            {
                logged = false;
            }
            return logged;
        }

        public bool Logged
        {
            get { return logged; }
        }

        /// <summary>
        /// The bytes of all files under the remote folder, its subfolders included. The handler, when given,
        /// hears of each file counted.
        /// </summary>
        public ulong GetUsedSpace(string remotePath, FTPEventHandler progress)
        {
            ulong used = 0;
            remotePath = RemotePath(remotePath);
            // A folder not made yet holds nothing.
            if (!client.DirectoryExists(remotePath))
                return 0;
            foreach (FtpListItem item in client.GetListing(remotePath, FtpListOption.Recursive))
            {
                if (item.Type != FtpObjectType.File)
                    continue;
                used += (ulong)item.Size;
                if (progress != null)
                {
                    FTPEventArgs e = new FTPEventArgs();
                    e.FunctionName = "GetUsedSpace";
                    e.FTPFile = item.FullName;
                    e.Data = used;
                    progress(this, e);
                }
            }
            return used;
        }

        /// <summary>The files in the remote folder (made when missing), by name, with their sizes.</summary>
        public System.Collections.Generic.SortedDictionary<string, ulong> GetFiles(string remotePath)
        {
            remotePath = RemotePath(remotePath);
            client.CreateDirectory(remotePath);
            System.Collections.Generic.SortedDictionary<string, ulong> files = new System.Collections.Generic.SortedDictionary<string, ulong>();
            foreach (FtpListItem item in client.GetListing(remotePath))
            {
                if (item.Type == FtpObjectType.File)
                    files[item.Name] = (ulong)item.Size;
            }
            return files;
        }

        /// <summary>Sends a local file to the remote path; true when it arrived.</summary>
        public bool SendFile(string localPath, string remotePath)
        {
            return Transfer(() => client.UploadFile(localPath, RemotePath(remotePath), FtpRemoteExists.Overwrite, true) == FtpStatus.Success);
        }

        /// <summary>Receives the remote file into the local path; true when it arrived.</summary>
        public bool ReceiveFile(string remotePath, string localPath)
        {
            return Transfer(() => client.DownloadFile(localPath, RemotePath(remotePath)) == FtpStatus.Success);
        }

        /// <summary>Deletes the remote file; true when it was deleted.</summary>
        public bool DeleteFile(string remotePath)
        {
            return Transfer(() => { client.DeleteFile(RemotePath(remotePath)); return true; });
        }

        /// <summary>A transfer's result, false when the server or the connection failed it.</summary>
        private static bool Transfer(Func<bool> transfer)
        {
            try
            {
                return transfer();
            }
            catch (Exception ex) when (ex is FluentFTP.Exceptions.FtpException || ex is System.IO.IOException || ex is TimeoutException)
            {
                return false;
            }
        }

        /// <summary>The server's form of a path, which may be written with backslashes.</summary>
        private static string RemotePath(string path)
        {
            return path.Replace('\\', '/');
        }

        public void Dispose()
        {
            if (client != null)
                client.Dispose();
            client = null;
            logged = false;
        }
    }
}
