// Stand-in for the Krypton Toolkit (ComponentFactory.Krypton.Toolkit), a commercial control suite
// that no package registry serves. Each Krypton control is the WinForms control it extends, with
// the Values/StateCommon/palette members the designers set; fonts set through the palette states
// go to the control, and the message box is the system one.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    public enum InheritBool { Inherit, True, False }
    public enum PaletteModeManager { ProfessionalSystem, Office2007Blue, Custom }
    public enum PaletteBackStyle { ControlClient, ControlGroupBox, PanelClient }
    public enum PaletteBorderStyle { ControlClient, ControlGroupBox, NoBorder }
    public enum TabBorderStyle { SquareEqualSmall, RoundedEqualSmall, SlantEqualFar }
    [Flags]
    public enum PaletteDrawBorders { None = 0, Top = 1, Bottom = 2, Left = 4, Right = 8, All = 15 }

    /// <summary>The texts a control shows: Text and Heading are the control's Text.</summary>
    public class ContentValues
    {
        private readonly Control owner;
        public ContentValues(Control owner) { this.owner = owner; }
        public string Text { get { return owner.Text; } set { owner.Text = value; } }
        public string Heading { get { return owner.Text; } set { owner.Text = value; } }
        /// <summary>
        /// ExtraText is only stored and never drawn, whereas Krypton controls show it next to their
        /// main text.
        /// </summary>
        public string ExtraText { get; set; }
    }

    /// <summary>A palette text: its font is the owner's font when there is an owner.</summary>
    public class PaletteText
    {
        private readonly Control owner;
        private Font font;
        public PaletteText(Control owner) { this.owner = owner; }
        public Font Font
        {
            get { return font; }
            set { font = value; if (owner != null && value != null) owner.Font = value; }
        }
    }

    public class PaletteContent : PaletteText
    {
        public PaletteContent(Control owner) : base(owner) { LongText = new PaletteText(owner); ShortText = new PaletteText(owner); }
        public PaletteText LongText { get; private set; }
        public PaletteText ShortText { get; private set; }
        public Padding Padding { get; set; }
    }

    public class PaletteBorder
    {
        public InheritBool Draw { get; set; }
        public PaletteDrawBorders DrawBorders { get; set; }
    }

    public class PaletteState : PaletteText
    {
        public PaletteState(Control owner) : base(owner) { Content = new PaletteContent(owner); Border = new PaletteBorder(); ItemTextStandard = new PaletteContent(owner); }
        public PaletteContent Content { get; private set; }
        public PaletteBorder Border { get; private set; }
        public PaletteContent ItemTextStandard { get; private set; }
    }

    public class PaletteStates
    {
        /// <summary>
        /// StateCommon has no owner here, so fonts set on a palette reach no control. In Krypton, a
        /// palette's settings apply to the controls that use it.
        /// </summary>
        public PaletteStates() { StateCommon = new PaletteState(null); }
        public PaletteState StateCommon { get; private set; }
    }

    public class KryptonForm : Form { }

    public class KryptonPanel : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class KryptonButton : Button
    {
        public KryptonButton() { Values = new ContentValues(this); StateCommon = new PaletteState(this); }
        public ContentValues Values { get; private set; }
        public PaletteState StateCommon { get; private set; }
    }

    public class KryptonLabel : Label
    {
        public KryptonLabel() { AutoSize = true; Values = new ContentValues(this); StateCommon = new PaletteState(this); }
        public ContentValues Values { get; private set; }
        public PaletteState StateCommon { get; private set; }
    }

    /// <summary>A label that keeps the width it is given and wraps its text in it, growing only in height.</summary>
    public class KryptonWrapLabel : Label
    {
        public KryptonWrapLabel() { StateCommon = new PaletteState(this); }
        public PaletteState StateCommon { get; private set; }
        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); FitHeight(); }
        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); FitHeight(); }
        protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); FitHeight(); }

        void FitHeight()
        {
            Height = TextRenderer.MeasureText(Text, Font, new Size(Width - Padding.Horizontal, int.MaxValue), TextFormatFlags.WordBreak).Height + Padding.Vertical;
        }
    }

    public class KryptonLinkLabel : LinkLabel
    {
        public KryptonLinkLabel() { AutoSize = true; Values = new ContentValues(this); StateCommon = new PaletteState(this); }
        public ContentValues Values { get; private set; }
        public PaletteState StateCommon { get; private set; }
        public new event EventHandler LinkClicked;
        protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
        {
            base.OnLinkClicked(e);
            LinkClicked?.Invoke(this, e);
        }
    }

    public class KryptonRadioButton : RadioButton
    {
        public KryptonRadioButton() { Values = new ContentValues(this); StateCommon = new PaletteState(this); }
        public ContentValues Values { get; private set; }
        public PaletteState StateCommon { get; private set; }
    }

    public class KryptonTextBox : TextBox
    {
        public KryptonTextBox() { StateCommon = new PaletteState(this); }
        public PaletteState StateCommon { get; private set; }
    }

    public class KryptonComboBox : ComboBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class KryptonDateTimePicker : DateTimePicker
    {
        /// <summary>The value, or null when the picker holds none.</summary>
        public object ValueNullable
        {
            get { return Value; }
            // Setting null, or anything other than a DateTime, leaves Value unchanged here, and
            // the getter always returns a DateTime. Krypton's picker uses a null value to show no
            // date.
            set { if (value is DateTime) Value = (DateTime)value; }
        }
    }

    /// <summary>A group with a heading; its controls go on Panel.</summary>
    public class KryptonGroupBox : GroupBox, ISupportInitialize
    {
        public KryptonGroupBox()
        {
            Values = new ContentValues(this);
            Panel = new KryptonPanel { Dock = DockStyle.Fill };
            Controls.Add(Panel);
        }
        public ContentValues Values { get; private set; }
        public KryptonPanel Panel { get; private set; }
        public PaletteBackStyle GroupBackStyle { get; set; }
        /// <summary>The Panel fills the group below its heading, also where Mono lays nothing out after a resize.</summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Panel.Bounds = DisplayRectangle;
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A group without a heading; its controls go on Panel.</summary>
    public class KryptonGroup : Panel, ISupportInitialize
    {
        public KryptonGroup()
        {
            Panel = new KryptonPanel { Dock = DockStyle.Fill };
            Controls.Add(Panel);
        }
        public KryptonPanel Panel { get; private set; }
        public PaletteBorderStyle GroupBorderStyle { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class KryptonDataGridView : DataGridView { }
    public class KryptonDataGridViewTextBoxColumn : DataGridViewTextBoxColumn { }
    public class KryptonDataGridViewCheckBoxColumn : DataGridViewCheckBoxColumn { }

    /// <summary>A text column; Mask and UseSystemPasswordChar are kept as the designer sets them.</summary>
    public class KryptonDataGridViewMaskedTextBoxColumn : DataGridViewTextBoxColumn
    {
        public string Mask { get; set; }
        public bool UseSystemPasswordChar { get; set; }
    }

    public class KryptonPalette : Component
    {
        public KryptonPalette() { Common = new PaletteStates(); ContextMenu = new PaletteStates(); }
        public KryptonPalette(IContainer container) : this() { container.Add(this); }
        public PaletteStates Common { get; private set; }
        public PaletteStates ContextMenu { get; private set; }
    }

    public class GlobalStrings
    {
        public string Abort { get; set; }
        public string Cancel { get; set; }
        public string Close { get; set; }
        public string Ignore { get; set; }
        public string No { get; set; }
        public string OK { get; set; }
        public string Retry { get; set; }
        public string Yes { get; set; }
    }

    public class KryptonManager : Component
    {
        private static readonly GlobalStrings strings = new GlobalStrings();
        public KryptonManager() { }
        public KryptonManager(IContainer container) { container.Add(this); }
        /// <summary>
        /// GlobalPalette and GlobalPaletteMode are only stored here; in Krypton they restyle every
        /// Krypton control in the application.
        /// </summary>
        public KryptonPalette GlobalPalette { get; set; }
        public PaletteModeManager GlobalPaletteMode { get; set; }
        public GlobalStrings GlobalStrings { get { return strings; } }
    }

    public static class KryptonMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }
}
