/*
 * Compares two ListView rows by the text of one subitem, treated as text, decimal or DateTime, and
 * flips the direction when the same column is sorted twice in a row.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using Zallavia.Utility;
using Zallavia.Utility.Windows.Forms;

namespace Zallavia.Utility.Windows.Forms
{
    public class ListViewItemSorter : IComparer
    {
        private Type type;
        private int column;
        private bool desc;
        public ListViewItemSorter(int column, ListViewItemSorter ps, Type type)
        {
            if (!Register.Registered) { Application.Exit(); throw new Exception("License!"); }
            this.type = type;
            this.column = column;
            // Descending only when the previous sorter used this column ascending; clicking column
            // 2 three times gives ascending, then descending, then ascending.
            if (ps != null)
                desc = ps.Column == column && !ps.Desc;
        }
        public int Compare(object x, object y)
        {
            string xt = ((ListViewItem)x).SubItems[column].Text;
            string yt = ((ListViewItem)y).SubItems[column].Text;
            // Swapping the texts reverses every result, so empty cells move to the end in
            // descending order.
            if (desc)
            {
                xt = ((ListViewItem)y).SubItems[column].Text;
                yt = ((ListViewItem)x).SubItems[column].Text;
            }

            // An empty cell sorts before everything, and two empty cells compare as equal.
            if (xt == "") return yt == "" ? 0 : -1;
            if (yt == "") return 1;

            // Parsing uses the current culture, and text that does not parse throws from the
            // comparison.
            if (type == typeof(decimal))
                return decimal.Parse(xt).CompareTo(decimal.Parse(yt));
            if (type == typeof(DateTime))
                return DateTime.Parse(xt).CompareTo(DateTime.Parse(yt));

            return string.Compare(xt, yt);
        }
        public int Column { get { return column; } }
        public bool Desc { get { return desc; } }
    }
}
