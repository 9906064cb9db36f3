/*
 * Supplies one radio's schedule appointments from a remote provider, caches them in a master list
 * and sends edits back. GetSchedule and GetScheduleForDay first call Load, which uses
 * DateSpan.Split to remove already-fetched spans and requests only the gaps. They then filter the
 * master list by day. Each appointment that is loaded or added is hooked through its DirtyChanging
 * and DirtyChanged events, so the provider raises IsDirtyChanged on the first edit. Removed saved
 * items collect in deleteList, and CommitChanges sends the dirty items and the deletions together
 * through one Synchronize call.
 */
using System;
using System.Collections.Generic;

using Galrovel.Common.Remoting;

using Syncfusion.Schedule;
using Witness.Common;

namespace Witness.WitnessPresenter
{
    public class ServerScheduleDataProvider : ScheduleDataProvider
    {
        /// <summary>
        /// Proxy created in the constructor for radioId; Load and SaveToServer make all their
        /// server calls through it.
        /// </summary>
        private IRemoteScheduleProvider remoteScheduleProvider;
        /// <summary>
        /// Holds saved appointments removed since the last save; the next Synchronize call sends
        /// them, and the list is then replaced with an empty one.
        /// </summary>
        private DbScheduleAppointmentList deleteList = new DbScheduleAppointmentList();
        /// <summary>
        /// Kept so that a replacement proxy for the same radio can be created when the service
        /// becomes unavailable.
        /// </summary>
        private int radioId;

        /// <summary>
        /// Removes each cached span from range in turn, splitting every remaining piece on each
        /// pass, so only unfetched parts are returned. For example, 1st–10th with 3rd–5th cached
        /// gives 1st–3rd and 5th–10th; an empty list means nothing needs fetching.
        /// </summary>
        private List<DateSpan> GetUncachedDateRanges(DateSpan range)
        {
            List<DateSpan> ranges = new List<DateSpan>();
            ranges.Add(range);

            foreach (DateSpan cachedDateRange in cachedDateRanges)
            {
                // A new list is built on each pass because the pieces being split are enumerated
                // while the results are collected.
                List<DateSpan> tempRanges = ranges;
                ranges = new List<DateSpan>();
                foreach (DateSpan currentRange in tempRanges)
                {
                    ranges.AddRange(currentRange.Split(cachedDateRange));
                }
            }

            return ranges;
        }

        /// <summary>
        /// Fetches each uncached span, adds its appointments to MasterList and hooks their dirty
        /// tracking. The span is marked cached only after its appointments are in, so a span whose
        /// fetch fails is requested again later.
        /// </summary>
        private void Load(DateTime startDate, DateTime endDate)
        {
            List<DateSpan> uncachedDateRanges = GetUncachedDateRanges(new DateSpan(startDate, endDate));
            foreach (DateSpan tempRange in uncachedDateRanges)
            {
                DbScheduleAppointmentList list;
                try
                {
                    list = remoteScheduleProvider.GetList(tempRange.StartDate, tempRange.EndDate);
                }
                catch (ServiceCallCancelledException)
                {
                    // A cancelled call stops the whole load: spans fetched before it stay cached
                    // and the remaining spans stay uncached.
                    return;
                }

                foreach (DbScheduleAppointment appoint in list)
                {
                    MasterList.Add(appoint);
                    appoint.DirtyChanging += new EventHandler(appoint_DirtyChanging);
                }
                cachedDateRanges.Add(tempRange);
            }
        }

        /// <summary>
        /// Builds the per-radio proxy through the shared locator and hooks it both to the locator's
        /// disconnect prompt and to ServiceNotAvailable recovery. A cancelled call during creation
        /// is rethrown as WitnessServerNotFoundException, carrying serverName.
        /// </summary>
        public ServerScheduleDataProvider(string serverName, int radioId)
        {
            this.radioId = radioId;

            IRemoteScheduleProviderFactory factory = ServiceLocator.Locator.RemoteScheduleProviderFactory;
            try
            {
                remoteScheduleProvider = factory.CreateInstace(radioId);
                ServiceLocator.Locator.ManageServiceForDisconnects(remoteScheduleProvider);
                ((RemoteCallEvents)(object)remoteScheduleProvider).ServiceNotAvailable += new EventHandler<MethodCallFailureEventArgs>(ServerScheduleDataProvider_ServiceNotAvailable);
            }
            catch (ServiceCallCancelledException e)
            {
                throw new WitnessServerNotFoundException(e, serverName);
            }
        }

