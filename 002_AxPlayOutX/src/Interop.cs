/*
 * Turns callbacks on the PlayOutX.IPlayOutEvents interface into calls on an AxPlayOut instance.
 * AxPlayOutEventMulticaster receives each callback, packs its arguments into one of the argument
 * classes here or into a plain EventArgs, and passes it with the parent as sender to the matching
 * RaiseOn method. The delegates give handler signatures for the argument classes.
 */
namespace AxPlayOutX {


    /// <summary>
    /// Carries the file name and index from a Play callback; both fields are public and set only by
    /// the constructor.
    /// </summary>
    public class IPlayOutEvents_PlayEvent {
    
        public System.String vt_FIleName;
        
        public System.Int32 index;

        public IPlayOutEvents_PlayEvent(System.String vt_FIleName, System.Int32 index) {
            this.vt_FIleName = vt_FIleName;
            this.index = index;
        }
    }

    public class IPlayOutEvents_OnSendToStudioEvent {
    
        public System.String aplFile;

        public IPlayOutEvents_OnSendToStudioEvent(System.String aplFile) {
            this.aplFile = aplFile;
        }
    }

    /// <summary>
    /// The key field is public and writable, so its value after the raise call is what OnKeyPress
    /// hands back to its caller.
    /// </summary>
    public class IPlayOutEvents_OnKeyPressEvent {
    
        public System.Int16 key;

        public IPlayOutEvents_OnKeyPressEvent(System.Int16 key) {
            this.key = key;
        }
    }

    public class AxPlayOutEventMulticaster : PlayOutX.IPlayOutEvents {
        
        /// <summary>
        /// The AxPlayOut passed in at construction receives every forwarded event and is also
        /// passed as the sender.
        /// </summary>
        private AxPlayOut parent;
        
        public AxPlayOutEventMulticaster(AxPlayOut parent) {
            this.parent = parent;
        }
        
        public virtual void Play(string vt_FIleName, int index) {
            IPlayOutEvents_PlayEvent e = new IPlayOutEvents_PlayEvent(vt_FIleName, index);
            this.parent.RaiseOnPlay(this.parent, e);
        }
        
        public virtual void OnSendToStudio(string aplFile) {
            IPlayOutEvents_OnSendToStudioEvent e = new IPlayOutEvents_OnSendToStudioEvent(aplFile);
            this.parent.RaiseOnOnSendToStudio(this.parent, e);
        }
        
        public virtual void OnPaint() {
            // Callbacks with no arguments get a new, empty EventArgs on each call.
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnOnPaint(this.parent, e);
        }
        
        public virtual void OnKeyPress(ref short key) {
            IPlayOutEvents_OnKeyPressEvent e = new IPlayOutEvents_OnKeyPressEvent(key);
            this.parent.RaiseOnOnKeyPress(this.parent, e);
            // Writes e.key back into the ref argument, so the callback's caller receives any value
            // the key holds after the raise call.
            key = e.key;
        }
        
        public virtual void OnDeactivate() {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnOnDeactivate(this.parent, e);
        }
        
        public virtual void OnDestroy() {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnOnDestroy(this.parent, e);
        }
        
        public virtual void OnDblClick() {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnOnDblClick(this.parent, e);
        }
        
        public virtual void OnCreate() {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnOnCreate(this.parent, e);
        }
        
        public virtual void OnClick() {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnOnClick(this.parent, e);
        }
        
        public virtual void OnActivate() {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnOnActivate(this.parent, e);
        }
    }

    /// <summary>
    /// Handler signature for key-press events; the sender is the AxPlayOut, since the multicaster
    /// passes its parent.
    /// </summary>
    public delegate void IPlayOutEvents_OnKeyPressEventHandler(object sender, AxPlayOutX.IPlayOutEvents_OnKeyPressEvent e);
    
    public delegate void IPlayOutEvents_OnSendToStudioEventHandler(object sender, AxPlayOutX.IPlayOutEvents_OnSendToStudioEvent e);
    
    public delegate void IPlayOutEvents_PlayEventHandler(object sender, AxPlayOutX.IPlayOutEvents_PlayEvent e);
}
