/*
 * Draws a horizontal bar over a uint range. The part up to Value is painted in the elapsed colour
 * and the rest in the remaining colour, and everything before the Start mark or after the End mark
 * is repainted in the out-of-mark colours, split again at Value. Bar gives the inner rectangle
 * left after the XOffset and YOffsetFactor margins, and XAt and ValueAt map between values and x
 * positions inside it. Every setter invalidates the control, so the next paint uses the new state.
 * A click, when allowed, turns its x position into a value and either sets Value or raises
 * ValueChangeRequested.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanroTia
{
    /// <summary>
    /// A bar of the played and the remaining part of a range, with a marked part (Start to End) whose outside is
    /// drawn in its own colours. A click on the bar either sets its value or asks for it (ValueChangeRequested).
    /// </summary>
    public class ColorProgressBar : Control
    {
        /// <summary>
        /// The End mark starts at uint.MaxValue, which XAt clamps to maxValue, and the Start mark
        /// starts at 0, which maps to the left edge while minValue is 0. By default, therefore, no
        /// part of the bar is out of mark.
        /// </summary>
        private uint minValue, maxValue = 100, value, markStart, markEnd = uint.MaxValue;
        private Color elapsedColor = Color.SteelBlue, remainingColor = Color.LightGray;
        private Color outOfMarkPlayedColor = Color.Gray, outOfMarkNotPlayedColor = Color.Gainsboro;
        private int borderWidth = 1, xOffset;
        private float yOffsetFactor;

        public ColorProgressBar()
        {
            // Double buffering keeps the layered fills of OnPaint from flickering, and
            // ResizeRedraw repaints when the size, and so Bar, changes.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
        }

        public event EventHandler<ValueChangeRequestedEventArgs> ValueChangeRequested;

        public uint MinValue { get { return minValue; } set { minValue = value; Invalidate(); } }
        public uint MaxValue { get { return maxValue; } set { maxValue = value; Invalidate(); } }

        public uint Value
        {
            get { return value; }
            set
            {
                // The value is clamped into [minValue, maxValue]; with the range 0 to 100, for
                // example, 250 becomes 100. Setting MinValue or MaxValue afterwards leaves the
                // stored value as it is, and XAt clamps it when drawing.
                this.value = Math.Max(minValue, Math.Min(maxValue, value));
                Invalidate();
            }
        }

        /// <summary>A click sets the value, or asks for it; without this a click does nothing.</summary>
        public bool AllowUserClick { get; set; }

        /// <summary>A click asks for the value through ValueChangeRequested instead of setting it.</summary>
        public bool UserClickGeneratesRequest { get; set; }

        public int BorderWidth { get { return borderWidth; } set { borderWidth = value; Invalidate(); } }

        /// <summary>Pixels left free at each end of the bar.</summary>
        public int XOffset { get { return xOffset; } set { xOffset = value; Invalidate(); } }

        /// <summary>The share of the height left free above and below the bar.</summary>
        public float YOffsetFactor { get { return yOffsetFactor; } set { yOffsetFactor = value; Invalidate(); } }

        public Color ElapsedColor { get { return elapsedColor; } set { elapsedColor = value; Invalidate(); } }
        public Color RemainingColor { get { return remainingColor; } set { remainingColor = value; Invalidate(); } }
        public Color OutOfMarkPlayedColor { get { return outOfMarkPlayedColor; } set { outOfMarkPlayedColor = value; Invalidate(); } }
        public Color OutOfMarkNotPlayedColor { get { return outOfMarkNotPlayedColor; } set { outOfMarkNotPlayedColor = value; Invalidate(); } }

        public void SetMark(uint position, MarkType type)
        {
            // The position is stored as given, without clamping; XAt clamps it when the bar is
            // painted.
            if (type == MarkType.Start)
                markStart = position;
            else if (type == MarkType.End)
                markEnd = position;
            else
                throw new ArgumentException("A bar has only Start and End marks.", "type");
            Invalidate();
        }

        public uint GetMarkPos(MarkType type)
        {
            if (type == MarkType.Start)
                return markStart;
            if (type == MarkType.End)
                return markEnd;
            throw new ArgumentException("A bar has only Start and End marks.", "type");
        }

        private Rectangle Bar
        {
            get
            {
                // The vertical margin is a share of the height: Height 20 with factor 0.25 gives y
                // = 5 and a bar 10 high. Width and height are kept at least 1, so ValueAt never
                // divides by zero.
                int y = (int)(Height * yOffsetFactor);
                return new Rectangle(xOffset, y, Math.Max(1, Width - 2 * xOffset), Math.Max(1, Height - 2 * y));
            }
        }

        /// <summary>The value at an x position of the bar, within the range.</summary>
        public uint ValueAt(int x)
        {
            Rectangle bar = Bar;
            // This is the click's share of the bar width, clamped to 0..1 so clicks in the margins
            // give the ends of the range. For a bar at x 10 with width 200, a click at 110 over
            // the range 0..60000 gives share 0.5 and the value 30000.
            double share = Math.Max(0, Math.Min(1, (double)(x - bar.Left) / bar.Width));
            return minValue + (uint)Math.Round(share * (maxValue - minValue));
        }

        private int XAt(uint at)
        {
            Rectangle bar = Bar;
            // An empty or inverted range would divide by zero or wrap in the unsigned subtraction,
            // so every value maps to the left edge.
            if (maxValue <= minValue)
                return bar.Left;
            // The value is clamped into the range, then scaled linearly: with range 0..1000, bar
            // Left 5 and Width 100, the value 250 gives x 30.
            return bar.Left + (int)((double)(Math.Min(Math.Max(at, minValue), maxValue) - minValue) / (maxValue - minValue) * bar.Width);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (!AllowUserClick)
                return;
            uint requested = ValueAt(e.X);
            if (UserClickGeneratesRequest)
            {
                // In request mode the bar's own value is left unchanged; a handler has to set
                // Value if it accepts the request.
                if (ValueChangeRequested != null)
                    ValueChangeRequested(this, new ValueChangeRequestedEventArgs(requested));
            }
            else
                Value = requested;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle bar = Bar;
            int played = XAt(value), start = XAt(markStart), end = XAt(markEnd);
            // Later fills paint over earlier ones: the whole bar as remaining, elapsed up to
            // Value, the out-of-mark zones as not played, then their played parts. With marks at
            // 20..80 and Value 50 on a 0..100 bar, 0..20 is played, 20..50 elapsed, 50..80
            // remaining and 80..100 not played.
            Fill(e.Graphics, remainingColor, bar.Left, bar.Right, bar);
            Fill(e.Graphics, elapsedColor, bar.Left, played, bar);
            Fill(e.Graphics, outOfMarkNotPlayedColor, bar.Left, start, bar);
            Fill(e.Graphics, outOfMarkNotPlayedColor, end, bar.Right, bar);
            Fill(e.Graphics, outOfMarkPlayedColor, bar.Left, Math.Min(start, played), bar);
            // Past the End mark, the played part runs from End to Value; when Value lies before
            // End, Math.Max makes this fill empty.
            Fill(e.Graphics, outOfMarkPlayedColor, end, Math.Max(end, played), bar);
            if (borderWidth > 0)
                using (var pen = new Pen(ForeColor, borderWidth))
                    e.Graphics.DrawRectangle(pen, bar.Left, bar.Top, bar.Width - 1, bar.Height - 1);
        }

        private static void Fill(Graphics g, Color color, int from, int to, Rectangle bar)
        {
            // Empty or reversed spans are skipped, which is why OnPaint can pass bounds that meet
            // or cross.
            if (to <= from)
                return;
            using (var brush = new SolidBrush(color))
                g.FillRectangle(brush, from, bar.Top, to - from, bar.Height);
        }
    }
}
