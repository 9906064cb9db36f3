// Stand-in for the third-party MyDataGridViewControls library, which no package registry serves:
// only its Separator control, which CustomDialogs' message box uses.
using System.Drawing;
using System.Windows.Forms;

namespace MyDataGridViewControls
{
    /// <summary>
    /// A thin etched horizontal line across the control's width.
    /// </summary>
    public class Separator : Control
    {
        public Separator()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.Selectable, false);
            SetStyle(ControlStyles.ResizeRedraw, true);
            TabStop = false;
            Height = 2;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int y = Height / 2 - 1;
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, y, Width, y);
            e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, y + 1, Width, y + 1);
        }
    }
}
