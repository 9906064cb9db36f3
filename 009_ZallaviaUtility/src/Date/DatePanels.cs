/*
 * Shows one date between a previous-day and a next-day button; the three panels differ only in how
 * DateString renders it. A click moves the date through the Date setter, which asks the
 * OnDateChanging handlers and stops if they cancel. Otherwise it updates the label and raises
 * OnDateChanged. DateForm wraps a ShamsiDatePanel in a borderless window, re-raises the panel's
 * OnDateChanged as its own and passes Date and both steps through to the panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zallavia.Utility.Date
{
    /// <summary>
    /// A date with a button for the previous and the next day, written in one calendar.
    /// </summary>
    public abstract class DatePanelBase : UserControl
    {
        private DateTime date = DateTime.Today;
        private readonly Label label;
        private CancelEventHandler onDateChanging;
        private EventHandler onDateChanged;

        protected DatePanelBase()
        {
            Button prev = new Button { Text = "<", Dock = DockStyle.Left, Width = 24 };
            Button next = new Button { Text = ">", Dock = DockStyle.Right, Width = 24 };
            label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            // The steps are read at click time, so a changed step takes effect at once. With
            // PrevDayStep 7 a click goes back seven days, and a negative step moves the other way.
            prev.Click += delegate { Date = date.AddDays(-PrevDayStep); };
            next.Click += delegate { Date = date.AddDays(NextDayStep); };
            // The label is added first, so its Fill docking takes the width the two docked buttons
            // leave.
            Controls.AddRange(new Control[] { label, prev, next });
            Size = new Size(160, 24);
            // DefaultValue only marks the designer's default, so both steps are set to 1 here;
            // left at 0, the buttons would not move the date.
            NextDayStep = 1;
            PrevDayStep = 1;
            // Sets the first text through the derived DateString, since the Date setter returns at
            // once for an unchanged date and would never fill the label.
            label.Text = DateString;
        }

        public event CancelEventHandler OnDateChanging
        {
            add { onDateChanging += value; }
            remove { onDateChanging -= value; }
        }

        public event EventHandler OnDateChanged
        {
            add { onDateChanged += value; }
            remove { onDateChanged -= value; }
        }

        [DefaultValue(1)]
        public int NextDayStep { get; set; }

        [DefaultValue(1)]
        public int PrevDayStep { get; set; }

        /// <summary>
        /// Setting it asks OnDateChanging first; a cancelled change keeps the old date.
        /// </summary>
        public DateTime Date
        {
            get { return date; }
            set
            {
                // Setting the date it already holds raises neither event.
                if (value == date)
                    return;
                // All OnDateChanging handlers share this one CancelEventArgs, so the change is
                // refused when Cancel is true after the last handler has run.
                CancelEventArgs e = new CancelEventArgs();
                if (onDateChanging != null)
                    onDateChanging(this, e);
                if (e.Cancel)
                    return;
                date = value;
                // The label is updated before OnDateChanged, so its handlers already see the new
                // text.
                label.Text = DateString;
                if (onDateChanged != null)
                    onDateChanged(this, EventArgs.Empty);
            }
        }

        public abstract string DateString { get; }
    }

    public class ShamsiDatePanel : DatePanelBase
    {
        public override string DateString
        {
            get { return DateConvert.DateToSolar(Date); }
        }
    }

    public class MiladiDatePanel : DatePanelBase
    {
        public override string DateString
        {
            get { return Zallavia.Utility.Date.Date.GetDateString(Date, DateType.Miladi); }
        }
    }

    public class GhamariDatePanel : DatePanelBase
    {
        public override string DateString
        {
            get { return Zallavia.Utility.Date.Date.GetDateString(Date, DateType.Hijri); }
        }
    }

    /// <summary>
    /// The pop-up of a date input: a solar date panel in a borderless window that hides when it loses focus.
    /// </summary>
    public class DateForm : Form
    {
        private readonly ShamsiDatePanel panel;
        private EventHandler onDateChanged;

        public DateForm(DateTime date)
        {
            panel = new ShamsiDatePanel { Dock = DockStyle.Fill };
            // The date is set before the panel's OnDateChanged is subscribed, so the starting date
            // raises no DateForm event.
            panel.Date = date;
            panel.OnDateChanged += delegate
            {
                if (onDateChanged != null)
                    onDateChanged(this, EventArgs.Empty);
            };
            Controls.Add(panel);
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            // With a manual start position, the form appears wherever its Location puts it.
            StartPosition = FormStartPosition.Manual;
            Size = new Size(180, 28);
            // Losing focus hides the form instead of closing it, so the same instance can be shown
            // again with its date.
            Deactivate += delegate { Hide(); };
        }

        public event EventHandler OnDateChanged
        {
            add { onDateChanged += value; }
            remove { onDateChanged -= value; }
        }

        public DateTime Date
        {
            get { return panel.Date; }
            // Goes through the panel's setter, so setting a different date from code raises this
            // form's OnDateChanged just as a click does.
            set { panel.Date = value; }
        }

        public int NextDayStep
        {
            get { return panel.NextDayStep; }
            set { panel.NextDayStep = value; }
        }

        public int PrevDayStep
        {
            get { return panel.PrevDayStep; }
            set { panel.PrevDayStep = value; }
        }
    }
}
