/*
 * Hosts a COM ActiveX control inside Windows Forms by deriving from AxHost and forwarding nearly
 * every property and method to the PlayOutX.IPlayOut interface kept in the ocx field. AxHost
 * drives the lifetime: AttachInterfaces fetches the interface, CreateSink connects an event sink
 * to the control's IPlayOutEvents connection point, and DetachSink breaks that connection again.
 * Until ocx is set, most members throw InvalidActiveXStateException, while Font and Enabled fall
 * back to the values held by the base control. The record members add, insert, read, remove and
 * clear entries on the COM side, and the internal RaiseOn methods fire the public .NET events.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;
namespace AxPlayOutX {
    [AxHost.ClsidAttribute("{d2079eae-bec5-484c-ba03-b2756733e666}")]
    [DesignTimeVisibleAttribute(true)]
    public class AxPlayOut : AxHost {
        
        /// <summary>
        /// The hosted control's interface and the target of every forwarding member. It is null
        /// until AttachInterfaces succeeds, and a failed cast there leaves it null, so the guarded
        /// members then throw InvalidActiveXStateException.
        /// </summary>
        private PlayOutX.IPlayOut ocx;
        
        /// <summary>
        /// Event sink object created in CreateSink and handed this control; the field keeps it
        /// referenced for as long as the connection lives.
        /// </summary>
        private AxPlayOutEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Connection to the COM event source, made in CreateSink and released in DetachSink; it
        /// stays null if CreateSink fails before assigning it.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;
        
        /// <summary>
        /// Passes the class id to AxHost, which creates the COM object from it; it is the same id
        /// as the ClsidAttribute on the class without braces, so the two must change together.
        /// </summary>
        public AxPlayOut() : 
                base("d2079eae-bec5-484c-ba03-b2756733e666") {
        }


        /// <summary>
        /// Hidden serialization, used on every property in this class, keeps the Forms designer
        /// from writing this value into setup code; Browsable(false) also hides it from the
        /// property grid.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(201)]
        [Browsable(false)]
        public virtual bool CtlVisible {
            // Reads the COM control's own Visible property, which is separate from the Visible
            // that the host inherits from Control.
            get {
                // Guard shared by the forwarding members: with no attached interface the call
                // cannot reach the COM object, so it throws an exception naming the member and
                // whether it was a get, a set or a method call.
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("CtlVisible", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Visible;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("CtlVisible", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Visible = value;
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(202)]
        public virtual bool AutoScroll {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("AutoScroll", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AutoScroll;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("AutoScroll", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AutoScroll = value;
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(203)]
        public virtual bool AutoSize {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("AutoSize", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AutoSize;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("AutoSize", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AutoSize = value;
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(204)]
        public virtual PlayOutX.TxActiveFormBorderStyle AxBorderStyle {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("AxBorderStyle", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AxBorderStyle;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("AxBorderStyle", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AxBorderStyle = value;
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(-518)]
        public virtual string Caption {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Caption", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Caption;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Caption", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Caption = value;
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(-501)]
        [ComAliasName("System.UInt32")]
        public virtual System.Drawing.Color Color {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Color", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.Color);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Color", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Color = GetOleColorFromColor(value);
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(-512)]
        [Browsable(true)]
        [ComAliasName("stdole.IFontDisp")]
        public override System.Drawing.Font Font {
            get {
                // Reads from the COM control only when it is attached and AxHost reports its
                // properties as valid; otherwise it returns the Font stored by the base control,
                // for example during creation before AttachInterfaces runs.
                if (((this.ocx != null) 
                            && this.PropsValid())) {
                    return GetFontFromIFont(this.ocx.get_Font());
                }
                return base.Font;
            }
            set {
                // The font is converted to an OLE font first, so the same converted value can be
                // sent to the COM control after the base value is updated.
                stdole.IFontDisp ocxState = ((stdole.IFontDisp)(GetIFontFromFont(value)));
                base.Font = value;
                // With no COM control yet, only the base Font changes; this class does not push it
                // to the control later.
                if ((this.ocx != null)) {
                    this.ocx.let_Font(ocxState);
                }
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(205)]
        public virtual bool KeyPreview {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("KeyPreview", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.KeyPreview;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("KeyPreview", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.KeyPreview = value;
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(206)]
        public virtual int PixelsPerInch {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PixelsPerInch", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PixelsPerInch;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PixelsPerInch", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PixelsPerInch = value;
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(207)]
        public virtual PlayOutX.TxPrintScale PrintScale {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PrintScale", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PrintScale;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PrintScale", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintScale = value;
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(208)]
        public virtual bool Scaled {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Scaled", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Scaled;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Scaled", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Scaled = value;
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(209)]
        [Browsable(false)]
        public virtual bool Active {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Active", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Active;
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(210)]
        [Browsable(false)]
        public virtual bool DropTarget {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DropTarget", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DropTarget;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DropTarget", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DropTarget = value;
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(211)]
        [Browsable(false)]
        public virtual string HelpFile {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("HelpFile", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.HelpFile;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("HelpFile", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.HelpFile = value;
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(212)]
        [Browsable(false)]
        public virtual bool ScreenSnap {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ScreenSnap", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ScreenSnap;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ScreenSnap", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ScreenSnap = value;
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(213)]
        [Browsable(false)]
        public virtual int SnapBuffer {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("SnapBuffer", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SnapBuffer;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("SnapBuffer", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SnapBuffer = value;
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(214)]
        [Browsable(false)]
        public virtual bool DoubleBuffered {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DoubleBuffered", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DoubleBuffered;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DoubleBuffered", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DoubleBuffered = value;
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(215)]
        [Browsable(false)]
        public virtual bool AlignDisabled {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("AlignDisabled", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AlignDisabled;
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(216)]
        [Browsable(false)]
        public virtual int VisibleDockClientCount {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("VisibleDockClientCount", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VisibleDockClientCount;
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(-514)]
        [Browsable(false)]
        public override bool Enabled {
            get {
                // Same fallback as Font: the base value is returned until the COM control is
                // attached and its properties are valid.
                if (((this.ocx != null) 
                            && this.PropsValid())) {
                    return this.ocx.Enabled;
                }
                return base.Enabled;
            }
            set {
                // The base value is set first, even without a COM control, so the host's state is
                // updated in every case; the COM control receives the value only when attached.
                base.Enabled = value;
                if ((this.ocx != null)) {
                    this.ocx.Enabled = value;
                }
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(219)]
        public virtual int RecordCount {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("RecordCount", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.RecordCount;
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(225)]
        public virtual int GetSelectedIndex {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("GetSelectedIndex", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.GetSelectedIndex;
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(229)]
        [Browsable(false)]
        public virtual sbyte AccessLevel {
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("AccessLevel", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AccessLevel = value;
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(230)]
        [Browsable(false)]
        public virtual bool WMPVisible {
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("WMPVisible", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.WMPVisible = value;
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(231)]
        public virtual sbyte Modified {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Modified", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Modified;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Modified", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Modified = value;
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(234)]
        [Browsable(false)]
        public virtual string Lang {
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Lang", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Lang = value;
            }
        }
        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(235)]
        [Browsable(false)]
        public virtual sbyte ListType {
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ListType", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ListType = value;
            }
        }

        /// <summary>
        /// Each public event is fired only by its matching internal RaiseOn method at the end of
        /// the class.
        /// </summary>
        public event IPlayOutEvents_PlayEventHandler Play;

        public event IPlayOutEvents_OnSendToStudioEventHandler OnSendToStudio;

        /// <summary>
        /// Events typed as EventHandler carry plain System.EventArgs, so their handlers get no data
        /// beyond the sender.
        /// </summary>
        public event EventHandler OnPaint;

        public event IPlayOutEvents_OnKeyPressEventHandler OnKeyPress;

        public event EventHandler OnDeactivate;

        public event EventHandler OnDestroy;

        public event EventHandler OnDblClick;

        public event EventHandler OnCreate;

        public event EventHandler OnClick;

        public event EventHandler OnActivate;

        /// <summary>
        /// The string comes back through an out parameter rather than a return value; it is set to
        /// null first and then overwritten by the COM call.
        /// </summary>
        public virtual void GetItemValue(long iD, sbyte item, out string value) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetItemValue", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            value = null;
            this.ocx.GetItemValue(iD, item, out value);
        }
        
        /// <summary>
        /// iD is a 64-bit long and item an sbyte; both are forwarded unchanged to the COM member.
        /// </summary>
        public virtual void SetItemValue(long iD, sbyte item, string value) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetItemValue", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetItemValue(iD, item, value);
        }
        
        /// <summary>
        /// The wrapper keeps no count of BeginUpdate and EndUpdate calls, so pairing them is left
        /// to the caller and the COM control.
        /// </summary>
        public virtual void EndUpdate() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("EndUpdate", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.EndUpdate();
        }
        
        public virtual void BeginUpdate() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("BeginUpdate", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.BeginUpdate();
        }
        
        public virtual void sendAPL() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("sendAPL", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.sendAPL();
        }
        
        /// <summary>
        /// The file name goes to the COM control unchanged; no existence or null check happens on
        /// the .NET side.
        /// </summary>
        public virtual void OpenAPL(string fileName) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("OpenAPL", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.OpenAPL(fileName);
        }
        
        /// <summary>
        /// Positions the new record by an int index, whereas AddRecord takes a long iD in the same
        /// first slot; the other 24 arguments match AddRecord in name and order.
        /// </summary>
        public virtual void InsertRecord(int index, long prgID, long sliceID, sbyte fader, sbyte state, sbyte status, string program_, string title, System.DateTime start, int duration, System.DateTime stop, sbyte fadeIn, sbyte fadeOut, sbyte source, sbyte class_, string fileName, string filePath, sbyte stopAction, string comment, sbyte cue, sbyte sent, int markIn, int markOut, sbyte studio, sbyte strm) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("InsertRecord", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Arguments are forwarded strictly by position, and many are sbyte, so swapping two of
            // them still compiles but stores values in the wrong fields.
            this.ocx.InsertRecord(index, prgID, sliceID, fader, state, status, program_, title, start, duration, stop, fadeIn, fadeOut, source, class_, fileName, filePath, stopAction, comment, cue, sent, markIn, markOut, studio, strm);
        }
        
        /// <summary>
        /// DeInit and Init are forwarded with no local state change; the wrapper does not track
        /// whether Init has run.
        /// </summary>
        public virtual void DeInit() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("DeInit", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.DeInit();
        }
        
        public virtual void Init() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Init", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Init();
        }
        
        /// <summary>
        /// No range check against RecordCount is made here; the index goes to COM as given.
        /// </summary>
        public virtual void RemoveRecord(int index) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("RemoveRecord", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.RemoveRecord(index);
        }
        
        /// <summary>
        /// Returns the fields in a different order from AddRecord: status comes before state, title
        /// follows state, filePath precedes fileName, and prgID and sliceID sit near the end. Match
        /// callers to this signature, not to AddRecord's.
        /// </summary>
        public virtual void GetRecord(int index, out long iD, out sbyte fader, out string prg, out sbyte status, out sbyte state, out string title, out System.DateTime start, out int duration, out System.DateTime stop, out sbyte class_, out string filePath, out string fileName, out sbyte stopAction, out sbyte source, out sbyte fadeIn, out sbyte fadeOut, out string comment, out long prgID, out long sliceID, out sbyte cue, out sbyte sent, out int markIn, out int markOut, out sbyte studio, out sbyte strm) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetRecord", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Each output starts at null, zero or default(DateTime); the COM call then supplies
            // the actual values.
            iD = 0;
            fader = 0;
            prg = null;
            status = 0;
            state = 0;
            title = null;
            start = default(System.DateTime);
            duration = 0;
            stop = default(System.DateTime);
            class_ = 0;
            filePath = null;
            fileName = null;
            stopAction = 0;
            source = 0;
            fadeIn = 0;
            fadeOut = 0;
            comment = null;
            prgID = 0;
            sliceID = 0;
            cue = 0;
            sent = 0;
            markIn = 0;
            markOut = 0;
            studio = 0;
            strm = 0;
            this.ocx.GetRecord(index, out iD, out fader, out prg, out status, out state, out title, out start, out duration, out stop, out class_, out filePath, out fileName, out stopAction, out source, out fadeIn, out fadeOut, out comment, out prgID, out sliceID, out cue, out sent, out markIn, out markOut, out studio, out strm);
        }
        
        /// <summary>
        /// The result comes back through the out bool, which is set to false first and then written
        /// by the COM call.
        /// </summary>
        public virtual void Compile(out bool value) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Compile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            value = false;
            this.ocx.Compile(out value);
        }
        
        /// <summary>
        /// Clears only on the COM side; the wrapper holds no record list of its own.
        /// </summary>
        public virtual void ClearList() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("ClearList", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ClearList();
        }
        
        /// <summary>
        /// Takes a caller-supplied 64-bit iD as its first argument instead of a position; the
        /// remaining arguments follow the same order as InsertRecord.
        /// </summary>
        public virtual void AddRecord(long iD, long prgID, long sliceID, sbyte fader, sbyte state, sbyte status, string program_, string title, System.DateTime start, int duration, System.DateTime stop, sbyte fadeIn, sbyte fadeOut, sbyte source, sbyte class_, string fileName, string filePath, sbyte stopAction, string comment, sbyte cue, sbyte sent, int markIn, int markOut, sbyte studio, sbyte strm) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("AddRecord", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.AddRecord(iD, prgID, sliceID, fader, state, status, program_, title, start, duration, stop, fadeIn, fadeOut, source, class_, fileName, filePath, stopAction, comment, cue, sent, markIn, markOut, studio, strm);
        }
        
        /// <summary>
        /// Called by AxHost to connect events; it depends on ocx already being set by
        /// AttachInterfaces, because the cookie connects to that object.
        /// </summary>
        protected override void CreateSink() {
            try {
                // The multicaster is given this control, and because the RaiseOn methods are
                // internal, it can reach them from within the assembly.
                this.eventMulticaster = new AxPlayOutEventMulticaster(this);
                // Connects the sink to the COM object's IPlayOutEvents connection point; if this
                // throws, the exception is swallowed below, cookie stays null and no events
                // arrive.
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(PlayOutX.IPlayOutEvents));
            }
            catch (Exception) {
            }
        }
        
        /// <summary>
        /// If CreateSink never set cookie, Disconnect is reached on a null reference and the
        /// resulting exception is caught, so teardown continues either way.
        /// </summary>
        protected override void DetachSink() {
            try {
                this.cookie.Disconnect();
            }
            catch (Exception) {
            }
        }
        
        /// <summary>
        /// AxHost calls this once the COM object exists; if the object does not implement IPlayOut,
        /// the cast throws, the exception is caught here and ocx stays null.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                this.ocx = ((PlayOutX.IPlayOut)(this.GetOcx()));
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// The null-conditional call means nothing happens when no handler is attached, and the
        /// given sender is forwarded as is rather than replaced by this control.
        /// </summary>
        internal void RaiseOnPlay(object sender, IPlayOutEvents_PlayEvent e) {
            this.Play?.Invoke(sender, e);
        }

        internal void RaiseOnOnSendToStudio(object sender, IPlayOutEvents_OnSendToStudioEvent e) {
            this.OnSendToStudio?.Invoke(sender, e);
        }

        /// <summary>
        /// Same pattern for the EventHandler events: the EventArgs instance is passed on untouched.
        /// </summary>
        internal void RaiseOnOnPaint(object sender, System.EventArgs e) {
            this.OnPaint?.Invoke(sender, e);
        }

        internal void RaiseOnOnKeyPress(object sender, IPlayOutEvents_OnKeyPressEvent e) {
            this.OnKeyPress?.Invoke(sender, e);
        }

        internal void RaiseOnOnDeactivate(object sender, System.EventArgs e) {
            this.OnDeactivate?.Invoke(sender, e);
        }

        internal void RaiseOnOnDestroy(object sender, System.EventArgs e) {
            this.OnDestroy?.Invoke(sender, e);
        }

        internal void RaiseOnOnDblClick(object sender, System.EventArgs e) {
            this.OnDblClick?.Invoke(sender, e);
        }

        internal void RaiseOnOnCreate(object sender, System.EventArgs e) {
            this.OnCreate?.Invoke(sender, e);
        }

        internal void RaiseOnOnClick(object sender, System.EventArgs e) {
            this.OnClick?.Invoke(sender, e);
        }

        /// <summary>
        /// Last of the raisers; there are ten events and ten RaiseOn methods, one for each event.
        /// </summary>
        internal void RaiseOnOnActivate(object sender, System.EventArgs e) {
            this.OnActivate?.Invoke(sender, e);
        }
    }
}