        /// <summary>
        /// Builds a new proxy for the same radio and tells the remoting layer to retry the failed
        /// call through it.
        /// </summary>
        private void ServerScheduleDataProvider_ServiceNotAvailable(object sender, MethodCallFailureEventArgs e)
        {
            e.RecoveredPoxy = (MarshalByRefObject)(object)ServiceLocator.Locator.RemoteScheduleProviderFactory.CreateInstace(radioId);
            e.ActionToTake = ServerUnavailableAction.RetryWithRecoveredProxy;
        }

        /// <summary>
        /// Every appointment loaded or added so far, across all fetched spans; the date queries
        /// filter this list.
        /// </summary>
        private DbScheduleAppointmentList masterList = new DbScheduleAppointmentList();
        /// <summary>
        /// Spans already fetched; Load adds each span only after its appointments are in
        /// masterList.
        /// </summary>
        private List<DateSpan> cachedDateRanges = new List<DateSpan>();
        public DbScheduleAppointmentList MasterList
        {
            get { return masterList; }
            set { masterList = value; }
        }
        /// <summary>
        /// Returns appointments that touch any whole day from startDate to endDate, sorted by
        /// start. One minute is taken off the end time, so an item from 22:00 on the 4th to 00:00
        /// on the 5th is not listed for the 5th.
        /// </summary>
        public override IScheduleAppointmentList GetSchedule(DateTime startDate, DateTime endDate)
        {
            Load(startDate, endDate);
            ScheduleAppointmentList list = new ScheduleAppointmentList();
            DateTime startDay = startDate.Date;
            DateTime endDay = endDate.Date;
            foreach (ScheduleAppointment appointment in MasterList)
            {
                if ((appointment.StartTime.Date >= startDay && appointment.StartTime.Date <= endDay) ||
                   (appointment.StartTime.Date <= endDay && appointment.EndTime.AddMinutes(-1).Date >= startDay))
                {
                    list.Add(appointment);
                }
            }
            list.SortStartTime();
            return list;
        }
        /// <summary>
        /// Loads the span from midnight of day to the next midnight. It then lists, unsorted, the
        /// items that start on day or start earlier and run past its midnight; an item ending
        /// exactly at that midnight is left out.
        /// </summary>
        public override IScheduleAppointmentList GetScheduleForDay(DateTime day)
        {
            Load(day.Date, day.AddDays(1).Date);
            ScheduleAppointmentList list = new ScheduleAppointmentList();
            day = day.Date;
            foreach (ScheduleAppointment appointment in MasterList)
            {
                if (appointment.StartTime.Date == day || (appointment.StartTime < day && appointment.EndTime > day))
                {
                    list.Add(appointment);
                }
            }
            return list;
        }
        /// <summary>
        /// SaveToServer runs first, then the base flag is cleared; IsDirty still reports true for
        /// any appointment the save left dirty.
        /// </summary>
        public override void CommitChanges()
        {
            SaveToServer();
            this.IsDirty = false;
        }
        /// <summary>
        /// Dirty if the base flag is set or any appointment in MasterList is dirty, so edits made
        /// directly on appointments count without touching the base flag.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                bool dirty = base.IsDirty;
                if (!dirty)
                {
                    foreach (IScheduleAppointment appointment in MasterList)
                    {
                        if (appointment.Dirty)
                        {
                            dirty = true;
                            break;
                        }
                    }
                }

