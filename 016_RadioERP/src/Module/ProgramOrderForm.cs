/*
 * Edits a program's title and producer in a modal dialog and saves them to the shared Program
 * table. The constructor fills the fields from the given row, or leaves them empty when the row is
 * null. The OK handler then writes the values into that row, or into a new row, and saves the
 * table. When the save fails, the row's changes are rolled back and the dialog stays open.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Module.Forms
{
    /// <summary>
    /// Orders a program from a producer: its title and producer. Given a program's row it edits
    /// that order; given null it places a new one.
    /// </summary>
    public class ProgramOrderForm : Form
    {
        /// <summary>
        /// The row being edited, or null when a new program is ordered; btnOK_Click uses it to
        /// choose between updating and adding.
        /// </summary>
        private readonly DataRow program;
        private TextBox txtTitle;
        private ComboBox cmbProducer;
        private Button btnOK;
        private Button btnCancel;

        public ProgramOrderForm(DataRow program)
        {
            this.program = program;
            // A null row starts with an empty title; otherwise the row's Title column must hold a
            // string, or the cast throws.
            txtTitle = new TextBox { Name = "txtTitle", Location = new Point(100, 12), Width = 220, Text = program == null ? "" : (string)program["Title"] };
            // Producers come from the Character table, sorted by Name; the combo box shows Name
            // and its SelectedValue is the row's Id, which becomes ProducerId.
            cmbProducer = new ComboBox { Name = "cmbProducer", Location = new Point(100, 42), Width = 220, DropDownStyle = ComboBoxStyle.DropDownList,
                DataSource = new DataView(DataModule.the.@global.Character) { Sort = "Name" }, DisplayMember = "Name", ValueMember = "Id" };
            // OK has no DialogResult, so Enter and clicks both run btnOK_Click, and the dialog
            // closes only when that handler sets DialogResult after a successful save.
            btnOK = new Button { Name = "btnOK", Text = "OK", Location = new Point(164, 76) };
            btnCancel = new Button { Name = "btnCancel", Text = "Cancel", Location = new Point(245, 76), DialogResult = DialogResult.Cancel };
            btnOK.Click += new EventHandler(btnOK_Click);
            Controls.AddRange(new Control[] {
                new Label { Text = "Title", Location = new Point(12, 15), AutoSize = true }, txtTitle,
                new Label { Text = "Producer", Location = new Point(12, 45), AutoSize = true }, cmbProducer, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(334, 111);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Program order";
            // The producer is chosen on Load, after the combo box's data binding is in place; set
            // in the constructor, the value would not select a row.
            Load += delegate { if (program != null) cmbProducer.SelectedValue = program["ProducerId"]; };
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // A title of only spaces counts as empty; either gap shows the message and keeps the
            // dialog open.
            if (txtTitle.Text.Trim() == "" || cmbProducer.SelectedValue == null)
            {
                DataModule.ShowMessage("A program order needs a title and a producer.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            DataTable programs = DataModule.the.@global.Program;
            // Editing changes the caller's own row; a new row is only added to the table after its
            // required columns are filled.
            DataRow row = program ?? programs.NewRow();
            row["Title"] = txtTitle.Text.Trim();
            row["ProducerId"] = cmbProducer.SelectedValue;
            if (program == null)
            {
                // A newly ordered program always starts as not suspended.
                row["Suspended"] = false;
                programs.Rows.Add(row);
            }
            if (DataModule.Save(programs))
            {
                DialogResult = DialogResult.OK;
                return;
            }
            // On a failed save the row's unaccepted changes are undone and the dialog stays open
            // for another try.
            row.RejectChanges();
        }
    }
}
