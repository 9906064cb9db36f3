// Stand-in for the third-party GSD.Windows.Controls.PersianDatePicker, which no package registry serves: only the
// members LanroTia's DatePicker uses. It picks a date by its year, month and day in the Persian (solar) calendar.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace GSD.Windows.Controls
{
    public class PersianDatePicker : UserControl
    {
        private static readonly PersianCalendar calendar = new PersianCalendar();
        private readonly NumericUpDown year, month, day;
        private DateTime value = DateTime.Today;
        private bool showing;

        public PersianDatePicker()
        {
            year = new NumericUpDown { Minimum = 1, Maximum = 9378, Width = 60, Dock = DockStyle.Left };
            month = new NumericUpDown { Minimum = 1, Maximum = 12, Width = 45, Dock = DockStyle.Left };
            day = new NumericUpDown { Minimum = 1, Maximum = 31, Width = 45, Dock = DockStyle.Left };
            Controls.AddRange(new Control[] { day, month, year });
            RightToLeft = RightToLeft.Yes;
            Height = year.Height;
            foreach (NumericUpDown part in new[] { year, month, day })
                part.ValueChanged += delegate { Pick(); };
            Show(value);
        }

        public event EventHandler ValueChanged;

        public DateTime Value
        {
            get { return value; }
            set
            {
                if (this.value == value.Date)
                    return;
                this.value = value.Date;
                Show(this.value);
                if (ValueChanged != null)
                    ValueChanged(this, EventArgs.Empty);
            }
        }

        public Font CalendarFont
        {
            get { return year.Font; }
            set { year.Font = month.Font = day.Font = value; }
        }

        private void Show(DateTime date)
        {
            showing = true;
            year.Value = calendar.GetYear(date);
            month.Value = calendar.GetMonth(date);
            day.Maximum = calendar.GetDaysInMonth(calendar.GetYear(date), calendar.GetMonth(date));
            day.Value = calendar.GetDayOfMonth(date);
            showing = false;
        }

        /// <summary>Takes the date the parts show; a day past the month's end becomes its last day.</summary>
        private void Pick()
        {
            if (showing)
                return;
            int days = calendar.GetDaysInMonth((int)year.Value, (int)month.Value);
            Value = calendar.ToDateTime((int)year.Value, (int)month.Value, (int)Math.Min(day.Value, days), 0, 0, 0, 0);
        }
    }
}
