// Stand-in for Syncfusion's schedule data model (Syncfusion.Schedule), a commercial library that
// no package registry serves: appointments that mark themselves dirty when edited, their lists,
// and the data provider a ScheduleControl reads and edits through.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Syncfusion.Schedule
{
    public enum SaveOnCloseBehavior { SaveChanges, NoSave, AskUser }
    public enum CalendarNavigationPanelPosition { Left, Right }

    public interface IScheduleAppointment
    {
        int UniqueID { get; set; }
        DateTime StartTime { get; set; }
        DateTime EndTime { get; set; }
        string Subject { get; set; }
        int MarkerValue { get; set; }
        bool Dirty { get; set; }
    }

    public interface IScheduleAppointmentList : IEnumerable
    {
        int Count { get; }
        IScheduleAppointment this[int index] { get; }
    }

    public interface IScheduleDataProvider
    {
        IScheduleAppointmentList GetSchedule(DateTime startDate, DateTime endDate);
        IScheduleAppointmentList GetScheduleForDay(DateTime day);
        IScheduleAppointment NewScheduleAppointment();
        void AddItem(IScheduleAppointment item);
        void RemoveItem(IScheduleAppointment item);
        void CommitChanges();
        bool IsDirty { get; set; }
        SaveOnCloseBehavior SaveOnCloseBehaviorAction { get; set; }
    }

    /// <summary>An appointment; a change of its time, subject or marker marks it Dirty.</summary>
    [Serializable]
    public class ScheduleAppointment : IScheduleAppointment
    {
        private int uniqueID;
        private DateTime startTime;
        private DateTime endTime;
        private string subject;
        private int markerValue;
        private bool dirty;

        public int UniqueID { get { return uniqueID; } set { uniqueID = value; } }
        public DateTime StartTime { get { return startTime; } set { startTime = value; Dirty = true; } }
        public DateTime EndTime { get { return endTime; } set { endTime = value; Dirty = true; } }
        public string Subject { get { return subject; } set { subject = value; Dirty = true; } }
        public int MarkerValue { get { return markerValue; } set { markerValue = value; Dirty = true; } }
        public virtual bool Dirty { get { return dirty; } set { dirty = value; } }
    }

    [Serializable]
    public class ScheduleAppointmentList : IScheduleAppointmentList
    {
        private readonly List<IScheduleAppointment> items = new List<IScheduleAppointment>();

        public int Count { get { return items.Count; } }
        public IScheduleAppointment this[int index] { get { return items[index]; } }
        public void Add(IScheduleAppointment item) { items.Add(item); }
        public void Remove(IScheduleAppointment item) { items.Remove(item); }
        public void SortStartTime() { items.Sort((a, b) => a.StartTime.CompareTo(b.StartTime)); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    /// <summary>The base of a schedule's data source; a subclass holds and stores the appointments.</summary>
    public abstract class ScheduleDataProvider : IScheduleDataProvider
    {
        private bool isDirty;

        public abstract IScheduleAppointmentList GetSchedule(DateTime startDate, DateTime endDate);
        public abstract IScheduleAppointmentList GetScheduleForDay(DateTime day);
        public abstract IScheduleAppointment NewScheduleAppointment();
        public abstract void AddItem(IScheduleAppointment item);
        public abstract void RemoveItem(IScheduleAppointment item);
        public virtual void CommitChanges() { IsDirty = false; }
        public virtual bool IsDirty { get { return isDirty; } set { isDirty = value; } }
        public SaveOnCloseBehavior SaveOnCloseBehaviorAction { get; set; }
    }
}
