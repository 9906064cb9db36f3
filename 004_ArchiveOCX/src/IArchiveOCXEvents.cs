/*
 * Declares the archive control's COM event interface, the .NET event interface and delegates built
 * on it, and the finalizer and cleanup of the event provider that links them. The control calls
 * the dispatch methods of IArchiveOCXEvents by DispId. Cleanup ends that link: under a lock on the
 * provider it unadvises every sink by its cookie and releases the connection point. It runs from
 * the finalizer at the latest.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ArchiveOCX
{
    /// <summary>
    /// The archive control's source (event) interface. Its DispIds are not known from the control's type library
    /// and follow the PlayOutX control's numbering: the ActiveForm's events 201-208, then the archive's own.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("406A27EC-4C5E-446B-9BC4-CF521DBAED73"), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface IArchiveOCXEvents
    {
        /// <summary>
        /// The control dispatches each event by its DispId alone, so a wrong number here routes the
        /// call to another method or to none; the order and names of the methods play no part in
        /// it.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(201)]
        void OnActivate();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(202)]
        void OnClick();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(203)]
        void OnCreate();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(204)]
        void OnDblClick();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(205)]
        void OnDestroy();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(206)]
        void OnDeactivate();

        /// <summary>
        /// Key is marshalled in both directions, so a handler that changes it hands the new key
        /// code back to the control.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(207)]
        void OnKeyPress([In, Out] ref short Key);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(208)]
        void OnPaint();

        /// <summary>
        /// ItemPlay and DragItem get the file name in only. ItemInsert, ItemDelete, GetFileName and
        /// CopyPaste take it by reference, so the string a handler leaves in FileName is returned
        /// to the control as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(209)]
        void ItemPlay([In, MarshalAs(UnmanagedType.BStr)] string FileName);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(210)]
        void ItemInsert([In, Out, MarshalAs(UnmanagedType.BStr)] ref string FileName);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(211)]
        void DragItem([In, MarshalAs(UnmanagedType.BStr)] string FileName);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(212)]
        void ItemDelete([In, Out, MarshalAs(UnmanagedType.BStr)] ref string FileName);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(213)]
        void GetFileName([In, Out, MarshalAs(UnmanagedType.BStr)] ref string FileName);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(214)]
        void CopyPaste([In, Out, MarshalAs(UnmanagedType.BStr)] ref string FileName);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(215)]
        void Exit_();
    }

    /// <summary>
    /// The .NET events of the archive control's event source, provided by IArchiveOCXEvents_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(IArchiveOCXEvents), typeof(IArchiveOCXEvents_EventProvider)), ComVisible(false)]
    public interface IArchiveOCXEvents_Event
    {
        /// <summary>
        /// The ComEventInterface attribute names IArchiveOCXEvents_EventProvider as the class whose
        /// add and remove methods serve these events; each event uses the delegate of the same name
        /// declared below.
        /// </summary>
        event IArchiveOCXEvents_OnActivateEventHandler OnActivate;
        event IArchiveOCXEvents_OnClickEventHandler OnClick;
        event IArchiveOCXEvents_OnCreateEventHandler OnCreate;
        event IArchiveOCXEvents_OnDblClickEventHandler OnDblClick;
        event IArchiveOCXEvents_OnDestroyEventHandler OnDestroy;
        event IArchiveOCXEvents_OnDeactivateEventHandler OnDeactivate;
        event IArchiveOCXEvents_OnKeyPressEventHandler OnKeyPress;
        event IArchiveOCXEvents_OnPaintEventHandler OnPaint;
        event IArchiveOCXEvents_ItemPlayEventHandler ItemPlay;
        event IArchiveOCXEvents_ItemInsertEventHandler ItemInsert;
        event IArchiveOCXEvents_DragItemEventHandler DragItem;
        event IArchiveOCXEvents_ItemDeleteEventHandler ItemDelete;
        event IArchiveOCXEvents_GetFileNameEventHandler GetFileName;
        event IArchiveOCXEvents_CopyPasteEventHandler CopyPaste;
        event IArchiveOCXEvents_Exit_EventHandler Exit_;
    }

    /// <summary>
    /// The delegates are not COM-visible, since only .NET handlers use them; their parameters carry
    /// the same marshalling as the matching methods of IArchiveOCXEvents.
    /// </summary>
    [ComVisible(false)]
    public delegate void IArchiveOCXEvents_OnActivateEventHandler();

    [ComVisible(false)]
    public delegate void IArchiveOCXEvents_OnClickEventHandler();

    [ComVisible(false)]
    public delegate void IArchiveOCXEvents_OnCreateEventHandler();

    [ComVisible(false)]
    public delegate void IArchiveOCXEvents_OnDblClickEventHandler();

    [ComVisible(false)]
    public delegate void IArchiveOCXEvents_OnDestroyEventHandler();

    [ComVisible(false)]
    public delegate void IArchiveOCXEvents_OnDeactivateEventHandler();

    [ComVisible(false)]
    public delegate void IArchiveOCXEvents_OnKeyPressEventHandler([In, Out] ref short Key);

    [ComVisible(false)]
    public delegate void IArchiveOCXEvents_OnPaintEventHandler();

    [ComVisible(false)]
    public delegate void IArchiveOCXEvents_ItemPlayEventHandler([In, MarshalAs(UnmanagedType.BStr)] string FileName);

    [ComVisible(false)]
    public delegate void IArchiveOCXEvents_ItemInsertEventHandler([In, Out, MarshalAs(UnmanagedType.BStr)] ref string FileName);

    [ComVisible(false)]
    public delegate void IArchiveOCXEvents_DragItemEventHandler([In, MarshalAs(UnmanagedType.BStr)] string FileName);

    [ComVisible(false)]
    public delegate void IArchiveOCXEvents_ItemDeleteEventHandler([In, Out, MarshalAs(UnmanagedType.BStr)] ref string FileName);

    [ComVisible(false)]
    public delegate void IArchiveOCXEvents_GetFileNameEventHandler([In, Out, MarshalAs(UnmanagedType.BStr)] ref string FileName);

    [ComVisible(false)]
    public delegate void IArchiveOCXEvents_CopyPasteEventHandler([In, Out, MarshalAs(UnmanagedType.BStr)] ref string FileName);

    [ComVisible(false)]
    public delegate void IArchiveOCXEvents_Exit_EventHandler();

    internal sealed partial class IArchiveOCXEvents_EventProvider
    {
        /// <summary>
        /// The finalizer runs Cleanup, so sinks still advised when the provider is collected are
        /// unadvised and the connection point is released then at the latest.
        /// </summary>
        ~IArchiveOCXEvents_EventProvider()
        {
            Cleanup();
        }

        /// <summary>
        /// Unadvises every sink and lets the connection point go.
        /// </summary>
        private void Cleanup()
        {
            // Locking the provider itself keeps Cleanup from interleaving with any other code that
            // holds the same lock while it walks the sinks.
            System.Threading.Monitor.Enter(this);
            try
            {
                // With no connection point there is nothing to unadvise; the return still passes
                // through finally, which sets both fields to null and releases the lock.
                if (m_ConnectionPoint == null)
                    return;
                // Each sink is unadvised with the cookie stored in its m_dwCookie.
                foreach (IArchiveOCXEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                    m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                // ReleaseComObject drops the wrapper's reference to the connection point now,
                // instead of leaving it to the wrapper's own finalization.
                Marshal.ReleaseComObject(m_ConnectionPoint);
            }
            catch (System.Exception)
            {
            }
            finally
            {
                // Any exception from Unadvise or ReleaseComObject is swallowed, and the fields are
                // cleared either way, so a failed Cleanup is not retried and a second call returns
                // at the null check.
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
                System.Threading.Monitor.Exit(this);
            }
        }
    }
}
