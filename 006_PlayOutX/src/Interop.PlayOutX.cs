/*
 * Adapts a COM connection-point event source to .NET events. Each add_X call subscribes a new sink
 * helper to the source's connection point and stores the given delegate in that helper's matching
 * field. Each remove_X call finds the first helper holding an equal delegate and unsubscribes it
 * using its cookie. The connection point is looked up lazily from the container given to the
 * constructor, on the first add after construction or after the last helper is removed. The helper
 * list and connection point are shared state, guarded in every add and remove by locking on the
 * provider instance.
 */
namespace PlayOutX
{
    internal sealed partial class IPlayOutEvents_EventProvider : IPlayOutEvents_Event, System.IDisposable
    {
        /// <summary>
        /// Set once by the constructor by casting its object argument, which throws
        /// InvalidCastException if the object does not implement the interface; only Init reads it.
        /// </summary>
        private System.Runtime.InteropServices.UCOMIConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Holds one sink helper per successful add, each with one cookie and one non-null delegate
        /// field; null before the first Init and again after the last helper is removed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null means not yet looked up or already released; every add tests it to decide whether
        /// Init must run first.
        /// </summary>
        private System.Runtime.InteropServices.UCOMIConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point for one outgoing interface and creates an empty helper
        /// list; it is reached only from the add methods, already under the instance lock.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.UCOMIConnectionPoint pCP = null;

            // The 16 bytes form the interface ID of the outgoing event interface whose connection
            // point is requested; this Guid constructor requires exactly 16 bytes.
            System.Guid g = new System.Guid(new byte[] {
                0xf7,
                0xbd,
                0xed,
                0x4b,
                0x30,
                0x20,
                0x47,
                0x4c,
                0xb5,
                0x96,
                0xac,
                0x39,
                0xe8,
                0xda,
                0xa1,
                0x22
        });

