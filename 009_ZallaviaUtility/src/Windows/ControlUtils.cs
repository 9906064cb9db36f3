using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Zallavia.Utility.Windows.Common;

namespace Zallavia.Utility.Windows
{

	public static class ControlUtils
	{
		/// <summary>
		/// Retrieves the visibility state of the specified control.
		/// </summary>
		/// <remarks>Works for known .NET enumerated control classes, but may not work for all foreign controls (for example, DataGridView).</remarks>
		/// <param name="control">The control to check visibility.</param>
		/// <param name="rectangleToCheck">The control's visible rectangular area to check as visible within its owning container control, if the control is visible.</param>
		/// <returns>True if the control's clipping region is not empty, false otherwise.</returns>
		public static bool IsClientRectangleVisible(Control control, Rectangle rectangleToCheck)
		{
			// quick check first
			if (!control.IsHandleCreated) return false;

			RECT rectToCheck = new RECT(rectangleToCheck);
			RECT visRect;
			using(var controlGraphics = control.CreateGraphics())
			{
				IntPtr glyphDC = IntPtr.Zero;
				try
				{
					glyphDC = controlGraphics.GetHdc();
					RegionValue result = (RegionValue)Gdi.GetClipBox(glyphDC, out visRect);
					return result != RegionValue.NULLREGION;
				}
				finally
				{
					if (glyphDC != IntPtr.Zero)
						controlGraphics.ReleaseHdc(glyphDC);
				}
			}
		}
	}
}
