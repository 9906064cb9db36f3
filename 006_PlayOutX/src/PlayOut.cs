/*
 * Declares the PlayOut control's coclass interface, its .NET event interface, the sink that
 * receives the control's events, and the event provider's explicit event members, finalizer and
 * cleanup. The control raises each event on an advised IPlayOutEvents_SinkHelper, which calls the
 * delegate stored for that event. Cleanup takes a lock on the provider and runs from its finalizer
 * at the latest; it unadvises every sink by its cookie and releases the connection point.
 */
using System;
using System.Runtime.InteropServices;

namespace PlayOutX
{
    /// <summary>
    /// The control's coclass interface: IPlayOut with the events of IPlayOutEvents.
    /// </summary>
    [ComImport, Guid("D491BF17-8264-48B1-84E4-E1BFB08AC35E"), CoClass(typeof(PlayOutClass))]
    public interface PlayOut : IPlayOut, IPlayOutEvents_Event
    {
    }

    /// <summary>
    /// The .NET side of the control's event source. Its provider offers the add_/remove_ methods of each event.
    /// </summary>
    [ComEventInterface(typeof(IPlayOutEvents), typeof(IPlayOutEvents_EventProvider)), ComVisible(false)]
    public interface IPlayOutEvents_Event
    {
        /// <summary>
        /// Adding or removing a handler on any of these events calls the provider's add_ or remove_
        /// method of that event, as the explicit members of IPlayOutEvents_EventProvider below
        /// show.
        /// </summary>
        event IPlayOutEvents_PlayEventHandler Play;
        event IPlayOutEvents_OnSendToStudioEventHandler OnSendToStudio;
        event IPlayOutEvents_OnPaintEventHandler OnPaint;
        event IPlayOutEvents_OnKeyPressEventHandler OnKeyPress;
        event IPlayOutEvents_OnDeactivateEventHandler OnDeactivate;
        event IPlayOutEvents_OnDestroyEventHandler OnDestroy;
        event IPlayOutEvents_OnDblClickEventHandler OnDblClick;
        event IPlayOutEvents_OnCreateEventHandler OnCreate;
        event IPlayOutEvents_OnClickEventHandler OnClick;
        event IPlayOutEvents_OnActivateEventHandler OnActivate;
    }

    /// <summary>
    /// One advised sink of the event provider: hands each event the control raises to its delegate, if set.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class IPlayOutEvents_SinkHelper : IPlayOutEvents
    {
        /// <summary>
        /// The cookie under which this sink is advised; Cleanup passes it to Unadvise, so it must
        /// stay as set while the sink is advised.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// One delegate per event. A null field leaves that event without a handler, and the method
        /// for it then returns doing nothing.
        /// </summary>
        public IPlayOutEvents_PlayEventHandler m_PlayDelegate;
        public IPlayOutEvents_OnSendToStudioEventHandler m_OnSendToStudioDelegate;
        public IPlayOutEvents_OnPaintEventHandler m_OnPaintDelegate;
        public IPlayOutEvents_OnKeyPressEventHandler m_OnKeyPressDelegate;
        public IPlayOutEvents_OnDeactivateEventHandler m_OnDeactivateDelegate;
        public IPlayOutEvents_OnDestroyEventHandler m_OnDestroyDelegate;
        public IPlayOutEvents_OnDblClickEventHandler m_OnDblClickDelegate;
        public IPlayOutEvents_OnCreateEventHandler m_OnCreateDelegate;
        public IPlayOutEvents_OnClickEventHandler m_OnClickDelegate;
        public IPlayOutEvents_OnActivateEventHandler m_OnActivateDelegate;

        /// <summary>
        /// Internal, so only code in this assembly can create sinks.
        /// </summary>
        internal IPlayOutEvents_SinkHelper()
        {
        }

        /// <summary>
        /// Passes the file name and index from the control on unchanged; with no delegate set, the
        /// event is dropped.
        /// </summary>
        public void Play(string Vt_FIleName, int Index)
        {
            if (m_PlayDelegate != null)
                m_PlayDelegate(Vt_FIleName, Index);
        }

        public void OnSendToStudio(string AplFile)
        {
            if (m_OnSendToStudioDelegate != null)
                m_OnSendToStudioDelegate(AplFile);
        }

        public void OnPaint()
        {
            if (m_OnPaintDelegate != null)
                m_OnPaintDelegate();
        }

        /// <summary>
        /// Key goes to the delegate by reference, so a key code the handler changes returns to the
        /// control through this method's ref parameter.
        /// </summary>
        public void OnKeyPress(ref short Key)
        {
            if (m_OnKeyPressDelegate != null)
                m_OnKeyPressDelegate(ref Key);
        }

        public void OnDeactivate()
        {
            if (m_OnDeactivateDelegate != null)
                m_OnDeactivateDelegate();
        }

        public void OnDestroy()
        {
            if (m_OnDestroyDelegate != null)
                m_OnDestroyDelegate();
        }

        public void OnDblClick()
        {
            if (m_OnDblClickDelegate != null)
                m_OnDblClickDelegate();
        }

        public void OnCreate()
        {
            if (m_OnCreateDelegate != null)
                m_OnCreateDelegate();
        }

        public void OnClick()
        {
            if (m_OnClickDelegate != null)
                m_OnClickDelegate();
        }

        public void OnActivate()
        {
            if (m_OnActivateDelegate != null)
                m_OnActivateDelegate();
        }
    }

