/*
 * A text cell that edits through DataGridViewPathCellEditor instead of the default text box, and
 * fills that editor with the cell's current value as a string.
 */
using System;
using System.Windows.Forms;

namespace Witness.WitnessPresenter
{
    public class DataGridViewPathCell : DataGridViewTextBoxCell
    {
        public override Type EditType
        {
            get
            {
                return typeof(DataGridViewPathCellEditor);
            }
        }
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            DataGridViewPathCellEditor ctl = DataGridView.EditingControl as DataGridViewPathCellEditor;
            // The as-cast result is used directly, which relies on EditType naming this editor; a
            // null Value is shown as an empty string.
            ctl.EditingControlFormattedValue = this.Value == null ? string.Empty : this.Value.ToString();
        }
    }
}
