// Stand-in for Syncfusion's ScheduleControl (Syncfusion.Windows.Forms.Schedule), a commercial
// control that no package registry serves: a navigation calendar beside a day view listing the
// appointments of the selected dates from its IScheduleDataProvider, with a context menu to add,
// edit and delete them.
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Syncfusion.Schedule;
using Syncfusion.Windows.Forms.Grid;

namespace Syncfusion.Windows.Forms
{
    public enum GridVisualStyles { SystemTheme, Office2007Blue, Office2007Silver, Office2007Black }
}

namespace Syncfusion.Windows.Forms.Grid
{
    /// <summary>The month grid of the navigation calendar.</summary>
    public class GridControl : MonthCalendar { }
}

namespace Syncfusion.Windows.Forms.Schedule
{
    public enum ScheduleViewType { Day, Week, WorkWeek, Month }

    public class ScheduleAppearance
    {
        public string DayItemFormat { get; set; } = "[starttime] [endtime] [subject]";
        public string TimeFormat { get; set; } = "t";
        /// <summary>
        /// VisualStyle and the properties after it are only stored in this stub, because
        /// RefreshView reads just DayItemFormat and TimeFormat, whereas the Syncfusion control
        /// applies them when it draws.
        /// </summary>
        public GridVisualStyles VisualStyle { get; set; }
        public string ScheduleAppointmentTipFormat { get; set; }
        public int PrimeTimeStart { get; set; }
        public int PrimeTimeEnd { get; set; }
        public bool Hours24 { get; set; }
        public string FullWeekHeaderFormat { get; set; }
    }

    /// <summary>The navigation calendar; SelectedDates holds the DateTimes of the days shown.</summary>
    public class NavigationCalendar : Panel
    {
        public NavigationCalendar()
        {
            SelectedDates = new ArrayList();
            // In this stub CalenderGrid is a MonthCalendar, which supplies the date selection and
            // the DateChanged event, whereas Syncfusion's GridControl is a grid of cells.
            CalenderGrid = new GridControl { Dock = DockStyle.Fill, MaxSelectionCount = 42 };
            Controls.Add(CalenderGrid);
            Width = CalenderGrid.PreferredSize.Width;
        }
        public GridControl CalenderGrid { get; private set; }
        public ArrayList SelectedDates { get; private set; }
        public bool ShowWeekNumbers { get { return CalenderGrid.ShowWeekNumbers; } set { CalenderGrid.ShowWeekNumbers = value; } }
        /// <summary>The month the calendar opens on.</summary>
        public DateTime DateValue { get; set; }
    }

    public class ScheduleControl : UserControl
    {
        private readonly ListView dayView = new ListView { Name = "dayView", Dock = DockStyle.Fill, View = View.List, MultiSelect = false, FullRowSelect = true };
        private readonly ContextMenuStrip menu = new ContextMenuStrip();
        private IScheduleDataProvider dataSource;

        public ScheduleControl()
        {
            Calendar = new NavigationCalendar { Dock = DockStyle.Right };
            Appearance = new ScheduleAppearance();
            HeaderLabel = new Label { Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleCenter };
            Culture = CultureInfo.CurrentCulture;
            menu.Items.Add("New", null, delegate { EditAppointment(null); }).Name = "mnuNew";
            menu.Items.Add("Edit", null, delegate { if (SelectedAppointment != null) EditAppointment(SelectedAppointment); }).Name = "mnuEdit";
            menu.Items.Add("Delete", null, delegate { if (SelectedAppointment != null) { dataSource.RemoveItem(SelectedAppointment); dataSource.IsDirty = true; RefreshView(); } }).Name = "mnuDelete";
            menu.Opening += (s, e) => e.Cancel = !ShowContextMenu || dataSource == null;
            dayView.ContextMenuStrip = menu;
            dayView.DoubleClick += delegate { if (ShowContextMenu && SelectedAppointment != null) EditAppointment(SelectedAppointment); };
            Calendar.CalenderGrid.DateChanged += Calendar_DateChanged;
            Controls.Add(dayView);
            Controls.Add(HeaderLabel);
            Controls.Add(Calendar);
        }

