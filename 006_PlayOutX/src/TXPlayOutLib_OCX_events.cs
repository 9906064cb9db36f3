/*
 * Declares the creatable COM class for the control, the managed delegate types for its events, and
 * the IDispatch source interface the control calls to raise them. Code creates a PlayOutClass,
 * calls its IPlayOut members (which the runtime forwards to the COM object) and subscribes to its
 * events with the delegates. The control fires each event as an IDispatch call on IPlayOutEvents,
 * identified by DispId, and each delegate mirrors that call's parameters. The class keeps no state
 * of its own: every member is extern and backed by the COM object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace PlayOutX
{
	/// <summary>
	/// Because of ComImport, new PlayOutClass() makes the runtime create the COM object registered
	/// under this Guid. ComSourceInterfaces takes interface names each ended by a null character,
	/// plus a closing null, and here names only IPlayOutEvents as the event source.
	/// ClassInterfaceType.None means no class interface is generated, so COM sees the object only
	/// through the interfaces it lists.
	/// </summary>
	[ComImport, ComSourceInterfaces("PlayOutX.IPlayOutEvents\0\0"), 
	 ClassInterface(ClassInterfaceType.None), Guid("D2079EAE-BEC5-484C-BA03-B2756733E666"),
	 TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
	public class PlayOutClass : IPlayOut, PlayOut, IPlayOutEvents_Event
	{
		// The properties of IPlayOut.
		[DispId(201)]
		public virtual extern bool Visible { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		/// <summary>
		/// Each virtual extern member implements the IPlayOut member of the same name and repeats
		/// its DispId. Its type and parameters must stay identical, or C# no longer counts it as
		/// that interface member's implementation.
		/// </summary>
		[DispId(202)]
		public virtual extern bool AutoScroll { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(203)]
		public virtual extern bool AutoSize { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(204)]
		public virtual extern TxActiveFormBorderStyle AxBorderStyle { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(-518)]
		public virtual extern string Caption { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		/// <summary>
		/// Plain uint here, without the OLE_COLOR alias the interface carries; only the type has to
		/// match.
		/// </summary>
		[DispId(-501)]
		public virtual extern uint Color { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(205)]
		public virtual extern bool KeyPreview { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(206)]
		public virtual extern int PixelsPerInch { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(207)]
		public virtual extern TxPrintScale PrintScale { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(208)]
		public virtual extern bool Scaled { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		/// <summary>
		/// Read-only here as in IPlayOut; Active, AlignDisabled, VisibleDockClientCount,
		/// RecordCount and GetSelectedIndex can only be read.
		/// </summary>
		[DispId(209)]
		public virtual extern bool Active { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

		[DispId(210)]
		public virtual extern bool DropTarget { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(211)]
		public virtual extern string HelpFile { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(212)]
		public virtual extern bool ScreenSnap { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(213)]
		public virtual extern int SnapBuffer { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(214)]
		public virtual extern bool DoubleBuffered { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(215)]
		public virtual extern bool AlignDisabled { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

		[DispId(216)]
		public virtual extern int VisibleDockClientCount { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

		[DispId(-514)]
		public virtual extern bool Enabled { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		/// <summary>
		/// Not cached: each read is a call into the COM object, so it reflects the list as the
		/// control holds it at that moment.
		/// </summary>
		[DispId(219)]
		public virtual extern int RecordCount { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

		[DispId(225)]
		public virtual extern int GetSelectedIndex { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

		/// <summary>
		/// Write-only, like WMPVisible, Lang and ListType; a PlayOutClass gives no way to read
		/// these four back.
		/// </summary>
		[DispId(229)]
		public virtual extern sbyte AccessLevel { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(230)]
		public virtual extern bool WMPVisible { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(231)]
		public virtual extern sbyte Modified { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(234)]
		public virtual extern string Lang { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(235)]
		public virtual extern sbyte ListType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		/// <summary>
		/// The font accessors stay methods here as in IPlayOut, all three on DispId -512. No Font
		/// property is declared, so callers use get_Font, let_Font or set_Font directly.
		/// </summary>
		[DispId(-512)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[return: ComAliasName("stdole.IFontDisp")]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[SpecialName]
		public virtual extern stdole.IFontDisp get_Font();

		[DispId(-512)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[SpecialName]
		public virtual extern void let_Font([In, MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")] stdole.IFontDisp Value);

		[DispId(-512)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[SpecialName]
		public virtual extern void set_Font([In, MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")] ref stdole.IFontDisp Value);

		/// <summary>
		/// AddRecord and InsertRecord each take 25 arguments. Named arguments (ID: ..., Title: ...)
		/// keep calls readable and guard against misplacing one of the many same-typed sbyte and
		/// string parameters.
		/// </summary>
		[DispId(217)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void AddRecord([In] long ID, [In] long PrgID, [In] long SliceID, [In] sbyte Fader, [In] sbyte State, [In] sbyte Status, [In, MarshalAs(UnmanagedType.BStr)] string Program_, [In, MarshalAs(UnmanagedType.BStr)] string Title, [In] DateTime Start, [In] int Duration, [In] DateTime Stop, [In] sbyte FadeIn, [In] sbyte FadeOut, [In] sbyte Source, [In] sbyte Class_, [In, MarshalAs(UnmanagedType.BStr)] string FileName, [In, MarshalAs(UnmanagedType.BStr)] string FilePath, [In] sbyte StopAction, [In, MarshalAs(UnmanagedType.BStr)] string Comment, [In] sbyte Cue, [In] sbyte Sent, [In] int MarkIn, [In] int MarkOut, [In] sbyte Studio, [In] sbyte Strm);

		[DispId(218)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void ClearList();

		[DispId(221)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void Compile([Out] out bool Value);

		/// <summary>
		/// All 25 out arguments must be supplied, even for fields the caller ignores; C# discards
		/// (out _) can stand in for those.
		/// </summary>
		[DispId(220)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void GetRecord([In] int Index, [Out] out long ID, [Out] out sbyte Fader, [Out, MarshalAs(UnmanagedType.BStr)] out string Prg, [Out] out sbyte Status, [Out] out sbyte State, [Out, MarshalAs(UnmanagedType.BStr)] out string Title, [Out] out DateTime Start, [Out] out int Duration, [Out] out DateTime Stop, [Out] out sbyte Class_, [Out, MarshalAs(UnmanagedType.BStr)] out string FilePath, [Out, MarshalAs(UnmanagedType.BStr)] out string FileName, [Out] out sbyte StopAction, [Out] out sbyte Source, [Out] out sbyte FadeIn, [Out] out sbyte FadeOut, [Out, MarshalAs(UnmanagedType.BStr)] out string Comment, [Out] out long PrgID, [Out] out long SliceID, [Out] out sbyte Cue, [Out] out sbyte Sent, [Out] out int MarkIn, [Out] out int MarkOut, [Out] out sbyte Studio, [Out] out sbyte Strm);

		/// <summary>
		/// Takes the same int Index as GetRecord. The long ID that GetRecord returns is what
		/// SetItemValue and GetItemValue need instead.
		/// </summary>
		[DispId(222)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void RemoveRecord([In] int Index);

		[DispId(223)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void Init();

		[DispId(224)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void DeInit();

		[DispId(226)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void InsertRecord([In] int Index, [In] long PrgID, [In] long SliceID, [In] sbyte Fader, [In] sbyte State, [In] sbyte Status, [In, MarshalAs(UnmanagedType.BStr)] string Program_, [In, MarshalAs(UnmanagedType.BStr)] string Title, [In] DateTime Start, [In] int Duration, [In] DateTime Stop, [In] sbyte FadeIn, [In] sbyte FadeOut, [In] sbyte Source, [In] sbyte Class_, [In, MarshalAs(UnmanagedType.BStr)] string FileName, [In, MarshalAs(UnmanagedType.BStr)] string FilePath, [In] sbyte StopAction, [In, MarshalAs(UnmanagedType.BStr)] string Comment, [In] sbyte Cue, [In] sbyte Sent, [In] int MarkIn, [In] int MarkOut, [In] sbyte Studio, [In] sbyte Strm);

		[DispId(228)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void OpenAPL([In, MarshalAs(UnmanagedType.BStr)] string FileName);

		[DispId(227)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void sendAPL();

		[DispId(232)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void BeginUpdate();

		[DispId(233)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void EndUpdate();

		[DispId(236)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetItemValue([In] long ID, [In] sbyte Item, [In, MarshalAs(UnmanagedType.BStr)] string Value);

		[DispId(237)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void GetItemValue([In] long ID, [In] sbyte Item, [Out, MarshalAs(UnmanagedType.BStr)] out string Value);

		// The events of IPlayOutEvents_Event, which the runtime hands to its event provider.
		public virtual extern event IPlayOutEvents_PlayEventHandler Play;
		/// <summary>
		/// Each extern event is added and removed by the runtime; handler signatures come from the
		/// delegate types below. OnSendToStudio hands its handler the AplFile string of
		/// IPlayOutEvents.OnSendToStudio.
		/// </summary>
		public virtual extern event IPlayOutEvents_OnSendToStudioEventHandler OnSendToStudio;
		public virtual extern event IPlayOutEvents_OnPaintEventHandler OnPaint;
		public virtual extern event IPlayOutEvents_OnKeyPressEventHandler OnKeyPress;
		public virtual extern event IPlayOutEvents_OnDeactivateEventHandler OnDeactivate;
		public virtual extern event IPlayOutEvents_OnDestroyEventHandler OnDestroy;
		public virtual extern event IPlayOutEvents_OnDblClickEventHandler OnDblClick;
		public virtual extern event IPlayOutEvents_OnCreateEventHandler OnCreate;
		public virtual extern event IPlayOutEvents_OnClickEventHandler OnClick;
		public virtual extern event IPlayOutEvents_OnActivateEventHandler OnActivate;
	}
	/// <summary>
	/// These delegates are ComVisible(false), so they exist only for managed subscribers and are
	/// not exposed to COM; the control calls IPlayOutEvents instead. Each delegate's parameters
	/// match the IPlayOutEvents method of the same name, and seven of the ten take none.
	/// </summary>
	[ComVisible(false)]
	public delegate void IPlayOutEvents_OnActivateEventHandler();

	[ComVisible(false)]
	public delegate void IPlayOutEvents_OnClickEventHandler();

	[ComVisible(false)]
	public delegate void IPlayOutEvents_OnCreateEventHandler();

	[ComVisible(false)]
	public delegate void IPlayOutEvents_OnDblClickEventHandler();

	[ComVisible(false)]
	public delegate void IPlayOutEvents_OnDeactivateEventHandler();

	[ComVisible(false)]
	public delegate void IPlayOutEvents_OnDestroyEventHandler();

	/// <summary>
	/// Key is passed by reference, [In, Out], in both this delegate and IPlayOutEvents.OnKeyPress,
	/// so a new value a handler assigns can be passed back to the caller of the event.
	/// </summary>
	[ComVisible(false)]
	public delegate void IPlayOutEvents_OnKeyPressEventHandler([In, Out] ref short Key);

	[ComVisible(false)]
	public delegate void IPlayOutEvents_OnPaintEventHandler();

	[ComVisible(false)]
	public delegate void IPlayOutEvents_OnSendToStudioEventHandler([In, MarshalAs(UnmanagedType.BStr)] string AplFile);

	/// <summary>
	/// Two parameters in the order of IPlayOutEvents.Play: the BSTR string first, then the int
	/// Index.
	/// </summary>
	[ComVisible(false)]
	public delegate void IPlayOutEvents_PlayEventHandler([In, MarshalAs(UnmanagedType.BStr)] string Vt_FIleName, [In] int Index);

	/// <summary>
	/// InterfaceIsIDispatch makes this a pure dispinterface: calls arrive through IDispatch::Invoke
	/// and are matched by DispId, so here the DispIds, not the declaration order, must agree with
	/// the control's. Its DispIds 201-210 form a numbering separate from IPlayOut's, so sharing 201
	/// with Visible causes no conflict.
	/// </summary>
	[ComImport, 
	 InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("4BEDBDF7-2030-4C47-B596-AC39E8DAA122"), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface IPlayOutEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), 
		 DispId(201)]
		void OnActivate();

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), 
		 DispId(202)]
		void OnClick();

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), 
		 DispId(203)]
		void OnCreate();

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), 
		 DispId(204)]
		void OnDblClick();

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), 
		 DispId(205)]
		void OnDestroy();

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), 
		 DispId(206)]
		void OnDeactivate();

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), 
		 DispId(207)]
		void OnKeyPress([In, Out] ref short Key);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), 
		 DispId(208)]
		void OnPaint();

		/// <summary>
		/// OnSendToStudio and Play are, besides OnKeyPress, the only events with arguments, and
		/// both receive their strings as BSTR.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), 
		 DispId(209)]
		void OnSendToStudio([In, MarshalAs(UnmanagedType.BStr)] string AplFile);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), 
		 DispId(210)]
		void Play([In, MarshalAs(UnmanagedType.BStr)] string Vt_FIleName, [In] int Index);
	}
}
