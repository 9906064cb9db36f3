/*
 * A text column whose cell template is a DataGridViewPathCell by default, so the column's cells
 * edit through the path editor.
 */
using System.Windows.Forms;

namespace Witness.WitnessPresenter
{
    public class DataGridViewPathColumn : System.Windows.Forms.DataGridViewTextBoxColumn
    {
        public override DataGridViewCell CellTemplate
        {
            get
            { return cell; }
            set
            { cell = (DataGridViewTextBoxCell)value; }
        }
        private DataGridViewTextBoxCell cell = new DataGridViewPathCell();
    }
}
