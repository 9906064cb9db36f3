/*
 * Turns callbacks from the ArchiveOCX control's IArchiveOCXEvents interface into .NET events on
 * the owning AxArchiveOCX. Each callback wraps its arguments in an event object and calls the
 * parent's matching RaiseOn method. For ref parameters it then copies the value from the event
 * object back, so a handler can change what the control receives. Callbacks with no arguments pass
 * a new EventArgs instead.
 */
namespace AxArchiveOCX

{
    #pragma warning disable CS1591
    
    #pragma warning disable CS0108
    
    #pragma warning disable CS1574

    /// <summary>
    /// Every method dereferences parent, so the constructor must receive a non-null AxArchiveOCX
    /// before the control fires any event.
    /// </summary>
    public class AxArchiveOCXEventMulticaster : ArchiveOCX.IArchiveOCXEvents
    {
        private AxArchiveOCX parent;
    
        public AxArchiveOCXEventMulticaster(AxArchiveOCX parent)
        {
            this.parent = parent;
        }
    
        public virtual void Exit_()
        {
            System.EventArgs e = new System.EventArgs();
            // The sender passed to handlers is the parent control, not this multicaster.
            parent.RaiseOnExit_(parent, e);
        }
    
        /// <summary>
        /// Handlers may replace e.fileName, and the value read back after raising is returned
        /// through the ref parameter: if a handler sets it to another path, the caller's fileName
        /// becomes that path.
        /// </summary>
        public virtual void CopyPaste(ref string fileName)
        {
            IArchiveOCXEvents_CopyPasteEvent e = new IArchiveOCXEvents_CopyPasteEvent(fileName);
            parent.RaiseOnCopyPaste(parent, e);
            fileName = e.fileName;
        }
    
        public virtual void GetFileName(ref string fileName)
        {
            IArchiveOCXEvents_GetFileNameEvent e = new IArchiveOCXEvents_GetFileNameEvent(fileName);
            parent.RaiseOnGetFileName(parent, e);
            fileName = e.fileName;
        }
    
        public virtual void ItemDelete(ref string fileName)
        {
            IArchiveOCXEvents_ItemDeleteEvent e = new IArchiveOCXEvents_ItemDeleteEvent(fileName);
            parent.RaiseOnItemDelete(parent, e);
            fileName = e.fileName;
        }
    
        /// <summary>
        /// Here the name is passed by value, so any change a handler makes to e.fileName goes
        /// nowhere.
        /// </summary>
        public virtual void DragItem(string fileName)
        {
            IArchiveOCXEvents_DragItemEvent e = new IArchiveOCXEvents_DragItemEvent(fileName);
            parent.RaiseOnDragItem(parent, e);
        }
    
        public virtual void ItemInsert(ref string fileName)
        {
            IArchiveOCXEvents_ItemInsertEvent e = new IArchiveOCXEvents_ItemInsertEvent(fileName);
            parent.RaiseOnItemInsert(parent, e);
            fileName = e.fileName;
        }
    
        /// <summary>
        /// Like DragItem, this is a by-value callback with no copy-back.
        /// </summary>
        public virtual void ItemPlay(string fileName)
        {
            IArchiveOCXEvents_ItemPlayEvent e = new IArchiveOCXEvents_ItemPlayEvent(fileName);
            parent.RaiseOnItemPlay(parent, e);
        }
    
        public virtual void OnPaint()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnOnPaint(parent, e);
        }
    
        /// <summary>
        /// This uses the same copy-back as the file-name callbacks, but for a short key code, so a
        /// handler can change e.key to replace the key the caller gets.
        /// </summary>
        public virtual void OnKeyPress(ref short key)
        {
            IArchiveOCXEvents_OnKeyPressEvent e = new IArchiveOCXEvents_OnKeyPressEvent(key);
            parent.RaiseOnOnKeyPress(parent, e);
            key = e.key;
        }
    
        public virtual void OnDeactivate()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnOnDeactivate(parent, e);
        }
    
        public virtual void OnDestroy()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnOnDestroy(parent, e);
        }
    
        public virtual void OnDblClick()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnOnDblClick(parent, e);
        }
    
        public virtual void OnCreate()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnOnCreate(parent, e);
        }
    
        public virtual void OnClick()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnOnClick(parent, e);
        }
    
        public virtual void OnActivate()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnOnActivate(parent, e);
        }
    }
    #pragma warning restore CS1591

}
