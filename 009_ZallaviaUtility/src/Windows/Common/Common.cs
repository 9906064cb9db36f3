using System;
using System.Drawing;

namespace Zallavia.Utility.Windows.Common
{
	/// <summary>
	/// Defines the x- and y- coordinates of a point.
	/// </summary>
	/// <remarks>Also used by several other WinForm interop signatures.</remarks>
	public struct POINT
	{
		// Summary:
		//     Specifies the x-coordinate of the point.
		public int X;
		//
		// Summary:
		//     Specifies the y-coordinate of the point.
		public int Y;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public POINT(int x, int y)
		{
			X = x;
			Y = y;
		}
	}

	/// <summary>
	/// Defines the coordinates of the upper-left and lower-right corners of a rectangle.
	/// </summary>
	/// <remarks>Used by several other WinForm interop signatures.</remarks>
	[Serializable]
	public struct RECT
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public RECT(Rectangle rect)
		{
			Left   = rect.Left;
			Top    = rect.Top;
			Right  = rect.Right;
			Bottom = rect.Bottom;
		}

		public Rectangle Rect {
			get { return new Rectangle(Left, Top, Right - Left, Bottom - Top); }
		}

		public Point Location {
			get { return new Point(Left, Top); }
		}
	}

	/// <summary>
	///  Defines the x- and y-extents of a rectangle.
	/// </summary>
	/// <remarks>Used by several other WinForm interop signatures.</remarks>
	public struct SIZE
	{
		/// <summary>
		/// Specifies the rectangle's x-extent (in other words, its width).
		/// </summary>
		public int CX;

		/// <summary>
		/// Specifies the rectangle's y-extent (in other words, its height).
		/// </summary>
		public int CY;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public SIZE(int cx, int cy)
		{
			CX = cx;
			CY = cy;
		}
    }
}
