/*
 * A list view row that also carries a file's FileInfo and a format string.
 */
using System.Windows.Forms;
using System.IO;

namespace Radio_ERP
{
    public class LocalFileListViewItem : ListViewItem
    {
        public FileInfo FileInfo;
        public string Format;
        /// <summary>
        /// FileInfo and Format stay null until the caller assigns them after construction.
        /// </summary>
        public LocalFileListViewItem(string[] items, int imageIndex) : base(items, imageIndex)
        {
            
        }
    }
}
