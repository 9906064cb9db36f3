using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Radio_ERP;
using Zallavia.Network.FTP;
using Zallavia.Utility.Windows.Forms;

namespace Microsoft.Module.Forms
{
    /// <summary>
    /// The logged-on character's work list: a WorkFileControl for each work file, whose links open
    /// (edit, play) the local copy, send a local file as the work file to the character's FTP folder,
    /// receive it from there, and delete it from the list.
    /// </summary>
    public class CharacterJobsForm : BaseForm
    {
        private FlowLayoutPanel pnlFiles;

        /// <summary>Raised before a work file is deleted; Cancel keeps it.</summary>
        public event EventHandler<WorkFileEventArgs> WorkFileDeleting;

        public CharacterJobsForm(XmlDocument xml)
        {
            pnlFiles = new FlowLayoutPanel { Name = "pnlFiles", Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            Controls.Add(pnlFiles);
            Name = "CharacterJobsForm";
            Text = "Work list";
            InitSettings(xml);
            DataModule.the.@global.WorkFile.RowChanged += new DataRowChangeEventHandler(WorkFile_Changed);
            DataModule.the.@global.WorkFile.RowDeleted += new DataRowChangeEventHandler(WorkFile_Changed);
            Disposed += delegate
            {
                DataModule.the.@global.WorkFile.RowChanged -= new DataRowChangeEventHandler(WorkFile_Changed);
                DataModule.the.@global.WorkFile.RowDeleted -= new DataRowChangeEventHandler(WorkFile_Changed);
            };
            FillFiles();
        }

        /// <summary>The local copies of the work files.</summary>
        public static string LocalFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Work"); }
        }

        private void WorkFile_Changed(object sender, DataRowChangeEventArgs e)
        {
            FillFiles();
        }

        private void FillFiles()
        {
            pnlFiles.Controls.Clear();
            foreach (DataRow row in DataModule.the.@global.WorkFile.Select("CharacterId = " + DataModule.UserState.Id, "Title"))
            {
                File file = new File { Id = (long)row["Id"], Title = (string)row["Title"], FileName = (string)row["FileName"] };
                WorkFileControl control = new WorkFileControl(file.Title, file);
                control.lnkEdit.LinkClicked += delegate { Open(control.File); };
                control.lnkPlay.LinkClicked += delegate { Open(control.File); };
                control.lnkSendFile.LinkClicked += delegate { Send(control.File); };
                control.lnkReciveFile.LinkClicked += delegate { Receive(control.File); };
                control.lnkDelete.LinkClicked += delegate { Delete(control); };
                pnlFiles.Controls.Add(control);
            }
        }

        private static string LocalPath(File file)
        {
            return Path.Combine(LocalFolder, file.FileName);
        }

        /// <summary>Receives the file into the local folder; false, having said so, when it didn't arrive.</summary>
        public bool Receive(File file)
        {
            Directory.CreateDirectory(LocalFolder);
            using (FTPClient ftp = DataModule.CreateFTP(null, InitializeType.Login))
            {
                if (ftp.Logged && ftp.ReceiveFile(DataModule.UserFolder + "/" + file.FileName, LocalPath(file)))
                    return true;
            }
            DataModule.ShowMessage(file.FileName + " could not be received.", "FTP", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        /// <summary>Sends the local copy (or a file chosen when there is none) as the work file.</summary>
        public bool Send(File file)
        {
            string local = LocalPath(file);
            if (!System.IO.File.Exists(local))
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return false;
                    local = dialog.FileName;
                }
            }
            using (FTPClient ftp = DataModule.CreateFTP(null, InitializeType.Login))
            {
                if (ftp.Logged && ftp.SendFile(local, DataModule.UserFolder + "/" + file.FileName))
                    return true;
            }
            DataModule.ShowMessage(file.FileName + " could not be sent.", "FTP", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        /// <summary>Opens the local copy, received first when there is none, with its program.</summary>
        private void Open(File file)
        {
            if (System.IO.File.Exists(LocalPath(file)) || Receive(file))
                Process.Start(new ProcessStartInfo(LocalPath(file)) { UseShellExecute = true });
        }

        private void Delete(WorkFileControl control)
        {
            WorkFileEventArgs e = new WorkFileEventArgs(control);
            e.Cancel = DataModule.ShowMessage("Delete " + control.lblTitle.Text + " from your work list?", "Work list", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes;
            if (WorkFileDeleting != null)
                WorkFileDeleting(this, e);
            if (e.Cancel)
                return;
            DataRow row = DataModule.the.@global.WorkFile.Rows.Find(control.File.Id);
            row.Delete();
            if (!DataModule.Save(DataModule.the.@global.WorkFile))
                row.RejectChanges();
        }
    }
}
