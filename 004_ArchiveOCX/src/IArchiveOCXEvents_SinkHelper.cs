/*
 * Receives event calls through the IArchiveOCXEvents interface and forwards each one to the
 * matching public delegate field, if one has been stored there. Callers in the same assembly
 * create the helper and assign handlers directly to the fields. Every interface method first
 * checks its own field for null, so an event with no handler does nothing. Events that pass a
 * value by ref pass it on by ref, so any change a handler makes reaches the code that raised the
 * event.
 */
namespace ArchiveOCX
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// With ClassInterfaceType.None, COM interop generates no class interface, so COM clients reach
    /// this object only through the interfaces it implements.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class IArchiveOCXEvents_SinkHelper : IArchiveOCXEvents
    {
        /// <summary>
        /// Holds an integer set by outside code. It starts at 0, and nothing in this class reads or
        /// writes it afterwards.
        /// </summary>
        public int m_dwCookie;
        public IArchiveOCXEvents_Exit_EventHandler m_Exit_Delegate;
        public IArchiveOCXEvents_CopyPasteEventHandler m_CopyPasteDelegate;
        public IArchiveOCXEvents_GetFileNameEventHandler m_GetFileNameDelegate;
        public IArchiveOCXEvents_ItemDeleteEventHandler m_ItemDeleteDelegate;
        public IArchiveOCXEvents_DragItemEventHandler m_DragItemDelegate;
        public IArchiveOCXEvents_ItemInsertEventHandler m_ItemInsertDelegate;
        public IArchiveOCXEvents_ItemPlayEventHandler m_ItemPlayDelegate;
        public IArchiveOCXEvents_OnPaintEventHandler m_OnPaintDelegate;
        public IArchiveOCXEvents_OnKeyPressEventHandler m_OnKeyPressDelegate;
        public IArchiveOCXEvents_OnDeactivateEventHandler m_OnDeactivateDelegate;
        public IArchiveOCXEvents_OnDestroyEventHandler m_OnDestroyDelegate;
        public IArchiveOCXEvents_OnDblClickEventHandler m_OnDblClickDelegate;
        public IArchiveOCXEvents_OnCreateEventHandler m_OnCreateDelegate;
        public IArchiveOCXEvents_OnClickEventHandler m_OnClickDelegate;
        public IArchiveOCXEvents_OnActivateEventHandler m_OnActivateDelegate;

        /// <summary>
        /// Because the constructor is internal, only code in this assembly can create a sink. It
        /// starts with a cookie of 0 and no handlers, so every event is ignored until a delegate is
        /// assigned.
        /// </summary>
        internal IArchiveOCXEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_Exit_Delegate = null;
            this.m_CopyPasteDelegate = null;
            this.m_GetFileNameDelegate = null;
            this.m_ItemDeleteDelegate = null;
            this.m_DragItemDelegate = null;
            this.m_ItemInsertDelegate = null;
            this.m_ItemPlayDelegate = null;
            this.m_OnPaintDelegate = null;
            this.m_OnKeyPressDelegate = null;
            this.m_OnDeactivateDelegate = null;
            this.m_OnDestroyDelegate = null;
            this.m_OnDblClickDelegate = null;
            this.m_OnCreateDelegate = null;
            this.m_OnClickDelegate = null;
            this.m_OnActivateDelegate = null;
        }

        /// <summary>
        /// The null check matters because invoking a null delegate throws NullReferenceException.
        /// Since a is passed by ref, a handler that replaces it with a new string hands that string
        /// back to the caller. With no handler, a comes back unchanged.
        /// </summary>
        public void CopyPaste(ref string a)
        {
            if (this.m_CopyPasteDelegate != null)
            {
                this.m_CopyPasteDelegate(ref a);
            }
        }

        /// <summary>
        /// A is passed by value, so nothing a handler does to it can reach the caller.
        /// </summary>
        public void DragItem(string a)
        {
            if (this.m_DragItemDelegate != null)
            {
                this.m_DragItemDelegate(a);
            }
        }

        public void Exit_()
        {
            if (this.m_Exit_Delegate != null)
            {
                this.m_Exit_Delegate();
            }
        }

        /// <summary>
        /// A handler can supply a file name by assigning to a, and the caller reads that value
        /// after this returns.
        /// </summary>
        public void GetFileName(ref string a)
        {
            if (this.m_GetFileNameDelegate != null)
            {
                this.m_GetFileNameDelegate(ref a);
            }
        }

        /// <summary>
        /// As with CopyPaste, a handler may rewrite a, and the caller sees the new value.
        /// </summary>
        public void ItemDelete(ref string a)
        {
            if (this.m_ItemDeleteDelegate != null)
            {
                this.m_ItemDeleteDelegate(ref a);
            }
        }

        public void ItemInsert(ref string a)
        {
            if (this.m_ItemInsertDelegate != null)
            {
                this.m_ItemInsertDelegate(ref a);
            }
        }

        public void ItemPlay(string a)
        {
            if (this.m_ItemPlayDelegate != null)
            {
                this.m_ItemPlayDelegate(a);
            }
        }

        /// <summary>
        /// Events with no arguments just run the handler if one is set.
        /// </summary>
        public void OnActivate()
        {
            if (this.m_OnActivateDelegate != null)
            {
                this.m_OnActivateDelegate();
            }
        }

        public void OnClick()
        {
            if (this.m_OnClickDelegate != null)
            {
                this.m_OnClickDelegate();
            }
        }

        public void OnCreate()
        {
            if (this.m_OnCreateDelegate != null)
            {
                this.m_OnCreateDelegate();
            }
        }

        public void OnDblClick()
        {
            if (this.m_OnDblClickDelegate != null)
            {
                this.m_OnDblClickDelegate();
            }
        }

        public void OnDeactivate()
        {
            if (this.m_OnDeactivateDelegate != null)
            {
                this.m_OnDeactivateDelegate();
            }
        }

        public void OnDestroy()
        {
            if (this.m_OnDestroyDelegate != null)
            {
                this.m_OnDestroyDelegate();
            }
        }

        /// <summary>
        /// A handler can change the short key value through the ref, and the caller sees the
        /// result. With no handler, the value passes through unchanged.
        /// </summary>
        public void OnKeyPress(ref short a)
        {
            if (this.m_OnKeyPressDelegate != null)
            {
                this.m_OnKeyPressDelegate(ref a);
            }
        }

        /// <summary>
        /// Like the other events without arguments, nothing happens when no handler is assigned.
        /// </summary>
        public void OnPaint()
        {
            if (this.m_OnPaintDelegate != null)
            {
                this.m_OnPaintDelegate();
            }
        }
    }
}
