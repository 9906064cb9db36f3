/*
 * A list row for one work file: a title label plus link labels for edit, play, delete, send and
 * receive, laid out from resources. Pressing the mouse on the title and then moving it raises
 * ItemDrag with this whole control as the dragged item. Hover and drag-over change the title's
 * background colour, and leaving restores the parent's colour.
 */
namespace Radio_ERP
{
    using Microsoft.Module.Forms;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class WorkFileControl : UserControl
    {
        public File File;
        public LinkLabel lnkSendFile;
        public Label lblTitle;
        public LinkLabel lnkEdit;
        public LinkLabel lnkPlay;
        public LinkLabel lnkDelete;
        private ToolTip toolTip;
        private System.ComponentModel.IContainer components;
        public LinkLabel lnkReciveFile;
        private bool mouseIsDown;
        public bool Updated;
        private ItemDragEventHandler itemDragHandler;

        /// <summary>
        /// The accessors are Synchronized, so adding and removing handlers on this instance cannot
        /// interleave and drop a handler.
        /// </summary>
        public event ItemDragEventHandler ItemDrag
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.itemDragHandler = (ItemDragEventHandler) Delegate.Combine(this.itemDragHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.itemDragHandler = (ItemDragEventHandler) Delegate.Remove(this.itemDragHandler, value);
            }
        }

        public WorkFileControl()
        {
            this.InitializeComponent();
            this.lnkEdit.Enabled = true;
        }

        /// <summary>
        /// Lnk edit keeps its designer default here, because only the parameterless constructor
        /// forces Enabled to true.
        /// </summary>
        public WorkFileControl(string _title, Microsoft.Module.Forms.File _file)
        {
            this.InitializeComponent();
            this.lblTitle.Text = _title;
            this.File = _file;
        }

        private void lblTitle_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                // Parent is null when the control is not hosted, and the empty catch swallows that
                // failure so the colour stays unchanged.
                this.lblTitle.BackColor = this.Parent.BackColor;
            }
            catch
            {
            }
        }

        private void lblTitle_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only after a press on the title. The flag is cleared after every move,
            // so one press starts at most one drag.
            if (this.mouseIsDown && (this.itemDragHandler != null))
            {
                // The title's AllowDrop is off while the handler runs, so its own DragEnter
                // highlight cannot fire for a drag that starts from it.
                bool allowDrop = ((Control) sender).AllowDrop;
                ((Control) sender).AllowDrop = false;
                // The sender is this control, not the label, so receivers get the WorkFileControl
                // and its File.
                this.itemDragHandler((object) this, new ItemDragEventArgs(e.Button, this));
                ((Control) sender).AllowDrop = allowDrop;
            }
            this.mouseIsDown = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && ((this.components != null)))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void lblTitle_DragEnter(object sender, DragEventArgs e)
        {
            this.lblTitle.BackColor = Color.PaleVioletRed;
        }

        private void lblTitle_MouseEnter(object sender, EventArgs e)
        {
            // This light blue marks hover; an incoming drag paints pale violet red instead.
            this.lblTitle.BackColor = Color.FromArgb(214, 223, 247);
        }

        private void lblTitle_MouseUp(object sender, MouseEventArgs e)
        {
            this.mouseIsDown = false;
        }

        private void lblTitle_MouseDown(object sender, MouseEventArgs e)
        {
            this.mouseIsDown = true;
        }

        private void InitializeComponent()
        {
           this.components = new System.ComponentModel.Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(WorkFileControl));
            this.lnkEdit = new LinkLabel();
            this.lnkPlay = new LinkLabel();
            this.lnkSendFile = new LinkLabel();
            this.lblTitle = new Label();
            this.lnkDelete = new LinkLabel();
            this.toolTip = new ToolTip(this.components);
            this.lnkReciveFile = new LinkLabel();
            this.SuspendLayout();
            this.lnkEdit.Cursor = Cursors.Hand;
            manager.ApplyResources(this.lnkEdit, "lnkEdit");
            this.lnkEdit.LinkBehavior = LinkBehavior.HoverUnderline;
            this.lnkEdit.Name = "lnkEdit";
            this.toolTip.SetToolTip(this.lnkEdit, manager.GetString("lnkEdit.ToolTip"));
            this.lnkPlay.Cursor = Cursors.Hand;
            manager.ApplyResources(this.lnkPlay, "lnkPlay");
            this.lnkPlay.LinkBehavior = LinkBehavior.HoverUnderline;
            this.lnkPlay.LinkColor = Color.FromArgb(0, 0, 0xff);
            this.lnkPlay.Name = "lnkPlay";
            this.toolTip.SetToolTip(this.lnkPlay, manager.GetString("lnkPlay.ToolTip"));
            manager.ApplyResources(this.lnkSendFile, "lnkSendFile");
            this.lnkSendFile.LinkBehavior = LinkBehavior.HoverUnderline;
            this.lnkSendFile.LinkColor = Color.FromArgb(0, 0, 0xff);
            this.lnkSendFile.Name = "lnkSendFile";
            this.lnkSendFile.TabStop = true;
            this.lblTitle.AllowDrop = true;
            manager.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.MouseLeave += new EventHandler(this.lblTitle_MouseLeave);
            this.lblTitle.MouseMove += new MouseEventHandler(this.lblTitle_MouseMove);
            this.lblTitle.MouseDown += new MouseEventHandler(this.lblTitle_MouseDown);
            this.lblTitle.DragLeave += new EventHandler(this.lblTitle_DragLeave);
            this.lblTitle.MouseUp += new MouseEventHandler(this.lblTitle_MouseUp);
            this.lblTitle.DragEnter += new DragEventHandler(this.lblTitle_DragEnter);
            this.lblTitle.MouseEnter += new EventHandler(this.lblTitle_MouseEnter);
            this.lnkDelete.Cursor = Cursors.Hand;
            manager.ApplyResources(this.lnkDelete, "lnkDelete");
            this.lnkDelete.LinkBehavior = LinkBehavior.HoverUnderline;
            this.lnkDelete.LinkColor = Color.FromArgb(0xc0, 0, 0);
            this.lnkDelete.Name = "lnkDelete";
            this.toolTip.SetToolTip(this.lnkDelete, manager.GetString("lnkDelete.ToolTip"));
            this.lnkReciveFile.BackColor = Color.WhiteSmoke;
            manager.ApplyResources(this.lnkReciveFile, "lnkReciveFile");
            this.lnkReciveFile.LinkBehavior = LinkBehavior.HoverUnderline;
            this.lnkReciveFile.LinkColor = Color.FromArgb(0, 0, 0xff);
            this.lnkReciveFile.Name = "lnkReciveFile";
            this.lnkReciveFile.TabStop = true;
            this.BackColor = Color.WhiteSmoke;
            this.Controls.Add(this.lnkDelete);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lnkEdit);
            this.Controls.Add(this.lnkPlay);
            this.Controls.Add(this.lnkReciveFile);
            this.Controls.Add(this.lnkSendFile);
            manager.ApplyResources(this, "$this");
            this.Name = "WorkFileControl";
            this.ResumeLayout(false);
        }

        private void lblTitle_DragLeave(object sender, EventArgs e)
        {
            try
            {
                // This has the same null-Parent guard as MouseLeave.
                this.lblTitle.BackColor = this.Parent.BackColor;
            }
            catch
            {
            }
        }

        public string Title
        {
            get
            {
                return this.lblTitle.Text;
            }
            set
            {
                this.lblTitle.Text = value;
            }
        }
    }
}