        public NavigationCalendar Calendar { get; private set; }
        public ScheduleAppearance Appearance { get; private set; }
        public Label HeaderLabel { get; private set; }
        public CultureInfo Culture { get; set; }
        /// <summary>
        /// ScheduleType is only stored in this stub, which always shows a plain list, whereas the
        /// Syncfusion control switches between day, week and month layouts.
        /// </summary>
        public ScheduleViewType ScheduleType { get; set; }
        public bool ShowContextMenu { get; set; } = true;
        public IScheduleDataProvider DataSource { get { return dataSource; } }

        public CalendarNavigationPanelPosition NavigationPanelPosition
        {
            get { return Calendar.Dock == DockStyle.Left ? CalendarNavigationPanelPosition.Left : CalendarNavigationPanelPosition.Right; }
            set { Calendar.Dock = value == CalendarNavigationPanelPosition.Left ? DockStyle.Left : DockStyle.Right; }
        }

        /// <summary>The appointment selected in the day view, or null.</summary>
        private IScheduleAppointment SelectedAppointment
        {
            get { return dayView.SelectedItems.Count == 0 ? null : (IScheduleAppointment)dayView.SelectedItems[0].Tag; }
        }

        public void SetDataSource(IScheduleDataProvider provider)
        {
            dataSource = provider;
            RefreshView();
        }

        /// <summary>The days chosen in the calendar become the selected dates, and are shown.</summary>
        private void Calendar_DateChanged(object sender, DateRangeEventArgs e)
        {
            Calendar.SelectedDates.Clear();
            for (DateTime day = e.Start.Date; day <= e.End.Date; day = day.AddDays(1))
                Calendar.SelectedDates.Add(day);
            RefreshView();
        }

        /// <summary>Lists the appointments of the selected dates, formatted by DayItemFormat.</summary>
        private void RefreshView()
        {
            dayView.Items.Clear();
            if (Calendar.SelectedDates.Count == 0)
                return;
            DateTime first = (DateTime)Calendar.SelectedDates[0];
            DateTime last = (DateTime)Calendar.SelectedDates[Calendar.SelectedDates.Count - 1];
            HeaderLabel.Text = first.ToString("dddd dd MMMM yyyy", Culture);
            if (dataSource == null)
                return;
            IScheduleAppointmentList list = first == last ? dataSource.GetScheduleForDay(first) : dataSource.GetSchedule(first, last);
            foreach (IScheduleAppointment appointment in list)
            {
                string text = Appearance.DayItemFormat
                    .Replace("[starttime]", appointment.StartTime.ToString(Appearance.TimeFormat, Culture))
                    .Replace("[endtime]", appointment.EndTime.ToString(Appearance.TimeFormat, Culture))
                    .Replace("[subject]", appointment.Subject);
                dayView.Items.Add(new ListViewItem(text) { Tag = appointment });
            }
        }

        /// <summary>Opens the appointment editor; a new appointment (null) is added on OK. An edit makes the data source dirty.</summary>
        private void EditAppointment(IScheduleAppointment appointment)
        {
            DateTime day = Calendar.SelectedDates.Count == 0 ? DateTime.Today : (DateTime)Calendar.SelectedDates[0];
            using (var form = new Form { Name = "AppointmentEditor", Text = "Appointment", FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(300, 130) })
            {
                var subject = new TextBox { Name = "txtSubject", Bounds = new Rectangle(10, 10, 280, 20), Text = appointment == null ? string.Empty : appointment.Subject };
                var start = new DateTimePicker { Name = "dtpStart", Bounds = new Rectangle(10, 40, 135, 20), Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm:ss", Value = appointment == null ? day : appointment.StartTime };
                var end = new DateTimePicker { Name = "dtpEnd", Bounds = new Rectangle(155, 40, 135, 20), Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm:ss", Value = appointment == null ? day.AddHours(1) : appointment.EndTime };
                var ok = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(130, 90, 75, 25) };
                var cancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(215, 90, 75, 25) };
                form.Controls.AddRange(new Control[] { subject, start, end, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog(this) != DialogResult.OK)
                    return;
                IScheduleAppointment target = appointment ?? dataSource.NewScheduleAppointment();
                target.Subject = subject.Text;
                target.StartTime = start.Value;
                target.EndTime = end.Value;
                if (appointment == null)
                    dataSource.AddItem(target);
                dataSource.IsDirty = true;
            }
            RefreshView();
        }
    }
}
