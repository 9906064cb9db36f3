using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Galrovel.Common
{
    /// <summary>
    /// A grid over a data source whose new row takes what the user types, also under Mono. Mono's grid,
    /// entering its new row, removes it while it is current and adds the source's new item twice; leaving a
    /// row, it commits it while it enters the next one, where a sorted source that moves the row makes it
    /// rebuild its rows under the cell being entered; and a view that reports the committed new row as added
    /// once more is shown twice. Here the source's new item is added once, above the new row, and becomes
    /// current; a row is committed before the next is entered, and dropped where it is the new item and
    /// nothing was typed into it (as also when the grid is left). A removed last row leaves the current on the
    /// row above, not in the new row.
    /// </summary>
    public class BoundDataGridView : DataGridView
    {
        private CurrencyManager rows;
        private IBindingList list;
        private object added;
        private bool addedChanged;
        private bool adding;

        protected override void OnDataSourceChanged(EventArgs e)
        {
            Bind();
            base.OnDataSourceChanged(e);
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            Bind();
            base.OnBindingContextChanged(e);
        }

        /// <summary>Follows the source's changes after the grid has (it hears them through the binding).</summary>
        private void Bind()
        {
            if (list != null)
                list.ListChanged -= list_ListChanged;
            rows = DataSource == null || BindingContext == null ? null : (CurrencyManager)BindingContext[DataSource, DataMember];
            list = rows == null ? null : rows.List as IBindingList;
            if (list != null)
                list.ListChanged += list_ListChanged;
        }

        /// <summary>The rows that show the source's items (while the grid follows a change, one more or less).</summary>
        private int BoundRows
        {
            get { return Rows.Count - (NewRowIndex < 0 ? 0 : 1); }
        }

        /// <summary>Whether the current item is the new item the grid added, with nothing typed into it.</summary>
        private bool AddedUntouched
        {
            get { return rows.Position >= 0 && rows.Current == added && !addedChanged; }
        }

        protected override void OnUserAddedRow(DataGridViewRowEventArgs e)
        {
            if (rows == null)
            {
                base.OnUserAddedRow(e);
                return;
            }
            adding = true;
            rows.AddNew();
            adding = false;
            added = rows.Current;
            addedChanged = false;
        }

        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && Rows.SharedRow(e.RowIndex).DataBoundItem == added)
                addedChanged = true;
            base.OnCellValueChanged(e);
        }

        protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
        {
            if (rows != null && !adding && CurrentCell != null && !CurrentRow.IsNewRow && rowIndex >= 0 && rowIndex != CurrentCell.RowIndex && BoundRows == rows.Count)
            {
                object entered = Rows.SharedRow(rowIndex).DataBoundItem;
                if (!EndEdit())
                    return false;
                LeaveRow(AddedUntouched);
                rowIndex = entered == null ? NewRowIndex : Rows.Cast<DataGridViewRow>().First(r => r.DataBoundItem == entered).Index;
            }
            else if (rows != null && CurrentCell != null && rowIndex >= 0 && rowIndex == NewRowIndex && BoundRows > rows.Count)
            {
                // The grid moves a removed last row's current cell into the new row, which would add an item: it
                // goes on from the row above instead (false, so that the grid doesn't select the new row).
                base.SetCurrentCellAddressCore(columnIndex, CurrentCell.RowIndex - 1, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
                return false;
            }
            return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            if (rows != null && CurrentCell != null && AddedUntouched)
                LeaveRow(true);
        }

        /// <summary>No cell is current while the current item is committed, or dropped.</summary>
        private void LeaveRow(bool drop)
        {
            CurrentCell = null;
            if (drop)
                rows.CancelCurrentEdit();
            else
                rows.EndCurrentEdit();
        }

        /// <summary>
        /// A committed new row that the source reports as added once more is shown once; after a removal the
        /// current cell is selected.
        /// </summary>
        private void list_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded && BoundRows > rows.Count)
            {
                CurrentCell = null;
                rows.Refresh();
            }
            else if (e.ListChangedType == ListChangedType.ItemDeleted && CurrentCell != null && SelectedCells.Count == 0)
                CurrentCell.Selected = true;
        }
    }
}
