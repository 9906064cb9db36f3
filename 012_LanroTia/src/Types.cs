using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanroTia
{
    /// <summary>
    /// A mark on a bar: the Start and End of a marked part, or a Minor or Major ruler tick.
    /// </summary>
    public enum MarkType
    {
        Start,
        End,
        Minor,
        Major
    }

    /// <summary>How finely a TimeViewer shows its duration.</summary>
    public enum TimeFormats
    {
        Second,
        Millisecond
    }

    /// <summary>How a TimeViewer brings its duration to the shown unit.</summary>
    public enum RoundingMode
    {
        Truncate,
        Round
    }

    /// <summary>A progress bar filled smoothly or in blocks; Block is the other name of Blocked.</summary>
    public enum ProgressStyle
    {
        Smooth,
        Blocked,
        Block = Blocked
    }

    public enum LedStatus
    {
        Off,
        Green,
        Red
    }

    public class ValueChangeRequestedEventArgs : EventArgs
    {
        public ValueChangeRequestedEventArgs(uint requestedValue)
        {
            RequestedValue = requestedValue;
        }

        public uint RequestedValue { get; private set; }
    }

    public class PreviewRequestedEventArgs : EventArgs
    {
        public PreviewRequestedEventArgs(string mediaPath)
        {
            MediaPath = mediaPath;
        }

        public string MediaPath { get; private set; }
    }

    /// <summary>
    /// Something whose media can be heard in a preview player: it asks for the preview and is told when it is let go.
    /// </summary>
    public interface IPreviewable
    {
        event EventHandler<PreviewRequestedEventArgs> PreviewRequested;
        event EventHandler DetachedFromPreview;
        void DetachFromPreview();
        string GetMediaURI();
        bool IsActiveInPreview { get; }
    }

    /// <summary>
    /// A control that shows an icon in its middle.
    /// </summary>
    public class IconUI : UserControl
    {
        private Image icon;

        public IconUI()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public Image Icon
        {
            get { return icon; }
            set
            {
                icon = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (icon != null)
                e.Graphics.DrawImage(icon, (Width - icon.Width) / 2, (Height - icon.Height) / 2, icon.Width, icon.Height);
        }
    }

    /// <summary>
    /// A picture box that shows one of its Images, with its tool tip; a click moves on to the next image.
    /// </summary>
    public class TogglePicturebox : PictureBox
    {
        private readonly ToolTip toolTip = new ToolTip();
        private readonly System.Collections.Generic.List<Image> images = new System.Collections.Generic.List<Image>();
        private int selectedIndex = -1;

        public TogglePicturebox()
        {
            AllowUserClick = true;
        }

        public event EventHandler SelectedIndexChanged;

        public bool AllowUserClick { get; set; }

        public string[] ToolTips { get; set; }

        public System.Collections.Generic.List<Image> Images
        {
            get { return images; }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value < -1 || value >= images.Count)
                    throw new ArgumentOutOfRangeException("value");
                Image = value == -1 ? null : images[value];
                toolTip.SetToolTip(this, ToolTips != null && value >= 0 && value < ToolTips.Length ? ToolTips[value] : null);
                if (selectedIndex == value)
                    return;
                selectedIndex = value;
                if (SelectedIndexChanged != null)
                    SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (AllowUserClick && images.Count > 0)
                SelectedIndex = (selectedIndex + 1) % images.Count;
        }
    }
}
