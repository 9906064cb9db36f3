using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;

namespace Radio_ERP.VER_3_0
{
    public class MyComboColumn : DataGridTextBoxColumn
    {
        private ComboBox cb = null;

        //The source of the combobox (usually a datatable)
        private object cbSource;

        //What to show in the combo
        private string cbMember;

        //The column the combo is Shownvalue
        private string cbValue;

        //A variable so we know whether the combo has been added to the grid or not
        private bool bCbAdded = false;

        //The current cell's background colour
        private Brush cellBackBrush;

        //The current cell's foreground colour
        private Brush cellForeBrush;

        private int iRowNumber;
        private CurrencyManager CurMgr;

        public MyComboColumn(object objSource, string strMember, string strValue, bool bUseDropDownList)
        {

            // Store the member parameters as variables 
            cbSource = objSource;
            cbMember = strMember;
            cbValue = strValue;

            //Build and customise the combo object we'll be editing in the cells
            cb = new ComboBox();
            cb.DataSource = cbSource;
            cb.DisplayMember = cbMember;
            cb.ValueMember = cbValue;



            if (bUseDropDownList)
            {
                cb.DropDownStyle = ComboBoxStyle.DropDownList;
                // With a drop-down list only listed values can be picked, and the column's own
                // text box is made read-only so typing cannot bypass the list.
                ReadOnly = true;
            }
            else
            {
                // In the editable style every key press is swallowed, so the text still cannot be
                // typed and only list choices are taken.
                cb.KeyPress += new KeyPressEventHandler(Key_Pressed);
            }
            
            cb.Leave += new EventHandler(this.cboColumn_Leave);
            cb.Visible = false;
        }
        private void Key_Pressed(object s, KeyPressEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// The single combo is reused for every cell; the row and currency manager saved here are
        /// the ones the Leave handler writes into, so they must be set before focus moves.
        /// </summary>
        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {

            // Add the control to the DataGrid if it hasn't been done already 
            if (!bCbAdded)
            {
                // The flag makes the combo join the grid's controls only once, on the first edit,
                // because the table style is not known in the constructor.
                bCbAdded = true;
                this.DataGridTableStyle.DataGrid.Controls.Add(cb);
            }

            // Store the row and the source for use in events 
            iRowNumber = rowNum;
            CurMgr = source;

            // Set the current font to the same as the grid 
            cb.Font = this.TextBox.Font;

            // Get the current value of the cell we are editing ... 
            object objValue = this.GetColumnValueAtRow(source, rowNum);

            // Set the position and size of the combobox 
            cb.Bounds = bounds;

            // bound all at once
            cb.BeginUpdate();
            // Make the combobox visible and draw it above the datagrid 
            cb.Visible = true;

            // set ths index, i.e. default value
            if (objValue.GetType() != typeof(System.DBNull))
                cb.SelectedValue = objValue;

            cb.EndUpdate();
            // Select and show it! 
            cb.Focus();

        }

        public void cboColumn_Leave(object sender, EventArgs e)
        {
            // SelectedValue is null when nothing in the list is chosen; that is written back as
            // DBNull so the cell empties instead of keeping a null reference.
            object value = cb.SelectedValue;
            if (value == null)
                value = DBNull.Value;
            // When we leave the combo box set the data in the datagrid 
            this.SetColumnValueAtRow(CurMgr, iRowNumber, value);
            // Hide the combo 
            cb.Visible = false;
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            //Intercept the painting of the cell so we can grab the 
            //required string values to display

            //Find the Shownvalue from the datatable that the combo is bound to 
            string strCboText = "";

            //Find our current selected value in the combo
            object objValue = this.GetColumnValueAtRow(source, rowNum);

            //Search the datatable for that row so we can get the Shownvalue 
            DataRow[] arrRows;

            // Check for the presence of DBNull
            Type t = objValue.GetType();
            if (t != typeof(System.DBNull))
            {
                // The filter is built as "column=value"; text values are quoted, other values use
                // their ToString; a row with no match paints an empty cell.
                string strFilterValue = objValue is string ? "'" + ((string)objValue).Replace("'", "''") + "'" : objValue.ToString();
                arrRows = ((DataTable)cbSource).Select(cbValue + "=" + strFilterValue);
            }
            else
            {
                // A DBNull cell has no row in the source, so it paints a blank.
                arrRows = new DataRow[0];
            }


            // Get the 'shown value'
            if (arrRows.Length > 0)
                strCboText = arrRows[0][this.cbMember].ToString();

            //Get a rectangle that defines where our text will be alive
            Rectangle rect = bounds;

            //Repaint the background - first with the grid's colour,
            //then with the cell's colour if that is defined
            if (cellBackBrush == null)
            {
                g.FillRectangle(backBrush, rect);
            }
            else
            {
                g.FillRectangle(cellBackBrush, rect);
            }
            // Shifts the text down two pixels inside the cell after the full rectangle has been
            // filled.
            rect.Y += 2;

            //And similar code for the foreground colour
            if (cellForeBrush == null)
            {
                g.DrawString(strCboText, this.TextBox.Font, foreBrush, rect);
            }
            else
            {
                g.DrawString(strCboText, this.TextBox.Font, cellForeBrush, rect);
            }

        }
        public Color backgroundColour
        {
            set
            {
                // Transparent clears the cell colour so painting falls back to the brush the grid
                // passes in.
                if (value == Color.Transparent)
                    cellBackBrush = null;
                else
                    cellBackBrush = new SolidBrush(value);
            }
        }
        public Color foregroundColour
        {
            set
            {
                if (value == Color.Transparent)
                    cellForeBrush = null;
                else
                    cellForeBrush = new SolidBrush(value);
            }
        }
    }
}
