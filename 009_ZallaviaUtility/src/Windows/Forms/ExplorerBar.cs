using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zallavia.Utility.Windows.Forms
{
    /// <summary>
    /// A side bar that stacks its panes from the top, in the order they were added.
    /// </summary>
    public class ExplorerBar : UserControl
    {
        public ExplorerBar()
        {
            AutoScroll = true;
            Padding = new Padding(8);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            e.Control.Dock = DockStyle.Top;
            e.Control.SendToBack();
            base.OnControlAdded(e);
        }
    }

    /// <summary>
    /// A titled pane of an ExplorerBar; clicking the title opens or collapses the Panel it holds.
    /// </summary>
    public class ExplorerPane : Control
    {
        private const int CaptionHeight = 25;
        private Panel panel;
        private bool open = true;
        private int openHeight;

        public ExplorerPane()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            Padding = new Padding(0, CaptionHeight, 0, 8);
        }

        public ImageList ImageList { get; set; }

        public Panel Panel
        {
            get { return panel; }
            set
            {
                if (panel != null)
                    Controls.Remove(panel);
                panel = value;
                if (panel == null)
                    return;
                panel.Dock = DockStyle.Fill;
                panel.Visible = open;
                Controls.Add(panel);
            }
        }

        /// <summary>
        /// Open shows the Panel under the title; closed leaves only the title.
        /// </summary>
        public bool Open
        {
            get { return open; }
            set
            {
                if (open == value)
                    return;
                open = value;
                if (panel != null)
                    panel.Visible = open;
                if (open)
                    Height = openHeight;
                else
                {
                    openHeight = Height;
                    Height = CaptionHeight;
                }
            }
        }

        /// <summary>
        /// The Panel lies below the title and fills the rest, whatever its own layout says.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (panel != null)
                panel.SetBounds(0, CaptionHeight, Width, Math.Max(0, Height - CaptionHeight - Padding.Bottom));
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Y < CaptionHeight)
                Open = !Open;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle caption = new Rectangle(0, 0, Width - 1, CaptionHeight - 1);
            using (Brush brush = new SolidBrush(Color.FromArgb(240, 243, 255)))
                e.Graphics.FillRectangle(brush, caption);
            TextRenderer.DrawText(e.Graphics, (open ? "\u25B2 " : "\u25BC ") + Text, Font, caption, Color.FromArgb(33, 93, 198),
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | (RightToLeft == RightToLeft.Yes ? TextFormatFlags.RightToLeft | TextFormatFlags.Right : 0));
        }
    }

    /// <summary>
    /// A flat button of an ExplorerBar: its Caption beside an image of the ImageList.
    /// </summary>
    public class ExplorerBarButton : Control
    {
        public ExplorerBarButton()
        {
            Cursor = Cursors.Hand;
            ImageIndex = -1;
        }

        public string Caption
        {
            get { return Text; }
            set { Text = value; Invalidate(); }
        }

        public int ImageIndex { get; set; }

        public ImageList ImageList { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            int left = 0;
            if (ImageList != null && ImageIndex >= 0 && ImageIndex < ImageList.Images.Count)
            {
                e.Graphics.DrawImage(ImageList.Images[ImageIndex], 0, (Height - ImageList.ImageSize.Height) / 2);
                left = ImageList.ImageSize.Width + 4;
            }
            TextRenderer.DrawText(e.Graphics, Caption, Font, new Rectangle(left, 0, Width - left, Height), ForeColor, TextFormatFlags.VerticalCenter);
        }
    }
}
