/*
 * A form base class that keeps its window state, position and size in a shared XML settings
 * document and can list itself in a window menu. InitSettings finds or creates a container element
 * under the document root and an element for this form, then applies any saved attributes.
 * OnClosed calls SaveSettings, which writes them back onto that same element. Assigning WindowMenu
 * adds an item that restores and focuses the form when clicked. Most members return early without
 * acting while Register.Registered is false.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace Zallavia.Utility.Windows.Forms
{
	public class BaseForm : System.Windows.Forms.Form
	{
		#region Private declarations
		System.Windows.Forms.ToolStripMenuItem mWindowMenu;
		FormMenuItem mWindowMenuItem;
		/// <summary>
		/// Set by OnClosed and returned by Close, so it tells whether a close request actually went
		/// through.
		/// </summary>
		private bool closeCompleted = false;
		private bool mDisposeOnClose = true;
        private bool mCloseButtonEnabled = true;
		#endregion

		/// <summary>
		/// Menu entry that holds a reference to its form; the constructor leaves Form null when
		/// Register.Registered is false.
		/// </summary>
		public class FormMenuItem : System.Windows.Forms.ToolStripMenuItem
		{
			public System.Windows.Forms.Form Form;

			public FormMenuItem(string _text,EventHandler _clicked,Form _form) :
				base(_text,null,_clicked)
			{
				if(!Register.Registered)
					return;

				Form = _form;
			}
		}

		protected System.Xml.XmlDocument xml;
		protected System.Xml.XmlElement root;
		/// <summary>
		/// Container element under the settings root, holding one child element per form.
		/// </summary>
		protected System.Xml.XmlNode attnode;
		/// <summary>
		/// This form's own element, named after the form's Name; the saved attributes live on it.
		/// </summary>
		protected System.Xml.XmlNode formnode;

        public BaseForm()
        {
            // When Register.Registered is false, the form keeps the platform defaults for size,
            // font, name and caption.
            if (!Register.Registered)
                return;
            SuspendLayout();

            AutoScaleBaseSize = new Size(6, 16);
            BackColor = Color.WhiteSmoke;		
            ClientSize = new Size(560, 350);
            // The font family name comes from StringLookup; the last argument is the GDI character
            // set byte for the font.
            Font = new System.Drawing.Font(StringLookup.ac("VABhAGgAbwBtAGEA"), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(178)));
            Name = StringLookup.ac("QgBhAHMAZQBGAG8AcgBtAA==");

            StartPosition = FormStartPosition.CenterScreen;
            Text = StringLookup.ac("QgBhAHMAZQBGAG8AcgBtAA==");
            ResumeLayout();
        }

		#region Closing properties
		[DefaultValue(false)]
        public bool CloseButtonEnabled
		{
			get{return mCloseButtonEnabled;}
			set{mCloseButtonEnabled = value;}
		}
		/// <summary>
		/// This must run before SaveSettings can write anything, because it sets xml and formnode;
		/// a null document leaves settings off. Both lookups match by encoded element name, so the
		/// first matching child is used and a missing one is created and appended.
		/// </summary>
		public virtual void InitSettings(XmlDocument _xml)
		{
			if(!Register.Registered)
				return;
			xml = _xml;
			if (xml == null) return;
			XmlElement xmlRoot = xml.DocumentElement;
			foreach(XmlNode node in xmlRoot.ChildNodes)
				if(node.Name == XmlName(StringLookup.ac("RwB3AHMA")))
				{
					attnode = node;
					break;
				}
			if(attnode == null)
			{
				attnode = xml.CreateElement(XmlName(StringLookup.ac("RwB3AHMA")));
				xmlRoot.AppendChild(attnode);
			}

			foreach(XmlNode node in attnode.ChildNodes)
				if(node.Name == XmlName(this.Name))
				{
					formnode = node;
					break;
				}
			if(formnode == null)
			{
				formnode = xml.CreateElement(XmlName(this.Name));
				attnode.AppendChild(formnode);
			}

			// Saved values are applied only while the form is Normal. A parse failure is
			// swallowed, so attributes after the bad one are skipped while those already applied
			// remain.
			try
			{
				if(WindowState == FormWindowState.Normal)
				{
					foreach (XmlAttribute attr in formnode.Attributes)
					{
						if (attr.Name == XmlName(StringLookup.ac("bABlAGYAdAA=")))
							this.Left = System.Int32.Parse(formnode.Attributes[XmlName(StringLookup.ac("bABlAGYAdAA="))].Value);
						else if (attr.Name == XmlName(StringLookup.ac("dABvAHAA")))
							this.Top = System.Int32.Parse(formnode.Attributes[XmlName(StringLookup.ac("dABvAHAA"))].Value);
						else if (attr.Name == XmlName(StringLookup.ac("VwBpAGQAdABoAA==")))
							this.Width = System.Int32.Parse(formnode.Attributes[XmlName(StringLookup.ac("VwBpAGQAdABoAA=="))].Value);
						else if (attr.Name == XmlName(StringLookup.ac("SABlAGkAZwBoAHQA")))
							this.Height = System.Int32.Parse(formnode.Attributes[XmlName(StringLookup.ac("SABlAGkAZwBoAHQA"))].Value);
						else if (attr.Name == XmlName(StringLookup.ac("VwBpAG4AZABvAHcAUwB0AGEAdABlAA==")))
							this.WindowState = (FormWindowState)System.Int32.Parse(formnode.Attributes[XmlName(StringLookup.ac("VwBpAG4AZABvAHcAUwB0AGEAdABlAA=="))].Value);
					}
				}
			}catch{}
		}

		public bool DisposeOnClose { get{return mDisposeOnClose;}	set{mDisposeOnClose = value;} }
		/// <summary>
		/// The steps run in order: mark the close as done, run the base handlers, dispose if
		/// DisposeOnClose is set, drop the window menu item, then save the settings.
		/// </summary>
		protected override void OnClosed(System.EventArgs e)
		{
			if(!Register.Registered)
				return;
			closeCompleted = true;
			base.OnClosed(e);
			closeCompleted = true;
			if(DisposeOnClose && closeCompleted)
				base.Dispose();
			if(mWindowMenu != null)
				mWindowMenu.DropDownItems.Remove(this.mWindowMenuItem);
			SaveSettings(null);
		}
		/// <summary>
		/// The window state is always written. Position and size are written only in the Normal
		/// state, so a maximized form keeps the last normal bounds already on its element.
		/// Appending a same-named attribute replaces the old one in XmlAttributeCollection.
		/// </summary>
		public virtual void SaveSettings(object data)
		{
			if(!Register.Registered)
				return;
			if (xml == null) return;
			XmlAttribute attr = xml.CreateAttribute(XmlName(StringLookup.ac("VwBpAG4AZABvAHcAUwB0AGEAdABlAA==")));
			attr.Value = ((int)WindowState).ToString();
			formnode.Attributes.Append(attr);
			if(WindowState != FormWindowState.Normal)
				return;

			attr = xml.CreateAttribute(XmlName(StringLookup.ac("bABlAGYAdAA=")));
			attr.Value = this.Left.ToString();
			formnode.Attributes.Append(attr);
			attr = xml.CreateAttribute(XmlName(StringLookup.ac("dABvAHAA")));
			attr.Value = this.Top.ToString();
			formnode.Attributes.Append(attr);
			attr = xml.CreateAttribute(XmlName(StringLookup.ac("VwBpAGQAdABoAA==")));
			attr.Value = this.Width.ToString();
			formnode.Attributes.Append(attr);
			attr = xml.CreateAttribute(XmlName(StringLookup.ac("SABlAGkAZwBoAHQA")));
			attr.Value = this.Height.ToString();
			formnode.Attributes.Append(attr);
		}
		/// <summary>
		/// A name as the settings XML can hold it.
		/// </summary>
		private static string XmlName(string name)
		{
			// EncodeLocalName escapes characters not allowed in an XML name, for example a space
			// becomes _x0020_, so any form Name can serve as an element name.
			return XmlConvert.EncodeLocalName(name);
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseForm));
			this.SuspendLayout();
			// 
			// BaseForm
			// 
			resources.ApplyResources(this, StringLookup.ac("JABjAGwAaQBlAG4AdABTAGkAegBlAA=="));
			this.MaximizeBox = false;
			this.Name = StringLookup.ac("QgBhAHMAZQBGAG8AcgBtAA==");
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Returns whether OnClosed ran; a cancelled close leaves the flag false.
		/// </summary>
		public bool Close()
		{
			if(!Register.Registered)
				return false;
			base.Close();
			return closeCompleted;
		}

		#region Window Menu properties
		/// <summary>
		/// Setting a menu adds a fresh FormMenuItem captioned with the current Text, and setting
		/// null removes the item from the old menu. Assigning the same menu again does nothing.
		/// </summary>
		public ToolStripMenuItem WindowMenu
		{
			get{return mWindowMenu;}
			set
			{
				if(!Register.Registered)
					return;
				if(mWindowMenu == value)
					return;
				if(value == null)
					mWindowMenu.DropDownItems.Remove(this.mWindowMenuItem);
				mWindowMenu = value;
				if(mWindowMenu == null)
					return;
				mWindowMenuItem = new FormMenuItem(Text,new System.EventHandler(OnWindowMenuClicked), this);
				mWindowMenu.DropDownItems.Add(this.mWindowMenuItem);
			}
		}
		/// <summary>
		/// Returns an empty string when no menu item exists; setting it in that case does nothing.
		/// </summary>
		public string WindowMenuText
		{
			get
			{
				if(mWindowMenuItem == null)
					return "";
				return mWindowMenuItem.Text;
			}
			set
			{
				if(mWindowMenuItem != null)
					mWindowMenuItem.Text = value;
			}
		}

		/// <summary>
		/// A minimized form is restored before Show and Focus, so the click brings back a usable
		/// window rather than an icon.
		/// </summary>
		private void OnWindowMenuClicked(object sender, EventArgs e)
		{
			if(!Register.Registered)
				return;
			if(WindowState == FormWindowState.Minimized)
				WindowState = FormWindowState.Normal;
			Show();	// if form is not visible, display it now
			Focus();// bring form to foreground if form is visible
		}
		#endregion


	}
}
