/*
 * Provides the control a DataGridView hosts while a path cell is being edited: a text box plus an
 * ellipsis button that opens a folder browser. The grid hands it the owning grid and row through
 * the interface properties, moves the cell text in and out through the formatted-value members,
 * and asks key by key whether the text box or the grid should act on navigation keys. Any change
 * to the text, typed or picked in the dialog, sets the changed flag and marks the grid's current
 * cell dirty, so EditingControlDataGridView must be assigned before the text is changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace Witness.WitnessPresenter
{
    public class DataGridViewPathCellEditor : UserControl, IDataGridViewEditingControl
    {
        #region dispose
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion

        #region InitializeComponent

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataGridViewPathCellEditor));
            this.btnEllipse = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.txtPath = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.SuspendLayout();
            // 
            // btnEllipse
            // 
            resources.ApplyResources(this.btnEllipse, "btnEllipse");
            this.btnEllipse.Name = "btnEllipse";
            this.btnEllipse.StateCommon.Content.LongText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnEllipse.StateCommon.Content.Padding = new System.Windows.Forms.Padding(0);
            this.btnEllipse.StateCommon.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEllipse.Values.Text = resources.GetString("btnEllipse.Values.Text");
            this.btnEllipse.Click += new System.EventHandler(this.btnEllipse_Click);
            // 
            // txtPath
            // 
            this.txtPath.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.txtPath, "txtPath");
            this.txtPath.Name = "txtPath";
            this.txtPath.StateCommon.Border.Draw = ComponentFactory.Krypton.Toolkit.InheritBool.False;
            this.txtPath.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.txtPath.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPath.StateCommon.Content.Padding = new System.Windows.Forms.Padding(0);
            this.txtPath.TextChanged += new System.EventHandler(this.txtPath_TextChanged);
            // 
            // DataGridViewPathCellEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.btnEllipse);
            this.Name = "DataGridViewPathCellEditor";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnEllipse;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtPath;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        /// <summary>
        /// Stays null until the grid assigns EditingControlDataGridView; txtPath_TextChanged
        /// dereferences it on every text change.
        /// </summary>
        private System.Windows.Forms.DataGridView grid;
        private int row;
        /// <summary>
        /// Set to true by every text change; only the EditingControlValueChanged setter clears it.
        /// </summary>
        private bool valueChanged;

        #region ctor
        public DataGridViewPathCellEditor()
        {
            InitializeComponent();
        }
        #endregion

        #region interface strings

        #region ApplyCellStyleToEditingControl
        /// <summary>
        /// The cell style is ignored, so font and colours come from InitializeComponent rather than
        /// from the column.
        /// </summary>
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
        }
        #endregion

        #region EditingControlDataGridView
        public DataGridView EditingControlDataGridView
        {
            get
            {
                return this.grid;
            }
            set
            {
                this.grid = value;
            }
        }
        #endregion

        #region EditingControlFormattedValue
        public object EditingControlFormattedValue
        {
            get
            {
                return txtPath.Text;
            }
            set
            {
                // Writing the text can raise txtPath_TextChanged, which flags the value as changed
                // and marks the cell dirty.
                this.txtPath.Text = value.ToString();
            }
        }
        #endregion

        #region EditingControlRowIndex
        public int EditingControlRowIndex
        {
            get
            {
                return this.row;
            }
            set
            {
                this.row = value;
            }
        }
        #endregion

        #region EditingControlValueChanged
        public bool EditingControlValueChanged
        {
            get
            {
                return this.valueChanged;
            }
            set
            {
                this.valueChanged = value;
            }
        }
        #endregion

        #region   EditingControlWantsInputKey
        /// <summary>
        /// Returning true keeps the key in the text box. Each case claims its key only while the
        /// caret can still move or edit inside the text, and otherwise falls to default, which lets
        /// the grid take any key it wants.
        /// </summary>
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            switch (keyData & Keys.KeyCode)
            {
                // Page Up and Page Down stay in the editor once the text has been changed.
                case Keys.Prior:
                case Keys.Next:
                    if (this.valueChanged == true)
                        return true;
                    goto default;

                // Home and End stay in the box unless the whole text is selected; for "C:\a" with
                // all 4 characters selected, the key goes to default.
                case Keys.End:
                case Keys.Home:
                    if (this.txtPath.SelectionLength != this.txtPath.Text.Length)
                        return true;
                    goto default;

                // Left is passed on only when there is no selection and the caret is at the
                // leading edge: index 0 for left-to-right text, or the text end for right-to-left
                // text.
                case Keys.Left:
                    if (this.txtPath.RightToLeft == RightToLeft.No && (this.txtPath.SelectionLength != 0 || this.txtPath.SelectionStart != 0) || this.txtPath.RightToLeft == RightToLeft.Yes && (this.txtPath.SelectionLength != 0 || this.txtPath.SelectionStart != this.txtPath.Text.Length))
                        return true;
                    goto default;

                // Up stays in the box only if the text has a line break and the selection ends at
                // or past the first one.
                case Keys.Up:
                    if (this.txtPath.Text.IndexOf("\r\n") >= 0 && this.txtPath.SelectionStart + this.txtPath.SelectionLength >= this.txtPath.Text.IndexOf("\r\n"))
                        return true;
                    goto default;

                case Keys.Right:
                    if (this.txtPath.RightToLeft == RightToLeft.No && (this.txtPath.SelectionLength != 0 || this.txtPath.SelectionStart != this.txtPath.Text.Length) || this.txtPath.RightToLeft == RightToLeft.Yes && (this.txtPath.SelectionLength != 0 || this.txtPath.SelectionStart != 0))
                        return true;
                    goto default;

                // Down stays in the box while a line break follows the end of the selection.
                case Keys.Down:
                    int start = this.txtPath.SelectionStart + this.txtPath.SelectionLength;
                    if (this.txtPath.Text.IndexOf("\r\n", start) != -1)
                        return true;
                    goto default;

                // Delete stays in the box while text is selected or a character follows the caret.
                case Keys.Delete:
                    if (this.txtPath.SelectionLength > 0 || this.txtPath.SelectionStart < this.txtPath.Text.Length)
                        return true;
                    goto default;

                // Only Shift+Enter without Ctrl or Alt counts, and only when the box is multiline
                // and accepts returns.
                case Keys.Return:
                    if ((keyData & (Keys.Shift | Keys.Control | Keys.Alt)) == Keys.Shift && this.txtPath.Multiline && this.txtPath.AcceptsReturn)
                        return true;
                    goto default;

                default:
                    return !dataGridViewWantsInputKey;
            }
        }
        #endregion

        #region EditingPanelCursor
        public Cursor EditingPanelCursor
        {
            get
            {
                return this.Cursor;
            }
        }
        #endregion

        #region GetEditingControlFormattedValue
        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return txtPath.Text;
        }
        #endregion

        #region PrepareEditingControlForEdit
        public void PrepareEditingControlForEdit( bool selectAll )
        {
            // The selectAll argument is ignored; the whole text is always selected.
            this.txtPath.Focus();
            this.txtPath.SelectAll();
        }
        #endregion

        #region  RepositionEditingControlOnValueChange
        public bool RepositionEditingControlOnValueChange
        {
            get
            {
                // False tells the grid not to move the editor when the value changes.
                return false;
            }
        }
        #endregion

        #endregion

        #region events
        private void btnEllipse_Click( object sender, EventArgs e )
        {
            // On Cancel the text is left alone; for any other result the chosen folder replaces
            // the text and goes through txtPath_TextChanged.
            if (this.folderBrowserDialog1.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }
            this.txtPath.Text = this.folderBrowserDialog1.SelectedPath;
        }

        private void txtPath_TextChanged( object sender, EventArgs e )
        {
            this.valueChanged = true;
            // Tells the grid the current cell holds an uncommitted edit, so the value is committed
            // when editing ends.
            this.EditingControlDataGridView.NotifyCurrentCellDirty( true );
        }
        #endregion
    }
}
