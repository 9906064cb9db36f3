/*
 * Lets code read the base appointment list's items as DbScheduleAppointment; an item of another
 * type makes the cast throw.
 */
using System;
using Syncfusion.Schedule;

namespace Witness.Common
{
    [Serializable]
    public class DbScheduleAppointmentList : ScheduleAppointmentList
    {
        public new DbScheduleAppointment this[int index]
        {
            get { return (DbScheduleAppointment)base[index]; }
        }
    }
}