            // If this call throws, neither field below is assigned, so m_ConnectionPoint stays
            // null and the next add retries the lookup.
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.UCOMIConnectionPoint)(pCP));
            // Creating the list here ties its lifetime to the connection point: both become
            // non-null together in Init and both are reset to null together in the remove methods.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Every call makes a separate helper and a separate Advise, so adding the same handler
        /// twice creates two subscriptions, and each needs its own remove.
        /// </summary>
        public void add_Play(IPlayOutEvents_PlayEventHandler handler)
        {
            // Locking on this serializes all add and remove calls on one provider, so the list and
            // connection point are never changed by two threads at once.
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IPlayOutEvents_SinkHelper sinkHelper = new IPlayOutEvents_SinkHelper();
                int cookie = 0;
                // Advise hands the helper to the COM source and returns a cookie, which is kept on
                // the helper because Unadvise needs it to end exactly this subscription.
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // Only this delegate field is set; the helper's other delegate fields stay null,
                // which is how each remove method tells which event a helper belongs to.
                sinkHelper.m_PlayDelegate = handler;
                // If Advise throws, execution never reaches this line, so the list holds only
                // helpers that were successfully advised.
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Example: with helpers [Play h1, OnClick h2, Play h1], remove_Play(h1) matches index 0,
        /// removes it, unadvises its cookie and, since len was 3, stops; the second h1 subscription
        /// stays active.
        /// </summary>
        public void remove_Play(IPlayOutEvents_PlayEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // A null list gives len 0 and skips the loop, so removing before any add, or after
                // everything was removed, does nothing.
                int len = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0; (i < len); i++)
                {
                    IPlayOutEvents_SinkHelper sinkHelper = ((IPlayOutEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                    // Delegate.Equals compares target and method, so a new delegate for the same
                    // instance method still matches; helpers added for other events have null here
                    // and are skipped.
                    if (((sinkHelper.m_PlayDelegate != null)
                                && sinkHelper.m_PlayDelegate.Equals(handler)))
                    {
                        // RemoveAt shifts later items down by one; the loop tolerates this only
                        // because every match path breaks right afterwards.
                        m_aEventSinkHelpers.RemoveAt(i);
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        // len is the count before removal, so len > 1 means other helpers, of any
                        // event, remain subscribed and the connection point must stay.
                        if ((len > 1))
                        {
                            break;
                        }
                        // Reached only when the removed helper was the last one: the runtime
                        // wrapper reference is released and both fields are nulled, so the next
                        // add calls Init for a fresh lookup.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                        this.m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same subscription steps as add_Play, but the handler is stored in
        /// m_OnSendToStudioDelegate, the field remove_OnSendToStudio matches on.
        /// </summary>
        public void add_OnSendToStudio(IPlayOutEvents_OnSendToStudioEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // Init may already have run through any other add method; all events share one
                // connection point and one helper list.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IPlayOutEvents_SinkHelper sinkHelper = new IPlayOutEvents_SinkHelper();
                int cookie = 0;
                // Each helper gets its own cookie, so helpers for different events can be
                // unadvised independently.
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnSendToStudioDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Passing null never matches, because Delegate.Equals(null) is false, so removing a null
        /// handler leaves everything unchanged.
        /// </summary>
        public void remove_OnSendToStudio(IPlayOutEvents_OnSendToStudioEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int len = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0; (i < len); i++)
                {
                    IPlayOutEvents_SinkHelper sinkHelper = ((IPlayOutEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                    if (((sinkHelper.m_OnSendToStudioDelegate != null)
                                && sinkHelper.m_OnSendToStudioDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        // The helper is already out of the list when Unadvise runs; if Unadvise
                        // throws, the finally block still releases the lock.
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if ((len > 1))
                        {
                            break;
                        }
                        // Example: one OnSendToStudio helper left, len is 1, so after unadvising
                        // it the connection point is released and both fields become null.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                        this.m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes one helper for OnPaint; the connection point is shared with every other event
        /// of this provider.
        /// </summary>
        public void add_OnPaint(IPlayOutEvents_OnPaintEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IPlayOutEvents_SinkHelper sinkHelper = new IPlayOutEvents_SinkHelper();
                int cookie = 0;
                // The cookie is written before the delegate, but both are set before the helper is
                // added to the list, so any remove sees a complete helper.
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnPaintDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Only the first helper whose OnPaint delegate equals the handler is removed, even if the
        /// list holds several equal ones.
        /// </summary>
        public void remove_OnPaint(IPlayOutEvents_OnPaintEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int len = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0; (i < len); i++)
                {
                    IPlayOutEvents_SinkHelper sinkHelper = ((IPlayOutEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                    if (((sinkHelper.m_OnPaintDelegate != null)
                                && sinkHelper.m_OnPaintDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        // Unadvise uses the cookie saved by add_OnPaint for this exact helper, so
                        // other OnPaint subscriptions are unaffected.
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if ((len > 1))
                        {
                            break;
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                        this.m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes one helper for OnKeyPress with its own Advise call and cookie.
        /// </summary>
        public void add_OnKeyPress(IPlayOutEvents_OnKeyPressEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IPlayOutEvents_SinkHelper sinkHelper = new IPlayOutEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // Storing the handler in m_OnKeyPressDelegate is what lets remove_OnKeyPress find
                // this helper later.
                sinkHelper.m_OnKeyPressDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first helper whose OnKeyPress delegate equals the handler; a handler never
        /// added leaves the list untouched.
        /// </summary>
        public void remove_OnKeyPress(IPlayOutEvents_OnKeyPressEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int len = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0; (i < len); i++)
                {
                    IPlayOutEvents_SinkHelper sinkHelper = ((IPlayOutEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                    if (((sinkHelper.m_OnKeyPressDelegate != null)
                                && sinkHelper.m_OnKeyPressDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if ((len > 1))
                        {
                            break;
                        }
                        // After this, m_ConnectionPoint is null until the next add of any event
                        // triggers Init.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                        this.m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes one helper for OnDeactivate; calling it after a full release looks up the
        /// connection point again.
        /// </summary>
        public void add_OnDeactivate(IPlayOutEvents_OnDeactivateEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IPlayOutEvents_SinkHelper sinkHelper = new IPlayOutEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // Assigned only after Advise has succeeded.
                sinkHelper.m_OnDeactivateDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one OnDeactivate subscription; when len was above 1, the shared connection point
        /// and list are kept for the remaining helpers.
        /// </summary>
        public void remove_OnDeactivate(IPlayOutEvents_OnDeactivateEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int len = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0; (i < len); i++)
                {
                    IPlayOutEvents_SinkHelper sinkHelper = ((IPlayOutEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                    if (((sinkHelper.m_OnDeactivateDelegate != null)
                                && sinkHelper.m_OnDeactivateDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if ((len > 1))
                        {
                            break;
                        }
                        // The release happens under the same lock as the null assignments, so no
                        // add can see a released but non-null connection point.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                        this.m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes one helper for OnDestroy; as with every add, duplicates are allowed and are
        /// never merged.
        /// </summary>
        public void add_OnDestroy(IPlayOutEvents_OnDestroyEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IPlayOutEvents_SinkHelper sinkHelper = new IPlayOutEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // Only m_OnDestroyDelegate is set on this helper.
                sinkHelper.m_OnDestroyDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first matching OnDestroy helper; other events' helpers are skipped because
        /// their OnDestroy field is null.
        /// </summary>
        public void remove_OnDestroy(IPlayOutEvents_OnDestroyEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int len = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0; (i < len); i++)
                {
                    IPlayOutEvents_SinkHelper sinkHelper = ((IPlayOutEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                    if (((sinkHelper.m_OnDestroyDelegate != null)
                                && sinkHelper.m_OnDestroyDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if ((len > 1))
                        {
                            break;
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                        this.m_ConnectionPoint = null;
                        // Nulling the list makes the next remove of any event compute len 0 and
                        // return without touching the connection point.
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes one helper for OnDblClick through the shared connection point.
        /// </summary>
        public void add_OnDblClick(IPlayOutEvents_OnDblClickEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IPlayOutEvents_SinkHelper sinkHelper = new IPlayOutEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // The handler is kept on the helper, not in a .NET event field, so the helper list
                // is the only record of subscriptions.
                sinkHelper.m_OnDblClickDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first matching OnDblClick helper and unadvises it by its cookie.
        /// </summary>
        public void remove_OnDblClick(IPlayOutEvents_OnDblClickEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int len = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0; (i < len); i++)
                {
                    IPlayOutEvents_SinkHelper sinkHelper = ((IPlayOutEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                    if (((sinkHelper.m_OnDblClickDelegate != null)
                                && sinkHelper.m_OnDblClickDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        // The check uses the pre-removal count, so when len is 2 and one helper is
                        // removed, one remains and the connection point is kept.
                        if ((len > 1))
                        {
                            break;
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                        this.m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes one helper for OnCreate, initializing the connection point first if it is
        /// null.
        /// </summary>
        public void add_OnCreate(IPlayOutEvents_OnCreateEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IPlayOutEvents_SinkHelper sinkHelper = new IPlayOutEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // Only this field of the helper is set for an OnCreate subscription.
                sinkHelper.m_OnCreateDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first OnCreate helper whose delegate equals the handler.
        /// </summary>
        public void remove_OnCreate(IPlayOutEvents_OnCreateEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int len = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0; (i < len); i++)
                {
                    IPlayOutEvents_SinkHelper sinkHelper = ((IPlayOutEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                    if (((sinkHelper.m_OnCreateDelegate != null)
                                && sinkHelper.m_OnCreateDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if ((len > 1))
                        {
                            break;
                        }
                        // Reached only when this removal emptied the list.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                        this.m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes one helper for OnClick, following the same lock, Init-if-needed, Advise,
        /// store and add order as the other add methods.
        /// </summary>
        public void add_OnClick(IPlayOutEvents_OnClickEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IPlayOutEvents_SinkHelper sinkHelper = new IPlayOutEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // m_OnClickDelegate is the only field remove_OnClick compares.
                sinkHelper.m_OnClickDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first matching OnClick helper; later equal subscriptions need further calls.
        /// </summary>
        public void remove_OnClick(IPlayOutEvents_OnClickEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int len = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0; (i < len); i++)
                {
                    IPlayOutEvents_SinkHelper sinkHelper = ((IPlayOutEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                    if (((sinkHelper.m_OnClickDelegate != null)
                                && sinkHelper.m_OnClickDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if ((len > 1))
                        {
                            break;
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                        // With the connection point nulled, the next add runs Init, which also
                        // creates a new empty list.
                        this.m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes one helper for OnActivate.
        /// </summary>
        public void add_OnActivate(IPlayOutEvents_OnActivateEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IPlayOutEvents_SinkHelper sinkHelper = new IPlayOutEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // Stores the handler so remove_OnActivate can match it with Delegate.Equals.
                sinkHelper.m_OnActivateDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first matching OnActivate helper and, if it was the last helper of any
        /// event, releases the connection point.
        /// </summary>
        public void remove_OnActivate(IPlayOutEvents_OnActivateEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int len = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0; (i < len); i++)
                {
                    IPlayOutEvents_SinkHelper sinkHelper = ((IPlayOutEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                    if (((sinkHelper.m_OnActivateDelegate != null)
                                && sinkHelper.m_OnActivateDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if ((len > 1))
                        {
                            break;
                        }
                        // The same release path as in every other remove method, so the last
                        // removal of any event releases the connection point.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                        this.m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The constructor makes no COM call; the connection point lookup waits until the first
        /// add.
        /// </summary>
        public IPlayOutEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.UCOMIConnectionPointContainer)(container));
        }

        /// <summary>
        /// Cleanup runs first; GC.SuppressFinalize then removes this object from the finalization
        /// queue, which has no effect if the type defines no finalizer.
        /// </summary>
        public void Dispose()
        {
            Cleanup();
            System.GC.SuppressFinalize(this);
        }
    }
}
