/*
 * Gives .NET code a typed handle on a COM control's dual interface. The interface covers
 * window-style properties, a list of records added, inserted, read, removed and cleared by int
 * position, per-field reads and writes keyed by a record's long ID, and commands such as Init,
 * OpenAPL and Compile. No member has a managed body: the runtime's COM wrapper carries each call
 * to the object. None is marked PreserveSig, so a failing HRESULT from the control is thrown as an
 * exception rather than returned.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace PlayOutX
{
	/// <summary>
	/// There is no InterfaceType attribute, so the runtime binds this ComImport interface as dual
	/// and calls each member through its vtable slot in declaration order, not by DispId. The order
	/// below must therefore match the type library's, which is why DispIds run out of sequence (221
	/// before 220, 228 before 227). Reordering or inserting members would send calls to the wrong
	/// slot.
	/// </summary>
	[ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual),
	 Guid("D491BF17-8264-48B1-84E4-E1BFB08AC35E")]
	public interface IPlayOut
	{
		// The control's properties, DispIds as its type library numbers them: the stock ones (-501 Color, -514 Enabled,
		// -518 Caption), the ActiveForm's own (201-216) and the list's (219-235).
		[DispId(201)]
		bool Visible { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(202)]
		bool AutoScroll { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(203)]
		bool AutoSize { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		/// <summary>
		/// The enum crosses as its integer position in TxActiveFormBorderStyle, so afbSunken is
		/// sent as 2.
		/// </summary>
		[DispId(204)]
		TxActiveFormBorderStyle AxBorderStyle { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(-518)]
		string Caption { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		/// <summary>
		/// OLE_COLOR is a 32-bit unsigned value, held here as uint; ComAliasName only records the
		/// type library's name for it and does not change marshalling.
		/// </summary>
		[DispId(-501)]
		[ComAliasName("stdole.OLE_COLOR")] uint Color { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(205)]
		bool KeyPreview { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(206)]
		int PixelsPerInch { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(207)]
		TxPrintScale PrintScale { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(208)]
		bool Scaled { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		/// <summary>
		/// Getter only. Each accessor takes its own vtable slot, so adding a setter here, or
		/// dropping one elsewhere, would shift every later member onto the wrong slot.
		/// </summary>
		[DispId(209)]
		bool Active { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

		[DispId(210)]
		bool DropTarget { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(211)]
		string HelpFile { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(212)]
		bool ScreenSnap { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(213)]
		int SnapBuffer { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(214)]
		bool DoubleBuffered { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(215)]
		bool AlignDisabled { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

		[DispId(216)]
		int VisibleDockClientCount { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

		[DispId(-514)]
		bool Enabled { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(219)]
		int RecordCount { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

		/// <summary>
		/// A read-only property despite its name: it is read as GetSelectedIndex without
		/// parentheses, and it yields an int, the type the Index arguments of GetRecord and
		/// RemoveRecord take.
		/// </summary>
		[DispId(225)]
		int GetSelectedIndex { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

		/// <summary>
		/// Setter only, like WMPVisible, Lang and ListType below, so these values can be written
		/// but never read back through this interface. The sbyte type limits values to -128..127;
		/// in an unchecked context, (sbyte)200 silently becomes -56.
		/// </summary>
		[DispId(229)]
		sbyte AccessLevel { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(230)]
		bool WMPVisible { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		/// <summary>
		/// Unlike the bool flags above, Modified is an sbyte with both getter and setter, so any
		/// value from -128 to 127 passes through.
		/// </summary>
		[DispId(231)]
		sbyte Modified { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(234)]
		string Lang { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		[DispId(235)]
		sbyte ListType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

		/// <summary>
		/// The three font accessors share DispId -512: get_Font reads the font, let_Font assigns it
		/// by value and set_Font passes a reference. They stay plain SpecialName methods because a
		/// C# property has only one setter, and their order fixes their three vtable slots.
		/// </summary>
		[DispId(-512)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[return: ComAliasName("stdole.IFontDisp")]    
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[SpecialName]
		stdole.IFontDisp get_Font();

		[DispId(-512)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[SpecialName]
		void let_Font([In, MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")] stdole.IFontDisp Value);

		[DispId(-512)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[SpecialName]
		void set_Font([In, MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")] ref stdole.IFontDisp Value);

		/// <summary>
		/// Appends one record from 25 positional arguments, ID first. DateTime values cross as OLE
		/// Automation DATE and strings as BSTR. Because long runs of neighbours share the sbyte or
		/// string type, swapping two of them still compiles.
		/// </summary>
		[DispId(217)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void AddRecord([In] long ID, [In] long PrgID, [In] long SliceID, [In] sbyte Fader, [In] sbyte State, [In] sbyte Status, [In, MarshalAs(UnmanagedType.BStr)] string Program_, [In, MarshalAs(UnmanagedType.BStr)] string Title, [In] DateTime Start, [In] int Duration, [In] DateTime Stop, [In] sbyte FadeIn, [In] sbyte FadeOut, [In] sbyte Source, [In] sbyte Class_, [In, MarshalAs(UnmanagedType.BStr)] string FileName, [In, MarshalAs(UnmanagedType.BStr)] string FilePath, [In] sbyte StopAction, [In, MarshalAs(UnmanagedType.BStr)] string Comment, [In] sbyte Cue, [In] sbyte Sent, [In] int MarkIn, [In] int MarkOut, [In] sbyte Studio, [In] sbyte Strm);

		[DispId(218)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void ClearList();

		/// <summary>
		/// The result comes back through the out bool rather than a return value; if the call
		/// throws, the caller's variable is not definitely assigned.
		/// </summary>
		[DispId(221)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Compile([Out] out bool Value);

		/// <summary>
		/// Reads the record at Index into 25 out values whose order differs from AddRecord's.
		/// Status comes before State, FilePath before FileName, Class_ before StopAction and
		/// Source, and PrgID and SliceID come after Comment. A record read here therefore cannot be
		/// re-added by passing the same variables in the same positions.
		/// </summary>
		[DispId(220)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetRecord([In] int Index, [Out] out long ID, [Out] out sbyte Fader, [Out, MarshalAs(UnmanagedType.BStr)] out string Prg, [Out] out sbyte Status, [Out] out sbyte State, [Out, MarshalAs(UnmanagedType.BStr)] out string Title, [Out] out DateTime Start, [Out] out int Duration, [Out] out DateTime Stop, [Out] out sbyte Class_, [Out, MarshalAs(UnmanagedType.BStr)] out string FilePath, [Out, MarshalAs(UnmanagedType.BStr)] out string FileName, [Out] out sbyte StopAction, [Out] out sbyte Source, [Out] out sbyte FadeIn, [Out] out sbyte FadeOut, [Out, MarshalAs(UnmanagedType.BStr)] out string Comment, [Out] out long PrgID, [Out] out long SliceID, [Out] out sbyte Cue, [Out] out sbyte Sent, [Out] out int MarkIn, [Out] out int MarkOut, [Out] out sbyte Studio, [Out] out sbyte Strm);

		/// <summary>
		/// Removes by int list position, as GetRecord and InsertRecord address records, not by the
		/// long ID used by SetItemValue and GetItemValue.
		/// </summary>
		[DispId(222)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void RemoveRecord([In] int Index);

		[DispId(223)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Init();

		[DispId(224)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void DeInit();

		/// <summary>
		/// Same fields and order as AddRecord, except that the leading long ID is replaced by the
		/// int position Index; no ID is passed here.
		/// </summary>
		[DispId(226)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void InsertRecord([In] int Index, [In] long PrgID, [In] long SliceID, [In] sbyte Fader, [In] sbyte State, [In] sbyte Status, [In, MarshalAs(UnmanagedType.BStr)] string Program_, [In, MarshalAs(UnmanagedType.BStr)] string Title, [In] DateTime Start, [In] int Duration, [In] DateTime Stop, [In] sbyte FadeIn, [In] sbyte FadeOut, [In] sbyte Source, [In] sbyte Class_, [In, MarshalAs(UnmanagedType.BStr)] string FileName, [In, MarshalAs(UnmanagedType.BStr)] string FilePath, [In] sbyte StopAction, [In, MarshalAs(UnmanagedType.BStr)] string Comment, [In] sbyte Cue, [In] sbyte Sent, [In] int MarkIn, [In] int MarkOut, [In] sbyte Studio, [In] sbyte Strm);

		[DispId(228)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void OpenAPL([In, MarshalAs(UnmanagedType.BStr)] string FileName);

		[DispId(227)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void sendAPL();

		/// <summary>
		/// Nothing in this interface ties BeginUpdate to EndUpdate; keeping the two balanced is up
		/// to the caller.
		/// </summary>
		[DispId(232)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void BeginUpdate();

		[DispId(233)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void EndUpdate();

		/// <summary>
		/// Writes one value of the record with the given long ID, selected by the sbyte Item code;
		/// Value always travels as a BSTR.
		/// </summary>
		[DispId(236)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetItemValue([In] long ID, [In] sbyte Item, [In, MarshalAs(UnmanagedType.BStr)] string Value);

		/// <summary>
		/// The read counterpart of SetItemValue, with the same ID and Item keying; the value
		/// arrives through the out string.
		/// </summary>
		[DispId(237)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetItemValue([In] long ID, [In] sbyte Item, [Out, MarshalAs(UnmanagedType.BStr)] out string Value); 
  } 
}
