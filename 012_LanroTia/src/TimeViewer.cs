/*
 * Shows a TimeSpan as text. Format rebuilds the text whenever Duration, TimeFormat or RoundingMode
 * changes, and each text change invalidates the control. Painting draws twice at the same place:
 * first the text with every digit replaced by 8 in DarkForColor, then the real text in ForeColor
 * over it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanroTia
{
    /// <summary>
    /// An LCD-style time display: the duration in lit digits over the unlit eights of the display, as
    /// "hh:mm:ss" or "hh:mm:ss.fff".
    /// </summary>
    public class TimeViewer : Control
    {
        private TimeSpan duration;
        private TimeFormats timeFormat = TimeFormats.Second;
        private RoundingMode roundingMode = RoundingMode.Truncate;
        private Color darkForColor = Color.FromArgb(40, 40, 40);

        public TimeViewer()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            // The text is set at construction, so a zero duration shows as 00:00:00 before any
            // property is set.
            Text = Format();
        }

        public TimeSpan Duration
        {
            get { return duration; }
            set
            {
                duration = value;
                Text = Format();
            }
        }

        public TimeFormats TimeFormat
        {
            get { return timeFormat; }
            set
            {
                timeFormat = value;
                Text = Format();
            }
        }

        public RoundingMode RoundingMode
        {
            get { return roundingMode; }
            set
            {
                roundingMode = value;
                Text = Format();
            }
        }

        /// <summary>The colour of the unlit segments.</summary>
        public Color DarkForColor
        {
            get { return darkForColor; }
            set
            {
                darkForColor = value;
                Invalidate();
            }
        }

        private string Format()
        {
            // This is the unit the time is cut to: one millisecond or one second, in ticks.
            long unit = timeFormat == TimeFormats.Millisecond ? TimeSpan.TicksPerMillisecond : TimeSpan.TicksPerSecond;
            long ticks = Math.Abs(duration.Ticks);
            // Rounding adds half a unit before cutting, so 1.6 s shows as 00:00:02 when rounding
            // and as 00:00:01 when truncating. The absolute value is used so negatives round the
            // same way as positives.
            ticks = roundingMode == RoundingMode.Round ? (ticks + unit / 2) / unit * unit : ticks / unit * unit;
            TimeSpan shown = TimeSpan.FromTicks(ticks);
            // Hours come from TotalHours, so a duration of 26 hours shows as 26:00:00 instead of
            // wrapping; from 100 hours up, the field grows to three digits.
            string text = ((int)shown.TotalHours).ToString("00") + ":" + shown.Minutes.ToString("00") + ":" + shown.Seconds.ToString("00");
            if (timeFormat == TimeFormats.Millisecond)
                text += "." + shown.Milliseconds.ToString("000");
            // A value that rounds to zero ticks loses its sign, so -0.4 s truncated shows 00:00:00
            // rather than -00:00:00.
            return duration.Ticks < 0 && ticks != 0 ? "-" + text : text;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPadding;
            // Only digits are replaced, so colons, the point and a minus stay the same and the two
            // layers line up.
            string unlit = System.Text.RegularExpressions.Regex.Replace(Text, "[0-9]", "8");
            TextRenderer.DrawText(e.Graphics, unlit, Font, ClientRectangle, darkForColor, flags);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, flags);
        }
    }
}
