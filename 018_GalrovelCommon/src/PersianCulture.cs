using System;
using System.Globalization;
using System.Reflection;

namespace Galrovel.Common
{
    /// <summary>
    /// The named culture (fa-IR) with the Persian calendar, so dates format as Shamsi dates.
    /// </summary>
    public class PersianCulture : CultureInfo
    {
        private static readonly string[] PersianMonthNames =
        {
            "فروردین", "اردیبهشت", "خرداد", "تیر", "مرداد", "شهریور",
            "مهر", "آبان", "آذر", "دی", "بهمن", "اسفند", ""
        };
        private readonly Calendar calendar = new PersianCalendar();
        private DateTimeFormatInfo format;

        public PersianCulture(string name, bool useUserOverride)
            : base(name, useUserOverride)
        {
        }

        public override Calendar Calendar
        {
            get { return calendar; }
        }

        public override Calendar[] OptionalCalendars
        {
            get { return new Calendar[] { calendar }; }
        }

        public override DateTimeFormatInfo DateTimeFormat
        {
            get
            {
                if (format == null)
                {
                    CultureInfo plain = new CultureInfo(Name, UseUserOverride);
                    var f = (DateTimeFormatInfo)plain.DateTimeFormat.Clone();
                    // A runtime whose culture data lacks the Persian calendar refuses it in the setter.
                    if (Array.Exists(plain.OptionalCalendars, c => c is PersianCalendar))
                        f.Calendar = calendar;
                    else
                    {
                        typeof(DateTimeFormatInfo).GetField("calendar", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(f, calendar);
                        // Its month names are then the Gregorian months', so the Persian calendar's are given.
                        f.MonthNames = f.AbbreviatedMonthNames = f.MonthGenitiveNames = f.AbbreviatedMonthGenitiveNames = PersianMonthNames;
                    }
                    format = f;
                }
                return format;
            }
            set { format = value; }
        }
    }
}