                return dirty;
            }
            set
            {
                // Compares against the combined value: setting the value already reported does
                // nothing, and otherwise the base flag is set and IsDirtyChanged is raised.
                if (this.IsDirty == value)
                {
                    return;
                }

                base.IsDirty = value;
                OnIsDirtyChanged(EventArgs.Empty);
            }
        }
        /// <summary>
        /// Date interval used to track fetched ranges; the pieces Split returns start or end
        /// exactly on the splitter's bounds.
        /// </summary>
        struct DateSpan
        {
            public DateTime StartDate;
            public DateTime EndDate;

            public DateSpan(DateTime startDate, DateTime endDate)
            {
                StartDate = startDate;
                EndDate = endDate;
            }

            public List<DateSpan> Split(DateSpan splitter)
            {
                List<DateSpan> spans = new List<DateSpan>();
                // Span lies wholly inside the splitter, so nothing is left.
                if (StartDate >= splitter.StartDate && EndDate <= splitter.EndDate)
                {
                    return spans;
                }
                else if (StartDate < splitter.StartDate && EndDate >= splitter.StartDate && EndDate <= splitter.EndDate)
                {
                    // Span overlaps only the splitter's start, so the part before it is kept.
                    spans.Add(new DateSpan(StartDate, splitter.StartDate));
                    return spans;
                }
                else if (StartDate >= splitter.StartDate && StartDate <= splitter.EndDate && EndDate > splitter.EndDate)
                {
                    // Span overlaps only the splitter's end, so the part after it is kept.
                    spans.Add(new DateSpan(splitter.EndDate, EndDate));
                    return spans;
                }
                else if (StartDate < splitter.StartDate && EndDate > splitter.EndDate)
                {
                    // Span extends past the splitter on both sides, so both outer pieces are kept,
                    // as in 1st–10th split by 3rd–5th.
                    spans.Add(new DateSpan(StartDate, splitter.StartDate));
                    spans.Add(new DateSpan(splitter.EndDate, EndDate));
                    return spans;
                }
                else if (EndDate < splitter.StartDate || StartDate > splitter.EndDate)
                {
                    // Span does not overlap the splitter, so it is kept whole.
                    spans.Add(new DateSpan(StartDate, EndDate));
                    return spans;
                }
                else
                {
                    throw new ApplicationException("range cannot be set in any of five siturations.");
                }
            }

        }
        /// <summary>
        /// Collects the dirty appointments and sends them with deleteList in one Synchronize call.
        /// The returned ids are matched by position, so ids[i] belongs to modifiedList[i]. A real
        /// id becomes that item's UniqueID and clears its dirty flag. A -1 leaves the item dirty
        /// for the next save, and the loop shows a single error box at the end.
        /// </summary>
        public void SaveToServer()
        {
            DbScheduleAppointmentList modifiedList = new DbScheduleAppointmentList();
            foreach (DbScheduleAppointment appoint in masterList)
            {
                if (appoint.Dirty)
                {
                    modifiedList.Add(appoint);
                }
            }

            int[] ids = remoteScheduleProvider.Synchronize(modifiedList, deleteList);
            // Replaced straight after the call, so queued deletions are sent only once, even if
            // some items fail.
            deleteList = new DbScheduleAppointmentList();
            bool newAdded = false;
            for (int i = 0; i < ids.Length; i++)
            {
                if (ids[i] == -1)
                {
                    newAdded = true;
                    continue;
                }

                modifiedList[i].UniqueID = ids[i];
                modifiedList[i].Dirty = false;
            }
            if (newAdded)
            {
                ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show(global::MultiLang.ml.ml_string(202, "عدم موفقيت در ذخيره سازي تمامي يا برخي از اقلام."), global::MultiLang.ml.ml_string(111, "خطا"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// New items start with UniqueID -1; RemoveItem queues a server delete only for ids of 1 or
        /// more, so unsaved items are never sent for deletion.
        /// </summary>
        public override IScheduleAppointment NewScheduleAppointment()
        {
            DbScheduleAppointment newAppoint = new DbScheduleAppointment();
            newAppoint.UniqueID = -1;
            newAppoint.MarkerValue = 1;
            return newAppoint;
        }
        /// <summary>
        /// Hooks dirty tracking for the item and raises IsDirtyChanged; the item is sent on a later
        /// save only once its Dirty flag is set.
        /// </summary>
        public override void AddItem(IScheduleAppointment item)
        {
            MasterList.Add(item);
            ((DbScheduleAppointment)item).DirtyChanging += new EventHandler(appoint_DirtyChanging);
            OnIsDirtyChanged(EventArgs.Empty);
        }
        public override void RemoveItem(IScheduleAppointment item)
        {
            MasterList.Remove(item);
            // Items with ids below 1, such as those from NewScheduleAppointment, are dropped
            // without a server delete.
            if (item.UniqueID >= 1)
            {
                deleteList.Add(item);
            }
            ((DbScheduleAppointment)item).DirtyChanging -= new EventHandler(appoint_DirtyChanging);
            OnIsDirtyChanged(EventArgs.Empty);
        }

        public event EventHandler IsDirtyChanged;
        protected virtual void OnIsDirtyChanged(EventArgs e)
        {
            if (IsDirtyChanged != null)
            {
                IsDirtyChanged(this, e);
            }
        }
        /// <summary>
        /// Runs before an appointment's dirty flag changes. If both that appointment and the
        /// provider are clean, it subscribes app_DirtyChanged, so the first edit raises
        /// IsDirtyChanged.
        /// </summary>
        private void appoint_DirtyChanging(object sender, EventArgs e)
        {
            DbScheduleAppointment dirtyObject = (DbScheduleAppointment)sender;
            if (!dirtyObject.Dirty && this.IsDirty == false)
            {
                dirtyObject.DirtyChanged += new EventHandler(app_DirtyChanged);
            }
        }
        /// <summary>
        /// Unsubscribes itself so that it fires once per clean-to-dirty transition, then raises
        /// IsDirtyChanged.
        /// </summary>
        private void app_DirtyChanged(object sender, EventArgs e)
        {
            DbScheduleAppointment dirtyObject = (DbScheduleAppointment)sender;
            dirtyObject.DirtyChanged -= new EventHandler(app_DirtyChanged);
            OnIsDirtyChanged(EventArgs.Empty);
        }
    }
}