    internal sealed partial class IPlayOutEvents_EventProvider
    {
        // The interface's events, through the provider's add_ and remove_ methods.
        event IPlayOutEvents_PlayEventHandler IPlayOutEvents_Event.Play { add { add_Play(value); } remove { remove_Play(value); } }
        /// <summary>
        /// Like Play above, each event is implemented explicitly, so it can be reached only through
        /// an IPlayOutEvents_Event reference, and it forwards to the add_ or remove_ method of the
        /// same name.
        /// </summary>
        event IPlayOutEvents_OnSendToStudioEventHandler IPlayOutEvents_Event.OnSendToStudio { add { add_OnSendToStudio(value); } remove { remove_OnSendToStudio(value); } }
        event IPlayOutEvents_OnPaintEventHandler IPlayOutEvents_Event.OnPaint { add { add_OnPaint(value); } remove { remove_OnPaint(value); } }
        event IPlayOutEvents_OnKeyPressEventHandler IPlayOutEvents_Event.OnKeyPress { add { add_OnKeyPress(value); } remove { remove_OnKeyPress(value); } }
        event IPlayOutEvents_OnDeactivateEventHandler IPlayOutEvents_Event.OnDeactivate { add { add_OnDeactivate(value); } remove { remove_OnDeactivate(value); } }
        event IPlayOutEvents_OnDestroyEventHandler IPlayOutEvents_Event.OnDestroy { add { add_OnDestroy(value); } remove { remove_OnDestroy(value); } }
        event IPlayOutEvents_OnDblClickEventHandler IPlayOutEvents_Event.OnDblClick { add { add_OnDblClick(value); } remove { remove_OnDblClick(value); } }
        event IPlayOutEvents_OnCreateEventHandler IPlayOutEvents_Event.OnCreate { add { add_OnCreate(value); } remove { remove_OnCreate(value); } }
        event IPlayOutEvents_OnClickEventHandler IPlayOutEvents_Event.OnClick { add { add_OnClick(value); } remove { remove_OnClick(value); } }
        event IPlayOutEvents_OnActivateEventHandler IPlayOutEvents_Event.OnActivate { add { add_OnActivate(value); } remove { remove_OnActivate(value); } }

        /// <summary>
        /// Running Cleanup here unadvises any sinks still advised when the provider is collected.
        /// </summary>
        ~IPlayOutEvents_EventProvider()
        {
            Cleanup();
        }

        /// <summary>
        /// Unadvises every sink and lets the connection point go.
        /// </summary>
        private void Cleanup()
        {
            // Locks the provider itself, so Cleanup does not interleave with other code holding
            // the same lock.
            System.Threading.Monitor.Enter(this);
            try
            {
                // The early return still runs finally, which clears both fields and releases the
                // lock.
                if (m_ConnectionPoint == null)
                    return;
                // Every sink is unadvised with its own m_dwCookie before the connection point is
                // released.
                foreach (IPlayOutEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                    m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                // ReleaseComObject drops the wrapper's reference now, instead of leaving it to the
                // wrapper's finalization.
                Marshal.ReleaseComObject(m_ConnectionPoint);
            }
            catch (Exception)
            {
            }
            finally
            {
                // Exceptions from Unadvise or the release are swallowed and both fields are
                // cleared regardless, so any later call returns at the null check.
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
                System.Threading.Monitor.Exit(this);
            }
        }
    }
}
