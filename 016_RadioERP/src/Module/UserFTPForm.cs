/*
 * Shows a local folder and the logged-on character's FTP folder side by side, and sends, receives
 * and deletes files between them. Every action opens its own logged-in FTP client, works through
 * the selected items, and then refills the list it changed. FillRemote recounts
 * DataModule.UserState.UsedSpace from the server's file sizes. btnSend_Click checks that count
 * against AllowedSpace, given in GB, before each upload. Selected local files can also be dragged
 * out through the local folder's caption label.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Radio_ERP;
using Zallavia.Network.FTP;
using Zallavia.Utility;
using Zallavia.Utility.Windows.Forms;

namespace Microsoft.Module.Forms
{
    /// <summary>
    /// The logged-on character's FTP folder beside a local folder: files are sent, received and
    /// deleted there, and a file that would pass the character's allowed space is not sent.
    /// </summary>
    public class UserFTPForm : BaseForm
    {
        /// <summary>The local folder's caption, from which the selected local files are dragged out.</summary>
        private class LocalFilesLabel : DragSupportFile
        {
            /// <summary>
            /// Must point at lstLocal before a drag starts; the constructor sets it.
            /// </summary>
            public ListView Files;

            protected override string[] OnGetFilename()
            {
                // Every item in lstLocal is a LocalFileListViewItem because FillLocal adds only
                // those, so the cast holds; the drag carries the selected files' full paths.
                return Files.SelectedItems.Cast<LocalFileListViewItem>().Select(i => i.FileInfo.FullName).ToArray();
            }
        }

        private TextBox txtLocalFolder;
        private LocalFilesLabel lblLocal;
        private ListView lstLocal;
        private ListView lstRemote;
        private Label lblSpace;
        private Button btnSend;
        private Button btnReceive;
        private Button btnDelete;

        public UserFTPForm(XmlDocument xml)
        {
            // Starts at the user's personal documents folder; a new path takes effect when the
            // text box loses focus.
            txtLocalFolder = new TextBox { Name = "txtLocalFolder", Location = new Point(10, 10), Width = 300, Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal) };
            lstLocal = new ListView { Name = "lstLocal", Location = new Point(10, 60), Size = new Size(300, 260), View = View.Details, FullRowSelect = true };
            lblLocal = new LocalFilesLabel { Name = "lblLocal", Location = new Point(10, 36), Size = new Size(300, 20), Text = "Local files", Files = lstLocal };
            lstRemote = new ListView { Name = "lstRemote", Location = new Point(410, 60), Size = new Size(300, 260), View = View.Details, FullRowSelect = true };
            lblSpace = new Label { Name = "lblSpace", Location = new Point(410, 36), Size = new Size(300, 20) };
            btnSend = new Button { Name = "btnSend", Text = "Send >", Location = new Point(320, 100), Width = 80 };
            btnReceive = new Button { Name = "btnReceive", Text = "< Receive", Location = new Point(320, 140), Width = 80 };
            btnDelete = new Button { Name = "btnDelete", Text = "Delete", Location = new Point(320, 180), Width = 80 };
            lstLocal.Columns.Add("Name", 200);
            lstLocal.Columns.Add("Size", 80);
            lstRemote.Columns.Add("Name", 200);
            lstRemote.Columns.Add("Size", 80);
            txtLocalFolder.Leave += delegate { FillLocal(); };
            btnSend.Click += new EventHandler(btnSend_Click);
            btnReceive.Click += new EventHandler(btnReceive_Click);
            btnDelete.Click += new EventHandler(btnDelete_Click);
            Controls.AddRange(new Control[] { txtLocalFolder, lblLocal, lstLocal, lstRemote, lblSpace, btnSend, btnReceive, btnDelete });
            ClientSize = new Size(720, 330);
            Name = "UserFTPForm";
            Text = "My FTP folder";
            InitSettings(xml);
            FillLocal();
            FillRemote();
        }

        /// <summary>The local folder's files.</summary>
        public void FillLocal()
        {
            lstLocal.Items.Clear();
            if (!Directory.Exists(txtLocalFolder.Text))
                return;
            foreach (FileInfo file in new DirectoryInfo(txtLocalFolder.Text).GetFiles())
            {
                // Each row holds the name and the formatted size; image index 0 is used for every
                // file.
                LocalFileListViewItem item = new LocalFileListViewItem(new[] { file.Name, Misc.FormatFileSize((ulong)file.Length) }, 0);
                item.FileInfo = file;
                // Format is the extension without its dot, in upper case: "report.pdf" gives
                // "PDF", and a file with no extension gives "".
                item.Format = file.Extension.TrimStart('.').ToUpperInvariant();
                lstLocal.Items.Add(item);
            }
        }

        /// <summary>The FTP folder's files and the space they take; nothing when the server can't be reached.</summary>
        private SortedDictionary<string, ulong> FillRemote()
        {
            lstRemote.Items.Clear();
            // Each refresh opens and disposes its own connection.
            using (FTPClient ftp = DataModule.CreateFTP(null, InitializeType.Login))
            {
                if (!ftp.Logged)
                {
                    lblSpace.Text = "The FTP server can't be reached.";
                    return null;
                }
                // The names come back sorted, each with its size in bytes; the size is also kept
                // in the item's Tag.
                SortedDictionary<string, ulong> files = ftp.GetFiles(DataModule.UserFolder);
                foreach (KeyValuePair<string, ulong> file in files)
                    lstRemote.Items.Add(new ListViewItem(new[] { file.Key, Misc.FormatFileSize(file.Value) }) { Tag = file.Value });
                // Enumerable.Sum has no ulong overload, so the sizes are summed as decimal, then
                // cast back.
                DataModule.UserState.UsedSpace = (ulong)files.Values.Sum(size => (decimal)size);
                // Used space is shown formatted, while the allowed space is shown as its raw GB
                // number.
                lblSpace.Text = Misc.FormatFileSize(DataModule.UserState.UsedSpace) + " of " + DataModule.UserState.AllowedSpace + " GB";
                return files;
            }
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            // AllowedSpace is in GB, and 1073741824 is the number of bytes in one GB; 2 GB gives
            // 2147483648 bytes.
            ulong allowed = (ulong)DataModule.UserState.AllowedSpace * 1073741824ul;
            using (FTPClient ftp = DataModule.CreateFTP(null, InitializeType.Login))
            {
                foreach (LocalFileListViewItem item in lstLocal.SelectedItems)
                {
                    // The check uses the running UsedSpace, which grows with each upload that
                    // succeeds. Example: 1 GB allowed, 1000 MB used, and files of 20 MB and 10 MB
                    // selected. The first brings the total to 1020 MB and is sent; the second
                    // would reach 1030 MB, more than 1024 MB, so the message is shown.
                    if (DataModule.UserState.UsedSpace + (ulong)item.FileInfo.Length > allowed)
                    {
                        DataModule.ShowMessage(item.FileInfo.Name + " would pass your allowed space of " + DataModule.UserState.AllowedSpace + " GB.", "FTP", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        // The loop stops at the first file that would not fit, so the selected
                        // files after it are not tried either.
                        break;
                    }
                    // Without a login nothing is sent and UsedSpace is left unchanged.
                    if (ftp.Logged && ftp.SendFile(item.FileInfo.FullName, DataModule.UserFolder + "/" + item.FileInfo.Name))
                        DataModule.UserState.UsedSpace += (ulong)item.FileInfo.Length;
                }
            }
            // The server's listing then replaces the running count.
            FillRemote();
        }

        private void btnReceive_Click(object sender, EventArgs e)
        {
            using (FTPClient ftp = DataModule.CreateFTP(null, InitializeType.Login))
            {
                foreach (ListViewItem item in lstRemote.SelectedItems)
                {
                    if (ftp.Logged)
                        ftp.ReceiveFile(DataModule.UserFolder + "/" + item.Text, Path.Combine(txtLocalFolder.Text, item.Text));
                }
            }
            FillLocal();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Nothing happens without a selection or without a Yes to the question.
            if (lstRemote.SelectedItems.Count == 0 || DataModule.ShowMessage("Delete the selected files from your FTP folder?", "FTP", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            using (FTPClient ftp = DataModule.CreateFTP(null, InitializeType.Login))
            {
                foreach (ListViewItem item in lstRemote.SelectedItems)
                {
                    if (ftp.Logged)
                        ftp.DeleteFile(DataModule.UserFolder + "/" + item.Text);
                }
            }
            // The refill also recounts UsedSpace, so deleted files free space for the next send.
            FillRemote();
        }
    }
}
