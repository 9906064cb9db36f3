/*
 * Lists every program sorted by title, with a Suspended checkbox that can be edited, and writes
 * the Program table back when Save is clicked. Rows cannot be added or deleted, and the title
 * column is read-only. The Suspended column is therefore the only thing this form changes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Zallavia.Utility.Windows.Forms;

namespace Microsoft.Module.Forms
{
    /// <summary>The programs and whether each is suspended; a change is written on Save.</summary>
    public class SuspendProgramsForm : BaseForm
    {
        private DataGridView grdPrograms;
        private Button btnSave;

        public SuspendProgramsForm(XmlDocument xml)
        {
            // The grid is bound to a DataView over the shared Program table, so checking a box
            // changes the table's row itself.
            grdPrograms = new DataGridView { Name = "grdPrograms", Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                DataSource = new DataView(DataModule.the.@global.Program) { Sort = "Title" } };
            grdPrograms.Columns.Add(new DataGridViewTextBoxColumn { Name = "Title", DataPropertyName = "Title", HeaderText = "Program", ReadOnly = true, Width = 300 });
            grdPrograms.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Suspended", DataPropertyName = "Suspended", HeaderText = "Suspended" });
            btnSave = new Button { Name = "btnSave", Text = "Save", Dock = DockStyle.Bottom };
            // The grid is handed to EndEdit before Save; a checkbox cell otherwise keeps its new
            // value in the grid until it loses focus, and the value would be missed by the write.
            btnSave.Click += delegate { DataModule.EndEdit(grdPrograms); DataModule.Save(DataModule.the.@global.Program); };
            Controls.AddRange(new Control[] { grdPrograms, btnSave });
            Name = "SuspendProgramsForm";
            Text = "Suspended programs";
            // InitSettings gets the form's XML after all controls exist.
            InitSettings(xml);
        }
    }
}
