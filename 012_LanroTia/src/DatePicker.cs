/*
 * Hosts one inner date picker at a time, either a Persian-calendar picker or a standard
 * DateTimePicker, chosen by CultureMode, and exposes its date through a single Value property.
 * Setting CultureMode captures the current date, clears the child controls, builds the new inner
 * picker docked to fill this control, and writes the captured date into it. After any switch
 * exactly one of pdp and dp is non-null, and Value reads and writes through whichever that is.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using GSD.Windows.Controls;
using System.ComponentModel;

namespace LanroTia
{
    public partial class DatePicker : UserControl
    {
        public enum DatePickerCulture
        {
            Auto,
            Persian,
            Other
        }

        PersianDatePicker pdp;
        DateTimePicker dp;

        public DatePicker()
        {
            InitializeComponent();
            // Setting the mode here builds the first inner picker; until then neither pdp nor dp
            // exists and Value has nothing to forward to.
            CultureMode = DatePickerCulture.Auto;
        }

        [DefaultValue(typeof(DatePickerCulture), "Auto")]
        public DatePickerCulture CultureMode
        {
            get
            {
                return cultureMode;
            }
            set
            {
                cultureMode = value;
                // The date is read before switching because the switch discards the old picker; on
                // the first set from the constructor neither picker exists yet, so the current
                // time is used instead.
                DateTime oldValue = (pdp == null) && (dp == null) ? DateTime.Now : Value;
                switch (value)
                {
                    case DatePickerCulture.Auto:
                        // Auto is resolved only at the moment the mode is set, from the current
                        // thread's UI culture calendar; a later culture change does not switch the
                        // picker by itself.
                        if (Thread.CurrentThread.CurrentUICulture.Calendar is PersianCalendar)
                        {
                            SwitchToPersian();
                            pdp.Value = oldValue;
                        }
                        else
                        {
                            SwitchToGregorian();
                            dp.Value = oldValue;
                        }
                        break;
                    case DatePickerCulture.Persian:
                        SwitchToPersian();
                        pdp.Value = oldValue;
                        break;
                    case DatePickerCulture.Other:
                        SwitchToGregorian();
                        dp.Value = oldValue;
                        break;
                    default:
                        break;
                }
            }
        }



        private void SwitchToPersian()
        {
            // Clearing removes the previous inner picker, and nulling the other field keeps Value
            // routed to the new one only.
            Controls.Clear();
            pdp = new GSD.Windows.Controls.PersianDatePicker();
            dp = null;
            pdp.CalendarFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            pdp.Dock = DockStyle.Fill;
            Controls.Add(pdp);
        }

        private void SwitchToGregorian()
        {
            // Same sequence as SwitchToPersian, with the roles of dp and pdp swapped.
            Controls.Clear();
            dp = new DateTimePicker();
            pdp = null;
            dp.Dock = DockStyle.Fill;
            Controls.Add(dp);
        }

        DatePickerCulture cultureMode;


        /// <summary>
        /// The getter tests pdp first and the setter tests dp first; both reach the same picker
        /// because only one field is set at a time.
        /// </summary>
        public System.DateTime Value
        {
            get
            {
                if (pdp != null)
                    return pdp.Value;
                else
                    return dp.Value;
            }
            set
            {
                if (dp != null)
                    dp.Value = value;
                else
                    pdp.Value = value;
            }
        }
    }
}
