/*
 * Shows a modal settings dialog with four tabs (auto export, backup, network access, radio list)
 * and writes the edited settings back through service calls only when it closes with OK. Show
 * loads the auto-export settings up front; the backup list and radio list are loaded lazily in
 * kryptonNavigator1_Selecting the first time their tab is opened. Until a tab is loaded, its
 * binding source still holds the designer's element type rather than a list, so the "as IList"
 * casts yield null and that part is skipped on save. The static radios list feeds the title
 * lookups in both config grids.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;
using Witness.Common;

namespace Witness.WitnessPresenter
{
    public partial class ServerSettings : KryptonForm
    {
        /// <summary>
        /// Fetched on the first Show call only and then kept for every later dialog in the process;
        /// GetRadioTitle reads it.
        /// </summary>
        private static System.Collections.Generic.IList<Radio> radios;
        public ServerSettings()
        {
            InitializeComponent();
        }

        public static void Show(IWin32Window owner)
        {
            var form = new ServerSettings();
            if (radios == null)
                radios = ServiceLocator.Locator.RadiosService.GetAllRadios();
            form.autoExportBindingSource.DataSource =
                ServiceLocator.Locator.AutoExportService.GetRadioSettings(WitnessPresentorUI.LoggedOnUser.UserID);

            // Cancel or closing the window returns here, so nothing is written back.
            if (form.ShowDialog(owner) == DialogResult.Cancel)
                return;

            // This cast relies on the DataSource assigned a few lines above, which is always a
            // list of RadioAutoExportConfig.
            ServiceLocator.Locator.AutoExportService.UpdateConfig(
                (System.Collections.Generic.IList<RadioAutoExportConfig>) form.autoExportBindingSource.DataSource);
            // Null when the backup tab was never opened, because the DataSource is still the
            // designer's type object; the backup service is then left untouched.
            var backupSettings = form.radioBackupConfigBindingSource.DataSource as System.Collections.Generic.IList<RecorderBackupConfig>;
            if (backupSettings != null)
                ServiceLocator.Locator.BackupService.UpdateConfig(backupSettings);
            System.Collections.Generic.IList<Radio> deleteList, updateList, newList;
            // Applied in a fixed order: removals, then title renames, then new radios. Each is a
            // separate service call.
            form.GetChangesToRadioList(out deleteList, out updateList, out newList);
            foreach (var delete in deleteList)
                ServiceLocator.Locator.RadiosService.RemoveRadio(delete.ID);

            foreach (var update in updateList)
                ServiceLocator.Locator.RadiosService.UpdateRadioTitle(update.ID, update.Title);
            foreach (var create in newList)
                ServiceLocator.Locator.RadiosService.AddRadio(create.Title);
        }

        private void grdAutoExport_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Only columns 3 and 4 are checked; in the designer's column order these are the WAV
            // and MP3 destination path columns.
            if (e.ColumnIndex != 3 && e.ColumnIndex != 4) return;
            // An empty value passes, and so does any value that begins with a double backslash.
            // For example, "\\srv\share" is accepted and "D:\out" is rejected. The assignment
            // inside the call also sets the row's error text to the message.
            if (!string.IsNullOrEmpty(e.FormattedValue.ToString()) && !e.FormattedValue.ToString().StartsWith(@"\\"))
            {
                e.Cancel = true;
                KryptonMessageBox.Show(this,
                    grdAutoExport.Rows[e.RowIndex].ErrorText = global::MultiLang.ml.ml_string(190, "مسير ذخيره سازي مي بايست روي شبكه انتخاب شود."),
                    global::MultiLang.ml.ml_string(89,"نقص اطلاعات"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void grdAutoExport_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Column 1 is bound to RadioID, so the numeric ID is shown as the radio title. An ID
            // that is not in the cached list shows as an empty string.
            if(e.ColumnIndex==1)
            {
                e.Value = GetRadioTitle(Convert.ToInt32(e.Value));
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Validate checks the focused control. ValidateChildren is needed because the form's
            // AutoValidate is Disable, so the grids' Validating handlers run only when this call
            // triggers them.
            if (!Validate() || !ValidateChildren())
                return;
            // Setting DialogResult closes the modal dialog, and Show then treats it as an OK.
            DialogResult = DialogResult.OK;
        }

        private void grdAutoExport_Validating(object sender, CancelEventArgs e)
        {
            // Only rows whose Enabled checkbox (cell 0) is ticked must have a WAV folder. The
            // first failing row cancels validation, switches to the auto-export tab and stops the
            // loop.
            foreach (DataGridViewRow row in grdAutoExport.Rows.Cast<DataGridViewRow>().Where(p => (bool)p.Cells[0].Value))
            {
                if (row.Cells[destinationWAVFolderDataGridViewTextBoxColumn.Index].Value == null
                    || row.Cells[destinationWAVFolderDataGridViewTextBoxColumn.Index].Value.ToString() == string.Empty)
                {
                    e.Cancel = true;
                    kryptonNavigator1.SelectedIndex = 0;
                    KryptonMessageBox.Show(this, row.ErrorText = global::MultiLang.ml.ml_string(191, "مقدار پوشه ذخيره سازي WAV ميبايست وارد شود."),
                        global::MultiLang.ml.ml_string(89, "نقص اطلاعات"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    grdAutoExport.Focus();
                    row.Cells[4].Selected = true;
                    return;
                }
            }
        }

        private void dataGridView1_Validating(object sender, CancelEventArgs e)
        {
            // This local hides the static radios field. It is the grid's list, and it is null
            // while the radio tab has never been loaded.
            var radios = radioBindingSource.DataSource as System.Collections.Generic.IList<Radio>;
            if (radios != null)
            {
                // Groups the titles and fails if any title occurs more than once. For example, the
                // titles "A", "B", "A" give counts 2 and 1, so validation is cancelled. The
                // comparison is exact, so "A" and "a" count as different titles.
                if ((from i in radios
                     group i by i.Title
                         into g
                         select g.Count()).Any(p => p > 1))
                {
                    e.Cancel = true;
                    kryptonNavigator1.SelectedIndex = 3;
                    KryptonMessageBox.Show(this, global::MultiLang.ml.ml_string(229, "عناوين راديوها تكراري است."),
                        global::MultiLang.ml.ml_string(89, "نقص اطلاعات"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    dataGridView1.Focus();

                }
            }
        }

        private void btnDeleteRadio_Click(object sender, EventArgs e)
        {
            if (KryptonMessageBox.Show(this, global::MultiLang.ml.ml_string(254, "آيا از حدف آيتم انتخاب شده اطمينان داريد؟"),
                global::MultiLang.ml.ml_string(216, "حذف"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;
            // Removes the row only from the bound list. The server removal happens later, in Show,
            // when GetChangesToRadioList no longer finds that ID.
            radioBindingSource.Remove(radioBindingSource.Current);
        }

        private void radioBindingSource_AddingNew(object sender, AddingNewEventArgs e)
        {
            // Rows added in the grid get ID -1. GetChangesToRadioList later finds no server radio
            // with that ID and classifies the row as new.
            e.NewObject = new Radio {ID = -1};
        }

        private void dataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Hides the -1 marker so new, unsaved radios show a blank ID.
            if (e.ColumnIndex == 0 && e.Value != null && ((int) e.Value) == -1)
                e.Value = string.Empty;
        }

        private void btnExportRadioList_Click(object sender, EventArgs e)
        {
            try
            {
                System.Collections.Generic.IList<Radio> deleteList, updateList, newList;
                // Export is only allowed when the grid matches the server. If any delete, update
                // or new entry is pending, the method returns without a message.
                GetChangesToRadioList(out deleteList, out updateList, out newList);
                var changes = new[] { deleteList, updateList, newList };
                if (!changes.All(p => p.Count == 0))
                {
                    return;
                }
                if (saveFileDialog1.ShowDialog(this) == DialogResult.Cancel)
                    return;
                try
                {
                    using (var fileStream = File.OpenWrite(saveFileDialog1.FileName))
                    {
                        // The file content is a fresh list taken from the server, not the grid,
                        // written with BinaryFormatter as a Radio array.
                        new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter()
                            .Serialize(fileStream, ServiceLocator.Locator.RadiosService.GetAllRadios().ToArray());
                    }
                }
                catch
                {
                    // Any failure while opening or writing the file ends up here, and the user
                    // sees a single generic message.
                    KryptonMessageBox.Show(this,
                                           global::MultiLang.ml.ml_string(228, "عدم توانايي در ذخيره فايل ليست راديوها."),
                                           global::MultiLang.ml.ml_string(26, "عدم امكان"), MessageBoxButtons.OK,
                                           MessageBoxIcon.Error);
                    return;
                }
            }
            catch (Galrovel.Common.Remoting.ServiceCallCancelledException)
            {

            }
        }

        /// <summary>
        /// Any add, delete or item edit in the radio list disables the export button.
        /// </summary>
        private void radioBindingSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                case ListChangedType.ItemDeleted:
                case ListChangedType.ItemChanged:
                    btnExportRadioList.Enabled = false;
                    break;
            }
        }

        private void grdBackup_Validating(object sender, CancelEventArgs e)
        {

            // Cell 1 is Enabled and cell 4 is BackupFolder in the designer's column order. Each
            // enabled row must have a folder that starts with a double backslash. The first
            // failing row cancels validation and switches to the backup tab (index 1).
            foreach (DataGridViewRow row in grdBackup.Rows.Cast<DataGridViewRow>().Where(p => (bool)p.Cells[1].Value))
            {
                if (row.Cells[4].Value == null
                    || row.Cells[4].Value.ToString() == string.Empty)
                {
                    e.Cancel = true;
                    kryptonNavigator1.SelectedIndex = 1;
                    KryptonMessageBox.Show(this, row.ErrorText = global::MultiLang.ml.ml_string(227, "مقدار پوشه ذخيره سازي اطلاعات پشتيبان وارد نشده است."),
                        global::MultiLang.ml.ml_string(89, "نقص اطلاعات"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    grdBackup.Focus();
                    row.Cells[4].Selected = true;
                    return;
                }
                if (!row.Cells[4].Value.ToString().StartsWith(@"\\"))
                {
                    e.Cancel = true;
                    kryptonNavigator1.SelectedIndex = 1;
                    KryptonMessageBox.Show(this, row.ErrorText = global::MultiLang.ml.ml_string(190, "مسير ذخيره سازي مي بايست روي شبكه انتخاب شود."),
                        global::MultiLang.ml.ml_string(89, "نقص اطلاعات"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    grdBackup.Focus();
                    row.Cells[4].Selected = true;
                    return;
                }
            }
        }

        private void grdBackup_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // In this grid RadioID is column 2, because ComputerName comes first.
            if(e.ColumnIndex==2)
            {
                e.Value = GetRadioTitle(Convert.ToInt32(e.Value));
            }
        }

        /// <summary>
        /// This is a linear search of the static cache; it returns an empty string when no radio
        /// matches.
        /// </summary>
        private string GetRadioTitle(int radioID)
        {
            foreach (var radio in radios)
                if (radio.ID == radioID) return radio.Title;
            return string.Empty;
        }

        private void GetChangesToRadioList(out System.Collections.Generic.IList<Radio> deleteList, out System.Collections.Generic.IList<Radio> updateList, out System.Collections.Generic.IList<Radio> newList)
        {
            // While the radio tab was never opened, the DataSource is not a list. All three
            // outputs are then the same empty list, so Show makes no radio calls.
            var newRadioList = radioBindingSource.DataSource as System.Collections.Generic.IList<Radio>;
            if (newRadioList == null)
            {
                newList = updateList = deleteList = new System.Collections.Generic.List<Radio>();
                return;
            }

            // A separate server fetch, so the comparison is against the server's current list, not
            // against the static cache.
            var oldRadioList = ServiceLocator.Locator.RadiosService.GetAllRadios();
            deleteList = (from v in oldRadioList
                                where !newRadioList.Any(i => i.ID == v.ID)
                                select v).ToList();
            // An existing ID counts as updated when its grid title differs from the trimmed server
            // title. For example, a server title "News " with the grid title "News" is not an
            // update.
            updateList = (from v in newRadioList
                          where oldRadioList.Any(i => v.ID == i.ID && v.Title != i.Title.Trim())
                          select v).ToList();
            newList = (from v in newRadioList
                          where !oldRadioList.Any(i => i.ID == v.ID)
                          select v).ToList();
        }

        private void BindRadioBackupSettingsIfNotYet()
        {
            // A server result with zero rows leaves Count at 0, so the fetch is repeated on the
            // next visit to the tab.
            if (radioBackupConfigBindingSource.Count != 0)
                return;
            radioBackupConfigBindingSource.DataSource =
                ServiceLocator.Locator.BackupService.GetRadioSettings(WitnessPresentorUI.LoggedOnUser.UserID);
        }

        private void kryptonNavigator1_Selecting(object sender, KryptonPageCancelEventArgs e)
        {

            try
            {
                switch (e.Index)
                {
                    case 1:
                        {
                            BindRadioBackupSettingsIfNotYet();

                        }
                        break;
                    // The network-access tab lists every UNC DirectoryPath used by the backup
                    // folders and by the MP3 and WAV export destinations, in that order. Paths are
                    // not merged, so one shared folder appears once for each field that uses it.
                    // Both config lists are read, which is why the backup list is bound first.
                    case 2:
                        {
                            BindRadioBackupSettingsIfNotYet();

                            dirPathBSource.DataSource = ((System.Collections.Generic.IList<RecorderBackupConfig>)(radioBackupConfigBindingSource.DataSource))
                                .Where(l => l.BackupFolderDirectoryPath != null && l.BackupFolderDirectoryPath.IsUNCPath)
                                .Select(l => l.BackupFolderDirectoryPath)
                                .Concat(
                                    ((System.Collections.Generic.IList<RadioAutoExportConfig>)(autoExportBindingSource.DataSource))
                                        .Where(l2 =>
                                            l2.DestinationMP3DirectoryPath != null &&
                                            l2.DestinationMP3DirectoryPath.IsUNCPath)
                                        .Select(l2 => l2.DestinationMP3DirectoryPath))
                                .Concat(
                                    ((System.Collections.Generic.IList<RadioAutoExportConfig>)(autoExportBindingSource.DataSource))
                                        .Where(l3 =>
                                            l3.DestinationWAVDirectoryPath != null &&
                                            l3.DestinationWAVDirectoryPath.IsUNCPath)
                                        .Select(l3 => l3.DestinationWAVDirectoryPath)).ToList();
                        }
                        break;
                    case 3:
                        {
                            if (radioBindingSource.Count == 0)
                            {
                                radioBindingSource.DataSource = ServiceLocator.Locator.RadiosService.GetAllRadios();
                            }
                        }
                        break;
                }

            }
            catch (Galrovel.Common.Remoting.ServiceCallCancelledException)
            {
                // Cancelling keeps the previous page selected when a service call is aborted.
                e.Cancel = true;
            }
        }

        private void kryptonNavigator1_Deselecting(object sender, KryptonPageCancelEventArgs e)
        {
            // Commits the cell being edited when leaving tab 0 or 1. This pushes the value into
            // the bound config object before another tab, such as the network-access list, reads
            // it.
            switch (e.Index)
            {
                case 0:
                    grdAutoExport.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    break;
                case 1:
                    grdBackup.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    break;
            }
        }

        private void dataGridView2_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == passwordDataGridViewTextBoxColumn.Index)
            {
                // The password cell never shows the stored value; it always shows a bracketed
                // localized "change password" label.
                e.Value = "[" + global::MultiLang.ml.ml_string(282, "تغيير رمز") + "]";
            }
        }
    }
}
