/*
 * A gradient panel that draws a caption string, vertically centred and shifted right by Indent
 * pixels (10 by default), on top of what the base class paints. Changing Indent repaints the
 * control at once if it has been created.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zallavia.Utility.Windows.Forms
{
	public class CaptionPanel : GradiantPanel
	{
		private System.ComponentModel.Container components = null;
		protected string m_caption;
		protected int m_indent = 10;

		/// <summary>
		/// Registers the panel with the given container, which then disposes it along with its
		/// other components.
		/// </summary>
		public CaptionPanel(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		public CaptionPanel()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		public string Caption 
		{
			get{return m_caption;}
			set
			{
				m_caption = value;
			}
		}

		public int Indent
		{
			get{return m_indent;}
			set
			{
				m_indent = value;
				if(Created)
					Refresh();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			StringFormat format = new StringFormat();
			format.LineAlignment = StringAlignment.Center;
			Rectangle captionRect = new Rectangle(0, 0, Width, Height);
			// Offset moves the rectangle without shrinking it, so with Indent 10 on a 200-wide
			// panel the layout box spans x 10 to 210, past the panel's right edge.
			captionRect.Offset(Indent, 0);
			e.Graphics.DrawString(Caption, Font, new SolidBrush(ForeColor), captionRect, format);
		}
	}
}
