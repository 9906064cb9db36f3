/*
 * A panel that, when AutoSize is on, sets its own height during each layout pass to the lowest
 * bottom edge among its visible child controls plus the bottom dock padding. Setting AutoSize
 * forces a layout at once, and a height change then asks the parent to lay out again so it can
 * react to the new size.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zallavia.Utility.Windows.Forms
{
	public class AutoSizeCalculateEventArgs : EventArgs 
	{
		public int Width;
		public int Height;
		public AutoSizeCalculateEventArgs()
		{

		}
	}

	public class AutoSizePanel : System.Windows.Forms.Panel
	{
		private System.ComponentModel.Container components = null;
		protected bool m_autoSize;

		public AutoSizePanel()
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

		public bool AutoSize 
		{
			get{return m_autoSize;}
			set
			{
				m_autoSize = value;
				PerformLayout();
			}
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			if(m_autoSize)
			{
				int height = 0;
				foreach(Control control in Controls)
				{
					if(control.Visible && control.Bottom > height)
						height = control.Bottom;
				}
				// Example: visible children ending at 40 and 75 with a bottom padding of 5 give a
				// height of 80; hidden children are skipped, and with none the height is just the
				// padding.
				height += this.DockPadding.Bottom;
					
				if(Height != height)
				{
					SuspendLayout();
					Height = height;
					if(Parent != null) 
						Parent.PerformLayout();
                    ResumeLayout();
				}
			}		
		}
	}
}
